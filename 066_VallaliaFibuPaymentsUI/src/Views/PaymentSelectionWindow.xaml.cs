/*
 * Code-behind for a VallaliaWindow that loads its XAML and scrolls the data grid to whatever row
 * becomes selected. When the grid loads, it is assigned to a ScrollSynchronizer group keyed by the
 * grid's Name.
 */
using Vallalia.Core.UI.Controls.CustomControls;
using Vallalia.Core.UI.Controls.WindowExtensions;
using Vallalia.Fibu.Payments.UI.Helpers.Wpf;
using Vallalia.Fibu.Payments.UI.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaction logic for PaymentSelectionWindow.xaml
    /// </summary>
    internal partial class PaymentSelectionWindow : VallaliaWindow
    {
        public PaymentSelectionWindow()
        {
            InitializeComponent();
        }

        private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            // A sender that is not a DataGrid, a null selected item, or a cleared selection
            // (SelectedIndex -1) ends the handler without scrolling.
            if (dataGrid == null || dataGrid.SelectedItem == null || dataGrid.SelectedIndex < 0)
            {
                return;
            }
            dataGrid.ScrollIntoView(dataGrid.SelectedItem);
        }

        private void OnDataGridLoaded(object sender, RoutedEventArgs e)
        {
            this.DataGrid.SetValue(ScrollSynchronizer.ScrollGroupProperty, this.DataGrid.Name);
        }
    }
}
