using System;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Ui.Controls;

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
    /// <summary>
    ///     Selbstdefinierter Action-Button-Typ
    /// </summary>
    internal sealed class ActionButton : ButtonExt
    {
        // ReSharper disable once InconsistentNaming
        // XAML-Property
#pragma warning disable IDE1006 // Naming Styles
        public static readonly DependencyProperty IconProperty;
#pragma warning restore IDE1006 // Naming Styles


        static ActionButton()
        {
            // No default metadata is given, so Icon starts as null.
            IconProperty = DependencyProperty.Register(nameof(Icon), typeof(object), typeof(ActionButton));

            // Makes the control look up a style keyed to ActionButton rather than reuse the
            // ButtonExt style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionButton),
                new FrameworkPropertyMetadata(typeof(ActionButton)));
        }


        /// <summary>
        ///     Erstellt einen neuen ActionButton
        /// </summary>
        public ActionButton() => HorizontalContentAlignment = HorizontalAlignment.Stretch;

        /// <summary>
        ///     Ermittelt oder setzt das Icon des Buttons. In der Regel verwendet man einen Vektor.
        /// </summary>
        public object Icon
        {
            get => GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public override void OnApplyTemplate()
        {
            // The template part named "ButtonExt" is optional. If it is missing or of another
            // type, stretching is simply skipped.
            if (GetTemplateChild("ButtonExt") is ButtonExt template) template.HorizontalContentAlignment = HorizontalAlignment.Stretch;

            base.OnApplyTemplate();
        }
    }
}
