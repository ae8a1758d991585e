/*
 * A Kostenträger picker that works on Kostenstelle objects, built on ItemAuswahlDialogEx. A
 * delegate from the caller yields the items, and the overrides define search, validity, identity
 * and grid columns for the base dialog. It matches the Kostenstelle picker in search and layout.
 * It differs in its title and in identity, which here compares Id rather than Nummer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using vallalia.workflow3.ui.Models;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen;

namespace vallalia.workflow3.ui.Dialogs
{
  internal sealed class KostentraegerAuswahlDialog : ItemAuswahlDialogEx<Kostenstelle>
  {
    /// <summary>
    /// Called with the base's purgeCache flag as given. Any caching is decided by the delegate's
    /// owner.
    /// </summary>
    private readonly Func<bool, List<Kostenstelle>> _itemsGetter;

    public KostentraegerAuswahlDialog(WorkflowModel workflowModel, Func<bool, List<Kostenstelle>> itemsGetter, Kostenstelle selectedItem)
      : base(workflowModel, "Kostenträger Auswahl", selectedItem)
    {
      _itemsGetter = itemsGetter;
    }
    
    protected override IList<Kostenstelle> GetItems(bool purgeCache)
    {
      return _itemsGetter(purgeCache);
    }
    
    protected override bool Search(Kostenstelle kostentraeger, string searchString)
    {
      // Uses an ordinal prefix test on the number text, so Nummer 300 matches "30" but not "00".
      // Otherwise the base Contains test runs on both names. A null entry never matches.
      return kostentraeger != null && (kostentraeger.Nummer.ToString().StartsWith(searchString, StringComparison.Ordinal) || Contains(kostentraeger.Bezeichnung, searchString) || Contains(kostentraeger.BezeichnungFremd, searchString));
    }

    protected override bool Validate(Kostenstelle kostentraeger)
    {
      return kostentraeger != null;
    }
    
    /// <summary>
    /// Identity rests on Id, not Nummer, so two entries that share a Nummer but have different Ids
    /// are distinct. Both null counts as equal and one null as unequal.
    /// </summary>
    protected override bool Equals(Kostenstelle item1, Kostenstelle item2)
    {
      if (item1 == null && item2 == null)
        return true;
      if (item1 == null || item2 == null)
        return false;
      return item1.Id == item2.Id;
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

      // Star width gives this last column the remaining grid width.
      dataGrid.Columns.Add(new DataGridTextColumn
      {
        Header = "Fremdbezeichnung",
        Binding = new System.Windows.Data.Binding(nameof(Kostenstelle.BezeichnungFremd)) { Mode = System.Windows.Data.BindingMode.OneWay },
        Width = new DataGridLength(10, DataGridLengthUnitType.Star)
      });
    }
  }
}
