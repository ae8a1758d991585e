/*
 * Bindable model for one context menu entry, exposing title, icon character, enabled flag,
 * foreground brush and a `DelegateCommand` built from the action and predicate. When a notifying
 * object is supplied, each of its property changes makes the command re-query `CanExecute`. That
 * object is both the predicate's input and the action's fallback argument. Checkable state is
 * fixed to false here and overridden by subclasses.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Models
{
    public class ContextMenuItem : INotifyPropertyChanged
    {
        private bool _isEnabled;
        private readonly Action<object> _action;
        private readonly INotifyPropertyChanged _notifiingObject;
        private readonly Func<INotifyPropertyChanged, bool> _predicate;
        private Brush _foreground;
        private bool _altForeground;
        private string _title;

        public ContextMenuItem(
            object contextedItem,
            string title,
            char? awesomeFontChar,
            Action<object> action,
            INotifyPropertyChanged notifiingObject = null,
            Func<INotifyPropertyChanged, bool> predicate = null)
        {
            CommandParameter = contextedItem;
            Title = title;
            Icon = awesomeFontChar;
            IsEnabled = true;
            // `Execute` and `CanExeute` read the fields at call time, so assigning `_action` and
            // `_predicate` below after creating the command still works.
            Command = new DelegateCommand(Execute, CanExeute);

            _action = action;
            _notifiingObject = notifiingObject;
            _predicate = predicate;

            if (notifiingObject != null)
            {

                // Any property change on the object, whatever its name, raises
                // `CanExecuteChanged`, so bound menus re-evaluate the predicate.
                notifiingObject.PropertyChanged += (sender, args) =>
                {
                    ((DelegateCommand) Command).RaiseCanExecuteChanged();
                };
            }
        }

        /// <summary>
        /// Without a predicate the command is always executable; the predicate receives the
        /// notifying object, not the command parameter.
        /// </summary>
        private bool CanExeute(object o) => _predicate?.Invoke(_notifiingObject) ?? true;

        private void Execute(object o)
        {
            // A null parameter falls back to the notifying object; e.g. if the item was built with
            // a null `contextedItem`, the action receives `notifiingObject`. `CanExecute` is
            // re-queried afterwards because the action may change state the predicate reads.
            _action?.Invoke(o ?? _notifiingObject);
            ((DelegateCommand) Command).RaiseCanExecuteChanged();
        }

        public object CommandParameter { get; private set; }

        public string Title
        {
            get { return _title; }
            set
            {
                // Setting an equal string raises no notification.
                if (value == _title) return;
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

 
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (value == _isEnabled) return;
                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public ICommand Command { get; private set; }
        public char? Icon { get; private set; }

        public bool AltForeground
        {
            get { return _altForeground; }
            set
            {
                if (Equals(value, _altForeground)) return;
                _altForeground = value;
                OnPropertyChanged(nameof(AltForeground));
            }
        }

        public Brush Foreground
        {
            get { return _foreground; }
            set
            {
                if (Equals(value, _foreground)) return;
                _foreground = value;
                OnPropertyChanged(nameof(Foreground));
                // `AltForeground` tracks whether a custom brush is set: any non-null brush makes
                // it true and null resets it, raising its own notification after `Foreground`'s.
                AltForeground = value != null;
            }
        }

        public virtual bool IsCheckable => false;

        /// <summary>
        /// The base item is never checked, and writes to this property are ignored.
        /// </summary>
        public virtual bool IsChecked
        {
            get => false;
            set { }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected internal void OnPropertyChanged(string propertyName)
        {
            // The sender is always this item, including for changes raised by subclasses.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
