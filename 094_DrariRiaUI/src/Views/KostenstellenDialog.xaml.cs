/*
 * Maps a left double-click in the cost center grid to a view model action: applying the selection
 * in selection mode, otherwise opening the row for editing.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Cost centers dialog.
	/// </summary>
	internal partial class KostenstellenDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="KostenstellenDialog"/> class.
		/// </summary>
		public KostenstellenDialog() {
            this.InitializeComponent();
        }

        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            if (this.DataContext is KostenstellenViewModel viewModel) {
                // Both branches act on the selected row, so without one the click is ignored.
                if (viewModel.SelectedItem == null) {
                    return;
                }

                // Comparing with true sends any non-true value to the editor.
                if (viewModel.IsSelectionMode == true) {
                    viewModel.ApplySelection();
                } else {
                    viewModel.EditItemCommand.Execute(null);
                }
            }
        }
    }
}
