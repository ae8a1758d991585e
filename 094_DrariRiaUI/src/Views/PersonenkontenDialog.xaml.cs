using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Personal accounts dialog.
	/// </summary>
	internal partial class PersonenkontenDialog : WindowBaseExt {
		/// <summary>
		/// Initializes a new instance of the <see cref="PersonenkontenDialog"/> class.
		/// </summary>
		public PersonenkontenDialog() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Any left double-click runs EditKontoCommand without checking the selection here, so
        /// handling of an empty selection rests with the command.
        /// </summary>
        private void OnDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton != MouseButton.Left) {
                return;
            }

            if (this.DataContext is global::DrariRia.UI.ViewModels.PersonenkontenViewModel viewModel) {
                viewModel.EditKontoCommand.Execute(null);
            }
        }
    }
}
