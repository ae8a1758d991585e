using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Bank selection dialog.
	/// </summary>
    internal partial class BankSelectDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="BankSelectDialog"/> class.
		/// </summary>
		public BankSelectDialog() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only a left double-click acts, so a right or middle double-click never selects a bank.
        /// With no BankenViewModel as DataContext nothing happens.
        /// </summary>
        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            if (this.DataContext is BankenViewModel viewModel) {
                viewModel.ApplySelection();
            }
        }
    }
}
