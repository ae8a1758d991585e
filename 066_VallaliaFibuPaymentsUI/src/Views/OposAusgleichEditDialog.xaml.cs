/*
 * Maps keyboard shortcuts of an edit window onto OposAusgleichEditViewModel commands, each
 * executed with a null parameter. Escape closes the window, and F2 queues EditCommand at
 * Background priority so it runs after the key event. Ctrl+D, Ctrl+S, Ctrl+V and Ctrl+Z run
 * CleanPayment, SetSkontoPayment, RemainingAsSkonto and SetNetPayment.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using Vallalia.Fibu.Payments.UI.ViewModels;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    ///     Interaction logic for OposAusgleichEditDialog.xaml
    /// </summary>
    internal partial class OposAusgleichEditDialog : WindowBaseExt
    {
        public OposAusgleichEditDialog()
        {
            InitializeComponent();

            KeyUp += OnKeyUp;
        }

        private OposAusgleichEditViewModel Model => DataContext as OposAusgleichEditViewModel;

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    e.Handled = true;
                    Close();
                    break;

                case Key.F2:
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => Model?.EditCommand.Execute(null)));
                    e.Handled = true;
                    break;

                // Only plain Ctrl matches; unlike OposAusgleichDialog, Ctrl+Shift falls through
                // unhandled.
                case Key.D when Keyboard.Modifiers == ModifierKeys.Control:
                    Model?.CleanPaymentCommand.Execute(null);
                    e.Handled = true;
                    break;

                case Key.S when Keyboard.Modifiers == ModifierKeys.Control:
                    Model?.SetSkontoPaymentCommand.Execute(null);
                    e.Handled = true;
                    break;

                case Key.V when Keyboard.Modifiers == ModifierKeys.Control:
                    Model?.RemainingAsSkontoCommand.Execute(null);
                    e.Handled = true;
                    break;

                case Key.Z when (Keyboard.Modifiers == ModifierKeys.Control):
                    Model?.SetNetPaymentCommand.Execute(null);
                    e.Handled = true;
                    break;
            }
        }
    }
}
