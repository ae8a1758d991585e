/*
 * Code-behind for the payment document details edit dialog; Escape closes it without any further
 * handling.
 */
using System.Windows;
using System.Windows.Input;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaction logic for OposPaymentBelegDetailsEditDialog.xaml
    /// </summary>
    internal partial class OposPaymentBelegDetailsEditDialog
    {
        public OposPaymentBelegDetailsEditDialog()
        {
            InitializeComponent();

            // Attached on the whole dialog, so Escape closes it from any focused control; no
            // dialog result is set first.
            KeyUp += OnKeyUp;
        }

        #region Events

        private void OnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            switch (keyEventArgs.Key)
            {
                case Key.Escape:
                    Close();
                    break;
            }
        }

        #endregion
    }
}
