/*
 * Lets the user pick a Personenkonto from a two-column grid through ItemAuswahlDialog. The title
 * reads Debitor or Kreditor depending on isDebitor. The flag only changes the title; the list
 * comes entirely from the caller's delegate.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class PersonenkontoAuswahlDialog : ItemAuswahlDialog<Personenkonto>
    {
        /// <summary>
        /// Receives the base dialog's cleanupCache flag and returns the list it yields.
        /// </summary>
        private readonly Func<bool, List<Personenkonto>> _itemsGetter;

        public PersonenkontoAuswahlDialog(
            bool isDebitor,
            Func<bool, List<Personenkonto>> itemsGetter,
            Personenkonto selectedItem)
            : base((isDebitor ? "Debitor" : "Kreditor") + " auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<Personenkonto> GetItems(bool cleanupCache)
        {
            return _itemsGetter(cleanupCache);
        }

        /// <summary>
        /// Nummer is already a string, so it is prefix-tested directly and case-sensitively.
        /// Example: "700" matches "70012". Failing that, BezeichnungFibu goes through the base
        /// Contains helper.
        /// </summary>
        protected override bool Search(Personenkonto konto, string searchString)
        {
            return konto != null && (konto.Nummer.StartsWith(searchString) || Contains(konto.BezeichnungFibu, searchString));
        }

        protected override bool Validate(Personenkonto konto)
        {
            return konto != null;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise accounts with the same Nummer string
        /// are the same entry.
        /// </summary>
        protected override bool Equals(Personenkonto item1, Personenkonto item2)
        {
            if (item1 == null && item2 == null) return true;
            if (item1 == null || item2 == null) return false;
            return item1.Nummer == item2.Nummer;
        }

        /// <summary>
        /// The number column sizes to content with a minimum of 100. The description is the only
        /// Star column, with a minimum of 200, and fills the rest.
        /// </summary>
        protected override void BindingsAction(System.Windows.Controls.DataGrid dataGrid)
        {
            dataGrid.Columns.Add(
                new System.Windows.Controls.DataGridTextColumn
                {
                    Header = "Nummer",
                    Binding = new System.Windows.Data.Binding("Nummer") { Mode = System.Windows.Data.BindingMode.OneWay },
                    Width = new System.Windows.Controls.DataGridLength(10.0, System.Windows.Controls.DataGridLengthUnitType.Auto),
                    MinWidth = 100
                });

            dataGrid.Columns.Add(
                new System.Windows.Controls.DataGridTextColumn
                {
                    Header = "Bezeichnung",
                    Binding = new System.Windows.Data.Binding("BezeichnungFibu") { Mode = System.Windows.Data.BindingMode.OneWay },
                    Width = new System.Windows.Controls.DataGridLength(10.0, System.Windows.Controls.DataGridLengthUnitType.Star),
                    MinWidth = 200
                });

        }
    }
}
