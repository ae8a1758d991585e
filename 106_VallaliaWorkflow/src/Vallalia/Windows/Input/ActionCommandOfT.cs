using System;
using System.Windows.Input;

namespace Vallalia.Windows.Input {
	/// <summary>
	/// A command whose action takes the command parameter as T.
	/// </summary>
	public class ActionCommand<T> : ICommand {

		private readonly Action<T> execute;

		private readonly Func<T, bool> canExecute;

		public ActionCommand(Action<T> execute, Func<T, bool> canExecute = null) {
			this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
			this.canExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter) {
			return this.canExecute == null || this.canExecute(Convert(parameter));
		}

		public void Execute(object parameter) {
			T value = Convert(parameter);
			if (this.canExecute == null || this.canExecute(value)) {
				this.execute(value);
			}
		}

		public void RaiseCanExecuteChanged() {
			this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}

		private static T Convert(object parameter) {
			return parameter is T value ? value : default(T);
		}
	}
}
