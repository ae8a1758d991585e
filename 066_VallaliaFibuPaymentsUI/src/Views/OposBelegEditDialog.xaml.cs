/*
 * Escape, on release, closes the window, while keypad plus, on press, calls ApplyAndQuit on the
 * view model. If DataContext is not an OposBelegEditViewModel, plus is still marked handled but
 * does nothing.
 */
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Fibu.Payments.UI.ViewModels;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    ///     Interaction logic for OposBelegEditDialog.xaml
    /// </summary>
    internal partial class OposBelegEditDialog : WindowBaseExt
    {
        public OposBelegEditDialog()
        {
            InitializeComponent();

            KeyUp += OnKeyUp;
            KeyDown += OnKeyDown;
        }

        private OposBelegEditViewModel Model => DataContext as OposBelegEditViewModel;

        private void OnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Escape)
            {
                Close();
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Add)
            {
                Model?.ApplyAndQuit();
                e.Handled = true;
            }
        }
    }
}
