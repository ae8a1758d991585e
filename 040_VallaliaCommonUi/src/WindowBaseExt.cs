/*
 * Replaces a window's own content, when EndInit runs, with a four-row grid. The rows hold an
 * optional title bar, a support control, the original content with optional layers above it, and
 * an optional status bar, all wrapped in two borders. The optional layers are an options panel, an
 * about box, a help control, a busy indicator and a message box. Most dependency properties are
 * read once inside EndInit to decide which parts get built, and are then bound to those parts, so
 * they need their values before EndInit. The window icon is drawn from a single glyph into a
 * bitmap and redrawn when the icon properties or the theme change. Keyboard, close and mouse-wheel
 * overrides handle highlighting, the support and hotline modes, guarded closing and zoom-driven
 * resizing. OnClosed removes the listeners that the constructor and EndInit attached to shared
 * singletons.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Converters;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using Vallalia.Core.Wpf.Converters;
using BooleanToVisibilityConverter = System.Windows.Controls.BooleanToVisibilityConverter;
using Colors = System.Windows.Media.Colors;
using Extensions = Vallalia.Common.Ui.Utils.Extensions;
using MessageBox = Vallalia.Common.Ui.Controls.MessageBox;
using Point = System.Windows.Point;
using WindowState = System.Windows.WindowState;

namespace Vallalia.Common.Ui
{
  using AboutBox = Vallalia.Common.Ui.Controls.AboutBox; // the WPF control, not the static Vallalia.Common.AboutBox of the enclosing namespace
  /// <summary>
  /// Window-Implementierung von WindowBase, die Titelleiste, Statusleiste und zugehöriges Verhalten enthält.
  /// </summary>
  public class WindowBaseExt : WindowBase
  {
    /// <summary>Raised when ZoomValue changes (074's account sheets follow the zoom).</summary>
    public event EventHandler ZoomChanged;

    /// <summary>
    /// Calls base first so ZoomValue already holds the new value when ZoomChanged subscribers read
    /// it; every other property change passes through untouched.
    /// </summary>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      if (e.Property == ZoomValueProperty)
      {
        ZoomChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    #region Private statics
    /// <summary>
    /// Edge length of the rendered icon, used both for the border layout and for the bitmap; with
    /// the 96 DPI passed in SetIcon, 96 pixels equal 96 device-independent units.
    /// </summary>
    private const int IconWidthAndHeight = 96;

    /// <summary>
    /// Defaults to true and binds two-way. The callback only toggles the border EndInit already
    /// built, so a window that reached EndInit with false has no title bar to show later.
    /// </summary>
    public static readonly DependencyProperty UseTitlebarProperty = DependencyProperty.Register("UseTitlebar", typeof(bool), typeof(WindowBaseExt), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
      delegate (DependencyObject o, DependencyPropertyChangedEventArgs _)
      {
        if (!(o is WindowBaseExt window))
        {
          return;
        }

        // Before EndInit the border does not exist yet, and the value set now is simply read
        // there.
        if (window._titleControlBorder == null)
        {
          return;
        }

        window._titleControlBorder.Visibility = window.UseTitlebar
          ? Visibility.Visible
          : Visibility.Collapsed;
      }));

    /// <summary>
    /// Each of the five icon properties re-runs SetIcon on change. SetIcon does nothing before
    /// EndInit has finished or while IconChar is null or empty, and only the first character of
    /// IconChar is drawn.
    /// </summary>
    public static readonly DependencyProperty IconCharProperty = DependencyProperty.Register(
    "IconChar", typeof(string), typeof(WindowBaseExt), new PropertyMetadata(null, (o, _) => (o as WindowBaseExt)?.SetIcon()));

    public static readonly DependencyProperty IconForegroundProperty = DependencyProperty.Register(
      "IconForeground", typeof(Brush), typeof(WindowBaseExt), new PropertyMetadata(null, (o, _) => (o as WindowBaseExt)?.SetIcon()));

    public static readonly DependencyProperty IconBackgroundProperty = DependencyProperty.Register(
      "IconBackground", typeof(Brush), typeof(WindowBaseExt), new PropertyMetadata(null, (o, _) => (o as WindowBaseExt)?.SetIcon()));

    public static readonly DependencyProperty IconAltFontProperty = DependencyProperty.Register(
      "IconAltFont", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(false, (o, _) => (o as WindowBaseExt)?.SetIcon()));

    /// <summary>
    /// Defaults to 4 on every corner; SetIcon scales each corner by 0.75 for windows or about 0.857
    /// for dialogs before rendering.
    /// </summary>
    public static readonly DependencyProperty IconRadiusProperty = DependencyProperty.Register(
      "IconRadius", typeof(CornerRadius), typeof(WindowBaseExt), new PropertyMetadata(new CornerRadius(4d), (o, _) => (o as WindowBaseExt)?.SetIcon()));

    /// <summary>
    /// The constructor assigns a DelegateCommand here as a local value, so a binding or setter
    /// replaces that default close behaviour.
    /// </summary>
    public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register(
      "CancelCommand", typeof(ICommand), typeof(WindowBaseExt), new PropertyMetadata(null));

    // ReSharper disable once InconsistentNaming
    public static readonly DependencyProperty CustomHeaderProperty = DependencyProperty.Register(
      "CustomHeader", typeof(object), typeof(WindowBaseExt), new PropertyMetadata(null));

    // ReSharper disable once InconsistentNaming
    public static readonly DependencyProperty CustomHeaderContextProperty = DependencyProperty.Register(
      "CustomHeaderContext", typeof(object), typeof(WindowBaseExt), new PropertyMetadata(null));

    #region Busy States
    /// <summary>
    /// Read only in EndInit; changing it afterwards neither adds nor removes the busy layer.
    /// </summary>
    public static readonly DependencyProperty UseBusyboxProperty = DependencyProperty.Register(
      "UseBusybox", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(true));

    /// <summary>
    /// Two-way by default; drives IsAdornerVisible of the busy control built in EndInit, so setting
    /// it true shows the busy layer above the content.
    /// </summary>
    public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
      "IsBusy", typeof(bool), typeof(WindowBaseExt), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// True shows the LoadingWait control, false shows the circular percentage display; both
    /// visibilities hang on this one flag through different converters.
    /// </summary>
    public static readonly DependencyProperty IsInfiniteProperty = DependencyProperty.Register(
      "IsInfinite", typeof(bool), typeof(WindowBaseExt), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Fed to the circular progress control, which is only visible while IsInfinite is false.
    /// </summary>
    public static readonly DependencyProperty PercentageProperty = DependencyProperty.Register(
      "Percentage", typeof(double), typeof(WindowBaseExt), new FrameworkPropertyMetadata(0.0));

    public static readonly DependencyProperty PercentageTextProperty = DependencyProperty.Register(
      "PercentageText", typeof(string), typeof(WindowBaseExt), new FrameworkPropertyMetadata(null));

    /// <summary>
    /// Bound to the cancel command of both the LoadingWait control and the circular progress
    /// control, so one command serves both busy displays.
    /// </summary>
    public static readonly DependencyProperty CancelBusyCommandProperty = DependencyProperty.Register(
      "CancelBusyCommand", typeof(ICommand), typeof(WindowBaseExt), new FrameworkPropertyMetadata(null));
    #endregion

    #region Infobox (AboutBox)
    /// <summary>
    /// Null means undecided; EndInit turns null into !IsDialog, so windows get an about box and
    /// dialogs do not unless this is set explicitly.
    /// </summary>
    public static readonly DependencyProperty UseAboutboxProperty = DependencyProperty.Register(
    "UseAboutbox", typeof(bool?), typeof(WindowBaseExt), new PropertyMetadata(null));

    /// <summary>
    /// A reference-type default is created once at registration, so every window that never sets
    /// InfoModel shares the same InfoModel instance as the about box DataContext.
    /// </summary>
    public static readonly DependencyProperty InfoModelProperty = DependencyProperty.Register(
      "InfoModel", typeof(InfoModel), typeof(WindowBaseExt), new PropertyMetadata(new InfoModel()));
    #endregion

    #region Statusbar
    /// <summary>
    /// Same pattern as UseTitlebar: the callback only hides or shows a status bar that EndInit
    /// already created, and null means none was built.
    /// </summary>
    public static readonly DependencyProperty UseStatusbarProperty = DependencyProperty.Register("UseStatusbar", typeof(bool), typeof(WindowBaseExt), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
      delegate (DependencyObject o, DependencyPropertyChangedEventArgs _)
      {
        if (!(o is WindowBaseExt window))
        {
          return;
        }

        if (window._statusbarControl == null)
        {
          return;
        }

        window._statusbarControl.Visibility = window.UseStatusbar
          ? Visibility.Visible
          : Visibility.Collapsed;
      }));

    /// <summary>
    /// Null is resolved to !IsDialog in EndInit; true builds the options panel and is also bound
    /// into the status bar's HasOptions.
    /// </summary>
    public static readonly DependencyProperty UseStatusbarOptionsProperty = DependencyProperty.Register(
      "UseStatusbarOptions", typeof(bool?), typeof(WindowBaseExt), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Keeps the status bar's HasSystem flag equal to "command is not null" for changes after
    /// EndInit; EndInit sets the initial value itself.
    /// </summary>
    public static readonly DependencyProperty StatusbarSystemCommandProperty = DependencyProperty.Register(
      "StatusbarSystemCommand", typeof(ICommand), typeof(WindowBaseExt), new PropertyMetadata(null,
        delegate (DependencyObject o, DependencyPropertyChangedEventArgs _)
        {
          if (!(o is WindowBaseExt window))
          {
            return;
          }

          window._statusbarControl?.SetValue(StatusbarControl.HasSystemProperty, window.GetValue(StatusbarSystemCommandProperty) != null);
        }));
    /// <summary>
    /// Passed through a binding as the status bar's SystemCommandParameter.
    /// </summary>
    public static readonly DependencyProperty StatusbarSystemCommandParameterProperty = DependencyProperty.Register(
      "StatusbarSystemCommandParameter", typeof(object), typeof(WindowBaseExt), new PropertyMetadata(null));

    /// <summary>
    /// The two status texts bind two-way to the status bar's Status1 and Status2.
    /// </summary>
    public static readonly DependencyProperty StatusbarStatus1Property = DependencyProperty.Register(
      "StatusbarStatus1", typeof(string), typeof(WindowBaseExt), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public static readonly DependencyProperty StatusbarStatus2Property = DependencyProperty.Register(
      "StatusbarStatus2", typeof(string), typeof(WindowBaseExt), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// The progress group from here down is bound one-to-one into the status bar's progress
    /// properties.
    /// </summary>
    public static readonly DependencyProperty StatusHasProgressProperty = DependencyProperty.Register(
      "StatusHasProgress", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(false));

    public static readonly DependencyProperty StatusProgressValueProperty = DependencyProperty.Register(
      "StatusProgressValue", typeof(double), typeof(WindowBaseExt), new PropertyMetadata(0.0));

    public static readonly DependencyProperty StatusProgressMinimumProperty = DependencyProperty.Register(
      "StatusProgressMinimum", typeof(double), typeof(WindowBaseExt), new PropertyMetadata(0.0));

    /// <summary>
    /// Minimum and maximum both default to 0, so a determinate progress needs a maximum above the
    /// minimum before the value means anything.
    /// </summary>
    public static readonly DependencyProperty StatusProgressMaximumProperty = DependencyProperty.Register(
      "StatusProgressMaximum", typeof(double), typeof(WindowBaseExt), new PropertyMetadata(0.0));

    public static readonly DependencyProperty StatusProgressIsIndeterminateProperty = DependencyProperty.Register(
      "StatusProgressIsIndeterminate", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(false));

    public static readonly DependencyProperty StatusShowDebugInfoProperty = DependencyProperty.Register(
      "StatusShowDebugInfo", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(false));

    /// <summary>
    /// Bound to the status bar's UseSmallZoomControl flag.
    /// </summary>
    public static readonly DependencyProperty StatusUseSmallZoomControlProperty = DependencyProperty.Register(
      "StatusUseSmallZoomControl", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(false));
    #endregion

    #region Messagebox
    /// <summary>
    /// Read only in EndInit; true adds the message box layer on top of the content row.
    /// </summary>
    public static readonly DependencyProperty UseMessageboxProperty = DependencyProperty.Register(
      "UseMessagebox", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(true));
    #endregion

    #region Help
    /// <summary>
    /// Null is resolved to !IsDialog in EndInit, but the help control is added only when
    /// Main.AdvancedHelp is also true.
    /// </summary>
    public static readonly DependencyProperty UseHelpProperty = DependencyProperty.Register(
      "UseHelp", typeof(bool?), typeof(WindowBaseExt), new PropertyMetadata(null));
    #endregion

    #region Options
    /// <summary>
    /// Becomes the DataContext of each custom options element given below, through bindings set in
    /// EndInit.
    /// </summary>
    public static readonly DependencyProperty OptionsDataContextProperty = DependencyProperty.Register(
      "OptionsDataContext", typeof(object), typeof(WindowBaseExt), new PropertyMetadata(null));

    /// <summary>
    /// These option slots are wired in EndInit only when they already hold a FrameworkElement at
    /// that point; other values never reach the options panel.
    /// </summary>
    public static readonly DependencyProperty OptionsCustomOptionsControlProperty = DependencyProperty.Register(
      "OptionsCustomOptionsControl", typeof(object), typeof(WindowBaseExt), new PropertyMetadata(null));

    public static readonly DependencyProperty OptionsCustomHeaderOptionsControlProperty = DependencyProperty.Register(
      "OptionsCustomHeaderOptionsControl", typeof(object), typeof(WindowBaseExt), new PropertyMetadata(null));

    public static readonly DependencyProperty OptionsCustomFooterOptionsControlProperty = DependencyProperty.Register(
      "OptionsCustomFooterOptionsControl", typeof(object), typeof(WindowBaseExt), new PropertyMetadata(null));

    /// <summary>
    /// When no advanced control is present, EndInit forces the panel's ShowAdvancedOptions to false
    /// and leaves this flag unbound.
    /// </summary>
    public static readonly DependencyProperty OptionsAdvancedOptionsControlProperty = DependencyProperty.Register(
      "OptionsAdvancedOptionsControl", typeof(object), typeof(WindowBaseExt), new PropertyMetadata(null));

    public static readonly DependencyProperty OptionsShowAdvancedOptionsProperty = DependencyProperty.Register(
      "OptionsShowAdvancedOptions", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(false));

    /// <summary>
    /// The admin slot follows the same rule as the advanced one: without a FrameworkElement,
    /// ShowAdminOptions is pinned to false.
    /// </summary>
    public static readonly DependencyProperty OptionsAdminOptionsControlProperty = DependencyProperty.Register(
      "OptionsAdminOptionsControl", typeof(object), typeof(WindowBaseExt), new PropertyMetadata(null));

    public static readonly DependencyProperty OptionsShowAdminOptionsProperty = DependencyProperty.Register(
      "OptionsShowAdminOptions", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(false));

    public static readonly DependencyProperty OptionsWidthProperty = DependencyProperty.Register(
      "OptionsWidth", typeof(double), typeof(WindowBaseExt), new PropertyMetadata(double.NaN));
    #endregion

    /// <summary>
    /// Internal toggle: the callback hands the new value to HighlightAdorner.IsHighlightVisible for
    /// this window. Ctrl+F1 flips it, while other keys and left mouse presses clear it.
    /// </summary>
    internal static readonly DependencyProperty IsHighlightingProperty = DependencyProperty.Register("IsHighlighting", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(
      delegate (DependencyObject o, DependencyPropertyChangedEventArgs e)
      {
        if (!(o is WindowBaseExt window))
        {
          return;
        }

        HighlightAdorner.IsHighlightVisible(window, (bool)e.NewValue);
      }));

    /// <summary>
    /// Both flags default to true and are bound into the support control. The hotline flag also
    /// gates Ctrl+Alt+H, and the support flag gates Ctrl+Alt+S and activation in
    /// OnSourceInitialized.
    /// </summary>
    public static readonly DependencyProperty IsHotlineModeAllowedProperty = DependencyProperty.Register("IsHotlineModeAllowed", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(true));
    public static readonly DependencyProperty IsSupportModeAllowedProperty = DependencyProperty.Register("IsSupportModeAllowed", typeof(bool), typeof(WindowBaseExt), new PropertyMetadata(true));
    #endregion

    #region Properties
    public bool UseTitlebar
    {
      get => (bool)GetValue(UseTitlebarProperty);
      set => SetValue(UseTitlebarProperty, value);
    }

    public string IconChar
    {
      get => (string)GetValue(IconCharProperty);
      set => SetValue(IconCharProperty, value);
    }

    public Brush IconForeground
    {
      get => (Brush)GetValue(IconForegroundProperty);
      set => SetValue(IconForegroundProperty, value);
    }

    public Brush IconBackground
    {
      get => (Brush)GetValue(IconBackgroundProperty);
      set => SetValue(IconBackgroundProperty, value);
    }

    public bool IconAltFont
    {
      get => (bool)GetValue(IconAltFontProperty);
      set => SetValue(IconAltFontProperty, value);
    }

    public CornerRadius IconRadius
    {
      get => (CornerRadius)GetValue(IconRadiusProperty);
      set => SetValue(IconRadiusProperty, value);
    }

    public ICommand CancelCommand
    {
      get => (ICommand)GetValue(CancelCommandProperty);
      set => SetValue(CancelCommandProperty, value);
    }

    public object CustomHeader
    {
      get => GetValue(CustomHeaderProperty);
      set => SetValue(CustomHeaderProperty, value);
    }

    public object CustomHeaderContext
    {
      get => GetValue(CustomHeaderContextProperty);
      set => SetValue(CustomHeaderContextProperty, value);
    }

    #region BusyBox
    public bool UseBusybox
    {
      get => (bool)GetValue(UseBusyboxProperty);
      set => SetValue(UseBusyboxProperty, value);
    }

    /// <summary>
    /// Goes through the GetValueSafe and SetValueSafe extension helpers instead of GetValue and
    /// SetValue directly.
    /// </summary>
    public bool IsBusy
    {
      get => this.GetValueSafe<bool>(IsBusyProperty);
      set => this.SetValueSafe(IsBusyProperty, value);
    }

    public bool IsInfinite
    {
      get => (bool)GetValue(IsInfiniteProperty);
      set => SetValue(IsInfiniteProperty, value);
    }

    public double Percentage
    {
      get => (double)GetValue(PercentageProperty);
      set => SetValue(PercentageProperty, value);
    }

    public string PercentageText
    {
      get => (string)GetValue(PercentageTextProperty);
      set => SetValue(PercentageTextProperty, value);
    }

    public ICommand CancelBusyCommand
    {
      get => (ICommand)GetValue(CancelBusyCommandProperty);
      set => SetValue(CancelBusyCommandProperty, value);
    }
    #endregion

    #region MessageBox
    public bool UseMessagebox
    {
      get => (bool)GetValue(UseMessageboxProperty);
      set => SetValue(UseMessageboxProperty, value);
    }
    #endregion

    #region Infobox (AboutBox)
    public bool? UseAboutbox
    {
      get => (bool?)GetValue(UseAboutboxProperty);
      set => SetValue(UseAboutboxProperty, value);
    }

    public InfoModel InfoModel
    {
      get => (InfoModel)GetValue(InfoModelProperty);
      set => SetValue(InfoModelProperty, value);
    }
    #endregion

    #region Statusbar
    public bool UseStatusbar
    {
      get => (bool)GetValue(UseStatusbarProperty);
      set => SetValue(UseStatusbarProperty, value);
    }

    public bool? UseStatusbarOptions
    {
      get => (bool?)GetValue(UseStatusbarOptionsProperty);
      set => SetValue(UseStatusbarOptionsProperty, value);
    }

    public ICommand StatusbarSystemCommand
    {
      get => (ICommand)GetValue(StatusbarSystemCommandProperty);
      set => SetValue(StatusbarSystemCommandProperty, value);
    }

    public object StatusbarSystemCommandParameter
    {
      get => GetValue(StatusbarSystemCommandParameterProperty);
      set => SetValue(StatusbarSystemCommandParameterProperty, value);
    }

    public string StatusbarStatus1
    {
      get => (string)GetValue(StatusbarStatus1Property);
      set => SetValue(StatusbarStatus1Property, value);
    }

    public string StatusbarStatus2
    {
      get => (string)GetValue(StatusbarStatus2Property);
      set => SetValue(StatusbarStatus2Property, value);
    }

    public bool StatusHasProgress
    {
      get => (bool)GetValue(StatusHasProgressProperty);
      set => SetValue(StatusHasProgressProperty, value);
    }

    public double StatusProgressValue
    {
      get => (double)GetValue(StatusProgressValueProperty);
      set => SetValue(StatusProgressValueProperty, value);
    }

    public double StatusProgressMinimum
    {
      get => (double)GetValue(StatusProgressMinimumProperty);
      set => SetValue(StatusProgressMinimumProperty, value);
    }

    public double StatusProgressMaximum
    {
      get => (double)GetValue(StatusProgressMaximumProperty);
      set => SetValue(StatusProgressMaximumProperty, value);
    }

    public bool StatusProgressIsIndeterminate
    {
      get => (bool)GetValue(StatusProgressIsIndeterminateProperty);
      set => SetValue(StatusProgressIsIndeterminateProperty, value);
    }

    public bool StatusShowDebugInfo
    {
      get => (bool)GetValue(StatusShowDebugInfoProperty);
      set => SetValue(StatusShowDebugInfoProperty, value);
    }

    public bool StatusUseSmallZoomControl
    {
      get => (bool)GetValue(StatusUseSmallZoomControlProperty);
      set => SetValue(StatusUseSmallZoomControlProperty, value);
    }
    #endregion

    #region Help
    public bool? UseHelp
    {
      get => (bool?)GetValue(UseHelpProperty);
      set => SetValue(UseHelpProperty, value);
    }
    #endregion

    #region Options
    public object OptionsDataContext
    {
      get => GetValue(OptionsDataContextProperty);
      set => SetValue(OptionsDataContextProperty, value);
    }

    public object OptionsCustomOptionsControl
    {
      get => GetValue(OptionsCustomOptionsControlProperty);
      set => SetValue(OptionsCustomOptionsControlProperty, value);
    }

    public object OptionsCustomHeaderOptionsControl
    {
      get => GetValue(OptionsCustomHeaderOptionsControlProperty);
      set => SetValue(OptionsCustomHeaderOptionsControlProperty, value);
    }

    public object OptionsCustomFooterOptionsControl
    {
      get => GetValue(OptionsCustomFooterOptionsControlProperty);
      set => SetValue(OptionsCustomFooterOptionsControlProperty, value);
    }

    public object OptionsAdvancedOptionsControl
    {
      get => GetValue(OptionsAdvancedOptionsControlProperty);
      set => SetValue(OptionsAdvancedOptionsControlProperty, value);
    }

    public bool OptionsShowAdvancedOptions
    {
      get => (bool)GetValue(OptionsShowAdvancedOptionsProperty);
      set => SetValue(OptionsShowAdvancedOptionsProperty, value);
    }

    public object OptionsAdminOptionsControl
    {
      get => GetValue(OptionsAdminOptionsControlProperty);
      set => SetValue(OptionsAdminOptionsControlProperty, value);
    }

    public bool OptionsShowAdminOptions
    {
      get => (bool)GetValue(OptionsShowAdminOptionsProperty);
      set => SetValue(OptionsShowAdminOptionsProperty, value);
    }

    public double OptionsWidth
    {
      get => (double)GetValue(OptionsWidthProperty);
      set => SetValue(OptionsWidthProperty, value);
    }
    #endregion

    internal bool IsHighlighting
    {
      get => (bool)GetValue(IsHighlightingProperty);
      set => SetValue(IsHighlightingProperty, value);
    }

    public bool IsHotlineModeAllowed
    {
      get => (bool)GetValue(IsHotlineModeAllowedProperty);
      set => SetValue(IsHotlineModeAllowedProperty, value);
    }

    public bool IsSupportModeAllowed
    {
      get => (bool)GetValue(IsSupportModeAllowedProperty);
      set => SetValue(IsSupportModeAllowedProperty, value);
    }

    /// <summary>
    /// Kept in step with the message box layer's opened and closed events further down.
    /// </summary>
    protected bool IsMessageBoxOpen { get; private set; }
    /// <summary>
    /// Stays null unless EndInit resolved UseAboutbox to true and built the control.
    /// </summary>
    protected AboutBox AboutBox { get; private set; }

    /// <summary>
    /// The info box of the window; a window without one returns null.
    /// </summary>
    public virtual AboutBox AboutBoxInner => AboutBox;

    /// <summary>
    /// Stays null unless UseStatusbarOptions was true when EndInit ran.
    /// </summary>
    protected OptionsControl OptionsControl { get; private set; }

    /// <summary>
    /// These base-class hooks return parts created in EndInit: all are null before it or when no
    /// title bar was built, and the logo exists only for non-dialog windows.
    /// </summary>
    protected override Grid TitleButtonPanelInner => _titleButtonPanelInner;
    protected override Control LogoInner => _logoInner;
    protected override Border UpperBorderInner => _titleControlBorder;
    #endregion

    #region Private vars
    private Grid _titleButtonPanelInner;
    private Control _logoInner;
    private StatusbarControl _statusbarControl;
    private TitleControl _titleControl;
    private Border _titleControlBorder;
    private Border _chromeOuterBorder;
    private Border _chromeBorder;
    private SupportControl _supportControl;
    /// <summary>
    /// Outer border is 1 wide normally and 0 when maximized; the inner border is 0 normally and
    /// takes the system-derived inset when maximized.
    /// </summary>
    private readonly Thickness _normalOuterThickness = new Thickness(1d);
    private readonly Thickness _maximizedOuterThickness = new Thickness(0d);
    private readonly Thickness _normalThickness = new Thickness(0d);
    /// <summary>
    /// Computed once in the constructor from system metrics, so later metric changes are not picked
    /// up by this window.
    /// </summary>
    private readonly Thickness _maximizedThickness;
    /// <summary>
    /// Size.Empty marks "not yet captured"; the first mouse-wheel event stores the content size
    /// then, and later zoom resizing scales from that size.
    /// </summary>
    private Size _scalingContentSize = Size.Empty;
    /// <summary>
    /// Set at the very end of EndInit. SetIcon checks it, so icon property changes during
    /// construction are ignored, and the final SetIcon call renders the icon once.
    /// </summary>
    private bool _isLoaded;
    /// <summary>
    /// Both handlers are stored so OnClosed can detach them from the CommonOptionsModel singleton;
    /// otherwise the singleton's event would keep referencing this window.
    /// </summary>
    private PropertyChangedEventHandler _themeChangedHandler;
    private PropertyChangedEventHandler _optionsVisibleChangedHandler;
    #endregion

    private AdornerDecorator _scalingContent;
    private Grid _contentGrid;
    /// <summary>
    /// Kept in a field so the exact delegate instance passed to AddListener can later be passed to
    /// RemoveListener.
    /// </summary>
    private readonly Vallalia.Environments.ApplicationEventHandlerDelegate<Vallalia.Environments.SupportModeChangedApplicationEvent> _handler;

    /// <summary>
    /// Sets default sizes, registers for support-mode events, installs the close command and wires
    /// the highlight key and mouse handlers; the visual structure is built later in EndInit.
    /// </summary>
    public WindowBaseExt()
    {
      _maximizedThickness = GetSystemMaximizeBorderThickness();

      // The 100 minimum height and 200 minimum width apply only when no local value exists yet; a
      // later local assignment replaces them.
      if (ReadLocalValue(MinHeightProperty) == DependencyProperty.UnsetValue)
      {
        SetValue(MinHeightProperty, 100d);
      }

      if (ReadLocalValue(MinWidthProperty) == DependencyProperty.UnsetValue)
      {
        SetValue(MinWidthProperty, 200d);
      }

      _handler = ApplicationEventHandlerDelegate;
      // If the environment or its dispatcher is null, no listener is added, and the window then
      // never reacts to support-mode changes.
      Vallalia.Environments.VallaliaEnvironment.Instance?.EventDispatcher?.AddListener(_handler);

      SetValue(CancelCommandProperty, new DelegateCommand(
        _ =>
        {
          // A synchronous Invoke of an empty action at ContextIdle lets queued dispatcher work of
          // higher priority run first, so the overlay check below sees an up-to-date state.
          Dispatcher.Invoke(new Action(() => { }), DispatcherPriority.ContextIdle);

          // An overlay that disallows closing stops the cancel completely: no DialogResult, no
          // Close.
          if (OverlayHandler.IsAnyOverlayDisallowClosing(this))
          {
            return;
          }

          // DialogResult is set only for a dialog shown modally; WPF throws when DialogResult is
          // set on a window that is not modal.
          if (IsDialog && WpfHelper.IsModal(this))
          {
            DialogResult = false;
          }

          Close();
        }));

      // Ctrl+F1 toggles highlighting only when Ctrl is the sole modifier. Releasing F1 or either
      // Ctrl key leaves the state alone, so letting go of Ctrl after the toggle does not undo it;
      // any other key clears it.
      PreviewKeyUp += (_, args) =>
      {
        if (Keyboard.Modifiers == ModifierKeys.Control && args.Key == Key.F1)
        {
          IsHighlighting = !IsHighlighting;
          args.Handled = true;
        }
        else if (args.Key is Key.F1 or Key.LeftCtrl or Key.RightCtrl)
        {
          // do nothing ... 
        }
        else
        {
          IsHighlighting = false;
        }
      };

      // A left mouse press anywhere in the window also clears highlighting, on the preview pass
      // before child elements see the click.
      PreviewMouseLeftButtonDown += (_, _) =>
      {
        IsHighlighting = false;
      };
    }

    /// <summary>
    /// Shakes the window's Content as feedback for a blocked close; after EndInit that content is
    /// the outer chrome border, so the whole frame moves.
    /// </summary>
    private void DoInvalidActionAnimation()
    {
      if (!(Content is FrameworkElement element))
      {
        return;
      }

      Animator.ShakeAnimation(element);
    }

    /// <summary>
    /// Adds the non-client frame to the resize border on each side and subtracts 3; the top also
    /// drops the caption height. With frame 8 and resize 4 on the left this gives 8 + 4 - 3 = 9,
    /// and with top 31, resize 4 and caption 23 it gives 31 + 4 - 23 - 3 = 9.
    /// </summary>
    private static Thickness GetSystemMaximizeBorderThickness()
    {
      Thickness nonClientFrameThickness = SystemParameters.WindowNonClientFrameThickness;
      Thickness resizeBorderThickness = SystemParameters.WindowResizeBorderThickness;

      return new Thickness(
        nonClientFrameThickness.Left + resizeBorderThickness.Left - 3,
        nonClientFrameThickness.Top + resizeBorderThickness.Top - SystemParameters.CaptionHeight - 3,
        nonClientFrameThickness.Right + resizeBorderThickness.Right - 3,
        nonClientFrameThickness.Bottom + resizeBorderThickness.Bottom - 3);
    }

    /// <summary>
    /// This operation needs to be called after InitializeComponent ()
    /// </summary>
    public override void EndInit()
    {
      // If the content is not a FrameworkElement, nothing is wrapped, every chrome field stays
      // null, and the rest of the class skips those parts through null checks.
      base.EndInit();

      if (Content is not FrameworkElement contentElement)
      {
        return;
      }

      // The content must leave the window first because an element can have only one logical
      // parent, and it is re-parented into the AdornerDecorator below.
      Content = null;

      // One shared ScaleTransform follows ZoomValue on both axes and is used as a LayoutTransform,
      // so zoom changes layout size as well as rendering. The title bar, status bar and busy layer
      // do not get it.
      ScaleTransform scaleTransform = new();
      BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, new Binding("ZoomValue") { Source = this });
      BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, new Binding("ZoomValue") { Source = this });

      _contentGrid = new Grid();

      // Row 0 holds the title bar, row 1 the support control, row 2 the content and every overlay,
      // and row 3 the status bar; only row 2 stretches. Overlays added to row 2 later are drawn
      // above earlier ones.
      _contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
      _contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
      _contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
      _contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

      if (UseTitlebar)
      {
        // The title border takes the background brush as a resource reference, so it follows
        // resource changes, and carries the mouse handlers used for dragging.
        _titleControlBorder = new Border
        {
          BorderThickness = new Thickness(0)
        };
        _titleControlBorder.SetResourceReference(BorderBrushProperty, "VallaliaBackgroundBrush");
        _titleControlBorder.SetResourceReference(BackgroundProperty, "VallaliaBackgroundBrush");
        _titleControlBorder.MouseLeftButtonDown += BorderMouseLeftButtonDown;
        _titleControlBorder.MouseLeftButtonUp += BorderMouseLeftButtonDown;
        _titleControlBorder.MouseMove += BorderMouseMove;
        Grid.SetRow(_titleControlBorder, 0);
        _contentGrid.Children.Add(_titleControlBorder);

        // Dialogs get a 38-high title control without logo; normal windows get a 41-high one whose
        // logo click is routed to LogoOnMouseDown and whose logo becomes LogoInner.
        if (IsDialog)
        {
          _titleControl = new DialogTitleControl
          {
            Height = 38
          };

          _titleControl.SetBinding(DialogTitleControl.TitleProperty, new Binding("Title") { Source = this });

          _titleButtonPanelInner = ((DialogTitleControl)_titleControl).TitleButtonPanel;
        }
        else
        {
          _titleControl = new WindowTitleControl
          {
            Height = 41
          };

          _titleControl.SetBinding(WindowTitleControl.TitleProperty, new Binding("Title") { Source = this });

          ((WindowTitleControl)_titleControl).OnLogoMouseDown += LogoOnMouseDown;

          _titleButtonPanelInner = ((WindowTitleControl)_titleControl).TitleButtonPanel;
          _logoInner = ((WindowTitleControl)_titleControl).LogoControl;
        }

        // Both title control kinds share these bindings from the base TitleControl type; the
        // maximize and restore buttons follow ShowMaximize and ShowRestore.
        _titleControl.SetBinding(TitleControl.IconCharProperty, new Binding("IconChar") { Source = this });
        _titleControl.SetBinding(TitleControl.IconAltFontProperty, new Binding("IconAltFont") { Source = this });
        _titleControl.SetBinding(TitleControl.IconBackgroundProperty, new Binding("IconBackground") { Source = this });
        _titleControl.SetBinding(TitleControl.IconForegroundProperty, new Binding("IconForeground") { Source = this });
        _titleControl.SetBinding(TitleControl.IconRadiusProperty, new Binding("IconRadius") { Source = this });
        _titleControl.SetBinding(TitleControl.CanMaximizeProperty, new Binding("ShowMaximize") { Source = this });
        _titleControl.SetBinding(TitleControl.CanRestoreProperty, new Binding("ShowRestore") { Source = this });
        _titleControl.SetBinding(TitleControl.CustomHeaderProperty, new Binding("CustomHeader") { Source = this });
        _titleControl.SetBinding(TitleControl.CustomHeaderContextProperty, new Binding("CustomHeaderContext") { Source = this });
        _titleControl.MaximizeClick += MaximizeClick;
        _titleControl.MinimizeClick += MinimizeClick;
        _titleControl.RestoreClick += RestoreClick;
        _titleControl.CloseClick += CloseClick;

        // Redraws the icon when CommonOptionsModel.CurrentTheme changes; this subscription exists
        // only when a title bar was built.
        CommonOptionsModel.Instance.PropertyChanged += _themeChangedHandler = (_, args) =>
        {
          if (args.PropertyName == nameof(CommonOptionsModel.CurrentTheme))
          {
            SetIcon();
          }
        };

        _titleControlBorder.Child = _titleControl;
      }

      // The support control is created for every wrapped window, independent of the other flags,
      // and takes the zoom transform like the content.
      _supportControl = new SupportControl();
      Grid.SetRow(_supportControl, 1);
      _contentGrid.Children.Add(_supportControl);
      _supportControl.LayoutTransform = scaleTransform;
      _supportControl.SetBinding(SupportControl.IsHotlineModeAllowedProperty, new Binding("IsHotlineModeAllowed") { Source = this });
      _supportControl.SetBinding(SupportControl.IsSupportModeAllowedProperty, new Binding("IsSupportModeAllowed") { Source = this });

      // The AdornerDecorator gives the original content its own adorner layer inside the zoomed
      // area.
      _scalingContent = new AdornerDecorator
      {
        Child = contentElement
      };

      Grid.SetRow(_scalingContent, 2);
      _contentGrid.Children.Add(_scalingContent);
      _scalingContent.LayoutTransform = scaleTransform;

      // wenn nicht gesetzt, und kein Dialog -> true
      UseStatusbarOptions ??= !IsDialog;

      // UseStatusbarOptions was just replaced by !IsDialog when it was null, so .Value cannot
      // throw here.
      if (UseStatusbarOptions.Value)
      {
        // The panel starts collapsed and is flagged as an overlay; its visibility is driven by
        // CommonOptionsModel.IsOptionsVisible through the handler added below.
        OptionsControl = new OptionsControl
        {
          Visibility = Visibility.Collapsed
        };

        OptionsControl.SetValue(OverlayHandler.IsOverlayerProperty, true);

        // Each custom slot is bound into the panel and gets OptionsDataContext as its DataContext.
        // Filling a slot after EndInit does not connect it, since the binding is created only
        // here.
        if (OptionsCustomOptionsControl is FrameworkElement optionsCustomOptionsControlElement)
        {
          OptionsControl.SetBinding(OptionsControl.CustomOptionsProperty, new Binding("OptionsCustomOptionsControl") { Source = this });
          optionsCustomOptionsControlElement.SetBinding(DataContextProperty, new Binding("OptionsDataContext") { Source = this });
        }

        if (OptionsCustomHeaderOptionsControl is FrameworkElement customHeaderOptionsControlElement)
        {
          OptionsControl.SetBinding(OptionsControl.CustomHeaderOptionsProperty, new Binding("OptionsCustomHeaderOptionsControl") { Source = this });
          customHeaderOptionsControlElement.SetBinding(DataContextProperty, new Binding("OptionsDataContext") { Source = this });
        }

        if (OptionsCustomFooterOptionsControl is FrameworkElement customFooterOptionsControlElement)
        {
          OptionsControl.SetBinding(OptionsControl.CustomFooterOptionsProperty, new Binding("OptionsCustomFooterOptionsControl") { Source = this });
          customFooterOptionsControlElement.SetBinding(DataContextProperty, new Binding("OptionsDataContext") { Source = this });
        }

        if (OptionsAdvancedOptionsControl is FrameworkElement advancedOptionsControlElement)
        {
          OptionsControl.SetBinding(OptionsControl.AdvancedOptionsProperty, new Binding("OptionsAdvancedOptionsControl") { Source = this });
          OptionsControl.SetBinding(OptionsControl.ShowAdvancedOptionsProperty, new Binding("OptionsShowAdvancedOptions") { Source = this });
          advancedOptionsControlElement.SetBinding(DataContextProperty, new Binding("OptionsDataContext") { Source = this });
        }
        else
        {
          // No advanced control, so the panel is told not to show an advanced section whatever
          // OptionsShowAdvancedOptions says.
          OptionsControl.SetValue(OptionsControl.ShowAdvancedOptionsProperty, false);
        }

        if (OptionsAdminOptionsControl is FrameworkElement adminOptionsControlElement)
        {
          OptionsControl.SetBinding(OptionsControl.AdminOptionsProperty, new Binding("OptionsAdminOptionsControl") { Source = this });
          OptionsControl.SetBinding(OptionsControl.ShowAdminOptionsProperty, new Binding("OptionsShowAdminOptions") { Source = this });
          adminOptionsControlElement.SetBinding(DataContextProperty, new Binding("OptionsDataContext") { Source = this });
        }
        else
        {
          OptionsControl.SetValue(OptionsControl.ShowAdminOptionsProperty, false);
        }

        // Added after the content in row 2, so the panel paints over the content when visible.
        Grid.SetRow(OptionsControl, 2);
        _contentGrid.Children.Add(OptionsControl);
        OptionsControl.LayoutTransform = scaleTransform;

        // Every window that built an options panel listens to the same singleton flag, so they all
        // show or hide their panels together.
        CommonOptionsModel.Instance.PropertyChanged += _optionsVisibleChangedHandler = (_, args) =>
        {
          if (args.PropertyName == nameof(CommonOptionsModel.IsOptionsVisible))
          {
            OptionsControl.Visibility = CommonOptionsModel.Instance.IsOptionsVisible
              ? Visibility.Visible
              : Visibility.Collapsed;
          }
        };
      }

      // Windows get an about box by default and dialogs do not, unless UseAboutbox was set
      // explicitly.
      if (UseAboutbox == null)
      {
        UseAboutbox = !IsDialog;
      }

      if (UseAboutbox == true)
      {
        // The about box takes InfoModel as DataContext and mirrors the title bar's icon
        // properties; it is an overlay that may be closed on the overlay.
        AboutBox = new AboutBox
        {
          Visibility = Visibility.Collapsed
        };
        AboutBox.SetBinding(FrameworkElement.DataContextProperty, new Binding("InfoModel") { Source = this });
        AboutBox.SetBinding(AboutBox.IconCharProperty, new Binding("IconChar") { Source = this });
        AboutBox.SetBinding(AboutBox.IconCornerRadiusProperty, new Binding("IconRadius") { Source = this });
        AboutBox.SetBinding(AboutBox.IconAltFontProperty, new Binding("IconAltFont") { Source = this });
        AboutBox.SetBinding(AboutBox.IconForegroundProperty, new Binding("IconForeground") { Source = this });
        AboutBox.SetBinding(AboutBox.IconBackgroundProperty, new Binding("IconBackground") { Source = this });
        AboutBox.SetValue(OverlayHandler.IsOverlayerProperty, true);
        AboutBox.SetValue(OverlayHandler.AllowCloseOnOverlayProperty, true);
        Grid.SetRow(AboutBox, 2);
        _contentGrid.Children.Add(AboutBox);
        AboutBox.LayoutTransform = scaleTransform;
      }

      // UseHelp is resolved here even when AdvancedHelp is off, so reading it later gives a
      // definite value.
      if (UseHelp == null)
      {
        UseHelp = !IsDialog;
      }

      // Both Main.AdvancedHelp and UseHelp must be true for the help control to exist.
      if (Main.AdvancedHelp)
      {
        if (UseHelp == true)
        {
          VallaliaHelpControl helpControl = new()
          {
            Visibility = Visibility.Collapsed
          };
          helpControl.SetValue(OverlayHandler.IsOverlayerProperty, true);
          helpControl.SetValue(OverlayHandler.AllowCloseOnOverlayProperty, true);

          Grid.SetRow(helpControl, 2);
          _contentGrid.Children.Add(helpControl);
          helpControl.LayoutTransform = scaleTransform;
        }
      }

      if (UseBusybox)
      {
        LoadingWait loadingWait = new();
        // LoadingWait uses BooleanToVisibilityConverter on IsInfinite, while the overlay border
        // below uses BooleanToInvisibilityConverter on the same flag.
        loadingWait.SetBinding(VisibilityProperty, new Binding("IsInfinite") { Source = this, Converter = new BooleanToVisibilityConverter() });
        loadingWait.SetBinding(LoadingWait.TextProperty, new Binding("PercentageText") { Source = this });
        loadingWait.SetBinding(LoadingWait.CancelCommandProperty, new Binding("CancelBusyCommand") { Source = this });

        // The colours are taken from Main.VallaliaSelBackgroundColor once, at creation: the
        // segment is drawn at 50% opacity and the text at 80%.
        CircularProgressControl circularProgressControl = new()
        {
          VerticalAlignment = VerticalAlignment.Center,
          HorizontalAlignment = HorizontalAlignment.Center,
          Radius = 60,
          StrokeThickness = 12,
          SegmentColor = new SolidColorBrush(Main.VallaliaSelBackgroundColor)
          {
            Opacity = 0.5
          },
          TextColor = new SolidColorBrush(Main.VallaliaSelBackgroundColor)
          {
            Opacity = 0.8
          }
        };
        circularProgressControl.SetBinding(CircularProgressControl.PercentageProperty, new Binding("Percentage") { Source = this });
        circularProgressControl.SetBinding(CircularProgressControl.TextProperty, new Binding("PercentageText") { Source = this });
        circularProgressControl.SetBinding(CircularProgressControl.CancelCommandProperty, new Binding("CancelBusyCommand") { Source = this });

        // A black background at 10% opacity dims the content behind the circular progress.
        Border overlayBorder = new()
        {
          Background = new SolidColorBrush(System.Windows.Media.Colors.Black)
          {
            Opacity = 0.1
          },
          Child = circularProgressControl
        };

        overlayBorder.SetBinding(VisibilityProperty, new Binding("IsInfinite") { Source = this, Converter = new BooleanToInvisibilityConverter() });

        Grid parentD = new();
        parentD.Children.Add(loadingWait);
        parentD.Children.Add(overlayBorder);

        // The busy layer goes into row 2 after content, options, about and help, so it covers them
        // while IsBusy is true. It has no zoom transform, so its size does not follow ZoomValue.
        AdornedControl busyControl = new()
        {
          AdornerContent = parentD
        };
        busyControl.SetValue(OverlayHandler.IsOverlayerProperty, true);
        busyControl.SetBinding(AdornedControl.IsAdornerVisibleProperty, new Binding("IsBusy") { Source = this });
        Grid.SetRow(busyControl, 2);
        _contentGrid.Children.Add(busyControl);
      }

      if (UseMessagebox)
      {
        MessageBox messageboxControl = new()
        {
          VerticalAlignment = VerticalAlignment.Stretch,
          HorizontalAlignment = HorizontalAlignment.Stretch
        };
        // The message box gets the grid's unzoomed ActualWidth as ParentWidth and stretches across
        // row 2 as the topmost overlay added so far.
        messageboxControl.SetBinding(MessageBox.ParentWidthProperty, new Binding("ActualWidth") { Source = _contentGrid });
        // The opened and closed events update IsMessageBoxOpen and call the virtual overlay hooks.
        messageboxControl.MessageBoxOpened += MessageBox_OnMessageBoxOpened;
        messageboxControl.MessageBoxClosed += MessageBox_OnMessageBoxClosed;
        Grid.SetRow(messageboxControl, 2);
        _contentGrid.Children.Add(messageboxControl);
        messageboxControl.LayoutTransform = scaleTransform;
      }

      if (UseStatusbar)
      {
        // The initial HasSystem flag is taken here; later changes to StatusbarSystemCommand reach
        // it through the property callback.
        _statusbarControl = new StatusbarControl
        {
          HasSystem = GetValue(StatusbarSystemCommandProperty) != null,
          Name = "StatusbarControl"
        };
        _statusbarControl.SetBinding(StatusbarControl.HasOptionsProperty, new Binding("UseStatusbarOptions") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.ZoomValueProperty, new Binding("ZoomValue") { Source = this });
        // Options visibility and the unlocked state come from the CommonOptionsModel singleton,
        // not from this window; IsUnlocked only flows one way into the status bar.
        _statusbarControl.SetBinding(StatusbarControl.ShowOptionsProperty, new Binding("IsOptionsVisible") { Source = CommonOptionsModel.Instance });
        _statusbarControl.SetBinding(StatusbarControl.IsUnlockedProperty, new Binding("IsUnlocked") { Source = CommonOptionsModel.Instance, Mode = BindingMode.OneWay });
        _statusbarControl.SetBinding(StatusbarControl.HasOptionsProperty, new Binding("UseStatusbarOptions") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.SystemCommandProperty, new Binding("StatusbarSystemCommand") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.SystemCommandParameterProperty, new Binding("StatusbarSystemCommandParameter") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.Status1Property, new Binding("StatusbarStatus1") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.Status2Property, new Binding("StatusbarStatus2") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.HasProgressProperty, new Binding("StatusHasProgress") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.ProgressMinimumProperty, new Binding("StatusProgressMinimum") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.ProgressMaximumProperty, new Binding("StatusProgressMaximum") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.ProgressValueProperty, new Binding("StatusProgressValue") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.ProgressIsIndeterminateProperty, new Binding("StatusProgressIsIndeterminate") { Source = this });
        _statusbarControl.SetBinding(StatusbarControl.UseSmallZoomControlProperty, new Binding("StatusUseSmallZoomControl") { Source = this });
        Grid.SetRow(_statusbarControl, 3);
        _contentGrid.Children.Add(_statusbarControl);
      }

      // The inner border takes the maximized inset and the outer one the 1-wide frame;
      // OnStateChanged swaps both thicknesses as the window state changes.
      _chromeBorder = new Border
      {
        Child = _contentGrid,
        BorderThickness = _normalThickness
      };

      _chromeOuterBorder = new Border
      {
        Child = _chromeBorder,
        BorderThickness = _normalOuterThickness
      };

      // From here on the window's Content is the outer border, and the original content sits deep
      // inside it.
      Content = _chromeOuterBorder;

      // DataContext is bound explicitly so the wrapper borders, and through them the content, keep
      // following the window's DataContext.
      _chromeBorder.SetBinding(DataContextProperty, new Binding("DataContext") { Source = this });
      _chromeBorder.SetResourceReference(BorderBrushProperty, "VallaliaBackgroundBrush");

      _chromeOuterBorder.SetBinding(DataContextProperty, new Binding("DataContext") { Source = this });
      _chromeOuterBorder.SetResourceReference(BorderBrushProperty, "VallaliaSelBackgroundBrush");

      // The view model gets the window only if it is already the DataContext at EndInit; a
      // DataContext set later is not handed the window here.
      if (DataContext is IWindowBaseViewModel idc)
      {
        idc.SetWindow(this);
      }

      // _isLoaded must be true before the closing SetIcon call, or SetIcon would return at once.
      _isLoaded = true;
      this.SetResourceReference(BackgroundProperty, "VallaliaBackgroundBrush");
      this.SetResourceReference(ForegroundProperty, "VallaliaForegroundBrush");

      SetIcon();
    }

    /// <summary>
    /// Reports a misconfiguration when a title bar is used with WindowStyle.None, then adjusts the
    /// native style bits before the base loaded logic runs.
    /// </summary>
    protected override void WindowLoaded()
    {
      if (UseTitlebar && WindowStyle == WindowStyle.None)
      {
        Trace.TraceError(GetType().FullName + ": Die Eigenschaft UseTitlebar darf nich true sein, wenn WindowStyle == WindowStyle.None ist. Im Normalfall muss WindowStyle aus XAML-Datei entfernt werden.");
      }

      // The handle is zero when no native window exists yet, in which case the style is left
      // untouched.
      IntPtr hwnd = new WindowInteropHelper(this).Handle;
      if (hwnd != IntPtr.Zero)
      {
        // Reads the style value at index -16; dialogs get bit 0x20000 cleared and other windows
        // get it set, and the result is written back.
        int style = NativeMethods.GetWindowLong(hwnd, -16);

        NativeMethods.SetWindowLong(hwnd, -16, IsDialog ? style & ~0x20000 : style | 0x20000);
      }

      base.WindowLoaded();
    }

    /// <summary>
    /// Draws the glyph on a rounded, filled 96x96 border, renders that into a bitmap and assigns it
    /// as the window Icon.
    /// </summary>
    private void SetIcon()
    {
      if (!_isLoaded || string.IsNullOrEmpty(IconChar))
      {
        return;
      }

      // Without explicit brushes the Main selection brushes are used for background and glyph
      // colour.
      Brush background = IconBackground ?? Main.VallaliaSelBackgroundBrush;
      Brush foreground = IconForeground ?? Main.VallaliaSelForegroundBrush;

      // The fallback foreground is stored as a local value, so from then on IconForeground is
      // non-null and later calls use that stored brush instead of the fallback. The set also
      // re-enters SetIcon through the property callback.
      if (IconForeground == null)
      {
        SetValue(IconForegroundProperty, foreground);
      }

      // Window icons scale the radius by 0.75, so 4 becomes 3; dialogs use 0.75 * 8 / 7, about
      // 0.857, so 4 becomes about 3.43.
      double factor = IsDialog ? 0.75 * 8 / 7 : 0.75;

      CornerRadius radius = new(IconRadius.TopLeft * factor, IconRadius.TopRight * factor, IconRadius.BottomRight * factor, IconRadius.BottomLeft * factor);

      // Only IconChar[0] is converted, with "80" as converter parameter. If the converter does not
      // return a TextBlock, textBlock is null and the icon shows just the coloured background.
      TextBlock textBlock = (IconAltFont
        ? new GoetheanisFontToIconConverter().Convert(IconChar[0], typeof(string), "80", null)
        : new AwesomeFontToIconConverter().Convert(IconChar[0], typeof(string), "80", null)) as TextBlock;
      if (textBlock != null)
      {
        textBlock.Foreground = foreground;
      }

      Border chromeBorder = new()
      {
        Background = background,
        Width = IconWidthAndHeight,
        Height = IconWidthAndHeight,
        BorderBrush = background,
        Child = textBlock,
        CornerRadius = radius
      };

      // The border is never in a visual tree, so it is measured and arranged by hand; without that
      // it would have no size and the VisualBrush would draw nothing.
      Size windowSize = new(IconWidthAndHeight, IconWidthAndHeight);
      chromeBorder.Measure(windowSize);
      chromeBorder.Arrange(new Rect(windowSize));
      chromeBorder.UpdateLayout();

      // At 96 DPI one bitmap pixel equals one device-independent unit, so the 96-unit border fills
      // the 96-pixel bitmap exactly.
      RenderTargetBitmap renderTargetBitmap = new((int)IconWidthAndHeight, (int)IconWidthAndHeight, 96, 96, PixelFormats.Pbgra32);
      DrawingVisual drawingVisual = new();
      using (DrawingContext drawingContext = drawingVisual.RenderOpen())
      {
        VisualBrush visualBrush = new(chromeBorder);
        drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(0, 0), new Point(IconWidthAndHeight, IconWidthAndHeight)));
        drawingContext.Close();

        // hack to refresh the visual, without this some parts
        // of the icon don't show up for some reason
        Visual oldVisual = visualBrush.Visual;
        visualBrush.Visual = null;
        visualBrush.Visual = oldVisual;
      }

      // Rendering happens after the drawing context is closed, so the recorded rectangle is
      // complete.
      renderTargetBitmap.Render(drawingVisual);
      Icon = renderTargetBitmap;
    }

    /// <summary>
    /// After the base handling and the chrome reset, the two border thicknesses are swapped for the
    /// new state; Minimized matches neither case and leaves them unchanged.
    /// </summary>
    protected override void OnStateChanged(EventArgs e)
    {
      OnStateChanged(e, null);
      SetWindowChrome(true);

      // Before EndInit, or when no chrome was built, both borders are null and only the first two
      // calls run.
      if (_chromeBorder == null)
      {
        return;
      }

      switch (WindowState)
      {
        case WindowState.Normal:
          _chromeBorder.BorderThickness = _normalThickness;
          break;
        case WindowState.Maximized:
          _chromeBorder.BorderThickness = _maximizedThickness;
          break;
      }

      if (_chromeOuterBorder == null)
      {
        return;
      }

      switch (WindowState)
      {
        case WindowState.Normal:
          _chromeOuterBorder.BorderThickness = _normalOuterThickness;
          break;
        case WindowState.Maximized:
          _chromeOuterBorder.BorderThickness = _maximizedOuterThickness;
          break;
      }
    }

    /// <summary>
    /// None switches the support control to inactive, and the two support modes and the hotline
    /// mode switch it to active; any other mode value changes nothing.
    /// </summary>
    private void ApplicationEventHandlerDelegate(Vallalia.Environments.SupportModeChangedApplicationEvent applicationEvent)
    {
      switch (applicationEvent.CurrentMode)
      {
        case Vallalia.Environments.SupportMode.None:
          SetSupportModeInactive(this);
          break;
        case Vallalia.Environments.SupportMode.SupportMode:
        case Vallalia.Environments.SupportMode.SupportWaiting:
        case Vallalia.Environments.SupportMode.HotlineMode:
          SetSupportModeActive(this);
          break;
      }
    }

    /// <summary>
    /// The support control exists only after EndInit, so events arriving earlier are dropped by the
    /// null-conditional call.
    /// </summary>
    private static void SetSupportModeActive(WindowBaseExt window)
    {
      window._supportControl?.SetSupportModeActive();
    }

    private static void SetSupportModeInactive(WindowBaseExt window)
    {
      window._supportControl?.SetSupportModeInactive();
    }

    /// <summary>
    /// Once the native window exists, the support control is switched active whenever support mode
    /// is allowed, without checking the environment's current mode.
    /// </summary>
    protected override void OnSourceInitialized(EventArgs e)
    {
      base.OnSourceInitialized(e);

      if (IsSupportModeAllowed)
      {
        SetSupportModeActive(this);
      }
    }

    /// <summary>
    /// Both shortcuts test the Ctrl and Alt bits with masks, so additional modifiers such as Shift
    /// still match.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.H:
          if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
              && (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt
              && IsHotlineModeAllowed
              && Vallalia.Environments.VallaliaEnvironment.EventDispatcher != null)
          {
            // cancel support mode and diaplay hotline mode activation 
            if (Vallalia.Environments.VallaliaEnvironment.Instance?.SupportProvider.Mode == Vallalia.Environments.SupportMode.SupportWaiting)
            {
              // nur runter, aber nicht schliessen
              Vallalia.Environments.VallaliaEnvironment.Instance?.SupportProvider.Deactivate();
            }

            // The hotline activation is shown after a waiting support mode has been lowered, and
            // the key is marked handled so the content never sees it.
            _supportControl?.ShowHotlineModeActivation();
            e.Handled = true;
          }

          break;
        // Ctrl+Alt+S only works with a debugger attached. It activates support mode unless the
        // mode is SupportWaiting, and in that case it deactivates instead.
        case Key.S:
          if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
              && (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt
              && Debugger.IsAttached
              && Vallalia.Environments.VallaliaEnvironment.EventDispatcher != null
              && IsSupportModeAllowed)
          {
            // first toggle
            if (Vallalia.Environments.VallaliaEnvironment.Instance?.SupportProvider.Mode != Vallalia.Environments.SupportMode.SupportWaiting)
            {
              Vallalia.Environments.VallaliaEnvironment.Instance?.SupportProvider.ActivateSupportMode();
            }
            else
            {
              // or nur runter, aber nicht schliessen
              Vallalia.Environments.VallaliaEnvironment.Instance?.SupportProvider.Deactivate();
            }

            e.Handled = true;
          }

          break;
      }

      // The base handler runs for every key, including ones marked handled above.
      base.OnPreviewKeyDown(e);
    }

    /// <summary>
    /// Holding Ctrl and Shift skips the overlay check entirely. Otherwise an overlay that disallows
    /// closing cancels the close and shakes the window.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      if (Utils.Utilities.IsCtrlDown && Utils.Utilities.IsShiftDown)
      {
        base.OnClosing(e); // Notfall-Schliessungsarie (STRG-SHIFT) 
        return;
      }

      if (OverlayHandler.IsAnyOverlayDisallowClosing(this))
      {
        e.Cancel = true;
        DoInvalidActionAnimation();
      }
      else
      {
        base.OnClosing(e);
      }
    }

    /// <summary>
    /// Both handler fields may still be null when EndInit built no title bar or options panel;
    /// removing a null handler from an event leaves it unchanged.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);
      Vallalia.Environments.VallaliaEnvironment.Instance?.EventDispatcher?.RemoveListener(_handler);
      CommonOptionsModel.Instance.PropertyChanged -= _themeChangedHandler;
      CommonOptionsModel.Instance.PropertyChanged -= _optionsVisibleChangedHandler;
    }

    /// <summary>
    /// Sizes are read before the base handler runs, so they describe the layout before this wheel
    /// step. Example: a 600x400 window, a 598x398 grid, a 41-high title bar and no status bar give
    /// xxx = 2 and yyy = 400 - (398 - 41 - 0) = 43. With a stored content size of 598x357 and zoom
    /// 1.2, the window becomes 719.6 wide and 471.4 high.
    /// </summary>
    protected override void WindowBasePreviewMouseWheelInner(object sender, MouseWheelEventArgs e)
    {
      Size contentSize = Size.Empty;
      Size titlebarSize = new(0, 0);
      Size statusbarSize = new(0, 0);

      AdornerDecorator scalingContentTemp = _scalingContent;
      if (scalingContentTemp != null && _scalingContentSize == Size.Empty)
      {
        _scalingContentSize = new Size(scalingContentTemp.ActualWidth, scalingContentTemp.ActualHeight);
      }

      Grid contentGridTemp = _contentGrid;
      if (contentGridTemp != null)
      {
        contentSize = new Size(contentGridTemp.ActualWidth, contentGridTemp.ActualHeight);
      }

      if (_titleControl != null)
      {
        titlebarSize = new Size(0, _titleControl.ActualHeight);
      }

      if (_statusbarControl != null)
      {
        statusbarSize = new Size(0, _statusbarControl.ActualHeight);
      }

      base.WindowBasePreviewMouseWheelInner(sender, e);

      // Resizing happens only when the status bar control is not visible or is null, the window
      // cannot be resized by the user, and both sizes were captured.
      if (StatusbarControlInner?.Visibility != Visibility.Visible && ResizeMode == ResizeMode.NoResize && _scalingContentSize != Size.Empty && contentSize != Size.Empty)
      {
        double xxx = Width - contentSize.Width;
#pragma warning disable S1854
        double yyy = Height - (contentSize.Height - titlebarSize.Height - statusbarSize.Height);
#pragma warning restore S1854
        Height = (_scalingContentSize.Height * ZoomValue) + yyy;
        Width = (_scalingContentSize.Width * ZoomValue) + xxx;
      }

      // The wheel event is always marked handled, whether or not the window was resized.
      e.Handled = true;
    }

    /// <summary>
    /// The flag is cleared before the hook runs, so an override of EndMessageBoxOverlay already
    /// sees IsMessageBoxOpen as false.
    /// </summary>
    private void MessageBox_OnMessageBoxClosed(object sender, MessageBoxEventArgs args)
    {
      IsMessageBoxOpen = false;
      EndMessageBoxOverlay();
    }

    /// <summary>
    /// The flag is set before the hook runs, so StartMessageBoxOverlay overrides see
    /// IsMessageBoxOpen as true.
    /// </summary>
    private void MessageBox_OnMessageBoxOpened(object sender, MessageBoxEventArgs args)
    {
      IsMessageBoxOpen = true;
      StartMessageBoxOverlay();
    }

    /// <summary>
    /// Empty in this class; derived windows override these two hooks to react when the message box
    /// layer opens or closes.
    /// </summary>
    protected virtual void StartMessageBoxOverlay()
    {

    }

    protected virtual void EndMessageBoxOverlay()
    {

    }
  }
}
