using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Interaction logic for ThemeEditor.xaml
    /// </summary>
    public sealed partial class ThemeEditor
    {
        /// <summary>
        /// The control has no content of its own; it only loads its empty XAML.
        /// </summary>
        public ThemeEditor()
        {
            InitializeComponent();
        }
    }
}
