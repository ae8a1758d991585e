/*
 * Same picker as the Personenkonto dialog, but for PersonenkontoSimple items. The title reads
 * Debitor or Kreditor from isDebitor, and the entries come from the caller's delegate. Search and
 * equality use Nummer and BezeichnungFibu.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class PersonenkontoSimpleAuswahlDialog : ItemAuswahlDialog<PersonenkontoSimple>
    {
        /// <summary>
        /// Called with the base dialog's cleanupCache flag, and its list is returned unchanged.
        /// </summary>
        private readonly Func<bool, List<PersonenkontoSimple>> _itemsGetter;

        public PersonenkontoSimpleAuswahlDialog(
            bool isDebitor,
            Func<bool, List<PersonenkontoSimple>> itemsGetter,
            PersonenkontoSimple selectedItem)
            : base((isDebitor ? "Debitor" : "Kreditor") + " auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<PersonenkontoSimple> GetItems(bool cleanupCache)
        {
            return _itemsGetter(cleanupCache);
        }

        /// <summary>
        /// A null entry never matches. Example: search "4" matches Nummer "4100" by prefix, and
        /// otherwise BezeichnungFibu must satisfy the base Contains helper.
        /// </summary>
        protected override bool Search(PersonenkontoSimple konto, string searchString)
        {
            return konto != null && (konto.Nummer.StartsWith(searchString) || Contains(konto.BezeichnungFibu, searchString));
        }

        protected override bool Validate(PersonenkontoSimple konto)
        {
            return konto != null;
        }

        /// <summary>
        /// Both null gives true and one null gives false. Otherwise equality rests on matching
        /// Nummer strings.
        /// </summary>
        protected override bool Equals(PersonenkontoSimple item1, PersonenkontoSimple item2)
        {
            if (item1 == null && item2 == null) return true;
            if (item1 == null || item2 == null) return false;
            return item1.Nummer == item2.Nummer;
        }

        /// <summary>
        /// Nummer is auto-sized with a minimum of 100. BezeichnungFibu is the only Star column,
        /// with a minimum of 200, and takes the remaining width.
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
