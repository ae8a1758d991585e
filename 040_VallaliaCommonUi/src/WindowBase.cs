using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shell;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui
{
  /// <summary>
  /// Base window of the WPF parts: a window without system caption whose title bar is drawn by a derived class
  /// (<see cref="WindowBaseExt"/>), with zoom by Ctrl+mouse wheel, window buttons, the help mode and
  /// the stored size, position and zoom per window type (<see cref="Main.WindowSettingsPersistor"/>).
  /// </summary>
  public class WindowBase : Window
  {
    public const double MinZoom = 0.5;
    public const double MaxZoom = 3.0;
    public const double ZoomStep = 0.1;

    public static readonly DependencyProperty ZoomValueProperty = DependencyProperty.Register(
      "ZoomValue", typeof(double), typeof(WindowBase), new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null,
        (_, value) => Math.Max(MinZoom, Math.Min(MaxZoom, (double)value))));

    public static readonly DependencyProperty IsDialogProperty = DependencyProperty.Register(
      "IsDialog", typeof(bool), typeof(WindowBase), new PropertyMetadata(false));

    public static readonly DependencyProperty ShowMaximizeProperty = DependencyProperty.Register(
      "ShowMaximize", typeof(bool), typeof(WindowBase), new PropertyMetadata(true));

    public static readonly DependencyProperty ShowRestoreProperty = DependencyProperty.Register(
      "ShowRestore", typeof(bool), typeof(WindowBase), new PropertyMetadata(false));

    public static readonly DependencyProperty IsHelpingProperty = DependencyProperty.Register(
      "IsHelping", typeof(bool), typeof(WindowBase), new PropertyMetadata(false));

    public static readonly DependencyProperty UseWindowSettingsProperty = DependencyProperty.Register(
      "UseWindowSettings", typeof(bool), typeof(WindowBase), new PropertyMetadata(true));

    private Point? _dragStart;

    public WindowBase()
    {
      // The chrome hides the system caption; the title bar is drawn by the derived window.
      SetWindowChrome(false);
      Loaded += (_, _) => WindowLoaded();
      PreviewMouseWheel += WindowBasePreviewMouseWheel;
    }

    #region Properties
    public double ZoomValue
    {
      get => (double)GetValue(ZoomValueProperty);
      set => SetValue(ZoomValueProperty, value);
    }

    /// <summary>
    /// A dialog gets the smaller title bar and no status bar options, about box or help by default.
    /// </summary>
    public bool IsDialog
    {
      get => (bool)GetValue(IsDialogProperty);
      set => SetValue(IsDialogProperty, value);
    }

    public bool ShowMaximize
    {
      get => (bool)GetValue(ShowMaximizeProperty);
      set => SetValue(ShowMaximizeProperty, value);
    }

    public bool ShowRestore
    {
      get => (bool)GetValue(ShowRestoreProperty);
      set => SetValue(ShowRestoreProperty, value);
    }

    public bool IsHelping
    {
      get => (bool)GetValue(IsHelpingProperty);
      set => SetValue(IsHelpingProperty, value);
    }

    /// <summary>
    /// When true, size, position, state and zoom are read on load and written on close.
    /// </summary>
    public bool UseWindowSettings
    {
      get => (bool)GetValue(UseWindowSettingsProperty);
      set => SetValue(UseWindowSettingsProperty, value);
    }

    /// <summary>
    /// The name the window's settings are stored under.
    /// </summary>
    public virtual string WindowSettingsName => GetType().FullName;

    /// <summary>
    /// The canvas of the advanced help, when the window has one.
    /// </summary>
    public VallaliaHelpControl HelpCanvas => this.GetChild<VallaliaHelpControl>();

    protected virtual Grid TitleButtonPanelInner => null;
    protected virtual Control LogoInner => null;
    protected virtual Border UpperBorderInner => null;
    protected StatusbarControl StatusbarControlInner => this.GetChild<StatusbarControl>();

    /// <summary>
    /// Loads the window's XAML; windows made from a page hand in their generated InitializeComponent.
    /// </summary>
    protected virtual void InitializeComponentInner()
    {
    }
    #endregion

    /// <summary>
    /// Shows or hides the advanced help of the window.
    /// </summary>
    public void SetHelping(bool isHelping)
    {
      // The canvas marks the elements of this window that have a help topic; without a canvas, or
      // when it cannot be measured, help stays off.
      VallaliaHelpControl helpCanvas = HelpCanvas;
      IsHelping = isHelping && helpCanvas != null && helpCanvas.SetMode(true, this);
      if (!IsHelping)
      {
        helpCanvas?.SetMode(false, this);
      }
    }

    /// <summary>
    /// Runs once the window is loaded: applies the stored settings.
    /// </summary>
    protected virtual void WindowLoaded()
    {
      if (!UseWindowSettings || Main.WindowSettingsPersistor == null)
      {
        return;
      }

      WindowSetting setting = Main.WindowSettingsPersistor[WindowSettingsName];
      if (setting.Size.HasValue && ResizeMode != ResizeMode.NoResize)
      {
        Width = setting.Size.Value.Width;
        Height = setting.Size.Value.Height;
      }

      if (setting.Location.HasValue)
      {
        Left = setting.Location.Value.X;
        Top = setting.Location.Value.Y;
      }

      ZoomValue = setting.Zoom;
      if (setting.State == WindowState.Maximized)
      {
        WindowState = WindowState.Maximized;
      }
    }

    protected override void OnClosed(EventArgs e)
    {
      if (UseWindowSettings && Main.WindowSettingsPersistor != null)
      {
        WindowSetting setting = Main.WindowSettingsPersistor[WindowSettingsName];
        Rect bounds = WindowState == WindowState.Normal ? new Rect(Left, Top, ActualWidth, ActualHeight) : RestoreBounds;
        setting.Location = bounds.Location;
        setting.Size = bounds.Size;
        setting.State = WindowState == WindowState.Minimized ? WindowState.Normal : WindowState;
        setting.Zoom = ZoomValue;
        Main.WindowSettingsPersistor.Save();
      }

      base.OnClosed(e);
    }

    protected override void OnStateChanged(EventArgs e)
    {
      OnStateChanged(e, null);
    }

    /// <summary>
    /// Keeps the maximize and restore buttons in step with the window state, then raises StateChanged.
    /// </summary>
    protected void OnStateChanged(EventArgs e, object sender)
    {
      bool canResize = ResizeMode is ResizeMode.CanResize or ResizeMode.CanResizeWithGrip;
      ShowMaximize = canResize && WindowState != WindowState.Maximized;
      ShowRestore = canResize && WindowState == WindowState.Maximized;
      base.OnStateChanged(e);
    }

    /// <summary>
    /// The window draws its own title bar; the chrome keeps the resize border. While maximized the
    /// resize border is dropped.
    /// </summary>
    protected void SetWindowChrome(bool fromStateChange)
    {
      WindowChrome chrome = WindowChrome.GetWindowChrome(this) ?? new WindowChrome { CaptionHeight = 0, GlassFrameThickness = new Thickness(0), UseAeroCaptionButtons = false };
      chrome.ResizeBorderThickness = WindowState == WindowState.Maximized || ResizeMode == ResizeMode.NoResize
        ? new Thickness(0)
        : SystemParameters.WindowResizeBorderThickness;
      if (!fromStateChange || WindowChrome.GetWindowChrome(this) == null)
      {
        WindowChrome.SetWindowChrome(this, chrome);
      }
    }

    private void WindowBasePreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
      {
        return;
      }

      WindowBasePreviewMouseWheelInner(sender, e);
    }

    /// <summary>
    /// Ctrl+wheel changes the zoom by one step per notch.
    /// </summary>
    protected virtual void WindowBasePreviewMouseWheelInner(object sender, MouseWheelEventArgs e)
    {
      ZoomValue = Math.Round(ZoomValue + (e.Delta > 0 ? ZoomStep : -ZoomStep), 2);
      e.Handled = true;
    }

    #region Title bar handling
    protected void BorderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ButtonState != MouseButtonState.Pressed)
      {
        _dragStart = null;
        return;
      }

      if (e.ClickCount == 2 && ResizeMode is ResizeMode.CanResize or ResizeMode.CanResizeWithGrip)
      {
        WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        _dragStart = null;
        return;
      }

      _dragStart = e.GetPosition(this);
    }

    protected void BorderMouseMove(object sender, MouseEventArgs e)
    {
      if (_dragStart == null || e.LeftButton != MouseButtonState.Pressed)
      {
        return;
      }

      _dragStart = null;
      if (WindowState == WindowState.Maximized)
      {
        WindowState = WindowState.Normal;
      }

      DragMove();
    }

    public virtual void LogoOnMouseDown(object sender, MouseButtonEventArgs e)
    {
      SystemCommands.ShowSystemMenu(this, PointToScreen(e.GetPosition(this)));
    }

    protected void MaximizeClick(object sender, RoutedEventArgs e) => WindowState = WindowState.Maximized;

    protected void MinimizeClick(object sender, RoutedEventArgs e) => WindowState = WindowState.Minimized;

    protected void RestoreClick(object sender, RoutedEventArgs e) => WindowState = WindowState.Normal;

    protected void CloseClick(object sender, RoutedEventArgs e)
    {
      CloseClickInner();
      Close();
    }

    /// <summary>
    /// Runs before the title bar's close button (or ShutDown) closes the window.
    /// </summary>
    protected virtual void CloseClickInner()
    {
    }

    /// <summary>
    /// Set by ShutDown, so CloseClickInner can tell a shutdown from the user's close.
    /// </summary>
    protected bool IsShuttingDown { get; private set; }

    /// <summary>
    /// Closes the window as its owner shuts down (a detached window closed with the main window).
    /// </summary>
    public void ShutDown()
    {
      IsShuttingDown = true;
      CloseClick(this, null);
    }
    #endregion
  }
}
