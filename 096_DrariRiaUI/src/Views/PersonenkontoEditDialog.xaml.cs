/*
 * Calls the view model's UpdateSkyMasterStammdaten when a close goes ahead, and applies the
 * BankAccounts control's changes on request.
 */
using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for PersonenkontoEditDialog.xaml
	/// </summary>
	internal partial class PersonenkontoEditDialog: IPersonenkontoEditDialog
	{
		public PersonenkontoEditDialog()
		{
			this.InitializeComponent();
		}

		protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
		{
			base.OnClosing( e );

			// Base handlers run first, so a cancellation they set skips the update.
			if( e.Cancel )
				return;

			( DataContext as PersonenkontoEditViewModel )?.UpdateSkyMasterStammdaten();
		}

		public void ApplyingCurrentBankverbindung()
		{
			// Invoke runs the command synchronously on the UI thread, so callers on other threads
			// can use this method.
			Dispatcher.Invoke( () =>
			{
				BankAccounts?.ApplyChangesCommand?.Execute( null );
			} );
		}
	} // end class
}
