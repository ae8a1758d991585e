using System;
using System.Threading;
using System.Threading.Tasks;
using Vallalia.Core.UI.Extensions;

namespace Vallalia.Core.UI.Commands
{
	/// <summary>
	/// Async command without parameter; the parameter is ignored in CanExecute and Execute.
	/// </summary>
	public sealed class DelegateCommandAsync : DelegateCommandBase, IDelegateCommandAsync
	{
		#region Felder

		private readonly DelegateCancelCommand _cancelCommand;
		private readonly Func<bool> _canExecute;
		private readonly Func<CancellationTokenSource, Task> _execute;

		#endregion Felder

		#region Öffentlicher Konstruktor

		public DelegateCommandAsync(Func<CancellationTokenSource, Task> execute, Func<bool> canExecute = null)
		{
			_execute = execute ?? throw new ArgumentNullException(nameof(execute));
			_canExecute = canExecute;
			_cancelCommand = new DelegateCancelCommand();
			MethodName = execute.Method.Name;
		}

		/// <summary>
		/// The wrapped delegate drops the cancellation source, so cancelling does not reach this
		/// work.
		/// </summary>
		public DelegateCommandAsync(Func<Task> execute, Func<bool> canExecute = null)
		{
			if (execute == null)
			{
				throw new ArgumentNullException(nameof(execute));
			}

			// Gebe dem execute von oben den cancellationToken zurück
			_execute = (token) =>
			{
				return execute();
			};

			_canExecute = canExecute;

			_cancelCommand = new DelegateCancelCommand();
			MethodName = execute.Method.Name;
		}

		#endregion Öffentlicher Konstruktor

		#region Properties

		public System.Windows.Input.ICommand CancelCommand => _cancelCommand;

		#endregion Properties

		#region Routinge

		/// <summary>
		/// Kann ich den Command ausführen?
		/// </summary>
		public override bool CanExecute(object parameter)
		{
			//Ich kann ausführen wenn es eine Funktion gibt
			//In der der Task ausgeführt werde wird.
			//Parameter kann alles sein!
			return _canExecute?.Invoke() ?? true;
		}

		public override async void Execute(object parameter)
		{
			// The task is not bind on a ui element, so there`s no possibility
			// to bind the data context
			await ExecuteAsync();
		}

		/// <summary>
		/// Finish notification runs whether the task succeeds or fails.
		/// </summary>
		private async Task ExecuteAsync()
		{
			//Wir starten den Command --> es ist nun ein Ausfuehrung vorhanden.
			_cancelCommand.NotifyCommandStarting();

			try
			{
				//Async aufrufen...
				await _execute(_cancelCommand.CancellationTokenSource);
			}
			finally
			{
				//Wir beenden nun den Command
				_cancelCommand.NotifyCommandFinished();
			}
		}

		#endregion Routinen
	}
}
