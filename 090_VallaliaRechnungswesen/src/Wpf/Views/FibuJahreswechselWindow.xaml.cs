/*
 * FibuJahreswechselWindow creates a FibuJahreswechselModel, binds it as the DataContext and
 * initializes it with the management object. Clicks on two named column-header buttons select or
 * clear all Bilanzkonten. When the window closes, the model's StammdatenChangedExcludedNextWj flag
 * is copied so callers can still read it afterwards. Dispose disposes the model and detaches it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.Wpf.ViewModels;

namespace Vallalia.Rechnungswesen.Wpf.Views
{
  /// <summary>
  /// Interaction logic for FibuJahreswechselWindow.xaml
  /// </summary>
  internal partial class FibuJahreswechselWindow : WindowBaseExt, IDisposable
  {
    public FibuJahreswechselWindow(FibuJahreswechselBaseManagement management)
    {
      InitializeComponent();

      var model = new FibuJahreswechselModel(this);
      this.DataContext = model;

      model.Initialize(management);
    }

    #region Properties
    internal bool StammdatenChangedExcludedNextWj { get; private set; }
    #endregion Properties

    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);

      var model = this.DataContext as FibuJahreswechselModel;
      if (model == null)
        return;

      // The value is copied here because Dispose clears DataContext; if Dispose runs before close,
      // this flag stays false.
      this.StammdatenChangedExcludedNextWj = model.StammdatenChangedExcludedNextWj;
    }
    private void GridViewColumnHeaderClicked(object sender, RoutedEventArgs e)
    {
      var model = this.DataContext as FibuJahreswechselModel;
      if (model == null)
        return;

      var clickedButton = e.OriginalSource as Button;
      if (clickedButton == null)
        return;

      // HakenTrueLb selects every Bilanzkonto and HakenFalseLb clears them all; any other button
      // is ignored.
      if (clickedButton.Name == "HakenTrueLb" || clickedButton.Name == "HakenFalseLb")
      {
        model.SelectAllBilanzkonten(clickedButton.Name == "HakenTrueLb");
      }
    }

    private void AbbrechenClicked(object sender, RoutedEventArgs e)
    {
      this.DialogResult = false;
      this.Close();
    }

    public void Dispose()
    {
      var model = DataContext as FibuJahreswechselModel;
      if (model == null)
        return;

      model.Dispose();
      // Clearing DataContext makes a second Dispose call do nothing.
      DataContext = null;
    }
  }
}
