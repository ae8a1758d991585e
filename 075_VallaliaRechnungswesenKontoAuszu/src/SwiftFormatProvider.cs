/*
 * Supplies one shared NumberFormatInfo that uses a comma as the decimal separator, a dot for
 * grouping and no currency symbol. Requests for any other format type get null.
 */
using System;
using System.Globalization;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
  internal sealed   class SwiftFormatProvider : IFormatProvider
    {
        /// <summary>
        /// Set once in the static constructor, and the private constructor prevents further
        /// instances.
        /// </summary>
        public static readonly SwiftFormatProvider Default;
        private NumberFormatInfo _numberFormatInfo;

        static SwiftFormatProvider()
        {
            Default = new SwiftFormatProvider();
        }

        private SwiftFormatProvider()
        {
        }

        public object GetFormat(Type formatType)
        {
            if (formatType != typeof(NumberFormatInfo))
                return null;
            // The format info is built on the first request and reused afterwards.
            if (_numberFormatInfo != null)
                return _numberFormatInfo;

            _numberFormatInfo = new NumberFormatInfo
            {
                CurrencyDecimalSeparator = ",",
                CurrencyDecimalDigits = 99,
                CurrencyGroupSeparator = ".",
                CurrencyNegativePattern = 5,
                CurrencyPositivePattern = 1,
                CurrencySymbol = ""
            };
            return _numberFormatInfo;
        }
    }
}
