/*
 * Lets the user pick a Kostenstelle from a grid, using the generic ItemAuswahlDialog. The caller's
 * delegate supplies the list, and this class only decides how the base dialog searches, validates,
 * compares and lays out the entries. Search, equality and columns are all keyed on Nummer and the
 * two descriptions.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class KostenstelleAuswahlDialog : ItemAuswahlDialog<Kostenstelle>
    {
        /// <summary>
        /// Receives the base dialog's cleanupCache flag and returns whatever list it produces.
        /// </summary>
        private readonly Func<bool, List<Kostenstelle>> _itemsGetter;

        public KostenstelleAuswahlDialog(Func<bool, List<Kostenstelle>> itemsGetter, Kostenstelle selectedItem) : base("Kostenstelle auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<Kostenstelle> GetItems(bool cleanupCache)
        {
            return _itemsGetter(cleanupCache);
        }

        /// <summary>
        /// Nummer is converted to text before the prefix test. Example: Nummer 4711 matches search
        /// "47" but not "71". Bezeichnung and BezeichnungFremd are checked through the base
        /// Contains helper, and a null entry never matches.
        /// </summary>
        protected override bool Search(Kostenstelle kostenstelle, string searchString)
        {
            if (kostenstelle != null)
                return kostenstelle.Nummer.ToString().StartsWith(searchString) ||
                       Contains(kostenstelle.Bezeichnung, searchString) ||
                       Contains(kostenstelle.BezeichnungFremd, searchString);
            else
                return false;
        }

        protected override bool Validate(Kostenstelle kostenstelle)
        {
            return kostenstelle != null;
        }

        /// <summary>
        /// Returns true for two nulls and false when only one side is null. Otherwise it compares
        /// Nummer, so two instances with the same number count as the same entry.
        /// </summary>
        protected override bool Equals(Kostenstelle item1, Kostenstelle item2)
        {
            if (item1 == null && item2 == null) return true;
            if (item1 == null || item2 == null) return false;
            return item1.Nummer == item2.Nummer;
        }

        /// <summary>
        /// Number and description size to their content. The last column is the only Star column,
        /// so it takes the leftover width.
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
                    Width = new System.Windows.Controls.DataGridLength(10.0, System.Windows.Controls.DataGridLengthUnitType.Auto)
                });

            dataGrid.Columns.Add(
                new System.Windows.Controls.DataGridTextColumn
                {
                    Header = "Fremdbezeichnung",
                    Binding = new System.Windows.Data.Binding("BezeichnungFremd") { Mode = System.Windows.Data.BindingMode.OneWay },
                    Width = new System.Windows.Controls.DataGridLength(10.0, System.Windows.Controls.DataGridLengthUnitType.Star)
                });
        }
    }
}
