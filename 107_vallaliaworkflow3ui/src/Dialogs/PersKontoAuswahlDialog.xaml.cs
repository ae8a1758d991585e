/*
 * A personal-account picker over KontoModel entries supplied by a caller's delegate, built on
 * ItemAuswahlDialogEx. For supplier lists it also offers a New command. That command opens
 * LieferantAnlageDialog and, when the dialog succeeds, reloads the list with the account just
 * created. Search uses the text Nummer and Bezeichnung, and identity and validity use Id.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using vallalia.workflow3.ui.LocalResources;
using vallalia.workflow3.ui.Models;
using Vallalia.Common.Ui;
using Vallalia.Windows.Input;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Dialogs
{
  internal sealed class PersKontoAuswahlDialog : ItemAuswahlDialogEx<KontoModel>
  {
    private readonly WorkflowItemModel _document;
    private readonly Func<bool, List<KontoModel>> _itemsGetter;
    private readonly OptionsModel _optionsModel;

    public PersKontoAuswahlDialog(WorkflowModel workflowModel, OptionsModel optionsModel, string title, Func<bool, List<KontoModel>> itemsGetter, KontoModel selectedItem, bool isLieferanten, WorkflowItemModel document)
      : base(workflowModel, title, selectedItem)
    {
      _optionsModel = optionsModel;
      _itemsGetter = itemsGetter;
      _document = document;
      // The command can run only when this dialog lists suppliers and the firm's privileges allow
      // editing persons. The privilege is read again each time the lambda is evaluated.
      NewCommand = new ActionCommand(CreateNewLieferant, () => isLieferanten && workflowModel.SystemModel.DataModel.FirmaPrivileges.EditPersonen);
      LastColumnFill = false;
    }

    private void CreateNewLieferant()
    {
      // The form is owned by this picker. It receives the options model and this workflow item so
      // the new supplier is created under that item's selected Mandant.
      var neuerLieferant = new LieferantAnlageDialog(WorkflowModel, _optionsModel, _document) { Title = "Neuen Lieferanten anlegen", Owner = this };
      // If the form is cancelled or closed without a save, nothing is reloaded. Only a true result
      // hands NewEntry to ReloadData.
      if (neuerLieferant.ShowDialog() != true)
        return;

      ReloadData(neuerLieferant.NewEntry);
    }

    protected override IList<KontoModel> GetItems(bool purgeCache)
    {
      return _itemsGetter(purgeCache);
    }
    
    protected override bool Search(KontoModel persKonto, string searchString)
    {
      // Nummer is already text here, so the prefix test needs no ToString: "70010" matches "700".
      // Otherwise the base Contains test runs on Bezeichnung.
      return persKonto != null && (persKonto.Nummer.StartsWith(searchString, StringComparison.Ordinal) 
        || Contains(persKonto.Bezeichnung, searchString)
        );
    }

    protected override bool Validate(KontoModel persKonto)
    {
      // Accounts with Id 0 are rejected as selections.
      return persKonto != null && persKonto.Id != 0L;
    }

    protected override bool Equals(KontoModel item1, KontoModel item2)
    {
      if (item1 == null && item2 == null)
        return true;
      if (item1 == null || item2 == null)
        return false;
      // Compares the two Id values through object.Equals, so equal values match even if the
      // objects differ.
      return Equals(item1.Id, item2.Id);
    }

    protected override void BindingsAction(DataGrid dataGrid)
    {
      // The two columns use fixed pixel widths, 50 and 260, instead of auto or star sizing.
      dataGrid.Columns.Add(new DataGridTextColumn
                             {
                               Header = "Nummer",
                               Binding = new System.Windows.Data.Binding(nameof(KontoModel.Nummer)) { Mode = System.Windows.Data.BindingMode.OneWay },
                               Width = new DataGridLength(50, DataGridLengthUnitType.Pixel)
                             });
      dataGrid.Columns.Add(new DataGridTextColumn
                             {
                               Header = "Bezeichnung",
                               Binding = new System.Windows.Data.Binding(nameof(KontoModel.Bezeichnung)) { Mode = System.Windows.Data.BindingMode.OneWay },
                               Width = new DataGridLength(260, DataGridLengthUnitType.Pixel)
                             });
    }
  }
}
