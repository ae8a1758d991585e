using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Tenant selection dialog.
	/// </summary>
	internal partial class MandantenSelectDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="MandantenSelectDialog"/> class.
		/// </summary>
		public MandantenSelectDialog() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only the left button applies the tenant selection, and it does so only when the
        /// DataContext is a MandantenViewModel.
        /// </summary>
        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            if (this.DataContext is MandantenViewModel viewModel) {
                viewModel.ApplySelection();
            }
        }
    }
}
