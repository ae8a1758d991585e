/*
 * Selection dialog for Kostenstellengruppe items on the generic ItemAuswahlDialog. The caller's
 * function supplies the list, and the class supplies the filter, validity check, equality and two
 * grid columns through the base class overrides.
 */
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class KostentraegergruppeAuswahlDialog : ItemAuswahlDialog<Kostenstellengruppe>
    {
        private readonly Func<bool, List<Kostenstellengruppe>> _itemsGetter;

        public KostentraegergruppeAuswahlDialog(Func<bool, List<Kostenstellengruppe>> itemsGetter, Kostenstellengruppe selectedItem)
            : base("Kostenstellengruppe auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<Kostenstellengruppe> GetItems(bool cleanupCache)
        {
            // The base's cleanupCache flag is passed unchanged to the caller's function.
            return _itemsGetter(cleanupCache);
        }

        protected override bool Search(Kostenstellengruppe group, string searchString)
        {
            // @group and group name the same parameter. A group matches when its Nummer as text
            // starts with the search string or its Bezeichnung contains it; for example, Nummer 35
            // matches "3" but not "5" by number.
            return @group != null
                   && (group.Nummer.ToString().StartsWith(searchString) ||
                       Contains(@group.Bezeichnung, searchString));
        }

        protected override bool Validate(Kostenstellengruppe group)
        {
            return group != null;
        }

        protected override bool Equals(Kostenstellengruppe item1, Kostenstellengruppe item2)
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
            // The bindings are OneWay so grid edits never write back. Bezeichnung is a star column
            // that fills the remaining width.
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Nummer", Binding = new Binding("Nummer") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Auto) });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Bezeichnung", Binding = new Binding("Bezeichnung") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Star) });
        }
    }
}
