/*
 * Hosts WPF views inside a Windows Forms control. On Load it places an ElementHost in the designer
 * panel Berty, builds KamControl, OptionsControl and a busy overlay, stacks them in one Grid and
 * binds them to the current IApplicationModel. The ApplicationModel setter may run before or after
 * Load; before Load it only stores the model. The model's KamEvent is relayed as this control's
 * KamEvent, and Closing lets the model save its settings and decide whether closing goes ahead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Converters;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Controls;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using BooleanToInvisibilityConverter = Vallalia.Core.Wpf.Converters.BooleanToInvisibilityConverter;
using OptionsControl = Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Controls.OptionsControl;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib {
public sealed partial class FormsControl : System.Windows.Forms.UserControl {
  private ElementHost _elementHost;
  private KamControl _kamControl;
  private OptionsControl _optionsControl;
  private IApplicationModel _applicationModel;
  private AdornedControl _adornedControl;
  private LoadingWait _loadingWait;
  private CircularProgressControl _circularProgressControl;
  private Border _percBorder;

  [PublicAPI]
  public event EventHandler<KamEventArgs> KamEvent;

  public FormsControl() {
    InitializeComponent();
    DetailsCommand = new DelegateCommand(o => {}, null);
  }

  private void FormsControl_Load(object sender, EventArgs e) {
    Factory.Start(true);

    _elementHost = new ElementHost {
        Dock = System.Windows.Forms.DockStyle.Fill};
    Berty.Controls.Add(_elementHost);

    _kamControl = new KamControl();
    _kamControl.InitializeComponent();
    _kamControl.PreviewKeyDown += OnKamControlPreviewKeyDown;

    _optionsControl = new OptionsControl();
    _optionsControl.InitializeComponent();

    _loadingWait = new LoadingWait();
    _circularProgressControl = new CircularProgressControl {
        VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center, Radius = 60, StrokeThickness = 12, SegmentColor = new SolidColorBrush(Colors.Blue) {
            Opacity = 0.5}};

    _percBorder = new Border {
        Background = new SolidColorBrush(Colors.Black) {
            Opacity = 0.1
        },
        Child = _circularProgressControl
    };

    // The loading animation and the percentage ring share one Grid cell; the IsBusyInfinite
    // bindings in UpdateDataContext decide which of them shows.
    var g = new Grid();
    g.Children.Add(_loadingWait);
    g.Children.Add(_percBorder);
    _adornedControl = new AdornedControl { AdornerContent = g };

    // Applies a model that was assigned before Load, when the setter could not yet reach the WPF
    // controls.
    UpdateDataContext(ApplicationModel);

    _kamControl.SetBinding(KamControl.HistoricViewProperty, "OptionsModel.ControlsVertauschen");
    // With no rows or columns all three children share one cell, and later ones are drawn on top,
    // so the busy overlay covers the others.
    var root = new Grid {
      Children = {
      _kamControl, 
      _optionsControl,
      _adornedControl}
    };
    _elementHost.Child = root;
  }

  private static void OnKamControlPreviewKeyDown(object sender, KeyEventArgs e) {
    // The key counts as handled only when the data context is an IDigestKeyboard and DigestCommand
    // returns true; in every other case it is left to normal routing.
    if (((sender as KamControl)?.DataContext as IDigestKeyboard)?.DigestCommand(e) == true) {
      e.Handled = true;
    }
  }

  [PublicAPI]
  public IApplicationModel ApplicationModel {
    get { return _applicationModel; }
    set {
      // Detaching from the old model first stops it from still raising KamEvent through this
      // control after it has been replaced.
      if (_applicationModel != null) {
        _applicationModel.KamEvent -= _applicationModel_KamEvent;
      }
      _applicationModel = value;
      if (_kamControl == null) return;
      UpdateDataContext(value);
    }
  }

  [PublicAPI]
  public bool InformControl(InformStatusse status, BuchungBilanz buchung) {
    // With no model, nothing is informed and the result is false.
    return _applicationModel?.Inform(status, buchung) ?? false;
  }

  private void UpdateDataContext(IApplicationModel applicationModel) {
      _kamControl.DataContext = applicationModel;
      _optionsControl.DataContext = applicationModel?.OptionsModel;
      if (_optionsControl.DataContext != null) {
        _optionsControl.SetBinding(UIElement.VisibilityProperty, new Binding("IsVisible") { Converter = new BooleanToVisibilityConverter() });
      }

      // Gives the model the dispatcher of the hosted WPF controls.
      if (_applicationModel != null && _applicationModel.Dispatcher != _kamControl.Dispatcher) {
        _applicationModel.Dispatcher = _kamControl.Dispatcher;
      }

      // Subscribes the stored field, which the setter assigns before calling this, so each
      // subscription matches the unsubscription in the setter.
      if (_applicationModel != null) {
        _applicationModel.KamEvent += _applicationModel_KamEvent;
      }

      _adornedControl.DataContext = applicationModel;
      _loadingWait.DataContext = applicationModel;
      _circularProgressControl.DataContext = applicationModel;
      _percBorder.DataContext = applicationModel;

      // IsBusy shows the whole overlay. Inside it, LoadingWait follows IsBusyInfinite directly,
      // while the percentage border uses BooleanToInvisibilityConverter on the same flag. These
      // bindings are set again on every call.
      _adornedControl.SetBinding(AdornedControl.IsAdornerVisibleProperty, new Binding("IsBusy"));
      _loadingWait.SetBinding(UIElement.VisibilityProperty, new Binding("IsBusyInfinite") { Converter = new BooleanToVisibilityConverter() });
      _circularProgressControl.SetBinding(CircularProgressControl.PercentageProperty, new Binding("BusyPercentage"));
      _percBorder.SetBinding(UIElement.VisibilityProperty, new Binding("IsBusyInfinite") { Converter = new BooleanToInvisibilityConverter() });
  }

  private void _applicationModel_KamEvent(object sender, KamEventArgs e) {
    KamEvent?.Invoke(this, e);
  }

  [PublicAPI]
  public ICommand DetailsCommand { get; }

  [PublicAPI]
  public bool Closing() {
    // With no model, closing is allowed. Otherwise the settings are saved before CanClose is
    // asked, so they are saved even when closing is refused.
    if (ApplicationModel == null) return true;
    ApplicationModel.SaveSettings();
    return ApplicationModel.CanClose();
  }

  [PublicAPI]
  public Dispatcher Dispatcher => _kamControl?.Dispatcher;
}
}
