/*
 * Provides a WPF text box whose typed text is searched through an IAutoCompleteProvider, with the
 * matches listed in a popup from which one result is committed as Item. Each unguarded change of
 * SearchText cancels the running search and then either restarts a debounce timer or searches at
 * once on a thread-pool task. The result is posted back to the dispatcher and shown only while
 * that task is still the one stored in _searchTask. Enter, Up, Down, Escape, F5, a click in the
 * list and losing focus move the highlighted CurrentItem into Item and Text, discard it, or open
 * the catalogue. Item, ItemId, Text, SearchText and CurrentItem are kept in step by
 * property-changed callbacks, and the IgnoreChange counter silences those callbacks while the
 * control writes the properties itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.OsTools;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Templated control whose look comes from the default style found through DefaultStyleKey. Its
    /// behaviour depends on the named template parts looked up in OnApplyTemplate and in the
    /// catalogue-button callbacks.
    /// </summary>
    public sealed class AutoCompletionTextBox : Control
    {
        /// <summary>
        /// Debounce time in milliseconds between the last SearchText change and the search.
        /// Defaults to 350. OnDelayChanged creates, retimes or drops the timer, and a value of zero
        /// or less makes every change search at once.
        /// </summary>
        public static readonly DependencyProperty SearchDelayProperty = DependencyProperty.Register(
            "SearchDelay", typeof(int), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(350, OnDelayChanged)
        );

        /// <summary>
        /// Text being searched. It binds two-way and updates its source on every change. Each
        /// unguarded write reaches OnSearchTextChanged, which starts the next search; the control's
        /// own writes go through SetSearchText, so they start none.
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(
            "SearchText", typeof(string), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(string.Empty,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSearchTextChanged
            )
            {
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            }
        );

        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(
            "MaxLength", typeof(int), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(int.MaxValue)
        );

        /// <summary>
        /// Committed text. It binds two-way, and an unguarded write is mirrored into SearchText by
        /// OnTextChanged without starting a search.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(string.Empty,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged
            )
        );

        /// <summary>
        /// Upper limit on results, passed to the provider's Search call. Defaults to 10.
        /// </summary>
        public static readonly DependencyProperty MaxEntriesProperty = DependencyProperty.Register(
            "MaxEntries", typeof(int), typeof(AutoCompletionTextBox), new PropertyMetadata(10)
        );

        /// <summary>
        /// Source of all searches and exact lookups. A change may build or remove the catalogue
        /// command in AutoCompleteProviderChanged.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteProviderProperty = DependencyProperty.Register(
            "AutoCompleteProvider", typeof(IAutoCompleteProvider), typeof(AutoCompletionTextBox), new PropertyMetadata(
                null, AutoCompleteProviderChanged
            )
        );

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(AutoCompletionTextBox)
        );

        /// <summary>
        /// Results of the latest accepted search, shown in the popup. Null until a search delivers
        /// results, and again after a commit, Escape or loss of focus clears them.
        /// </summary>
        public static readonly DependencyProperty SearchResultsProperty = DependencyProperty.Register(
            "SearchResults", typeof(IList<ISearchResult>), typeof(AutoCompletionTextBox)
        );

        /// <summary>
        /// Entry highlighted in the popup. It is the first result after each search, moves with Up
        /// and Down, and becomes Item on commit. The control writes it guarded, so only outside
        /// writes reach OnCurrentItemChanged.
        /// </summary>
        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
            "CurrentItem", typeof(ISearchResult), typeof(AutoCompletionTextBox), new PropertyMetadata(null, OnCurrentItemChanged)
        );

        /// <summary>
        /// When true, committed text must parse as an int, or be empty while CanBeEmpty is true;
        /// otherwise the previous Text is kept. Keystrokes are filtered only while autocompletion
        /// is inactive.
        /// </summary>
        public static readonly DependencyProperty IsNumericProperty = DependencyProperty.Register(
            "IsNumeric", typeof(bool), typeof(AutoCompletionTextBox), new PropertyMetadata(false)
        );

        /// <summary>
        /// Command behind the catalogue button and F5. It is either set from outside or built from
        /// an ISelectionAutoCompleteProvider in AutoCompleteProviderChanged.
        /// </summary>
        public static readonly DependencyProperty KatalogCommandProperty = DependencyProperty.Register(
            "KatalogCommand", typeof(ICommand), typeof(AutoCompletionTextBox), new PropertyMetadata(null, KatalogCommandChanged)
        );

        /// <summary>
        /// Runs at ContextIdle priority with the current Text after a commit by Enter or by a click
        /// in the list, in place of moving on to the next field.
        /// </summary>
        public static readonly DependencyProperty ExecuteCommandProperty = DependencyProperty.Register(
            "ExecuteCommand", typeof(ICommand), typeof(AutoCompletionTextBox), new PropertyMetadata(null)
        );

        /// <summary>
        /// Searching runs only while this is true and AutoCompleteProvider is not null. When either
        /// is missing, Text follows every edit directly.
        /// </summary>
        public static readonly DependencyProperty UseAutoCompletionProperty = DependencyProperty.Register(
            "UseAutoCompletion", typeof(bool), typeof(AutoCompletionTextBox), new PropertyMetadata(true)
        );

        /// <summary>
        /// Whether the text is selected when the text box gets focus. Null defers to the shared
        /// option read in IsAutoSelect.
        /// </summary>
        public static readonly DependencyProperty AutoSelectProperty = DependencyProperty.Register(
            "AutoSelect", typeof(bool?), typeof(AutoCompletionTextBox), new PropertyMetadata(null)
        );

        public static readonly DependencyProperty HintTextProperty = DependencyProperty.Register(
            "HintText", typeof(string), typeof(AutoCompletionTextBox), new PropertyMetadata(string.Empty)
        );

        public static readonly DependencyProperty ValidationErrorProperty = DependencyProperty.Register(
            "ValidationError", typeof(string), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
            )
        );

        public static readonly DependencyProperty IsValueValidProperty = DependencyProperty.Register(
            "IsValueValid", typeof(bool), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
            )
        );

        public static readonly DependencyProperty IsInvalidProperty = DependencyProperty.Register(
            "IsInvalid", typeof(bool), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
            )
        );

        /// <summary>
        /// Nesting depth of guarded writes, read through IgnoreChange. It is a counter rather than
        /// a flag, so a guarded write started inside another one takes it from 1 to 2 and back to
        /// 1, which leaves the outer guard active.
        /// </summary>
        private int _ignoreChange;

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
            )
        );

        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(
            "TextWrapping", typeof(TextWrapping), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                TextWrapping.NoWrap, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
            )
        );

        /// <summary>
        /// Lets an empty committed text pass the IsNumeric check. Defaults to true.
        /// </summary>
        public static readonly DependencyProperty CanBeEmptyProperty = DependencyProperty.Register(
            "CanBeEmpty", typeof(bool), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                true
            )
        );

        /// <summary>
        /// Committed result. It binds two-way, and an unguarded write reaches OnItemChanged, which
        /// copies its Id and display name into ItemId, Text, SearchText and CurrentItem.
        /// </summary>
        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register(
            "Item", typeof(ISearchResult), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnItemChanged
            )
        );

        /// <summary>
        /// Id of the committed result. An unguarded write looks the result up through the
        /// provider's SearchById and sets Item once the lookup finishes.
        /// </summary>
        public static readonly DependencyProperty ItemIdProperty = DependencyProperty.Register(
            "ItemId", typeof(long?), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnItemIdChanged
            )
        );

        /// <summary>
        /// Makes GetDisplayName show the Name instead of the Number.
        /// </summary>
        public static readonly DependencyProperty ShowItemNameProperty = DependencyProperty.Register(
            "ShowItemName", typeof(bool), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                false
            )
        );

        /// <summary>
        /// Set while a search or lookup runs. It is written from thread-pool tasks, which is why
        /// its accessors go through GetValueSafe and SetValueSafe.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register(
            "IsLoading", typeof(bool), typeof(AutoCompletionTextBox), new FrameworkPropertyMetadata(
                false
            )
        );

        /// <summary>
        /// The catalogue button is shown and wired only while this is true and KatalogCommand is
        /// not null.
        /// </summary>
        public static readonly DependencyProperty ShowKatalogButtonProperty = DependencyProperty.Register(
            "ShowKatalogButton", typeof(bool), typeof(AutoCompletionTextBox), new PropertyMetadata(
                false, ShowKatalogButtonChanged
            )
        );

        /// <summary>
        /// Cancels the running search. Each new search replaces it, and a finishing search clears
        /// it only while it still holds that search's own source.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// The newest search whose results may still be shown. Null once typing, Enter or the
        /// catalogue make pending results outdated.
        /// </summary>
        private Task<IList<ISearchResult>> _searchTask;
        /// <summary>
        /// Template parts. Both stay null until OnApplyTemplate has found them, which is why most
        /// uses test for null.
        /// </summary>
        private TextBoxExt _textBoxExt;
        private Popup _popup;
        /// <summary>
        /// Debounce timer. It exists only while SearchDelay is positive and is stopped on each
        /// tick, so it fires once per burst of changes.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;
        /// <summary>
        /// Catalogue command this control built from the provider. AutoCompleteProviderChanged
        /// compares it with KatalogCommand to tell its own command apart from one set from outside.
        /// </summary>
        private ICommand _providerKatalogCommand;

        static AutoCompletionTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(AutoCompletionTextBox),
                new FrameworkPropertyMetadata(typeof(AutoCompletionTextBox))
            );
        }

        /// <summary>
        /// Looks up the named parts, creates the debounce timer and hooks the text box and list
        /// events. In the designer it does nothing. A missing part throws a VallaliaUiException.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // A positive SearchDelay gets its timer before the part checks, so it exists even when
            // one of the exceptions below is thrown.
            _textBoxExt = GetTemplateChild("TextBox_PART") as TextBoxExt;
            _popup = GetTemplateChild("Popup_PART") as Popup;
            var listBox = GetTemplateChild("ListBox_PART") as ListBox;

            // Background priority makes each tick wait behind input and rendering work on the
            // dispatcher.
            if (SearchDelay > 0)
            {
                _dispatcherTimer = new DispatcherTimer(DispatcherPriority.Background, Dispatcher)
                {
                    Interval = TimeSpan.FromMilliseconds(SearchDelay)
                };

                _dispatcherTimer.Tick += DispatcherTimerOnTick;
            }

            if (_textBoxExt == null)
            {
                throw new VallaliaUiException("AutoCompletionTextBox: Das Template für das Control muss zwingend ein von TextBoxExt ableitendes Control mit dem Namen TextBox_PART enthalten");
            }

            if (_popup == null)
            {
                throw new VallaliaUiException("AutoCompletionTextBox: Das Template für das Control muss zwingend ein von Popup ableitendes Control mit dem Namen Popup_PART enthalten");
            }

            if (listBox == null)
            {
                throw new VallaliaUiException("AutoCompletionTextBox: Das Template für das Control muss zwingend ein von ListBox ableitendes Control mit dem Namen ListBox_PART enthalten");
            }

            // All key, text and focus handling runs on the inner text box.
            _textBoxExt.TextChanged += TextBoxOnTextChanged;
            _textBoxExt.KeyUp += TextBox_OnKeyUp;
            _textBoxExt.PreviewKeyUp += TextBox_OnPreviewKeyUp;
            _textBoxExt.PreviewTextInput += TextBox_OnPreviewTextInput;
            _textBoxExt.LostFocus += TextBox_OnLostFocus;
            _textBoxExt.GotFocus += TextBox_OnGotFocus;
            // The tunnelling preview event lets a click on a result be seen before the list
            // handles it.
            listBox.PreviewMouseLeftButtonDown += Listbox_MouseLeftButtonDown;
        }

        internal TextBoxExt InternalTextBox => _textBoxExt;

        public IList<ISearchResult> SearchResults
        {
            get => (IList<ISearchResult>) GetValue(SearchResultsProperty);
            set => SetValue(SearchResultsProperty, value);
        }

        public int SearchDelay
        {
            get => (int) GetValue(SearchDelayProperty);
            set => SetValue(SearchDelayProperty, value);
        }

        public string SearchText
        {
            get => (string) GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        public int MaxLength
        {
            get => (int) GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public int MaxEntries
        {
            get => (int) GetValue(MaxEntriesProperty);
            set => SetValue(MaxEntriesProperty, value);
        }

        public IAutoCompleteProvider AutoCompleteProvider
        {
            get => (IAutoCompleteProvider) GetValue(AutoCompleteProviderProperty);
            set => SetValue(AutoCompleteProviderProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate) GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public ISearchResult CurrentItem
        {
            get => (ISearchResult) GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public bool IsNumeric
        {
            get => (bool) GetValue(IsNumericProperty);
            set => SetValue(IsNumericProperty, value);
        }

        public bool ShowItemName
        {
            get => (bool) GetValue(ShowItemNameProperty);
            set => SetValue(ShowItemNameProperty, value);
        }

        public ICommand KatalogCommand
        {
            get => (ICommand) GetValue(KatalogCommandProperty);
            set => SetValue(KatalogCommandProperty, value);
        }

        public ICommand ExecuteCommand
        {
            get => (ICommand) GetValue(ExecuteCommandProperty);
            set => SetValue(ExecuteCommandProperty, value);
        }

        public bool UseAutoCompletion
        {
            get => (bool) GetValue(UseAutoCompletionProperty);
            set => SetValue(UseAutoCompletionProperty, value);
        }

        public string HintText
        {
            get => (string) GetValue(HintTextProperty);
            set => SetValue(HintTextProperty, value);
        }

        /// <summary>
        /// Setting true increments the counter and setting false decrements it, so every true must
        /// be paired with a false. The Set helpers below do this in a finally block.
        /// </summary>
        private bool IgnoreChange
        {
            get => _ignoreChange > 0;
            set => _ignoreChange += value ? 1 : -1;
        }

        public bool? AutoSelect
        {
            get => (bool?) GetValue(AutoSelectProperty);
            set => SetValue(AutoSelectProperty, value);
        }

        /// <summary>
        /// An explicit AutoSelect wins; otherwise the shared BuchungFelderAutoSelect option
        /// decides.
        /// </summary>
        private bool IsAutoSelect => AutoSelect ?? CommonOptionsModel.Instance.BuchungFelderAutoSelect;

        public string ValidationError
        {
            get => (string) GetValue(ValidationErrorProperty);
            set => SetValue(ValidationErrorProperty, value);
        }

        public bool IsValueValid
        {
            get => (bool) GetValue(IsValueValidProperty);
            set => SetValue(IsValueValidProperty, value);
        }

        public bool IsInvalid
        {
            get => (bool) GetValue(IsInvalidProperty);
            set => SetValue(IsInvalidProperty, value);
        }

        /// <summary>
        /// Reads 0 and ignores writes until the template has supplied the text box.
        /// </summary>
        public int SelectionStart
        {
            get => _textBoxExt?.SelectionStart ?? 0;
            set
            {
                if (_textBoxExt != null)
                {
                    _textBoxExt.SelectionStart = value;
                }
            }
        }

        public bool IsReadOnly
        {
            get => (bool) GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public TextWrapping TextWrapping
        {
            get => (TextWrapping) GetValue(TextWrappingProperty);
            set => SetValue(TextWrappingProperty, value);
        }

        public bool CanBeEmpty
        {
            get => (bool) GetValue(CanBeEmptyProperty);
            set => SetValue(CanBeEmptyProperty, value);
        }

        public ISearchResult Item
        {
            get => (ISearchResult) GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        public long? ItemId
        {
            get => (long?) GetValue(ItemIdProperty);
            set => SetValue(ItemIdProperty, value);
        }

        /// <summary>
        /// False before the template is applied.
        /// </summary>
        public bool IsPopupOpen => _popup?.IsOpen ?? false;

        public bool IsLoading
        {
            get => this.GetValueSafe<bool>(IsLoadingProperty);
            set => this.SetValueSafe(IsLoadingProperty, value);
        }

        public bool ShowKatalogButton
        {
            get => this.GetValueSafe<bool>(ShowKatalogButtonProperty);
            set => this.SetValueSafe(ShowKatalogButtonProperty, value);
        }


        /// <summary>
        /// Writes Item and ItemId under the guard, so neither change callback runs and Text,
        /// SearchText and CurrentItem are left for the caller to set. The finally block restores
        /// the guard count even if a write throws.
        /// </summary>
        private void SetItem(ISearchResult item)
        {
            try
            {
                IgnoreChange = true;
                Item = item;
                ItemId = item?.Id;
            }
            finally
            {
                IgnoreChange = false;
            }
        }

        /// <summary>
        /// Guarded ItemId write, so no lookup starts.
        /// </summary>
        private void SetItemId(long? itemId)
        {
            try
            {
                IgnoreChange = true;
                ItemId = itemId;
            }
            finally
            {
                IgnoreChange = false;
            }
        }

        /// <summary>
        /// Guarded CurrentItem write, so OnCurrentItemChanged neither rewrites SearchText nor
        /// commits Item.
        /// </summary>
        private void SetCurrentItem(ISearchResult item)
        {
            try
            {
                IgnoreChange = true;
                CurrentItem = item;
            }
            finally
            {
                IgnoreChange = false;
            }
        }

        /// <summary>
        /// Guarded SearchText write, so no search is cancelled or started.
        /// </summary>
        private void SetSearchText(string text)
        {
            try
            {
                IgnoreChange = true;
                SearchText = text;
            }
            finally
            {
                IgnoreChange = false;
            }
        }

        /// <summary>
        /// Guarded Text write, so SearchText is not touched.
        /// </summary>
        private void SetText(string text)
        {
            try
            {
                IgnoreChange = true;
                Text = text;
            }
            finally
            {
                IgnoreChange = false;
            }
        }

        /// <summary>
        /// Spreads an outside change of Item to the other properties. For an item with Number 4711
        /// and ShowItemName false, ItemId takes its Id and Text and SearchText become 4711. A null
        /// item gives a null ItemId and empty texts.
        /// </summary>
        private static void OnItemChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is AutoCompletionTextBox autoCompletionTextBox) || autoCompletionTextBox.IgnoreChange)
            {
                return;
            }

            // Each write goes through a guarded helper, so none re-enters its own callback. In
            // particular, SetSearchText starts no search for the text being shown.
            autoCompletionTextBox.SetItemId(autoCompletionTextBox.Item?.Id);
            var item = autoCompletionTextBox.Item;
            var text = GetDisplayName(autoCompletionTextBox, item);
            autoCompletionTextBox.SetText(text);
            autoCompletionTextBox.SetSearchText(text);
            autoCompletionTextBox.SetCurrentItem(item);
        }

        /// <summary>
        /// Resolves an outside change of ItemId into Item. The Item write happens on the dispatcher
        /// and goes through OnItemChanged, which then writes the found result's Id back under the
        /// guard.
        /// </summary>
        private static void OnItemIdChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is AutoCompletionTextBox control) || control.IgnoreChange)
            {
                return;
            }

            // The continuation runs only for a lookup that completed normally, so a failed lookup
            // leaves Item unchanged. A null id resolves at once to a null Item, which is still set
            // through BeginInvoke.
            control.FindExactly(control.ItemId)
                .ContinueWith(t => control.Dispatcher.BeginInvoke(new Action(() => { control.Item = t.Result; })),
                    TaskContinuationOptions.OnlyOnRanToCompletion
                );
        }

        /// <summary>
        /// Shows and wires the catalogue button when the command changes.
        /// </summary>
        private static void KatalogCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is AutoCompletionTextBox control))
            {
                return;
            }

            // ApplyTemplate builds the template if it is not yet in place. This lets the button
            // part be found even when the command is set before the control is shown.
            control.ApplyTemplate();
            if (!(control.GetTemplateChild("KatalogButton_PART") is Button katalogButton))
            {
                return;
            }

            // The button is visible and wired only when ShowKatalogButton is true and the new
            // command is not null; otherwise it is collapsed and has no command.
            katalogButton.Visibility = control.ShowKatalogButton && e.NewValue is ICommand
                ? Visibility.Visible
                : Visibility.Collapsed;
            katalogButton.Command = control.ShowKatalogButton && e.NewValue is ICommand
                ? control.KatalogCommand
                : null;
        }

        /// <summary>
        /// Applies the same rule as KatalogCommandChanged from the other side: the new flag must be
        /// true and KatalogCommand must be set.
        /// </summary>
        private static void ShowKatalogButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is AutoCompletionTextBox control))
            {
                return;
            }

            control.ApplyTemplate();
            if (!(control.GetTemplateChild("KatalogButton_PART") is Button katalogButton))
            {
                return;
            }

            katalogButton.Visibility =
                (e.NewValue as bool? == true) && control.KatalogCommand != null
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            katalogButton.Command = (e.NewValue as bool? == true) && control.KatalogCommand != null
                ? control.KatalogCommand
                : null;
        }

        /// <summary>
        /// Keeps a provider-built catalogue command in step with the provider. A provider that is
        /// not an ISelectionAutoCompleteProvider removes that command; a selection provider gets a
        /// fresh one, and the button is switched on.
        /// </summary>
        private static void AutoCompleteProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Both fields start out null, so the first provider is handled. Once a different
            // KatalogCommand has been set from outside, provider changes no longer touch it.
            if (!(d is AutoCompletionTextBox control) || control.KatalogCommand != control._providerKatalogCommand)
            {
                return;
            }

            var newProvider = e.NewValue;
            if (!(newProvider is ISelectionAutoCompleteProvider provider))
            {
                // Clearing the field as well as the property keeps the two equal, so the next
                // provider change is handled again.
                control._providerKatalogCommand = null;
                control.SetValue(KatalogCommandProperty, null);
                return;
            }

            // Stops any search so no late result reopens the popup. It then lets the provider pick
            // a result in a window owned by the control's window, starting from the current Item.
            // A null pick leaves everything unchanged.
            control._providerKatalogCommand = new DelegateCommand(o =>
                {
                    control._tokenSource?.Cancel();
                    control._searchTask = null;
                    control._dispatcherTimer?.Stop();
                    control._popup.IsOpen = false;
                    control.IsLoading = false;
                    var selectResult = provider.Select(Window.GetWindow(control).ToWin32Window(), control.Item);
                    if (selectResult == null)
                    {
                        return;
                    }

                    // SetItem commits without running OnItemChanged. The Text write that follows
                    // is unguarded, so OnTextChanged copies the display name into SearchText.
                    control.SetItem(selectResult);
                    control.Text = GetDisplayName(control, selectResult);
                }, null
            );
            // The field is assigned before these writes, so the check at the top still sees the
            // two as equal. If ShowKatalogButton is already true, KatalogCommandChanged shows the
            // button; otherwise the second write does.
            control.SetValue(KatalogCommandProperty, control._providerKatalogCommand);
            control.SetValue(ShowKatalogButtonProperty, true);
        }

        /// <summary>
        /// Matches the timer to the new delay. Going from 0 to 200 creates a timer, from 350 to 200
        /// retimes it, and from 350 to 0 removes it.
        /// </summary>
        private static void OnDelayChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is AutoCompletionTextBox autoCompletionTextBox))
            {
                return;
            }

            if (autoCompletionTextBox.SearchDelay > 0 && autoCompletionTextBox._dispatcherTimer == null)
            {
                autoCompletionTextBox._dispatcherTimer = new DispatcherTimer(
                    DispatcherPriority.Background,
                    autoCompletionTextBox.Dispatcher
                )
                {
                    Interval = TimeSpan.FromMilliseconds(autoCompletionTextBox.SearchDelay)
                };
                autoCompletionTextBox._dispatcherTimer.Tick += autoCompletionTextBox.DispatcherTimerOnTick;
            }
            else if (autoCompletionTextBox.SearchDelay > 0 && autoCompletionTextBox._dispatcherTimer != null)
            {
                // Stopping drops a pending tick, so a search waiting on the old interval runs only
                // after the next SearchText change.
                autoCompletionTextBox._dispatcherTimer.Stop();
                autoCompletionTextBox._dispatcherTimer.Interval =
                    TimeSpan.FromMilliseconds(autoCompletionTextBox.SearchDelay);
            }
            else if (autoCompletionTextBox.SearchDelay <= 0 && autoCompletionTextBox._dispatcherTimer != null)
            {
                // Without a timer, OnSearchTextChanged searches at once on every change.
                autoCompletionTextBox._dispatcherTimer.Stop();
                autoCompletionTextBox._dispatcherTimer.Tick -= autoCompletionTextBox.DispatcherTimerOnTick;
                autoCompletionTextBox._dispatcherTimer = null;
            }
        }

        /// <summary>
        /// Starts the search for each unguarded SearchText change.
        /// </summary>
        private static void OnSearchTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is AutoCompletionTextBox control) || control.IgnoreChange)
            {
                return;
            }

            // Cancelling and forgetting _searchTask happen before the provider check, so results
            // of an earlier search are discarded even when searching has just been turned off.
            control._tokenSource?.Cancel();
            control._searchTask = null;
            if (control.AutoCompleteProvider == null || !control.UseAutoCompletion)
            {
                return;
            }

            // Stopping and starting restarts the interval. With 350 ms, keys typed 100 ms apart
            // give a single search, 350 ms after the last key.
            if (control._dispatcherTimer != null)
            {
                control._dispatcherTimer.Stop();
                control._dispatcherTimer.Start();
            }
            else
            {
                SearchingResults(control)
                    .ContinueWith(t => SearchingResultsFinished(t, control),
                        TaskContinuationOptions.OnlyOnRanToCompletion
                    );
            }
        }

        /// <summary>
        /// Starts one provider search on the thread pool and records it as the current search.
        /// </summary>
        private static Task<IList<ISearchResult>> SearchingResults(AutoCompletionTextBox control)
        {
            // Empty text stores a completed null task as the current search, so
            // SearchingResultsFinished accepts it, clears CurrentItem and closes the popup.
            if (string.IsNullOrEmpty(control?.SearchText))
            {
                if (control != null)
                {
                    control.IsLoading = false;
                }

                return control._searchTask = Task.FromResult<IList<ISearchResult>>(null);
            }

            // Provider, text and limit are read here on the dispatcher thread, because dependency
            // properties belong to that thread and the task body runs on the thread pool.
            var provider = control.AutoCompleteProvider;
            var searchText = control.SearchText;
            var maxEntries = control.MaxEntries;

            if (control._popup != null)
            {
                control._popup.IsOpen = false;
            }

            // Cancels the previous search before a new source is made. The local copies let the
            // task body refer to its own source after the field has moved on.
            control._tokenSource?.Cancel();
            control._tokenSource = new CancellationTokenSource();
            var source = control._tokenSource;
            var cancellationToken = control._tokenSource.Token;

            // Passing the token to Task.Run and checking it first make a search that is cancelled
            // before it starts end as cancelled, so the OnlyOnRanToCompletion continuations skip
            // it.
            return control._searchTask = Task.Run(() =>
                {
                    try
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        control.IsLoading = true;

                        // Only a cancelable provider sees the token. A plain provider's search
                        // runs to its end, and its result is later dropped by the _searchTask
                        // check.
                        return provider is ICancelableAutoCompleteProvider cancelableProvider
                            ? cancelableProvider.Search(searchText, maxEntries, cancellationToken)
                            : provider.Search(searchText, maxEntries);
                    }
                    finally
                    {
                        // A cancelled search leaves IsLoading alone, so it does not clear the flag
                        // for the search that replaced it.
                        if (!source.IsCancellationRequested)
                        {
                            control.IsLoading = false;
                        }

                        // Clears the field only if it still holds this search's source, so a newer
                        // search's source is kept.
                        Interlocked.CompareExchange(ref control._tokenSource, null, source);

                        // Disposed on the dispatcher, where the field is cancelled, so a cancel
                        // never meets a disposed source.
                        var finished = source;
                        control.Dispatcher.BeginInvoke(new Action(() => finished.TryDispose()));
                        source = null;
                    }
                }, cancellationToken
            );
        }

        /// <summary>
        /// Applies a finished search on the dispatcher.
        /// </summary>
        private static void SearchingResultsFinished(Task<IList<ISearchResult>> t, AutoCompletionTextBox control)
        {
            control.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // This runs on the dispatcher, where _searchTask is written, so a reference
                    // comparison is enough to ignore outdated tasks. Reading t.Result neither
                    // blocks nor throws, because the continuation runs only for completed tasks.
                    if (t != control._searchTask)
                    {
                        return;
                    }

                    control.SearchResults = t.Result;

                    if (control.SearchResults == null)
                    {
                        control.SetCurrentItem(null);
                        if (control._popup != null)
                        {
                            control._popup.IsOpen = false;
                        }

                        return;
                    }

                    // The first result is highlighted under the guard, so SearchText keeps the
                    // typed text instead of taking the result's number. An empty list closes the
                    // popup and leaves CurrentItem as it was.
                    if (control.SearchResults.Any())
                    {
                        control.SetCurrentItem(control.SearchResults.First());
                        if (control._popup != null)
                        {
                            control._popup.IsOpen = true;
                        }
                    }
                    else if (control._popup != null)
                    {
                        control._popup.IsOpen = false;
                    }
                }
            ));
        }

        /// <summary>
        /// Stopping first makes the timer one-shot; the next SearchText change starts it again.
        /// </summary>
        private void DispatcherTimerOnTick(object sender, EventArgs eventArgs)
        {
            _dispatcherTimer.Stop();
            SearchingResults(this)
                .ContinueWith(t => SearchingResultsFinished(t, this),
                    TaskContinuationOptions.OnlyOnRanToCompletion
                );
        }

        /// <summary>
        /// While autocompletion is inactive, Text follows SearchText on every edit. While it is
        /// active, Text changes only through a commit, the catalogue or Item.
        /// </summary>
        private void TextBoxOnTextChanged(object sender, TextChangedEventArgs args)
        {
            if (IgnoreChange)
            {
                return;
            }

            if (UseAutoCompletion && AutoCompleteProvider != null)
            {
                return;
            }

            Text = SearchText;
        }

        /// <summary>
        /// Copies an outside Text change into SearchText under the guard, so the new text starts no
        /// search.
        /// </summary>
        private static void OnTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is AutoCompletionTextBox control) || control.IgnoreChange)
            {
                return;
            }

            control.SetSearchText(control.Text);
        }

        /// <summary>
        /// When focus lands on the outer control itself, it is passed on so that it does not stay
        /// there. Focus coming back from the inner text box moves to the previous element, so
        /// Shift+Tab can leave the control; any other arrival moves forward.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            if (!Equals(e.NewFocus, this))
            {
                return;
            }

            MoveFocus(Equals(e.OldFocus, _textBoxExt)
                ? new TraversalRequest(FocusNavigationDirection.Previous)
                : new TraversalRequest(FocusNavigationDirection.Next)
            );
        }

        /// <summary>
        /// Turns an outside change of CurrentItem into a commit.
        /// </summary>
        private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is AutoCompletionTextBox control) || control.IgnoreChange)
            {
                return;
            }

            // The comparison yields null when CurrentItem or its Number is null, and null != false
            // is true, so those cases return just as an equal Number does. Only a non-null Number
            // that differs from SearchText goes on: Number 4711 with SearchText 47 continues,
            // while 4711 with 4711 returns.
            if (control.CurrentItem?.Number?.Equals(control.SearchText, StringComparison.InvariantCultureIgnoreCase) !=
                false)
            {
                return;
            }

            // This write is unguarded, so it also passes through OnSearchTextChanged.
            control.SearchText = control.CurrentItem.Number ?? control.CurrentItem.Name;
            if (control.CurrentItem == null)
            {
                return;
            }

            // Committing through Item lets OnItemChanged set ItemId, Text, SearchText and
            // CurrentItem.
            control.Item = control.CurrentItem;
        }

        /// <summary>
        /// Handles Enter, Up, Down, F5 and Tab before the text box's own key-up handling.
        /// </summary>
        public void TextBox_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Stopping the timer and dropping _searchTask keep any pending or running
                    // search from reopening the popup after the commit.
                    _dispatcherTimer?.Stop();
                    _searchTask = null;
                    if (CurrentItem != null)
                    {
                        // Commits the highlighted entry from the open popup.
                        if (_popup?.IsOpen == true)
                        {
                            Item = CurrentItem;
                            SearchResults = null;
                            _popup.IsOpen = false;
                            var previous = Text;
                            var displayName = CurrentItem is not null
                                ? GetDisplayName(this, CurrentItem)
                                : SearchText;
                            // Applies the numeric rule shared by every commit. With IsNumeric
                            // true, a display name of 12 is taken, 12a keeps the previous Text,
                            // and an empty name is taken only while CanBeEmpty is true.
                            Text = !IsNumeric || int.TryParse(displayName, out _) || CanBeEmpty && string.IsNullOrEmpty(displayName)
                                ? displayName
                                : previous;
                            SetSearchText(Text);
                            // Without ExecuteCommand the key stays unhandled, so TextBox_OnKeyUp
                            // sees Enter with the popup closed and jumps to the next field.
                            if (ExecuteCommand == null)
                            {
                                break;
                            }

                            // Text is read when the command runs at ContextIdle, after the commit
                            // above has settled.
                            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                                {
                                    ExecuteCommand.Execute(Text);
                                }
                            ));

                            e.Handled = true;
                            break;
                        }
                    }

                    // Commits without an open popup, using the highlighted item or, when nothing
                    // is highlighted, the typed text. Both values are captured before the Item
                    // write, because OnItemChanged rewrites Text and SearchText.
                    var previousText = Text;
                    var current = CurrentItem is not null ? GetDisplayName(this, CurrentItem) : SearchText;
                    // When CurrentItem is null, this clears Item, and OnItemChanged then empties
                    // Text if Item held a value. The next line puts the captured text back.
                    Item = CurrentItem;
                    Text = !IsNumeric || int.TryParse(current, out _) || CanBeEmpty && string.IsNullOrEmpty(current)
                        ? current
                        : previousText;
                    if (_popup != null)
                    {
                        _popup.IsOpen = false;
                    }

                    SearchResults = null;
                    SetCurrentItem(null);
                    SetSearchText(Text);
                    // Shift+Enter jumps left and Enter jumps right. The direction is captured now
                    // because the jump waits for the lookup below.
                    var direction = Keyboard.Modifiers == ModifierKeys.Shift
                        ? FocusHandler.FieldJumpDirection.Left
                        : FocusHandler.FieldJumpDirection.Right;
                    // Marking the key handled keeps TextBox_OnKeyUp from jumping before the lookup
                    // has finished.
                    e.Handled = true;
                    // Resolves the committed text to a single result through the provider's
                    // SearchUnique and makes that result Item, or null when there is none. Only
                    // then does focus move on or ExecuteCommand run.
                    FindExactly(SearchText)
                        .ContinueWith(t => this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Item = t.Result;
                                    if (ExecuteCommand == null)
                                    {
                                        FocusHandler.FieldJumping(this, true, direction);
                                        FocusHandler.FocusPreviousOrNextElement(this, true);
                                    }
                                    else
                                    {
                                        this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                            new Action(() => { ExecuteCommand.Execute(Text); })
                                        );
                                    }
                                }
                            )),
                            TaskContinuationOptions.OnlyOnRanToCompletion
                        );
                    break;
                case Key.Up:
                    // Up moves the highlight only when there are at least two results and the
                    // popup is not closed.
                    if (_popup?.IsOpen == false || SearchResults == null || SearchResults.Count < 2)
                    {
                        break;
                    }

                    // No highlight counts as index 0, so Up from nothing or from the first entry
                    // wraps to the last. With 3 results, 0 becomes -1 and then 2.
                    var previousIndex = CurrentItem == null
                        ? 0
                        : SearchResults.IndexOf(CurrentItem);

                    if (--previousIndex < 0)
                    {
                        previousIndex = SearchResults.Count - 1;
                    }

                    // Both writes are guarded, so the text box shows the highlighted entry's
                    // display name without a new search. Selecting all lets the next keystroke
                    // replace it.
                    SetCurrentItem(SearchResults[previousIndex]);
                    SetSearchText(GetDisplayName(this, SearchResults[previousIndex]));
                    _textBoxExt?.SelectAll();
                    e.Handled = true;
                    break;
                case Key.Down:
                    if (_popup?.IsOpen == false || SearchResults == null || SearchResults.Count < 2)
                    {
                        break;
                    }

                    if (SearchResults.Count < 2)
                    {
                        break;
                    }

                    // No highlight counts as the last index, so Down from nothing lands on the
                    // first entry. With 3 results, 2 becomes 3 and wraps to 0.
                    var nextIndex = CurrentItem == null
                        ? SearchResults.Count - 1
                        : SearchResults.IndexOf(CurrentItem);

                    if (++nextIndex > SearchResults.Count - 1)
                    {
                        nextIndex = 0;
                    }

                    SetCurrentItem(SearchResults[nextIndex]);
                    SetSearchText(GetDisplayName(this, SearchResults[nextIndex]));
                    _textBoxExt?.SelectAll();
                    e.Handled = true;

                    break;
                // Opens the catalogue only when a command exists, and an empty SearchText first
                // clears Item. The command runs later at ContextIdle with SearchText as it was at
                // the key press.
                case Key.F5:
                    if (KatalogCommand == null)
                    {
                        break;
                    }

                    e.Handled = true;
                    if (string.IsNullOrEmpty(SearchText))
                    {
                        Item = null;
                    }

                    Dispatcher.Dispatch(s =>
                        {
                            KatalogCommand?.Execute(s);
                        }, SearchText, DispatcherPriority.ContextIdle
                    );
                    break;
                // Stops the debounce so a pending search does not run after focus has moved away.
                case Key.Tab:
                    _dispatcherTimer?.Stop();
                    break;
            }
        }

        /// <summary>
        /// Handles Enter and Escape after PreviewKeyUp.
        /// </summary>
        public void TextBox_OnKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // The jump happens only when PreviewKeyUp left Enter unhandled, as after a popup
                // commit without ExecuteCommand, and the popup is closed.
                case Key.Return:
                    if (IsPopupOpen)
                    {
                        return;
                    }

                    var direction = Keyboard.Modifiers == ModifierKeys.Shift
                        ? FocusHandler.FieldJumpDirection.Left
                        : FocusHandler.FieldJumpDirection.Right;
                    FocusHandler.FieldJumping(this, true, direction);
                    FocusHandler.FocusPreviousOrNextElement(this, true);

                    break;
                // Escape does nothing while the popup exists and is closed. Otherwise it closes
                // the list, drops the highlight and restores the committed Item's display name, or
                // keeps the typed text when there is no Item. The guarded write starts no search.
                case Key.Escape:
                    _dispatcherTimer?.Stop();
                    if (_popup?.IsOpen == false)
                    {
                        return;
                    }

                    if (_popup != null)
                    {
                        _popup.IsOpen = false;
                    }

                    SearchResults = null;
                    SetCurrentItem(null);
                    SetSearchText(Item != null ? GetDisplayName(this, Item) : SearchText);
                    e.Handled = true;

                    break;
            }
        }

        /// <summary>
        /// Filters typing only while autocompletion is inactive and IsNumeric is set. Each text
        /// input must parse as an int, so 7 passes while a letter, a minus or a plus sign is
        /// rejected.
        /// </summary>
        private void TextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (UseAutoCompletion && AutoCompleteProvider != null)
            {
                return;
            }

            if (!IsNumeric)
            {
                return;
            }

            e.Handled = !int.TryParse(e.Text, out _);
        }

        /// <summary>
        /// Discards any leftover typed text by resetting SearchText to the committed Text under the
        /// guard, then selects all if IsAutoSelect says so.
        /// </summary>
        private void TextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            SetSearchText(Text);
            if (IsAutoSelect)
            {
                _textBoxExt?.SelectAll();
            }
        }

        /// <summary>
        /// Commits on leaving the text box, much like Enter, and then reconciles Item with the text
        /// box's text.
        /// </summary>
        private void TextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            _dispatcherTimer?.Stop();
            if (_popup != null)
            {
                _popup.IsOpen = false;
            }

            var previous = Text;
            var current = CurrentItem is not null ? GetDisplayName(this, CurrentItem) : SearchText;
            Text = !IsNumeric || int.TryParse(current, out _) || CanBeEmpty && string.IsNullOrEmpty(current)
                ? current
                : previous;
            SearchResults = null;
            SetSearchText(Text);

            try
            {
                // An empty text clears Item. A text equal to the Item's Number or Name, ignoring
                // case, keeps Item and returns; the finally block still clears CurrentItem.
                if (string.IsNullOrWhiteSpace(_textBoxExt?.Text))
                {
                    Item = null;
                }

                var updateItem = false;
                if (!string.IsNullOrWhiteSpace(_textBoxExt?.Text) && Item == null)
                {
                    updateItem = true;
                }
                else if (!string.IsNullOrWhiteSpace(_textBoxExt?.Text) && Item != null)
                {
                    var item = Item;
                    if (item == null
                        || string.Equals(item.Number, _textBoxExt?.Text,
                            StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(item.Name, _textBoxExt?.Text,
                            StringComparison.InvariantCultureIgnoreCase))
                    {
                        return;
                    }

                    updateItem = true;
                }

                if (updateItem)
                {
                    // Any other text is resolved through SearchUnique. Text is first cleared under
                    // the guard; a match then becomes Item, whose callback sets Text again, and no
                    // match empties the text box.
                    FindExactly(_textBoxExt?.Text)
                        .ContinueWith(t => this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                SetText(null);

                                var foundItem = t.Result;
                                if (foundItem != null)
                                {
                                    Item = foundItem;
                                }
                                else if (_textBoxExt != null)
                                {
                                    _textBoxExt.Text = GetDisplayName(this, null);
                                }
                            }
                        )), TaskContinuationOptions.OnlyOnRanToCompletion
                    );
                }
            }
            finally
            {
                // Runs on every path, including the early return. The null value stops at
                // OnCurrentItemChanged's first check.
                CurrentItem = null;
            }
        }

        /// <summary>
        /// Looks a result up by id on the thread pool. A null id, or a null provider, yields a null
        /// result; IsLoading is set for the duration and reset in the finally block.
        /// </summary>
        private Task<ISearchResult> FindExactly(long? id)
        {
            if (!id.HasValue)
            {
                return Task.FromResult<ISearchResult>(null);
            }

            var provider = AutoCompleteProvider;
            return Task.Factory.StartNew(() =>
                {
                    try
                    {
                        IsLoading = true;
                        return provider?.SearchById(id.Value);
                    }
                    finally
                    {
                        IsLoading = false;
                    }
                }
            );
        }

        /// <summary>
        /// Looks up the single result matching the text through SearchUnique. An empty text or a
        /// null provider yields null, and the provider is captured on the dispatcher thread before
        /// the task starts.
        /// </summary>
        private Task<ISearchResult> FindExactly(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Task.FromResult<ISearchResult>(null);
            }

            var provider = AutoCompleteProvider;
            return Task.Run(() =>
                {
                    try
                    {
                        IsLoading = true;
                        return provider?.SearchUnique(text);
                    }
                    finally
                    {
                        IsLoading = false;
                    }
                }
            );
        }

        /// <summary>
        /// Returns the Number, unless ShowItemName is set or the Number is empty, in which case it
        /// returns the Name. A null item gives an empty string. Number 4711 with Name Cash shows
        /// 4711, or Cash when ShowItemName is true.
        /// </summary>
        private static string GetDisplayName(AutoCompletionTextBox control, ISearchResult item)
        {
            if (item == null)
            {
                return string.Empty;
            }

            if (control?.ShowItemName != true)
            {
                if (!string.IsNullOrEmpty(item.Number))
                {
                    return item.Number;
                }
            }

            return item.Name;
        }

        /// <summary>
        /// Selects the text box's whole text. Does nothing before the template is applied.
        /// </summary>
        public void SelectAll()
        {
            _textBoxExt?.SelectAll();
        }

        /// <summary>
        /// Finds the list item under the mouse, either directly or as an ancestor of the element
        /// hit inside the item template. A press outside any item is ignored and left unhandled.
        /// </summary>
        private void Listbox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.DirectlyOver is not ListBoxItem item)
            {
                item = Mouse.DirectlyOver is FrameworkElement element
                    ? WpfHelper.FindAncestor<ListBoxItem>(element)
                    : null;
            }

            if (item != null)
            {
                PopupItemLeftButtonDown(item, e);
            }
        }

        /// <summary>
        /// Commits the clicked result in the same way as Enter commits the highlighted one.
        /// </summary>
        private void PopupItemLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!((sender as ListBoxItem)?.DataContext is ISearchResult searchResult))
            {
                return;
            }

            if (_popup != null)
            {
                _popup.IsOpen = false;
            }

            // This guarded write skips OnCurrentItemChanged, so SearchText is not written
            // unguarded and no search starts. The following Item write commits the selection.
            SetCurrentItem(searchResult);
            Item = searchResult;
            // Uses the same capture-then-check pattern as the Enter commit. Since CurrentItem was
            // just set, current holds the clicked result's display name.
            var previousText = Text;
            var current = CurrentItem is not null ? GetDisplayName(this, CurrentItem) : SearchText;
            Text = !IsNumeric || int.TryParse(current, out _) || CanBeEmpty && string.IsNullOrEmpty(current)
                ? current
                : previousText;
            SearchResults = null;
            SetCurrentItem(null);
            SetSearchText(Text);
            // Marking the preview press handled keeps the list from processing it further.
            // ExecuteCommand then runs at ContextIdle with the committed Text.
            e.Handled = true;
            if (ExecuteCommand != null)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                    {
                        ExecuteCommand.Execute(Text);
                    }
                ));
            }
        }
    }
}
