/*
 * Shows an exception to the user in a dialog chosen by the category that
 * OnlineExceptionHandler.GetResult assigns it.
 */
using Vallalia.Common;
using Vallalia.Data.Online;
using Vallalia.Security;
using System;
using System.Windows.Forms;

namespace Vallalia.FakturaLib
{
	public static class ExceptionHelper
	{
		public static void ShowError(IWin32Window owner, Exception error)
		{
			var result = OnlineExceptionHandler.GetResult(error);

			// A result type that matches none of these cases shows nothing, since the switch has
			// no default.
			switch (result.Type)
			{
				case OnlineExceptionType.Communication:
					MessageBox.Show(owner, result.Message, "Kommunikation", MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
				case OnlineExceptionType.Transport:
					MessageBox.Show(owner, result.Message, "Transport", MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
				case OnlineExceptionType.Authentication:
					AccessDeniedDialog.ShowDialog(owner, result.Message);
					break;
				case OnlineExceptionType.Others:
					// Only this branch passes on the exception held in the result instead of its
					// message text.
					ExceptionHandler.Show(owner, result.Exception);
					break;
			}
		}
	}
}
