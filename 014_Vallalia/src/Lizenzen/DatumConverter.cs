/*
 * Date converter that shows DateTime.MinValue and DateTime.MaxValue as empty text. For the
 * BestellbarAb and BestellbarBis properties of a WebFeature, it turns empty or blank input back
 * into those bounds, so an open start or end survives an edit round trip.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vallalia.ComponentModel;

namespace Vallalia.Lizenzen
{
    class DatumConverter : DateConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                if (date == DateTime.MinValue)
                    return string.Empty;
                if (date == DateTime.MaxValue)
                    return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A missing context, any other property or non-blank text goes to the base converter.
            // Blank input gives MinValue for BestellbarAb and MaxValue for BestellbarBis.
            if (context != null && context.Instance is WebFeature && context.PropertyDescriptor != null && string.IsNullOrWhiteSpace(value as string))
            {
                switch (context.PropertyDescriptor.Name)
                {
                    case nameof(WebFeature.BestellbarAb):
                        return DateTime.MinValue;
                    case nameof(WebFeature.BestellbarBis):
                        return DateTime.MaxValue;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
