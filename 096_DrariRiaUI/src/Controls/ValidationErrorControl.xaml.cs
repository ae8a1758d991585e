/*
 * Shows an error-count badge: a border that is visible only while the bound count is above zero, a
 * tooltip built from a format template, and a text that caps at "9+". The display is rebuilt only
 * in the count's change callback, so changing TooltipTemplate alone leaves the tooltip unchanged
 * until the count changes again.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrariRia.UI.Controls
{
    public partial class ValidationErrorControl : UserControl
    {
        /// <summary>
        /// The template is passed to string.Format with the count as its only argument, so a custom
        /// template uses {0} for the number.
        /// </summary>
        public static readonly DependencyProperty TooltipTemplateProperty = DependencyProperty.Register(
            nameof(TooltipTemplate),
            typeof(string),
            typeof(ValidationErrorControl),
            new PropertyMetadata(TOOLTIP_TEMPLATE_DEFAULT)
        );
        
        /// <summary>
        /// Only this property has a change callback, which drives the border, tooltip and text
        /// together.
        /// </summary>
        public static readonly DependencyProperty ValidationErrorsCountProperty = DependencyProperty.Register(
            nameof(ValidationErrorsCount),
            typeof(int),
            typeof(ValidationErrorControl),
            new FrameworkPropertyMetadata(PropertyChangedCallback) { BindsTwoWayByDefault = false }
        );

        public string TooltipTemplate
        {
            get => (string)GetValue(TooltipTemplateProperty);
            set => SetValue(TooltipTemplateProperty, value);
        }

        public int ValidationErrorsCount
        {
            get => (int)GetValue(ValidationErrorsCountProperty);
            set => SetValue(ValidationErrorsCountProperty, value);
        }

        private const string TOOLTIP_TEMPLATE_DEFAULT = "Anzahl der Fehler: {0}";

        public ValidationErrorControl()
        {
            InitializeComponent();

            // The change callback does not run for the registered default of 0, so the border must
            // be hidden here or it would show with no count set.
            if (ValidationErrorsCount == default)
            {
                TheBorder.Visibility = Visibility.Hidden;
            }
        }

        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not ValidationErrorControl control) { return; }

            // Zero and negative counts both hide the border.
            control.TheBorder.Visibility = control.ValidationErrorsCount > default(int) ? Visibility.Visible : Visibility.Hidden;
            control.TheBorder.ToolTip = string.Format(control.TooltipTemplate, control.ValidationErrorsCount);
            // Counts above 9 collapse to fixed text: 12 gives "9+", 7 gives "7".
            control.TheText.Text = control.ValidationErrorsCount > 9 ? "9+" : control.ValidationErrorsCount.ToString("F0");
        }
    }
}
