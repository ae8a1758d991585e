using System.Threading;

namespace Vallalia.Core.UI.Commands
{
	/// <summary>
	/// Cancel-Command for commands of type "DelegateCommandAsync<typeparamref name="T"/>" & "DelegateCommandAsync"
	/// </summary>
	internal sealed class DelegateCancelCommand : DelegateCommandBase
	{
		#region Fields

		private bool _commandExecuting;

		#endregion Fields

		#region Properties

		public CancellationTokenSource CancellationTokenSource { get; private set; } = new CancellationTokenSource();

		public CancellationToken Token => CancellationTokenSource.Token;

		#endregion Properties

		#region Methods

		public void NotifyCommandStarting()
		{
			// The command execution is set to true and a cancelled CancellationTokenSource is replaced
			// so the can execute method is able to decide whether this command can be executed or not
			// It is important that the parent command updates his CanExecute definition as well.
			_commandExecuting = true;
			// A source that was cancelled in an earlier run is replaced, since a cancelled source
			// cannot be reset; otherwise the new run would start already cancelled.
			if (CancellationTokenSource.IsCancellationRequested == false)
			{
				RaiseCanExecuteChanged();
			}
			else
			{
				CancellationTokenSource = new CancellationTokenSource();
				RaiseCanExecuteChanged();
			}
		}

		public void NotifyCommandFinished()
		{
			// The execution is false now
			// so the can execute method is able to decide whether this command can be executed or not
			// It is important that the parent command updates his CanExecute definition as well.
			_commandExecuting = false;
			RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Disabled when idle and after one cancel request, so cancelling twice is not possible.
		/// </summary>
		public override bool CanExecute(object parameter)
		{
			// If a task is running and no task is requested for cancellation, the cancel command can be executed
			return _commandExecuting && CancellationTokenSource.IsCancellationRequested == false;
		}

		/// <summary>
		/// Cancelling only signals the token; the running task must observe it itself.
		/// </summary>
		public override void Execute(object parameter)
		{
			// The request to the CancellationToken that he should cancel the command will
			// be released now
			CancellationTokenSource.Cancel();
			RaiseCanExecuteChanged();
		}

		#endregion Methods
	}
}
