/*
 * Turns keyboard input in a payment matching dialog into commands and methods on the
 * OposAusgleichViewModel taken from DataContext. Escape anywhere in the window aborts. The search
 * box moves into the grid or saves, and passes its other keys to OnGlobalKeyUp for F2, F3 and
 * Ctrl+F. The grid's preview key handler maps Return, Ctrl and Ctrl+Shift shortcuts to commands on
 * the selected item or on all items. ValidateDataGridFocus and FocusDataGridSelectedItem may be
 * called from a non-UI thread; each then re-posts itself to the dispatcher at ApplicationIdle
 * priority.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.UI.ViewModels;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    ///     Interaction logic for OposAusgleichDialog.xaml
    /// </summary>
    internal partial class OposAusgleichDialog : WindowBaseExt, IOposAusgleichDialog
    {
        public OposAusgleichDialog()
        {
            InitializeComponent();

            KeyUp += OnKeyUp;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // After the first render, focus goes to the grid or to the search box depending on how
            // many rows are loaded.
            ValidateDataGridFocus(DataGrid.Items.Count);
        }

        /// <summary>
        /// Null when DataContext is not this view model, which is why every call below goes through
        /// ?.
        /// </summary>
        private OposAusgleichViewModel Model => DataContext as OposAusgleichViewModel;

        private void OnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Escape)
            {
                Model?.AbortCommand.Execute(null);
            }
        }

        private void OnSearchKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                case Key.Return:
                    // Down or Return in the search box selects the first row and moves keyboard
                    // focus into the grid.
                    DataGrid.SelectedIndex = 0;
                    DataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    e.Handled = true;
                    break;

                // The keypad plus saves only when BetragRest is exactly zero; otherwise the guard
                // fails and the key falls to default and OnGlobalKeyUp.
                case Key.Add when Model?.BetragRest == 0m:
                    Model?.ValidatedSaveAndClose();
                    e.Handled = true;
                    break;

                default:
                    OnGlobalKeyUp(sender, e);
                    break;
            }
        }

        /// <summary>
        /// count is the number of grid items. From 1 to 15 the first row gets focus, while 0 or 16
        /// and more focus SearchText. For example, 15 rows focus the grid and 16 focus the search
        /// box.
        /// </summary>
        public void ValidateDataGridFocus(int count)
        {
            // The comparison is true only off the UI thread; a null Dispatcher gives null, and the
            // method then runs inline.
            if (Dispatcher?.CheckAccess() == false)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => ValidateDataGridFocus(count)));

                return;
            }

            if (count > 0 && count <= 15)
            {
                DataGrid.SelectedIndex = 0;
                DataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
            else
            {
                SearchText.Focus();
            }
        }

        /// <summary>
        /// Scrolls the selected row into view, makes it current in the previously current column
        /// and focuses the text input inside that cell. It stops with no selection, no current
        /// column or no cell content.
        /// </summary>
        public void FocusDataGridSelectedItem()
        {
            if (Dispatcher?.CheckAccess() == false)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(FocusDataGridSelectedItem));

                return;
            }

            if (DataGrid.SelectedItem == null)
            {
                return;
            }

            DataGrid.ScrollIntoView(DataGrid.SelectedItem);

            var cell = DataGrid.CurrentCell;

            if (cell.Column != null)
            {
                DataGrid.CurrentCell = new DataGridCellInfo(DataGrid.SelectedItem, cell.Column);

                var cellContent = cell.Column.GetCellContent(DataGrid.SelectedItem);

                // Cell content can be null, for example for a row that has no generated container;
                // no focus is set then.
                if (cellContent == null)
                {
                    return;
                }

                var editable = cellContent.GetTextInputChild();

                editable?.Focus();
            }
        }

        private void OnDataGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var button = e.OriginalSource as ButtonExt;
            var textBox = e.OriginalSource as TextBoxExt;

            var autoCompletionTextBox = textBox.TryFindParent<AutoCompletionTextBox>();

            // While the autocompletion popup is open, the method returns without marking the key
            // handled and leaves it to the popup.
            if (autoCompletionTextBox?.IsPopupOpen == true)
            {
                return;
            }

            switch (e.Key)
            {
                // Return is resolved in order: a focused button runs its command, a text box runs
                // its own Return key binding, and otherwise the current item's payment value is
                // assigned.
                case Key.Return:
                    if (button != null)
                    {
                        button.Command?.Execute(button.CommandParameter);
                    }
                    else if (textBox != null)
                    {
                        var keyBinding = textBox.InputBindings.OfType<KeyBinding>().FirstOrDefault(i => i.Key == Key.Return);

                        // The selection is remembered; if the binding's command leaves it
                        // unchanged, focus moves to the next field in the row.
                        var oldItem = Model?.SelectedItem;

                        keyBinding?.Command?.Execute(keyBinding?.CommandParameter);

                        if (ReferenceEquals(oldItem, Model?.SelectedItem))
                        {
                            textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    else
                    {
                        Model?.AssignPaymentValue(true);
                    }

                    e.Handled = true;

                    break;

                // For D, S and V, Ctrl acts on the selected item and Ctrl+Shift on all items, with
                // sender as the parameter; any other modifier leaves the key unhandled.
                case Key.D:
                    switch (Keyboard.Modifiers)
                    {
                        case ModifierKeys.Control:
                            Model?.CleanPaymentCommand.Execute(Model?.SelectedItem);
                            e.Handled = true;
                            break;

                        case ModifierKeys.Control | ModifierKeys.Shift:
                            Model?.CleanAllCommand.Execute(sender);
                            e.Handled = true;
                            break;
                    }

                    break;

                case Key.S:
                    switch (Keyboard.Modifiers)
                    {
                        case ModifierKeys.Control:
                            Model?.SetSkontoPaymentCommand.Execute(Model?.SelectedItem);
                            e.Handled = true;
                            break;

                        case ModifierKeys.Control | ModifierKeys.Shift:
                            Model?.PortionSkontoCommand.Execute(sender);
                            e.Handled = true;
                            break;
                    }

                    break;

                case Key.V:
                    switch (Keyboard.Modifiers)
                    {
                        case ModifierKeys.Control:
                            Model?.RemainingAsSkontoCommand.Execute(Model?.SelectedItem);
                            e.Handled = true;
                            break;

                        case ModifierKeys.Control | ModifierKeys.Shift:
                            Model?.RemainingAllAsSkontoCommand.Execute(sender);
                            e.Handled = true;
                            break;
                    }

                    break;

                case Key.Z when (Keyboard.Modifiers == ModifierKeys.Control):
                    Model?.SetNetPaymentCommand.Execute(Model?.SelectedItem);

                    if (textBox != null)
                    {
                        // After the net payment is set, focus is moved to the grid and back so the
                        // text box receives focus again.
                        DataGrid.Focus();
                        textBox.Focus();
                    }

                    e.Handled = true;
                    break;

                // Up and Down inside a text box move the selection through the view model; outside
                // a text box the grid handles them itself.
                case Key.Down when textBox != null:
                    Model?.JumpToNextItem();
                    e.Handled = true;
                    break;

                case Key.Up when textBox != null:
                    Model?.JumpToPreviousItem();
                    e.Handled = true;
                    break;

                // Unlike in the search box, no BetragRest test is made here before
                // ValidatedSaveAndClose.
                case Key.Add:
                    Model?.ValidatedSaveAndClose();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Called from OnSearchKeyUp for keys that box does not handle itself.
        /// </summary>
        private void OnGlobalKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F2:
                    if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        // Commands are queued at Background priority so they run after the current
                        // key event. F2 or F3 with other modifiers is still marked handled but
                        // does nothing.
                        Dispatcher?.BeginInvoke(DispatcherPriority.Background, new Action(() => Model?.EditItemCommand.Execute(Model?.SelectedItem)));
                    }

                    e.Handled = true;
                    break;

                case Key.F3:
                    switch (Keyboard.Modifiers)
                    {
                        case ModifierKeys.None:
                            Dispatcher?.BeginInvoke(DispatcherPriority.Background, new Action(() => Model?.CreateBelegCommand.Execute(null)));
                            break;

                        case ModifierKeys.Control:
                            Dispatcher?.BeginInvoke(DispatcherPriority.Background, new Action(() => Model?.EditBelegCommand.Execute(null)));
                            break;
                    }

                    e.Handled = true;
                    break;

                case Key.F when Keyboard.Modifiers == ModifierKeys.Control:
                    SearchText.Focus();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Keeps the newly selected row visible whenever the selection changes.
        /// </summary>
        private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataGrid.SelectedItem != null)
            {
                DataGrid.ScrollIntoView(DataGrid.SelectedItem);
            }
        }
    }
}
