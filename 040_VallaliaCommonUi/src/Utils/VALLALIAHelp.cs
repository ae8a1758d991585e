/*
 * Declares attached properties that XAML can set on any DependencyObject: four boolean flags that
 * default to false and a string Topic that defaults to empty. Each property has the static Get/Set
 * pair that WPF looks up by name for attached syntax, such as VallaliaHelp.Topic on an element. No
 * change callbacks are registered, so setting a value does nothing in this class and has an effect
 * only where other code reads it.
 */
using System.Windows;

namespace Vallalia.Common.Ui.Utils
{
    public static class VallaliaHelp
    {
        /// <summary>
        /// An unset IgnoreOnce reads as false from the metadata default, and GetValue also resolves
        /// values that come from styles or bindings.
        /// </summary>
        public static readonly DependencyProperty IgnoreOnceProperty =
            DependencyProperty.RegisterAttached("IgnoreOnce", typeof(bool), typeof(VallaliaHelp), new PropertyMetadata(false));

        public static bool GetIgnoreOnce(DependencyObject obj)
        {
            return (bool)obj.GetValue(IgnoreOnceProperty);
        }

        public static void SetIgnoreOnce(DependencyObject obj, bool value)
        {
            obj.SetValue(IgnoreOnceProperty, value);
        }

        /// <summary>
        /// StartIgnore and EndIgnore are independent flags; nothing here links them or checks that
        /// they are set in pairs.
        /// </summary>
        public static readonly DependencyProperty StartIgnoreProperty =
            DependencyProperty.RegisterAttached("StartIgnore", typeof(bool), typeof(VallaliaHelp), new PropertyMetadata(false));

        public static bool GetStartIgnore(DependencyObject obj)
        {
            return (bool)obj.GetValue(StartIgnoreProperty);
        }

        public static void SetStartIgnore(DependencyObject obj, bool value)
        {
            obj.SetValue(StartIgnoreProperty, value);
        }

        public static readonly DependencyProperty EndIgnoreProperty =
            DependencyProperty.RegisterAttached("EndIgnore", typeof(bool), typeof(VallaliaHelp), new PropertyMetadata(false));

        public static bool GetEndIgnore(DependencyObject obj)
        {
            return (bool)obj.GetValue(EndIgnoreProperty);
        }

        public static void SetEndIgnore(DependencyObject obj, bool value)
        {
            obj.SetValue(EndIgnoreProperty, value);
        }

        /// <summary>
        /// Like the other flags, IgnoreAll has no coercion or callback, so any bool is stored as
        /// given.
        /// </summary>
        public static readonly DependencyProperty IgnoreAllProperty =
            DependencyProperty.RegisterAttached("IgnoreAll", typeof(bool), typeof(VallaliaHelp), new PropertyMetadata(false));

        public static bool GetIgnoreAll(DependencyObject obj)
        {
            return (bool)obj.GetValue(IgnoreAllProperty);
        }

        public static void SetIgnoreAll(DependencyObject obj, bool value)
        {
            obj.SetValue(IgnoreAllProperty, value);
        }


        /// <summary>
        /// Because the default is empty, an unset Topic reads as an empty string rather than null;
        /// only an explicit null assignment yields null, which the getter's cast passes through.
        /// </summary>
        public static readonly DependencyProperty TopicProperty =
            DependencyProperty.RegisterAttached("Topic", typeof(string), typeof(VallaliaHelp), new PropertyMetadata(string.Empty));

        public static string GetTopic(DependencyObject obj)
        {
            return (string)obj.GetValue(TopicProperty);
        }

        public static void SetTopic(DependencyObject obj, string value)
        {
            obj.SetValue(TopicProperty, value);
        }
    }
}
