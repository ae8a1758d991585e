/*
 * A drop-down picker, hosted through an IWindowsFormsEditorService, that lists the rows of a
 * Bescheid definition which accept input or carry a formula, and lets the user narrow them by text
 * and pick one by Id. The constructor fills a BindingListView with the qualifying rows and binds
 * it to the list box through bescheidRowBindingSource. Selected reads and writes the chosen row's
 * Id as a decimal, with 0 meaning no selection. The search box swaps a case-insensitive substring
 * filter on Bezeichnung while keeping the selection where possible. OK, double-click and "Auswahl
 * aufheben" all call CloseDropDown, so WindowsFormsEditorService must be set before the control is
 * shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Vallalia.Stamm.Kanzlei;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung.Design
{
    internal partial class BescheidZeilenControl : UserControl
    {
        private IWindowsFormsEditorService windowsFormsEditorService;
        private readonly BindingListView<Vallalia.Stamm.Kanzlei.BescheidRow> bescheidRows;

        internal BescheidZeilenControl(Vallalia.Stamm.Kanzlei.BescheidDefinition bescheid)
        {
            this.InitializeComponent();

            this.bescheidRows = new BindingListView<Vallalia.Stamm.Kanzlei.BescheidRow>();
            if (bescheid != null)
            {
                // Rows that neither accept input nor have a formula are left out; a null
                // definition leaves the list empty.
                foreach (Vallalia.Stamm.Kanzlei.BescheidRow row in bescheid.Rows.Where(r => r.InputAllowed || !string.IsNullOrEmpty(r.Formula)))
                {
                    this.bescheidRows.Add(row);
                }
            }
            // Replaces the design-time type binding with the view, so filter changes on
            // bescheidRows reach rowList.
            this.bescheidRowBindingSource.DataSource = this.bescheidRows;
        }

        public decimal Selected
        {
            // ValueMember is Id, so SelectedValue is the row's int Id; no selection or any other
            // value type reads as 0.
            get { return rowList.SelectedValue is int ? ((int)rowList.SelectedValue) : (decimal)0; }
            set
            {
                rowList.SelectedItems.Clear();
                // Zero or negative values leave nothing selected, as does an Id matching no row;
                // the cast to int drops any fraction, so 3.7 looks for Id 3.
                if (value > 0)
                {
                    foreach (var item in this.bescheidRows)
                    {
                        if (item.Id == (int)value)
                        {
                            rowList.SelectedItems.Add(item);
                            break;
                        }
                    }
                }
            }
        }

        public IWindowsFormsEditorService WindowsFormsEditorService
        {
            get
            {
                return this.windowsFormsEditorService;
            }
            set
            {
                this.windowsFormsEditorService = value;
            }
        }

        private void auswahlAufhebenBn_Click(object sender, EventArgs e)
        {
            // Clearing before closing makes Selected read 0 afterwards.
            this.rowList.SelectedItems.Clear();
            this.WindowsFormsEditorService.CloseDropDown();
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            this.WindowsFormsEditorService.CloseDropDown();
        }

        private void suchTxt_TextChanged(object sender, EventArgs e)
        {
            // The Id is saved before the filter changes and restored afterwards; if that row no
            // longer matches, nothing is selected.
            decimal value = this.Selected;
            this.bescheidRows.RemoveFilter();
            if (!string.IsNullOrEmpty(this.suchTxt.Text))
                this.bescheidRows.ApplyCustomFilter(new RowFilter(this.suchTxt.Text));
            this.Selected = value;
        }

        private class RowFilter : BindingListView<Vallalia.Stamm.Kanzlei.BescheidRow>.ICustomFilter
        {
            private readonly string searchText;

            public RowFilter(string searchText)
            {
                this.searchText = searchText;
            }

            public string Description
            {
                get { return string.Empty; }
            }

            public bool Include(Vallalia.Stamm.Kanzlei.BescheidRow item)
            {
                return item.Bezeichnung.IndexOf(this.searchText, StringComparison.OrdinalIgnoreCase) > -1;
            }
        }
    }
}
