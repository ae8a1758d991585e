using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Interaction logic for Frame.xaml
    /// </summary>
    public sealed partial class Frame : UserControl
    {
        /// <summary>
        /// Inside this namespace, the name Frame refers to this class, not
        /// System.Windows.Controls.Frame.
        /// </summary>
        public Frame()
        {
            InitializeComponent();
        }
    }
}
