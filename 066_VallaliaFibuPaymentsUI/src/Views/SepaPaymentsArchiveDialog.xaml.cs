/*
 * Code-behind for a WindowBaseExt dialog whose constructor only loads the generated XAML layout;
 * no handlers or other logic are defined in this code-behind.
 */
using Vallalia.Common.Ui;
using Vallalia.Fibu.Payments.UI.Helpers.Wpf;
using Vallalia.Fibu.Payments.UI.ViewModels;
using System.Windows.Controls;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaction logic for SepaPaymentsArchiveDialog.xaml
    /// </summary>
    internal partial class SepaPaymentsArchiveDialog : WindowBaseExt
    {
        public SepaPaymentsArchiveDialog()
        {
            this.InitializeComponent();
        }
    }
}
