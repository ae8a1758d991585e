using System;
using System.Windows.Input;

namespace Vallalia.Windows.Input {
	/// <summary>
	/// A command that runs an action; canExecute (null: always) decides whether it may run.
	/// RaiseCanExecuteChanged tells the bound controls to ask again.
	/// </summary>
	public class ActionCommand : ICommand {

		private readonly Action execute;

		private readonly Func<bool> canExecute;

		public ActionCommand(Action execute, Func<bool> canExecute = null) {
			this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
			this.canExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter) {
			return this.canExecute == null || this.canExecute();
		}

		public void Execute(object parameter) {
			if (this.CanExecute(parameter)) {
				this.execute();
			}
		}

		// The parameterless forms WorkflowItemModel's context menu calls.
		public bool CanExecute() => this.CanExecute(null);

		public void Execute() => this.Execute(null);

		public void RaiseCanExecuteChanged() {
			this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
