/*
 * Mirrors MouseDoubleClick with its own attached properties, tied through the attachment base to
 * MouseDoubleClickBehaviour2, which listens to the bubbling mouse-down event rather than the
 * preview one.
 */
using System.Windows;
using Vallalia.Common.Ui;

namespace Vallalia.Common.Ui.Behaviors
{
    public sealed class MouseDoubleClick2 : AttachmentBase<FrameworkElement, MouseDoubleClickBehaviour2, MouseDoubleClick2>
    {
        #region Fields

        /// <summary>
        /// Declared first because Command and Parameter take it as input and static fields
        /// initialize top to bottom.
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
            // The as cast yields null for a missing or non-command value instead of throwing.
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
