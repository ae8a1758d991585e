using System;
using System.ComponentModel;
using System.Globalization;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Wandelt einen <see cref="MonatJahr"/> in seine Textdarstellung ("03.2016", "2016", leer) und zurück
    /// (JJ, JJJJ, MMJJ, MM.JJ, MMJJJJ, MM.JJJJ, siehe <see cref="MonatJahr.Parse"/>).
    /// </summary>
    public class MonatJahrConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
                return MonatJahr.Parse(text.Trim());
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is MonatJahr)
                return ((MonatJahr)value).ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            string text = value as string;
            if (text != null)
            {
                MonatJahr result;
                return MonatJahr.TryParse(text.Trim(), out result);
            }
            return value is MonatJahr;
        }
    }
}
