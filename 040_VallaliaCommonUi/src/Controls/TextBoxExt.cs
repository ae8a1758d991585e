/*
 * A TextBox base that adds hint text, validation display state and select-all on focus. Three
 * property callbacks share one rule. IsInvalid is true only when ValidationError is non-empty and
 * the value parses. HasToolTip is true only when there is no validation error, a ToolTip is set
 * and the value parses. IsValueValid also fills ParseError when parsing fails. Auto-select comes
 * from AutoSelect, or from a global option when that is null. It acts on keyboard focus and on the
 * first left click. ITextInput members are explicit pass-throughs to the TextBox properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    ///     Abgeleiteter Textbox. Dient als Grundlage für alle anderen
    ///     Controls, die eine Textboxeingabe benötigen.
    /// </summary>
    public class TextBoxExt : TextBox, ITextInput
    {
        #region Fields

        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.Register(nameof(HintText), typeof(string), typeof(TextBoxExt));

        /// <summary>
        /// This property is registered on TextBoxExt and shares no storage with the inherited
        /// FrameworkElement ToolTip. Setting it does not assign the built-in tooltip; templates
        /// have to read it, for example through HasToolTip.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty =
            DependencyProperty.Register(nameof(ToolTip), typeof(object), typeof(TextBoxExt),
                new PropertyMetadata(null, TooltipChanged));

        /// <summary>
        /// Derived state, recomputed by the ToolTip, ValidationError and IsValueValid callbacks. A
        /// direct assignment holds only until one of them next fires.
        /// </summary>
        public static readonly DependencyProperty IsInvalidProperty =
            DependencyProperty.Register(nameof(IsInvalid), typeof(bool), typeof(TextBoxExt),
                new PropertyMetadata(false));

        public static readonly DependencyProperty ValidationErrorProperty =
            DependencyProperty.Register(nameof(ValidationError), typeof(string), typeof(TextBoxExt),
                new PropertyMetadata(null, ValidationErrorChanged));

        public static readonly DependencyProperty ParseErrorProperty =
            DependencyProperty.Register(nameof(ParseError), typeof(string), typeof(TextBoxExt), new PropertyMetadata(null));

        public static readonly DependencyProperty HasToolTipProperty =
            DependencyProperty.Register(nameof(HasToolTip), typeof(bool), typeof(TextBoxExt), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true, so ParseError stays null until a caller reports a failed parse.
        /// </summary>
        public static readonly DependencyProperty IsValueValidProperty =
            DependencyProperty.Register(nameof(IsValueValid), typeof(bool), typeof(TextBoxExt),
                new PropertyMetadata(true, IsValueValidChanged));

        /// <summary>
        /// Nullable on purpose: null means the global CommonOptionsModel setting decides.
        /// </summary>
        public static readonly DependencyProperty AutoSelectProperty =
            DependencyProperty.Register(nameof(AutoSelect), typeof(bool?), typeof(TextBoxExt), new PropertyMetadata(null));

        public static readonly DependencyProperty HintTextWrappingProperty =
            DependencyProperty.Register(nameof(HintTextWrapping), typeof(TextWrapping), typeof(TextBoxExt), new PropertyMetadata(TextWrapping.Wrap));

        public static readonly DependencyProperty HintTextTrimmingProperty =
            DependencyProperty.Register(nameof(HintTextTrimming), typeof(TextTrimming), typeof(TextBoxExt), new PropertyMetadata(TextTrimming.WordEllipsis));

        #endregion

        #region Constructors

        static TextBoxExt()
        {
            // WPF looks up the default style keyed by TextBoxExt instead of the plain TextBox
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxExt), new FrameworkPropertyMetadata(typeof(TextBoxExt)));
        }


        public TextBoxExt()
        {
            // Resource references follow later changes to these brushes in the resource
            // dictionaries, the same way DynamicResource does.
            this.SetResourceReference(BackgroundProperty, "VallaliaBackgroundBrush");
            this.SetResourceReference(BorderBrushProperty, "VallaliaBorderBrush");
            this.SetResourceReference(ForegroundProperty, "VallaliaForegroundBrush");
            GotKeyboardFocus += TextBox_GotKeyboardFocus;
            // Gives auto-select on the first left click into an unfocused box. Without this, the
            // TextBox's own mouse handling would place the caret and drop the selection made on
            // focus.
            PreviewMouseDown += (sender, args) =>
            {
                if (args.ChangedButton != MouseButton.Left || !Focusable || IsFocused || !IsAutoSelect)
                {
                    return;
                }

                var directlyOver = Mouse.DirectlyOver as DependencyObject;
                // Clicks under a ButtonBase or DataGrid ancestor are not marked handled, so those
                // elements still receive the press.
                object? parent = directlyOver.GetParent<ButtonBase>();
                parent ??= directlyOver.GetParent<DataGrid>();


                if (parent == null)
                {
                    // Marking the event handled stops the TextBox from moving the caret. Focus()
                    // below then raises GotKeyboardFocus, which selects all.
                    args.Handled = true;
                }

                Focus();
            };
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Wir als Hinweistext angezeigt.
        /// </summary>
        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        /// <summary>
        /// Der richtige Tooltip am Steuerelement.
        /// </summary>
        public new object ToolTip
        {
            get => GetValue(ToolTipProperty);
            set => SetValue(ToolTipProperty, value);
        }

        private static void TooltipChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is not TextBoxExt self)
            {
                return;
            }

            // Example: ValidationError "Pflichtfeld", ToolTip set and IsValueValid true give
            // IsInvalid true and HasToolTip false. With an empty ValidationError, HasToolTip
            // becomes true.
            self.IsInvalid = !string.IsNullOrEmpty(self.ValidationError) && self.IsValueValid;
            self.HasToolTip = string.IsNullOrEmpty(self.ValidationError) && self.ToolTip != null && self.IsValueValid;
        }

        /// <summary>
        /// Wahr, falls die Eingabe ungültig ist.
        /// </summary>
        public bool IsInvalid
        {
            get { return (bool)GetValue(IsInvalidProperty); }
            set { SetValue(IsInvalidProperty, value); }
        }

        /// <summary>
        /// Der Fehlertext eines ungültigen Feldes
        /// </summary>
        public string ValidationError
        {
            get { return (string)GetValue(ValidationErrorProperty); }
            set { SetValue(ValidationErrorProperty, value); }
        }

        private static void ValidationErrorChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is not TextBoxExt self)
            {
                return;
            }

            self.IsInvalid = !string.IsNullOrEmpty(self.ValidationError) && self.IsValueValid;
            self.HasToolTip = string.IsNullOrEmpty(self.ValidationError) && self.ToolTip != null && self.IsValueValid;
        }

        /// <summary>
        /// Die Fehlermeldung, falls die Eingabe nicht konvertiert werden konnte.
        /// </summary>
        public string ParseError
        {
            get => (string)GetValue(ParseErrorProperty);
            set => SetValue(ParseErrorProperty, value);
        }

        /// <summary>
        /// Wahr, falls ein ToolTip gesetzt ist, kein Validierungsfehler vorliegt
        /// und die Eingabe gültig ist.
        /// </summary>
        public bool HasToolTip
        {
            get { return (bool)GetValue(HasToolTipProperty); }
            set { SetValue(HasToolTipProperty, value); }
        }

        /// <summary>
        /// Wahr, falls die Eingabe gültig ist.
        /// </summary>
        public bool IsValueValid
        {
            get { return (bool)GetValue(IsValueValidProperty); }
            set { SetValue(IsValueValidProperty, value); }
        }

        /// <summary>
        /// Wahr, falls beim Fokuswechsel der Textbox der Text selektiert werden soll.
        /// </summary>
        public bool? AutoSelect
        {
            get { return (bool?)GetValue(AutoSelectProperty); }
            set { SetValue(AutoSelectProperty, value); }
        }

        /// <summary>
        /// An explicit AutoSelect wins, including false. Only null falls back to the
        /// BuchungFelderAutoSelect option.
        /// </summary>
        protected bool IsAutoSelect => AutoSelect ?? CommonOptionsModel.Instance.BuchungFelderAutoSelect;

        /// <summary>
        /// Textwraping des HintTexts
        /// </summary>
        public TextWrapping HintTextWrapping
        {
            get { return (TextWrapping)GetValue(HintTextWrappingProperty); }
            set { SetValue(HintTextWrappingProperty, value); }
        }

        /// <summary>
        /// Texttrimming des Hint Texts
        /// </summary>
        public TextTrimming HintTextTrimming
        {
            get { return (TextTrimming)GetValue(HintTextTrimmingProperty); }
            set { SetValue(HintTextTrimmingProperty, value); }
        }

        private static void IsValueValidChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is not TextBoxExt self)
            {
                return;
            }

            // A failed parse shows AlternateParseError when a subclass has set one, otherwise the
            // default text. A valid value clears ParseError to null.
            self.ParseError = self.IsValueValid
                ? null
                : string.IsNullOrEmpty(self.AlternateParseError)
                    ? @"Ungültige Eingabe"
                    : self.AlternateParseError;

            // While the value does not parse, IsInvalid and HasToolTip are both forced false, so
            // only ParseError marks the error. Example: IsValueValid false with ValidationError
            // set still gives IsInvalid false.
            self.IsInvalid = !string.IsNullOrEmpty(self.ValidationError) && self.IsValueValid;
            self.HasToolTip = string.IsNullOrEmpty(self.ValidationError) && self.ToolTip != null && self.IsValueValid;
        }

        /// <summary>
        /// Markiert den gesamten Text, falls der Eingabefokus erhalten wird
        /// </summary>
        protected virtual void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The constructor subscribes this virtual method, so an override replaces the
            // select-all behaviour for both keyboard focus and the click path.
            if (IsAutoSelect)
            {
                SelectAll();
            }
        }

        /// <summary>
        /// Die Error-Message, falls die Konvertierung eine andere ist, als die unseres Standardkonverters.
        /// </summary>
        protected string AlternateParseError { get; set; }

        #endregion

        /// <summary>
        /// Tag is read-only through the interface, while the other members also write through to
        /// the TextBox.
        /// </summary>
        object ITextInput.Tag => Tag;

        string ITextInput.Text
        {
            get => Text;
            set => Text = value;
        }

        int ITextInput.TabIndex
        {
            get => TabIndex;
            set => TabIndex = value;
        }

        TextWrapping ITextInput.TextWrapping
        {
            get => TextWrapping;
            set => TextWrapping = value;
        }

        int ITextInput.SelectionStart
        {
            get => SelectionStart;
            set => SelectionStart = value;
        }
        
        /// <summary>
        /// Passes through to the class member.
        /// </summary>
        bool ITextInput.IsEnabled
        {
            get => IsEnabled;
            set => IsEnabled = value;
        }

        bool ITextInput.IsReadOnly
        {
            get => IsReadOnly;
            set => IsReadOnly = value;
        }
    }
}
