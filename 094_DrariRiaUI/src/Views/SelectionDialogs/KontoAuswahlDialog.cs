/*
 * Lets the user pick a KontoSelectionModel from a grid, using the generic ItemAuswahlDialog. The
 * caller's delegate supplies the items, and this class only decides how the base dialog filters,
 * validates, compares and displays them. Accounts are matched by number prefix or by name text.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Data.Stammdaten.Models;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class KontoAuswahlDialog : ItemAuswahlDialog<KontoSelectionModel>
    {
        /// <summary>
        /// Called with the base dialog's cleanupCache flag. Its result is returned unchanged.
        /// </summary>
        private readonly Func<bool, List<KontoSelectionModel>> _itemsGetter;

        public KontoAuswahlDialog(Func<bool, List<KontoSelectionModel>> itemsGetter, KontoSelectionModel selectedItem) : base("Konto auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<KontoSelectionModel> GetItems(bool cleanupCache)
        {
            return _itemsGetter(cleanupCache);
        }

        /// <summary>
        /// Nummer is a string here and is tested with StartsWith, which is case-sensitive. Example:
        /// "12" matches "1200" but not "3120"; name and foreign name go through the base Contains
        /// helper.
        /// </summary>
        protected override bool Search(KontoSelectionModel konto, string searchString)
        {
            return konto != null && (konto.Nummer.StartsWith(searchString) || Contains(konto.Name, searchString) || Contains(konto.BezeichnungFremd, searchString));
        }

        protected override bool Validate(KontoSelectionModel konto)
        {
            return konto != null;
        }

        /// <summary>
        /// Two nulls count as equal. Otherwise accounts are the same when their Nummer strings
        /// match, even if they are different objects.
        /// </summary>
        protected override bool Equals(KontoSelectionModel item1, KontoSelectionModel item2)
        {
            if (item1 == null && item2 == null) return true;
            if (item1 == null || item2 == null) return false;
            return item1.Nummer == item2.Nummer;
        }

        /// <summary>
        /// Number and name size to content and have minimum widths of 80 and 160. The foreign-name
        /// column is the only Star column, so it fills the remaining width.
        /// </summary>
        protected override void BindingsAction(System.Windows.Controls.DataGrid dataGrid)
        {
            dataGrid.Columns.Add(
                new System.Windows.Controls.DataGridTextColumn
                {
                    Header = "Nummer",
                    Binding = new System.Windows.Data.Binding("Nummer") { Mode = System.Windows.Data.BindingMode.OneWay },
                    Width = new System.Windows.Controls.DataGridLength(10.0, System.Windows.Controls.DataGridLengthUnitType.Auto),
                    MinWidth = 80
                });

            dataGrid.Columns.Add(
                new System.Windows.Controls.DataGridTextColumn
                {
                    Header = "Bezeichnung",
                    Binding = new System.Windows.Data.Binding("Name") { Mode = System.Windows.Data.BindingMode.OneWay },
                    Width = new System.Windows.Controls.DataGridLength(10.0, System.Windows.Controls.DataGridLengthUnitType.Auto),
                    MinWidth = 160
                });

            dataGrid.Columns.Add(
                new System.Windows.Controls.DataGridTextColumn
                {
                    Header = "Fremdbezeichnung",
                    Binding = new System.Windows.Data.Binding("BezeichnungFremd") { Mode = System.Windows.Data.BindingMode.OneWay },
                    Width = new System.Windows.Controls.DataGridLength(10.0, System.Windows.Controls.DataGridLengthUnitType.Star)
                });
        }
    }
}
