/*
 * Generic base for text boxes that edit a typed Value, keeping Text and Value in step through
 * abstract hooks a subclass supplies. Typing raises TextChanged, which hands Text to ParseValue;
 * key presses and text input are first screened by TestKey and TestText, and pasted strings become
 * a value through TestClipboard. Focus switches the display between UnFormatted while editing and
 * Formatted otherwise, and _ignoreChange is raised around those programmatic Text writes so they
 * are not parsed back into Value. Value itself passes through CoerceValue and reports changes to
 * ValueChanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Controls
{
    public abstract class ValueTextBox<T> : TextBoxExt
    {
        /// <summary>
        /// Binds two-way and by default pushes to its source only on LostFocus; Journal keeps it in
        /// navigation journal entries, and the true argument prohibits animating it.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(T), typeof(ValueTextBox<T>),
                new FrameworkPropertyMetadata(default(T),
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal,
                    ValueChangedCallback, CoerceValueCallback, true, UpdateSourceTrigger.LostFocus)
                { DefaultUpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
        /// <summary>
        /// While true, TextBox_TextChanged ignores Text changes; each writer in this class sets it
        /// back to false afterwards, and subclasses can use it the same way.
        /// </summary>
        protected bool _ignoreChange;

        protected ValueTextBox()
        {
            TextChanged += TextBox_TextChanged;
            PreviewTextInput += TextBoxOnPreviewTextInput;
            PreviewKeyDown += textBox_PreviewKeyDown;
            LostKeyboardFocus += TextBox_LostKeyboardFocus;
            // Paste and copy or drag data go through the DataObject handlers below instead of the
            // default TextBox behaviour.
            DataObject.AddPastingHandler(this, TextBoxPasting);
            DataObject.AddSettingDataHandler(this, TextBoxSettingData);
        }

        #region DataObject Copy Paste and Drop

        /// <summary>
        /// Runs when the text box fills a DataObject, as for copy or drag. It stores the typed
        /// Value under typeof(T) and the whole formatted value in five text formats, so the copied
        /// text is the full formatted value rather than just the selection, and then cancels the
        /// event's command.
        /// </summary>
        private void TextBoxSettingData(object sender, DataObjectSettingDataEventArgs e)
        {
            e.DataObject.SetData(typeof(T), Value);
            e.DataObject.SetData(DataFormats.CommaSeparatedValue, Formatted());
            e.DataObject.SetData(DataFormats.StringFormat, Formatted());
            e.DataObject.SetData(DataFormats.Text, Formatted());
            e.DataObject.SetData(DataFormats.OemText, Formatted());
            e.DataObject.SetData(DataFormats.UnicodeText, Formatted());
            e.CancelCommand();
        }

        #endregion

        #region DependencyProperty

        public T Value
        {
            get => (T)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        #endregion

        #region TextBox Event Handling

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Programmatic writes wrapped in _ignoreChange are skipped so formatting does not feed
            // back into Value.
            if (_ignoreChange) return;
            ParseValue(Text);
        }

        private void TextBoxPasting(object sender, DataObjectPastingEventArgs e)
        {
            // Only string data is accepted; anything else is cancelled and inserts nothing. For
            // strings the default paste is cancelled too, Value comes from TestClipboard and Text
            // is rewritten from that value, so pasted characters never go into Text directly.
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string text = e.DataObject.GetData(typeof(string)) as string;
                e.CancelCommand();
                _ignoreChange = true;
                SetValue(ValueProperty, TestClipboard(text));
                // While focused the raw form is shown so editing continues on unformatted text.
                SetValue(TextProperty, HasFocus ? UnFormatted() : Formatted());
                _ignoreChange = false;
            }
            else 
            {
                e.CancelCommand();
            }
        }

        private void textBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Deletion, left and right caret keys, Home, End and Escape always pass; every other
            // key is blocked when TestKey rejects it for the current text and selection.
            if (e.Key == Key.Delete ||
                e.Key == Key.Back   ||
                e.Key == Key.Left   || 
                e.Key == Key.Right  || 
                e.Key == Key.Home   || 
                e.Key == Key.End    || 
                e.Key == Key.Escape)
                return;
           

            if (!TestKey(e.Key, Text, SelectionStart, SelectionLength))
            {
                e.Handled = true;
            }
        }

        private void TextBoxOnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Empty input passes unchecked.
            if (string.IsNullOrEmpty(e.Text)) return;
            // TestText gets the current text, the incoming characters and the selection they would
            // replace.
            if (!TestText(Text, e.Text, SelectionStart, SelectionLength))
            {
                e.Handled = true;
            }
        }

        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // HasFocus is cleared before the validity check; an invalid value leaves the text as
            // typed instead of replacing it with Formatted.
            HasFocus = false;
            if (!IsValueValid) return;
            _ignoreChange = true;
            Text = Formatted();
            _ignoreChange = false;
        }

        /// <summary>
        /// Switches to the raw form for editing and then selects all or puts the caret at the
        /// start, depending on IsAutoSelect; with an invalid value the text and caret are left
        /// alone.
        /// </summary>
        protected override void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            HasFocus = true;
            if (!IsValueValid) return;
            _ignoreChange = true;
            Text = UnFormatted();
            if (IsAutoSelect)
            {
                SelectAll();
            }
            else
            {
                Select(0, 0);
            }
            _ignoreChange = false;
        }
   
        #endregion

        #region must be impl.

        /// <summary>
        /// Called with the current Text on every user text change, so it is how typing reaches
        /// Value.
        /// </summary>
        protected abstract void ParseValue(string text);

        protected abstract T CoerceValue(T baseValue);

        protected abstract void ValueChanged(DependencyPropertyChangedEventArgs eventArgs, T oldValue, T newValue);

        protected abstract T TestClipboard(string text);

        protected abstract bool TestKey(Key key, string text, int selectionStart, int selectionLength);

        protected abstract bool TestText(string text, string newText, int start, int length);

        protected abstract string Formatted();

        protected abstract string UnFormatted();
        protected bool HasFocus { get; set; }
        /// <summary>
        /// Forwards coercion to the instance; when the owner is not a ValueTextBox&lt;T&gt; the
        /// value is returned unchanged.
        /// </summary>
        private static object CoerceValueCallback(DependencyObject dependencyObject, object baseValue)
        {
            var vtb = dependencyObject as ValueTextBox<T>;
            return vtb == null ? baseValue : vtb.CoerceValue((T)baseValue);
        }

        /// <summary>
        /// Casts the old and new values to T before handing them to the instance's ValueChanged.
        /// </summary>
        private static void ValueChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var vtb = dependencyObject as ValueTextBox<T>;
            vtb?.ValueChanged(e, (T)e.OldValue, (T)e.NewValue);
        }

        #endregion
    }
}
