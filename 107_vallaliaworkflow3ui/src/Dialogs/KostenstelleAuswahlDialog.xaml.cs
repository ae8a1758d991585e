/*
 * A picker for Kostenstelle entries, built on ItemAuswahlDialogEx. The items come from a delegate
 * the caller passes in, and the overrides give the base dialog its search filter, validity check,
 * identity comparison and grid columns. The delegate and the preselected item are fixed once the
 * dialog is constructed. Matching and identity both rest on Nummer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using vallalia.workflow3.ui.Models;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen;

namespace vallalia.workflow3.ui.Dialogs
{
  internal sealed class KostenstelleAuswahlDialog : ItemAuswahlDialogEx<Kostenstelle>
  {
    /// <summary>
    /// Supplies the list. It receives the purgeCache flag unchanged, so whether anything is cached
    /// or fetched again is up to whoever passed the delegate.
    /// </summary>
    private readonly Func<bool, List<Kostenstelle>> _itemsGetter;

    public KostenstelleAuswahlDialog(WorkflowModel workflowModel, Func<bool, List<Kostenstelle>> itemsGetter, Kostenstelle selectedItem)
     : base(workflowModel, "Kostenstellen Auswahl", selectedItem)
    {
      _itemsGetter = itemsGetter;
    }
    
    protected override IList<Kostenstelle> GetItems(bool purgeCache)
    {
      return _itemsGetter(purgeCache);
    }

    protected override bool Search(Kostenstelle kostenstelle, string searchString)
    {
      // Matches when the number's decimal text starts with the search text, compared ordinally:
      // Nummer 4711 matches "47" but not "71". Otherwise the base Contains test is tried on
      // Bezeichnung and then on BezeichnungFremd. A null item never matches.
      return kostenstelle != null && (kostenstelle.Nummer.ToString().StartsWith(searchString, StringComparison.Ordinal) || Contains(kostenstelle.Bezeichnung, searchString) || Contains(kostenstelle.BezeichnungFremd, searchString));
    }

    protected override bool Validate(Kostenstelle kostenstelle)
    {
      return kostenstelle != null;
    }

    /// <summary>
    /// Two nulls count as equal and one null as unequal. Otherwise two distinct objects with the
    /// same Nummer are treated as the same entry.
    /// </summary>
    protected override bool Equals(Kostenstelle item1, Kostenstelle item2)
    {
      if (item1 == null && item2 == null)
        return true;
      if (item1 == null || item2 == null)
        return false;
      return item1.Nummer == item2.Nummer;
    }

    protected override void BindingsAction(DataGrid dataGrid)
    {
      dataGrid.Columns.Add(new DataGridTextColumn
      {
        Header = "Nummer",
        Binding = new System.Windows.Data.Binding(nameof(Kostenstelle.Nummer)) { Mode = System.Windows.Data.BindingMode.OneWay },
        Width = new DataGridLength(10, DataGridLengthUnitType.Auto)
      });

      dataGrid.Columns.Add(new DataGridTextColumn
      {
        Header = "Bezeichnung",
        Binding = new System.Windows.Data.Binding(nameof(Kostenstelle.Bezeichnung)) { Mode = System.Windows.Data.BindingMode.OneWay },
        Width = new DataGridLength(10, DataGridLengthUnitType.Auto)
      });

      // Star width lets this last column take whatever grid width remains after the two
      // content-sized columns.
      dataGrid.Columns.Add(new DataGridTextColumn
      {
        Header = "Fremdbezeichnung",
        Binding = new System.Windows.Data.Binding(nameof(Kostenstelle.BezeichnungFremd)) { Mode = System.Windows.Data.BindingMode.OneWay },
        Width = new DataGridLength(10, DataGridLengthUnitType.Star)
      });
    }
  }
}
