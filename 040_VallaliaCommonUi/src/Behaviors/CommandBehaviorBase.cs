using System.Windows;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Behaviors
{
    /// <summary>
    /// Base of a behaviour that runs a command for an event of its element (MouseDoubleClickBehaviour). Command and
    /// CommandParameter are set through the attached properties of an AttachmentBase.
    /// </summary>
    public abstract class CommandBehaviorBase<T> where T : UIElement
    {
        protected CommandBehaviorBase(T targetObject)
        {
            TargetObject = targetObject;
        }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        protected T TargetObject { get; private set; }

        /// <summary>Runs the command when there is one and it can run; true when it ran.</summary>
        protected bool ExecuteCommand(object parameter)
        {
            ICommand command = Command;
            if (command == null || !command.CanExecute(parameter))
            {
                return false;
            }
            command.Execute(parameter);
            return true;
        }
    }
}
