/*
 * Dialog for choosing, for each other Mandant, which of its Sachkonten is the Verrechnungskonto,
 * with the Mandant the dialog was opened for as VerrechnungsMandant. It works on cloned entries,
 * adds a blank entry for every other Mandant that has none when shown, and binds them to a grid
 * whose account cell opens an account picker instead of taking typed input. On OK the entries are
 * written through VerrechnungskontoZuordnungManager when save was requested; otherwise the caller
 * reads EditVerrechnungskonten after the dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;

using C1.Win.C1FlexGrid;

namespace DrariRia.Design
{
	public class VerrechnungskontenForm : Form
	{
		#region Membervariablen
		private readonly string _laufwerk;
		private readonly Mandant _mandant;
		private readonly List<VerrechnungskontoZuordnung> _verrechnungskonten;
		private readonly List<Mandant> _mandanten;
		/// <summary>
		/// When false, OK stores nothing and the edited entries are only handed back through
		/// EditVerrechnungskonten.
		/// </summary>
		private readonly bool _save;

		/// <summary>
		/// The list bound to the grid and returned by EditVerrechnungskonten: the clones plus the
		/// placeholders added in OnShown.
		/// </summary>
		private readonly List<VerrechnungskontoZuordnung> _editVerrechnungskonten;
		private readonly int _colImage;
		private readonly int _colMandant;
		private readonly int _colVerrechnungskonto;

        private readonly Image _imageWarning = Vallalia.Properties.Resources.Warning;
        private readonly Image _imageOk = Vallalia.Properties.Resources.CheckedGreen;
		#endregion

		#region Designer
        private System.ComponentModel.IContainer components;
        private ProfessionalFlexGrid vkzGrid;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button cancelBn;
        private System.Windows.Forms.Button okBn;
		#endregion

        public VerrechnungskontenForm(string laufwerk, Mandant mandant, List<VerrechnungskontoZuordnung> verrechnungskonten, List<Mandant> mandanten, bool save)
        {
            InitializeComponent();
            _laufwerk = laufwerk;
            _mandant = mandant;
            _verrechnungskonten = verrechnungskonten;
            _mandanten = mandanten;
            _save = save;

            // The list and its entries are copies, so an account chosen in a cancelled dialog
            // leaves the caller's entries as they were.
            _editVerrechnungskonten = verrechnungskonten.ConvertAll(vkz => (VerrechnungskontoZuordnung)vkz.Clone());
            // These names must match columns defined in the ColumnInfo resource loaded by
            // InitializeComponent; the indices let the grid handlers tell which column was hit.
            _colImage = vkzGrid.Cols["Image"].Index;
            _colMandant = vkzGrid.Cols["Mandant"].Index;
            _colVerrechnungskonto = vkzGrid.Cols["Verrechnungskonto"].Index;
            this.Text = String.Format("Verrechnungskonten verwalten für {0}", mandant);
        }

        #region Properties
        public List<VerrechnungskontoZuordnung> EditVerrechnungskonten
	    {
	        get { return _editVerrechnungskonten; }
	    }
        /// <summary>
        /// Sealed so that setting Text in the constructor cannot run an override in a derived
        /// class.
        /// </summary>
        public sealed override string Text { get => base.Text; set => base.Text = value; }
        #endregion

        protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
            // Placeholders are added before the list is bound, so the grid picks them up with the
            // first binding.
            GenerateMandantListWithoutAssignment();
			bindingSource.DataSource =_editVerrechnungskonten;
			Refresh();
		}

		/// <summary>
		/// Adds one entry for each Mandant other than _mandant that has no entry in
		/// _verrechnungskonten, with no account yet. Example: Mandanten 1, 2 and 3, dialog opened
		/// for 1, an entry only for 2: a single placeholder for 3 is added.
		/// </summary>
		private void GenerateMandantListWithoutAssignment()
		{
			foreach(Mandant md in _mandanten)
			{
				if (_mandant.Id != md.Id)
				{
					List<VerrechnungskontoZuordnung> found = _verrechnungskonten.FindAll(vkz => vkz.MandantId == md.Id);
                    if (found.Count == 0)
                    {
                        VerrechnungskontoZuordnung vkz = new VerrechnungskontoZuordnung();
                        vkz.Mandant = md;
                        vkz.VerrechnungsMandant = _mandant;
                        _editVerrechnungskonten.Add(vkz);
                    }
				}
			}
		}

		/// <summary>
		/// Opens the picker on vkz.Mandant's accounts with the current account preselected. The
		/// early returns leave vkz untouched on cancel, when nothing was set and nothing chosen, or
		/// when the same account is chosen again, e.g. account Id 42 set and 42 picked.
		/// </summary>
		private void SetVerrechnungskonto(VerrechnungskontoZuordnung vkz)
		{
			if (vkz.Mandant == null)
			{
				return;
			}

			using(SachkontenAuswahlEx auswahl = new SachkontenAuswahlEx(
				       _laufwerk,
				       vkz.Mandant.Id,
				       ArchivKennzeichnen.None,
				       null,
				       false,
				       true,
				       0,
				       vkz.Verrechnungskonto != null ?  new long[]{vkz.Verrechnungskonto.Id} : new long[]{},
				       null))
			{
				if (auswahl.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				if (vkz.Verrechnungskonto == null && auswahl.SelectedSachkonten.Count == 0)
				{
					return;
				}

				if (vkz.Verrechnungskonto != null
				    && auswahl.SelectedSachkonten.Count > 0
				    && vkz.Verrechnungskonto.Id == auswahl.SelectedSachkonten[0].Id)
				{
					return;
				}
			    // Only the first selected account is used; an empty selection on an entry that had
			    // an account clears it, which Save turns into a removal for a stored entry.
			    vkz.Verrechnungskonto = auswahl.SelectedSachkonten.Count > 0 ? auswahl.SelectedSachkonten[0] : null;
			}
		}

		/// <summary>
		/// Writes each entry by its state: Id 0 with an account is inserted; Id above 0 and Changed
		/// is removed when its account was cleared and updated otherwise. Placeholders still
		/// without an account and unchanged stored entries are skipped.
		/// </summary>
		private void Save()
		{
			// The using block disposes the manager even when one of the calls throws.
			using(VerrechnungskontoZuordnungManager manager = new VerrechnungskontoZuordnungManager(_laufwerk))
			{
				foreach(VerrechnungskontoZuordnung vkz in _editVerrechnungskonten)
				{
					if (vkz.Id == 0 && vkz.VerrechnungskontoId != 0)
					{
						manager.InsertNew(vkz);
					}
					else if (vkz.Id > 0 && vkz.Changed)
					{
						if (vkz.VerrechnungskontoId == 0)
						{
							manager.RemoveExisting(vkz);
						}
						else
						{
							manager.UpdateExisting(vkz);
						}
					}
				}
			}
		}

		#region Controlevents
		private void okBn_Click(object sender, EventArgs e)
		{
			if (_save)
			{
				Save();
			}
			// Setting DialogResult closes the modal dialog; cancelBn closes it through its own
			// DialogResult and as CancelButton, with nothing saved.
			DialogResult = DialogResult.OK;
		}

		private void vkzGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
		{
		}

		private void vkzGrid_CellButtonClick(object sender, RowColEventArgs e)
		{
			// A negative row means no data row was hit, and only the account column has a picker;
			// the clicked row's bound entry is changed in place.
			if (e.Row <= -1)
			{
				return;
			}

			if (e.Col != _colVerrechnungskonto)
			{
				return;
			}

			VerrechnungskontoZuordnung vkz = vkzGrid.Rows[e.Row].DataSource as VerrechnungskontoZuordnung;
			if (vkz != null)
			{
				SetVerrechnungskonto(vkz);
			}
		}

		private void vkzGrid_StartEdit(object sender, RowColEventArgs e)
		{
			if (e.Row <= -1)
			{
				return;
			}

			// Typing into the account cell is cancelled, so the account changes only through the
			// picker opened from the cell button.
			if (e.Col == _colVerrechnungskonto)
			{
				e.Cancel = true;
			}
		}

		private void vkzGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			if (e.Row <= -1)
			{
				return;
			}

			if (e.Col != _colImage)
			{
				return;
			}
			VerrechnungskontoZuordnung vkz = vkzGrid.Rows[e.Row].DataSource as VerrechnungskontoZuordnung;
			if (vkz == null)
			{
				return;
			}

			// Id 0 marks an entry not yet stored, so placeholders and newly added assignments show
			// the warning, as do entries marked Geloescht.
			e.Image =  (vkz.Id == 0 || vkz.Geloescht)  ? _imageWarning : _imageOk;
		}
		#endregion


        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
	        this.components = new System.ComponentModel.Container();
	        System.ComponentModel.ComponentResourceManager resources =
		        new System.ComponentModel.ComponentResourceManager(typeof(VerrechnungskontenForm));
	        this.vkzGrid = new ProfessionalFlexGrid();
	        this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
	        this.buttonPanel = new System.Windows.Forms.Panel();
	        this.cancelBn = new System.Windows.Forms.Button();
	        this.okBn = new System.Windows.Forms.Button();
	        ((System.ComponentModel.ISupportInitialize)(this.vkzGrid)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
	        this.buttonPanel.SuspendLayout();
	        this.SuspendLayout();
	        // 
	        // vkzGrid
	        // 
	        this.vkzGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
	        this.vkzGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
	        this.vkzGrid.AutoGenerateColumns = false;
	        this.vkzGrid.AutoResize = false;
	        this.vkzGrid.ColumnInfo = resources.GetString("vkzGrid.ColumnInfo");
	        this.vkzGrid.DataSource = this.bindingSource;
	        this.vkzGrid.Dock = System.Windows.Forms.DockStyle.Fill;
	        this.vkzGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
	        this.vkzGrid.ExtendLastCol = true;
	        this.vkzGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
	        this.vkzGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
	        this.vkzGrid.Location = new System.Drawing.Point(0, 0);
	        this.vkzGrid.Name = "vkzGrid";
	        this.vkzGrid.ReselectWithRightMouse = true;
	        this.vkzGrid.Rows.Count = 1;
	        this.vkzGrid.Rows.DefaultSize = 17;
	        this.vkzGrid.Rows.MinSize = 20;
	        this.vkzGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
	        this.vkzGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
	        this.vkzGrid.Size = new System.Drawing.Size(565, 268);
	        this.vkzGrid.StyleInfo = resources.GetString("vkzGrid.StyleInfo");
	        this.vkzGrid.TabIndex = 11;
	        this.vkzGrid.Tree.Column = 0;
	        this.vkzGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
	        this.vkzGrid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.vkzGrid_StartEdit);
	        this.vkzGrid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.vkzGrid_CellButtonClick);
	        this.vkzGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.vkzGrid_GetUnboundValue);
	        this.vkzGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.vkzGrid_OwnerDrawCell);
	        // 
	        // buttonPanel
	        // 
	        this.buttonPanel.Controls.Add(this.cancelBn);
	        this.buttonPanel.Controls.Add(this.okBn);
	        this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
	        this.buttonPanel.Location = new System.Drawing.Point(0, 268);
	        this.buttonPanel.Name = "buttonPanel";
	        this.buttonPanel.Size = new System.Drawing.Size(565, 46);
	        this.buttonPanel.TabIndex = 12;
	        // 
	        // cancelBn
	        // 
	        this.cancelBn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
	        this.cancelBn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	        this.cancelBn.Location = new System.Drawing.Point(478, 11);
	        this.cancelBn.Name = "cancelBn";
	        this.cancelBn.Size = new System.Drawing.Size(75, 23);
	        this.cancelBn.TabIndex = 1;
	        this.cancelBn.Text = "Abbrechen";
	        this.cancelBn.UseVisualStyleBackColor = true;
	        // 
	        // okBn
	        // 
	        this.okBn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
	        this.okBn.Location = new System.Drawing.Point(397, 11);
	        this.okBn.Name = "okBn";
	        this.okBn.Size = new System.Drawing.Size(75, 23);
	        this.okBn.TabIndex = 0;
	        this.okBn.Text = "OK";
	        this.okBn.UseVisualStyleBackColor = true;
	        this.okBn.Click += new System.EventHandler(this.okBn_Click);
	        // 
	        // VerrechnungskontenForm
	        // 
	        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	        this.CancelButton = this.cancelBn;
	        this.ClientSize = new System.Drawing.Size(565, 314);
	        this.Controls.Add(this.vkzGrid);
	        this.Controls.Add(this.buttonPanel);
	        this.MinimumSize = new System.Drawing.Size(550, 240);
	        this.Name = "VerrechnungskontenForm";
	        this.ShowIcon = false;
	        this.ShowInTaskbar = false;
	        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
	        this.Text = "Verrechnungskonto verwalten";
	        ((System.ComponentModel.ISupportInitialize)(this.vkzGrid)).EndInit();
	        ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
	        this.buttonPanel.ResumeLayout(false);
	        this.ResumeLayout(false);
        }

        #endregion
	}
}
