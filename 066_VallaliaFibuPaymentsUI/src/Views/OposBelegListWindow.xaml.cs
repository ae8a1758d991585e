/*
 * Closes on Escape and, once its grid has loaded, sets the ScrollSynchronizer.ScrollGroup attached
 * property on the grid to the grid's own Name.
 */
using System.Windows;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Fibu.Payments.UI.Helpers.Wpf;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    ///     Interaction logic for OposBelegListWindow.xaml
    /// </summary>
    internal partial class OposBelegListWindow : WindowBaseExt
    {
        public OposBelegListWindow()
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

        private void OnDataGridLoaded(object sender, RoutedEventArgs e)
        {
            DataGrid.SetValue(ScrollSynchronizer.ScrollGroupProperty, DataGrid.Name);
        }
    }
}
