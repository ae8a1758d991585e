/*
 * A left double-click on the data grid runs EditKontoCommand of the PersonenkontenViewModel data
 * context; no selection check happens here, and any other button or data context does nothing.
 */
using System.Windows.Input;

using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for PersonenkontenDialog.xaml
	/// </summary>
	internal partial class PersonenkontenDialog
	{
		public PersonenkontenDialog()
		{
			this.InitializeComponent();
		}

		private void OnDataGridMouseDoubleClick( object sender, MouseButtonEventArgs e )
		{
			if( e.ChangedButton != MouseButton.Left )
				return;

			( DataContext as PersonenkontenViewModel )?.EditKontoCommand.Execute( null );
		}

	} // end class
}
