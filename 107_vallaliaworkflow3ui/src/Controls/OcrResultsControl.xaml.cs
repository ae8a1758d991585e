/*
 * Treats a press and release on the same bordered OCR value as a click. In mode 1 the click writes
 * that value into the bound Document; in mode 2 it raises ExternalValue for the host; any other
 * mode ignores it. The pressed value is kept in _downed between the two mouse handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using vallalia.workflow3.ui.Models;
using vallalia.workflow3.ui.Ocr;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    /// Interaction logic for OcrResultsControl.xaml
    /// </summary>
    internal sealed partial class OcrResultsControl
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register("Document", typeof(WorkflowItemModel), typeof(OcrResultsControl),
            new PropertyMetadata(null));

        /// <summary>
        /// OcrMode defaults to 0, so clicks do nothing until a host sets 1 or 2.
        /// </summary>
        public static readonly DependencyProperty OcrModeProperty = DependencyProperty.Register("OcrMode", typeof(int), typeof(OcrResultsControl),
            new PropertyMetadata(0));

        /// <summary>
        /// Gets or sets the document model
        /// </summary>
        public WorkflowItemModel Document
        {
            get { return (WorkflowItemModel)GetValue(DocumentProperty); }
            set { SetValue(DocumentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the OCR mode
        /// </summary>
        public int OcrMode
        {
            get { return (int)GetValue(OcrModeProperty); }
            set { SetValue(OcrModeProperty, value); }
        }

        public event EventHandler<ExternalValueEventArgs> ExternalValue;

        public OcrResultsControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Holds the OCR value under the last left press; null means no press is pending.
        /// </summary>
        private IOcrValue _downed;

        private void Border_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Cleared first, so a press on a non-Border or on a Border whose DataContext is not an
            // IOcrValue leaves nothing pending.
            _downed = null;
            var border = sender as Border;
            if (border == null) return;
            _downed = border.DataContext as IOcrValue;
        }

        private void Border_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_downed == null) return;
            var border = sender as Border;
            if (border == null)
            {
                _downed = null;
                return;
            }

            var check = border.DataContext as IOcrValue;
            // A release over a different item, or over one with no IOcrValue context, cancels the
            // click.
            if (!_downed.Equals(check))
            {
                _downed = null;
                return;
            }

            // Cleared before acting, so a later release without a new press is ignored.
            _downed = null;

            switch (OcrMode)
            {
                case 1:
                    Document.SetExternalValue(border.DataContext as IOcrValue, OcrMode);
                    break;
                case 2:
                    ExternalValue?.Invoke(this, new ExternalValueEventArgs(border.DataContext as IOcrValue));
                    break;
            }
        }
    }
}
