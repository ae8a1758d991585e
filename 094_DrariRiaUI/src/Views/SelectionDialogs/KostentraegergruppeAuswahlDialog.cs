/*
 * Offers a Kostenträgergruppe choice through ItemAuswahlDialog, listing Kostenstellengruppe
 * objects from the caller's delegate. It works like the cost-centre-group dialog, with a
 * number-prefix or description search, equality by Nummer, and two grid columns.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class KostentraegergruppeAuswahlDialog : ItemAuswahlDialog<Kostenstellengruppe>
    {
        /// <summary>
        /// Called with the base dialog's cleanupCache flag, and its result is passed straight back.
        /// </summary>
        private readonly Func<bool, List<Kostenstellengruppe>> _itemsGetter;

        public KostentraegergruppeAuswahlDialog(Func<bool, List<Kostenstellengruppe>> itemsGetter, Kostenstellengruppe selectedItem) : base("Kostenträgergruppe auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<Kostenstellengruppe> GetItems(bool cleanupCache)
        {
            return _itemsGetter(cleanupCache);
        }

        /// <summary>
        /// Example: search "5" matches Nummer 52 because "52" starts with "5". Otherwise
        /// Bezeichnung must pass the base Contains helper, and a null group is rejected.
        /// </summary>
        protected override bool Search(Kostenstellengruppe group, string searchString)
        {
            if (group != null)
                return group.Nummer.ToString().StartsWith(searchString) ||
                       Contains(group.Bezeichnung, searchString);
            else
                return false;
        }

        protected override bool Validate(Kostenstellengruppe group)
        {
            return group != null;
        }

        /// <summary>
        /// Treats two nulls as equal and one null as different. Non-null groups are the same when
        /// their Nummer values are equal.
        /// </summary>
        protected override bool Equals(Kostenstellengruppe item1, Kostenstellengruppe item2)
        {
            if (item1 == null && item2 == null) return true;
            if (item1 == null || item2 == null) return false;
            return item1.Nummer == item2.Nummer;
        }

        /// <summary>
        /// Bezeichnung is the only Star column, so it absorbs the width left after the auto-sized
        /// number column.
        /// </summary>
        protected override void BindingsAction(System.Windows.Controls.DataGrid dataGrid)
        {
            dataGrid.Columns.Add(
                new System.Windows.Controls.DataGridTextColumn
                {
                    Header = "Nummer",
                    Binding = new System.Windows.Data.Binding("Nummer") { Mode = System.Windows.Data.BindingMode.OneWay },
                    Width = new System.Windows.Controls.DataGridLength(10.0, System.Windows.Controls.DataGridLengthUnitType.Auto)
                });

            dataGrid.Columns.Add(
                new System.Windows.Controls.DataGridTextColumn
                {
                    Header = "Bezeichnung",
                    Binding = new System.Windows.Data.Binding("Bezeichnung") { Mode = System.Windows.Data.BindingMode.OneWay },
                    Width = new System.Windows.Controls.DataGridLength(10.0, System.Windows.Controls.DataGridLengthUnitType.Star)
                });
        }
    }
}
