/*
 * Converts a boolean binding value into a DataGrid selection mode: true gives Extended, and false,
 * null or any non-bool gives Single; ConvertBack returns true only for Extended.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Binding = System.Windows.Data.Binding;
using IValueConverter = System.Windows.Data.IValueConverter;

namespace DrariRia.UI.Converters
{
    class BoolToSelectionModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is true ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => value is DataGridSelectionMode.Extended;
    }
}
