/*
 * Picks a KontoModel from a grid whose rows come from a caller-supplied delegate. Search text is
 * matched against the number and both descriptions, and accounts with the same number count as the
 * same item.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using vallalia.workflow3.ui.Models;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Dialogs;

internal sealed class KontoAuswahlDialog : ItemAuswahlDialogEx<KontoModel>
{
    private readonly System.Func<bool, List<KontoModel>> _itemsGetter;

    public KontoAuswahlDialog(WorkflowModel workflowModel, System.Func<bool, List<KontoModel>> itemsGetter, KontoModel? selectedItem)
        : base(workflowModel, "Konto Auswahl", selectedItem)
    {
        _itemsGetter = itemsGetter;
    }

    protected override IList<KontoModel> GetItems(bool purgeCache)
    {
        // purgeCache is passed straight to the delegate, so any caching lives with the caller.
        return _itemsGetter.Invoke(purgeCache);
    }

    protected override bool Search(KontoModel konto, string searchString)
    {
        // Nummer must start with the search text, compared ordinally and so case-sensitively,
        // while the descriptions only need to contain it via the base Contains. For example, "12"
        // matches number "1200" but not number "3120".
        return konto != null && (konto.Nummer.StartsWith(searchString, System.StringComparison.Ordinal) || Contains(konto.Bezeichnung, searchString) || Contains(konto.FremdBezeichnung, searchString));
    }

    protected override bool Validate(KontoModel konto)
    {
        return konto != null;
    }


    protected override bool Equals(KontoModel item1, KontoModel item2)
    {
        // Two nulls count as equal and one null as different; otherwise only Nummer decides, so
        // differing descriptions do not matter.
        if (item1 == null && item2 == null)
        {
            return true;
        }

        if (item1 == null || item2 == null)
        {
            return false;
        }

        return item1.Nummer == item2.Nummer;
    }

    protected override void BindingsAction(DataGrid dataGrid)
    {
        // Number and description columns size to their content with minimum widths of 80 and 160;
        // the foreign description column takes the remaining width.
        dataGrid.Columns.Add(new DataGridTextColumn
        {
            Header = "Nummer",
            Binding = new Binding("Nummer")
            {
                Mode = BindingMode.OneWay
            },
            Width = new DataGridLength(10, DataGridLengthUnitType.Auto),
            MinWidth = 80
        });
        dataGrid.Columns.Add(new DataGridTextColumn
        {
            Header = "Bezeichnung",
            Binding = new Binding("Bezeichnung")
            {
                Mode = BindingMode.OneWay
            },
            Width = new DataGridLength(10, DataGridLengthUnitType.Auto),
            MinWidth = 160
        });
        dataGrid.Columns.Add(new DataGridTextColumn
        {
            Header = "Fremdbezeichnung",
            Binding = new Binding("FremdBezeichnung")
            {
                Mode = BindingMode.OneWay
            },
            Width = new DataGridLength(10, DataGridLengthUnitType.Star),
        });
    }
}
