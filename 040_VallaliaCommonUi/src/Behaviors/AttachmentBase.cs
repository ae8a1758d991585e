using System;
using System.Windows;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Behaviors
{
    /// <summary>
    /// Base of the attached Command/CommandParameter properties of a behaviour (MouseDoubleClick): Behavior() registers
    /// the hidden property that holds the element's behaviour, Command and Parameter register the two public
    /// properties; setting either creates the behaviour for the element on first use and passes the value on.
    /// </summary>
    public abstract class AttachmentBase<TTarget, TBehavior, TAttachment>
        where TTarget : UIElement
        where TBehavior : CommandBehaviorBase<TTarget>
    {
        protected static DependencyProperty Behavior()
        {
            return DependencyProperty.RegisterAttached(typeof(TBehavior).Name, typeof(TBehavior), typeof(TAttachment), new PropertyMetadata(null));
        }

        protected static DependencyProperty Command(DependencyProperty behaviorProperty)
        {
            return DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(TAttachment),
                new PropertyMetadata(null, (d, e) => GetOrCreateBehavior(d, behaviorProperty).Command = (ICommand)e.NewValue));
        }

        protected static DependencyProperty Parameter(DependencyProperty behaviorProperty)
        {
            return DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(TAttachment),
                new PropertyMetadata(null, (d, e) => GetOrCreateBehavior(d, behaviorProperty).CommandParameter = e.NewValue));
        }

        private static TBehavior GetOrCreateBehavior(DependencyObject element, DependencyProperty behaviorProperty)
        {
            TBehavior behavior = element.GetValue(behaviorProperty) as TBehavior;
            if (behavior == null)
            {
                behavior = (TBehavior)Activator.CreateInstance(typeof(TBehavior), element);
                element.SetValue(behaviorProperty, behavior);
            }
            return behavior;
        }
    }
}
