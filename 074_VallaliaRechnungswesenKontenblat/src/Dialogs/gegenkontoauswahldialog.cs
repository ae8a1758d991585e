/*
 * Lets the user pick an account from a generic selection dialog, supplying the item source, search
 * rule, validity check, identity test and grid columns the base dialog asks for. The items come
 * from a delegate passed in by the caller, which receives the base dialog's purge flag. A search
 * matches on a number prefix or on the name. Two entries count as the same when their Ids match,
 * and the grid shows three read-only columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using Vallalia.Common.Ui.Converters;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Core.Wpf.Converters;


namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
    internal sealed class GegenKontoAuswahlDialog : ItemAuswahlDialog<KontoSearchResult>
    {
        /// <summary>
        /// Receives the purgeCache flag and returns the account list. Any caching is left to the
        /// caller's delegate.
        /// </summary>
        private readonly Func<bool, List<KontoSearchResult>> _itemsGetter;
        public GegenKontoAuswahlDialog(Func<bool, List<KontoSearchResult>> itemsGetter, KontoSearchResult selectedItem) : base("Konto Auswahl", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }


        protected override IList<KontoSearchResult> GetItems(bool purgeCache)

        {
            // Passes the flag through unchanged and adds no filtering or caching here.
            return _itemsGetter(purgeCache);
        }


        protected override bool Search(KontoSearchResult konto, string searchString)
        {
            // The number test is an ordinal prefix match, so "12" matches "1200" but not "0120".
            // The name test uses the inherited Contains. A null entry never matches.
            return konto != null && (konto.Number.StartsWith(searchString, StringComparison.Ordinal) ||

                                     Contains(konto.Name, searchString));
        }


        protected override bool Validate(KontoSearchResult konto)
        {
            // Only a null selection is rejected.
            return konto != null;
        }

        protected override bool Equals(KontoSearchResult item1, KontoSearchResult item2)
        {
            // Two nulls are equal and one null is unequal. Otherwise only Id is compared, so
            // separate instances with the same Id count as the same account.
            if (item1 == null && item2 == null)
            {
                return true;
            }
            if (item1 == null || item2 == null)
            {
                return false;
            }

            return item1.Id == item2.Id;
        }

        protected override void BindingsAction(DataGrid dataGrid)
        {
            // Number and Name size to their content, with minimums of 80 and 160. Typ takes the
            // remaining width and is shown through EnumDescriptionConverter. All bindings are
            // OneWay, so nothing is written back to the items.
            dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Nummer",
                Binding = new Binding("Number")
                {
                    Mode = BindingMode.OneWay
                },
                Width = new DataGridLength(10, DataGridLengthUnitType.Auto),
                MinWidth = 80
            });

            dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Bezeichnung",
                Binding = new Binding("Name")
                {
                    Mode = BindingMode.OneWay
                },
                Width = new DataGridLength(10, DataGridLengthUnitType.Auto),
                MinWidth = 160
            });
            dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Typ",
                Binding = new Binding("Typ")
                {
                    Mode = BindingMode.OneWay,
                    Converter = new EnumDescriptionConverter()
                },
                Width = new DataGridLength(10, DataGridLengthUnitType.Star)
            });
        }

    }
}
