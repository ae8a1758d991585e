/*
 * Integer spinner control whose Value, Minimum and Maximum are two-way dependency properties kept
 * consistent by coercion. Value is clamped into the range from Minimum to Maximum, and Minimum and
 * Maximum are held at least one apart. Increase and decrease run through class-wide routed
 * commands bound to Up and Down, and also directly from the template's TextBox key handler.
 * OnApplyTemplate requires a TextBox part named TextBox and hooks key, text and paste filters onto
 * it so that only integer-like input reaches it. Every effective Value change raises the bubbling
 * ValueChanged routed event with the old and new values.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Controls
{
    public sealed class SpinnerControl : Control
    {
        /// <summary>
        /// Set in OnApplyTemplate and null until the template is applied; OnGotKeyboardFocus
        /// compares against it to choose the focus direction.
        /// </summary>
        private TextBox _textBox;
        /// <summary>
        /// Bubbling routed event raised by OnValueChanged; the public ValueChanged accessors add
        /// and remove handlers on it.
        /// </summary>
        private static readonly RoutedEvent ValueChangedEvent;

        /// <summary>
        /// Registers every property and command once per type, so the metadata exists before any
        /// instance is created.
        /// </summary>
        static SpinnerControl()
        {
            ValueChangedEvent = EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<int>), typeof(SpinnerControl));

            // CoerceValue runs on every set, so the value passed to OnValueChanged is already
            // clamped.
            ValueProperty = DependencyProperty.Register(nameof(Value), typeof(int), typeof(SpinnerControl),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

            // Minimum defaults to int.MinValue and Maximum to int.MaxValue, so an unconfigured
            // spinner accepts any int.
            MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(int), typeof(SpinnerControl), new FrameworkPropertyMetadata(int.MinValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnMinimumChanged, CoerceMinimum));
            MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(int), typeof(SpinnerControl), new FrameworkPropertyMetadata(int.MaxValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnMaximumChanged, CoerceMaximum));

            IncreaseCommand = new RoutedCommand(nameof(IncreaseCommand), typeof(SpinnerControl));
            DecreaseCommand = new RoutedCommand(nameof(DecreaseCommand), typeof(SpinnerControl));
            // Class command bindings send both commands to static handlers, which cast the sender
            // back to the control instance.
            CommandManager.RegisterClassCommandBinding(typeof(SpinnerControl), new CommandBinding(IncreaseCommand, OnIncreaseCommand));
            CommandManager.RegisterClassCommandBinding(typeof(SpinnerControl), new CommandBinding(DecreaseCommand, OnDecreaseCommand));

            // Up and Down on the control itself run the commands; inside the TextBox the same keys
            // are handled directly in TextBox_PreviewKeyDown.
            CommandManager.RegisterClassInputBinding(typeof(SpinnerControl), new InputBinding(IncreaseCommand, new KeyGesture(Key.Up)));
            CommandManager.RegisterClassInputBinding(typeof(SpinnerControl), new InputBinding(DecreaseCommand, new KeyGesture(Key.Down)));

            // Makes the default style lookup use this type, so a theme style supplies the template
            // that OnApplyTemplate expects.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SpinnerControl), new FrameworkPropertyMetadata(typeof(SpinnerControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Any template without a TextBox named TextBox throws here, so a restyled template
            // must keep this part.
            _textBox = GetTemplateChild("TextBox") as TextBox;
            if (_textBox == null)
                throw new VallaliaUiException("SpinnerControl: Das Template für das Control muss zwingend ein von TextBox ableitendes Control mit dem Namen TextBox enthalten");

            _textBox.PreviewTextInput += TextBoxOnPreviewTextInput;
            _textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            DataObject.AddPastingHandler(_textBox, TextBoxPasting);
        }

        /// <summary>
        /// When the outer control itself gets focus, it passes focus on: forward normally, backward
        /// when focus came from its own TextBox, so the outer control is skipped as a tab stop in
        /// both directions.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (!ReferenceEquals(e.NewFocus, this))
                return;

            MoveFocus(ReferenceEquals(e.OldFocus, _textBox) ? new TraversalRequest(FocusNavigationDirection.Previous) : new TraversalRequest(FocusNavigationDirection.Next));
        }

        /// <summary>
        /// Returning without setting Handled lets the key reach the TextBox, and setting Handled
        /// drops it. Editing and navigation keys pass unchanged, while Up and Down step the value
        /// and are consumed so the caret does not move.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Back:
                case Key.Tab:
                case Key.Home:
                case Key.End:
                case Key.Left:
                case Key.Right:
                case Key.Delete:
                case Key.Return:
                    return;

                case Key.Up:
                    OnIncrease();
                    e.Handled = true;
                    return;

                case Key.Down:
                    OnDecrease();
                    e.Handled = true;
                    return;
            }

            // Top-row and numpad digits, the minus keys and the paste shortcut Ctrl+V pass
            // through. Every other key not listed above is swallowed.
            if (e.Key >= Key.D0 && e.Key <= Key.D9)
                return;
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                return;
            if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
                return;
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 && e.Key == Key.V)
                return;
            e.Handled = true;
        }


        /// <summary>
        /// Non-text data is cancelled, and an empty string is let through. Any other text must
        /// parse as a whole int: "42" or "-7" passes, "4a" is cancelled. Only the pasted text is
        /// checked, not the result combined with the existing TextBox content.
        /// </summary>
        private static void TextBoxPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                var text = (string)e.DataObject.GetData(typeof(string));
                if (string.IsNullOrEmpty(text))
                    return;

                if (!int.TryParse(text, out _))
                    e.CancelCommand();
            }
            else
                e.CancelCommand();
        }


        /// <summary>
        /// Filters each text composition before the TextBox receives it; setting Handled drops that
        /// text.
        /// </summary>
        private void TextBoxOnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Text))
                return;

            // A minus sign is allowed when negative values are in range.
            if (e.Text == "-" && Minimum < 0)
                return;

            // Rejects any other keystroke text that is not an integer by itself.
            if (!int.TryParse(e.Text, out var value))
            {
                e.Handled = true;
                return;
            }

            // Each typed character is parsed alone, so this compares a single digit with the
            // bounds. With Minimum -5, digits up to 5 are rejected. With Maximum 3, digits above 3
            // are rejected.
            if      (Minimum < 0 && value <= Minimum) e.Handled = true;
            else if (Maximum > 0 && value > Maximum) e.Handled = true;
        }

        public event RoutedPropertyChangedEventHandler<int> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public static RoutedCommand IncreaseCommand { get; set; }

        /// <summary>
        /// Target of the class command binding; senders that are not a SpinnerControl are ignored.
        /// </summary>
        public static void OnIncreaseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var control = sender as SpinnerControl;
            control?.OnIncrease();
        }

        private void OnIncrease()
        {
            // Stepping stops at Maximum: with Maximum 10 and Value 10, Value stays 10.
            Value = Math.Min(Maximum, Value + 1);
        }

        public static RoutedCommand DecreaseCommand { get; set; }

        public static void OnDecreaseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var control = sender as SpinnerControl;
            control?.OnDecrease();
        }

        private void OnDecrease()
        {
            // Mirrors OnIncrease and stops at Minimum: with Minimum 0 and Value 0, Value stays 0.
            Value = Math.Max(Minimum, Value - 1);
        }

        public static readonly DependencyProperty ValueProperty;

        [Category(nameof(SpinnerControl))]
        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the effective coerced value changes, so a set that is clamped
        /// back to the current value raises no event.
        /// </summary>
        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var spinnerControl = obj as SpinnerControl;
            spinnerControl?.RaiseEvent(new RoutedPropertyChangedEventArgs<int>((int)e.OldValue, (int)e.NewValue, ValueChangedEvent));
        }

        /// <summary>
        /// Clamps into the range from Minimum to Maximum: with Minimum 0 and Maximum 10, setting 15
        /// stores 10 and setting -3 stores 0.
        /// </summary>
        private static object CoerceValue(DependencyObject obj, object value)
        {
            var spinnerControl = obj as SpinnerControl;
            if (spinnerControl == null)
                return value;

            var content = (int)value;
            content = Math.Max(spinnerControl.Minimum, Math.Min(spinnerControl.Maximum, content));
            return content;
        }

        public static readonly DependencyProperty MinimumProperty;

        [Category(nameof(SpinnerControl))]
        public int Minimum
        {
            get => (int)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>
        /// Reassigning Value makes it pass CoerceValue against the new range: Value 2 with a new
        /// Minimum of 5 becomes 5 and raises ValueChanged.
        /// </summary>
        private static void OnMinimumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var spinnerControl = obj as SpinnerControl;
            if (spinnerControl == null)
                return;

            spinnerControl.Value = Math.Max(spinnerControl.Minimum, Math.Min(spinnerControl.Maximum, spinnerControl.Value));
        }

        /// <summary>
        /// Keeps Minimum strictly below Maximum: with Maximum 10, setting Minimum to 20 stores 9.
        /// </summary>
        private static object CoerceMinimum(DependencyObject obj, object value)
        {
            var spinnerControl = obj as SpinnerControl;
            return spinnerControl != null ? Math.Min((int)value, (spinnerControl).Maximum - 1) : value;
        }

        public static readonly DependencyProperty MaximumProperty;

        [Category(nameof(SpinnerControl))]
        public int Maximum
        {
            get => (int)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>
        /// Applies the same re-clamp as OnMinimumChanged after Maximum changes.
        /// </summary>
        private static void OnMaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var spinnerControl = obj as SpinnerControl;
            if (spinnerControl == null)
                return;

            spinnerControl.Value = Math.Max(spinnerControl.Minimum, Math.Min(spinnerControl.Maximum, spinnerControl.Value));
        }

        /// <summary>
        /// Keeps Maximum strictly above Minimum: with Minimum 5, setting Maximum to 3 stores 6.
        /// </summary>
        private static object CoerceMaximum(DependencyObject obj, object value)
        {
            var spinnerControl = obj as SpinnerControl;
            return spinnerControl != null ? Math.Max((int)value, (spinnerControl).Minimum + 1) : value;
        }
    }
}
