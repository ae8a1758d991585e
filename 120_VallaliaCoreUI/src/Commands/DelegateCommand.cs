/*
 * Wraps a parameterless action and an optional condition as a WPF ICommand. The command parameter
 * is ignored, CanExecute is true when no condition is given, and a null action throws at
 * construction.
 */
using System;
using Vallalia.Core.UI.Extensions;

namespace Vallalia.Core.UI.Commands
{
	public sealed class DelegateCommand : DelegateCommandBase
	{
		private readonly Action _execute;
		private readonly Func<bool> _canExecute;

		public DelegateCommand(Action execute, Func<bool> canExecute = null)
		{
			_execute = execute ?? throw new ArgumentNullException(nameof(execute));
			_canExecute = canExecute;
			MethodName = execute.Method.Name;
		}

		public override bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;

		public override void Execute(object parameter) => _execute();
	}
}
