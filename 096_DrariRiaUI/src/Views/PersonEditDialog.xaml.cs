/*
 * Implements IPersonEditDialog by running the ApplyChangesCommand of the embedded bank account,
 * contact and address controls, in that order, and reporting success as a bool.
 */
using System;
using System.Diagnostics;

using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
	/// <summary>
	/// Interaction logic for PersonEditDialog.xaml
	/// </summary>
	internal partial class PersonEditDialog: IPersonEditDialog
	{
		public PersonEditDialog()
		{
			this.InitializeComponent();
		}

		public bool ApplyChanges()
		{
			try
			{
				// ReSharper disable once PossibleNullReferenceException
				BankAccounts.ApplyChangesCommand.Execute( null );
				Contacts.ApplyChangesCommand.Execute( null );
				Adresses.ApplyChangesCommand.Execute( null );
				return true;
			} catch( Exception ex )
			{
				// An exception from any command skips the commands after it; it is traced and
				// turned into false instead of being rethrown.
				Trace.TraceError( $"PersonEditDialog.ApplyChanges: {ex.Formatted()}" );
				return false;
			}
		}
	} // end class
}
