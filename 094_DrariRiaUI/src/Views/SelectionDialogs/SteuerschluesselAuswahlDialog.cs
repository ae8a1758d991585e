/*
 * Lets the user pick a SteuerschluesselSelectionModel in ItemAuswahlDialog, with items from a
 * caller-supplied delegate that returns an IList. The model's properties are Number, Name and Id
 * rather than Nummer. Search uses Number and Name, while equality uses Id.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Data.Stammdaten.Models;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class SteuerschluesselAuswahlDialog : ItemAuswahlDialog<SteuerschluesselSelectionModel>
    {
        /// <summary>
        /// Receives the base dialog's cleanupCache flag and returns its list as is.
        /// </summary>
        private readonly Func<bool, IList<SteuerschluesselSelectionModel>> _itemsGetter;

        public SteuerschluesselAuswahlDialog(
            Func<bool, IList<SteuerschluesselSelectionModel>> itemsGetter,
            SteuerschluesselSelectionModel selectedItem)
            : base("Steuerschlüssel auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        /// <summary>
        /// The bindings point at Number and Name, matching this model's property names. The number
        /// column is fixed at 100 pixels, and the Star name column, with a minimum of 200, fills
        /// the rest.
        /// </summary>
        protected override void BindingsAction(System.Windows.Controls.DataGrid dataGrid)
        {
            dataGrid.Columns.Add(
               new System.Windows.Controls.DataGridTextColumn()
               {
                   Header = "Nummer",
                   Binding = new System.Windows.Data.Binding("Number") { Mode = System.Windows.Data.BindingMode.OneWay },
                   Width = new System.Windows.Controls.DataGridLength(100, System.Windows.Controls.DataGridLengthUnitType.Pixel),
                   MinWidth = 80,
               });

            dataGrid.Columns.Add(
               new System.Windows.Controls.DataGridTextColumn()
               {
                   Header = "Bezeichnung",
                   Binding = new System.Windows.Data.Binding("Name") { Mode = System.Windows.Data.BindingMode.OneWay },
                   Width = new System.Windows.Controls.DataGridLength(1.0, System.Windows.Controls.DataGridLengthUnitType.Star),
                   MinWidth = 200,
               });
        }

        protected override IList<SteuerschluesselSelectionModel> GetItems(bool cleanupCache)
        {
            return _itemsGetter(cleanupCache);
        }

        /// <summary>
        /// Example: Number 19 converted to "19" matches search "1", and otherwise Name is checked
        /// with the base Contains helper. A null item never matches.
        /// </summary>
        protected override bool Search(SteuerschluesselSelectionModel item, string searchString)
        {
            if (item != null)
                return item.Number.ToString().StartsWith(searchString) || Contains(item.Name, searchString);
            else
                return false;
        }

        protected override bool Validate(SteuerschluesselSelectionModel item)
        {
            return item != null;
        }

        /// <summary>
        /// Equal when both are null, or when both are non-null and share the same Id; any other
        /// case is unequal.
        /// </summary>
        protected override bool Equals(SteuerschluesselSelectionModel item1, SteuerschluesselSelectionModel item2)
        {
            return (item1 == null && item2 == null) || (item1 != null && item2 != null && item1.Id == item2.Id);
        }
    }
}
