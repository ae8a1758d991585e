// ReSharper disable CheckNamespace

using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Postbuch
{
    /// <summary>
    /// Converter bound to the Postbuecher enum through the base constructor.
    /// </summary>
    public class PostbuecherConverter : EnumConverter
    {
        public PostbuecherConverter()
            : base(typeof(Postbuecher))
        {
        }

        /// <summary>
        /// Gives the German display text for the four named values; any other value or target type
        /// falls back to the EnumConverter default.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Postbuecher pb)
            {
                switch (pb)
                {
                    case Postbuecher.Undefined:
                        return "kein";
                    case Postbuecher.Vorlaeufig:
                        return "vorläufig";
                    case Postbuecher.Intern:
                        return "intern";
                    case Postbuecher.Extern:
                        return "extern";
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// One-letter code for display; Undefined and any other value give a question mark.
        /// </summary>
        public static string GetKuerzel(Postbuecher postbuch)
        {
            switch (postbuch)
            {
                case Postbuecher.Extern:
                    return "E";
                case Postbuecher.Intern:
                    return "I";
                case Postbuecher.Vorlaeufig:
                    return "V";
                default:
                    return "?";
            }
        }
    }
}
