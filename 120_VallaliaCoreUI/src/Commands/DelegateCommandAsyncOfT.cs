using System;
using System.Threading;
using System.Threading.Tasks;
using Vallalia.Core.UI.Extensions;

namespace Vallalia.Core.UI.Commands
{
	//ERWEITERUNGEN!!!
	//Bestimmte FUnktionen sind NICHT zugeslässig --> Wir wollen ja ASYNC!!!

	//* Thread.Sleep(...)  --> ICH MÖCHTE DEN THREAD NICHT BLOCKEN

	public sealed class DelegateCommandAsync<T> : DelegateCommandBase, IDelegateCommandAsync<T>
	{
		#region Felder

		private readonly DelegateCancelCommand _cancelCommand;
		private readonly Func<T, bool> _canExecute;
		private readonly Func<T, CancellationTokenSource, Task> _execute;

		#endregion Felder

		#region Öffentlicher Konstruktor

		public DelegateCommandAsync(Func<T, CancellationTokenSource, Task> execute, Func<T, bool> canExecute = null)
		{
			_execute = execute ?? throw new ArgumentNullException(nameof(execute));
			_canExecute = canExecute;
			_cancelCommand = new DelegateCancelCommand();
			MethodName = execute.Method.Name;

		}

		/// <summary>
		/// This overload ignores the cancellation source, so its CancelCommand can be triggered but
		/// the work does not see it.
		/// </summary>
		public DelegateCommandAsync(Func<T, Task> execute, Func<T, bool> canExecute = null)
		{
			if (execute == null)
			{
				throw new ArgumentNullException(nameof(execute));
			}

			// Gebe dem execute von oben den cancellationToken zurück
			_execute = (entity, token) =>
			{
				return execute(entity);
			};

			//Anonymisierte Methode
			_canExecute = entity =>
			{
				return canExecute?.Invoke(entity) ?? true;
			};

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
			if (parameter is T castedParameter)
			{
				return _canExecute?.Invoke(castedParameter) ?? true;
			}
			else
			{
				if (parameter != null)
				{
					throw new InvalidOperationException("Es muss ein Parameter vom Typ " + (typeof(T)).FullName + " übergeben werden.");
				}
				else
				{
					return _canExecute?.Invoke(default(T)) ?? true;
				}
			}
		}

		/// <summary>
		/// Execute returns at the first await; exceptions of the task are rethrown when it ends.
		/// </summary>
		public override async void Execute(object parameter)
		{
			T castedParameter;

			//Ermittele den richtigen Parameter...
			if (parameter is T)
			{
				castedParameter = (T)parameter;
			}
			else
			{
				if (parameter != null)
				{
					throw new InvalidOperationException("Es muss ein Parameter vom Typ " + (typeof(T)).FullName + " übergeben werden.");
				}
				else
				{
					// Der Wert ist null, die AsyncMethode wird gestartet.
					// Dann übergebe ich für den Parameter null.
					await ExecuteAsync(default(T));
					return;
				}
			}

			await ExecuteAsync(castedParameter);
		}

		/// <summary>
		/// NotifyCommandFinished is also called when the work throws, so the cancel command
		/// is disabled after every run.
		/// </summary>
		private async Task ExecuteAsync(T parameter)
		{
			//Wir starten den Command --> es ist nun ein Ausfuehrung vorhanden.
			_cancelCommand.NotifyCommandStarting();

			try
			{
				//Async aufrufen...
				await _execute(parameter, _cancelCommand.CancellationTokenSource);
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
