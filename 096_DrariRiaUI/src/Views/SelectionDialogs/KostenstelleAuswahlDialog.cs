/*
 * Selection dialog for Kostenstelle items on the generic ItemAuswahlDialog. The caller's function
 * supplies the list, and this class supplies the filter, validity check, equality and grid columns
 * through the base class overrides.
 */
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class KostenstelleAuswahlDialog : ItemAuswahlDialog<Kostenstelle>
    {
        private readonly Func<bool, List<Kostenstelle>> _itemsGetter;

        public KostenstelleAuswahlDialog(Func<bool, List<Kostenstelle>> itemsGetter, Kostenstelle selectedItem)
            : base("Kostenstellengruppe auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<Kostenstelle> GetItems(bool cleanupCache)
        {
            // The base's cleanupCache flag is passed straight to the caller's function, which
            // decides what it means.
            return _itemsGetter(cleanupCache);
        }

        protected override bool Search(Kostenstelle kostenstelle, string searchString)
        {
            // An item matches when its Nummer as text starts with the search string or either name
            // contains it. Example: Nummer 4711 matches "47" by number but not "71", which can
            // still match through Bezeichnung or BezeichnungFremd.
            return kostenstelle != null
                   && (kostenstelle.Nummer.ToString().StartsWith(searchString) ||
                       Contains(kostenstelle.Bezeichnung, searchString) ||
                       Contains(kostenstelle.BezeichnungFremd, searchString));
        }

        protected override bool Validate(Kostenstelle kostenstelle)
        {
            return kostenstelle != null;
        }

        protected override bool Equals(Kostenstelle item1, Kostenstelle item2)
        {
            // Two nulls are equal and one null is unequal. Otherwise only Nummer counts, so
            // distinct instances with the same Nummer are the same item.
            if (item1 == null && item2 == null)
                return true;

            if (item1 == null || item2 == null)
                return false;

            return item1.Nummer == item2.Nummer;
        }

        protected override void BindingsAction(DataGrid dataGrid)
        {
            // The bindings are OneWay, so grid edits never write back. Fremdbezeichnung is a star
            // column that takes the remaining width.
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Nummer", Binding = new Binding("Nummer") {Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Auto) });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Bezeichnung", Binding = new Binding("Bezeichnung") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Auto) });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Fremdbezeichnung", Binding = new Binding("BezeichnungFremd") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Star) });
        }
    }
}
