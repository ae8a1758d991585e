/*
 * Cancel button variant that adds an Icon property and stretches its content horizontally, both on
 * itself and on the template part named "ButtonExt" once the template is applied.
 */
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Ui.Controls;

#pragma warning disable 618

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
    sealed class CancelActionButton: CancelButton
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(nameof(Icon), typeof(object), typeof(CancelActionButton));
        
        static CancelActionButton()
        {
            // Points the default style key at this type, so the style keyed by CancelActionButton
            // is used instead of the base CancelButton style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CancelActionButton), new FrameworkPropertyMetadata(typeof(CancelActionButton)));
        }
        public CancelActionButton()
        {
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
        }

        public object Icon
        {
            get => (object)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public override void OnApplyTemplate()
        {
            // The part is optional: if the template has no ButtonExt named "ButtonExt", nothing is
            // changed.
            if (GetTemplateChild("ButtonExt") is ButtonExt button)
            {
                button.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            }
            base.OnApplyTemplate();
        }
    }
}
