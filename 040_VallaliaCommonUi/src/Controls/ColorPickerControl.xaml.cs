/*
 * Implements a WPF color picker that keeps one color in sync across several forms: a NamedColor
 * selection, a Color value, ARGB byte channels, hue/saturation/brightness channels, and hex text
 * fields for each channel. Every change callback ends in SetRgbColorValues or SetHslColorValues,
 * which rewrite all forms at once while the _ignoreEvent counter makes the callbacks triggered by
 * those writes return early. Mouse wheel, text-input and text-changed handlers step or filter the
 * editable channels. A pipette mode captures the mouse, previews the screen pixel under the cursor
 * as it moves, and commits that pixel to Value on left-button release or cancels on Escape. Clicks
 * on Border elements are reported through ColorEvent.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Common.Ui.Colors;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    ///     Interaction logic for ColorPickerControl.xaml
    /// </summary>
    public sealed partial class ColorPickerControl : UserControl
    {
        /// <summary>
        /// SelectedColor binds two-way by default; a change not made by the control itself pushes
        /// the named color's Color into every channel, and a null selection is shown as
        /// Transparent.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor",
            typeof(NamedColor),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                SelectedColorChanged));

        /// <summary>
        /// The four ARGB channel properties share ArgbValueChanged, so moving any one of them
        /// rebuilds the whole color from all four; they default to 255.
        /// </summary>
        public static readonly DependencyProperty AValueProperty = DependencyProperty.Register(
            "AValue",
            typeof(double),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(
                255.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ArgbValueChanged));

        public static readonly DependencyProperty RValueProperty = DependencyProperty.Register(
            "RValue",
            typeof(double),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(
                255.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ArgbValueChanged));

        public static readonly DependencyProperty GValueProperty = DependencyProperty.Register(
            "GValue",
            typeof(double),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(
                255.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ArgbValueChanged));

        public static readonly DependencyProperty BValueProperty = DependencyProperty.Register(
            "BValue",
            typeof(double),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(
                255.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ArgbValueChanged));

        /// <summary>
        /// Value is the central color: its callback matches it against ColorPool and refreshes
        /// every derived property. The getter is private, so outside code can set or bind it but
        /// not read it through the CLR property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(Color),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(
                System.Windows.Media.Colors.Transparent,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ValueChanged));

        /// <summary>
        /// Hex text mirrors of the ARGB channels, written as unpadded lowercase hex by the refresh
        /// methods and parsed back by HexInputKindaChanged; plain PropertyMetadata means they bind
        /// one-way by default.
        /// </summary>
        public static readonly DependencyProperty AValueXProperty = DependencyProperty.Register(
            "AValueX",
            typeof(string),
            typeof(ColorPickerControl),
            new PropertyMetadata(
                "00",
                HexInputKindaChanged));

        public static readonly DependencyProperty RValueXProperty = DependencyProperty.Register(
            "RValueX",
            typeof(string),
            typeof(ColorPickerControl),
            new PropertyMetadata(
                "00",
                HexInputKindaChanged));

        public static readonly DependencyProperty GValueXProperty = DependencyProperty.Register(
            "GValueX",
            typeof(string),
            typeof(ColorPickerControl),
            new PropertyMetadata(
                "00",
                HexInputKindaChanged));

        public static readonly DependencyProperty BValueXProperty = DependencyProperty.Register(
            "BValueX",
            typeof(string),
            typeof(ColorPickerControl),
            new PropertyMetadata(
                "00",
                HexInputKindaChanged));

        /// <summary>
        /// Hex text mirrors of the HSB channels, parsed by HeyInputKindaChanged and accepted only
        /// within 0..240.
        /// </summary>
        public static readonly DependencyProperty HValueXProperty = DependencyProperty.Register(
            "HValueX",
            typeof(string),
            typeof(ColorPickerControl),
            new PropertyMetadata(
                "00",
                HeyInputKindaChanged));

        public static readonly DependencyProperty SValueXProperty = DependencyProperty.Register(
            "SValueX",
            typeof(string),
            typeof(ColorPickerControl),
            new PropertyMetadata(
                "00",
                HeyInputKindaChanged));

        public static readonly DependencyProperty LValueXProperty = DependencyProperty.Register(
            "LValueX",
            typeof(string),
            typeof(ColorPickerControl),
            new PropertyMetadata(
                "00",
                HeyInputKindaChanged));

        /// <summary>
        /// The HSB channels are combined with AValue by HslValueChanged through HsbColor.FromAhsb;
        /// the wheel handler clamps them to 0..240.
        /// </summary>
        public static readonly DependencyProperty HValueProperty = DependencyProperty.Register(
            "HValue",
            typeof(double),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(
                1.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                HslValueChanged));

        public static readonly DependencyProperty SValueProperty = DependencyProperty.Register(
            "SValue",
            typeof(double),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(
                1.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                HslValueChanged));

        public static readonly DependencyProperty LValueProperty = DependencyProperty.Register(
            "LValue",
            typeof(double),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(
                1.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                HslValueChanged));

        /// <summary>
        /// HueFull holds the current hue at saturation 1.0, third component 0.5 and full alpha; it
        /// is recomputed on every refresh and has no callback of its own.
        /// </summary>
        public static readonly DependencyProperty HueFullProperty = DependencyProperty.Register(
            "HueFull",
            typeof(Color),
            typeof(ColorPickerControl),
            new PropertyMetadata(default(Color)));

        public static readonly DependencyProperty IsHslProperty = DependencyProperty.Register(
            "IsHsl",
            typeof(bool),
            typeof(ColorPickerControl));

        /// <summary>
        /// PipetteChanged runs only when IsPipette actually changes, so the pipette handlers are
        /// attached once per switch to true and detached on the switch back.
        /// </summary>
        public static readonly DependencyProperty IsPipetteProperty = DependencyProperty.Register(
            "IsPipette",
            typeof(bool),
            typeof(ColorPickerControl),
            new FrameworkPropertyMetadata(
            false,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            PipetteChanged));

        /// <summary>
        /// ValueBrush is replaced by a new brush on every refresh, while PickerValueBrush follows
        /// the screen pixel under the cursor during pipette mode.
        /// </summary>
        public static readonly DependencyProperty ValueBrushProperty = DependencyProperty.Register(
            "ValueBrush",
            typeof(Brush),
            typeof(ColorPickerControl),
            new PropertyMetadata(null));
        public static readonly DependencyProperty PickerValueBrushProperty = DependencyProperty.Register(
            "PickerValueBrush",
            typeof(Brush),
            typeof(ColorPickerControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Guard counter: every change callback returns early while it is above zero, so the
        /// property writes made inside a refresh don't start further refreshes. Each guarded
        /// section increments before and decrements after its writes.
        /// </summary>
        private int _ignoreEvent;
        /// <summary>
        /// True only while pipette mode holds mouse capture; the button-up and Escape handlers
        /// ignore input while it is false.
        /// </summary>
        private bool _isPipetting;

        public ColorPickerControl()
        {
            InitializeComponent();
            // Assigning Value runs ValueChanged, which fills the channels, the hex text and the
            // pool match, provided the color differs from the default Transparent.
            Value = Main.VallaliaForegroundColor;
        }

        public NamedColor SelectedColor
        {
            get => (NamedColor) GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        public double AValue
        {
            get => (double) GetValue(AValueProperty);
            set => SetValue(AValueProperty, value);
        }

        public double RValue
        {
            get => (double) GetValue(RValueProperty);
            set => SetValue(RValueProperty, value);
        }

        public double GValue
        {
            get => (double) GetValue(GValueProperty);
            set => SetValue(GValueProperty, value);
        }

        public double BValue
        {
            get => (double) GetValue(BValueProperty);
            set => SetValue(BValueProperty, value);
        }

        public Color Value
        {
            private get => (Color) GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string AValueX
        {
            get => (string) GetValue(AValueXProperty);
            set => SetValue(AValueXProperty, value);
        }

        public string RValueX
        {
            get => (string) GetValue(RValueXProperty);
            set => SetValue(RValueXProperty, value);
        }

        public string GValueX
        {
            get => (string) GetValue(GValueXProperty);
            set => SetValue(GValueXProperty, value);
        }

        public string BValueX
        {
            get => (string) GetValue(BValueXProperty);
            set => SetValue(BValueXProperty, value);
        }

        public string HValueX
        {
            get => (string) GetValue(HValueXProperty);
            set => SetValue(HValueXProperty, value);
        }

        public string SValueX
        {
            get => (string) GetValue(SValueXProperty);
            set => SetValue(SValueXProperty, value);
        }

        public string LValueX
        {
            get => (string) GetValue(LValueXProperty);
            set => SetValue(LValueXProperty, value);
        }

        public double HValue
        {
            get => (double) GetValue(HValueProperty);
            set => SetValue(HValueProperty, value);
        }

        public double SValue
        {
            get => (double) GetValue(SValueProperty);
            set => SetValue(SValueProperty, value);
        }

        public double LValue
        {
            get => (double) GetValue(LValueProperty);
            set => SetValue(LValueProperty, value);
        }

        public Color HueFull
        {
            get => (Color) GetValue(HueFullProperty);
            set => SetValue(HueFullProperty, value);
        }

        public bool IsHsl
        {
            get => (bool) GetValue(IsHslProperty);
            set => SetValue(IsHslProperty, value);
        }

        private static void SelectedColorChanged(DependencyObject o,
            DependencyPropertyChangedEventArgs e)
        {
            var control = o as ColorPickerControl;

            // Writes the control makes itself arrive here while _ignoreEvent is raised and are
            // ignored, so a SelectedColor chosen by the pool match in ValueChanged is not pushed
            // back.
            if (control == null || control._ignoreEvent > 0)
                return;

            control._ignoreEvent++;
            control.SetRgbColorValues(control.SelectedColor?.Color ?? System.Windows.Media.Colors.Transparent);
            control._ignoreEvent--;
        }

        /// <summary>
        /// Rewrites every form from one Color; Value is set first because each later line reads it.
        /// Byte.ToString("x") gives lowercase hex without leading zeros, e.g. 10 becomes "a" and
        /// 255 becomes "ff". Callers raise _ignoreEvent around this so the writes don't re-enter
        /// the change callbacks.
        /// </summary>
        private void SetRgbColorValues(Color color)
        {
            Value = color;
            ValueBrush = new SolidColorBrush(Value);
            AValue = Value.A;
            RValue = Value.R;
            GValue = Value.G;
            BValue = Value.B;

            AValueX = Value.A.ToString("x");
            RValueX = Value.R.ToString("x");
            GValueX = Value.G.ToString("x");
            BValueX = Value.B.ToString("x");
            // The HSB values come from HsbColor's explicit conversion; its H, S and B members fill
            // the hex fields, while Hue, Saturation and Brightness fill the numeric channels.
            var hslColor = (HsbColor) color;
            HValueX = hslColor.H.ToString("x");
            SValueX = hslColor.S.ToString("x");
            LValueX = hslColor.B.ToString("x");

            HValue = hslColor.Hue;
            SValue = hslColor.Saturation;
            LValue = hslColor.Brightness;
            HueFull = (Color) HsbColor.FromAhsb(255, hslColor.Hue, 1.0, 0.5);
        }

        /// <summary>
        /// Same refresh as SetRgbColorValues but starting from an HsbColor, so the HSB channels
        /// keep the values that were entered instead of values derived back from the converted
        /// Color.
        /// </summary>
        private void SetHslColorValues(HsbColor color)
        {
            Value = (Color) color;
            ValueBrush = new SolidColorBrush(Value);
            AValue = Value.A;
            RValue = Value.R;
            GValue = Value.G;
            BValue = Value.B;

            AValueX = Value.A.ToString("x");
            RValueX = Value.R.ToString("x");
            GValueX = Value.G.ToString("x");
            BValueX = Value.B.ToString("x");
            HValueX = color.H.ToString("x");
            SValueX = color.S.ToString("x");
            LValueX = color.B.ToString("x");

            HValue = color.Hue;
            SValue = color.Saturation;
            LValue = color.Brightness;
            HueFull = (Color) HsbColor.FromAhsb(255, color.Hue, 1.0, 0.5);
        }


        private static void ArgbValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var control = o as ColorPickerControl;
            if (control == null
                || control._ignoreEvent > 0)
                return;

            // Without a SelectedColor, channel edits are dropped here: the channel property keeps
            // its new number but Value is not rebuilt.
            if (control.SelectedColor == null)
                return;

            // Convert.ToByte rounds half to even and throws OverflowException outside 0..255, e.g.
            // 127.5 becomes 128 while 256 throws; the wheel handler clamps to stay within range.
            var newColor = Color.FromArgb(
                Convert.ToByte(control.AValue),
                Convert.ToByte(control.RValue),
                Convert.ToByte(control.GValue),
                Convert.ToByte(control.BValue));
            // An unchanged color skips the refresh, e.g. when a fractional slider value rounds to
            // the same byte as before.
            if (control.Value == newColor)
                return;

            control._ignoreEvent++;
            control.SetRgbColorValues(newColor);
            control._ignoreEvent--;
        }

        private static void HslValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var control = o as ColorPickerControl;
            if (control == null
                || control._ignoreEvent > 0)
                return;

            if (control.SelectedColor == null)
                return;

            // HSB edits keep the current alpha taken from AValue.
            var newColor = HsbColor.FromAhsb(
                control.AValue,
                control.HValue,
                control.SValue,
                control.LValue);
            // The comparison is made after converting to Color, so an HSB change too small to
            // alter any byte leaves everything as it was.
            if (control.Value == (Color) newColor)
                return;

            control._ignoreEvent++;
            control.SetHslColorValues(newColor);
            control._ignoreEvent--;
        }


        private static void ValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var control = o as ColorPickerControl;
            if (control == null || control._ignoreEvent > 0)
                return;

            var newColor =
                Color.FromArgb(
                    control.Value.A,
                    control.Value.R,
                    control.Value.G,
                    control.Value.B);
            // Exact ARGB match against ColorPool; the first pool entry with that color wins, and a
            // color with no match leaves SelectedColor as it is rather than clearing it.
            var color =
                ColorPool.GetColors()
                    .FirstOrDefault(c =>
                        c.Color == newColor);
            if (color != null)
            {
                // SelectedColor is replaced only when none is set or the matched name differs, and
                // under the guard so SelectedColorChanged doesn't apply it back.
                if (control.SelectedColor == null || color.Name != control.SelectedColor.Name)
                {
                    control._ignoreEvent++;
                    control.SelectedColor =
                        new NamedColor(color.Name, color.Color);
                    control._ignoreEvent--;
                }
            }

            control._ignoreEvent++;
            // The refresh runs whether or not a pool color matched, so every channel and hex field
            // follows Value.
            control.SetRgbColorValues(control.Value);
            control._ignoreEvent--;
        }


        /// <summary>
        /// Re-reads all four hex fields whenever any one changes. Text that fails to parse, such as
        /// an empty field, or a value above ff leaves that channel as it is. Each accepted
        /// assignment can raise ArgbValueChanged, but writing an unchanged number raises nothing,
        /// so normally only the edited channel triggers a refresh.
        /// </summary>
        private static void HexInputKindaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = d as ColorPickerControl;

            if (picker == null || picker._ignoreEvent > 0)
                return;

            if (int.TryParse(picker.AValueX, NumberStyles.AllowHexSpecifier, null, out var a))
                if (a >= 0
                    && a <= 255)
                    picker.AValue = a;
            if (int.TryParse(picker.RValueX, NumberStyles.AllowHexSpecifier, null, out var r))
                if (r >= 0
                    && r <= 255)
                    picker.RValue = r;
            if (int.TryParse(picker.GValueX, NumberStyles.AllowHexSpecifier, null, out var g))
                if (g >= 0
                    && g <= 255)
                    picker.GValue = g;
            if (int.TryParse(picker.BValueX, NumberStyles.AllowHexSpecifier, null, out var b))
                if (b >= 0
                    && b <= 255)
                    picker.BValue = b;
        }

        /// <summary>
        /// Same parsing for the hue, saturation and brightness fields with an upper limit of 240,
        /// which is f0 in hex; accepted values reach HslValueChanged.
        /// </summary>
        private static void HeyInputKindaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = d as ColorPickerControl;

            if (picker == null || picker._ignoreEvent > 0)
                return;

            if (int.TryParse(picker.HValueX, NumberStyles.AllowHexSpecifier, null, out var h))
                if (h >= 0
                    && h <= 240)
                    picker.HValue = h;
            if (int.TryParse(picker.SValueX, NumberStyles.AllowHexSpecifier, null, out var s))
                if (s >= 0
                    && s <= 240)
                    picker.SValue = s;
            if (int.TryParse(picker.LValueX, NumberStyles.AllowHexSpecifier, null, out var l))
                if (l >= 0
                    && l <= 240)
                    picker.LValue = l;
        }

        /// <summary>
        /// The slider's Tag selects the channel. Each wheel event steps by exactly one whatever the
        /// size of Delta, clamped to 0..255 for ARGB and 0..240 for HSB, e.g. BValue at 255 with an
        /// upward notch stays 255. Unknown or missing tags do nothing.
        /// </summary>
        private void Wheeled(object sender, MouseWheelEventArgs e)
        {
            var slider = sender as Slider;
            var componentTag = slider?.Tag as string;

            if (string.IsNullOrEmpty(componentTag))
                return;

            switch (componentTag)
            {
                case "A":
                    AValue = Math.Max(0, Math.Min(255, AValue + (e.Delta > 0 ? 1 : -1)));
                    break;
                case "R":
                    RValue = Math.Max(0, Math.Min(255, RValue + (e.Delta > 0 ? 1 : -1)));
                    break;
                case "G":
                    GValue = Math.Max(0, Math.Min(255, GValue + (e.Delta > 0 ? 1 : -1)));
                    break;
                case "B":
                    BValue = Math.Max(0, Math.Min(255, BValue + (e.Delta > 0 ? 1 : -1)));
                    break;
                case "H":
                    HValue = Math.Max(0, Math.Min(240, HValue + (e.Delta > 0 ? 1 : -1)));
                    break;
                case "S":
                    SValue = Math.Max(0, Math.Min(240, SValue + (e.Delta > 0 ? 1 : -1)));
                    break;
                case "L":
                    LValue = Math.Max(0, Math.Min(240, LValue + (e.Delta > 0 ? 1 : -1)));
                    break;
            }
        }

        /// <summary>
        /// Marks typed text handled, so the TextBox drops it, unless its last character is a digit
        /// or its first character is a letter a to f in either case.
        /// </summary>
        private void XInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, e.Text.Length - 1))
                if (e.Text[0] < 'a' || e.Text[0] > 'f')
                    if (e.Text[0] < 'A' || e.Text[0] > 'F')
                        e.Handled = true;
        }

        /// <summary>
        /// Same character filter for the HSB hex fields; their 0..240 range is enforced by
        /// YTextChanged.
        /// </summary>
        private void YInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, e.Text.Length - 1))
                if (e.Text[0] < 'a' || e.Text[0] > 'f')
                    if (e.Text[0] < 'A' || e.Text[0] > 'F')
                        e.Handled = true;
        }

        /// <summary>
        /// Keeps the text if the whole field parses as hex within 0..255; otherwise it removes the
        /// characters inserted by the first recorded change, e.g. "ff" plus a typed "1" gives
        /// "ff1", which is 4081, so the "1" is removed. A deletion that empties the field has
        /// AddedLength zero, so the empty text stays. Assigning Text raises TextChanged again, but
        /// that change adds no characters.
        /// </summary>
        private void XTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender is TextBox textBox))
                return;

            if (int.TryParse(textBox.Text, NumberStyles.AllowHexSpecifier, null, out var val))
                if (val >= 0
                    && val <= 255)
                    return;

            var lastChange = e.Changes.ElementAt(0);
            var addedLength = lastChange.AddedLength;
            var offset = lastChange.Offset;
            textBox.Text = textBox.Text.Remove(offset, addedLength);
        }

        /// <summary>
        /// Same as XTextChanged with a limit of 240, e.g. typing "1" after "f" gives "f1", which is
        /// 241, so it is cut back to "f".
        /// </summary>
        private void YTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender is TextBox textBox))
                return;

            if (int.TryParse(textBox.Text, NumberStyles.AllowHexSpecifier, null, out var val))
                if (val >= 0
                    && val <= 240)
                    return;

            var lastChange = e.Changes.ElementAt(0);
            var addedLength = lastChange.AddedLength;
            var offset = lastChange.Offset;
            textBox.Text = textBox.Text.Remove(offset, addedLength);
        }

        public Brush ValueBrush
        {
            get => (Brush) GetValue(ValueBrushProperty);
            set => SetValue(ValueBrushProperty, value);
        }

        /// <summary>
        /// Raised by UIElement_OnMouseLeftButtonDown when a Border is clicked.
        /// </summary>
        public event ColorEventHandler ColorEvent;

        public bool IsPipette
        {
            get => (bool) GetValue(IsPipetteProperty);
            set => SetValue(IsPipetteProperty, value);
        }

        public Brush PickerValueBrush
        {
            get => (Brush) GetValue(PickerValueBrushProperty);
            set => SetValue(PickerValueBrushProperty, value);
        }

        private static void PipetteChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as ColorPickerControl;
            if (control == null) return;

            // Turning the toggle off detaches the handlers, releases capture and restores the
            // cursor; the button-up and Escape paths also set IsPipette to false.
            if (!control.IsPipette)
            {
                control._isPipetting = false;
                control.ReleaseMouseCapture();
                control.MouseLeftButtonUp -= control.OnMouseLeftButtonUp;
                control.PreviewMouseMove -= control.OnMouseMoving;
                control.PreviewKeyDown -= control.OnPreviewKeyDown;
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }
            // CaptureMouse routes mouse input to this control even when the cursor leaves the
            // window, so moves anywhere on screen update the preview and the button-up arrives
            // here; _isPipetting records whether capture succeeded.
            control.MouseLeftButtonUp += control.OnMouseLeftButtonUp;
            control.PreviewMouseMove += control.OnMouseMoving;
            control.PreviewKeyDown += control.OnPreviewKeyDown;
            control._isPipetting = control.CaptureMouse();
            Mouse.OverrideCursor = Cursors.Cross;
        }

        /// <summary>
        /// Escape cancels pipette mode without picking a color and marks the key handled; setting
        /// IsPipette to false also runs PipetteChanged's teardown.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape) return;
            if (!_isPipetting) return;
            e.Handled = true;
            IsPipette = false;
            ReleaseMouseCapture();
            MouseLeftButtonUp -= OnMouseLeftButtonUp;
            PreviewMouseMove -= OnMouseMoving;
            PreviewKeyDown -= OnPreviewKeyDown;
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Reads the live screen pixel through GetColorAt2 on every move for the preview brush;
        /// Value is not changed here.
        /// </summary>
        private void OnMouseMoving(object sender, MouseEventArgs e)
        {
            PickerValueBrush = new SolidColorBrush(GetColorAt2());
        }

        /// <summary>
        /// Release commits the pick: teardown first, then the pixel under the cursor is read with
        /// GetColorAt and assigned to Value, whose callback matches it against the pool and
        /// refreshes the channels. The owning window, if any, is then activated.
        /// </summary>
        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!_isPipetting) return;
            IsPipette = false;
            ReleaseMouseCapture();
            MouseLeftButtonUp -= OnMouseLeftButtonUp;
            PreviewMouseMove -= OnMouseMoving;
            PreviewKeyDown -= OnPreviewKeyDown;
            Mouse.OverrideCursor = Cursors.Arrow;

            Value = GetColorAt();

            var window = Window.GetWindow(this);
            window?.Activate();
        }

        /// <summary>
        /// Copies the 1x1 screen area at the cursor into a 32-bit ARGB bitmap and returns that
        /// pixel; the bitmap and the Graphics are both disposed by the using blocks.
        /// </summary>
        private static Color GetColorAt()
        {
            NativeMethods.GetCursorPos(out var pos);

            using (var screenPixel = new System.Drawing.Bitmap(1, 1,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var gdest = System.Drawing.Graphics.FromImage(screenPixel))
                {
                    gdest.CopyFromScreen(pos.X, pos.Y, 0, 0, new System.Drawing.Size(1, 1));
                }

                var pixel = screenPixel.GetPixel(0, 0);
                return Color.FromArgb(pixel.A, pixel.R, pixel.G, pixel.B);
            }
        }

        /// <summary>
        /// Reads the pixel directly from the desktop window's device context and releases the
        /// context before unpacking. Red is taken from the low byte, green from the next and blue
        /// from the third, e.g. 0x00336699 gives R 0x99, G 0x66, B 0x33; alpha is fixed at 255.
        /// </summary>
        private static Color GetColorAt2()
        {
            NativeMethods.GetCursorPos(out var pos);

            var hwnd = NativeMethods.GetDesktopWindow();
            var hdc = NativeMethods.GetWindowDC(hwnd);

            var pixel = NativeMethods.GetPixel(hdc, pos.X, pos.Y);
            NativeMethods.ReleaseDC(hwnd, hdc);

            return Color.FromArgb(255, (byte) (pixel & 0x000000FF), (byte) ((pixel & 0x0000FF00) >> 8),
                (byte) ((pixel & 0x00FF0000) >> 16));
        }

        /// <summary>
        /// Raises ColorEvent for a clicked Border, carrying the click count and its background
        /// color, or Transparent when the background is not a SolidColorBrush. Nothing happens
        /// without subscribers, and a subscriber that sets Cancel marks the mouse event handled.
        /// </summary>
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is Border border)
                || border.GetValue(BackgroundProperty) == DependencyProperty.UnsetValue
                || ColorEvent == null)
                return;

            var args = new ColorEventArgs(
                e.ClickCount,
                (border.GetValue(BackgroundProperty) as SolidColorBrush)?.Color ?? System.Windows.Media.Colors.Transparent);
            ColorEvent(this, args);
            e.Handled = args.Cancel;
        }
    }
}
