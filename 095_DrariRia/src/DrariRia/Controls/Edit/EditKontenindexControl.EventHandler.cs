/*
 * Event handlers for an account editing control. They cover export folders for direct debits and
 * transfers, KAM auto-debitor ranges in a flex grid, the KAM bank connection, "davon" positions,
 * linked accounts per time period, moving between time periods, and checks on the assignment grid.
 * Most handlers read and write the shared `sachkonto` field, mainly its `CurrentDaten`. Period
 * handlers set `Auswertungsdatum` to a period's `GueltigAb` and then call `DisplayDaten` to show
 * that period. The auto-debitor grid is rebuilt by `AddRows` from the Mandant's list, and every
 * account link goes through `SelectKonto`, which reports whether the choice changed.
 */
using Vallalia.AuthLib;
using Vallalia.BusinessObjects;
using Vallalia.Common.Controls;
using Vallalia.Connector;
using Vallalia.DALC.Vorlagen;
using Vallalia.VallaliaBasis;
using Vallalia.Provider;
using Vallalia.Rechnungswesen;
using DrariRia.Update;
using VallaliaBasis;
using VallaliaSecAgent.Services;
using Rechnungswesen.Reports;
using DrariRia.Design;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DrariRia.Controls.Edit
{
	internal partial class EditKontenindexControl : EditBaseControl
	{
        private void _btnSelectLsExportPath_Click(object sender, EventArgs e)
        {
            // The dialog opens at the path already in the text box, and the box is only
            // overwritten on OK. The description is set on each call because the same dialog
            // instance also serves the transfer path button.
            _folderBrowserDialog.SelectedPath = txLsExportPath.Text;
            _folderBrowserDialog.Description = "Auswahl des Exportpfades für Lastschriften";
            var dr = _folderBrowserDialog.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                txLsExportPath.Text = _folderBrowserDialog.SelectedPath;
            }
        }

        private void _btnExportUeExportPath_Click(object sender, EventArgs e)
        {
            // Same flow as the direct debit path, but it writes into the transfer path box.
            _folderBrowserDialog.SelectedPath = txUeExportPath.Text;
            _folderBrowserDialog.Description = "Auswahl des Exportpfades für Überweisungen";
            var dr = _folderBrowserDialog.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                txUeExportPath.Text = _folderBrowserDialog.SelectedPath;
            }
        }

        private void _btnRemoveUeExportPath_Click(object sender, EventArgs e)
        {
            txUeExportPath.Text = null;
        }

        private void _btnRemoveLsExportPath_Click(object sender, EventArgs e)
        {
            txLsExportPath.Text = null;
        }

        private void kamBuchungsDatumRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both check and uncheck, so when the companion radio button
            // is chosen this handler runs again and writes false.
            sachkonto.KamSachkonto.UseBuchungsdatum = kamBuchungsDatumRadioButton.Checked;
        }

        private void kamAutoSkontoSatzBisRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is written to the Mandant's KAM settings, not to the account itself. The
            // value comes from kamAutoSkontoBisRadioButton's Checked state.
            sachkonto.Mandant.KAMMandantSettings.UseBisProzentsatz = this.kamAutoSkontoBisRadioButton.Checked;
        }

        private void kamNeuAutoDebToolStripButton_Click(object sender, EventArgs e)
        {
            // The Mandant is set before the form opens. The new entry only joins the Mandant's
            // list and the grid when the form returns OK; on cancel it is simply dropped.
            KAMAutoDebitoren e1 = new KAMAutoDebitoren();
            e1.Mandant = sachkonto.Mandant;

            using (KAMAutoDebiEditForm form = new KAMAutoDebiEditForm())
            {
                form.Init(e1);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    sachkonto.Mandant.KAMAutoDebitoren.Add(e1);
                    this.AddRow(e1);
                }
            }
            // Drawing is switched on and the grid repainted whether or not a row was added.
            this.autoprofessionalFlexGrid.Redraw = true;
            this.autoprofessionalFlexGrid.Refresh();
        }

        private void kamEditAutoDebToolStripButton_Click(object sender, EventArgs e)
        {
            // RowSel is negative when no row is selected.
            if (this.autoprofessionalFlexGrid.RowSel < 0)
                return;

            // AddRow stores the entry in the row's UserData. That is how the selected row is
            // mapped back to its object; rows without one are ignored.
            KAMAutoDebitoren autoDeb = this.autoprofessionalFlexGrid.Rows[this.autoprofessionalFlexGrid.RowSel].UserData as KAMAutoDebitoren;
            if (autoDeb == null)
                return;

            using (KAMAutoDebiEditForm form = new KAMAutoDebiEditForm())
            {
                form.Init(autoDeb);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The edit form changed the same instance that is held in UserData and in the
                    // Mandant's list. Only the two visible cells are refreshed, with no full
                    // rebuild.
                    C1.Win.C1FlexGrid.CellRange range = this.autoprofessionalFlexGrid.GetCellRange(this.autoprofessionalFlexGrid.Rows[this.autoprofessionalFlexGrid.RowSel].Index, this.autoprofessionalFlexGrid.Cols["VonDebitor"].Index);
                    range.Data = autoDeb.VonDebitor;
                    range = this.autoprofessionalFlexGrid.GetCellRange(this.autoprofessionalFlexGrid.Rows[this.autoprofessionalFlexGrid.RowSel].Index, this.autoprofessionalFlexGrid.Cols["BisDebitor"].Index);
                    range.Data = autoDeb.BisDebitor;
                    this.autoprofessionalFlexGrid.Refresh();
                }
            }
        }

        private void kamDeleteAutoDebToolStripButton_Click(object sender, EventArgs e)
        {
            if (this.autoprofessionalFlexGrid.RowSel < 0)
                return;

            KAMAutoDebitoren autoDeb = this.autoprofessionalFlexGrid.Rows[this.autoprofessionalFlexGrid.RowSel].UserData as KAMAutoDebitoren;
            if (autoDeb != null)
            {
                // Soft delete: the entry stays in the Mandant's list flagged Geloescht. AddRows
                // then rebuilds the grid and skips flagged entries, so the row disappears.
                autoDeb.Geloescht = true;
                this.AddRows();
            }
        }

        private void addExistingToolStripButton_Click(object sender, EventArgs e)
        {
            // The current bank connection is the preselection. It is replaced only when the
            // selector returns true.
            Bankverbindung selection = sachkonto.KamSachkonto.Bankverbindung;
            if (Selector.ShowDialogBankverbindung(null, this.Laufwerk, sachkonto.Mandant.PersonId, ref selection))
            {
                sachkonto.KamSachkonto.Bankverbindung = selection;
                this.kamEditBankverbindungControl.SetBankverbindung(sachkonto.KamSachkonto.Bankverbindung, null);
            }

            // The view is redisplayed even when the selection was cancelled.
            this.DisplayDaten();
        }

        private void removeExistingBankverbindungToolStripButton_Click(object sender, EventArgs e)
        {
            sachkonto.KamSachkonto.Bankverbindung = null;
            this.kamEditBankverbindungControl.SetBankverbindung(sachkonto.KamSachkonto.Bankverbindung, null);

            this.DisplayDaten();
        }

        private void addNewBankverbindungToolStripButton_Click(object sender, EventArgs e)
        {
            // Unlocks the editor and attaches a fresh empty Bankverbindung, replacing any earlier
            // reference on the KAM account.
            kamEditBankverbindungControl.ReadOnly = false;
            sachkonto.KamSachkonto.Bankverbindung = new Bankverbindung();
            this.kamEditBankverbindungControl.SetBankverbindung(sachkonto.KamSachkonto.Bankverbindung, null);
        }

        private void editExistingToolStripButton_Click(object sender, EventArgs e)
        {
            // Keeps the same Bankverbindung object and only makes it editable.
            kamEditBankverbindungControl.ReadOnly = false;
            this.kamEditBankverbindungControl.SetBankverbindung(sachkonto.KamSachkonto.Bankverbindung, null);
        }

        /// <summary>
        /// Rebuilds the auto-debitor grid from the Mandant's list and does nothing without a
        /// Mandant. Redraw is turned off during the rebuild and the previous state is restored in
        /// finally, even if AddRow throws. If the caller already had drawing off, it stays off.
        /// </summary>
        void AddRows()
        {
            if (sachkonto.Mandant == null)
                return;

            bool save = this.autoprofessionalFlexGrid.Redraw;

            if (this.autoprofessionalFlexGrid.Redraw)
            {
                this.autoprofessionalFlexGrid.Redraw = false;
            }
            try
            {
                // Cutting the count back to the fixed header rows drops every data row at once.
                this.autoprofessionalFlexGrid.Rows.Count = this.autoprofessionalFlexGrid.Rows.Fixed;

                foreach (KAMAutoDebitoren autoDeb in sachkonto.Mandant.KAMAutoDebitoren)
                {
                    if (autoDeb.Geloescht)
                        continue;
                    AddRow(autoDeb);
                }
            }
            finally
            {
                if (this.autoprofessionalFlexGrid.Redraw != save)
                    this.autoprofessionalFlexGrid.Redraw = save;
            }
        }

        /// <summary>
        /// Appends one row, keeps the entry in UserData for later edit and delete lookups, and
        /// fills the cells in the columns found by name. It does not check Geloescht, so callers
        /// must filter.
        /// </summary>
        void AddRow(KAMAutoDebitoren autoDeb)
        {
            var row = this.autoprofessionalFlexGrid.Rows.Add();
            row.UserData = autoDeb;
            C1.Win.C1FlexGrid.CellRange r = this.autoprofessionalFlexGrid.GetCellRange(row.Index, this.autoprofessionalFlexGrid.Cols["VonDebitor"].Index);
            r.Data = autoDeb.VonDebitor;

            r = this.autoprofessionalFlexGrid.GetCellRange(row.Index, this.autoprofessionalFlexGrid.Cols["BisDebitor"].Index);
            r.Data = autoDeb.BisDebitor;
        }

        /// <summary>
        /// With no account or no current period, the grid is bound to the DavonPositionen type
        /// rather than to a period's list. Rows are auto-sized after every rebind.
        /// </summary>
        private void DisplayDavonPositionen()
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				this.davonGrid.DataSource = typeof(DavonPositionen);
			}
			else
			{
				this.davonGrid.DataSource = sachkonto.CurrentDaten.DavonPositionen;
			}
			this.davonGrid.AutoSizeRows();
		}

		private void davonNewStripBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}

            DavonPositionen davonPositionen = null;
            // The selector opens with no preselection. Both a true result and a non-null choice
            // are required.
            if (Selector.ShowDialogDavonPositionen(null, this.Laufwerk, ref davonPositionen) && davonPositionen != null)
            {
                // When AddDavonPosition returns false, the grid is left as it is.
                if (sachkonto.CurrentDaten.AddDavonPosition(davonPositionen))
                {
                    this.DisplayDavonPositionen();
                }
            }
        }

		private void davonDelStripBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null || this.davonGrid.Row < 0)
			{
				return;
			}
			// The row's bound object must be a DavonPositionen. The grid is only rebound when the
			// period reports that the removal succeeded.
			if (this.davonGrid.Rows[this.davonGrid.Row].DataSource is DavonPositionen davonPositionen && this.sachkonto.CurrentDaten.RemoveDavonPosition(davonPositionen))
			{
				this.DisplayDavonPositionen();
			}
		}

		/// <summary>
		/// Every account-link handler below works the same way. It passes the current link to
		/// SelectKonto, which returns true only when the choice changed, then clears the link on
		/// null or stores the new account.
		/// </summary>
		private void hauptKontoBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.HauptKonto;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.HauptKonto = null;
				}
				else
				{
					// The `as Sachkonto` cast gives null for a Konto that is not a Sachkonto, so
					// such a choice also clears the link.
					this.sachkonto.CurrentDaten.HauptKonto = konto as Sachkonto;
				}
			}
		}

		private void konsoKontoBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.KonsoKonto;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.KonsoKonto = null;
				}
				else
				{
					// Unlike the other links, the consolidation account takes any Konto without a
					// cast.
					this.sachkonto.CurrentDaten.KonsoKonto = konto;
				}
			}
		}

		private void ebKontoBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.EbKonto;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.EbKonto = null;
				}
				else
				{
					this.sachkonto.CurrentDaten.EbKonto = konto as Sachkonto;
				}
			}
		}

		private void zinsKontoBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.ZinsKonto;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.ZinsKonto = null;
				}
				else
				{
					this.sachkonto.CurrentDaten.ZinsKonto = konto as Sachkonto;
				}
			}
		}

		private void kontoAutoUmbBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.KontoAutoUmb;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.KontoAutoUmb = null;
				}
				else
				{
					this.sachkonto.CurrentDaten.KontoAutoUmb = konto as Sachkonto;
				}
			}
		}

		private void kontoLfdAfABn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.KontoLfdAfA;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.KontoLfdAfA = null;
				}
				else
				{
					this.sachkonto.CurrentDaten.KontoLfdAfA = konto as Sachkonto;
				}
			}
		}

		private void kontoSonderAfaBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.KontoSonderAfA;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.KontoSonderAfA = null;
				}
				else
				{
					this.sachkonto.CurrentDaten.KontoSonderAfA = konto as Sachkonto;
				}
			}
		}

		private void kontoFoerdermittelBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.KontoFoerdermittel;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.KontoFoerdermittel = null;
				}
				else
				{
					this.sachkonto.CurrentDaten.KontoFoerdermittel = konto as Sachkonto;
				}
			}
		}
		private void interimskontoBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.Interimskonto;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.Interimskonto = null;
				}
				else
				{
					this.sachkonto.CurrentDaten.Interimskonto = konto as Sachkonto;
				}
			}
		}
		/// <summary>
		/// The debitor and kreditor interim accounts are stored separately from the general interim
		/// account, each via its own button.
		/// </summary>
		private void interimskontoDebitorBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.InterimskontoDebitor;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.InterimskontoDebitor = null;
				}
				else
				{
					this.sachkonto.CurrentDaten.InterimskontoDebitor = konto as Sachkonto;
				}
			}
		}
		private void interimskontoKreditorBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			Konto konto = sachkonto.CurrentDaten.InterimskontoKreditor;
			if (SelectKonto(ref konto))
			{
				if (konto == null)
				{
					this.sachkonto.CurrentDaten.InterimskontoKreditor = null;
				}
				else
				{
					this.sachkonto.CurrentDaten.InterimskontoKreditor = konto as Sachkonto;
				}
			}
		}

		/// <summary>
		/// Opens the account picker with the current account preselected, or none. It returns false
		/// on cancel, when nothing was set and nothing is picked, or when the same Id is picked
		/// again. Otherwise it writes the first picked account, or null if the selection was
		/// emptied, and returns true. Example: current Id 4711; picking 4711 gives false, picking
		/// 4800 gives true with that account, and deselecting all gives true with null.
		/// </summary>
		private bool SelectKonto(ref Konto selectedKonto)
		{
			long[] selKontoIds = (selectedKonto == null) ? new long[0] : new long[]{selectedKonto.Id};
			using (SachkontenAuswahlEx d = new SachkontenAuswahlEx(this.Laufwerk, this.sachkonto.MandantId, this.sachkonto.ArchivKz, null, false, true, 0L, selKontoIds, null))
			{
				if (d.ShowDialog(this) == DialogResult.OK)
				{
					if (selectedKonto == null && d.SelectedSachkonten.Count == 0)
						return false;
					if (selectedKonto != null && d.SelectedSachkonten.Count > 0 && selectedKonto.Id == d.SelectedSachkonten[0].Id)
						return false;

					selectedKonto = (d.SelectedSachkonten.Count > 0) ? d.SelectedSachkonten[0] : null;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Old error markers are cleared first so only the outcome of this check remains. With no
		/// account this counts as valid. On failure it switches to the period tab so the missing
		/// fields are visible, and returns false so callers stop.
		/// </summary>
		private bool CheckCurrentDaten()
		{
			ClearErrors(true);
			if (this.sachkonto == null)
				return true;

			if (!this.ValidSachkontodaten())
			{
				this.tabControl.SelectedTab = this.zeitraumTabPage;
				MessageBox.Show("Bitte füllen Sie vorher noch die fehlenden Angaben aus.", "Fehlende Angaben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		private void datenNewStripBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null)
			{
				return;
			}
			// An incomplete current period must be completed before a new one is created.
			if (!CheckCurrentDaten())
				return;

			// MinValue is only the start value; the dialog fills in the real start date. The
			// evaluation date is then moved to that date, so DisplayDaten shows the new period.
			DateTime gueltigAb = DateTime.MinValue;
			if (InsertForm.ShowDialogGueltigAb(null, this.sachkonto, null, ref gueltigAb))
			{
				this.sachkonto.AddDaten(gueltigAb);
				this.sachkonto.Auswertungsdatum = gueltigAb;
				this.DisplayDaten();
			}
		}

		private void datenEditStripBn_Click(object sender, EventArgs e)
		{
			// With only one period its start date cannot be changed here.
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null || this.sachkonto.Daten.Count <= 1)
			{
				return;
			}
			DateTime gueltigAb = this.sachkonto.CurrentDaten.GueltigAb;
			if (InsertForm.ShowDialogGueltigAb(null, this.sachkonto, this.sachkonto.CurrentDaten, ref gueltigAb))
			{
				// The new start date is written to the current period, and the evaluation date
				// follows it so the same period stays shown.
				this.sachkonto.CurrentDaten.GueltigAb = gueltigAb;
				this.sachkonto.Auswertungsdatum = gueltigAb;
				this.DisplayDaten();
			}
		}

		private void datenDelStripBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDaten == null)
			{
				return;
			}
			// Only an explicit No cancels the removal.
			if (MessageBox.Show("Möchten Sie diese Zeitraumsdaten wirklich entfernen?", "Zeitraumsdaten entfernen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			if (this.sachkonto.RemoveDaten(this.sachkonto.CurrentDaten))
			{
				// CurrentDaten is read again after the removal, and the evaluation date is
				// anchored to that period's start before redisplaying.
				this.sachkonto.Auswertungsdatum = this.sachkonto.CurrentDaten.GueltigAb;
				this.DisplayDaten();
			}
		}
		private void datenLeftStripBn_Click(object sender, EventArgs e)
		{
			// Navigation needs a neighbouring period and a valid current period. The move happens
			// by setting the evaluation date to the neighbour's start date.
			if (this.sachkonto == null || this.sachkonto.CurrentDatenPrevious == null)
			{
				return;
			}
			if (!CheckCurrentDaten())
				return;

			this.sachkonto.Auswertungsdatum = this.sachkonto.CurrentDatenPrevious.GueltigAb;
			this.DisplayDaten();
		}

		private void datenRightStripBn_Click(object sender, EventArgs e)
		{
			if (this.sachkonto == null || this.sachkonto.CurrentDatenNext == null)
			{
				return;
			}
			if (!CheckCurrentDaten())
				return;

			this.sachkonto.Auswertungsdatum = this.sachkonto.CurrentDatenNext.GueltigAb;
			this.DisplayDaten();
		}

		/// <summary>
		/// Only the account number column of real rows is checked. The row's KtoZuordnung is looked
		/// up in the illigaleMultipleAllocation map, and a found message becomes the cell's error
		/// text.
		/// </summary>
		private void zuordnungGrid_GetCellErrorInfo(object sender, C1.Win.C1FlexGrid.GetErrorInfoEventArgs e)
		{
			if (e.Row < 0 || e.Col != this.colZuordnungKontonummer)
				return;

			KtoZuordnung kto = this.zuordnungGrid.Rows[e.Row].DataSource as KtoZuordnung;
			if (kto != null && this.illigaleMultipleAllocation.TryGetValue(kto, out string msg))
			{
				e.ErrorText = msg;
			}
		}
		private void zuordnungGrid_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
		{
			// This is the text still in the editor, not yet committed to the cell. An empty value
			// skips every check, so a cell may be cleared.
			string val = this.zuordnungGrid.Editor.Text;
			if (string.IsNullOrEmpty(val))
				return;

			if (e.Col == this.colZuordnungKontonummer)
			{
				// The value "0" is exempt from the format check.
				if (val != "0")
				{
					KtoZuordnung kto = this.zuordnungGrid.Rows[e.Row].DataSource as KtoZuordnung;
					// The format is checked against the row's own Kontenplan. Setting Cancel keeps
					// the editor open with the rejected value.
					if (kto != null && !SachkontoFormatNummer.CheckFormatKontonummer(kto.Kontenplan, val, out string msg))
					{
						MessageBox.Show(this, msg, "Kontonummer ungültig", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						e.Cancel = true;
						return;
					}
				}
			}
			else if (e.Col == this.colZuordnungBezeichnungFibu || e.Col == this.colZuordnungBezeichnungJAB || e.Col == this.colZuordnungBezeichnungFremd ||
				e.Col == this.colZuordnungBezeichnungFremdJAB)
			{
				// Each alternative description may hold at most 50 characters. A 53-character
				// entry is rejected with a message reporting 3 characters too many.
				if (val.Length > 50)
				{
					MessageBox.Show(this, "Die alternative Bezeichnung darf maximal 50 Zeichen lang sein.\r\n" + (val.Length - 50).ToString() + " Zeichen zu viel.", "Bezeichnung zu lang", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					e.Cancel = true;
					return;
				}
			}
		}

		/// <summary>
		/// Bindings are removed only on explicit disposal, before the designer components are
		/// disposed, and the base class runs last.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				RemoveBindings();
			}
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
