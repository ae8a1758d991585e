/*
 * Lets the user pick a main group in a combo box, lists that group's stock entries in a grid, and
 * shows the selected entry in a detail mask. Init must run first: it stores the drive, client and
 * fiscal year and fills the combo box with the main-group keys from BmelvManager. Display(int?)
 * reloads all stock entries into _bmelvBestand and then selects a group, which rebuilds the grid
 * from that dictionary. Save writes the dictionary's values back, and the report form receives
 * _bmelvBestand too.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Stamm.Bestand;
using DrariRia.Design;
using Vallalia.Common;
using Vallalia.Stamm.ZV;


namespace DrariRia.Controls.Edit
{
    public partial class EditBmelvNaturalbestandControl : UserControl
    {
        private string _laufwerk;
        private Mandant _mandant;
        private Vallalia.ComponentModel.BindingListView<BmelvBestand> _bmelvCode;
        private Dictionary<BmelvHauptgruppe, List<int>> _hgCodes;
        private Dictionary<int, BmelvBestand> _bmelvBestand;
        private int? _code;
        private Wirtschaftsjahr _wirtschaftsjahr;

        public EditBmelvNaturalbestandControl()
        {
            this.InitializeComponent();

            this.BackColor = VallaliaColorTable.StammBackColor;
            this.Font = SystemFonts.MessageBoxFont;

            _bmelvCode = new Vallalia.ComponentModel.BindingListView<BmelvBestand>();

            // Starting with an empty dictionary gives Save and DisplayNaturalbericht a non-null
            // collection before any data is loaded.
            _bmelvBestand = new Dictionary<int, BmelvBestand>();
            // leeres Dictionary
        }

        private BmelvBestand SelectedMenuEntry
        {
            get
            {
                // Row is -1 when no row is selected; a row whose data is not a BmelvBestand also
                // yields null.
                if (this.gridMenu.Row > -1)
                    return this.gridMenu.Rows[this.gridMenu.Row].DataSource as BmelvBestand;
                else
                    return null;
            }
        }


        public void Init(string laufwerk, Mandant mandant, Wirtschaftsjahr wj)
        {
            // Only the client is checked, because its Id is read later in LoadData and in the grid
            // handler.
            if (null == mandant)
                throw new System.ArgumentNullException("mandant");

            _laufwerk = laufwerk;
            _mandant = mandant;
            _wirtschaftsjahr = wj;


            _hgCodes = BmelvManager.GetHgCodes();

            // Items are appended without clearing, so a second Init call adds each main group
            // again.
            foreach (var entry in _hgCodes)
                this.comboBoxHauptgruppe.Items.Add(entry.Key);

        }

        /// <summary>Display code</summary>
        /// <param name="code">code of the main group, or null for a free choice</param>
        public void Display(int? code)
        {
            _code = code;
            // With a fixed code the user cannot switch to another main group.
            this.comboBoxHauptgruppe.Enabled = !code.HasValue;

            // Data is loaded before the selection changes, so the grid rebuild fired by the combo
            // box reads the fresh dictionary.
            this.LoadData();

            if (code.HasValue)
            {
                this.comboBoxHauptgruppe.SelectedIndex = -1;
                this.comboBoxHauptgruppe.SelectedItem = (BmelvHauptgruppe)code.Value;
            }
            else
            {
                // Resetting to -1 first makes the next assignment raise SelectedIndexChanged even
                // if index 0 was already selected. Index 0 needs Init to have filled the combo
                // box; with no items it is out of range.
                this.comboBoxHauptgruppe.SelectedIndex = -1;
                this.comboBoxHauptgruppe.SelectedIndex = 0;
            }

            // Selecting the first row raises AfterSelChange, which fills the detail mask.
            if (this.gridMenu.Rows.Count > 0)
                this.gridMenu.Select(0, 0);
        }

        private void Display(BmelvHauptgruppe bmelvHauptgruppe)
        {
            _bmelvCode.Clear();

            _bmelvCode = BmelvManager.GetBestaende(bmelvHauptgruppe, _bmelvBestand);

            // Rebinding the source replaces the grid rows with the new group's entries.
            this.bindingSourceMenu.DataSource = _bmelvCode;
            this.gridMenu.AutoSizeCols();
        }


        //Display the BMELV-Bericht
        public void DisplayNaturalbericht()
        {
            //die vorhandenen Daten aus der Datenbank an den BMELV-Bericht
            //übergeben, sonst können keine aufgelaufen Daten vorher angezeigt werden!
            using (BmelvBerichtForm form = new BmelvBerichtForm(_laufwerk, _mandant, _bmelvBestand))
                form.ShowDialog(this);
        }


        private void LoadData()
        {
            this.UseWaitCursor = true;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            try
            {
                // MinValue to MaxValue loads entries with no date limit; on failure the previous
                // dictionary is kept and the error is only shown.
                _bmelvBestand = BmelvManager.LoadBmelvCodes(_laufwerk, _mandant.Id, DateTime.MinValue, DateTime.MaxValue);
                
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                this.UseWaitCursor = false;
            }
        }


        public void Save()
        {
            try
            {
                this.UseWaitCursor = true;
                this.Cursor = Cursors.WaitCursor;

                // All loaded entries are saved, not only those of the group shown; errors are
                // shown here, not passed to the caller.
                BmelvManager.Save(_laufwerk, _bmelvBestand.Values);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.UseWaitCursor = false;
            }

        }

        #region Ereignisbehandlungsroutinen

        private void gridMenu_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            BmelvBestand eintrag = this.SelectedMenuEntry;

            if (null != eintrag)
            {
                this.editBmelvBestandsbuchungControl.Display(
                    _mandant.Id,
                    eintrag.Hauptgruppe,
                    eintrag,
                    _wirtschaftsjahr);
            }

        }
        #endregion

        private void comboBoxHauptgruppe_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxHauptgruppe.SelectedItem is BmelvHauptgruppe)
                this.Display((BmelvHauptgruppe)this.comboBoxHauptgruppe.SelectedItem);

        }

       
    }
}
