using System;
using System.Windows.Input;

namespace Vallalia.Core.UI.Commands
{
	/// <summary>
	/// Basisklasse für unsere eigenen Commands...
	/// </summary>
	public abstract class DelegateCommandBase : IDelegateCommand
	{
		#region Keine verpflichtenden Methoden für die Derrived-Klassen (optional)

		/// <summary>
		/// Zum Debugzwecken
		/// </summary>
		protected string MethodName;

		#endregion Keine verpflichtenden Methoden für die Derrived-Klassen (optional)

		#region Definitionen der abstrakten Methoden von ICommand

		public abstract bool CanExecute(object parameter);

		public abstract void Execute(object parameter);

		public event EventHandler CanExecuteChanged;

		#endregion Definitionen der abstrakten Methoden von ICommand

		/// <summary>
		/// Löst ein "RaiseCanExecuteChanged" für den Command aus.
		/// Benutze dafür in der ViewModelBase die Methode 'NotifyCanExecuteChanged'
		/// </summary>
		public void RaiseCanExecuteChanged()
		{
			// Raised on the calling thread; bound controls re-query CanExecute when it fires.
			CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
