using System.Windows.Input;

namespace Vallalia.Core.UI.Commands
{
	/// <summary>
	/// Interface for asynchronous commands
	/// <remarks>
	/// These commands contain a CancelCommand to cancel the execution
	/// </remarks>
	/// </summary>
	public interface IDelegateCommandAsync : IDelegateCommand
	{
		/// <summary>
		/// CancelCommand, possible for an async command, to cancel the execution of the command at any time.
		/// </summary>
		ICommand CancelCommand { get; }
	}
}
