/*
 * A Mandant picker over a fixed list handed in at construction, built on ItemAuswahlDialogEx.
 * Search matches a Nummer prefix or the Name, while identity and validity rest on Nummer. The grid
 * shows number, name, and the start and end of the fiscal year. LastColumnFill is turned off and
 * none of the columns is star-sized.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using vallalia.workflow3.ui.LocalResources;
using vallalia.workflow3.ui.Models;
using Vallalia.Common.Ui;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Dialogs
{
  internal sealed class MandantAuswahlDialog : ItemAuswahlDialogEx<MandantContainer>
  {
    private readonly IList<MandantContainer> _items;

    public MandantAuswahlDialog(WorkflowModel workflowModel, IList<MandantContainer> items, MandantContainer selectedItem)
      : base(workflowModel, "Mandanten Auswahl", selectedItem)
    {
      _items = items;
      LastColumnFill = false;
    }

    /// <summary>
    /// The purgeCache flag is ignored and the same list instance is returned every time, so a
    /// reload shows exactly what the caller passed in.
    /// </summary>
    protected override IList<MandantContainer> GetItems(bool purgeCache)
    {
      return _items;
    }

    protected override bool Search(MandantContainer mandant, string searchString)
    {
      // An ordinal prefix test on the number text: Nummer 120 matches "12" but not "20". Otherwise
      // the base Contains test runs on Name. A null entry never matches.
      return mandant != null && (mandant.Nummer.ToString().StartsWith(searchString, StringComparison.Ordinal) ||
                                 Contains(mandant.Name, searchString));
    }

    protected override bool Validate(MandantContainer mandant)
    {
      // A container with Nummer 0 is not an acceptable choice, even though it is not null.
      return mandant != null && mandant.Nummer != 0;
    }

    /// <summary>
    /// Both null counts as equal and one null as unequal. Otherwise entries with the same Nummer
    /// are the same.
    /// </summary>
    protected override bool Equals(MandantContainer item1, MandantContainer item2)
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
        Binding = new System.Windows.Data.Binding(nameof(MandantContainer.Nummer)) { Mode = System.Windows.Data.BindingMode.OneWay },
        Width = new DataGridLength(10, DataGridLengthUnitType.Auto)
      });

      dataGrid.Columns.Add(new DataGridTextColumn
      {
        Header = "Name",
        Binding = new System.Windows.Data.Binding(nameof(MandantContainer.Name)) { Mode = System.Windows.Data.BindingMode.OneWay },
        Width = new DataGridLength(10, DataGridLengthUnitType.Auto)
      });

      // Dates are shown as two-digit day, two-digit month and four-digit year. The binding is
      // one-way, so the format affects display only.
      dataGrid.Columns.Add(new DataGridTextColumn
      {
        Header = "WJ Start",
        Binding = new System.Windows.Data.Binding(nameof(MandantContainer.WirtschaftsjahrStart)) { Mode = System.Windows.Data.BindingMode.OneWay, StringFormat = "{0:dd.MM.yyyy}" },
        Width = new DataGridLength(10, DataGridLengthUnitType.Auto)
      });

      dataGrid.Columns.Add(new DataGridTextColumn
      {
        Header = "WJ Ende",
        Binding = new System.Windows.Data.Binding(nameof(MandantContainer.WirtschaftsjahrEnde)) { Mode = System.Windows.Data.BindingMode.OneWay, StringFormat = "{0:dd.MM.yyyy}" },
        Width = new DataGridLength(10, DataGridLengthUnitType.Auto)
      });
    }
  }
}
