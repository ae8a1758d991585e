/*
 * Acts on a left double-click in the posting account grid: the selected account is edited, unless
 * IsMandant is set and the account IsArchiv, in which case FromArchivToMandantCommand runs
 * instead.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Posting accounts dialog.
	/// </summary>
	internal partial class SachkontenDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="SachkontenDialog"/> class.
		/// </summary>
		public SachkontenDialog() {
            this.InitializeComponent();
        }

        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            if (this.DataContext is SachkontenViewModel viewModel) {
                if (viewModel.SelectedKonto == null) {
                    return;
                }

                // Example: IsMandant true and IsArchiv false opens the editor; IsMandant false
                // always opens the editor whatever IsArchiv is.
                if (viewModel.IsMandant && (viewModel.SelectedKonto.IsArchiv)) {
                    viewModel.FromArchivToMandantCommand.Execute(null);
                } else {
                    viewModel.EditKontoCommand.Execute(null);
                }
            }
        }
    }
}
