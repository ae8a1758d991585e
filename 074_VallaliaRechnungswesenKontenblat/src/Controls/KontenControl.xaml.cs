/*
 * Connects the docking area to the KontoblattModel. The first DataContext that is a
 * KontoblattModel is given the DockingManager, and the document-close events are hooked up. After
 * a document closes, the model is notified, and a closing document stays open when the model
 * refuses. Key presses are offered to an IDigestKeyboard model before child controls see them.
 */
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
    /// <summary>
    /// Interaction logic for KontenControl.xaml
    /// </summary>
    internal sealed partial class KontenControl : UserControl
    {
        #region Construction

        public KontenControl()
        {
            InitializeComponent();
            DataContextChanged += KontenControl_DataContextChanged;
        }
        #endregion Construction
        #region Event Handlers
        private void KontenControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(DataContext is KontoblattModel viewModel))
                return;

            // Unsubscribing makes the wiring happen once. A later DataContext does not receive the
            // DockingManager, and the close handlers are not attached twice.
            DataContextChanged -= KontenControl_DataContextChanged;

            viewModel.SystemModel.DockingManager = DockingManager;
            DockingManager.DocumentClosed += DockingManagerOnDocumentClosed;
            DockingManager.DocumentClosing += DockingManagerOnDocumentClosing;
        }

        private void DockingManagerOnDocumentClosed(object sender, DocumentClosedEventArgs e)
        {
            if (!(DataContext is KontoblattModel viewModel))
                return;

            // Only documents whose content is a KontoDisplayModel are reported to the model.
            if (!(((LayoutContent)e.Document).Content is KontoDisplayModel content))
                return;

            viewModel.DocumentClosed(content);
        }

        private void KontenControl_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (DataContext is IDigestKeyboard viewModel)
            {
                // The model decides whether the key is consumed. Because this is the preview
                // phase, a true result keeps the key from reaching child controls.
                e.Handled = viewModel.DigestDownCommand(e);
            }
        }

        private void DockingManagerOnDocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            // An earlier handler's cancel is respected, and the model is not asked.
            if (e.Cancel)
                return;

            if (!(DataContext is KontoblattModel viewModel))
                return;

            if (!(((LayoutContent)e.Document).Content is KontoDisplayModel content))
                return;

            // A false result from DocumentClosing keeps the document open.
            e.Cancel = !viewModel.DocumentClosing(content);
        }

        private void StartEmptyChecked(object sender, RoutedEventArgs s)
        {
            // Opens an empty account only while the model is not busy and has no open documents.
            if (DataContext is KontoblattModel kontoblattModel
                && kontoblattModel.IsBusy == false
                && kontoblattModel.TheDocuments.Count == 0)
                kontoblattModel.OpenEmptyKonto();
        }

        #endregion
    }
}
