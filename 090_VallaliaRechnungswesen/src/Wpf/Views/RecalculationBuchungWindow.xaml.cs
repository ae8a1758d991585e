/*
 * RecalculationBuchungWindow hosts a RecalculationBuchungModel for one mandant and
 * Wirtschaftsjahr. The model is initialized once the window has loaded. Closing is refused while a
 * recalculation is running. Picking a protocol document copies its stored content into a temp file
 * and hands that file to the preview. On close, the window caches the model's Recalculated flag,
 * then resets the preview and disposes and detaches the model.
 */
using System;
using System.ComponentModel;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using System.Windows.Interop;
using Vallalia.IO;
using System.Windows.Input;
using Vallalia.Kanzlei;
using System.Windows.Controls;
using Vallalia.Rechnungswesen.Wpf.ViewModels;
using System.Windows.Threading;

namespace Vallalia.Rechnungswesen.Wpf.Views
{
  internal partial class RecalculationBuchungWindow : WindowBaseExt
  {
    /// <summary>
    /// This keeps the Recalculated answer after OnClosed has cleared DataContext, because Model
    /// returns null from then on.
    /// </summary>
    private bool recalculated;

    #region Constructor
    internal RecalculationBuchungWindow(long mandantId, long wirtschaftsjahrId)
    {
      InitializeComponent();
      
      DataContext = new RecalculationBuchungModel(this, mandantId, wirtschaftsjahrId);
    }
    #endregion Constructor

    #region Properties
    private RecalculationBuchungModel Model
    {
      get
      {
        return DataContext as RecalculationBuchungModel;
      }
    }
    internal bool Recalculated
    {
      get
      {
        // Before close the model's flag decides the result; after close the cached field does, and
        // a null model counts as false.
        return recalculated || (Model?.Recalculated ?? false);
      }
    }
    #endregion Properties

    #region Methods
    protected override void WindowLoaded()
    {
      base.WindowLoaded();

      try
      {
        Model.Initialize();
      }
      catch (Exception ex)
      {
        // If initialization fails, the window shows the error and closes itself from the message
        // box callback.
        this.MsgBox(ex, x => this.Close());
      }
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);

      // The check runs only if no earlier handler has cancelled and the model has not been
      // disposed.
      if (!e.Cancel && Model != null && !Model.IsDisposed)
      {
        if (Model.IsRecalculating)
        {
          e.Cancel = true;
          this.MsgBox("Es läuft gerade der Neuaufbau der Buchungen.");
        }
      }
    }

    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);

      if (DataContext != null)
      {
        // The flag is cached before the model is disposed and DataContext is cleared, since Model
        // is null afterwards.
        recalculated = recalculated || Model.Recalculated;

        protokollPreview.PdfFile = null;
        protokollPreview.PreviewText = "Dokument auswählen.";

        Model.Dispose();
        DataContext = null;

        // The empty callback at ApplicationIdle priority blocks until the dispatcher has worked
        // through all pending higher-priority operations.
        GC.Collect();
        Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new DispatcherOperationCallback(delegate { return null; }), null);
      }
    }
    #endregion Methods

    #region Events Sink
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      if (!e.Handled)
      {
        if (e.Key == Key.Escape)
        {
          // Escape goes through the normal close path, so OnClosing can still refuse the close
          // while a recalculation runs.
          this.Close();
          e.Handled = true;
        }
      }
    }

    private void protokollList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Selection changes are ignored once the model is gone or disposed.
      if (Model == null || Model.IsDisposed)
        return;

      var protokoll = protokollList.SelectedItem as DokBase;
      if (protokoll == null)
        return;

      try
      {
        // The temp file takes the document's base name and extension and is registered with
        // TempFileManager.
        var tempPdfFile = Path.CreateTempFileName(System.IO.Path.GetTempPath(), System.IO.Path.GetFileNameWithoutExtension(protokoll.Dateiname), System.IO.Path.GetExtension(protokoll.Dateiname));
        TempFileManager.AddTempFile(tempPdfFile, false);

        // The nested usings close the file stream before the path is given to the preview, so the
        // preview sees a fully written file.
        using (var repository = Vallalia.Data.DataFactoryRegistrar.ResolveRepository<Vallalia.Data.Stammdaten.Repositories.IDocumentRepository>(null))
        {
          using (var content = repository.LoadDokumentContent(Model.MandantId, protokoll.Id))
          {
            using (var fs = System.IO.File.Create(tempPdfFile))
            {
              content.CopyTo(fs);
            }
          }
        }

        protokollPreview.PdfFile = tempPdfFile;
      }
      catch (Exception ex)
      {
        // The error is shown and the preview keeps its previous file.
        this.MsgBox(ex, x => { });
      }
    }
    #endregion Events Sink
  }
}
