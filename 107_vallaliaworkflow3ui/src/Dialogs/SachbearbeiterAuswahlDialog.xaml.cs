/*
 * A staff picker over IWorkflowUser entries from a caller-supplied delegate, built on
 * ItemAuswahlDialogEx. Search covers a number prefix and NameVorname. Validity and identity rest
 * on Nummer. The grid shows number, name and initials.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using vallalia.workflow3.ui.Models;
using Vallalia.Common.Ui;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Dialogs
{
  internal sealed class SachbearbeiterAuswahlDialog : ItemAuswahlDialogEx<IWorkflowUser>
  {
    /// <summary>
    /// Receives the base's purgeCache flag unchanged, so any caching is the caller's concern.
    /// </summary>
    private readonly Func<bool, List<IWorkflowUser>> _itemsGetter;

    public SachbearbeiterAuswahlDialog(WorkflowModel workflowModel, Func<bool, List<IWorkflowUser>> itemsGetter, IWorkflowUser selectedItem)
      : base(workflowModel, "Mitarbeiter Auswahl", selectedItem)
    {
      _itemsGetter = itemsGetter;
    }
    
    protected override IList<IWorkflowUser> GetItems(bool purgeCache)
    {
      return _itemsGetter(purgeCache);
    }
    
    protected override bool Search(IWorkflowUser persKonto, string searchString)
    {
      // An ordinal prefix test on the number text: Nummer 15 matches "1" but not "5". Otherwise
      // the base Contains test runs on NameVorname. A null user never matches.
      return persKonto != null && (persKonto.Nummer.ToString().StartsWith(searchString, StringComparison.Ordinal)
                                   || Contains(persKonto.NameVorname, searchString)
        );
    }

    protected override bool Validate(IWorkflowUser persKonto)
    {
      // Users with Nummer 0 are rejected as selections.
      return persKonto != null && persKonto.Nummer != 0;
    }

    /// <summary>
    /// Both null counts as equal and one null as unequal. Otherwise users with the same Nummer are
    /// the same, regardless of object identity.
    /// </summary>
    protected override bool Equals(IWorkflowUser item1, IWorkflowUser item2)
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
        Binding = new System.Windows.Data.Binding(nameof(IWorkflowUser.Nummer)) { Mode = System.Windows.Data.BindingMode.OneWay },
        Width = new DataGridLength(10, DataGridLengthUnitType.Auto)
      });

      dataGrid.Columns.Add(new DataGridTextColumn
      {
        Header = "Name",
        Binding = new System.Windows.Data.Binding(nameof(IWorkflowUser.NameVorname)) { Mode = System.Windows.Data.BindingMode.OneWay },
        Width = new DataGridLength(10, DataGridLengthUnitType.Auto)
      });

      // Star sizing lets the initials column take the grid's remaining width.
      dataGrid.Columns.Add(new DataGridTextColumn
      {
        Header = "Initialen",
        Binding = new System.Windows.Data.Binding(nameof(IWorkflowUser.Initialen)) { Mode = System.Windows.Data.BindingMode.OneWay },
        Width = new DataGridLength(10, DataGridLengthUnitType.Star)
      });
    }
  }
}
