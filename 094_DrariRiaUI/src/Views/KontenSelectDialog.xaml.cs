/*
 * Confirms an account choice on a left double-click in the data grid by running the view model's
 * close command.
 */
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Konten selection dialog.
	/// </summary>
	internal partial class KontenSelectDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="KontenSelectDialog"/> class.
		/// </summary>
		public KontenSelectDialog() {
            this.InitializeComponent();
        }

        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            // Right or middle double-clicks are ignored so only the primary button confirms.
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            if (this.DataContext is KontenSelectViewModel viewModel) {
                // With no selected account the dialog stays open.
                if (viewModel.SelectedKonto != null) {
                    viewModel.CloseCommand.Execute(true);
                }
            }
        }
    }
}
