/*
 * Code-behind for a user control that only loads its XAML content and holds no logic of its own.
 */
using System.Windows.Controls;

namespace DrariRia.UI.Controls
{
    /// <summary>
    /// Interaktionslogik für HistoricalImageControl.xaml
    /// </summary>
    public partial class HistoricalImageControl : UserControl
    {
        public HistoricalImageControl()
        {
            InitializeComponent();
        }
    }
}
