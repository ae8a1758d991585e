/*
 * A left double-click on the data grid acts on the selected Konto of the SachkontenViewModel data
 * context, choosing between two commands.
 */
using System.Windows.Input;

using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for SachkontenDialog.xaml
	/// </summary>
	internal partial class SachkontenDialog
	{
		public SachkontenDialog()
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

			// Only in Mandant mode does an archived Konto run FromArchivToMandantCommand; every
			// other selection, archived or not, runs EditKontoCommand.
			if( vm.IsMandant && vm.SelectedKonto.IsArchiv )
			{
				vm.FromArchivToMandantCommand.Execute( null );
			} else
			{
				vm.EditKontoCommand.Execute( null );
			}
		} // OnDataGridMouseDoubleClick

	} // end class
}
