/*
 * Adds two attached switches to DataGrid that resize columns after layout. AutoColumnWidth reruns
 * the resize pass for each loading row. LastColumnFill reruns it once the grid has loaded and on
 * every size change, stretching the last column over the viewport width left over. Both paths end
 * in the same deferred pass: it sizes each other column to the widest of its cells, its header and
 * its earlier width, then gives the last column what remains. The change callbacks detach their
 * handlers before reattaching, so toggling a switch does not stack duplicate subscriptions.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// 定义适用的依赖属性，用于表格分割线的填充。
    /// </summary>
    public sealed class DataGridExtensions
    {
        public static readonly DependencyProperty LastColumnFillProperty =
            DependencyProperty.RegisterAttached(
                "LastColumnFill",
                typeof(bool),
                typeof(DataGridExtensions),
                new PropertyMetadata(false, OnLastColumnFillChanged));

        public static readonly DependencyProperty AutoColumnWidthProperty =
            DependencyProperty.RegisterAttached(
                "AutoColumnWidth",
                typeof(bool),
                typeof(DataGridExtensions),
                new PropertyMetadata(false, OnAutoColumnWidthChanged));

        public static void SetLastColumnFill(DataGrid element, bool value)
        {
            element.SetValue(LastColumnFillProperty, value);
        }
        public static bool GetLastColumnFill(DataGrid element) => (bool)element.GetValue(LastColumnFillProperty);

        public static void SetAutoColumnWidth(DataGrid element, bool value)
        {
            element.SetValue(AutoColumnWidthProperty, value);
        }

        public static bool GetAutoColumnWidth(DataGrid element)=> (bool)element.GetValue(AutoColumnWidthProperty);

        private static void OnLastColumnFillChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is DataGrid dataGrid)) return;
            // Both handlers are removed first, so turning the switch off stops the resizing and
            // turning it on twice subscribes only once.
            dataGrid.Loaded -= OnDataGridLoaded;
            dataGrid.SizeChanged -= OnDataGridSizeChanged;

            if ((bool)dataGrid.GetValue(LastColumnFillProperty))
                dataGrid.Loaded += OnDataGridLoaded;
        }

        private static void OnAutoColumnWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is DataGrid dataGrid)) return;
            dataGrid.LoadingRow -= OnDataGridLoadingRow;
            if ((bool)dataGrid.GetValue(AutoColumnWidthProperty))
                dataGrid.LoadingRow += OnDataGridLoadingRow;
        }

        private static void OnDataGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Passing null row arguments is fine because the pass does not read them.
            OnDataGridLoadingRow(sender, null);
        }

        private static void OnDataGridLoadingRow(object sender, DataGridRowEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            // Queued at ApplicationIdle so it runs after pending layout, when columns report
            // measured widths. Several rows loading together each queue their own pass.
            dataGrid?.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(
                    delegate
                    {
                        // The grid's own Width is used only when no ScrollViewer is found. A NaN
                        // Width passes the check below but fails the later width > columnSize
                        // test, so the last column is not given a width.
                        double width = dataGrid.FindChild<ScrollViewer>()?.ViewportWidth ?? dataGrid.Width;
                        if (width < 1) return;

                        double columnSize = 0;
                        var lastColumn = dataGrid.Columns.LastOrDefault();
                        var lastColumnFill = (bool)dataGrid.GetValue(LastColumnFillProperty);
                        if (lastColumn != null && lastColumnFill)
                        {
                            // The last column is reset to Auto with no minimum, so a narrower grid
                            // can shrink it before its new width is computed.
                            lastColumn.Width = new DataGridLength(0, DataGridLengthUnitType.Auto);
                            lastColumn.MinWidth = 0;
                        }

                        foreach (var column in dataGrid.Columns)
                        {
                            // With fill on, the loop stops at the last column. With fill off,
                            // every column is measured and the pass ends after the loop.
                            if (lastColumnFill && Equals(column, lastColumn)) break;

                            var desiredWidth = column.Width.DesiredValue;
                            // Switching the width type in turn yields the desired width for the
                            // cells, then for the header, before the column settles on Auto.
                            column.Width = new DataGridLength(1D, DataGridLengthUnitType.SizeToCells);
                            double a = column.Width.DesiredValue;
                            column.Width = new DataGridLength(1D, DataGridLengthUnitType.SizeToHeader);
                            double b = column.Width.DesiredValue;
                            column.Width = new DataGridLength(1D, DataGridLengthUnitType.Auto);
                            // MinWidth only grows here. It becomes the largest of its old value,
                            // the cell width, the header width and the width read before the
                            // switch, with NaN counted as 0.
                            column.MinWidth = Math.Max(double.IsNaN(column.MinWidth) ? 0 : column.MinWidth, Math.Max(Math.Max(a, b), double.IsNaN(desiredWidth) ? 0 : desiredWidth));

                            // Each column adds at most its minimum plus 4 pixels: a column
                            // displayed at 150 with minimum 120 counts as 124.
                            columnSize += Math.Min(column.Width.DisplayValue, column.MinWidth + 4);
                        }

                        if (!lastColumnFill || lastColumn == null || !(width > columnSize)) return;

                        // Example: a 500-pixel viewport with 320 taken by the other columns makes
                        // the last column exactly 180 wide, with a minimum of 180.
                        lastColumn.Width = new DataGridLength(width - columnSize, DataGridLengthUnitType.Pixel);
                        lastColumn.MinWidth = width - columnSize;
                    }));
        }

        private static void OnDataGridLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // Removing before adding keeps a single SizeChanged subscription when Loaded fires
                // more than once.
                dataGrid.SizeChanged -= OnDataGridSizeChanged;
                dataGrid.SizeChanged += OnDataGridSizeChanged;
            }
            OnDataGridLoadingRow(sender, null);
        }
    }

}
