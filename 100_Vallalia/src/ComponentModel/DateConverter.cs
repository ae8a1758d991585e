using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Bietet erweiterte Konvertierungsmethoden für DateTime-Werte.
    /// Geeignet für PropertyGrid.
    /// </summary>
    /// <remarks>
    /// Vallalia.ComponentModel.DateConverter
    /// </remarks>
    public class DateConverter : DateTimeConverter
    {
        /// <summary>
        /// Liefert das Datums-Objekt anhand des jeweiligen Formates.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>Ein DateTime-Objekt, wenn die Konvertierung akzeptiert wird, andernfalls ein Nullverweis.</returns>
        [DebuggerHidden]
        public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
        {
            // Null and empty strings become null rather than an error, so a cleared property grid
            // cell gives no date.
            if( value == null )
            {
                return null;
            }
            if( value is string )
            {
                string str = (string)value;

                if( string.IsNullOrEmpty( str ) )
                {
                    return null;
                }
                else
                {
                    DateTime dt;

                    // Tries compact day-month-year digits first, e.g. "311224" or "31122024"; a
                    // null provider means the current culture.
                    if( DateTime.TryParseExact( str, new string[] { "ddMMyy", "ddMMyyyy"
                                        },
                        null, DateTimeStyles.None, out dt ) )
                    {
                        return dt;
                    }
                }
            }
            // Any other text falls back to the normal DateTimeConverter parsing.
            return base.ConvertFrom( context, culture, value );
        }

        /// <summary>
        /// Liefert den Wahrheitswert der Konvertierung des jeweiligen Formates.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>True, wenn die Konvertierung akzeptiert wird, andernfalls False.</returns>
        public override bool IsValid( ITypeDescriptorContext context, object value )
        {
            try
            {
                // Validation is a trial conversion; only FormatException counts as invalid, any
                // other exception passes on to the caller.
                ConvertFrom( context, null, value );
                return true;
            }
            catch( FormatException )
            {
                return false;
            }
        }

        /// <summary>
        /// Liefert den interpretierten String-Wert des jeweiligen Datums.
        /// </summary>
        /// <param name="value">DateTime zur Konvertierung definiert.</param>
        /// <param name="addToday">Bestimmt, ob das Wort "Heute, " angefügt werden soll.</param>
        /// <returns>Liefert den gelesenen Text.</returns>
        public static string ToFriendlyTimeString( DateTime value, bool addToday )
        {
            // Compares calendar days only, so the time of day does not matter for the
            // Today/Yesterday/Tomorrow choice.
            DateTime date = value.Date;

            if( date == DateTime.Today )
            {
                if( addToday )
                {
                    return "Heute, " + value.ToShortTimeString();
                }
                else
                {
                    return value.ToShortTimeString();
                }
            }
            else if( date.AddDays( 1 ) == DateTime.Today )
            {
                return "Gestern, " + value.ToShortTimeString();
            }
            else if( date == DateTime.Today.AddDays( 1 ) )
            {
                return "Morgen, " + value.ToShortTimeString();
            }
            else
            {
                return value.ToShortDateString() + ", " + value.ToShortTimeString();
            }
        }

        /// <summary>
        /// Liefert den Wahrhetswert der Konvertierung einer Zeichenfolge
        /// in ein DateTime.
        /// </summary>
        /// <param name="text">Text zur Konvertierung definiert.</param>
        /// <param name="value">Out-Betrag der zu konvertierenden Ausgabe 
        /// darstellt. Dieser Parameter wird nicht initialisiert übergeben.</param>
        /// <returns>True, wenn die Konvertierung akzeptiert wird, andernfalls False.</returns>
        public static bool TryParse( string text, out DateTime value )
        {
            // Same compact formats as ConvertFrom, with general parsing in the current culture as
            // a fallback.
            if( DateTime.TryParseExact( text, new string[] { "ddMMyy", "ddMMyyyy"
                                },
                null, DateTimeStyles.None, out value ) )
            {
                return true;
            }
            else
            {
                return DateTime.TryParse( text, out value );
            }
        }
    }
}
