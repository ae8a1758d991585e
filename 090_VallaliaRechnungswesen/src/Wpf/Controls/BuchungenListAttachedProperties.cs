/*
 * Lets any WPF element carry a BuchungenListColumnModel as an attached property. The accessors
 * take and return object, but SetValue rejects values that are not of the registered column type
 * with an ArgumentException.
 */
using System.Windows;

using Vallalia.Rechnungswesen.Wpf.ViewModels;

namespace Vallalia.Rechnungswesen.Wpf.Controls
{
    internal static class BuchungenListAttachedProperties
    {
        /// <summary>
        /// No change callback is given, so setting the property only stores the value.
        /// </summary>
        public static readonly DependencyProperty TagColumnProperty =
            DependencyProperty.RegisterAttached("TagColumn", 
                                                     typeof(BuchungenListColumnModel), 
                                                     typeof(BuchungenListAttachedProperties),
                                                     new FrameworkPropertyMetadata(default(PropertyChangedCallback)));

        /// <summary>
        /// Returns null when the property was never set on the element.
        /// </summary>
        public static object GetTagColumn(DependencyObject dependencyObject)
        {
            return dependencyObject.GetValue(TagColumnProperty);
        }

        public static void SetTagColumn(DependencyObject dependencyObject, object value)
        {
            dependencyObject.SetValue(TagColumnProperty, value);
        }
    }
}
