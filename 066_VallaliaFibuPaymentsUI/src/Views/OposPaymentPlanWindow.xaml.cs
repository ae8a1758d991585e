/*
 * Code-behind for the payment plan window; its only behaviour is closing the window on Escape.
 */
using System.Windows;
using System.Windows.Input;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaction logic for OposPaymentPlanWindow.xaml
    /// </summary>
    internal partial class OposPaymentPlanWindow
    {
        public OposPaymentPlanWindow()
        {
            InitializeComponent();

            // Attached on the window as a whole, so Escape works from any focused child element.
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
