/*
 * Text box control with a drop-down of suggestions. Typing changes SearchText, which asks the
 * AutoSuggestProvider for up to MaxEntries matches, either at once or after a DispatcherTimer
 * delay, and shows them in the template's popup with the first one highlighted. Text holds the
 * committed value: the key, focus and click handlers copy SearchText or the highlighted
 * CurrentText into it on Enter, on focus loss or on a list click. Each commit then resyncs
 * SearchText and clears the result list. Internal writes go through SetText, SetSearchText and
 * SetCurrentItem, which raise the IgnoreChange guard so the property-changed callbacks do not
 * start another lookup. Keyboard, focus and click handling only work after OnApplyTemplate,
 * because that is where every event hook is attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Template-based control. The static constructor points the default style key at this type, so
    /// the template comes from the theme style for AutoSuggestionTextBox and must provide the three
    /// named parts checked in OnApplyTemplate.
    /// </summary>
    public sealed class AutoSuggestionTextBox : Control
    {
        /// <summary>
        /// Debounce delay in milliseconds, default 50. OnDelayChanged creates, retimes or drops the
        /// timer; when there is no timer, each SearchText change searches at once.
        /// </summary>
        public static readonly DependencyProperty SearchDelayProperty = DependencyProperty.Register(nameof(SearchDelay), typeof(int), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(50, OnDelayChanged));
        /// <summary>
        ///     Der aktuell gesuchte Text. Wird als Parameter an IAutoSuggestionProvider als Suchwort verwendet.
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(nameof(SearchText), typeof(string), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSearchTextChanged) {DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
        /// <summary>
        /// Passed unchanged to the provider's Search, Remove and Completed calls.
        /// </summary>
        public static readonly DependencyProperty StateObjectProperty = DependencyProperty.Register(nameof(StateObject), typeof(object), typeof(AutoSuggestionTextBox));
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(nameof(MaxLength), typeof(int), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(int.MaxValue));
        /// <summary>
        /// The committed value. A change from outside is copied into SearchText under the guard, so
        /// it refreshes the edit text without starting a lookup.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged) {DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
        /// <summary>
        /// Default 10. It is handed to the provider as the result limit and is not enforced in this
        /// class.
        /// </summary>
        public static readonly DependencyProperty MaxEntriesProperty = DependencyProperty.Register(nameof(MaxEntries), typeof(int), typeof(AutoSuggestionTextBox), new PropertyMetadata(10));
        public static readonly DependencyProperty AutoSuggestProviderProperty = DependencyProperty.Register(nameof(AutoSuggestProvider), typeof(IAutoSuggestProvider), typeof(AutoSuggestionTextBox), new PropertyMetadata(null));
        /// <summary>
        /// Null until the first lookup, and reset to null whenever a value is committed or Escape
        /// closes the list.
        /// </summary>
        public static readonly DependencyProperty SearchResultsProperty = DependencyProperty.Register(nameof(SearchResults), typeof(IList<string>), typeof(AutoSuggestionTextBox));
        /// <summary>
        ///     Das aktuell ausgewählte ItemZurAuswahl in der Liste
        /// </summary>
        public static readonly DependencyProperty CurrentTextProperty = DependencyProperty.Register(nameof(CurrentText), typeof(string), typeof(AutoSuggestionTextBox), new PropertyMetadata(null, OnCurrentItemChanged));
        /// <summary>
        ///     Command, der nach dem Drücken der F5-Taste getriggert wird. Kann für den Katalog verwendet werden.
        ///     Kommt der Suchstring als Parameter zurück.
        /// </summary>
        public static readonly DependencyProperty KatalogCommandProperty = DependencyProperty.Register(nameof(KatalogCommand), typeof(ICommand), typeof(AutoSuggestionTextBox), new PropertyMetadata(null));
        /// <summary>
        ///     Ist die automatische Suche aktiv.
        /// </summary>
        public static readonly DependencyProperty UseAutoSuggestionProperty = DependencyProperty.Register(nameof(UseAutoSuggestion), typeof(bool), typeof(AutoSuggestionTextBox), new PropertyMetadata(true));

        /// <summary>
        /// Soll beim Bekommen des Focus alles ausgewählt werden
        /// </summary>
        public static readonly DependencyProperty AutoSelectProperty = DependencyProperty.Register(nameof(AutoSelect), typeof(bool?), typeof(AutoSuggestionTextBox), new PropertyMetadata(null));

        public static readonly DependencyProperty HintTextProperty = DependencyProperty.Register(nameof(HintText), typeof(string), typeof(AutoSuggestionTextBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ValidationErrorProperty = DependencyProperty.Register(nameof(ValidationError), typeof(string), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsValueValidProperty = DependencyProperty.Register(nameof(IsValueValid), typeof(bool), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsInvalidProperty = DependencyProperty.Register(nameof(IsInvalid), typeof(bool), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(nameof(TextWrapping), typeof(TextWrapping), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(TextWrapping.NoWrap, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// When false, a commit that would leave Text empty keeps the previous Text instead.
        /// </summary>
        public static readonly DependencyProperty CanBeEmptyProperty = DependencyProperty.Register(nameof(CanBeEmpty), typeof(bool), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// True only while the provider's Search call runs inside SearchingResults.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register(nameof(IsLoading), typeof(bool), typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Nesting counter behind IgnoreChange; a value greater than zero means a guarded internal
        /// write is in progress.
        /// </summary>
        private int _ignoreChange;
        private TextBoxExt _textBoxExt;
        private Popup _popup;
        /// <summary>
        /// Debounce timer. It is null before OnApplyTemplate, or after OnDelayChanged drops it for
        /// a delay of zero or less.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;


        static AutoSuggestionTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoSuggestionTextBox), new FrameworkPropertyMetadata(typeof(AutoSuggestionTextBox)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (DesignerProperties.GetIsInDesignMode(this)) {
                // Im Designer nicht weiter behandeln.
                return;
            }
            _textBoxExt = GetTemplateChild("TextBox_PART") as TextBoxExt;
            _popup = GetTemplateChild("Popup_PART") as Popup;
            var listBox = GetTemplateChild("ListBox_PART") as ListBox;
            // A new timer is created each time the template is applied, using the current
            // SearchDelay and replacing any timer made earlier by OnDelayChanged. Background
            // priority lets pending input run before a tick.
            _dispatcherTimer = new DispatcherTimer(DispatcherPriority.Background, Dispatcher)
            {
                Interval = TimeSpan.FromMilliseconds(SearchDelay)
            };
            _dispatcherTimer.Tick += DispatcherTimerOnTick;

            if (_textBoxExt == null) {
                throw new VallaliaUiException("AutoSuggestionTextBox: Das Template für das Control muss zwingend ein von TextBoxExt ableitendes Control mit dem Namen TextBox_PART enthalten");
            }
            if (_popup == null) {
                throw new VallaliaUiException("AutoSuggestionTextBox: Das Template für das Control muss zwingend ein von Popup ableitendes Control mit dem Namen Popup_PART enthalten");
            }
            if (listBox == null) {
                throw new VallaliaUiException("AutoSuggestionTextBox: Das Template für das Control muss zwingend ein von ListBox ableitendes Control mit dem Namen ListBox_PART enthalten");
            }
            // KeyUp and PreviewKeyUp both handle Return: the preview handler accepts a highlighted
            // suggestion first, and KeyUp only moves focus once the popup is closed.
            _textBoxExt.KeyUp += TextBox_OnKeyUp;
            _textBoxExt.PreviewKeyUp += TextBox_OnPreviewKeyUp;
            _textBoxExt.PreviewKeyDown += TextBox_OnPreviewKeyDown;
            _textBoxExt.LostFocus += TextBox_OnLostFocus;
            _textBoxExt.GotFocus += TextBox_OnGotFocus;
            // A preview event, so the click is handled before the ListBox itself reacts to it.
            listBox.PreviewMouseLeftButtonDown += Listbox_MouseLeftButtonDown;
        }

        internal TextBoxExt InternalTextBox => _textBoxExt;

        /// <summary>
        ///     Enthält die (gefiltert) Suchergebnisse des IAutoSuggestionProviders
        /// </summary>
        public IList<string> SearchResults {
            get => (IList<string>) GetValue(SearchResultsProperty);
            set => SetValue(SearchResultsProperty, value);
        }

        /// <summary>
        ///     Verzögerung zwischen Eingabe und Abfrage (in ms). <c>&lt;= 0</c> Keine Verzögerung.
        /// </summary>
        public int SearchDelay {
            get => (int) GetValue(SearchDelayProperty);
            set => SetValue(SearchDelayProperty, value);
        }

        /// <summary>
        ///     Der aktuell gesuchte Text. Wird als Parameter an IAutoSuggestionProvider als Suchwort verwendet.
        /// </summary>
        public string SearchText {
            get => (string) GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        /// <summary>
        ///     Zusatzobject welches beim Suchen an den IAutoSuggestionProvider übergeben wird.
        /// </summary>
        public object StateObject {
            get => GetValue(StateObjectProperty);
            set => SetValue(StateObjectProperty, value);
        }

        /// <summary>
        ///     Die maximale Länge des Textes in dieser Textbox.
        /// </summary>
        public int MaxLength {
            get => (int) GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        ///     Der Text in dieser Textbox. Wird bei &lt;ENTER&gt; aktualisiert. Das Aktualisieren verhält sich wie beim normalen Textbox (Zum Aktualisieren der Source eine &lt;ENTER&gt; oder ein Focus Verlust benutzen)
        /// </summary>
        public string Text {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        ///     Begrenzt die maximale Länge der Liste der Maximalwerte
        /// </summary>
        public int MaxEntries {
            get => (int) GetValue(MaxEntriesProperty);
            set => SetValue(MaxEntriesProperty, value);
        }

        /// <summary>
        ///     Der Provider für die AutoSuggestion (muss gesetzt werden)
        /// </summary>
        public IAutoSuggestProvider AutoSuggestProvider {
            get => (IAutoSuggestProvider) GetValue(AutoSuggestProviderProperty);
            set => SetValue(AutoSuggestProviderProperty, value);
        }

        /// <summary>
        ///     Das aktuell ausgewählte ItemZurAuswahl in der Liste
        /// </summary>
        public string CurrentText {
            get => (string) GetValue(CurrentTextProperty);
            set => SetValue(CurrentTextProperty, value);
        }

        /// <summary>
        ///     Command, der nach dem Drücken der F5-Taste getriggert wird. Kann für den Katalog verwendet werden.
        ///     Kommt der Suchstring als Parameter zurück.
        /// </summary>
        public ICommand KatalogCommand {
            get => (ICommand) GetValue(KatalogCommandProperty);
            set => SetValue(KatalogCommandProperty, value);
        }

        /// <summary>
        ///     Ist die automatische Suche aktiv.
        /// </summary>
        public bool UseAutoSuggestion {
            get { return (bool) GetValue(UseAutoSuggestionProperty); }
            set { SetValue(UseAutoSuggestionProperty, value); }
        }

        /// <summary>
        /// Soll beim Bekommen des Focus alles ausgewählt werden
        /// </summary>
        public bool? AutoSelect {
            get => (bool?) GetValue(AutoSelectProperty);
            set {
                SetValue(AutoSelectProperty, value);
            }
        }

        /// <summary>
        /// A null AutoSelect falls back to the shared option in CommonOptionsModel.
        /// </summary>
        private bool IsAutoSelect => AutoSelect ?? CommonOptionsModel.Instance.BuchungFelderAutoSelect;

        public string HintText {
            get { return (string) GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        public string ValidationError {
            get { return (string) GetValue(ValidationErrorProperty); }
            set { SetValue(ValidationErrorProperty, value); }
        }

        public bool IsValueValid {
            get { return (bool) GetValue(IsValueValidProperty); }
            set { SetValue(IsValueValidProperty, value); }
        }

        public bool IsInvalid {
            get { return (bool) GetValue(IsInvalidProperty); }
            set { SetValue(IsInvalidProperty, value); }
        }

        /// <summary>
        /// Setting true increments the counter and false decrements it, so nested guarded writes
        /// stay guarded until the outermost one ends. For example, SetText inside a guarded section
        /// takes the counter from 1 to 2 and back to 1. Each true must be paired with a false,
        /// which the Set helpers do in finally blocks.
        /// </summary>
        private bool IgnoreChange {
            get => _ignoreChange > 0;
            set => _ignoreChange += value ? 1 : -1;
        }

        /// <summary>
        /// Reads 0 and ignores writes until the template part exists.
        /// </summary>
        public int SelectionStart {
            get => _textBoxExt?.SelectionStart ?? 0;
            set {
                if (_textBoxExt != null) {
                    _textBoxExt.SelectionStart = value;
                }
            }
        }

        public bool IsReadOnly {
            get { return (bool) GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public TextWrapping TextWrapping {
            get { return (TextWrapping) GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public bool CanBeEmpty {
            get { return (bool) GetValue(CanBeEmptyProperty); }
            set { SetValue(CanBeEmptyProperty, value); }
        }

        /// <summary>
        /// False before the template is applied.
        /// </summary>
        public bool IsPopupOpen => _popup?.IsOpen ?? false;

        public bool IsLoading {
            get => this.GetValueSafe<bool>(IsLoadingProperty);
            set => this.SetValueSafe(IsLoadingProperty, value);
        }

        /// <summary>
        /// Writes CurrentText without OnCurrentItemChanged copying it into SearchText and Text.
        /// </summary>
        private void SetCurrentItem(string text)
        {
            try {
                IgnoreChange = true;
                CurrentText = text;
            }
            finally {
                IgnoreChange = false;
            }
        }

        /// <summary>
        /// Writes Text without OnTextChanged mirroring it into SearchText; callers resync
        /// SearchText themselves where needed.
        /// </summary>
        private void SetText(string text)
        {
            try {
                IgnoreChange = true;
                Text = text;
            }
            finally {
                IgnoreChange = false;
            }
        }

        /// <summary>
        /// Changes SearchText without scheduling a lookup. Used whenever the edit text is set by
        /// code rather than by typing.
        /// </summary>
        private void SetSearchText(string text)
        {
            try {
                IgnoreChange = true;
                SearchText = text;
            }
            finally {
                IgnoreChange = false;
            }
        }

        /// <summary>
        /// Four cases. A positive delay with no timer creates one. A positive delay with a timer
        /// stops it and sets the new interval, dropping any pending search. A delay of zero or less
        /// with a timer stops and discards it, so searches run immediately. No timer and no
        /// positive delay changes nothing.
        /// </summary>
        private static void OnDelayChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is AutoSuggestionTextBox control)) {
                return;
            }
            if (control.SearchDelay > 0 && control._dispatcherTimer == null) {
                control._dispatcherTimer = new DispatcherTimer(DispatcherPriority.Background, control.Dispatcher)
                {
                    Interval = TimeSpan.FromMilliseconds(control.SearchDelay)
                };
                control._dispatcherTimer.Tick += control.DispatcherTimerOnTick;
            } else if (control.SearchDelay > 0 && control._dispatcherTimer != null) {
                control._dispatcherTimer.Stop();
                control._dispatcherTimer.Interval = TimeSpan.FromMilliseconds(control.SearchDelay);
            } else if (control.SearchDelay <= 0 && control._dispatcherTimer != null) {
                control._dispatcherTimer.Stop();
                control._dispatcherTimer.Tick -= control.DispatcherTimerOnTick;
                control._dispatcherTimer = null;
            }
        }

        /// <summary>
        /// Runs the lookup synchronously on the calling thread and returns its list, or returns
        /// null for an empty SearchText without calling the provider. The popup is closed first so
        /// stale results are not shown during the call, and IsLoading is reset in finally even if
        /// Search throws.
        /// </summary>
        private static IList<string> SearchingResults(AutoSuggestionTextBox control)
        {
            var searchText = control?.SearchText;
            if (string.IsNullOrEmpty(searchText)) {
                return null;
            }
            if (control._popup != null) {
                control._popup.IsOpen = false;
            }
            try {
                control.IsLoading = true;
                return control.AutoSuggestProvider.Search(control.SearchText, control.StateObject, control.MaxEntries);
            } finally {
                control.IsLoading = false;
            }
        }

        /// <summary>
        /// Posts the result handling to the dispatcher queue instead of running it inline. Null
        /// results clear CurrentText and close the popup. A non-empty list highlights its first
        /// entry under the guard and opens the popup. An empty list only closes the popup and
        /// leaves CurrentText as it was.
        /// </summary>
        private static void SearchingResultsFinished(IList<string> t, AutoSuggestionTextBox control)
        {
            control.Dispatcher.BeginInvoke((Action) (() => {
                control.SearchResults = t;
                if (control.SearchResults == null) {
                    control.SetCurrentItem(null);
                    if (control._popup != null) {
                        control._popup.IsOpen = false;
                    }

                    return;
                }

                if (control.SearchResults.Any()) {
                    control.SetCurrentItem(control.SearchResults.First());
                    if (control._popup != null) {
                        control._popup.IsOpen = true;
                    }
                } else {
                    if (control._popup != null) {
                        control._popup.IsOpen = false;
                    }
                }
            }));
        }

        /// <summary>
        /// Stopping first makes each timer start produce a single lookup.
        /// </summary>
        private void DispatcherTimerOnTick(object sender, EventArgs eventArgs)
        {
            _dispatcherTimer.Stop();
            SearchingResultsFinished(SearchingResults(this), this);
        }

        /// <summary>
        /// The typing path. Guarded writes skip the lookup entirely, as do a missing provider or
        /// UseAutoSuggestion set to false.
        /// </summary>
        private static void OnSearchTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is AutoSuggestionTextBox control)) {
                return;
            }
            if (control.IgnoreChange) {
                return;
            }
            if (control.AutoSuggestProvider == null || !control.UseAutoSuggestion) {
                return;
            }
            // Stop followed by Start restarts the interval. With SearchDelay 50 and characters
            // typed 30 ms apart, each key resets the timer, so one lookup runs 50 ms after the
            // last key.
            if (control._dispatcherTimer != null) {
                control._dispatcherTimer.Stop();
                control._dispatcherTimer.Start();
            } else {
                SearchingResultsFinished(SearchingResults(control), control);
            }
        }

        /// <summary>
        /// Only outside writes to Text get past the guard. They mirror Text into SearchText under
        /// the guard, so no lookup is started.
        /// </summary>
        private static void OnTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is AutoSuggestionTextBox control)) {
                return;
            }

            if (control.IgnoreChange) {
                return;
            }

            control.SetSearchText(control.Text);
        }

        /// <summary>
        /// When the control itself, not a child, receives keyboard focus, it passes focus on so the
        /// wrapper never keeps it. Focus goes back (Previous) if it came from the inner text box,
        /// otherwise forward (Next).
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (!Equals(e.NewFocus, this)) {
                return;
            }
            MoveFocus(ReferenceEquals(e.OldFocus, _textBoxExt) ? new TraversalRequest(FocusNavigationDirection.Previous) : new TraversalRequest(FocusNavigationDirection.Next));
            return;
        }

        /// <summary>
        /// A null CurrentText, or one equal to SearchText ignoring case, is ignored.
        /// </summary>
        private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is AutoSuggestionTextBox control)) {
                return;
            }
            if (control.IgnoreChange) {
                return;
            }
            if (control.CurrentText?.Equals(control.SearchText, StringComparison.InvariantCultureIgnoreCase) ?? true) {
                return;
            }
            // This write is not guarded, so OnSearchTextChanged schedules a lookup for the new
            // text. Text is set next, and its callback copies it back into SearchText under the
            // guard.
            control.SearchText = control.CurrentText;
            if (control.CurrentText == null) {
                return;
            }
            control.Text = control.CurrentText;
        }

        /// <summary>
        /// Delete with the popup open and the highlighted entry in the list removes that entry from
        /// the provider and searches again at once, bypassing the delay. Marking the key handled
        /// keeps the text box from deleting a character.
        /// </summary>
        public void TextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && CurrentText != null) {
                if ((_popup?.IsOpen ?? false) && SearchResults.IndexOf(CurrentText) > -1) {
                    AutoSuggestProvider.Remove(CurrentText, StateObject);
                    SearchingResultsFinished(SearchingResults(this), this);
                    e.Handled = true;
                }
            }
        }

        public void TextBox_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key) {
                // Return first stops any pending lookup so it cannot reopen the popup after the
                // commit.
                case Key.Return: {
                    _dispatcherTimer?.Stop();
                    // With a highlighted suggestion in an open popup, the suggestion becomes Text
                    // and the method returns without marking the key handled. TextBox_OnKeyUp then
                    // sees the popup closed and moves focus on. This branch does not call
                    // Completed.
                    if (CurrentText != null && (_popup?.IsOpen ?? false)) {
                        var ov2 = Text;
                        Text = CurrentText;
                        SearchResults = null;
                        _popup.IsOpen = false;
                        var newValue2 = CurrentText ?? SearchText;
                        // Here newValue2 equals the non-null CurrentText. When CanBeEmpty is
                        // false, a whitespace-only suggestion is replaced by the previous Text.
                        if (!CanBeEmpty && string.IsNullOrWhiteSpace(newValue2)) {
                            Text = ov2;
                        }
                        SetSearchText(Text);
                        return;
                    }

                    // No open suggestion: the typed SearchText is committed. If CanBeEmpty is
                    // false and SearchText is empty or whitespace, the old Text stays.
                    var ov = Text;
                    var newValue = SearchText;
                    Text = !CanBeEmpty && string.IsNullOrWhiteSpace(newValue) ? ov : newValue;
                    if (_popup != null) {
                        _popup.IsOpen = false;
                    }
                    SearchResults = null;
                    SetCurrentItem(null);
                    SetSearchText(Text);
                    // Shift+Return jumps backwards. Setting Handled keeps TextBox_OnKeyUp from
                    // jumping a second time, and the provider is told the final Text after the
                    // focus calls.
                    var direction = Keyboard.Modifiers == ModifierKeys.Shift ? FocusHandler.FieldJumpDirection.Backwards : FocusHandler.FieldJumpDirection.Forwards;
                    e.Handled = true;
                    FocusHandler.FieldJumping(this, true, direction);
                    FocusHandler.FocusPreviousOrNextElement(this, true);
                    AutoSuggestProvider?.Completed(Text, StateObject);
                    break;
                }
                // Up and Down need a popup that is open or absent and at least two results. Up
                // steps back with wrap-around: with three results and the highlight at index 0, i
                // becomes -1 and wraps to 2. A null or unlisted CurrentText also lands on the last
                // entry.
                case Key.Up: {
                    if (_popup?.IsOpen == false || SearchResults == null || SearchResults.Count < 2) {
                        return;
                    }

                    int i = CurrentText == null ? 0 : SearchResults.IndexOf(CurrentText);
                    if (--i < 0) {
                        i = SearchResults.Count - 1;
                    }
                    // Both writes are guarded, so moving through the list replaces the edit text
                    // without a new lookup. SelectAll lets the next keystroke overwrite it.
                    SetCurrentItem(SearchResults[i]);
                    SetSearchText(SearchResults[i]);
                    _textBoxExt?.SelectAll();
                    e.Handled = true;
                    break;
                }
                // Down steps forward with wrap-around: index 2 of three becomes 3 and wraps to 0.
                // A null CurrentText starts from the last index and so lands on 0, and an unlisted
                // one (IndexOf -1) also lands on 0.
                case Key.Down: {
                    if (_popup?.IsOpen == false || SearchResults == null || SearchResults.Count < 2) {
                        return;
                    }

                    if (SearchResults.Count < 2) {
                        return;
                    }
                    int i = CurrentText == null ? SearchResults.Count - 1 : SearchResults.IndexOf(CurrentText);

                    if (++i > SearchResults.Count - 1) {
                        i = 0;
                    }
                    SetCurrentItem(SearchResults[i]);
                    SetSearchText(SearchResults[i]);
                    _textBoxExt?.SelectAll();
                    e.Handled = true;
                    break;
                }
                // Matches the PreviewKeyDown removal: the key-up of Delete is swallowed while a
                // suggestion is shown.
                case Key.Delete: {
                    if (CurrentText != null && (_popup?.IsOpen ?? false)) {
                        e.Handled = true;
                    }
                    break;
                }
                // Without a command the key is left unhandled. An empty SearchText clears Text
                // first. The search string is read now and passed to the command, which is queued
                // at ContextIdle priority so pending input is processed before it runs.
                case Key.F5: {
                    if (KatalogCommand == null) {
                        return;
                    }
                    e.Handled = true;
                    if (string.IsNullOrEmpty(SearchText)) {
                        Text = null;
                    }
                    Dispatcher.Dispatch(s => {
                        KatalogCommand?.Execute(s);
                    }, SearchText, DispatcherPriority.ContextIdle);
                    break;
                }
                // Tab only cancels a pending lookup; the commit is left to TextBox_OnLostFocus
                // when focus leaves.
                case Key.Tab: {
                    _dispatcherTimer?.Stop();
                    break;
                }
            }
        }

        public void TextBox_OnKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key) {
                // This does not run when PreviewKeyUp has marked Return handled, so it runs after
                // a suggestion was accepted. The popup is closed by then, and focus moves on.
                case Key.Return: {
                    if (!IsPopupOpen) {
                        var direction = Keyboard.Modifiers == ModifierKeys.Shift ? FocusHandler.FieldJumpDirection.Backwards : FocusHandler.FieldJumpDirection.Forwards;
                        FocusHandler.FieldJumping(this, true, direction);
                        FocusHandler.FocusPreviousOrNextElement(this, true);
                    }
                    break;
                }
                // Escape abandons the typed text: the popup is closed, results and highlight are
                // cleared, and SearchText reverts to the committed Text. If the popup is already
                // closed, the key is left unhandled.
                case Key.Escape: {
                    _dispatcherTimer?.Stop();
                    if (_popup?.IsOpen == false) {
                        return;
                    }
                    if (_popup != null) {
                        _popup.IsOpen = false;
                    }
                    SearchResults = null;
                    SetCurrentItem(null);
                    SetSearchText(Text ?? SearchText);
                    e.Handled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Entering the field resyncs SearchText with Text under the guard, so focusing runs no
        /// lookup.
        /// </summary>
        private void TextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            SetSearchText(Text);
            if (IsAutoSelect) {
                _textBoxExt?.SelectAll();
            }
        }

        /// <summary>
        /// Leaving the field commits SearchText the same way Return does. The CanBeEmpty check here
        /// only rejects null or empty text, not whitespace.
        /// </summary>
        private void TextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            _dispatcherTimer?.Stop();
            if (_popup != null) {
                _popup.IsOpen = false;
            }
            var ov = Text;
            var newValue = SearchText;
            Text = !CanBeEmpty && string.IsNullOrEmpty(newValue) ? ov : newValue;
            SearchResults = null;
            SetSearchText(Text);
            try {
                // Whitespace left in the inner text box is normalized to a null Text.
                if (string.IsNullOrWhiteSpace(_textBoxExt?.Text)) {
                    Text = null;
                }
            } finally {
                // The finally block clears the highlight and reports the final Text to the
                // provider even if the Text write throws. CurrentText is set without the guard,
                // but a null value returns early in OnCurrentItemChanged.
                CurrentText = null;
                AutoSuggestProvider?.Completed(Text, StateObject);
            }
        }

        public void SelectAll()
        {
            _textBoxExt?.SelectAll();
        }

        private void Listbox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           // Mouse.DirectlyOver may be an element inside the item, so when it is not the
           // ListBoxItem itself the nearest ListBoxItem ancestor is used. Clicks outside any item
           // are ignored.
           if (!(System.Windows.Input.Mouse.DirectlyOver is ListBoxItem senderAsListBoxItem)) {
                var senderAsFrameworkElement = System.Windows.Input.Mouse.DirectlyOver as FrameworkElement;
                senderAsListBoxItem = senderAsFrameworkElement?.FindAncestor<ListBoxItem>();
            }

            if (senderAsListBoxItem != null) {
                PopupItemLeftButtonDown(senderAsListBoxItem, e);
            }
        }
            /// <summary>
            /// Items must carry their suggestion string as DataContext; other items are ignored.
            /// The clicked value is committed to Text, the list is cleared and SearchText is
            /// resynced, and Handled stops the ListBox from processing the click. Unlike Return,
            /// this neither moves focus nor calls Completed.
            /// </summary>
            private void PopupItemLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is ListBoxItem item)) {
                return;
            }
            if (!(item.DataContext is string result)) {
                return;
            }
            if (_popup != null) {
                _popup.IsOpen = false;
            }
            // Set under the guard, so OnCurrentItemChanged does not copy the pick into
            // SearchText or start a new lookup.
            SetCurrentItem(result);
            var ov = Text;
            // CurrentText was just set to the non-null clicked value, so newValue is that value;
            // CanBeEmpty only restores the old Text if it is empty.
            var newValue = CurrentText ?? SearchText;
            Text = !CanBeEmpty && string.IsNullOrEmpty(newValue) ? ov : newValue;
            SearchResults = null;
            SetCurrentItem(null);
            SetSearchText(Text);
            e.Handled = true;
        }
    }
}
