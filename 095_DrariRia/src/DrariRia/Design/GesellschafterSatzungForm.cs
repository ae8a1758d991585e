/*
 * Lets the user edit a client's list of statute entries as copies, shown in a grid above detail
 * controls bound to the grid's current item. OnShown loads the entries if needed, sorts them
 * newest first, clones each one into editSatzungList and binds that list. Three check boxes share
 * the one Gewinnverteilung property and act as a radio group through the Parse and Format
 * handlers. OK replaces the client's list with the edited copies. Cancel leaves the client's list
 * as it was, because edits only touch the clones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia.Design
{
	public partial class GesellschafterSatzungForm : Form
	{
		private readonly Mandant mandant;
		private readonly string laufwerk;
		/// <summary>
		/// Grid column index of the unbound Gewinnverteilung column, compared against in
		/// satzungGrid_GetUnboundValue.
		/// </summary>
		private readonly int colGewinnverteilung;

		/// <summary>
		/// Working copies shown in the grid; assigned in OnShown and handed back to the client in
		/// okButton_Click.
		/// </summary>
		private BindingListView<MandantSatzung> editSatzungList;

		/*********** Konstruktoren & Destruktoren ***********/
		#region Konstruktoren & Destruktoren ------------------

		public GesellschafterSatzungForm(Mandant mandant, string laufwerk)
		{
			InitializeComponent();

			this.BackColor = Vallalia.Common.VallaliaColorTable.StammBackColor;
			this.Font = SystemFonts.MessageBoxFont;

			this.mandant = mandant;
			this.laufwerk = laufwerk;
			// Must follow InitializeComponent, since the grid's columns come from the ColumnInfo
			// resource applied there.
			this.colGewinnverteilung = this.satzungGrid.Cols["UnboundGewinnverteilung"].Index;
			this.CreateBindings();
		}

		#endregion

		/// <summary>
		/// Null when the grid has no current row (Row is -1) or that row is not bound to a
		/// MandantSatzung.
		/// </summary>
		private MandantSatzung SelectedSatzung
		{
			get { return (this.satzungGrid.Row > -1) ? this.satzungGrid.Rows[this.satzungGrid.Row].DataSource as MandantSatzung : null; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Stays disabled until satzungGrid_RowColChange reports a selected entry.
			this.contentPanel.Enabled = false;

			if (!this.mandant.SatzungenLoaded)
			{
				using (MandantManager mm = new MandantManager(this.laufwerk))
				{
					mm.LoadSatzung(this.mandant);
				}
			}

			// The comparison is negated so the latest GueltigAb comes first, e.g. an entry from
			// 2020 sorts above one from 2018.
			this.mandant.Satzungen.Sort(delegate(MandantSatzung x, MandantSatzung y) { return -1 * x.GueltigAb.CompareTo(y.GueltigAb); });

			this.editSatzungList = new BindingListView<MandantSatzung>();

			foreach (MandantSatzung satzung in this.mandant.Satzungen)
			{
				// Clones keep edits and removals away from mandant.Satzungen until okButton_Click
				// copies the list back.
				this.editSatzungList.Add((MandantSatzung)satzung.Clone());
			}

			this.satzungBindingSource.DataSource = this.editSatzungList;
		}

		private void CreateBindings()
		{
			// Binding to the type lets the control bindings below resolve property names before
			// the real list exists.
			this.satzungBindingSource.DataSource = typeof(MandantSatzung);

			this.satzungBindingSource.BeginInit();

			// die Datenbindung für das Textfeld für den gültig-Ab-Wert
			Binding gueltigAbBinding = this.gueltigAbTxt.DataBindings.Add("Text", this.satzungBindingSource, "gueltigAb", true, DataSourceUpdateMode.OnValidation);
			// The Format handler shows DateTime.MaxValue as an empty field.
			gueltigAbBinding.Format += this.bindingDate_Format;

			List<Binding> gewinndermittlungBindings = new List<Binding>();
			// Binden der Eigenschaften für die CheckBox-Controls
			gewinndermittlungBindings.Add(this.hgbCheckBox.DataBindings.Add("Checked", this.satzungBindingSource, "Gewinnverteilung", true, DataSourceUpdateMode.OnPropertyChanged));
			gewinndermittlungBindings.Add(this.satzungCheckBox.DataBindings.Add("Checked", this.satzungBindingSource, "Gewinnverteilung", true, DataSourceUpdateMode.OnPropertyChanged));
			gewinndermittlungBindings.Add(this.individuellCheckBox.DataBindings.Add("Checked", this.satzungBindingSource, "Gewinnverteilung", true, DataSourceUpdateMode.OnPropertyChanged));

			// Parse turns a box's check state into an enum value, and Format turns the enum back
			// into a bool for each box.
			foreach (Binding binding in gewinndermittlungBindings)
			{
				binding.Parse += this.gewinnermittlungBinding_Parse;
				binding.Format += this.gewinnermittlungBinding_Format;
			}

			this.ltSatzungProzentTxt.DataBindings.Add("Text", this.satzungBindingSource, "GewinnverteilungProzentangabe", false, DataSourceUpdateMode.OnPropertyChanged);

			this.satzungBindingSource.EndInit();
		}

		private void gewinnermittlungBinding_Parse(object sender, ConvertEventArgs e)
		{
			MandantSatzung satzung = this.SelectedSatzung;
			if (satzung == null)
			{
				return;
			}

			// The text box is made read-only first, and only the lautSatzung branch opens it
			// again.
			this.ltSatzungProzentTxt.ReadOnly = true;

			if (e.Value is bool)
			{
				// The box the user clicked sets its own value whether it became checked or
				// unchecked, and it is re-checked so a click can never clear the selection.
				Binding binding = (Binding)sender;

				if (binding.Control == this.hgbCheckBox)
				{
					e.Value = GesellschafterGewinnaufteilung.GVnachHGB;
					this.hgbCheckBox.Checked = true;
				}
				else if (binding.Control == this.satzungCheckBox)
				{
					e.Value = GesellschafterGewinnaufteilung.lautSatzung;
					this.satzungCheckBox.Checked = true;
					this.ltSatzungProzentTxt.ReadOnly = false;
				}
				else if (binding.Control == this.individuellCheckBox)
				{
					e.Value = GesellschafterGewinnaufteilung.AndereAufteilung;
					this.individuellCheckBox.Checked = true;
				}
			}
		}

		private void gewinnermittlungBinding_Format(object sender, ConvertEventArgs e)
		{
			MandantSatzung satzung = this.SelectedSatzung;
			if (satzung == null)
			{
				return;
			}

			// Only the box whose value matches the entry's Gewinnverteilung shows as checked,
			// which unchecks the other two.
			if (e.Value is GesellschafterGewinnaufteilung)
			{
				Binding binding = (Binding)sender;

				if (binding.Control == this.hgbCheckBox)
				{
					e.Value = satzung.Gewinnverteilung == GesellschafterGewinnaufteilung.GVnachHGB;
				}
				else if (binding.Control == this.satzungCheckBox)
				{
					e.Value = satzung.Gewinnverteilung == GesellschafterGewinnaufteilung.lautSatzung;
				}
				else if (binding.Control == this.individuellCheckBox)
				{
					e.Value = satzung.Gewinnverteilung == GesellschafterGewinnaufteilung.AndereAufteilung;
				}
			}
		}

		private void bindingDate_Format(object sender, ConvertEventArgs e)
		{
			if (e.Value is DateTime)
			{
				DateTime dateTimevalue = ((DateTime)e.Value).Date;
				// Only the date part is compared, so MaxValue with any time of day shows as blank.
				if (dateTimevalue == DateTime.MaxValue.Date)
				{
					e.Value = null;
				}
			}
		}

		private void AddSatzung()
		{
			MandantSatzung satzung = new MandantSatzung();
			satzung.Mandant = this.mandant;
			// New entries start as individual distribution.
			satzung.Gewinnverteilung = GesellschafterGewinnaufteilung.AndereAufteilung;
			this.editSatzungList.Add(satzung);
			// Row 0 is the header, so with Rows.Count 3 the new entry sits in row 2 and is
			// selected.
			if (this.satzungGrid.Rows.Count > 1)
			{
				this.satzungGrid.Select(this.satzungGrid.Rows.Count - 1, 0);
			}
			this.satzungBindingSource.ResetCurrentItem();
			this.gueltigAbTxt.Focus();
		}

		private void RemoveSatzung()
		{
			MandantSatzung satzung = this.SelectedSatzung;
			if (satzung == null)
			{
				return;
			}

			// Entries with an Id above 0 are only flagged Geloescht and stay in the list, so
			// okButton_Click passes the flag on; unsaved entries are dropped.
			if (satzung.Id > 0)
			{
				satzung.Geloescht = true;
			}
			else
			{
				this.editSatzungList.Remove(satzung);
			}
			this.satzungBindingSource.ResetCurrentItem();

			// Repaints the grid so the flag change on the row becomes visible.
			this.satzungGrid.Invalidate();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Flagged entries are copied back too; setting DialogResult closes the modal dialog.
			this.mandant.Satzungen.Clear();
			this.mandant.Satzungen.AddRange(this.editSatzungList);

			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void satzungAddStripn_Click(object sender, EventArgs e)
		{
			this.AddSatzung();
		}

		private void satzungRemoveStripBn_Click(object sender, EventArgs e)
		{
			this.RemoveSatzung();
		}

		private void satzungGrid_RowColChange(object sender, EventArgs e)
		{
			MandantSatzung satzung = this.SelectedSatzung;
			this.contentPanel.Enabled = satzung != null;

			if (satzung != null)
			{
				// The percentage can be edited only for the lautSatzung distribution.
				this.ltSatzungProzentTxt.ReadOnly = satzung.Gewinnverteilung != GesellschafterGewinnaufteilung.lautSatzung;
			}
		}

		private void satzungGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
		{
			if (e.Row > -1)
			{
				MandantSatzung satzung = this.satzungGrid.Rows[e.Row].DataSource as MandantSatzung;
				if (satzung != null)
				{
					if (e.Col == this.colGewinnverteilung)
					{
						switch (satzung.Gewinnverteilung)
						{
							// Any other enum value leaves the cell empty.
							case GesellschafterGewinnaufteilung.AndereAufteilung:
								e.Value = "Individuell";
								break;
							case GesellschafterGewinnaufteilung.GVnachHGB:
								e.Value = "Gesetzlich nach HGB";
								break;
							case GesellschafterGewinnaufteilung.lautSatzung:
								e.Value = "lt. Satzung";
								break;
						}
					}
				}
			}
		}

		private void enterLikeTab_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// Enter is swallowed and focus moves forward like Tab, wrapping to the first
				// control after the last.
				e.SuppressKeyPress = true;
				this.SelectNextControl(this.ActiveControl, true, true, true, true);
			}
		}
	}
}
