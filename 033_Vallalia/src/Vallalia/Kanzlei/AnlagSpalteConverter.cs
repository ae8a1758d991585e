using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Wandelt eine <see cref="AnlagSpalte"/> in ihre Bezeichnung und zurück (über die Bezeichnung oder die
    /// Kennung) und bietet alle Spalten, nach Bezeichnung sortiert, zur Auswahl an.
    /// </summary>
    public class AnlagSpalteConverter : TypeConverter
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
            {
                text = text.Trim();
                if (text.Length == 0)
                    return null;
                AnlagSpalte spalte = AnlagSpalte.GetByName(text) ?? AnlagSpalte.GetByType(text);
                if (spalte == null)
                    throw new FormatException(string.Format("\"{0}\" ist kein bekannter Spaltentyp.", text));
                return spalte;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value == null)
                    return string.Empty;
                if (value is AnlagSpalte)
                    return ((AnlagSpalte)value).Bezeichnung;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(AnlagSpalte.All.OrderBy(x => x.Bezeichnung, StringComparer.CurrentCulture).ToArray());
        }
    }
}
