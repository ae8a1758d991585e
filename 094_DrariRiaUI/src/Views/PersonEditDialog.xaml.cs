/*
 * Pushes pending edits from the bank account, contact and address child controls into their view
 * models, returning a boolean instead of throwing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Resources;
using Vallalia.Common.Ui;
using Vallalia.Common.OsTools.Diagnostics;
using Trace = System.Diagnostics.Trace;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views {
	/// <summary>
	/// Person edit dialog.
	/// </summary>
    internal partial class PersonEditDialog : WindowBaseExt, IPersonEditDialog {
        public PersonEditDialog() {
            // Creates the named child controls that ApplyChanges relies on.
            this.InitializeComponent();
        }

        /// <summary>
        /// Apply changes from child controls back to their VMs.
        /// </summary>
        public bool ApplyChanges() {
            try {
                // The three commands run in this order; if one throws, the later ones are skipped
                // while earlier changes stay applied.
                this.BankAccounts.ApplyChangesCommand.Execute(null);
                this.Contacts.ApplyChangesCommand.Execute(null);
                this.Adresses.ApplyChangesCommand.Execute(null);
                return true;
            } catch (Exception ex) {
                Trace.TraceError($"PersonEditDialog.ApplyChanges: {ex.Formatted()}");
                return false;
            }
        }
    }
}
