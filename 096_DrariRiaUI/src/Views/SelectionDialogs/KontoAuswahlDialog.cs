/*
 * Account picker built on the generic ItemAuswahlDialog. The base class drives the dialog and
 * calls back into this class for four things: fetching items through a caller-supplied delegate,
 * matching the search text, accepting a pick, and comparing items. A search term matches when the
 * account number starts with it or when the base Contains finds it in the name or the foreign
 * designation. The grid shows three read-only text columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Data.Stammdaten.Models;

namespace DrariRia.UI.Views.SelectionDialogs
{
    class KontoAuswahlDialog : ItemAuswahlDialog<KontoSelectionModel>
    {
        /// <summary>
        /// Supplied by the caller and called with the base class's cleanupCache flag, so the caller
        /// decides whether that flag triggers a reload; the dialog keeps no list of its own.
        /// </summary>
        private readonly Func<bool, List<KontoSelectionModel>> _itemsGetter;

        public KontoAuswahlDialog(Func<bool, List<KontoSelectionModel>> itemsGetter, KontoSelectionModel selectedItem)
            : base("Konto auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<KontoSelectionModel> GetItems(bool cleanupCache)
        {
            return _itemsGetter(cleanupCache);
        }

        protected override bool Search(KontoSelectionModel konto, string searchString)
        {
            // A null entry never matches. The number check is a prefix test: searching "12" finds
            // number "1200" but not "4120".
            return konto != null && (konto.Nummer.StartsWith(searchString)
                                        || Contains(konto.Name, searchString)
                                        || Contains(konto.BezeichnungFremd, searchString));
        }

        protected override bool Validate(KontoSelectionModel konto)
        {
            // Any non-null account is accepted as a selection.
            return konto != null;
        }

        protected override bool Equals(KontoSelectionModel item1, KontoSelectionModel item2)
        {
            // Two nulls count as equal, and a null never equals a non-null account.
            if (item1 == null && item2 == null)
                return true;

            if (item1 == null || item2 == null)
                return false;

            // nur die Kontonummer wird überprüft auf Gleichheit
            return item1.Nummer == item2.Nummer;
        }

        protected override void BindingsAction(DataGrid dataGrid)
        {
            // The first two columns size to their content with minimum widths of 80 and 160, and
            // the third takes whatever width is left. All bindings are OneWay, so the grid never
            // writes back to the models.
            dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Nummer",
                Binding = new Binding("Nummer") { Mode = BindingMode.OneWay },
                Width = new DataGridLength(10, DataGridLengthUnitType.Auto),
                MinWidth = 80,
            });

            dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Bezeichnung",
                Binding = new Binding("Name") { Mode = BindingMode.OneWay },
                Width = new DataGridLength(10, DataGridLengthUnitType.Auto),
                MinWidth = 160,
            });

            dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Fremdbezeichnung",
                Binding = new Binding("BezeichnungFremd") { Mode = BindingMode.OneWay },
                Width = new DataGridLength(10, DataGridLengthUnitType.Star),
            });
        }
    }
}
