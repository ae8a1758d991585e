/*
 * Hosts the workflow area and a document preview side by side in MainArea's columns, with a
 * splitter between them. _horzRatio keeps the workflow column's share of the width, so the split
 * can be restored after the preview has been shown in its own PreviewWindow. Whether the preview
 * is detached is saved in PcSettings, and Loaded reopens it detached on the next start.
 * _updatingLayout and a non-null _previewWindow both stop width changes from being taken as user
 * resizing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using vallalia.workflow3.ui.Dialogs;
using vallalia.workflow3.ui.Models;
using vallalia.workflow3.ui.Properties;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    ///     Interaktionslogik für MainWindowControl.xaml
    /// </summary>
    internal sealed partial class MainWindowControl
    {
        public static readonly DependencyProperty EditModeProperty =
            DependencyProperty.Register("EditMode", typeof(bool), typeof(MainWindowControl), new PropertyMetadata(false));

        private PreviewWindow           _previewWindow;
        /// <summary>
        /// Workflow column's share of the width, without the splitter. It is updated only while the
        /// preview is embedded.
        /// </summary>
        private double                  _horzRatio = 0.75;
        /// <summary>
        /// True only while SetVertSplitter writes column widths, so MainAreaChanged ignores those
        /// writes.
        /// </summary>
        private bool                    _updatingLayout;

        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(double), typeof(MainWindowControl), new PropertyMetadata((double)0));

        public MainWindowControl()
        {
            InitializeComponent();

            // Watches column 0's Width, which changes when the splitter is dragged, to keep
            // _horzRatio current.
            DependencyPropertyDescriptor.FromProperty(ColumnDefinition.WidthProperty, typeof(ItemsControl))
                                        .AddValueChanged(MainArea.ColumnDefinitions[0], MainAreaChanged);
            Loaded += MainWindowControl_Loaded;
        }


        public bool EditMode
        {
            get => (bool)GetValue(EditModeProperty);
            set => SetValue(EditModeProperty, value);
        }


        public double Zoom
        {
            get => (double)GetValue(ZoomProperty);
            set => SetValue(ZoomProperty, value);
        }

        /// <summary>
        /// PreviewBreakOut is called with null arguments here; it accepts that and skips marking
        /// the event handled.
        /// </summary>
        private void MainWindowControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (PcSettings.Default.PreviewDetached)
            {
                PreviewBreakOut(null, null);
            }

            (DataContext as WorkflowModel)?.Loaded();
        }

        /// <summary>
        /// Enabling applies _horzRatio as star widths: 0.75 gives column 0 0.75* and column 2
        /// 0.25*.
        /// </summary>
        private void SetVertSplitter(bool enable)
        {
            if (enable)
            {
                VertSplitter.IsEnabled = true;
                VertSplitter.Width = 5;
                _updatingLayout = true;
                MainArea.ColumnDefinitions[0].Width = new GridLength(_horzRatio, GridUnitType.Star);
                MainArea.ColumnDefinitions[2].Width = new GridLength(1 - _horzRatio, GridUnitType.Star);
                _updatingLayout = false;
            }
            else
            {
                VertSplitter.IsEnabled = false;
                VertSplitter.Width = 1;
            }
        }

        /// <summary>
        /// Deferred to Background priority so that ActualWidth values already reflect the new
        /// layout. Example: WorkflowArea 600, MainArea 805 and splitter 5 give 600 / (805 − 5) =
        /// 0.75.
        /// </summary>
        private void MainAreaChanged(object sender, EventArgs e)
        {
            if (_previewWindow != null || _updatingLayout)
            {
                return;
            }

            Dispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new Action(() =>
                            {
                                _horzRatio = WorkflowArea.ActualWidth / (MainArea.ActualWidth - VertSplitter.ActualWidth);
                            }));
        }

        private void VertSplitterOnMouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.SizeWE;
        }

        private void VertSplitterOnMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// A second call while a window is open does nothing. _previewWindow is assigned before the
        /// column widths change, so MainAreaChanged skips those changes and _horzRatio keeps the
        /// value from before detaching.
        /// </summary>
        private void PreviewBreakOut(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
            }

            if (_previewWindow != null)
            {
                return;
            }

            var viewModel = DataContext as WorkflowModel;
            if (viewModel == null)
            {
                return;
            }

            PreviewBox.Hide();
            _previewWindow = new PreviewWindow(this)
                            {
                                DataContext = viewModel
                            };

            _previewWindow.Show();
            // Gives the full width to the workflow column and collapses the splitter and the
            // preview column.
            MainArea.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
            VertSplitter.Width = 0;
            MainArea.ColumnDefinitions[2].Width = new GridLength(0);

            PcSettings.Default.PreviewDetached = true;
        }

        /// <summary>
        /// Undoes PreviewBreakOut: the split is rebuilt from the saved _horzRatio, the setting is
        /// cleared and the embedded preview is shown again.
        /// </summary>
        public void PreviewClosing()
        {
            _previewWindow = null;
            SetVertSplitter(true);
            PcSettings.Default.PreviewDetached = false;
            PreviewBox.Show();
        }

        /// <summary>
        /// Shuts down only a detached preview window; with the preview embedded there is nothing to
        /// close.
        /// </summary>
        public void Closing()
        {
            if (_previewWindow == null)
            {
                return;
            }

            Trace.TraceInformation("MainWindowControl.Closing: Shutting down Preview Window.");
            _previewWindow.ShutDown();
            Trace.TraceInformation("MainWindowControl.Closing: Shut down Preview Window.");
        }

        private void PreviewBox_OnPdfPasswordChanged(object sender, PdfPasswordChangedEventArgsEx args)
        {
            if (args.WorkflowItem != null)
            {
                // Passes the password on as a plain string through NetworkCredential's Password
                // property.
                args.WorkflowItem.PdfPassword = new NetworkCredential("", args.Password).Password;
            }
        }
    }
}
