/*
 * Code-behind for a time-setting view: a click on its outer border clears ShowSettingTime on the
 * bound KontoDisplayModel, while clicks on the inner border are marked handled.
 */
using System.Windows;
using System.Windows.Controls;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using System.Windows.Input;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
    /// <summary>
    /// Interaktionslogik für TimeSettingControl.xaml
    /// </summary>
    internal sealed partial class TimeSettingControl : System.Windows.Controls.UserControl
    {
        public TimeSettingControl()
        {
            InitializeComponent();
        }

        private void OuterBorderClicked(object sender, MouseButtonEventArgs e)
        {
            KontoDisplayModel model = this.DataContext as KontoDisplayModel;
            // When the DataContext is not a KontoDisplayModel, the click does nothing.
            if (model != null)
                model.ShowSettingTime = false;
        }

        private void InnerBorderClicked(object sender, MouseButtonEventArgs e)
        {
            // Stops the routed mouse event here, so handlers on enclosing elements do not run.
            e.Handled = true;
        }
    }
}
