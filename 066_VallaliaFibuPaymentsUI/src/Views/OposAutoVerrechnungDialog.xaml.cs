/*
 * WPF dialog code-behind whose only work is loading its XAML layout.
 */
using System.Windows.Controls;
using Vallalia.Common.Ui;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaction logic for OposAutoVerrechnungDialog.xaml
    /// </summary>
    internal partial class OposAutoVerrechnungDialog : WindowBaseExt
    {
        public OposAutoVerrechnungDialog()
        {
            // Without this call the XAML-declared controls are never created.
            InitializeComponent();
        }
    }
}
