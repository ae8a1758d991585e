using System.Windows;
using System.Windows.Controls;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Controls
{
    /// <summary>
    /// The statement manager's options page (FormsControl lays it over KamControl; its DataContext
    /// is the OptionsModel, whose IsVisible shows it). The first commit has no such page: written
    /// from FormsControl and OptionsModel.
    /// </summary>
    public sealed partial class OptionsControl : UserControl
    {
        public OptionsControl()
        {
            InitializeComponent();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is BindableOptionsModel model)
                model.IsVisible = false;
        }
    }
}
