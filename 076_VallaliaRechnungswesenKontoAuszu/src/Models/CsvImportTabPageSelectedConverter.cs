/*
 * Turns a CsvImportTabPage value into a bool that is true when it equals the page given as the
 * converter parameter, and turns a true bool back into that parameter page. Any other mix of
 * inputs yields DependencyProperty.UnsetValue, which the binding treats as no value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    public sealed class CsvImportTabPageSelectedConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            if( value is CsvImportTabPage )
            {
                CsvImportTabPage enumValue = (CsvImportTabPage)value;
                if( parameter is CsvImportTabPage )
                {
                    CsvImportTabPage currentTabPage = (CsvImportTabPage)parameter;

                    // Only a bool target is served; with value page A, parameter A gives true and
                    // parameter B gives false.
                    if( targetType == typeof( bool ) )
                    {
                        return enumValue == currentTabPage;
                    }
                }
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // A false value returns UnsetValue instead of a page, so unchecking leaves the source
            // unchanged and only a true value writes its parameter page back.
            if( value is bool
                && parameter is CsvImportTabPage
                && targetType == typeof( CsvImportTabPage )
                && ( (bool)value ) )
            {
                return (CsvImportTabPage)parameter;
            }
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
