/*
 * Closes with DialogResult true from the select button or a row double-click, and without a result
 * on Escape. The standard button also returns true, but it first sets SelectedBankAccount to null
 * on the view model, so a true result with a null account marks that choice.
 */
using System.Windows;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Fibu.Payments.UI.ViewModels;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    ///     Interaction logic for OposBankAccountSelectorDialog.xaml
    /// </summary>
    internal sealed partial class OposBankAccountSelectorDialog : WindowBaseExt
    {
        public OposBankAccountSelectorDialog()
        {
            InitializeComponent();

            KeyUp += OnKeyUp;
        }

        private void OnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Escape)
            {
                Close();
            }
        }

        private void OnSelectClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Reuses the select path, so it accepts whichever row is currently selected.
        /// </summary>
        private void OnRowDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OnSelectClick(sender, e);
        }

        private void OnStandardClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is OposBankAccountSelectorViewModel model)
            {
                model.SelectedBankAccount = null;
            }

            DialogResult = true;
            Close();
        }
    }
}
