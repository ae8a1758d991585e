using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Zeigt eine Monatszahl (decimal) als Monat bzw. Zeitraum aus Monate an und liest sie von dort
    /// zurück.
    /// </summary>
    internal class MonateConverter : ExclusiveValuesConverter
    {
        private static readonly DescriptiveEnumConverter monate = new DescriptiveEnumConverter(typeof(Monate));

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<decimal> values = new List<decimal>();
            foreach (Monate monat in Enum.GetValues(typeof(Monate)))
                values.Add((byte)monat);
            return new StandardValuesCollection(values);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return (decimal)(byte)(Monate)monate.ConvertFrom(context, culture, value);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is decimal)
            {
                decimal zahl = (decimal)value;
                if (zahl >= byte.MinValue && zahl <= byte.MaxValue && Enum.IsDefined(typeof(Monate), (byte)zahl))
                    return monate.ConvertTo(context, culture, (Monate)(byte)zahl, destinationType);
                return zahl.ToString(culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
