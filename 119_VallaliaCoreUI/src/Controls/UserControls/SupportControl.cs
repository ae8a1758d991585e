/*
 * Shows the support-mode panel and switches its child controls between an active-mode view and a
 * password-entry view, based on the mode read from VallaliaEnvironment.Instance.SupportProvider.
 * The constructor wires the buttons and the password box to activation, deactivation, log file
 * handling and screenshot capture. The two allow-flags gate which modes the panel may show.
 * SetSupportModeInactive and DeactivateSupportMode collapse the whole control, and
 * ShowHotlineModeActivation resets it to an empty password prompt.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Vallalia.Core.UI.Commands;
using Vallalia.Core.UI.Controls.CustomControls;
using Vallalia.Core.Wpf;
using Vallalia.Environments;
using SupportMode = Vallalia.Environments.SupportMode;

namespace Vallalia.Core.UI.Controls.UserControls;

/// <summary>
/// Interaction logic for SupportControl.xaml
/// </summary>
internal partial class SupportControl {
    /// <summary>
    /// Status line text. It has no default value and is set only by the two show methods.
    /// </summary>
    internal static readonly DependencyProperty SupportModeStatusTextProperty = DependencyProperty.Register("SupportModeStatusText", typeof (string), typeof (SupportControl), new PropertyMetadata((PropertyChangedCallback) null));
    /// <summary>
    /// Defaults to true. When false, neither show method displays modes that fall between Inactive
    /// and Ticketmode.
    /// </summary>
    internal static readonly DependencyProperty IsHotlineModeAllowedProperty = DependencyProperty.Register("IsHotlineModeAllowed", typeof (bool), typeof (SupportControl), new PropertyMetadata((object) true));
    /// <summary>
    /// Defaults to true. When false, SetSupportModeActive ignores Ticketmode.
    /// </summary>
    internal static readonly DependencyProperty IsSupportModeAllowedProperty = DependencyProperty.Register("IsSupportModeAllowed", typeof (bool), typeof (SupportControl), new PropertyMetadata((object) true));
    /// <summary>
    /// Captures the whole VallaliaWindow into a bitmap and puts it on the clipboard. Every failure,
    /// including a missing parent window, is swallowed, so the button never surfaces an error.
    /// </summary>
    private async Task CreateScreenshotToClipboardAsync() {
      try {
        var vallaliaWindow = this.FindParent<VallaliaWindow>();
        // The bitmap covers the window's size plus the descendant-bounds offset. For example, X =
        // 10 and width 800 give an 810-pixel-wide bitmap, with the drawing starting at x = 10.
        var relativeBounds = VisualTreeHelper.GetDescendantBounds(vallaliaWindow);
        var areaWidth   = vallaliaWindow.RenderSize.Width;
        var areaHeight  = vallaliaWindow.RenderSize.Height;
        var xLeft     = relativeBounds.X;
        var xRight    = xLeft + areaWidth;
        var yTop       = relativeBounds.Y;
        var yBottom    = yTop  + areaHeight;
        // At 96 DPI, one device-independent unit becomes one pixel. Rounding away from zero turns
        // 800.5 into 801.
        RenderTargetBitmap bitmap = new((int)Math.Round(xRight, MidpointRounding.AwayFromZero), (int)Math.Round(yBottom, MidpointRounding.AwayFromZero), 96, 96, PixelFormats.Default);
        DrawingVisual      dv     = new();
        using (DrawingContext ctx = dv.RenderOpen()) {
          // The VisualBrush paints the window's current rendering into the rectangle.
          VisualBrush vb = new(vallaliaWindow);
          ctx.DrawRectangle(vb, null, new(new Point(xLeft, yTop), new Point(xRight, yBottom)));
        }

        // DrawingVisual content is committed only when its context is disposed, so rendering must
        // come after the using block.
        bitmap.Render(dv);
        // SetImage throws COMException while another process holds the clipboard. The loop makes
        // up to 3 attempts with a 100 ms wait after each failure. If all attempts fail, it ends
        // silently.
        var tries = 3;
        while (tries-- > 0)
          try {
            Clipboard.SetImage(bitmap);
            break;
          }
          catch (COMException) {
            await Task.Delay(TimeSpan.FromMilliseconds(100));
          }
      } catch { }
    }

    internal string SupportModeStatusText {
      get => (string) GetValue(SupportModeStatusTextProperty);
      set => SetValue(SupportModeStatusTextProperty, value);
    }
    internal bool IsHotlineModeAllowed {
      get => (bool) GetValue(IsHotlineModeAllowedProperty);
      set => SetValue(IsHotlineModeAllowedProperty, value);
    }
    internal bool IsSupportModeAllowed {
      get => (bool) GetValue(IsSupportModeAllowedProperty);
      set => SetValue(IsSupportModeAllowedProperty, value);
    }
    public SupportControl() {
      InitializeComponent();
      // Pressing Return in the password box also calls ActivateSupportMode, the same as this
      // button.
      ActivateSupportModeButton.Command   = new DelegateCommand(ActivateSupportMode);
      ActivateSupportModeButton.ToolTip   = "Hotlinemodus aktivieren";
      DeactivateSupportModeButton.Command = new DelegateCommand(DeactivateSupportMode);
      DeactivateSupportModeButton.ToolTip = "Hotlinemodus beenden";
      LogFilesButton.Command              = new DelegateCommand(LogFilesEventHandling);
      ScreenShotButton.Command            = new DelegateCommandAsync(async () => await CreateScreenshotToClipboardAsync());
      // When the password prompt appears, focus moves into the box so the user can type at once.
      SupportModePasswordTextBox.IsVisibleChanged += SupportModePasswordTextBoxIsVisibleChanged;
      SupportModePasswordTextBox.KeyDown          += OnSupportModePasswordTextBoxOnKeyDown;
    }

    public void SetSupportModeActive() {
      if (VallaliaEnvironment.EventDispatcher == null) 
        return;
      // The relational pattern compares the enum's underlying values. Modes ordered between
      // Inactive and Ticketmode need IsHotlineModeAllowed, and Ticketmode needs
      // IsSupportModeAllowed. Any mode after Ticketmode passes unchecked.
      var currentSupportMode = VallaliaEnvironment.Instance.SupportProvider.Mode;
      switch (currentSupportMode) {
        case SupportMode.Inactive:
          return;
        case > SupportMode.Inactive and < SupportMode.Ticketmode when !IsHotlineModeAllowed:
          return;
        case SupportMode.Ticketmode when !IsSupportModeAllowed:
          return;
      }
      var hasLogFiles = VallaliaEnvironment.Instance.SupportProvider.GetLogFilePaths().Any();
      SupportModeStatusText = currentSupportMode.GetName() + " aktiv";
      DeactivateSupportModeButton.Content = "Beenden";
      // In Ticketmode the end button stays hidden, so that mode cannot be ended from this panel.
      DeactivateSupportModeButton.Visibility = currentSupportMode == SupportMode.Ticketmode ? Visibility.Collapsed : Visibility.Visible;
      ScreenShotButton.Visibility = Visibility.Visible;
      ScreenShotButton.Content = currentSupportMode == SupportMode.Ticketmode ? "Screenshot anfügen" : "Screenshot erstellen";
      ScreenShotButton.ToolTip = currentSupportMode == SupportMode.Ticketmode ? "Erzeugt einen Screenshot und fügt ihn automatisch dem Ticket hinzu" : "Erzeugt einen Screenshot und legt diesen in der Zwischenablage ab";
      // The log files button appears only when the provider reports at least one path.
      LogFilesButton.Visibility = hasLogFiles ? Visibility.Visible : Visibility.Collapsed;
      LogFilesButton.Content = currentSupportMode == SupportMode.Ticketmode ? "Protokolldateien anfügen" : "Protokolldateien anzeigen";
      LogFilesButton.ToolTip = currentSupportMode == SupportMode.Ticketmode ? "Fügt alle Logdateien der aktuellen Anwendung dem Ticket hinzu" : "Öffnet für jede Logdatei der aktuellen Anwendung den Window Explorer und selektiert diese";
      // Hides every activation widget, including a leftover error message from an earlier failed
      // attempt.
      SupportModePasswordTextBox.Visibility = Visibility.Collapsed;
      SupportModePasswordTextBlock.Visibility = Visibility.Collapsed;
      ActivateSupportModeButton.Visibility = Visibility.Collapsed;
      SupportmodeErrorMessageTextBlock.Visibility = Visibility.Collapsed;
      Visibility = Visibility.Visible;
    }

    public void SetSupportModeInactive() {
      Visibility = Visibility.Collapsed;
    }

    public void ShowHotlineModeActivation() {
      if (VallaliaEnvironment.EventDispatcher == null) 
        return;
      if (!IsHotlineModeAllowed) 
        return;
      var currentSupportMode = VallaliaEnvironment.Instance.SupportProvider.Mode;
      // Activation is offered only from Inactive or Ticketmode. If a mode in between is already
      // running, the method returns without changes.
      if (currentSupportMode != SupportMode.Inactive && currentSupportMode != SupportMode.Ticketmode)
        return;
      SupportModeStatusText = "Hotlinemodus aktivieren";
      DeactivateSupportModeButton.Content = "Abbrechen";
      DeactivateSupportModeButton.Visibility = Visibility.Visible;
      ScreenShotButton.Visibility = Visibility.Collapsed;
      LogFilesButton.Visibility = Visibility.Collapsed;
      // Clears any password left over from an earlier prompt.
      SupportModePasswordTextBox.Password = string.Empty;
      SupportModePasswordTextBox.Visibility = Visibility.Visible;
      SupportModePasswordTextBlock.Visibility = Visibility.Visible;
      ActivateSupportModeButton.Visibility = Visibility.Visible;
      SupportmodeErrorMessageTextBlock.Visibility = Visibility.Collapsed;
      Visibility = Visibility.Visible;
    }

    private void SupportModePasswordTextBoxIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
      // IsVisibleChanged also fires when the box is hidden. Focus is taken only when both the box
      // and the whole control are visible.
      if (SupportModePasswordTextBox.Visibility != Visibility.Visible || Visibility != Visibility.Visible)
        return;
      SupportModePasswordTextBox.Focus();
    }

    private void ActivateSupportMode() {
      if (VallaliaEnvironment.EventDispatcher == null) 
        return;
      var enteredPassword = SupportModePasswordTextBox.Password;
      // Activate returns true on success, and then the view is left unchanged here. A null
      // Instance also yields true through the null fallback. Only an explicit false shows the
      // error text.
      if (VallaliaEnvironment.Instance?.SupportProvider.Activate(enteredPassword) ?? true) 
        return;
      SupportmodeErrorMessageTextBlock.Visibility = Visibility.Visible;
      // The error message takes the place of the prompt label.
      SupportModePasswordTextBlock.Visibility = Visibility.Collapsed;
    }
    private void DeactivateSupportMode() {
      // The control collapses even when Instance is null and nothing was deactivated.
      VallaliaEnvironment.Instance?.SupportProvider.Deactivate();
      Visibility = Visibility.Collapsed;
    }

    private void OnSupportModePasswordTextBoxOnKeyDown(object sender, KeyEventArgs e) {
      if (e.Key == Key.Return)
        ActivateSupportMode();
    }
    private static void LogFilesEventHandling() {
      // Flushes buffered trace output so the log files are complete before they are opened or
      // copied.
      Trace.Flush();
      // A null Instance makes the comparison true, so control goes to the Explorer path, which
      // then finds no files.
      if (VallaliaEnvironment.Instance?.SupportProvider.Mode != SupportMode.Ticketmode)
        SelectLogFilesInWindowsExplorer();
      else {
        // In Ticketmode the log paths are put on the clipboard as a file drop list. An empty list
        // is skipped, and clipboard errors are ignored.
        StringCollection files = [];
        files.AddRange(VallaliaEnvironment.Instance?.SupportProvider.GetLogFilePaths().ToArray()
                    ?? Array.Empty<string>());
        try {
          if (files.Count > 0)
            Clipboard.SetFileDropList(files);
        } catch { }
      }
    }
    private static void SelectLogFilesInWindowsExplorer() {
      // Starts one Explorer process per file with the path quoted after /select. A failure on one
      // file does not stop the remaining files. Disposing the Process object does not end
      // Explorer.
      foreach (var file in VallaliaEnvironment.Instance?.SupportProvider.GetLogFilePaths() ?? Enumerable.Empty<string>())
        try {
          using Process process = new() {
            StartInfo = { FileName = "explorer.exe", Arguments = "/select,\"" + file + "\"", UseShellExecute = true }
          };
          process.Start();
        } catch { }
    }
  }
