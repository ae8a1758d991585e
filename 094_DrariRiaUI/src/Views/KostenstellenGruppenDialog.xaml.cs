/*
 * Maps a left double-click in the cost center group grid to a view model action, applying the
 * chosen group when selection mode is on and otherwise running the edit command for it.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Cost center groups dialog.
	/// </summary>
	internal partial class KostenstellenGruppenDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="KostenstellenGruppenDialog"/> class.
		/// </summary>
		public KostenstellenGruppenDialog() {
            this.InitializeComponent();
        }

        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            if (this.DataContext is KostenstellenGruppenViewModel viewModel) {
                // No selected group means there is nothing to apply or edit, so the click is
                // ignored.
                if (viewModel.SelectedItem == null) {
                    return;
                }

                if (viewModel.IsSelectionMode == true) {
                    viewModel.ApplySelection();
                } else {
                    viewModel.EditCommand.Execute(null);
                }
            }
        }
    }
}
