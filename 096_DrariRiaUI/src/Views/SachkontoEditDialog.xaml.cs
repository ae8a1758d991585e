/*
 * Implements ISachkontoEditDialog: Return in the KontoNummerNeu box runs CreateCopyKontoCommand,
 * Escape clears ShowNewKontoNummer, and callers can focus that box or apply the bank control.
 */
using System.Windows.Input;

using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for SachkontoEditDialog.xaml
	/// </summary>
	internal partial class SachkontoEditDialog: ISachkontoEditDialog
	{
		public SachkontoEditDialog()
		{
			this.InitializeComponent();
			KontoNummerNeu.KeyUp += KontoNummerNeuOnKeyUp;
		}

		private void KontoNummerNeuOnKeyUp( object sender, KeyEventArgs keyEventArgs )
		{
			switch( keyEventArgs.Key )
			{
				case Key.Return:
					// TextBox.Text bindings update their source on focus loss by default, so
					// without this the command could read the previous number.
					KontoNummerNeu.GetBindingExpression(
						System.Windows.Controls.TextBox.TextProperty )?.UpdateSource();
					( DataContext as SachkontoEditViewModel )?.CreateCopyKontoCommand.Execute( null );
					break;

				case Key.Escape:
					if( DataContext is SachkontoEditViewModel viewModel )
						viewModel.ShowNewKontoNummer = false;
					break;
			}
		}

		/// <summary>
		/// Passes on the bank control's own success result.
		/// </summary>
		public bool ApplyingBankverbindung()
		{
			return BankControl.ApplyChanges();
		}

		public void FocusNeueKontonummerTextbox()
		{
			// Selecting all after focusing lets typing replace the whole number.
			KontoNummerNeu.Focus();
			KontoNummerNeu.SelectAll();
		}
	} // end class
}
