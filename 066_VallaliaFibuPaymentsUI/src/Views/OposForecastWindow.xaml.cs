/*
 * Code-behind for the forecast window; its only behaviour is closing the window on Escape.
 */
using System.Windows;
using System.Windows.Input;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaction logic for OposForecastWindow.xaml
    /// </summary>
    internal partial class OposForecastWindow
    {
        public OposForecastWindow()
        {
            InitializeComponent();

            // KeyUp is attached on the window itself, so Escape closes it whichever child has
            // focus.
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
