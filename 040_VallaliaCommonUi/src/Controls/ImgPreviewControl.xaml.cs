/*
 * Shows an image in a WPF preview control whose behaviour lives in an ImagePreviewController that
 * the constructor creates and sets as DataContext. Dependency property changes are pushed into
 * that controller, and controller events flow back: OCR visibility, full-page mode and selected
 * text. Mouse wheel, button and move events on the canvas become controller calls for zoom,
 * scroll, press and drag, and the cursor is chosen from the controller's MoveMode. Every property
 * callback and mouse handler returns early when DataContext is not an ImagePreviewController.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui.Models;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Vallalia.Common.Ui.Controls
{
  public sealed partial class ImgPreviewControl
  {
    /// <summary>
    /// Changing this path loads the picture into the controller through OnImageFileChanged.
    /// </summary>
    public static readonly DependencyProperty ImageFileProperty =
      DependencyProperty.Register("ImageFile", typeof(string), typeof(ImgPreviewControl),
        new PropertyMetadata(null, OnImageFileChanged));

    /// <summary>
    /// Calls LoadPic first and only then reads IsMultiImage, so ShowInnerPreview is computed from
    /// the controller's state after loading.
    /// </summary>
    private static void OnImageFileChanged(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      var self = dependencyObject as ImgPreviewControl;
      if ( !(self?.DataContext is ImagePreviewController viewController) ) return;
      viewController.LoadPic(self.ImageFile);
      // The inner preview is hidden only when the image is multi-image and the multi-image preview
      // is wanted: IsMultiImage true with ShowMultiImagePreview true gives false, and every other
      // combination gives true.
      viewController.ShowInnerPreview = !viewController.IsMultiImage || !self.ShowMultiImagePreview;
    }

    /// <summary>
    /// Defaults to true; OnPreviewChanged recomputes ShowInnerPreview with the same formula as
    /// OnImageFileChanged.
    /// </summary>
    public static readonly DependencyProperty ShowMultiImagePreviewProperty = DependencyProperty.Register(nameof(ShowMultiImagePreview),
      typeof(bool),
      typeof(ImgPreviewControl),
      new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPreviewChanged));

    public static readonly DependencyProperty UseDefaultSettingsProperty = DependencyProperty.Register(nameof(UseDefaultSettings),
      typeof(bool),
      typeof(ImgPreviewControl),
      new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnUseDefaultSettings));

    /// <summary>
    /// True runs the controller's ViewFullCommand and false runs ViewPageWidthCommand. The
    /// constructor's IsViewFullPageChanged handler also writes this property from the controller
    /// side.
    /// </summary>
    public static readonly DependencyProperty UseFullPageViewProperty = DependencyProperty.Register(nameof(UseFullPageView),
      typeof(bool),
      typeof(ImgPreviewControl),
      new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnUseFullPageView));

    public static readonly DependencyProperty ShowSuperSelectionProperty = DependencyProperty.Register(nameof(ShowSuperSelection),
      typeof(bool),
      typeof(ImgPreviewControl),
      new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnShowSuperSelectionChanged));

    /// <summary>
    /// Typed as Visibility, not bool, and synchronised both ways. Control changes go to the
    /// controller in OnOcrEnabledChanged, and controller changes come back in
    /// viewController_PropertyChanged. The equality check there stops the round trip from setting
    /// the value again.
    /// </summary>
    public static readonly DependencyProperty EnableOcrProperty = DependencyProperty.Register(nameof(EnableOcr),
      typeof(Visibility),
      typeof(ImgPreviewControl),
      new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnOcrEnabledChanged));

    public string ImageFile
    {
      get => (string) GetValue(ImageFileProperty);
      set => SetValue(ImageFileProperty, value);
    }

    public bool ShowMultiImagePreview
    {
      get => (bool) GetValue(ShowMultiImagePreviewProperty);
      set => SetValue(ShowMultiImagePreviewProperty, value);
    }

    public bool UseDefaultSettings
    {
      get => (bool) GetValue(UseDefaultSettingsProperty);
      set => SetValue(UseDefaultSettingsProperty, value);
    }

    public bool UseFullPageView
    {
      get => (bool) GetValue(UseFullPageViewProperty);
      set => SetValue(UseFullPageViewProperty, value);
    }

    public bool ShowSuperSelection
    {
      get => (bool) GetValue(ShowSuperSelectionProperty);
      set => SetValue(ShowSuperSelectionProperty, value);
    }

    public Visibility EnableOcr
    {
      get => (Visibility) GetValue(EnableOcrProperty);
      set => SetValue(EnableOcrProperty, value);
    }

    /// <summary>
    /// DataContext is assigned last, after all handlers are attached to the controller.
    /// </summary>
    public ImgPreviewControl()
    {
      InitializeComponent();
      var viewController = new ImagePreviewController();
      viewController.TextSelectedEvent += viewController_TextSelectedEvent;
      viewController.PropertyChanged += viewController_PropertyChanged;
      // Copies the page's mode into UseFullPageView only when both flags are known, they differ
      // from each other, and IsViewFullPage differs from the current property value. For example,
      // IsViewFullPage false, IsViewPageWidth true and UseFullPageView true set the property to
      // false. OnUseFullPageView then runs ViewPageWidthCommand if it can execute.
      viewController.IsViewFullPageChanged += (sender, args) =>
      {
        var pageFullView = viewController?.CurrentSeite?.IsViewFullPage;
        var pageWidthView = viewController?.CurrentSeite?.IsViewPageWidth;
        if ( pageFullView.HasValue && pageWidthView.HasValue && pageFullView.Value != UseFullPageView && pageFullView.Value != pageWidthView.Value ) UseFullPageView = pageFullView.Value;
      };
      DataContext = viewController;
    }

    /// <summary>
    /// Only the "EnableOcr" property name is mirrored; every other controller change is ignored
    /// here.
    /// </summary>
    private void viewController_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var viewController = sender as ImagePreviewController;
      if ( viewController == null ) return;
      // ReSharper disable once StringLiteralTypo
      if ( e.PropertyName == "EnableOcr" ) EnableOcr = viewController.EnableOcr;
    }

    /// <summary>
    /// Re-raised from the controller's event with this control as sender.
    /// </summary>
    public event TextSelectedEventHandler TextSelectedEvent;

    private void viewController_TextSelectedEvent(object sender, TextSelectedEventArgs args)
    {
      TextSelectedEvent?.Invoke(this, args);
    }

    /// <summary>
    /// Ctrl with the wheel scrolls and the plain wheel zooms, both at the pointer's canvas
    /// position. With integer division, a delta of 120 gives 20 for scrolling and 10 for zooming.
    /// </summary>
    private void Canvas_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      var canvas = sender as Canvas;
      if ( canvas == null ) return;
      if ( Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) )
      {
        viewController.Scroll(e.Delta / 6, e.GetPosition(canvas));
      }
      else
      {
        viewController.Zoom(e.Delta / 12, e.GetPosition(canvas));
      }
    }

    /// <summary>
    /// Keeps the controller's ViewSize equal to the canvas size.
    /// </summary>
    private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if ( DataContext is ImagePreviewController viewController ) viewController.ViewSize = e.NewSize;
    }

    /// <summary>
    /// Sets Mouse.OverrideCursor, which applies application-wide rather than only to this control.
    /// In Pan mode, pressed shows the drag hand, inside shows the hand and outside shows the arrow.
    /// Select uses the pen and SuperSelect uses Cursors.Hand whenever pressed or inside. Any other
    /// mode leaves the cursor unchanged.
    /// </summary>
    private void SetCursor(ImagePreviewController viewController, bool inside)
    {
      switch ( viewController.MoveMode )
      {
      case ImagePreviewController.MoveModes.Pan:
        Mouse.OverrideCursor = _mouseDown ? DragCursor : inside ? HandCursor : Cursors.Arrow;
        break;
      case ImagePreviewController.MoveModes.Select:
        Mouse.OverrideCursor = _mouseDown ? PenCursor : inside ? PenCursor : Cursors.Arrow;
        break;
      case ImagePreviewController.MoveModes.SuperSelect:
        Mouse.OverrideCursor = _mouseDown ? Cursors.Hand : inside ? Cursors.Hand : Cursors.Arrow;
        break;
      }
    }

    private void Canvas_PreviewMouseMove(object sender, MouseEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      var canvas = sender as Canvas;
      if ( canvas == null ) return;
      // _mouseDown lets the controller tell a drag from a hover.
      viewController.MouseMoved(e.GetPosition(canvas), _mouseDown);
    }

    /// <summary>
    /// True only between a button press whose Mouse.Capture succeeded and the matching release.
    /// </summary>
    private bool _mouseDown;

    private void Canvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      var canvas = sender as Canvas;
      if ( canvas == null ) return;
      // Captures on the Canvas element rather than the sender, so moves outside it keep arriving.
      // If capture fails, the press is reported as not down.
      _mouseDown = Mouse.Capture(Canvas);
      // ClickCount 2 marks a double click, and the last argument false means the left button.
      viewController.MousePressed(e.GetPosition(canvas), _mouseDown, e.ClickCount == 2, false);
      SetCursor(viewController, true);
    }

    private void Canvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      var canvas = sender as Canvas;
      if ( canvas == null ) return;
      // Cleared before capture is released and before the controller is told, so the controller
      // sees the button as up.
      _mouseDown = false;
      Canvas.ReleaseMouseCapture();
      viewController.MousePressed(e.GetPosition(canvas), _mouseDown, e.ClickCount == 2, false);
      SetCursor(viewController, true);
    }

    private void Canvas_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      var canvas = sender as Canvas;
      if ( canvas == null ) return;
      _mouseDown = Mouse.Capture(Canvas);
      // Same as the left-button press, but the last argument true marks the right button.
      viewController.MousePressed(e.GetPosition(canvas), _mouseDown, e.ClickCount == 2, true);
      SetCursor(viewController, true);
    }

    private void Canvas_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      var canvas = sender as Canvas;
      if ( canvas == null ) return;
      _mouseDown = false;
      Canvas.ReleaseMouseCapture();
      viewController.MousePressed(e.GetPosition(canvas), _mouseDown, e.ClickCount == 2, true);
      SetCursor(viewController, true);
    }

    private void ImageMouseEnter(object sender, MouseEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      SetCursor(viewController, true);
    }

    private void ImageMouseLeave(object sender, MouseEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      SetCursor(viewController, false);
    }

    /// <summary>
    /// Builds a pack URI from the executing assembly's file name, pointing at
    /// Resources/&lt;name&gt;.cur in that assembly. A null resource stream falls back to the arrow
    /// cursor.
    /// </summary>
    private Cursor LoadCursor(string name)
    {
      var assName = Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location);
      // ReSharper disable once AssignNullToNotNullAttribute
      var info = Application.GetResourceStream(new Uri("pack://application:,,,/" + assName + ";component/Resources/" + name + ".cur", UriKind.Absolute));
      if ( info == null ) return Cursors.Arrow;
      return new Cursor(info.Stream);
    }

    private Cursor _handCursor;
    /// <summary>
    /// Each cursor is loaded on first use and then cached in its field.
    /// </summary>
    private Cursor HandCursor => _handCursor ?? (_handCursor = LoadCursor("cursor_hand"));

    private Cursor _dragCursor;
    private Cursor DragCursor => _dragCursor ?? (_dragCursor = LoadCursor("cursor_drag_hand"));

    private Cursor _penCursor;
    private Cursor PenCursor => _penCursor ?? (_penCursor = LoadCursor("aero_pen"));

    private void ImageListItemOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      var image = sender as Image;
      if ( image == null ) return;
      // Passes the Seite bound to the clicked thumbnail, or null when its DataContext is not a
      // Seite.
      viewController.SetCurrentImage(image.DataContext as Seite);
    }

    private void FrameDef_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var viewController = DataContext as ImagePreviewController;
      if ( viewController == null ) return;
      var frame = sender as Frame;
      var autoFrameDef = frame?.DataContext as AutoFrameDef;
      if ( autoFrameDef == null ) return;
      // Hands the frame's AutoFrameDef to the controller; a frame without one is ignored.
      viewController.FireSuperSelectEvent(autoFrameDef);
    }

    private static void OnUseDefaultSettings(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var self = d as ImgPreviewControl;
      if ( !(self?.DataContext is ImagePreviewController viewController) ) return;
      // Writes only when the value differs, so the controller is not set redundantly.
      if ( !viewController.UseDefaultSettings.Equals(self.UseDefaultSettings) ) viewController.UseDefaultSettings = self.UseDefaultSettings;
    }

    private static void OnUseFullPageView(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var self = d as ImgPreviewControl;
      if ( !(self?.DataContext is ImagePreviewController viewController) ) return;
      // If the matching command cannot execute, nothing happens and the property keeps its new
      // value.
      if ( self.UseFullPageView && viewController.ViewFullCommand.CanExecute(null) ) viewController.ViewFullCommand.Execute(null);
      else if ( !self.UseFullPageView && viewController.ViewPageWidthCommand.CanExecute(null) ) viewController.ViewPageWidthCommand.Execute(null);
    }

    private static void OnPreviewChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      var self = dependencyObject as ImgPreviewControl;
      if (!(self?.DataContext is ImagePreviewController viewController)) return;
      viewController.ShowInnerPreview = !viewController.IsMultiImage || !self.ShowMultiImagePreview;
    }

    private static void OnShowSuperSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var self = d as ImgPreviewControl;
      if ( !(self?.DataContext is ImagePreviewController viewController) ) return;
      if ( !viewController.ShowSuperSelection.Equals(self.ShowSuperSelection) ) viewController.ShowSuperSelection = self.ShowSuperSelection;
    }

    private static void OnOcrEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var self = d as ImgPreviewControl;
      if ( !(self?.DataContext is ImagePreviewController viewController) ) return;
      if ( !viewController.EnableOcr.Equals(self.EnableOcr) ) viewController.EnableOcr = self.EnableOcr;
    }
  }
}
