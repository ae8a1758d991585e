/*
 * Code-behind for a search window that turns keys and grid clicks into commands on the view model
 * found in DataContext. Window-level key-ups close the window on Escape and pass F and F3 to the
 * search-key handler, while every activation puts focus back into the search text box. Return or
 * the numpad plus key in the grid, or a left double-click on it, either applies the selection or
 * opens it for editing, depending on IsSelectionMode. Settings are saved through the view model
 * when the window closes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using Vallalia.Fibu.Payments.UI.ViewModels;

namespace Vallalia.Fibu.Payments.UI.Views
{
    internal partial class OposBelegSearchWindow
    {
        public OposBelegSearchWindow()
        {
            InitializeComponent();

            KeyUp += OnGlobalKeyUp;
            // Runs on every activation, not just the first, so coming back to the window always
            // lands in the search box.
            Activated += (sender, args) => SearchText.Focus();
        }


        #region Overrides

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Runs after base.OnClosing, so settings are saved even if a Closing handler sets
            // e.Cancel; with no matching DataContext nothing is saved.
            Model?.SaveSettings();
        }

        #endregion


        #region Properties

        /// <summary>
        /// The as-cast gives null when DataContext is unset or of another type, which is why every
        /// use below is null-checked.
        /// </summary>
        private OposBelegSearchViewModel Model => DataContext as OposBelegSearchViewModel;

        #endregion


        #region Events

        private void OnGlobalKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            switch (keyEventArgs.Key)
            {
                case Key.Escape:
                    Close();
                    break;

                case Key.F:
                case Key.F3:
                    OnSearchKeyUp(sender, keyEventArgs);
                    break;
            }
        }

        private void OnSearchKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                    // Selecting row 0 first means the first row is already selected when focus
                    // moves into the grid.
                    DataGrid.SelectedIndex = 0;
                    DataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    break;

                case Key.F3:
                    // Only a bare F3 runs the advanced search; Shift+F3 or Ctrl+F3 is still marked
                    // handled but does nothing.
                    if (Keyboard.Modifiers == ModifierKeys.None && Model != null)
                    {
                        Model.SearchAdvancedCommand.Execute(sender);
                        // Set after the command runs, so the advanced search panel is shown
                        // expanded afterwards.
                        Model.IsSearchExpanded = true;
                    }

                    e.Handled = true;
                    break;

                case Key.F:
                    // Only Ctrl+F moves focus to the search box; a plain F is marked handled
                    // without any action.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        SearchText.Focus();
                    }
                    e.Handled = true;
                    break;

                case Key.Return:
                    Model?.SearchCommand.Execute(sender);
                    e.Handled = true;
                    break;
            }
        }

        private void OnDataGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                case Key.Add:
                {
                    // With no model, ?? false picks the edit branch, and Model?. then makes it a
                    // no-op.
                    if (Model?.IsSelectionMode ?? false)
                    {
                        Model?.ApplySelectionCommand.Execute(null);
                    }
                    else
                    {
                        Model?.EditSelectionCommand.Execute(null);
                    }
                    e.Handled = true;
                    break;
                }
            }
        }

        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Right or middle double-clicks are ignored and left unhandled.
            if (e.ChangedButton != MouseButton.Left)
                return;

            if (Model?.IsSelectionMode ?? false)
            {
                Model?.ApplySelectionCommand.Execute(null);
            }
            else
            {
                Model?.EditSelectionCommand.Execute(null);
            }
            e.Handled = true;
        }

        #endregion
    }
}
