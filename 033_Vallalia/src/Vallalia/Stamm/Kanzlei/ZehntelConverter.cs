using System;
using System.ComponentModel;
using System.Globalization;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Wandelt einen <see cref="Zehntel"/> in die Darstellung "Zähler/Nenner" (z.B. "03,50/10", siehe
    /// <see cref="Zehntel.ToString()"/>) und zurück. Der Nenner muss 10 oder 20 sein; eine leere Eingabe
    /// ergibt <see cref="Zehntel.Empty"/>.
    /// </summary>
    public class ZehntelConverter : TypeConverter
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
                return Zehntel.Parse(text);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Zehntel)
                return ((Zehntel)value).ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            string text = value as string;
            if (text != null)
            {
                Zehntel result;
                return TryParse(text, out result);
            }
            return value is Zehntel;
        }

        /// <summary>
        /// Liest "Zähler/Nenner" mit dem Zähler in der aktuellen Kultur, z.B. "3/10", "03,50/10" oder "7/20".
        /// </summary>
        /// <returns><c>false</c>, wenn der Text nicht so aufgebaut ist oder der Nenner nicht 10 oder 20 ist;
        /// <paramref name="result"/> ist dann <see cref="Zehntel.Empty"/>.</returns>
        public static bool TryParse(string s, out Zehntel result)
        {
            result = Zehntel.Empty;
            if (s == null)
                return false;

            s = s.Trim();
            if (s.Length == 0)
                return true;

            int pos = s.IndexOf(Zehntel.Separator, StringComparison.Ordinal);
            if (pos <= 0)
                return false;

            decimal zaehler;
            ushort nenner;
            if (!decimal.TryParse(s.Substring(0, pos).Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out zaehler))
                return false;
            if (!ushort.TryParse(s.Substring(pos + Zehntel.Separator.Length).Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out nenner))
                return false;
            if (nenner != 10 && nenner != 20)
                return false;

            result = new Zehntel(zaehler, nenner);
            return true;
        }
    }
}
