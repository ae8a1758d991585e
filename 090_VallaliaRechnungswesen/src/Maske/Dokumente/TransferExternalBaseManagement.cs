/*
 * Manages at most one window created by a supplied factory, keeping a reference until the window
 * closes. When that window is a TransferMainWindow, its document-loaded and selection-changed
 * events are forwarded to hooks that derived classes implement or override. Derived classes supply
 * loading, assigning and deleting of documents. The protected helpers read or change the pool
 * window's selection and check whether documents are usable. Until ShowWindow or SetWindow has
 * attached a window, these helpers return empty arrays, null or false instead of throwing. The two
 * public events are raised only through the protected On methods.
 */
using Vallalia.Common.Ui.Controls;
using Vallalia.Interfaces.MailTransfer;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;
using Vallalia.Rechnungswesen.Maske.Dokumente.Views;
using Vallalia.TransferDokumenteVerwaltung;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Vallalia.Rechnungswesen.Maske.Dokumente
{
  public sealed class TransferExternalAssignedEventArgs : EventArgs
  {
    public TransferExternalAssignedEventArgs(int countDocuments, IEnumerable<long> changedKamBuchungIds)
    {
      CountDocuments = countDocuments;
      // ToList copies the ids, so later changes to the caller's sequence do not show here; a null
      // argument becomes an empty list, so ChangedKamBuchungIds is never null.
      var tmp = changedKamBuchungIds?.ToList();
      tmp ??= new List<long>();
      ChangedKamBuchungIds = new ReadOnlyCollection<long>(tmp);
    }

    public int CountDocuments { get; }

    public ReadOnlyCollection<long> ChangedKamBuchungIds { get; }
  }

  public abstract class TransferExternalBaseManagement
  {
    /// <summary>
    /// Window factory; when null, CanShowWindow is false and ShowWindow does nothing.
    /// </summary>
    private readonly Func<Window> actionShowWindow;

    internal TransferExternalBaseManagement(ITransferDokumentManagement management, Func<Window> actionShowWindow)
    {
      Management = management ?? throw new ArgumentNullException(nameof(management));
      this.actionShowWindow = actionShowWindow;
    }

    public abstract TransferDokumentTyp TransferTyp { get; }

    public bool CanShowWindow => actionShowWindow != null;
    protected ITransferDokumentManagement Management { get; }

    protected bool CanResetPool => IsShownWindow() && WindowPool != null;
    protected Window Window { get; private set; }
    /// <summary>
    /// Null whenever Window is absent or is some other window type, which makes every pool helper
    /// below fall back to its empty result.
    /// </summary>
    private TransferMainWindow WindowPool => Window as TransferMainWindow;
    protected bool IsPoolLoadingDokumente => WindowPool?.IsLoadingDokumenteInternal ?? false;

    public event EventHandler<TransferExternalAssignedEventArgs> AssignedDocumentsChanged;
    public event EventHandler SetFocusToExternalWindow;

    public bool IsShownWindow()
    {
      return Window != null;
    }

    /// <summary>
    /// Handlers are detached from the previous window before the field is replaced, so a replaced
    /// window no longer drives this instance; passing null just detaches.
    /// </summary>
    public void SetWindow(Window win)
    {
      if (Window != null)
        Window.Closed -= Window_Closed;

      if (WindowPool != null)
      {
        WindowPool.LoadedDocuments -= WindowPool_LoadedDocuments;
        WindowPool.SelectedDocumentChanged -= WindowPool_SelectedDocumentChanged;
      }

      Window = win;

      if (Window != null)
        Window.Closed += Window_Closed;

      // Pool events are wired only when the new window is a TransferMainWindow; a plain Window
      // gets only the Closed handler.
      if (WindowPool != null)
      {
        WindowPool.LoadedDocuments += WindowPool_LoadedDocuments;
        WindowPool.SelectedDocumentChanged += WindowPool_SelectedDocumentChanged;
      }
    }

    public void ShowWindow()
    {
      if (!CanShowWindow)
        return;

      // Keeps a single window: a second call while one is shown does not invoke the factory again.
      if (IsShownWindow())
        return;

      // The factory may return null, which leaves no window attached.
      SetWindow(actionShowWindow?.Invoke());
    }

    public bool CloseWindow()
    {
      if (Window == null)
        return false;

      Window.Close();

      // Window_Closed clears Window during Close, so this returns false after a normal close and
      // true only if the window is still set afterwards.
      return Window != null;
    }

    public void FocusWindow()
    {
      Window?.Focus();
      WindowPool?.FocusDokumentliste();
    }

    #region Action - must be implemented in the derived class
    /// <summary>
    /// Focus to a external window which is used for transfer documents
    /// </summary>
    public abstract void FocusExternalWindow();
    protected abstract void LoadCompletePoolDocuments();
    public abstract List<TransferDokument> LoadDocuments();

    public abstract int LoadDokumenteCount();

    public abstract bool AssignSelectedDocuments(bool onlyCheckCanDo, bool showMsg, out string whyNot);

    public abstract bool DeleteSelectedAssignedDocuments(bool onlyCheckCanDo, bool showMsg, bool setOldTyp, out string whyNot);

    public abstract bool DeleteAssignedDocuments(bool onlyCheckCanDo, bool showMsg, bool setOldTyp, out string whyNot);
    #endregion

    protected void ShowMsgBox(string text)
    {
      // Extended windows show their own message box with an empty result callback; other windows
      // get a standard MessageBox owned by the window; with no window nothing is shown.
      // Dispatcher.Invoke runs the call synchronously on the window's UI thread.
      if (Window is Vallalia.Common.Ui.WindowBaseExt winExt)
      {
        Window.Dispatcher.Invoke(() =>
          {
            winExt.MsgBox(text, x => { });
          });
      }
      else if (Window != null)
      {
        Window.Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show(Window, text)));
      }
    }

    protected void ResetPool(bool dontSelectDocument)
    {
      if (!CanResetPool)
        return;

      WindowPool.InformReloadDokumente(dontSelectDocument);
    }

    protected bool IsDocumentsUseable(TransferDocumentUseableTypes useableTyp,
      TransferDokumentModel[] doks,
      string infoText,
      bool showMsg,
      out string whyNot)
    {
      // Fails with a user-facing reason when no pool window is open; otherwise the pool window
      // decides and fills whyNot.
      if (WindowPool == null || !IsShownWindow())
      {
        whyNot = "Dokumentenpool ist nicht offen.";
        if (showMsg)
          ShowMsgBox(whyNot);
        return false;
      }

      return WindowPool.GetIsDokumentUseable(useableTyp, doks, infoText, showMsg, out whyNot);
    }

    protected TransferDokumentModel[] GetSelectedDocumentsAssigned()
    {
      if (!IsShownWindow())
        return Array.Empty<TransferDokumentModel>();

      // Keeps external documents of this manager's TransferTyp. For example, if the selection
      // holds one non-external document and one external document of another type, this returns an
      // empty array while GetSelectedDocumentsAssignable returns the non-external one.
      var res = WindowPool
          ?.GetSelectedDokumentWithTogetherInOne()
          ?.Where(x => x.IsExtern && x.TransferTyp == TransferTyp)
          ?.ToArray();

      return res ?? Array.Empty<TransferDokumentModel>();
    }
    protected TransferDokumentModel[] GetSelectedDocumentsAssignable()
    {
      if (!IsShownWindow())
        return Array.Empty<TransferDokumentModel>();

      // Any non-external document qualifies, whatever its TransferTyp.
      var res = WindowPool
          ?.GetSelectedDokumentWithTogetherInOne()
          ?.Where(x => !x.IsExtern)
          ?.ToArray();

      return res ?? Array.Empty<TransferDokumentModel>();
    }

    protected TransferDokumentModel GetSelectedDokument()
    {
      if (!IsShownWindow())
        return null;

      return WindowPool?.GetSelectedDokument();
    }

    protected bool SetSelectedDokument(TransferDokumentModel dok)
    {
      if (!IsShownWindow() || WindowPool == null)
        return false;

      return WindowPool.SetSelectedDokument(dok);
    }

    protected virtual void SelectedDocumentChanged() { }

    protected ReadOnlyCollection<TransferDokumentModel> GetDokumenteInView()
    {
      if (!IsShownWindow() || WindowPool == null)
        return new List<TransferDokumentModel>().AsReadOnly();

      return WindowPool.GetDokumenteInView();
    }

    protected void RemoveDokumentsFromList(bool closeWindowIfEmptyList, params TransferDokumentModel[] dokumente)
    {
      WindowPool?.RemoveDokumentsFromList(closeWindowIfEmptyList, dokumente);
    }

    private void Window_Closed(object sender, EventArgs e)
    {
      // Clearing the reference makes IsShownWindow false, so a later ShowWindow creates a fresh
      // window.
      Window = null;
    }

    private void WindowPool_LoadedDocuments(object sender, EventArgs e)
    {
      // Each pool load asks the derived class to reload its documents for the pool.
      LoadCompletePoolDocuments();
    }

    private void WindowPool_SelectedDocumentChanged(object sender, EventArgs e)
    {
      SelectedDocumentChanged();
    }

    /// <summary>
    /// Derived classes raise AssignedDocumentsChanged through this method; an override can add work
    /// but must call the base to keep notifying subscribers.
    /// </summary>
    protected virtual void OnAssignedDocumentsChanged(TransferExternalAssignedEventArgs e)
    {
      AssignedDocumentsChanged?.Invoke(this, e);
    }

    protected virtual void OnSetFocusToExternalWindow(EventArgs e)
    {
      SetFocusToExternalWindow?.Invoke(this, e);
    }
  }
}
