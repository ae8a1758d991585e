/*
 * Code-behind for a WPF user control that adapts its grids to the ApplicationModel in its data
 * context and to the shared CommonOptionsModel singleton. It also forwards mouse, keyboard and
 * focus events to that model. When the data context changes, the control moves its PropertyChanged
 * handlers from the old model to the new one and hands the model a reference to itself. It then
 * applies the current IsUnlocked state at once, and Loaded/Unloaded attach and detach the same
 * options handler. Column 0 of BuchungenGrid follows IsUnlocked, column 1 follows whether the
 * current account is read-only, and HistoricView swaps the grid columns holding the account list
 * and the detail panel.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;

using Binding = System.Windows.Data.Binding;
using ComboBox = System.Windows.Controls.ComboBox;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.Forms.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Controls
{
    /// <summary>
    /// Interaction logic for KamControl.xaml
    /// </summary>
    public sealed partial class KamControl : UserControl
    {
        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>The instance.</value>
        internal static KamControl Instance { get; private set; }

        #region Construction / Destruction ///////////////////////////////////
        /// <summary>
        /// Instance is set before InitializeComponent, so the static Instance always refers to the
        /// most recently constructed control, even if several exist.
        /// </summary>
        public KamControl()
        {
            Instance = this;
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
            // Detaching on Unloaded keeps the long-lived options singleton from holding a
            // reference to this control; Loaded attaches it again when the control returns.
            Unloaded += (s, e) => CommonOptionsModel.Instance.PropertyChanged -= CommonOptionsModel_PropertyChanged;
            Loaded += (s, e) =>
            {
                if (!(DataContext is ApplicationModel))
                    return;
                // Removing before adding keeps exactly one subscription when OnDataContextChanged
                // has already attached the handler or Loaded fires more than once. The synthetic
                // IsUnlocked event that follows applies the current state without waiting for a
                // real change.
                CommonOptionsModel.Instance.PropertyChanged -= CommonOptionsModel_PropertyChanged;
                CommonOptionsModel.Instance.PropertyChanged += CommonOptionsModel_PropertyChanged;
                CommonOptionsModel_PropertyChanged(CommonOptionsModel.Instance, new PropertyChangedEventArgs(nameof(CommonOptionsModel.IsUnlocked)));
            };
        }

        /// <summary>
        /// The options handler is detached unconditionally, so a data context that is not an
        /// ApplicationModel leaves the control listening to neither model.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyPropertyChangedEventArgs.OldValue is ApplicationModel oldModel)
                oldModel.PropertyChanged -= ApplicationModelOnPropertyChanged;
            CommonOptionsModel.Instance.PropertyChanged -= CommonOptionsModel_PropertyChanged;

            if (!(DataContext is ApplicationModel model))
                return;

            model.PropertyChanged += ApplicationModelOnPropertyChanged;
            // Gives the model a back reference to this control.
            model.Control = this;

            CommonOptionsModel.Instance.PropertyChanged += CommonOptionsModel_PropertyChanged;
            CommonOptionsModel_PropertyChanged(CommonOptionsModel.Instance, new PropertyChangedEventArgs(nameof(CommonOptionsModel.IsUnlocked)));
        }

        private void ApplicationModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(DataContext is ApplicationModel model))
                return;

            if (e.PropertyName != nameof(ApplicationModel.CurrentKonto))
                return;

            // The ?? binds tighter than ?:, so the condition is (ReadOnly ?? true): a null
            // CurrentKonto counts as read-only. Example: a null account gives width 0 and an
            // editable account gives width 30. MinWidth is set alongside so that a width of 0 is
            // actually allowed.
            BuchungenGrid.Columns[1].Width = model.CurrentKonto?.ReadOnly ?? true ? new DataGridLength(0) : new DataGridLength(30);
            BuchungenGrid.Columns[1].MinWidth = model.CurrentKonto?.ReadOnly ?? true ? 0 : 30;
        }

        private void CommonOptionsModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsUnlocked matters here; other option changes leave the grid untouched.
            if (e.PropertyName != nameof(CommonOptionsModel.IsUnlocked))
                return;

            // Unlocked shows column 0 at 40 units, otherwise it collapses to 0, with MinWidth kept
            // in step for the same reason as column 1.
            BuchungenGrid.Columns[0].Width = CommonOptionsModel.Instance.IsUnlocked ? new DataGridLength(40) : new DataGridLength(0);
            BuchungenGrid.Columns[0].MinWidth = CommonOptionsModel.Instance.IsUnlocked ? 40 : 0;
        }

        #endregion Construction / Destruction ////////////////////////////////

        /// <summary>
        /// Swaps the account list and the detail panel (FormsControl binds it to the option
        /// OptionsModel.ControlsVertauschen).
        /// </summary>
        public static readonly DependencyProperty HistoricViewProperty = DependencyProperty.Register(
            nameof(HistoricView), typeof(bool), typeof(KamControl), new PropertyMetadata(false, OnHistoricViewChanged));

        /// <summary>
        /// CLR wrapper over HistoricViewProperty; setting it in code triggers the same column swap
        /// as a binding does.
        /// </summary>
        public bool HistoricView
        {
            get => (bool)GetValue(HistoricViewProperty);
            set => SetValue(HistoricViewProperty, value);
        }

        /// <summary>
        /// The callback runs only when the effective value changes. Each change therefore swaps the
        /// columns once, and two changes restore the layout. Nothing happens unless the control's
        /// Content is a Grid.
        /// </summary>
        private static void OnHistoricViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!((d as KamControl)?.Content is Grid grid))
                return;

            // The account list (column 0) and the detail panel (column 3) change places.
            foreach (UIElement child in grid.Children)
            {
                var column = Grid.GetColumn(child);
                // 3 - column maps 0 to 3 and 3 to 0, so children in columns 1 and 2, such as
                // splitters, stay where they are.
                if (column == 0 || column == 3)
                    Grid.SetColumn(child, 3 - column);
            }
        }

        #region Event handler ////////////////////////////////////////////////
        /// <summary>
        /// OverrideCursor is application-wide, so the leave handler must clear it to null to
        /// restore normal cursors everywhere.
        /// </summary>
        private void SplitterMouseEnterWe(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.SizeWE;
        }
        private void SplitterMouseLeaveWe(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// A column without a sort direction is marked Descending before the grid's own sorting
        /// runs; e.Handled stays false, so the DataGrid still performs its default sort.
        /// </summary>
        private void KontenGridOnSorting(object sender, DataGridSortingEventArgs e)
        {
            if (!(e.Column.SortDirection.HasValue))
                e.Column.SortDirection = System.ComponentModel.ListSortDirection.Descending;
        }
        /// <summary>
        /// Reacts only to the second click of a double click on a BankKonto row element. el.Name
        /// tells the model which cell was clicked, and the event is marked handled only when the
        /// model returns true; a missing model yields null, which is not true.
        /// </summary>
        private void KontenGridCellMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2)
                return;

            if (!(sender is FrameworkElement el))
                return;

            if (!(el.DataContext is BankKonto konto))
                return;

            if ((DataContext as ApplicationModel)?.KontenGridCellDoubleClicked(konto, el.Name) == true)
                e.Handled = true;
        }

        private void BuchungenGridOnSorting(object sender, DataGridSortingEventArgs e)
        {
            if (!(e.Column.SortDirection.HasValue))
                e.Column.SortDirection = System.ComponentModel.ListSortDirection.Descending;
        }
        /// <summary>
        /// Same pattern as the account grid, but for AuszugBuchung items and the model's cell
        /// double-click handler.
        /// </summary>
        private void BuchungenGridMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2)
                return;

            if (!(sender is FrameworkElement el))
                return;

            if (!(el.DataContext is AuszugBuchung buchung))
                return;

            if ((DataContext as ApplicationModel)?.BuchungenGridCellDoubleClicked(buchung, el.Name) == true)
                e.Handled = true;
        }
        /// <summary>
        /// Wired to MouseDoubleClick, so no ClickCount check is needed; the model decides whether
        /// the row double click is consumed.
        /// </summary>
        private void BuchungenGridRowOnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is FrameworkElement el))
                return;

            if (!(el.DataContext is AuszugBuchung buchung))
                return;

            if ((DataContext as ApplicationModel)?.BuchungenGridRowDoubleClicked(buchung) == true)
                e.Handled = true;
        }

        /// <summary>
        /// Ctrl state is read at the moment of the event (either Ctrl key). The final true marks a
        /// selection still in progress, while the mouse-up handler below passes false for a
        /// finished selection.
        /// </summary>
        private void VerwendungsZweckSnippetSelected(object sender, RoutedEventArgs e)
        {
            (DataContext as ApplicationModel)?.VerwendungsZweckSnippetSelected((sender as TextBox)?.SelectedText,
                                                                               (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)),
                                                                               true);
        }
        /// <summary>
        /// Start and length arrive as nullable ints and are null when the sender is not a TextBox.
        /// </summary>
        private void Snippet_OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            (DataContext as ApplicationModel)?.SnippetSelectionChanged((sender as TextBox)?.SelectionStart, (sender as TextBox)?.SelectionLength);
        }
        private void VerwendungsZweckSnippetSelectionDone(object sender, MouseButtonEventArgs e)
        {
            (DataContext as ApplicationModel)?.VerwendungsZweckSnippetSelected((sender as TextBox)?.SelectedText,
                                                                               (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)),
                                                                               false);
        }

        /// <summary>
        /// Double clicks that start inside a TextBoxExt within the list are ignored, so
        /// double-clicking to select text there does not also count as a double click on the list
        /// item.
        /// </summary>
        private void TextListDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement fe)
            {
                TextBoxExt tb = fe.TryFindParent<TextBoxExt>();
                if (tb != null)
                    return;
            }

            (DataContext as ApplicationModel)?.TextListDoubleClicked((sender as ListBox)?.SelectedItem, (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)));
        }

        private void ZuordnungDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            (DataContext as ApplicationModel)?.ZuordnungDoubleClicked((sender as ListBox)?.SelectedItem, (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)));
        }
        /// <summary>
        /// Only single clicks are forwarded. The sender is expected to be a DockPanel whose
        /// DataContext is the clicked item, and Handled takes the model's result, falling back to
        /// false when there is no model.
        /// </summary>
        private void ZuordnungClicked(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
                e.Handled = (DataContext as ApplicationModel)?.ZuordnungClicked((sender as DockPanel)?.DataContext, (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))) ?? false;
        }

        /// <summary>
        /// A double click on a hit icon opens the reference summary for its MoeglicheZuordnung;
        /// other items and single clicks are ignored.
        /// </summary>
        private void TrefferIconClicked(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2)
                return;

            if (!(sender is FrameworkElement el))
                return;

            if (!(el.DataContext is MoeglicheZuordnung zuordnung))
                return;

            (DataContext as ApplicationModel)?.ShowVerweisSummary(zuordnung);
        }

        #endregion Event handler /////////////////////////////////////////////


        #region Snippet Behaviour ////////////////////////////////////////////
        /// <summary>
        /// Inserts a line break at the cursor position when return is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void SnippetOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return is taken over completely: marking it handled stops the default key handling,
            // and the text is rebuilt by hand.
            if (e.Key != Key.Return)
                return;

            e.Handled = true;

            int cursorPosition = SnippetBox.SelectionStart;
            int selectionLength = SnippetBox.SelectionLength;

            // Any selection is replaced by the line break. Example: text "abcdef" with
            // SelectionStart 2 and SelectionLength 2 gives "ab" + NewLine + "ef".
            string txt = SnippetBox.Text.Substring(0, cursorPosition) +
                         Environment.NewLine +
                         (selectionLength > 0
                             ? SnippetBox.Text.Substring(cursorPosition + selectionLength)
                             : SnippetBox.Text.Substring(cursorPosition));

            SnippetBox.SetValue(TextBox.TextProperty, txt);

            // The caret goes right after the inserted line break: in the example, 2 +
            // NewLine.Length, with nothing selected.
            SnippetBox.SelectionStart = cursorPosition + Environment.NewLine.Length;
            SnippetBox.SelectionLength = 0;
        }

        /// <summary>
        /// Swallows the release of the return key.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void SnippetOnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // The key release is marked handled too, so no other handler sees half of a Return
            // keystroke.
            if (e.Key != Key.Return)
                return;

            e.Handled = true;
        }

        /// <summary>
        /// Stores the focused field in the model.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void SnippetBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // FocusField is written only when it differs, and the string must match the name the
            // model uses for this field.
            if (!(DataContext is IFocusHandlerFocusModel model))
                return;

            if (model.FocusField == "SnippetBox")
                return;

            model.FocusField = "SnippetBox";
        }

        /// <summary>
        /// Handles the lost focus of the snippet box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void SnippetBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same focus bookkeeping as the snippet box, recording "SucheTextBox".
        /// </summary>
        private void SucheTextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is IFocusHandlerFocusModel model))
                return;

            if (model.FocusField == "SucheTextBox")
                return;

            model.FocusField = "SucheTextBox";
        }

        private void SucheTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same focus bookkeeping, recording "DummyBox".
        /// </summary>
        private void DummyBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is IFocusHandlerFocusModel model))
                return;

            if (model.FocusField == "DummyBox")
                return;

            model.FocusField = "DummyBox";
        }

        private void DummyBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The tooltip is rebuilt by the model on every mouse enter from the booking's KamBuchung,
        /// so it reflects comments added since the last hover.
        /// </summary>
        private void BuchungKommentarTextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!(DataContext is ApplicationModel model))
                return;

            if (!(sender is TextBlock tx))
                return;

            if (!(tx.DataContext is AuszugBuchung buchung))
                return;

            tx.ToolTip = model.CreateBuchungKommentareToolTip(buchung.Umsatz.KamBuchung);
        }

        /// <summary>
        /// Example: a count of 2 shows "2 Dokument(e) zugeordnet"; a count of 0 sets the tooltip to
        /// null, so none is shown.
        /// </summary>
        private void BuchungDokumentTextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!(sender is TextBlock tx))
                return;

            if (!(tx.DataContext is AuszugBuchung buchung))
                return;

            tx.ToolTip = buchung.Umsatz.KamBuchung.TransferDokumenteCount > 0
                             ? $"{buchung.Umsatz.KamBuchung.TransferDokumenteCount} Dokument(e) zugeordnet"
                             : null;
        }
        #endregion Snippet Behaviour /////////////////////////////////////////
    }
}
