/*
 * Selection dialog for SteuerschluesselSelectionModel items on the generic ItemAuswahlDialog. The
 * caller's function supplies the list, and the class supplies the filter, validity check, equality
 * and two grid columns through the base class overrides.
 */
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Data.Stammdaten.Models;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class SteuerschluesselAuswahlDialog : ItemAuswahlDialog<SteuerschluesselSelectionModel>
    {
        private readonly Func<bool, IList<SteuerschluesselSelectionModel>> _itemsGetter;

        public SteuerschluesselAuswahlDialog(Func<bool, IList<SteuerschluesselSelectionModel>> itemsGetter, SteuerschluesselSelectionModel selectedItem)
            : base("Steuerschlüssel auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override void BindingsAction(DataGrid dataGrid)
        {
            // The German headers bind to the model's Number and Name properties. Nummer has a
            // fixed width of 100 pixels with a minimum of 80, and Bezeichnung takes the rest with
            // a minimum of 200; OneWay keeps grid edits from writing back.
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Nummer", Binding = new Binding("Number") { Mode = BindingMode.OneWay }, Width = new DataGridLength(100, DataGridLengthUnitType.Pixel), MinWidth = 80 });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Bezeichnung", Binding = new Binding("Name") { Mode = BindingMode.OneWay }, Width = new DataGridLength(1, DataGridLengthUnitType.Star), MinWidth = 200 });
        }

        protected override IList<SteuerschluesselSelectionModel> GetItems(bool cleanupCache)
        {
            // The base's cleanupCache flag is passed unchanged to the caller's function.
            return _itemsGetter(cleanupCache);
        }

        protected override bool Search(SteuerschluesselSelectionModel item, string searchString)
        {
            // An item matches when Number as text starts with the search string or Name contains
            // it. Example: Number 19 matches "1" but not "9" by number.
            return item != null
                   && (item.Number.ToString().StartsWith(searchString) ||
                       Contains(item.Name, searchString));
        }

        protected override bool Validate(SteuerschluesselSelectionModel item)
        {
            return item != null;
        }

        protected override bool Equals(SteuerschluesselSelectionModel item1, SteuerschluesselSelectionModel item2)
        {
            // Two nulls are equal, a null and a non-null are unequal, and otherwise only Id
            // decides.
            return (item1 == null && item2 == null) || (item1 != null && item2 != null && item1.Id == item2.Id);
        }
    }
}
