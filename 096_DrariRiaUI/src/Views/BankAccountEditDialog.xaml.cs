/*
 * Hands any BankAccountEditViewModel set as this dialog's data context a delegate that calls the
 * embedded EditControl's ApplyChanges.
 */
using System.Windows;

using Vallalia.Common.Ui;

using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for BankAccountEditDialog.xaml
	/// </summary>
	internal partial class BankAccountEditDialog
	{
		public BankAccountEditDialog()
		{
			// Subscribed before InitializeComponent, so a data context assigned from XAML is
			// caught too.
			DataContextChanged += ( sender, args ) =>
			{
				if( DataContext is BankAccountEditViewModel viewModel )
					viewModel.ApplyChangesInControl = () => EditControl.ApplyChanges();
			};

			this.InitializeComponent();
		}
	}
}
