/*
 * Code-behind for a dialog window built on WindowBaseExt; it adds no logic and only loads its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Ui;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace vallalia.workflow3.ui.Dialogs
{
    /// <summary>
    /// Interaktionslogik für PruefergruppenBearbeitenDialog.xaml
    /// </summary>
    internal sealed partial class PruefergruppenBearbeitenDialog : WindowBaseExt
    {
        public PruefergruppenBearbeitenDialog()
        {
            // Builds the controls declared in XAML, so any code that uses named elements must run
            // after this call.
            InitializeComponent();
        }
    }
}
