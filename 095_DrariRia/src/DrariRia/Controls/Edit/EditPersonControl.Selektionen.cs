/*
 * Shows and edits a person's selection data and import link inside the person editor.
 * DisplaySelektionen rebuilds three grids from the adressenSelektionen and accessSelektionen
 * lists, and each edit button replaces one list with a dialog's result and redraws all grids. The
 * init flag is shared state: code that sets syncLockCb.Checked itself raises init around the
 * change, so SyncLockCb_CheckedChanged ignores it and only user clicks trigger saving and syncing.
 */
using Vallalia;
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects;
using Vallalia.Connector;
using Vallalia.DALC;
using Vallalia.Stamm;
using DrariRia.Design;
using DrariRia.Import;
using DrariRia.UI.WinForms.Helpers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace DrariRia.Controls.Edit
{
    public partial class EditPersonControl : EditBaseControl
    {
        /// <summary>
        /// Each grid is cut back to its fixed header rows and then refilled, with redraw switched
        /// off during the rebuild; every added row keeps its source selection in UserData. Without
        /// accessAdresse all three grids stay empty.
        /// </summary>
        private void DisplaySelektionen()
        {
            adressartGrid.Redraw = false;
            adressartGrid.Rows.Count = adressartGrid.Rows.Fixed;
            if (accessAdresse != null)
            {
                foreach (var sel in this.adressenSelektionen)
                {
                    var row = this.adressartGrid.Rows.Add();
                    AdressenSelektion aSel;
                    // Column 0 takes the boolean result of TryGetSelection, so it shows whether
                    // the address has this selection number; the found selection itself is not
                    // used.
                    row[0] = this.accessAdresse.Selektionsarten.TryGetSelection(sel.Nummer, out aSel);
                    row[1] = sel.Bezeichnung;
                    row.UserData = sel;
                }
            }
            adressartGrid.Redraw = true;

            this.selektionEinsGrid.Redraw = false;
            this.selektionEinsGrid.Rows.Count = this.selektionEinsGrid.Rows.Fixed;
            if (this.accessAdresse != null)
            {
                foreach (var sel in this.accessSelektionen)
                {
                    if (sel.Selektion == 1)
                    {
                        var row = this.selektionEinsGrid.Rows.Add();
                        row[0] = sel.Bezeichnung;
                        // RowIndex counts from 1, so it is shifted to a zero-based position in
                        // Selektion1: RowIndex 3 with Selektion1 "ABCD" shows "C".
                        row[1] = this.GetStringPosition(this.accessAdresse.Selektion1, sel.RowIndex - 1);
                        row.UserData = sel;
                    }
                }
            }
            this.selektionEinsGrid.Redraw = true;
            this.selektionZweiGrid.Redraw = false;
            this.selektionZweiGrid.Rows.Count = this.selektionZweiGrid.Rows.Fixed;
            if (this.accessAdresse != null)
            {
                foreach (var sel in this.accessSelektionen)
                {
                    if (sel.Selektion == 2)
                    {
                        var row = this.selektionZweiGrid.Rows.Add();
                        row[0] = sel.Bezeichnung;
                        row[1] = this.GetStringPosition(this.accessAdresse.Selektion2, sel.RowIndex - 1);
                        row.UserData = sel;
                    }
                }
            }
            this.selektionZweiGrid.Redraw = true;
        }

        /// <summary>
        /// Returns the single character at idx, or an empty string when s is null or empty or idx
        /// lies past the end: for "AB" and idx 2, 3 &gt; 2 gives empty. Callers must pass idx of
        /// zero or more.
        /// </summary>
        private string GetStringPosition(string s, int idx)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            if (idx + 1 > s.Length)
            {
                return string.Empty;
            }
            return s.Substring(idx, 1);
        }

        /// <summary>
        /// Limits the cell editor to one character, matching the one character per position read by
        /// GetStringPosition.
        /// </summary>
        private void SelektionEinsGrid_SetupEditor(object sender, RowColEventArgs e)
        {
            if (sender is C1FlexGrid grid)
            {
                if (grid.Editor is TextBoxBase tb)
                {
                    tb.MaxLength = 1;
                }
            }
        }

        private void EditAdressselektionenToolStripButton_Click(object sender, EventArgs e)
        {
            using (var helper = new EditSelektionsartenDialog(this.Laufwerk, this.adressenSelektionen))
            {
                if (helper.ShowDialog(this) == DialogResult.OK)
                {
                    // The list is cleared and refilled in place, so this control keeps the same
                    // list instance; on Cancel the list is left unchanged.
                    this.adressenSelektionen.Clear();
                    this.adressenSelektionen.AddRange(helper.Selektionsauswahl);
                    this.DisplaySelektionen();
                }
            }
        }

        private void EditSelektionEinsToolStripButton_Click(object sender, EventArgs e)
        {
            using (var helper = new EditSelektionsDialog(this.Laufwerk, this.accessSelektionen, 1))
            {
                if (helper.ShowDialog(this) == DialogResult.OK)
                {
                    // accessSelektionen holds the entries of both selection numbers, and the whole
                    // list is replaced by this dialog's result.
                    this.accessSelektionen.Clear();
                    this.accessSelektionen.AddRange(helper.Selektionsauswahl);
                    this.DisplaySelektionen();
                }
            }
        }

        private void EditSelektionZweiToolStripButton_Click(object sender, EventArgs e)
        {
            using (var helper = new EditSelektionsDialog(this.Laufwerk, this.accessSelektionen, 2))
            {
                if (helper.ShowDialog(this) == DialogResult.OK)
                {
                    this.accessSelektionen.Clear();
                    this.accessSelektionen.AddRange(helper.Selektionsauswahl);
                    this.DisplaySelektionen();
                }
            }
        }

        private void ImportinformationenButton_Click(object sender, EventArgs e)
        {
            // Import information is reloaded after the dialog closes, whatever it returned.
            using (var dlg = new EditImportForm(this.Laufwerk, person.Id, 0))
            {
                dlg.ShowDialog(this);
            }

            using (var pool = new ManagerPool(this.Laufwerk))
            {
                pool.GetManager<PersonManager>().LoadImportinformation(person, true);
                // The fields are cleared first so they stay empty when the person has no import
                // information.
                adresscodeTxt.Text = string.Empty;
                firmaTxt.Text = string.Empty;
                if (person.ImportInformation != null)
                {
                    // init keeps this programmatic change from running the save and sync logic in
                    // SyncLockCb_CheckedChanged.
                    init = true;
                    this.syncLockCb.Checked = person.ImportInformation.Geloescht;
                    init = false;
                    adresscodeTxt.Text = person.ImportInformation.Adresscode;
                    var firma = pool.Firmen[person.ImportInformation.ImportFirmaId];
                    if (firma != null)
                    {
                        // If no company matches ImportFirmaId, the company field stays empty.
                        firmaTxt.Text = firma.Nummer.ToString();
                    }
                }
            }
        }

        public void Hotlinemodus(bool b)
        {
            hotlinemodusAktiv = b;
            CheckButtons();
        }

        private void SyncLockCb_CheckedChanged(object sender, EventArgs e)
        {
            // Programmatic changes and persons without import information are ignored.
            if (init) return;
            if (this.person?.ImportInformation == null) { return; }
            using (var pool = new ManagerPool(this.Laufwerk))
            {
                // The person is saved before any sync step; if saving fails, the checkbox is set
                // back to the opposite of Geloescht and nothing else happens.
                if (!SaveInternal(false))
                {
                    init = true;
                    this.syncLockCb.Checked = !this.person.ImportInformation.Geloescht;
                    init = false;
                    return;
                }
                // Checked while Geloescht is true removes the existing address link and skips the
                // sync dialog.
                if (this.person?.ImportInformation != null && this.syncLockCb.Checked && this.person.ImportInformation.Geloescht)
                {
                    pool.GetManager<AdresseToPersonManager>().RemoveExisting(this.person.ImportInformation);
                    return;
                }
            }
            // In every other case the sync dialog decides the direction.
            using (var helper = new Stammdaten.Import.Sync.SyncPersonAdresseForm(this.Laufwerk, this.person))
            {
                if (helper.ShowDialog(this) == DialogResult.OK)
                {
                    if (helper.Direction == Stammdaten.Import.Sync.SyncPersonAdresseForm.SyncDirection.AltNachNeu)
                    {
                        using (var pool = new ManagerPool(this.Laufwerk))
                        {
                            Person p;
                            // The person is reloaded by id; if it is not found, p stays null and
                            // SetPerson receives null.
                            pool.GetManager<PersonManager>().LoadPersonen(new long[] { this.person.Id }, false).TryGetValue(this.person.Id, out p);
                            this.person = null;
                            this.SetPerson(p, pool.Connection);
                        }
                    }
                }
                else
                {
                    init = true;
                    // On Cancel the box is checked only when Geloescht is exactly false; missing
                    // import information leaves it unchecked.
                    this.syncLockCb.Checked = this.person?.ImportInformation?.Geloescht == false;
                    init = false;
                }
            }
        }
        #region Firmenfreigabe
        private void FirmenfreigabeButton_Click(object sender, EventArgs e)
        {
            // Without a loaded person the release dialog is not opened.
            if (this.Person == null)
            {
                return;
            }            
            using (var frm = new PersonFirmenfreigabeDialog(this.Laufwerk, this.Person))
            {
                frm.ShowDialog(this);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The person is detached through SetPerson(null, null) before the components are
                // disposed.
                this.SetPerson(null, null);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
