using System;
using Vallalia.Core.UI.Dialogs;
using Vallalia.Environments;

namespace Vallalia.Core.UI.Builders
{
	/// <summary>
	/// Defaults of the WPF layer for the application builders.
	/// </summary>
	public static class CoreUiBuilder
	{
		/// <summary>
		/// Shows an exception with the registered dialog service, or with the system message box
		/// when no service is registered.
		/// </summary>
		public static Action<Exception> GetFallbackExceptionDialogAction()
		{
			return exception =>
			{
				if (exception == null) return;

				var dialogService = VallaliaEnvironment.GetService<IVallaliaDialogService>();
				if (dialogService != null)
				{
					dialogService.ShowDialogVallaliaException(exception, "Fehlerbericht");
					return;
				}

				System.Windows.MessageBox.Show(exception.ToString(), "Fehlerbericht", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			};
		}
	}
}
