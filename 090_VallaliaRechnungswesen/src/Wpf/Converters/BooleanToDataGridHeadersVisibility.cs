using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Vallalia.Rechnungswesen.Wpf.Converters
{
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    class BooleanToDataGridHeadersVisibility : IValueConverter
    {
        /// <summary>
        /// Header kind to show when the bound value is true; with neither flag set, the result is
        /// None even for true.
        /// </summary>
        public bool RegulateColumn 
        {
            get; set;
        }

        public bool RegulateRow
        {
            get; set;
        }

        /// <summary>
        /// True yields the union of the chosen header kinds, false yields None; a non-bool value
        /// passes through unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // validate input: imported value must be bool
            if (value is bool)
            {
                bool visible = (bool) value;

                // initialize new headers visibility state
                DataGridHeadersVisibility result = DataGridHeadersVisibility.None;

                // add enum value "Column" if necessary 
                if (RegulateColumn)
                    result |= DataGridHeadersVisibility.Column;

                // add enum value "Row" if necessary 
                if (RegulateRow)
                    result |= DataGridHeadersVisibility.Row;

                // only return new state if "visible" (otherwise "None")
                return (DataGridHeadersVisibility)(visible ? result : DataGridHeadersVisibility.None); 
            }

            // return imported input value: needed for unset/mixed value
            return value;
        }

        /// <summary>
        /// One-way only: header visibility is never turned back into a bool.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // return unset: caller should use fallback value
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
