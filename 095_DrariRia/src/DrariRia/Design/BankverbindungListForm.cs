/*
 * A dialog that lists the bank connections of one person and lets the user take one, take none, or
 * cancel. The constructor rejects an empty drive or a zero person id, and data loading waits until
 * OnShown. LoadData loads the person through a ManagerPool, loads the person's bank connections
 * and their banks on demand, and binds them to the grid through a BindingListView. The choice ends
 * in SelectedBankverbindung: OK and a left double-click take the row's bound object, while "Keine"
 * sets it to null with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia.Design
{
    internal partial class BankverbindungListForm : Form
    {
        private readonly string laufwerk;
        private readonly long personId;
        /// <summary>
        /// Rebuilt on each LoadData call, while lstBankverbindungen is created once and only
        /// appended to.
        /// </summary>
        private Vallalia.ComponentModel.BindingListView<Bankverbindung> displayList;
        private Bankverbindung selectedBankverbindung;
        private Person pers;
        private readonly List<Bankverbindung> lstBankverbindungen;

        #region CTOR
        public BankverbindungListForm(string laufwerk, long personId)
        {
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("laufwerk");
            if (personId == 0) throw new ArgumentException("personid = 0");

            InitializeComponent();
            // Set after InitializeComponent so the message box font overrides the font from the
            // designer.
            this.Font = SystemFonts.MessageBoxFont;

            this.laufwerk = laufwerk;
            this.personId = personId;
            this.lstBankverbindungen = new List<Bankverbindung>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null both after "Keine" and after cancel, so callers tell them apart by DialogResult: OK
        /// versus Cancel.
        /// </summary>
        public Bankverbindung SelectedBankverbindung { get { return this.selectedBankverbindung; } }
        #endregion

        #region Ovrrides

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Repaints the form before the synchronous load, which runs on the UI thread.
            this.Refresh();
            this.LoadData();
        }

        #endregion
        #region Data

        private void LoadData()
        {
            this.displayList = new Vallalia.ComponentModel.BindingListView<Bankverbindung>();
            try
            {
                // Both managers are used only inside this block and the pool is disposed when it
                // ends.
                using (var pool = new ManagerPool(laufwerk))
                {
                    var pMgr = pool.GetManager<PersonManager>();
                    var bMgr = pool.GetManager<BankverbindungManager>();
                    this.pers = pMgr.LoadPerson(this.personId);
                    // Without a person the user is told and the form closes; the return skips
                    // binding, so the grid stays empty.
                    if (this.pers == null)
                    {
                        MessageBox.Show(this, string.Format("Person mit der Id {0} konnte nicht geladen werden.", this.personId), "Person nicht gefunden", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                        return;
                    }
                    if (!this.pers.BankverbindungenLoaded) pMgr.LoadBankverbindungen(this.pers, true);
                    foreach (StichtagZuordnung<Bankverbindung> sZ in this.pers.Bankverbindungen)
                    {
                        // Assignments with no connection are skipped. For example, three
                        // assignments where one is empty give two rows.
                        if (sZ.Eigenschaft == null) continue;
                        if (!sZ.Eigenschaft.BankLoaded) bMgr.LoadBank(sZ.Eigenschaft, true);
                        this.lstBankverbindungen.Add(sZ.Eigenschaft);
                    }
                    this.displayList.AddRange(this.lstBankverbindungen);
                    this.bankverbindungGrid.DataSource = this.displayList;
                }
            }
            catch (Exception ex)
            {
                // Any load failure is shown and the form closes instead of showing a partial list.
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }

        #endregion

        #region Events

        private void keineBn_Click
        (
            object sender,
            EventArgs e
        )
        {
            // A null selection with OK lets the caller treat "no bank connection" as a valid
            // answer.
            this.selectedBankverbindung = null;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ueberBn_Click
        (
            object sender, 
            EventArgs e
        )
        {
            this.selectedBankverbindung = null;
            // Row is -1 when there is no current row. A row whose DataSource is not a
            // Bankverbindung also ends as null through the as cast and shows the error.
            if (this.bankverbindungGrid.Row > -1) this.selectedBankverbindung = this.bankverbindungGrid.Rows[this.bankverbindungGrid.Row].DataSource as Bankverbindung;
            if (this.selectedBankverbindung == null)
            {
                MessageBox.Show(this, "Keine Bankverbindung ausgewählt.", "Keinen Bankverbindung ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void abbrBn_Click
        (
            object sender,
            EventArgs e
        )
        {
            // The Cancel result comes from the button's DialogResult in the designer, and the
            // selection is left untouched.
            this.Close();
        }

        private void bankverbindungGrid_MouseDoubleClick
        (
            object sender,
            MouseEventArgs e
        )
        {
            if (e.Button == MouseButtons.Left)
            {
                this.selectedBankverbindung = null;
                // MouseRow is the row under the pointer, so a double-click takes the clicked row
                // rather than the current one.
                if (this.bankverbindungGrid.MouseRow > -1) this.selectedBankverbindung = this.bankverbindungGrid.Rows[this.bankverbindungGrid.MouseRow].DataSource as Bankverbindung;
                if (this.selectedBankverbindung == null)
                {
                    MessageBox.Show(this, "Keine Bankverbindung ausgewählt.", "Keinen Bankverbindung ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        #endregion
    }

}
