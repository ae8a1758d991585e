/*
 * Shows a support-mode status strip for its window. From it the user can unlock hotline mode with
 * a password, end or cancel the mode, open or copy log files, and copy a screenshot of the window.
 * Callers switch the display with SetSupportModeActive, SetSupportModeInactive and
 * ShowHotlineModeActivation. Each reads the current mode from
 * VallaliaEnvironment.Instance.SupportProvider and sets visibility, captions and tooltips on the
 * named XAML elements. The commands wired in the constructor call the same provider. A successful
 * activation changes no visuals here: the active display appears only when SetSupportModeActive is
 * called afterwards.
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
using Vallalia.Common.Ui.Utils;
using Vallalia.Core.UI.Commands;
using Vallalia.Core.UI.Utils;
using Vallalia.Environments;
using DelegateCommand = Vallalia.Core.UI.Commands.DelegateCommand;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Interaction logic for SupportControl
    /// </summary>
    internal partial class SupportControl
    {
        #region Fields

        /// <summary>
        /// Status caption shown while a mode is active or being unlocked. It defaults to null until
        /// one of the Show/Set methods assigns it.
        /// </summary>
        internal static readonly DependencyProperty SupportModeStatusTextProperty =
            DependencyProperty.Register(nameof(SupportModeStatusText), typeof(string), typeof(SupportControl), new PropertyMetadata(null));

        /// <summary>
        /// When false, SetSupportModeActive ignores the Hotline and Remote modes and
        /// ShowHotlineModeActivation does nothing. It defaults to true.
        /// </summary>
        internal static readonly DependencyProperty IsHotlineModeAllowedProperty =
            DependencyProperty.Register(nameof(IsHotlineModeAllowed), typeof(bool), typeof(SupportControl), new PropertyMetadata(true));

        /// <summary>
        /// When false, SetSupportModeActive ignores Support mode. It defaults to true.
        /// </summary>
        internal static readonly DependencyProperty IsSupportModeAllowedProperty =
            DependencyProperty.Register(nameof(IsSupportModeAllowed), typeof(bool), typeof(SupportControl), new PropertyMetadata(true));

        #endregion

        #region Constructors

        public SupportControl()
        {
            InitializeComponent();

            ActivateSupportModeButton.Command = new DelegateCommand(ActivateSupportMode);
            ActivateSupportModeButton.ToolTip = "Hotlinemodus aktivieren";
            DeactivateSupportModeButton.Command = new DelegateCommand(DeactivateSupportMode);
            DeactivateSupportModeButton.ToolTip = "Hotlinemodus beenden";
            LogFilesButton.Command = new DelegateCommand(LogFilesEventHandling);
            // The screenshot is taken asynchronously because clipboard retries wait between
            // attempts. Errors are swallowed inside the method, so the command sees no exception.
            ScreenShotButton.Command = new DelegateCommandAsync(
                async () => await CreateScreenshotToClipboardAsync());

            // Both handlers serve the password entry: becoming visible gives it keyboard focus,
            // and Return submits it like the activate button.
            SupportModePasswordTextBox.IsVisibleChanged += SupportModePasswordTextBoxIsVisibleChanged;
            SupportModePasswordTextBox.KeyDown += OnSupportModePasswordTextBoxOnKeyDown;
        }

        #endregion

        #region Public Properties

        internal string SupportModeStatusText
        {
            get { return (string)GetValue(SupportModeStatusTextProperty); }
            set { SetValue(SupportModeStatusTextProperty, value); }
        }

        internal bool IsHotlineModeAllowed
        {
            get { return (bool)GetValue(IsHotlineModeAllowedProperty); }
            set { SetValue(IsHotlineModeAllowedProperty, value); }
        }

        internal bool IsSupportModeAllowed
        {
            get { return (bool)GetValue(IsSupportModeAllowedProperty); }
            set { SetValue(IsSupportModeAllowedProperty, value); }
        }

        #endregion

        #region Public Methods 

        /// <summary>
        /// Zeigt die Meldung, dass der Support Modus aktiv ist
        /// </summary>
        public void SetSupportModeActive()
        {
            // Without an event dispatcher the environment is treated as not set up, so the control
            // stays as it is.
            if (VallaliaEnvironment.EventDispatcher == null)
            {
                return;
            }

            var mode = VallaliaEnvironment.Instance.SupportProvider.Mode;

            if (mode == SupportMode.None)
            {
                return;
            }

            // Each mode family is gated by its own allow flag. Any mode outside None, Hotline,
            // Remote and Support skips both checks and is displayed.
            if (mode is SupportMode.Hotline or SupportMode.Remote)
            {
                if (!IsHotlineModeAllowed)
                {
                    return;
                }
            }
            else if (mode == SupportMode.Support)
            {
                if (!IsSupportModeAllowed)
                {
                    return;
                }
            }

            // The log file list is read once here and only decides whether the log button is
            // shown. An empty list hides it.
            var hasLogFiles = VallaliaEnvironment.Instance.SupportProvider.GetLogFilePaths().Any();

            // The caption is the mode's name from EnumHelper plus the suffix " aktiv".
            SupportModeStatusText = EnumHelper.GetName(mode) + " aktiv";
            DeactivateSupportModeButton.Content = @"Beenden";
            // In Support mode the end button is hidden, so only Hotline and Remote can be ended
            // from this control.
            DeactivateSupportModeButton.Visibility =
                mode == SupportMode.Support ? Visibility.Collapsed : Visibility.Visible;
            ScreenShotButton.Visibility = Visibility.Visible;
            ScreenShotButton.Content =
                mode == SupportMode.Support ? @"Screenshot anfügen" : @"Screenshot erstellen";
            ScreenShotButton.ToolTip = mode == SupportMode.Support
                ? "Erzeugt einen Screenshot und fügt ihn automatisch dem Ticket hinzu"
                : "Erzeugt einen Screenshot und legt diesen in der Zwischenablage ab";
            LogFilesButton.Visibility = hasLogFiles ? Visibility.Visible : Visibility.Collapsed;
            LogFilesButton.Content =
                mode == SupportMode.Support ? @"Protokolldateien anfügen" : @"Protokolldateien anzeigen";
            LogFilesButton.ToolTip = mode == SupportMode.Support
                ? "Fügt alle Logdateien der aktuellen Anwendung dem Ticket hinzu"
                : "Öffnet für jede Logdatei der aktuellen Anwendung den Window Explorer und selektiert diese";

            // The password entry elements from ShowHotlineModeActivation are hidden, so switching
            // from the unlock view to the active view leaves no input behind.
            SupportModePasswordTextBox.Visibility = Visibility.Collapsed;
            SupportModePasswordTextBlock.Visibility = Visibility.Collapsed;
            ActivateSupportModeButton.Visibility = Visibility.Collapsed;
            SupportmodeErrorMessageTextBlock.Visibility = Visibility.Collapsed;
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Versteckt die Statusanzeige des Supports
        /// </summary>
        public void SetSupportModeInactive()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Zeigt den Support Modus an und  bietet die Freischaltung per Passwort an.
        /// </summary>
        public void ShowHotlineModeActivation()
        {
            // Same guard as SetSupportModeActive, followed by the hotline allow flag.
            if (VallaliaEnvironment.EventDispatcher == null)
            {
                return;
            }

            if (!IsHotlineModeAllowed)
            {
                return;
            }

            var mode = VallaliaEnvironment.Instance.SupportProvider.Mode;
            // The unlock view is offered only when no mode runs or Support mode runs. Hotline and
            // Remote are already unlocked, so the call is ignored for them.
            if (mode is SupportMode.None or SupportMode.Support)
            {
                SupportModeStatusText = "Hotlinemodus aktivieren";
                // The end button is relabelled as cancel. It still runs DeactivateSupportMode,
                // which calls Deactivate on the provider even when Support mode was running.
                DeactivateSupportModeButton.Content = @"Abbrechen";
                DeactivateSupportModeButton.Visibility = Visibility.Visible;
                ScreenShotButton.Visibility = Visibility.Collapsed;
                LogFilesButton.Visibility = Visibility.Collapsed;

                // The previous password is cleared each time the entry is offered.
                SupportModePasswordTextBox.Password = string.Empty;
                SupportModePasswordTextBox.Visibility = Visibility.Visible;
                SupportModePasswordTextBlock.Visibility = Visibility.Visible;
                ActivateSupportModeButton.Visibility = Visibility.Visible;
                SupportmodeErrorMessageTextBlock.Visibility = Visibility.Collapsed;
                Visibility = Visibility.Visible;
            }
        }

        #endregion


        #region Event Handling

        /// <summary>
        /// Focus is taken only when both the text box and the whole control have Visibility set to
        /// Visible. Visibility changes of either can raise this event.
        /// </summary>
        private void SupportModePasswordTextBoxIsVisibleChanged(object sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Password-Textbox wird angezeigt -> Focus setzen
            if (SupportModePasswordTextBox.Visibility == Visibility.Visible
                && Visibility == Visibility.Visible)
            {
                SupportModePasswordTextBox.Focus();
            }
        }


        private void ActivateSupportMode()
        {
            if (VallaliaEnvironment.EventDispatcher == null)
            {
                return;
            }

            var activationPassword = SupportModePasswordTextBox.Password;
            // If Instance is null, the null-coalescing yields true, so the method returns as on
            // success and no error is shown.
            if (VallaliaEnvironment.Instance?.SupportProvider.Activate(activationPassword) ?? true)
            {
                // Aktivierung (sagen wir) erfolgreich; Rest erledigt das Eventsystem..
                return;
            }

            // On a failed activation the error text replaces the password label. The password
            // stays in the box, so the user can correct it.
            SupportmodeErrorMessageTextBlock.Visibility = Visibility.Visible;
            SupportModePasswordTextBlock.Visibility = Visibility.Collapsed;
        }


        private void DeactivateSupportMode()
        {
            // The control collapses itself even when Instance is null and nothing could be
            // deactivated.
            VallaliaEnvironment.Instance?.SupportProvider.Deactivate();
            Visibility = Visibility.Collapsed;
        }

        private void OnSupportModePasswordTextBoxOnKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return submits. Other keys reach the password box normally.
            if (e.Key == Key.Return)
            {
                ActivateSupportMode();
            }
        }

        private static void LogFilesEventHandling()
        {
            // Flush Trace output to Logs
            Trace.Flush();

            // A null Instance also compares unequal to Support, so it takes the Explorer branch,
            // which then finds no files.
            if (VallaliaEnvironment.Instance?.SupportProvider.Mode != SupportMode.Support)
            {
                SelectLogFilesInWindowsExplorer();
            }
            else
            {
                var files = new StringCollection();
                // The file list goes to the clipboard as a file drop list for pasting elsewhere. A
                // null Instance yields an empty array.
                files.AddRange(VallaliaEnvironment.Instance?.SupportProvider.GetLogFilePaths().ToArray() ??
                               Array.Empty<string>());
                try
                {
                    // With no files the clipboard keeps its content. Clipboard failures, such as
                    // it being held by another process, are ignored.
                    if (files.Count > 0)
                    {
                        Clipboard.SetFileDropList(files);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        private static void SelectLogFilesInWindowsExplorer()
        {
            // One Explorer process starts per log file, each with that file selected. A file that
            // fails to launch is skipped and the loop continues.
            foreach (var logFilePath in VallaliaEnvironment.Instance?.SupportProvider.GetLogFilePaths() ??
                                        Enumerable.Empty<string>())
            {
                try
                {
                    using var process = new Process
                    {
                        StartInfo =
                        {
                            FileName = @"explorer.exe",
                            Arguments = "/select,\"" + logFilePath + "\"",
                            UseShellExecute = true
                        }
                    };
                    // Disposing the Process object when the block ends only releases its handle;
                    // the started Explorer window keeps running.
                    process.Start();
                }
                catch
                {
                    // ignored
                }
            }
        }

        private async Task CreateScreenshotToClipboardAsync()
        {
            try
            {
                // The screenshot covers the whole hosting Window, not just this control. Any
                // failure on the way, including a missing parent, is swallowed by the outer catch.
                var parent = this.GetParent<Window>();
                var bounds = VisualTreeHelper.GetDescendantBounds(parent);
                var width = parent.RenderSize.Width;
                var height = parent.RenderSize.Height;

                // The rendered area starts at the descendant bounds' origin and spans the window's
                // RenderSize. The bitmap is sized to the far corner. Example: X = 0, width 800
                // gives x2 = 800 and an 800-pixel-wide bitmap. X = 8 would give 808, with the
                // first 8 columns left empty.
                var x = bounds.X;
                var x2 = x + width;
                var y = bounds.Y;
                var y2 = y + height;

                // At 96 DPI one device-independent unit maps to one pixel. Sizes are rounded half
                // away from zero, so 799.5 becomes 800.
                var renderTargetBitmap =
                    new RenderTargetBitmap((int)Math.Round(x2, MidpointRounding.AwayFromZero),
                        (int)Math.Round(y2, MidpointRounding.AwayFromZero),
                        96, 96, PixelFormats.Default);

                DrawingVisual drawingVisual = new DrawingVisual();

                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    var visualBrush = new VisualBrush(parent);
                    // The window is painted through a VisualBrush into a rectangle at its own
                    // bounds, so the capture does not depend on the window's visual offset.
                    drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(x, y), new Point(x2, y2)));
                }

                renderTargetBitmap.Render(drawingVisual);
                // The clipboard can be briefly locked by other processes, which raises
                // COMException. There are three attempts in total, each failure followed by a 100
                // ms wait. After the third failure the method ends without copying.
                int tries = 3;
                while (tries-- > 0)
                {
                    try
                    {
                        Clipboard.SetImage(renderTargetBitmap);
                        return;
                    }
                    catch (COMException)
                    {
                        await Task.Delay(TimeSpan.FromMilliseconds(100));
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        #endregion
    }
}
