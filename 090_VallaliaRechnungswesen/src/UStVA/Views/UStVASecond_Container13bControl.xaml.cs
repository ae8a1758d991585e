using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.UStVA.Views
{
    /// <summary>
    /// The §13b step of UStVASecond_ContainerWindow (written from that window, which focuses list13b).
    /// </summary>
    internal partial class UStVASecond_Container13bControl : UserControl
    {
        public UStVASecond_Container13bControl()
        {
            InitializeComponent();
        }
    }
}
