/*
 * Adds two boolean dependency properties, HasLeft and HasRight, to a toggle button. Both default
 * to false, for styles to read.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace vallalia.workflow3.ui.Controls
{
    internal sealed class ModeButton : ToggleButton
    {
        public static readonly DependencyProperty HasLeftProperty;
        public static readonly DependencyProperty HasRightProperty;

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up the default style keyed by ModeButton
        /// rather than the ToggleButton style.
        /// </summary>
        static ModeButton()
        {
            HasLeftProperty = DependencyProperty.Register("HasLeft", typeof(bool), typeof(ModeButton), new PropertyMetadata(false));
            HasRightProperty = DependencyProperty.Register("HasRight", typeof(bool), typeof(ModeButton), new PropertyMetadata(false));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModeButton), new FrameworkPropertyMetadata(typeof(ModeButton)));
        }

        public bool HasLeft
        {
            get => (bool)GetValue(HasLeftProperty);
            set => SetValue(HasLeftProperty, value);
        }

        public bool HasRight
        {
            get => (bool)GetValue(HasRightProperty);
            set => SetValue(HasRightProperty, value);
        }
    }
}
