using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.UStVA.Views
{
    /// <summary>
    /// The correction step of UStVASecond_ContainerWindow (written from that window, which focuses
    /// radioNaechsteZeitraum or radioOriginalZeitraum).
    /// </summary>
    internal partial class UStVASecond_ContainerKorrekturControl : UserControl
    {
        public UStVASecond_ContainerKorrekturControl()
        {
            InitializeComponent();
        }
    }
}
