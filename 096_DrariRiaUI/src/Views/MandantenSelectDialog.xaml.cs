/*
 * A left double-click on the grid calls ApplySelection on the MandantenViewModel data context; any
 * other button or data context does nothing.
 */
using System.Windows.Input;

using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for MandantenSelectDialog.xaml
	/// </summary>
	internal partial class MandantenSelectDialog
	{
		public MandantenSelectDialog()
		{
			this.InitializeComponent();
		}

		private void OnDataGridMouseDoubleClick( object? sender, MouseButtonEventArgs e )
		{
			// No selected-item check is made here.
			if( e.ChangedButton != MouseButton.Left )
				return;

			( DataContext as MandantenViewModel )?.ApplySelection();
		}
	} // end class
}
