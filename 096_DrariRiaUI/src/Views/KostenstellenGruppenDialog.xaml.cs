/*
 * Turns a left double-click on the data grid into an action on the KostenstellenGruppenViewModel
 * data context, but only while an item is selected.
 */
using System.Windows.Input;

using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for KostenstellenGruppenDialog.xaml
	/// </summary>
	internal partial class KostenstellenGruppenDialog
	{
		public KostenstellenGruppenDialog()
		{
			this.InitializeComponent();
		}

		private void OnDataGridMouseDoubleClick( object sender, MouseButtonEventArgs e )
		{
			if( e.ChangedButton != MouseButton.Left )
				return;

			KostenstellenGruppenViewModel? vm = DataContext as KostenstellenGruppenViewModel;
			if( vm == null )
				return;

			if( vm.SelectedItem == null )
				return;

			// In selection mode the item is applied as the selection; otherwise EditCommand opens
			// it for editing.
			if( vm.IsSelectionMode )
			{
				vm.ApplySelection();
				return;
			}

			vm.EditCommand.Execute( null );
		}

	} // end class
}
