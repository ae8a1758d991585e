using Vallalia.Common.Ui;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaction logic for OposPaymentAutoDialog.xaml
    /// </summary>
    internal partial class OposPaymentAutoDialog : WindowBaseExt
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OposPaymentAutoDialog"/> class.
        /// </summary>
        public OposPaymentAutoDialog()
        {
            // Loads the XAML layout only; all behaviour comes from the base class and the
            // bindings.
            this.InitializeComponent();
        }
    }
}
