/*
 * Selection dialog for PersonenkontoSimple items on the generic ItemAuswahlDialog. The isDebitor
 * flag only picks the title; the caller's function supplies the list, and the class supplies the
 * filter, validity check, equality and grid columns through the base class overrides.
 */
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class PersonenkontoSimpleAuswahlDialog : ItemAuswahlDialog<PersonenkontoSimple>
    {
        private readonly Func<bool, List<PersonenkontoSimple>> _itemsGetter;

        public PersonenkontoSimpleAuswahlDialog(bool isDebitor, Func<bool, List<PersonenkontoSimple>> itemsGetter, PersonenkontoSimple selectedItem)
            : base(isDebitor ? "Debitor auswählen" : "Kreditor auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<PersonenkontoSimple> GetItems(bool cleanupCache)
        {
            // The base's cleanupCache flag is passed unchanged to the caller's function.
            return _itemsGetter(cleanupCache);
        }

        protected override bool Search(PersonenkontoSimple konto, string searchString)
        {
            // Nummer is searched directly with StartsWith, with no ToString. Example: Nummer
            // "70010" matches "700" but not "10" by number; "10" can still match through
            // BezeichnungFibu.
            return konto != null && (konto.Nummer.StartsWith(searchString) || Contains(konto.BezeichnungFibu, searchString));
        }

        protected override bool Validate(PersonenkontoSimple konto)
        {
            return konto != null;
        }

        protected override bool Equals(PersonenkontoSimple item1, PersonenkontoSimple item2)
        {
            // Two nulls are equal and one null is unequal. Otherwise only Nummer is compared, so
            // separate instances with the same Nummer are the same account.
            if (item1 == null && item2 == null)
                return true;

            if (item1 == null || item2 == null)
                return false;

            return item1.Nummer == item2.Nummer;
        }

        protected override void BindingsAction(DataGrid dataGrid)
        {
            // The Bezeichnung column shows BezeichnungFibu. Its minimum width of 200 and the
            // Nummer minimum of 100 keep both readable when the window narrows.
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Nummer", Binding = new Binding("Nummer") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Auto), MinWidth = 100 });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Bezeichnung", Binding = new Binding("BezeichnungFibu") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Star), MinWidth = 200 });
        }
    }
}
