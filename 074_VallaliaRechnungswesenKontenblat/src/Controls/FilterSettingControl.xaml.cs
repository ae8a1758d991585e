/*
 * Hides the filter settings when a click reaches the outer border handler, and stops clicks in the
 * inner border from travelling further up so they do not also close them.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
    /// <summary>
    /// Interaction logic for FilterSettingControl.xaml
    /// </summary>
    internal sealed partial class FilterSettingControl : UserControl
    {
        public FilterSettingControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless the DataContext is a KontoDisplayModel.
        /// </summary>
        private void OuterBorderClicked(object sender, MouseButtonEventArgs e)
        {
            var model = this.DataContext as KontoDisplayModel;
            if ( model != null )
                model.ShowSettingFilter = false;
        }

        private void InnerBorderClicked(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops WPF from bubbling it to handlers on enclosing
            // elements.
            e.Handled = true;
        }
    }
}
