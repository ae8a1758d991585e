using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace DrariRia
{
    /// <summary>
    /// Zeigt einen <see cref="GeocodeStatus"/> als deutschen Text an und liest diesen Text (oder den Namen des
    /// Wertes) wieder ein.
    /// </summary>
    public class GeocodeStatusConverter : EnumConverter
    {
        private static readonly Dictionary<GeocodeStatus, string> texte = new Dictionary<GeocodeStatus, string>
        {
            { GeocodeStatus.None, "Nicht ermittelt" },
            { GeocodeStatus.Ok, "Gefunden" },
            { GeocodeStatus.ZeroResults, "Adresse nicht gefunden" },
            { GeocodeStatus.OverDailyLimit, "Tageslimit überschritten" },
            { GeocodeStatus.OverQueryLimit, "Abfragelimit überschritten" },
            { GeocodeStatus.RequestDenied, "Anfrage abgelehnt" },
            { GeocodeStatus.InvalidRequest, "Ungültige Anfrage" },
            { GeocodeStatus.UnknownError, "Unbekannter Fehler" },
            { GeocodeStatus.MultipleResults, "Mehrere Treffer" },
            { GeocodeStatus.PartialMatch, "Teilweise Übereinstimmung" },
            { GeocodeStatus.NoLocation, "Ohne Koordinaten" },
        };

        public GeocodeStatusConverter()
            : base(typeof(GeocodeStatus))
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string text;
            if (destinationType == typeof(string) && value is GeocodeStatus && texte.TryGetValue((GeocodeStatus)value, out text))
                return text;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                foreach (KeyValuePair<GeocodeStatus, string> entry in texte)
                {
                    if (string.Equals(entry.Value, text, StringComparison.OrdinalIgnoreCase))
                        return entry.Key;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
