using Vallalia.Core.UI.Controls.CustomControls;
using Vallalia.Core.UI.Controls.WindowExtensions;
using Vallalia.Environments.Abstractions;
using Vallalia.Fibu.Payments.UI.Helpers.Wpf;
using Vallalia.Fibu.Payments.UI.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaktionslogik für PaymentDashboardWindow.xaml
    /// </summary>
    internal partial class PaymentDashboardWindow : VallaliaWindow
    {
        public PaymentDashboardWindow()
        {
            // Loads the XAML layout only; this window derives from VallaliaWindow, not
            // WindowBaseExt.
            InitializeComponent();
        }
    }
}
