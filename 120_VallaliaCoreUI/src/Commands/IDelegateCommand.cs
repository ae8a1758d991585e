using System.Windows.Input;

namespace Vallalia.Core.UI.Commands
{
	/// <summary>
	/// Interface for our Command-Base class so we can work with commands without the usage of constraints
	/// </summary>
	public interface IDelegateCommand : ICommand
	{
		/// <summary>
		/// Lets callers re-query CanExecute without knowing the concrete command type.
		/// </summary>
		void RaiseCanExecuteChanged();
	}
}
