/*
 * Text display that switches to editing on double-click when IsEditable is true. Entering edit
 * mode saves the current Text. Return or losing focus leaves edit mode and keeps the typed text,
 * while Escape leaves it and restores the saved text. FormattedText applies TextFormat to Text
 * through string.Format.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Interaction logic for EditableTextBlock.xaml
    /// </summary>
    public sealed partial class EditableTextBlock : UserControl
    {
        private string _oldText;
        public EditableTextBlock()
        {
            InitializeComponent();
            // Lets the control take keyboard focus while suppressing the dashed focus rectangle.
            Focusable = true;
            FocusVisualStyle = null;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }
        public bool IsInEditMode
        {
            // Reads false whenever IsEditable is false, even if the stored value is true.
            get => IsEditable && (bool)GetValue(IsInEditModeProperty);
            // XAML and bindings write the dependency property directly, skipping this setter's
            // IsEditable check and the _oldText snapshot.
            set
            {
                if (!IsEditable) return;
                if (value) _oldText = Text;
                SetValue(IsInEditModeProperty, value);
            }
        }
        public string TextFormat
        {
            get => (string)GetValue(TextFormatProperty);
            set
            {
                // An empty format is replaced by "{0}", which shows Text unchanged.
                if (value == "") value = "{0}";
                SetValue(TextFormatProperty, value);
            }
        }
        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// Example: TextFormat "Name: {0}" with Text "Ann" yields "Name: Ann".
        /// </summary>
        public string FormattedText => string.Format(TextFormat, Text);

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Any TextBox gets focus, but only a TextBoxExt also gets its contents selected.
            var s = sender as TextBoxExt;
            if (sender is TextBox tb)
                tb.Focus();
            if (s == null)
                return;
            s.SelectAll();
        }
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            IsInEditMode = false;
        }
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    IsInEditMode = false;
                    // Marking the key handled stops it routing further up the element tree.
                    e.Handled = true;
                    break;
                case Key.Escape:
                    // Edit mode is left first, then Text reverts to the value saved when editing
                    // began.
                    IsInEditMode = false;
                    Text = _oldText;
                    e.Handled = true;
                    break;
            }
        }

        #region Events
        private void EditableTextBlock_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (IsInEditMode) return;
            if (IsEditable) IsInEditMode = true;
        }
        #endregion

        #region Dependency Properties Definition
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(EditableTextBlock), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(EditableTextBlock), new PropertyMetadata(true));
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableTextBlock), new PropertyMetadata(false));
        public static readonly DependencyProperty TextFormatProperty = DependencyProperty.Register("TextFormat", typeof(string), typeof(EditableTextBlock), new PropertyMetadata("{0}"));
        /// <summary>
        /// The int.MaxValue default leaves the length effectively unlimited.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(EditableTextBlock), new PropertyMetadata(int.MaxValue));
        #endregion
    }
}
