/*
 * A combo box that shows a validation error in place of its tooltip. Setting ValidationError to a
 * non-empty string raises IsInvalid and swaps ToolTip to the error text, while the tooltip set
 * before it is kept in _orgTooltip. Clearing the error puts that tooltip back. The two change
 * callbacks cooperate, each reacting to the writes the other makes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    public class ComboBoxExt : ComboBox
    {
        #region ValidationError
        public static readonly DependencyProperty ValidationErrorProperty = DependencyProperty.Register("ValidationError", typeof(string), typeof(ComboBoxExt), new PropertyMetadata(string.Empty, ValidationErrorChanged));
        public static readonly DependencyProperty IsInvalidProperty = DependencyProperty.Register("IsInvalid", typeof(bool), typeof(ComboBoxExt));
        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(object), typeof(ComboBoxExt), new FrameworkPropertyMetadata(null, OnTooltipChanged));
        /// <summary>
        /// Tooltip to restore when the error clears; it is updated whenever ToolTip changes while
        /// no error is shown.
        /// </summary>
        private object _orgTooltip;
        static ComboBoxExt()
        {
            // Makes default style lookup use ComboBoxExt rather than the inherited ComboBox style
            // key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxExt), new FrameworkPropertyMetadata(typeof(ComboBoxExt)));
        }

        /// <summary>
        /// Get or set the validation error text.
        /// </summary>
        public string ValidationError
        {
            private get => (string)GetValue(ValidationErrorProperty);
            set => SetValue(ValidationErrorProperty, value);
        }

        /// <summary>
        /// Indicates if validation was ok.
        /// </summary>
        public bool IsInvalid
        {
            get => (bool)GetValue(IsInvalidProperty);
            private set => SetValue(IsInvalidProperty, value);
        }

        /// <summary>
        /// The tooltip to display when mouse hovers over field. 
        /// If there is any validation error replaces the property value.
        /// </summary>
        public new object ToolTip
        {
            get => GetValue(ToolTipProperty);
            set => SetValue(ToolTipProperty, value);
        }

        #region PropertyChanged

        /// <summary>
        /// Example: with ToolTip "Pick one", setting the error to "Required" gives IsInvalid true
        /// and ToolTip "Required", with "Pick one" kept. Setting the error to "" restores "Pick
        /// one". Null and empty both count as no error.
        /// </summary>
        private static void ValidationErrorChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is ComboBoxExt element)
            {
                element.IsInvalid = !string.IsNullOrEmpty(element.ValidationError);
                element.ToolTip = string.IsNullOrEmpty(element.ValidationError) ? element._orgTooltip : element.ValidationError;
            }
        }

        private static void OnTooltipChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (!(dependencyObject is ComboBoxExt element)) return;
            if (string.IsNullOrEmpty(element.ValidationError))
            {
                element._orgTooltip = element.ToolTip;
                return;
            }
            // Writing the error text below re-enters this callback. This check stops that loop and
            // keeps the saved tooltip from being overwritten by the error text.
            if (element.ToolTip is string tip && tip == element.ValidationError) 
                return;

            // A tooltip set while an error is shown is stored for later and immediately replaced
            // by the error.
            element._orgTooltip = element.ToolTip;
            element.ToolTip = element.ValidationError;
        }
        #endregion
        #endregion

    }
}
