/*
 * Code-behind for the main view; it only loads the content defined in XAML.
 */
using System.Windows.Controls;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    ///     Interaktionslogik für MainViewControl.xaml
    /// </summary>
    internal sealed partial class MainViewControl
    {
        public MainViewControl()
        {
            InitializeComponent();
        }
    }
}
