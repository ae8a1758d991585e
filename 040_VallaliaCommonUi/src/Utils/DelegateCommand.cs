/*
 * Wraps an action and an optional predicate as a WPF ICommand; DelegateCommand is the untyped
 * object form. Availability is re-queried through CommandManager rather than through events raised
 * by each command.
 */
using System;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Utils
{

    public class DelegateCommand<T> : ICommand
    {
        private readonly Predicate<T> _canExecuteAction;
        private readonly Action<T> _executeAction;

        public DelegateCommand(Action<T> executeAction, Predicate<T> canExecute = null)
        {
            _executeAction = executeAction ?? throw new ArgumentNullException(nameof(executeAction));
            _canExecuteAction = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers go to the global RequerySuggested event, so WPF rechecks CanExecute on its
            // own after input. RaiseCanExecuteChanged asks it to recheck every command.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }
        public void RaiseCanExecuteChanged()
        {
            // WPF CommandManager自动检测CanExecuteChanged
            CommandManager.InvalidateRequerySuggested();
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always available. The parameter is cast to T, so a
            // parameter of another type throws here.
            return _canExecuteAction == null || _canExecuteAction((T)parameter);
        }

        public void Execute(object parameter)
        {
            // Execute rechecks the predicate and silently does nothing when it fails.
            if (!CanExecute(parameter))
                return;
            _executeAction((T)parameter);
        }
    }

    public sealed class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action<object> executeAction, Predicate<object> canExecute = null) : base(executeAction,
            canExecute)
        {
        }
    }
}
