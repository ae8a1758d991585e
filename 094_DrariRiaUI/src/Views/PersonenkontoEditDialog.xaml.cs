using System;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Resources;
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Personal account edit dialog.
	/// </summary>
	internal partial class PersonenkontoEditDialog : WindowBaseExt, IPersonenkontoEditDialog {
		/// <summary>
		/// Initializes a new instance of the <see cref="PersonenkontoEditDialog"/> class.
		/// </summary>
		public PersonenkontoEditDialog() {
			this.InitializeComponent();
		}

		/// <summary>
		/// Updates the master data of the view model when closing is not cancelled.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			// The base handler runs first so that a cancellation set there is seen. Master data is
			// updated only when the window really closes.
			base.OnClosing(e);
			if (!e.Cancel) {
				var vm = this.DataContext as PersonenkontoEditViewModel;
				vm?.UpdateSkyMasterStammdaten();
			}
		}

		/// <inheritdoc />
		public void ApplyingCurrentBankverbindung() {
			// Invoke runs synchronously on the UI thread, so the bank details are applied before
			// the call returns, even when called from another thread.
			this.Dispatcher.Invoke(() => {
				this.BankAccounts?.ApplyChangesCommand?.Execute(null);
			});
		}

		/// <inheritdoc />
		public void FocusOnStartup(bool focusName) {
			// Loaded priority delays focusing until the controls are laid out, because focusing
			// too early would have no effect.
			this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() => {
				if(focusName) {
					this.TextName.Focus();
				} else {
					this.TextNumber.Focus();
				}
			}));
		}
	}
}
