/*
 * Provides a selection dialog for SteuerschluesselModel items on top of ItemAuswahlDialogEx. It
 * fills in the hooks that base class calls: the caller-supplied function loads the items, Search
 * filters them by text, Validate accepts any non-null choice, Equals matches items by Key, and
 * BindingsAction defines the grid's four columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridTextColumn = System.Windows.Controls.DataGridTextColumn;
using DataGridLength = System.Windows.Controls.DataGridLength;
using DataGridLengthUnitType = System.Windows.Controls.DataGridLengthUnitType;
using Vallalia.Common.OsTools.Text;
using Vallalia.Workflow;
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3.ui.Dialogs
{
    internal sealed class SteuerschluesselAuswahlDialog : ItemAuswahlDialogEx<SteuerschluesselModel>
    {
        /// <summary>
        /// Called on every GetItems with the base class's purgeCache flag; what the flag does is up
        /// to the function the caller supplies.
        /// </summary>
        private readonly Func<bool, List<SteuerschluesselModel>> _itemsGetter;

        public SteuerschluesselAuswahlDialog(
            WorkflowModel workflowModel,
            Func<bool, List<SteuerschluesselModel>> itemsGetter,
            SteuerschluesselModel selectedItem)
            : base(workflowModel, "Steuerschlüssel Auswahl", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<SteuerschluesselModel> GetItems(bool purgeCache)
        {
            return _itemsGetter(purgeCache);
        }

        /// <summary>
        /// An item matches if any of these holds: Key starts with the text, Name contains it (both
        /// case-sensitive), Satz formatted with "F" in the current culture starts with it, or Art
        /// contains it ignoring case. For example, a Satz of 19 formats as "19.00" or "19,00", so
        /// "19" matches. A null Art counts as no match through "== true".
        /// </summary>
        protected override bool Search(SteuerschluesselModel steuerschluessel, string searchString)
        {
            if (steuerschluessel == null)
                return false;

            return steuerschluessel.Key.StartsWith(searchString, StringComparison.Ordinal) ||
                   steuerschluessel.Name.Contains(searchString, StringComparison.Ordinal) ||
                   steuerschluessel.Satz.ToString("F").StartsWith(searchString, StringComparison.Ordinal) ||
                   steuerschluessel.Art?.StartsWith(searchString, StringComparison.OrdinalIgnoreCase) == true ||
                   steuerschluessel.Art?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true;
        }

        /// <summary>
        /// Any non-null item is an acceptable choice.
        /// </summary>
        protected override bool Validate(SteuerschluesselModel steuerschluessel)
        {
            return steuerschluessel != null;
        }

        /// <summary>
        /// Two nulls are equal, and a single null is unequal. Otherwise only Key is compared, so
        /// two models with the same Key but a different Satz or Name count as the same item.
        /// </summary>
        protected override bool Equals(SteuerschluesselModel item1, SteuerschluesselModel item2)
        {
            if (item1 == null && item2 == null)
                return true;
            if (item1 == null || item2 == null)
                return false;
            return item1.Key == item2.Key;
        }

        /// <summary>
        /// Builds four read-only columns. Key and Name size to their content with minimum widths of
        /// 80 and 160. Satz is shown with two decimals and a percent sign, so 7 becomes "7.00 %" in
        /// the culture's notation. Art takes the remaining width as a star column.
        /// </summary>
        protected override void BindingsAction(DataGrid dataGrid)
        {
            dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Schlüssel",
                Binding = new Binding("Key")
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
                Header = "Satz",
                Binding = new Binding("Satz")
                {
                    Mode = BindingMode.OneWay,
                    StringFormat = "{0:F2} %"
                },
                Width = new DataGridLength(10, DataGridLengthUnitType.Auto)
            });

            dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "Bereich",
                Binding = new Binding("Art")
                {
                    Mode = BindingMode.OneWay
                },
                Width = new DataGridLength(10, DataGridLengthUnitType.Star)
            });
        }
    }
}
