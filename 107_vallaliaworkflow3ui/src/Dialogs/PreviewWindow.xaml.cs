/*
 * A window that hosts the document preview for MainWindowControl. Closing it hides the preview
 * and, unless the application is shutting down, tells the parent. IsMessageBoxed mirrors whether a
 * message box overlays the window. Password changes made in the preview are stored on the affected
 * workflow item.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using vallalia.workflow3.ui.Controls;
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3.ui.Dialogs
{
  using Vallalia.Common.Ui;
  using Vallalia.Common.Ui.Controls;

  internal sealed partial class PreviewWindow : WindowBaseExt
  {
    private readonly MainWindowControl _parentWindowControl;

    public static readonly DependencyProperty IsMessageBoxedProperty = DependencyProperty.Register(nameof(IsMessageBoxed), typeof(bool), typeof(PreviewWindow), new PropertyMetadata(false));

    public PreviewWindow(MainWindowControl parentWindowControl)
    {
      _parentWindowControl = parentWindowControl;
      InitializeComponent();
    }

    /// <summary>
    /// Returns null, so this window has no about box of its own.
    /// </summary>
    public override AboutBox AboutBoxInner => null;

    public bool IsMessageBoxed
    {
      get => (bool)GetValue(IsMessageBoxedProperty);
      set => SetValue(IsMessageBoxedProperty, value);
    }

    protected override void InitializeComponentInner()
    {
      InitializeComponent();
    }
    
    protected override void CloseClickInner()
    {
      PreviewBox.Hide();
      // During shutdown the parent is not notified, but the preview is still hidden first.
      if (IsShuttingDown)
        return;
      _parentWindowControl.PreviewClosing();
    }

    protected override void StartMessageBoxOverlay()
    {
      base.StartMessageBoxOverlay();
      // Set after the base call, so it carries the updated overlay state.
      IsMessageBoxed = IsMessageBoxOpen;
    }

    protected override void EndMessageBoxOverlay()
    {
      base.EndMessageBoxOverlay();
      IsMessageBoxed = IsMessageBoxOpen;
    }

    private void PreviewBox_OnPdfPasswordChanged(object sender, PdfPasswordChangedEventArgsEx args)
    {
      // Events without a workflow item are ignored. Otherwise the password is stored as the plain
      // Password string of a NetworkCredential built from it.
      if (args.WorkflowItem != null)
        args.WorkflowItem.PdfPassword = new System.Net.NetworkCredential("", args.Password).Password;
    }
  }
}
