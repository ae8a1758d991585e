/*
 * Code-behind for the interest calculator window. The constructor links the ZinsRechnerModel back
 * to this window and binds it as the DataContext. On closing, the window disposes the model.
 */
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

using System.ComponentModel;
using System.Windows;

using Vallalia.Common.Ui;
using Vallalia.Common.OsTools.Collections;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
	internal sealed partial class ZinsRechnerDialog : WindowBaseExt
	{
		internal ZinsRechnerDialog(Window owner, ZinsRechnerModel zinsRechner)
		{
			InitializeComponent();
			this.Owner=owner;
			zinsRechner.Window=this;
			DataContext=ZinsRechner=zinsRechner;
		}

		public ZinsRechnerModel ZinsRechner { get; }

		protected override void OnClosing(CancelEventArgs e)
		{
			// The model is disposed before base.OnClosing raises the Closing event.
			ZinsRechner.TryDispose();
			base.OnClosing(e);
		}
	}
}
