/*
 * Applies the selected posting account on a left double-click in the grid, except that archived
 * accounts in IsMandant mode run FromArchivToMandantCommand unless AllowArchivKontoSelection is
 * set.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Extensions;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Posting account selection dialog.
	/// </summary>
	internal partial class SachkontenSelectDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="SachkontenSelectDialog"/> class.
		/// </summary>
		public SachkontenSelectDialog() {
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

                // With IsMandant and IsArchiv true, AllowArchivKontoSelection true applies the
                // archived account directly, while false runs the archive command without applying
                // a selection.
                if (viewModel.IsMandant && (viewModel.SelectedKonto.IsArchiv) && (viewModel.AllowArchivKontoSelection==false)) {
                    viewModel.FromArchivToMandantCommand.Execute(null);
                } else {
                    viewModel.ApplySelection();
                }
            }
        }
    }
}
