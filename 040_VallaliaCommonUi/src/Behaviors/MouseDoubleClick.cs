/*
 * Declares the attached Command and CommandParameter properties that hook a double-click command
 * onto any FrameworkElement, paired through the attachment base with MouseDoubleClickBehaviour.
 */
using System.Windows;

namespace Vallalia.Common.Ui.Behaviors
{
    public sealed class MouseDoubleClick : AttachmentBase<FrameworkElement, MouseDoubleClickBehaviour, MouseDoubleClick>
    {
        #region Fields

        /// <summary>
        /// Static initializers run in textual order, so this must stay above the two fields that
        /// are built from it; if it were moved below, they would receive null.
        /// </summary>
        private static readonly DependencyProperty BehaviorProperty = Behavior();
        public static readonly DependencyProperty CommandProperty = Command(BehaviorProperty);
        public static readonly DependencyProperty CommandParameterProperty = Parameter(BehaviorProperty);

        #endregion

        #region Properties

        public static void SetCommand(FrameworkElement frameworkElement, System.Windows.Input.ICommand command)
        {
            frameworkElement.SetValue(CommandProperty, command);
        }

        public static System.Windows.Input.ICommand GetCommand(FrameworkElement frameworkElement)
        {
            // Returns null when the stored value is not an ICommand.
            return frameworkElement.GetValue(CommandProperty) as System.Windows.Input.ICommand;
        }

        public static void SetCommandParameter(FrameworkElement frameworkElement, object parameter)
        {
            frameworkElement.SetValue(CommandParameterProperty, parameter);
        }

        public static object GetCommandParameter(FrameworkElement frameworkElement)
        {
            return frameworkElement.GetValue(CommandParameterProperty);
        }

        #endregion
    }
}
