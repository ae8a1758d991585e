using System;
using System.ComponentModel;
using System.Globalization;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Zeigt einen Zeitpunkt in freundlicher Form an ("Heute, 10:15", "Gestern, 08:00", sonst Datum und Uhrzeit),
    /// siehe <see cref="DateConverter.ToFriendlyTimeString"/>. <see cref="DateTime.MinValue"/> ist "kein Zeitpunkt"
    /// und wird als leere Zeichenfolge dargestellt.
    /// </summary>
    public class FriendlyDateTimeConverter : DateConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DateTime)
            {
                DateTime dt = (DateTime)value;
                if (dt == DateTime.MinValue)
                    return string.Empty;
                return ToFriendlyTimeString(dt, true);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Liest auch die eigene Darstellung zurück: "Heute", "Gestern" und "Morgen" stehen für den jeweiligen Tag.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                if (text.Length == 0)
                    return DateTime.MinValue;

                int comma = text.IndexOf(',');
                if (comma > 0)
                {
                    DateTime day;
                    switch (text.Substring(0, comma).Trim().ToLowerInvariant())
                    {
                        case "heute": day = DateTime.Today; break;
                        case "gestern": day = DateTime.Today.AddDays(-1); break;
                        case "morgen": day = DateTime.Today.AddDays(1); break;
                        default: return base.ConvertFrom(context, culture, text.Remove(comma, 1));
                    }
                    TimeSpan time = TimeSpan.Parse(text.Substring(comma + 1).Trim(), culture ?? CultureInfo.CurrentCulture);
                    return day + time;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
