/*
 * Turns a left double-click on the data grid into an action on the KostenstellenViewModel data
 * context, but only while an item is selected.
 */
using System.Windows.Input;

using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for KostenstellenDialog.xaml
	/// </summary>
	internal partial class KostenstellenDialog
	{
		public KostenstellenDialog()
		{
			this.InitializeComponent();
		}

		private void OnDataGridMouseDoubleClick( object sender, MouseButtonEventArgs e )
		{
			if( e.ChangedButton != MouseButton.Left )
				return;

			KostenstellenViewModel? vm = DataContext as KostenstellenViewModel;
			if( vm == null )
				return;

			if( vm.SelectedItem == null )
				return;

			// Selection mode takes precedence: the item is applied as the selection, and
			// EditItemCommand runs only outside that mode.
			if( vm.IsSelectionMode )
			{
				vm.ApplySelection();
				return;
			}

			vm.EditItemCommand.Execute( null );
		}

	} // end class
}
