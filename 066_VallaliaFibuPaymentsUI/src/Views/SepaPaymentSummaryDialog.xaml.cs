/*
 * Code-behind for the SEPA payment summary dialog: it closes on Escape and passes the base class's
 * initialization hook on to the generated XAML loader.
 */
using System.Windows.Input;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaktionslogik für SepaPaymentSummaryDialog.xaml
    /// </summary>
    internal partial class SepaPaymentSummaryDialog
    {
        public SepaPaymentSummaryDialog()
        {
            InitializeComponent();

            KeyUp += OnKeyUp;
        }


        #region Properties

        /// <summary>
        /// Passes the base class's overridable initialization hook on to the XAML-generated
        /// InitializeComponent.
        /// </summary>
        protected override void InitializeComponentInner() => InitializeComponent();

        #endregion


        #region Events

        private void OnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            switch (keyEventArgs.Key)
            {
                case Key.Escape:
                    Close();
                    break;
            }
        }

        #endregion
    }
}
