using System;
using System.Globalization;
using System.Windows.Data;

namespace Vallalia.Common.Ui.Converters
{
/// <summary>
/// Works like a switch: values[0] is the case, followed by When/Then pairs, with an optional
/// trailing default.
/// </summary>
public sealed class CaseLikeMultiConverter: IMultiValueConverter
    {
    /// <summary>
    /// Converts source values to a value for the binding target. The data binding engine calls this
    /// method when it propagates the values from source bindings to the binding target.
    /// </summary>
    /// <param name="values">     The array of values that the source bindings in the Internals.MultiBinding produces. The value
    /// Internals.DependencyProperty.UnsetValue indicates that the source binding has no value to
    /// provide for conversion. </param>
    /// <param name="targetType">
    /// The type of the binding target property.
    /// </param>
    /// <param name="parameter"> The converter parameter to use. </param>
    /// <param name="culture">   The culture to use in the converter. </param>
    /// <returns>
    /// A converted value.If the method returns null, the valid null value is used.A return value of "
    /// Internals.DependencyProperty.UnsetValue" indicates that the converter did not produce a value,
    /// and that the binding will use the Internals.BindingBase.FallbackValue if it is available, or else
    /// will use the default value.A return value of "Internals.Binding.DoNothing" indicates that the
    /// binding does not transfer the value or use the Internals.BindingBase.FallbackValue or the default
    /// value.
    /// </returns>
    public object Convert(object[] values,
                          Type targetType,
                          object parameter,
                          CultureInfo culture)
        {
        // values
        //   [0]: Value potentially to be altered (Case)
        //   [1]: parameter (When)
        //   [2]: value (Then)
        //   [3]: parameter (When)
        //   [4]: value (Then)

        if (values.Length < 3)
            {
            // Fewer than three values means there is no When/Then pair at all, and false is
            // returned instead of null.
            return false;
            }

        // The loop stops before the last element so values[i + 1] always exists; with an even
        // count the final element is the default and is never read as a When.
        for (int i = 1; i < values.Length - 1; i += 2)
            {
            // Two nulls count as a match, so a When of null can catch a null case.
            if (values[0] == null && values[i] == null)
                {
                return values[i + 1];
                }

            // Types must match exactly before Equals runs, so a boxed int 1 does not match a long
            // 1 or the string "1". The first matching pair wins when several are equal.
            if (values[0] != null
             && values[i] != null
             && values[0].GetType() == values[i].GetType()
             && values[0]
                .Equals(values[i]))
                {
                return values[i + 1];
                }
            }

        // An odd count means every element after the case belongs to a pair, so there is no
        // default and null is returned.
        if (values.Length % 2 != 0)
            {
            return null;
            }

        // An even count leaves one unpaired trailing value, returned as the default. Example: [x,
        // a, A, b, B, D] gives D when x matches neither a nor b.
        return values[values.Length - 1];
        }

    /// <summary>
    /// Converts a binding target value to the source binding values.
    /// </summary>
    /// <param name="value">      The value that the binding target produces. </param>
    /// <param name="targetTypes">
    /// The array of types to convert to. The array length indicates the number and types of values
    /// that are suggested for the method to return.
    /// </param>
    /// <param name="parameter">  The converter parameter to use. </param>
    /// <param name="culture">    The culture to use in the converter. </param>
    /// <returns>
    /// An array of values that have been converted from the target value back to the source values.
    /// </returns>
    public object[] ConvertBack(object value,
                                Type[] targetTypes,
                                object parameter,
                                CultureInfo culture)
        {
        // One-way only; a chosen result cannot be mapped back to its case.
        return null;
        }
    }
}
