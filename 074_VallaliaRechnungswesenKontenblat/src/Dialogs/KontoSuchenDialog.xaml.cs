/*
 * Account picker built on ItemAuswahlDialog. It loads accounts through an injected function,
 * matches search text, accepts any non-null account, treats accounts with equal Id as the same,
 * and defines the three grid columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Converters;
using Vallalia.Core.Wpf.Converters;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
    internal sealed class KontoAuswahlDialog : ItemAuswahlDialog<KontoNode>
    {
        /// <summary>
        /// Receives the purgeCache flag from GetItems and returns the account list.
        /// </summary>
        private readonly Func<bool, List<KontoNode>> _itemsGetter;

        public KontoAuswahlDialog(Func<bool, List<KontoNode>> itemsGetter, KontoNode selectedItem)
            : base("Konto Auswahl", selectedItem)
        {
            _itemsGetter = itemsGetter;
        }

        protected override System.Collections.Generic.IList<KontoNode> GetItems(bool purgeCache)
        {
            return _itemsGetter(purgeCache);
        }

        protected override bool Search(KontoNode konto, string searchString)
        {
            // An account matches when its DisplayNummer starts with the search text (ordinal, so
            // case-sensitive) or when the base Contains finds the text in its Name. For example,
            // "12" matches DisplayNummer "1200". A null account never matches.
            return (konto != null) && (konto.DisplayNummer.StartsWith(searchString, StringComparison.Ordinal) || Contains(konto.Name, searchString));
        }

        protected override bool Validate(KontoNode konto)
        {
            return konto != null;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise the Id decides, so different
        /// instances of the same account, such as after a reload, count as equal.
        /// </summary>
        protected override bool Equals(KontoNode item1, KontoNode item2)
        {
            if (item1 == null && item2 == null)
            {
                return true;
            }
            if (item1 == null || item2 == null)
            {
                return false;
            }
            return item1.Id == item2.Id;
        }

        protected override void BindingsAction(DataGrid dataGrid)
        {
            // Nummer and Name size to content with minimum widths of 80 and 160. Typ takes the
            // remaining width and shows the enum through EnumDescriptionConverter.
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Nummer", Binding = new Binding("Nummer") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Auto), MinWidth = 80 });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Name", Binding = new Binding("Name") { Mode = BindingMode.OneWay }, Width = new DataGridLength(10, DataGridLengthUnitType.Auto), MinWidth = 160 });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "Typ", Binding = new Binding("KontoTyp") { Mode = BindingMode.OneWay, Converter = new EnumDescriptionConverter() }, Width = new DataGridLength(10, DataGridLengthUnitType.Star) });
        }
    }
}
