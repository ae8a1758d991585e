/*
 * A modal form for entering a new supplier. The window binds to a NeuerLieferantModel. On OK it
 * has the DataModel build a person record from the model's fields, adds that person as supplier
 * under the workflow item's selected Mandant, and keeps the result in NewEntry. Enter and Escape
 * are routed to OK and Cancel. While a message box overlays the window, the model's IsOverlayn
 * flag follows IsMessageBoxOpen.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Vallalia;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using vallalia.workflow3.ui.LocalResources;
using vallalia.workflow3.ui.Models;
using Vallalia.Rechnungswesen;
using Vallalia.Workflow;
using MessageBox = Vallalia.Common.Ui.Controls.MessageBox;

namespace vallalia.workflow3.ui.Dialogs
{
  internal sealed partial class LieferantAnlageDialog : WindowBaseExt
  {
    public static readonly DependencyProperty LieferantProperty = DependencyProperty.Register(nameof(Lieferant), typeof(NeuerLieferantModel), typeof(LieferantAnlageDialog), new PropertyMetadata(null));

    private readonly WorkflowItemModel _workflowItem;
    private readonly WorkflowModel _workflowModel;

    public LieferantAnlageDialog(WorkflowModel workflowModel, OptionsModel optionsModel, WorkflowItemModel workflowItem)
    {
      _workflowModel = workflowModel;
      _workflowItem = workflowItem;
      InitializeComponent();

      // The model is created after InitializeComponent and made the DataContext, so the XAML
      // bindings resolve against it. Parent links it back to this window.
      Lieferant = new NeuerLieferantModel(workflowModel, optionsModel, workflowItem) { Parent = this };
      DataContext = Lieferant;
    }

    /// <summary>
    /// Set only after both CreateLieferant and AddLieferant succeed. Callers read it once
    /// ShowDialog has returned true.
    /// </summary>
    public KontoModel NewEntry { get; private set; }

    public NeuerLieferantModel Lieferant
    {
      get => (NeuerLieferantModel)GetValue(LieferantProperty);
      set => SetValue(LieferantProperty, value);
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // A Firma is created with the first flag false and Geschlechter.Unbekannt. For a person,
        // IsGirl selects Weiblich and anything else selects Maennlich. No Steuernummer is passed,
        // only the USt-Id.
        var person = _workflowModel.DataModel.CreateLieferant(_workflowItem.SelectedMandant,
          !Lieferant.Anrede.IsFirma, Lieferant.Anrede.IsFirma ? Geschlechter.Unbekannt : Lieferant.Anrede.IsGirl ? Geschlechter.Weiblich : Geschlechter.Maennlich,
          Lieferant.Name, Lieferant.Vorname, Lieferant.BrancheBeruf,
          Lieferant.Land.ISOCode2, Lieferant.Postleitzahl, Lieferant.Ort, Lieferant.Strasse, Lieferant.Hausnummer,
          Lieferant.BankBlz.ToLong(), Lieferant.Telefon, Lieferant.Telefax, Lieferant.Mobil, Lieferant.Email,
          Lieferant.BankIban, Lieferant.BankBic, Lieferant.BankKto.ToLong(),
          steuernummer: null, ustId: Lieferant.UmsatzsteuerId);
        NewEntry = _workflowModel.DataModel.AddLieferant(_workflowItem.SelectedMandant, person);
      }
      catch (Exception exception)
      {
        // A failure in either step shows the error and returns without setting DialogResult. The
        // dialog stays open so the input can be corrected.
        MessageBox.Show(this, exception, true, "10011");
        return;
      }

      DialogResult = true;
      Close();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      // The preview stage sees the key before the focused control does, so Enter submits from any
      // field. In WPF, Key.Return and Key.Enter are the same value. The handlers get null
      // arguments because they never read them.
      if (e.Key == Key.Return || e.Key == Key.Enter)
      {
        e.Handled = true;
        Ok_Click(null, null);
      }
      else if (e.Key == Key.Escape)
      {
        e.Handled = true;
        Cancel_Click(null, null);
      }
      else
        base.OnPreviewKeyDown(e);
    }

    protected override void StartMessageBoxOverlay()
    {
      base.StartMessageBoxOverlay();
      // Read after the base call, so IsMessageBoxOpen already reflects the new state. The as-cast
      // skips the update if DataContext no longer holds the model.
      var lieferantModel = DataContext as NeuerLieferantModel;
      if (lieferantModel != null)
        lieferantModel.IsOverlayn = IsMessageBoxOpen;
    }

    protected override void EndMessageBoxOverlay()
    {
      base.EndMessageBoxOverlay();
      var lieferantModel = DataContext as NeuerLieferantModel;
      if (lieferantModel != null)
        lieferantModel.IsOverlayn = IsMessageBoxOpen;
    }
  }
}
