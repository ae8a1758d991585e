/*
 * Code-behind for a status bar that exposes its display state as dependency properties: two status
 * texts, progress values, zoom, help, debug and option flags, and a version string. The version
 * text is built from the entry assembly's file version and last-write time, then cached in a
 * static field shared by all instances. The zoom handlers step ZoomSlider between its Ticks, or
 * reset it to 1 on a double click. The options button runs the bound SystemCommand and then
 * unchecks itself. IsHelping changes are forwarded to the enclosing WindowBase.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    ///     StatusbarControl.xaml 的交互逻辑
    /// </summary>
    public sealed partial class StatusbarControl
    {
        /// <summary>
        /// Static cache shared by all instances; the first constructor fills it and later instances
        /// reuse it, so the file metadata is normally read once per process.
        /// </summary>
        private static string _versionInfo;

        public StatusbarControl()
        {
            InitializeComponent();

            // Reads FileVersion from the entry assembly's version resource and uses the file's
            // LastWriteTime as the date shown next to it, formatted with the current culture's
            // short date and time patterns.
            if (string.IsNullOrEmpty(_versionInfo))
            {
                var assy = Assembly.GetEntryAssembly();
                var fileInfo = FileVersionInfo.GetVersionInfo(assy.Location);
                var locationDate = new FileInfo(assy.Location).LastWriteTime;

                _versionInfo = $"Release-Version {fileInfo.FileVersion}, {locationDate.ToShortDateString()} {locationDate.ToShortTimeString()}";
            }

            // Each instance copies the cached text into its own VersionInfo, so a later change to
            // VersionInfo affects only that instance.
            VersionInfo = _versionInfo;
            OptionsButton.Checked += OptionsButtonOnChecked;
            // The parent window is looked up on Loaded because the control has no parent yet
            // inside the constructor.
            Loaded += (sender, args) =>
            {
                var window = this.GetParent<WindowBase>();
                if (window == null)
                    return;

                // UseAdvancedHelp is switched on only when Main.AdvancedHelp is set and the window
                // has a HelpCanvas; nothing in this class switches it off again.
                if (Main.AdvancedHelp && window.HelpCanvas != null)
                    UseAdvancedHelp = true;
            };
        }

        /// <summary>
        /// Raised by UIElement_OnMouseUp with the clicked element as sender; whether it has
        /// subscribers also decides if the mouse enter and leave handlers change the cursor.
        /// </summary>
        public event RoutedEventHandler VersionClicked;

        /// <summary>
        /// The toggle acts as a push button. Checking it runs SystemCommand with
        /// SystemCommandParameter when the command exists and CanExecute returns true, then
        /// unchecks it so the next click raises Checked again.
        /// </summary>
        private void OptionsButtonOnChecked(object sender, RoutedEventArgs routedEventArgs)
        {
            if (SystemCommand?.CanExecute(SystemCommandParameter) == true)
                SystemCommand.Execute(SystemCommandParameter);
            OptionsButton.IsChecked = false;
        }

        /// <summary>
        /// Wheel up moves to the next tick and wheel down to the previous one; with Ticks 0.5, 1, 2
        /// and value 1, wheel up gives 2. The value must match a tick exactly, otherwise IndexOf
        /// returns -1: wheel down then does nothing and wheel up jumps to the first tick.
        /// </summary>
        private void ZoomSlider_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var currentValueIndex = ZoomSlider.Ticks.IndexOf(ZoomSlider.Value);
            if (e.Delta > 0 && currentValueIndex < ZoomSlider.Ticks.Count - 1)                
                ZoomSlider.Value = ZoomSlider.Ticks[currentValueIndex + 1];
            else if (e.Delta < 0 && currentValueIndex > 0)
                ZoomSlider.Value = ZoomSlider.Ticks[currentValueIndex - 1];
        }

        /// <summary>
        /// Double click resets the slider to 1, the same value as the ZoomValue default.
        /// </summary>
        private void PercentDisplay_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ZoomSlider.Value = 1d;
        }

        /// <summary>
        /// Defaults to 1 and binds two-way by default, so a bound source gets changes written back.
        /// </summary>
        public static readonly DependencyProperty ZoomValueProperty =
            DependencyProperty.Register(nameof(ZoomValue), typeof(double), typeof(StatusbarControl),
                new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double ZoomValue
        {
            get => (double)GetValue(ZoomValueProperty);
            set => SetValue(ZoomValueProperty, value);
        }

        /// <summary>
        /// Steps one tick down; it does nothing when the value is already on the first tick or on
        /// no tick at all, where IndexOf returns -1.
        /// </summary>
        private void ZoomOut(object sender, RoutedEventArgs e)
        {
            var currentValueIndex = ZoomSlider.Ticks.IndexOf(ZoomSlider.Value);
            if (currentValueIndex > 0)
                ZoomSlider.Value = ZoomSlider.Ticks[currentValueIndex - 1];
        }

        /// <summary>
        /// Steps one tick up; a value on no tick gives index -1, so this jumps to the first tick,
        /// as the wheel handler does.
        /// </summary>
        private void ZoomIn(object sender, RoutedEventArgs e)
        {
            var currentValueIndex = ZoomSlider.Ticks.IndexOf(ZoomSlider.Value);
            if (currentValueIndex < ZoomSlider.Ticks.Count - 1)
                ZoomSlider.Value = ZoomSlider.Ticks[currentValueIndex + 1];
        }

        public static readonly DependencyProperty EditModeProperty = DependencyProperty.Register(nameof(EditMode), typeof(bool), typeof(StatusbarControl), new PropertyMetadata(false));

        public bool EditMode
        {
            get => (bool)GetValue(EditModeProperty);
            set => SetValue(EditModeProperty, value);
        }

        public static readonly DependencyProperty ShowOptionsProperty =
            DependencyProperty.Register(nameof(ShowOptions), typeof(bool?), typeof(StatusbarControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool ShowOptions
        {
            get => (bool)GetValue(ShowOptionsProperty);
            set => SetValue(ShowOptionsProperty, value);
        }

        public static readonly DependencyProperty HasOptionsProperty =
            DependencyProperty.Register(nameof(HasOptions), typeof(bool?), typeof(StatusbarControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool? HasOptions
        {
            get => (bool?)GetValue(HasOptionsProperty);
            set => SetValue(HasOptionsProperty, value);
        }

        public static readonly DependencyProperty HasTestProperty =
            DependencyProperty.Register(nameof(HasTest), typeof(bool), typeof(StatusbarControl),
                new PropertyMetadata(false));

        public bool HasTest
        {
            get => (bool)GetValue(HasTestProperty);
            set => SetValue(HasTestProperty, value);
        }

        private void TestButtonClicked(object sender, RoutedEventArgs e)
        {

        }

        public static readonly DependencyProperty VersionInfoProperty =
            DependencyProperty.Register(nameof(VersionInfo), typeof(string), typeof(StatusbarControl),
                new PropertyMetadata(null));

        public string VersionInfo
        {
            get => (string)GetValue(VersionInfoProperty);
            set => SetValue(VersionInfoProperty, value);
        }

        /// <summary>
        /// Passes any mouse-up on the version element to VersionClicked subscribers along with the
        /// original mouse arguments.
        /// </summary>
        private void UIElement_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            VersionClicked?.Invoke(sender, e);
        }

        private void VersionDingens_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // The hand cursor is shown only when someone listens to VersionClicked.
            // Mouse.OverrideCursor is global, so leaving clears the override again.
            if (VersionClicked != null)
                Mouse.OverrideCursor = Cursors.Hand;
        }

        /// <summary>
        /// Clears the global override only when subscribers exist, matching the condition under
        /// which the enter handler set it.
        /// </summary>
        private void VersionDingens_OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (VersionClicked != null)
                Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Run by OptionsButtonOnChecked; when it is null, clicking the options button only
        /// unchecks the button.
        /// </summary>
        public static readonly DependencyProperty SystemCommandProperty =
            DependencyProperty.Register(nameof(SystemCommand), typeof(ICommand), typeof(StatusbarControl),
                new PropertyMetadata(null));

        public ICommand SystemCommand
        {
            get => (ICommand)GetValue(SystemCommandProperty);
            set => SetValue(SystemCommandProperty, value);
        }

        public static readonly DependencyProperty SystemCommandParameterProperty =
            DependencyProperty.Register(nameof(SystemCommandParameter), typeof(object), typeof(StatusbarControl),
                new PropertyMetadata(null));

        public object SystemCommandParameter
        {
            get => GetValue(SystemCommandParameterProperty);
            set => SetValue(SystemCommandParameterProperty, value);
        }

        public static readonly DependencyProperty Status1Property =
            DependencyProperty.Register(nameof(Status1), typeof(string), typeof(StatusbarControl),
                new PropertyMetadata(null));

        public string Status1
        {
            get => (string)GetValue(Status1Property);
            set => SetValue(Status1Property, value);
        }

        public static readonly DependencyProperty Status2Property =
            DependencyProperty.Register(nameof(Status2), typeof(string), typeof(StatusbarControl),
                new PropertyMetadata(null));

        public string Status2
        {
            get => (string)GetValue(Status2Property);
            set => SetValue(Status2Property, value);
        }

        public static readonly DependencyProperty IsDebuggingProperty = DependencyProperty.Register(nameof(IsDebugging), typeof(bool), typeof(StatusbarControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool IsDebugging
        {
            get => (bool)GetValue(IsDebuggingProperty);
            set => SetValue(IsDebuggingProperty, value);
        }

        /// <summary>
        /// Toggles IsDebugging; because the property binds two-way by default, a bound source also
        /// receives the new value.
        /// </summary>
        private void LockClicked(object sender, MouseButtonEventArgs e)
        {
            IsDebugging = !IsDebugging;
        }

        /// <summary>
        /// The only flag in this class that defaults to true.
        /// </summary>
        public static readonly DependencyProperty HasSystemProperty =
            DependencyProperty.Register(nameof(HasSystem), typeof(bool?), typeof(StatusbarControl),
                new PropertyMetadata(true));

        public bool? HasSystem
        {
            get => (bool?)GetValue(HasSystemProperty);
            set => SetValue(HasSystemProperty, value);
        }

        public static readonly DependencyProperty IsHelpingProperty = DependencyProperty.Register(nameof(IsHelping), typeof(bool), typeof(StatusbarControl), new PropertyMetadata(false, IsHelpingChanged));
        public bool IsHelping
        {
            get => (bool)GetValue(IsHelpingProperty);
            set => SetValue(IsHelpingProperty, value);
        }

        /// <summary>
        /// Passes each IsHelping change to the WindowBase found by GetParent through SetHelping;
        /// when GetParent returns null, the change stays local to this control.
        /// </summary>
        private static void IsHelpingChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (!(dependencyObject is StatusbarControl statusBarControl))
                return;

            var parent = statusBarControl.GetParent<WindowBase>();
            parent?.SetHelping(((StatusbarControl)dependencyObject).IsHelping);
        }

        public static readonly DependencyProperty UseAdvancedHelpProperty =
            DependencyProperty.Register(nameof(UseAdvancedHelp), typeof(bool), typeof(StatusbarControl), new PropertyMetadata(false));

        public bool UseAdvancedHelp
        {
            get => (bool)GetValue(UseAdvancedHelpProperty);
            set => SetValue(UseAdvancedHelpProperty, value);
        }

        public static readonly DependencyProperty HasProgressProperty =
            DependencyProperty.Register(nameof(HasProgress), typeof(bool), typeof(StatusbarControl),
                new PropertyMetadata(false));

        public bool HasProgress
        {
            get => (bool)GetValue(HasProgressProperty);
            set => SetValue(HasProgressProperty, value);
        }


        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register(nameof(ProgressValue), typeof(double), typeof(StatusbarControl),
                new PropertyMetadata(0d));

        public double ProgressValue
        {
            get => (double)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }

        public static readonly DependencyProperty ProgressMinimumProperty =
            DependencyProperty.Register(nameof(ProgressMinimum), typeof(double), typeof(StatusbarControl),
                new PropertyMetadata(0d));

        public double ProgressMinimum
        {
            get => (double)GetValue(ProgressMinimumProperty);
            set => SetValue(ProgressMinimumProperty, value);
        }

        /// <summary>
        /// Defaults to 0 like ProgressMinimum, so the progress range is empty until a caller sets
        /// it.
        /// </summary>
        public static readonly DependencyProperty ProgressMaximumProperty =
            DependencyProperty.Register(nameof(ProgressMaximum), typeof(double), typeof(StatusbarControl),
                new PropertyMetadata(0d));

        public double ProgressMaximum
        {
            get => (double)GetValue(ProgressMaximumProperty);
            set => SetValue(ProgressMaximumProperty, value);
        }

        public static readonly DependencyProperty ProgressIsIndeterminateProperty =
            DependencyProperty.Register(nameof(ProgressIsIndeterminate), typeof(bool), typeof(StatusbarControl),
                new PropertyMetadata(false));

        public bool ProgressIsIndeterminate
        {
            get => (bool)GetValue(ProgressIsIndeterminateProperty);
            set => SetValue(ProgressIsIndeterminateProperty, value);
        }

        public static readonly DependencyProperty IsUnlockedProperty =
            DependencyProperty.Register(nameof(IsUnlocked), typeof(bool), typeof(StatusbarControl),
                new PropertyMetadata(false));

        public bool IsUnlocked
        {
            get => (bool)GetValue(IsUnlockedProperty);
            set => SetValue(IsUnlockedProperty, value);
        }

        public static readonly DependencyProperty UseSmallZoomControlProperty =
            DependencyProperty.Register(nameof(UseSmallZoomControl), typeof(bool), typeof(StatusbarControl),
                new PropertyMetadata(false));

        public bool UseSmallZoomControl
        {
            get => (bool)GetValue(UseSmallZoomControlProperty);
            set => SetValue(UseSmallZoomControlProperty, value);
        }
    }
}
