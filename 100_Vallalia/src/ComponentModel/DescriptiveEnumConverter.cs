using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Bietet einige Methoden an um beschreibende Zeichenfolgen zu verwalten.
    /// </summary>
    public class DescriptiveEnumConverter : EnumConverter
    {
        /// <summary>
        /// Two lookups: description to value with case ignored for parsing, and value to
        /// description for display.
        /// </summary>
        readonly Dictionary<string, Enum> descDict;
        readonly Dictionary<Enum, string> enumDict;
        /// <summary>
        /// Name, description and raw value of each listed field, sorted ascending by value so
        /// FormatFlags can go from the highest value down.
        /// </summary>
        readonly NameValue[] namesValues;

        private struct NameValue
        {
            public string Name;
            public string Description;
            public ulong Value;

            internal NameValue( string name, string desc, ulong value )
            {
                this.Name = name;
                this.Description = desc;
                this.Value = value;
            }
        }

        /// <summary>
        /// Erstellt eine neue Instanz der Beschreibenden Enumeration.
        /// </summary>
        /// <param name="enumType">Enumerationsart, welche beschrieben werden kann.</param>
        public DescriptiveEnumConverter( Type enumType )
            : base( enumType )
        {
            if( enumType == null )
            {
                throw new ArgumentNullException( "enumType" );
            }

            if( !enumType.IsEnum )
            {
                throw new ArgumentException( "Argument muss ein Enum-Typ sein.", "enumType" );
            }

            descDict = new Dictionary<string, Enum>( StringComparer.OrdinalIgnoreCase );
            enumDict = new Dictionary<Enum, string>();
            // Uses the reflection type TypeDescriptor reports for the enum and falls back to the
            // enum type itself if none is given.
            Type sourceType = TypeDescriptor.GetReflectionType( this.EnumType );

            if( sourceType == null )
            {
                sourceType = enumType;
            }

            FieldInfo[] fields = sourceType.GetFields( BindingFlags.Public | BindingFlags.Static );
            List<NameValue> list = new List<NameValue>( fields.Length );

            foreach( FieldInfo fi in fields )
            {
                BrowsableAttribute browsableAttribute = null;

                foreach( var item in fi.GetCustomAttributes( typeof( BrowsableAttribute ), false ) )
                {
                    browsableAttribute = item as BrowsableAttribute;
                }
                
                DescriptionAttribute na = null;

                foreach( var item in fi.GetCustomAttributes( typeof( DescriptionAttribute ), false ) )
                {
                    na = item as DescriptionAttribute;
                }

                string desc = null;

                if( na != null )
                {
                    desc = na.Description;
                }
                
                // Nur nicht Browsable Felder weglassen, welche kein Description haben.
                if( browsableAttribute == null
                    || browsableAttribute.Browsable
                    || !string.IsNullOrEmpty( desc ) )
                {
                    Enum value = Enum.Parse( enumType, fi.Name ) as Enum;

                    if( string.IsNullOrEmpty( desc ) )
                    {
                        // Without a description the field name itself serves as display text and
                        // parse key.
                        desc = fi.Name;
                    }

                    // Two fields with the same description, or aliases with the same value, make
                    // Add throw and the converter cannot be built.
                    descDict.Add( desc, value );
                    enumDict.Add( value, desc );
                    // Raw values as ulong make flag bit tests work for every underlying integer
                    // type.
                    ulong rawValue = ToUInt64( value );
                    list.Add( new NameValue( fi.Name, desc, rawValue ) );
                }
            }
            list.Sort( ( a, b ) => a.Value.CompareTo( b.Value ) );
            namesValues = list.ToArray();
        }

        /// <summary>
        /// Liefert einen Wert, der die von der angegebenen expression
        /// dargestellten Beschreibenden Daten des angegebenen Enum-Typs enthält.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the parameter to.</param>
        /// <returns>Der gewandelte, beschreibende Text, oder ein Nullverweis, wenn die Konvertierung 
        /// nicht möglich ist.</returns>
        [DebuggerHidden]
        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
        {
            if( value != null )
            {
                if( value.GetType() == this.EnumType &&
                    destinationType == typeof( string ) )
                {
                    Enum enumValue = (Enum)value;
                    string descriptive;

                    // A value matching a listed field exactly gets its description directly;
                    // combined flags fall through to FormatFlags.
                    if( enumDict.TryGetValue( enumValue, out descriptive ) )
                    {
                        return descriptive;
                    }

                    // Continue on if there's not appropriate conversion.
                    // This allowes integer->string on Flags. 
                    if( EnumType.IsDefined( typeof( FlagsAttribute ), false ) )
                    {
                        descriptive = FormatFlags( enumValue );
                        if( !string.IsNullOrEmpty( descriptive ) )
                        {
                            return descriptive;
                        }
                    }
                }
            }
            // Non-flag values that are not listed, and other destination types, are handled by
            // EnumConverter.
            return base.ConvertTo( context, culture, value, destinationType );
        }

        /// <summary>
        /// Builds a comma-separated list of descriptions for the flags set in the value, matching
        /// from the highest value down and taking each matched bit pattern out of the remaining
        /// value.
        /// </summary>
        private string FormatFlags( Enum ev )
        {
            ulong rawValue = ToUInt64( ev );
            int len = namesValues.Length - 1;     // from highest...(0)

            StringBuilder retval = new StringBuilder();
            bool first = true;

            for( ; len >= 0; len-- )
            {
                ulong nameValue = namesValues[len].Value;

                // A zero-valued entry in the first slot is skipped, since zero would match any
                // value.
                if( len == 0 && nameValue == 0 )
                {
                    break;
                }
                // e.g. with Read=1, Write=2, All=3, the value 3 matches All first and leaves 0, so
                // the result is "All" rather than "Read, Write".
                if( ( rawValue & nameValue ) == nameValue )
                {
                    rawValue -= nameValue;
                    if( !first )
                    {
                        // Inserting at the front turns the descending walk into ascending output.
                        retval.Insert( 0, ", " );
                    }
                    retval.Insert( 0, namesValues[len].Description );
                    first = false;
                }
            }
            // Returns empty when nothing matched or bits remain unmatched, and the caller then
            // falls back to the base converter.
            if( rawValue != 0 )
            {
                return string.Empty;
            }
            return retval.ToString();
        }

        /// <summary>
        /// Liefert einen Wert, der den vom angegebenen Wert dargestellten Beschreibenden Daten
        /// des angegebenen Enum-Typs enthält.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>Der gewandelte, beschreibende Text, oder ein Nullverweis, wenn die Konvertierung 
        /// nicht möglich ist.</returns>
        public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
        {
            string stringValue = value as string;

            if( stringValue != null )
            {
                Enum enumValue;

                // Descriptions, also comma-joined for flags, are matched case-insensitively; other
                // text goes to the EnumConverter, which parses member names.
                if( descDict.TryGetValue( stringValue, out enumValue ) )
                {
                    return enumValue;
                }

                if( stringValue.IndexOf( ',' ) != -1 && EnumType.IsDefined( typeof( FlagsAttribute ), false ) )
                {
                    ulong combined = 0;
                    bool allFound = true;

                    foreach( string part in stringValue.Split( ',' ) )
                    {
                        if( !descDict.TryGetValue( part.Trim(), out enumValue ) )
                        {
                            allFound = false;
                            break;
                        }
                        combined |= ToUInt64( enumValue );
                    }

                    if( allFound )
                    {
                        return Enum.ToObject( EnumType, combined );
                    }
                }
            }
            return base.ConvertFrom( context, culture, value );
        }

        private static ulong ToUInt64( object enumValue )
        {
            TypeCode typeCode = Convert.GetTypeCode( enumValue );

            switch( typeCode )
            {
            case TypeCode.SByte:
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
                // Signed values are cast bit for bit, e.g. -1 becomes 0xFFFFFFFFFFFFFFFF, so flag
                // masks stay consistent.
                return (ulong)Convert.ToInt64( enumValue, CultureInfo.InvariantCulture );

            case TypeCode.Byte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
                return Convert.ToUInt64( enumValue, CultureInfo.InvariantCulture );

            default:
                throw new InvalidOperationException( string.Format(
                    "Enum-Wert {0} vom Typ {1} unbekannt.", enumValue, typeCode ) );
            }
        }
    }
}
