/*
 * Boolean converter for property editing that shows true and false as "Ja" and "Nein" and offers
 * exactly these two values as an exclusive list. Text input is trimmed and lowercased, so "j",
 * "ja", "n" and "nein" in any case are accepted, and all other text goes to BooleanConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Bietet erweiterte Konvertierungsmethoden für Boolean-
    /// Werte an. (Ja/Nein, True/False)
    /// </summary>
    public class JaNeinConverter : BooleanConverter
    {
        /// <summary>
        /// Created on first request and then reused; false comes first, so the list shows "Nein"
        /// before "Ja".
        /// </summary>
        private StandardValuesCollection coll;

        public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
        {
            return true;
        }

        public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
        {
            if( coll == null )
            {
                coll = new StandardValuesCollection( new object[] { false, true } );
            }
            return coll;
        }

        public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
        {
            return sourceType == typeof( string ) || base.CanConvertFrom( context, sourceType );
        }

        public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
        {
            if( value is string )
            {
                // Example: " JA " becomes "ja" and yields true.
                switch( ( (string)value ).Trim().ToLower() )
                {
                case "j":
                case "ja":
                    return true;
                case "n":
                case "nein":
                    return false;
                default:
                    // Text such as "True" or "false" is still parsed by BooleanConverter; text it
                    // cannot parse fails there.
                    return base.ConvertFrom( context, culture, value );
                }
            }
            return base.ConvertFrom( context, culture, value );
        }

        public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
        {
            return destinationType == typeof( string ) || base.CanConvertTo( context, destinationType );
        }

        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
        {
            if( destinationType == null )
            {
                throw new ArgumentNullException( "destinationType" );
            }
            if( destinationType == typeof( string ) &&
                value != null &&
                value.GetType() == typeof( bool ) )
            {
                // The output does not depend on culture: every bool becomes "Ja" or "Nein", and
                // all other values and target types go to the base converter.
                if( ( (bool)value ) == false )
                {
                    return "Nein";
                }
                else
                {
                    return "Ja";
                }
            }

            return base.ConvertTo( context, culture, value, destinationType );
        }
    }
}
