/*
 * Offers a Kostenträger choice in an ItemAuswahlDialog, but the entries are Kostenstelle objects
 * returned by the caller's delegate. Searching and columns match the cost-centre dialog, while
 * equality is decided by Id rather than by Nummer.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Views.SelectionDialogs
{
    internal class KostentraegerAuswahlDialog : ItemAuswahlDialog<Kostenstelle>
    {
        /// <summary>
        /// Receives the base dialog's cleanupCache flag and returns its list unchanged.
        /// </summary>
        private readonly Func<bool, List<Kostenstelle>> _itemsGetter;

        public KostentraegerAuswahlDialog(Func<bool, List<Kostenstelle>> itemsGetter, Kostenstelle selectedItem) : base("Kostenträger auswählen", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override IList<Kostenstelle> GetItems(bool cleanupCache)
        {
            return _itemsGetter(cleanupCache);
        }

        /// <summary>
        /// A match is a Nummer whose text starts with the search string, for example "8" against
        /// 812. It can also be a description or foreign description accepted by the base Contains
        /// helper, and null entries never match.
        /// </summary>
        protected override bool Search(Kostenstelle kostentraeger, string searchString)
        {
            if (kostentraeger != null)
                return kostentraeger.Nummer.ToString().StartsWith(searchString) ||
                       Contains(kostentraeger.Bezeichnung, searchString) ||
                       Contains(kostentraeger.BezeichnungFremd, searchString);
            else
                return false;
        }

        protected override bool Validate(Kostenstelle kostentraeger)
        {
            return kostentraeger != null;
        }

        /// <summary>
        /// Two nulls count as equal and one null as different. Otherwise only Id decides, so two
        /// objects with the same Nummer but different Ids are different entries.
        /// </summary>
        protected override bool Equals(Kostenstelle item1, Kostenstelle item2)
        {
            if (item1 == null && item2 == null) return true;
            if (item1 == null || item2 == null) return false;
            return item1.Id == item2.Id;
        }

        /// <summary>
        /// The first two columns size to content. The foreign-description column is the only Star
        /// column and takes the remaining width.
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
