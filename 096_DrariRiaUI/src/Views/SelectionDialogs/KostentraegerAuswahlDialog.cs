/*
 * Selection dialog for Kostenstelle items on the generic ItemAuswahlDialog. The caller's function
 * supplies the list, and the class supplies the filter, validity check, equality and three grid
 * columns through the base class overrides.
 */
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class KostentraegerAuswahlDialog : ItemAuswahlDialog<Kostenstelle>
    {
        private readonly Func<bool, List<Kostenstelle>> _itemsGetter;

        public KostentraegerAuswahlDialog(Func<bool, List<Kostenstelle>> itemsGetter, Kostenstelle selectedItem)
            : base("Kostenträger auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<Kostenstelle> GetItems(bool cleanupCache)
        {
            // The base's cleanupCache flag is passed unchanged to the caller's function.
            return _itemsGetter(cleanupCache);
        }

        protected override bool Search(Kostenstelle kostentraeger, string searchString)
        {
            // An item matches when its Nummer as text starts with the search string or Bezeichnung
            // or BezeichnungFremd contains it. Example: Nummer 800 matches "80" but not "00" by
            // number.
            return kostentraeger != null
                   && (kostentraeger.Nummer.ToString().StartsWith(searchString) ||
                       Contains(kostentraeger.Bezeichnung, searchString) ||
                       Contains(kostentraeger.BezeichnungFremd, searchString));
        }

        protected override bool Validate(Kostenstelle kostentraeger)
        {
            return kostentraeger != null;
        }

        protected override bool Equals(Kostenstelle item1, Kostenstelle item2)
        {
            // Two nulls are equal and one null is unequal. Otherwise Id decides, not Nummer, so
            // two items sharing a Nummer but differing in Id are different.
            if (item1 == null && item2 == null)
                return true;

            if (item1 == null || item2 == null)
                return false;

            return item1.Id == item2.Id;
        }

        protected override void BindingsAction(DataGrid dataGrid)
        {
            // The bindings are OneWay so grid edits never write back. Fremdbezeichnung is a star
            // column that takes the remaining width.
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Nummer", Binding = new Binding("Nummer") {Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Auto) });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Bezeichnung", Binding = new Binding("Bezeichnung") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Auto) });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Fremdbezeichnung", Binding = new Binding("BezeichnungFremd") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Star) });
        }
    }
}
