/*
 * Wraps an action on a T and an optional predicate as a WPF ICommand. Any parameter that is not a
 * T, null included, is passed on as default(T) rather than rejected, so a string given to a
 * DelegateCommand<int> runs the action with 0.
 */
using System;
using Vallalia.Core.UI.Extensions;

namespace Vallalia.Core.UI.Commands
{
	public sealed class DelegateCommand<T> : DelegateCommandBase, IDelegateCommand<T>
	{
		private readonly Action<T> _execute;
		private readonly Predicate<T> _canExecute;

		public DelegateCommand(Action<T> execute)
			: this(execute, null)
		{
		}

		public DelegateCommand(Action<T> execute, Predicate<T> canExecute = null)
		{
			_execute = execute ?? throw new ArgumentNullException(nameof(execute));
			_canExecute = canExecute;
			MethodName = execute.Method.Name;
		}

		public override bool CanExecute(object parameter)
		{
			return _canExecute?.Invoke(parameter is T ? (T)parameter : default(T)) ?? true;
		}

		public override void Execute(object parameter)
		{
			_execute(parameter is T ? (T)parameter : default(T));
		}
	}
}
