/*
 * An editing dialog for a Fachbereich: it shows the service types of the object's area in a
 * multi-select LeaControl, lets the user pick a standard order, and binds FullAuftragName to a
 * read-only text box. Init must be called before the form is used, because it supplies the object
 * and the drive and loads the area data through SetBereichNr. Accepting copies the selected types
 * into the object's LeaTypen, and cancelling restores the order saved in Init. Changed combines
 * the object's own flag with the local flag for a changed selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Fibu.Rules;
using Vallalia.Kanzlei;
using Vallalia.Stamm.Kanzlei;

namespace DrariRia.Design
{
	internal partial class LeistungstypenForm : Form
	{
		string laufwerk;
		Fachbereich fachbereich;
		BereichList vorgbereiche;
		LeaDefinition leaTypen;
		StandardauftragList standardauftraege;
		/// <summary>
		/// Set by SetBereichNr: false when the stored selection was restored, true when a different
		/// area was loaded.
		/// </summary>
		bool leaSelChanged;
		Standardauftrag _backupAuftrag;

		public LeistungstypenForm()
		{
			this.InitializeComponent();

			this.BackColor = VallaliaColorTable.StammBackColor;
			this.Font = SystemFonts.MessageBoxFont;

			// Binds against the Fachbereich type, so the binding already exists when Init assigns
			// an instance.
			this.CreateBindings();
		}

		public void Init(Fachbereich fb, string laufwerk)
		{
			this.laufwerk = laufwerk;
			this.fachbereich = fb;
			// Restored by abbrechenBn_Click when the user cancels.
			this._backupAuftrag = fachbereich.Auftrag;
			if (this.fachbereich != null)
			{
				this.bindingSource.DataSource = this.fachbereich;
			}
			// Passing true forces a load even though the number equals the stored one.
			this.SetBereichNr(this.fachbereich.BereichNr, true);
		}

		public bool Changed
		{
			get
			{
				// Setting false clears both flags; setting true marks only the selection.
				return (this.fachbereich != null && this.fachbereich.Changed) || this.leaSelChanged;
			}
			set
			{
				this.leaSelChanged = value;
				if (!value && this.fachbereich != null)
				{
					this.fachbereich.Changed = false;
				}
			}
		}

		private void CreateBindings()
		{
			leaControl.Clear();

			this.bindingSource.DataSource = typeof(Fachbereich);
			this.bindingSource.BeginInit();

			this.auftragsCodeTxt.DataBindings.Add("Text", this.bindingSource, "FullAuftragName", false, DataSourceUpdateMode.OnPropertyChanged);

			this.bindingSource.EndInit();
		}

		private void SetBereichNr(int bereichNr, bool force)
		{
			Bereich bereich = null;
			using (VallaliaConnectionPool pool = new VallaliaConnectionPool(this.laufwerk))
			{
				// The area list is loaded once from org 0 and reused for later area changes.
				if (vorgbereiche == null)
				{
					vorgbereiche = BereichManager.LoadBereichList(pool.GetOrg(0, true), 0).Available;
				}
				if (force || bereichNr != this.fachbereich.BereichNr)
				{
					bool leasFuerVorgLoaded = false;
					// Number 0 or an unknown area leaves leasFuerVorgLoaded false. For example,
					// bereichNr 0 clears the types, the orders, Auftrag and LeaTypen below.
					if (bereichNr > 0 && this.vorgbereiche.TryGetBereich(bereichNr, out bereich))
					{
						VallaliaDbConnection con = pool.GetVorg((uint)bereichNr);

						this.leaTypen = LeaManager.LoadAll(con);
						this.standardauftraege = AuftragManager.LoadStandardAuftraege(con);
						leasFuerVorgLoaded = true;

						this.leaControl.DisplayLeas(this.leaTypen.Gruppen, this.leaTypen.Leistungen);
						// BereichNr still holds the old value here, because it is updated after
						// this block. Only when it matches are the saved ids reselected.
						if (this.fachbereich.BereichNr == bereichNr)
						{
							this.leaControl.SelectLeaIds(fachbereich.OldLeaIDs);
							this.leaSelChanged = false;
						}
						else
						{
							this.leaSelChanged = true;
						}
						Standardauftrag stdAuftrag = null;
						// The order is looked up again by code in the new area's list; with no
						// code it becomes null.
						if (!string.IsNullOrEmpty(this.fachbereich.Auftragscode))
						{
							this.standardauftraege.TryGetAuftrag(this.fachbereich.Auftragscode, out stdAuftrag);
						}
						fachbereich.Auftrag = stdAuftrag;
					}
					this.fachbereich.BereichNr = bereichNr;

					if (!leasFuerVorgLoaded)
					{
						this.leaTypen = null;
						this.standardauftraege = null;
						fachbereich.Auftrag = null;
						this.leaControl.Clear();
						fachbereich.LeaTypen.Clear();
					}
				}
			}
		}

		private bool SelectBereich()
		{
			int oldbereichNr = this.fachbereich.BereichNr;
			Bereich selectedBereich;
			if (this.vorgbereiche.ShowAuswahl(this.FindForm(), this.fachbereich.BereichNr, true, out selectedBereich))
			{
				// A null selection maps to 0, which clears the data. Cancelling the selection
				// returns whether an area existed before.
				this.SetBereichNr(selectedBereich?.Nummer ?? 0, false);
				return selectedBereich != null;

			}
			return (oldbereichNr > 0);
		}

		private void ApplyLeaSelection()
		{
			if (this.fachbereich == null)
			{
				return;
			}

			// LeaTypen is rebuilt from scratch, and each entry takes the current area number.
			this.fachbereich.LeaTypen.Clear();
			foreach (Leistungstyp leaType in leaControl.SelectedLeas)
			{
				LeaTyp neuerLeaTyp = new LeaTyp { BereichNr = this.fachbereich.BereichNr, OldLeaTyp = leaType };
				this.fachbereich.LeaTypen.Add(neuerLeaTyp);
			}
		}

		private void auftragsCodeBn_Click(object sender, EventArgs e)
		{
			// standardauftraege is loaded only once an area is set, so an area must be chosen
			// first.
			if (this.fachbereich.BereichNr == 0 && !SelectBereich())
			{
				return;
			}
			Standardauftrag auftrag = fachbereich.Auftrag;
			if (StandardauftragSelector.ShowSelectionDialog(this.FindForm(), this.standardauftraege, ref auftrag))
			{
				fachbereich.Auftrag = auftrag;
			}
		}

		private void abbrechenBn_Click(object sender, EventArgs e)
		{
			fachbereich.Auftrag = _backupAuftrag;
			DialogResult = DialogResult.Cancel;
		}

		private void uebernehmenBn_Click(object sender, EventArgs e)
		{
			// A missing order needs confirmation, and answering No keeps the dialog open. The type
			// selection is applied only on accept.
			if (this.fachbereich.Auftrag == null && MessageBox.Show(this, "Möchten Sie wirklich keinen Standardauftrag hinterlegen?", "Standardauftrag", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
			{
				return;
			}					
			ApplyLeaSelection();
			DialogResult = DialogResult.OK;
		}

	}
}
