/*
 * Hands any SepaMandatEditViewModel set as data context a delegate calling the embedded
 * EditControl's ApplyChanges.
 */
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;


namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for SepaMandatEditDialog.xaml
	/// </summary>
	internal partial class SepaMandatEditDialog
	{
		public SepaMandatEditDialog()
		{
			// Registered before InitializeComponent so a data context set from XAML is also
			// caught.
			DataContextChanged += ( sender, args ) =>
			{
				if( DataContext is SepaMandatEditViewModel viewModel )
					viewModel.ApplyChangesInControl = () => EditControl.ApplyChanges();
			};

			this.InitializeComponent();
		}
	}
}
