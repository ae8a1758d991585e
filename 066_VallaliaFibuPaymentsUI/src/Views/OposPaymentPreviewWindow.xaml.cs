/*
 * Code-behind for a WindowBaseExt window that loads its XAML and keeps the data grid's selected
 * row scrolled into view. When the grid loads, it is put into a ScrollSynchronizer group keyed by
 * the grid's Name. On close, an OposPaymentPreviewViewModel data context is disposed.
 */
using Vallalia.Common.Ui;
using Vallalia.Fibu.Payments.UI.Helpers.Wpf;
using Vallalia.Fibu.Payments.UI.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using Selector = System.Windows.Controls.Primitives.Selector;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaction logic for OposPaymentPreviewWindow.xaml
    /// </summary>
    internal sealed partial class OposPaymentPreviewWindow : WindowBaseExt
    {
        public OposPaymentPreviewWindow()
        {
            InitializeComponent();
        }

        protected override void InitializeComponentInner()
        {
            InitializeComponent();
        }

        private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selector = sender as Selector;
            var dataGrid = selector as DataGrid;
            // A cleared selection (index -1) or a null item skips scrolling, as does any sender
            // that is not a DataGrid.
            if (dataGrid != null && selector.SelectedItem != null && dataGrid.SelectedIndex >= 0)
            {
                dataGrid.ScrollIntoView(selector.SelectedItem);
            }
        }

        private void OnDataGridLoaded(object sender, RoutedEventArgs e)
        {
            this.DataGrid.SetValue(ScrollSynchronizer.ScrollGroupProperty, this.DataGrid.Name);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Base close handling runs first. Dispose is called only when the data context is an
            // OposPaymentPreviewViewModel; any other or null context is left alone.
            base.OnClosed(e);
            (this.DataContext as OposPaymentPreviewViewModel)?.Dispose();
        }
    }
}
