/*
 * Selection dialog for Personenkonto items on the generic ItemAuswahlDialog. The isDebitor flag
 * only picks the title; the caller's function supplies the list, and the class supplies the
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
    internal class PersonenkontoAuswahlDialog : ItemAuswahlDialog<Personenkonto>
    {
        private readonly Func<bool, List<Personenkonto>> _itemsGetter;

        public PersonenkontoAuswahlDialog(bool isDebitor, Func<bool, List<Personenkonto>> itemsGetter, Personenkonto selectedItem)
            : base(isDebitor ? "Debitor auswählen" : "Kreditor auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<Personenkonto> GetItems(bool cleanupCache)
        {
            // The base's cleanupCache flag is passed unchanged to the caller's function.
            return _itemsGetter(cleanupCache);
        }

        protected override bool Search(Personenkonto konto, string searchString)
        {
            // Nummer is searched directly with StartsWith, with no ToString. Example: Nummer
            // "10050" matches "100" but not "50" by number; "50" can still match through
            // BezeichnungFibu.
            return konto != null && (konto.Nummer.StartsWith(searchString) || Contains(konto.BezeichnungFibu, searchString));
        }

        protected override bool Validate(Personenkonto konto)
        {
            return konto != null;
        }

        protected override bool Equals(Personenkonto item1, Personenkonto item2)
        {
            // Two nulls are equal and one null is unequal. Otherwise only Nummer is compared.
            if (item1 == null && item2 == null)
                return true;

            if (item1 == null || item2 == null)
                return false;

            return item1.Nummer == item2.Nummer;
        }

        protected override void BindingsAction(DataGrid dataGrid)
        {
            // The Bezeichnung column shows BezeichnungFibu. Minimum widths of 100 and 200 keep
            // both columns readable when the window shrinks.
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Nummer", Binding = new Binding("Nummer") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Auto), MinWidth = 100 });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Bezeichnung", Binding = new Binding("BezeichnungFibu") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Star), MinWidth = 200 });
        }
    }
}
