using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Interaction logic for ThemeEditorControl.xaml
    /// </summary>
    public sealed partial class ThemeEditorControl
    {
        /// <summary>
        /// The control has no content of its own; it only loads its empty XAML.
        /// </summary>
        public ThemeEditorControl()
        {
            InitializeComponent();
        }
    }
}
