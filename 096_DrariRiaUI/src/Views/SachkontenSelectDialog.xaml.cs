/*
 * Uses the same SachkontenViewModel as the Sachkonten list; a left double-click on a selected
 * Konto either applies the selection or runs FromArchivToMandantCommand.
 */
using System.Windows.Input;

using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for SachkontenSelectDialog.xaml
	/// </summary>
	internal partial class SachkontenSelectDialog
	{
		public SachkontenSelectDialog()
		{
			this.InitializeComponent();
		}

		private void OnDataGridMouseDoubleClick( object sender, MouseButtonEventArgs e )
		{
			if( e.ChangedButton != MouseButton.Left )
				return;

			SachkontenViewModel? vm = DataContext as SachkontenViewModel;
			if( vm == null )
				return;

			if( vm.SelectedKonto == null )
				return;

			// AllowArchivKontoSelection lets an archived Konto be picked directly: with IsMandant,
			// IsArchiv and the flag all true, ApplySelection runs.
			if( vm.IsMandant && vm.SelectedKonto.IsArchiv && !vm.AllowArchivKontoSelection )
			{
				vm.FromArchivToMandantCommand.Execute( null );
			} else
			{
				vm.ApplySelection();
			}
		} // OnDataGridMouseDoubleClick

	} // end class
}
