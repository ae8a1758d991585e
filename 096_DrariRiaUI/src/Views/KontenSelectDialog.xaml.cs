/*
 * Closes the dialog through the KontenSelectViewModel's CloseCommand with true when the data grid
 * is left double-clicked while a Konto is selected.
 */
using System.Windows.Input;

using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for KontenSelectDialog.xaml
	/// </summary>
	internal partial class KontenSelectDialog
	{
		public KontenSelectDialog()
		{
			this.InitializeComponent();
		}

		private void OnDataGridMouseDoubleClick( object sender, MouseButtonEventArgs e )
		{
			// Right and middle double-clicks are ignored.
			if( e.ChangedButton != MouseButton.Left )
				return;

			if( !( DataContext is KontenSelectViewModel vm ) )
				return;

			if( vm.SelectedKonto == null )
				return;

			vm.CloseCommand.Execute( true );
		}

	} // end class
}
