/*
 * ToggleButton that adds HasLeft, HasRight and CornerRadius as dependency properties and points
 * its default style key at its own type, so a theme style keyed to ToggleButtonExt is applied
 * instead of the base ToggleButton style.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Vallalia.Common.Ui.Controls
{
    public sealed class ToggleButtonExt : ToggleButton
    {
        /// <summary>
        /// None of the three has a change callback, so setting them only affects templates or
        /// bindings that read them.
        /// </summary>
        public static readonly DependencyProperty HasLeftProperty;
        public static readonly DependencyProperty HasRightProperty;
        public static readonly DependencyProperty CornerRadiusProperty;

        static ToggleButtonExt()
        {
            HasLeftProperty = DependencyProperty.Register("HasLeft", typeof(bool),
                typeof(ToggleButtonExt), new PropertyMetadata(false));

            HasRightProperty = DependencyProperty.Register("HasRight", typeof(bool),
                typeof(ToggleButtonExt), new PropertyMetadata(false));

            // Default is a uniform radius of 3 on all four corners.
            CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius),
                typeof(ToggleButtonExt), new PropertyMetadata(new CornerRadius(3)));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonExt),
                new FrameworkPropertyMetadata(typeof(ToggleButtonExt)));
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

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

    }
}
