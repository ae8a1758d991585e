using System;
using System.ComponentModel;
using System.Globalization;
using Vallalia.Beratung.Editable;
using Vallalia.Data;
using Vallalia.Stamm;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Zeigt die Nummer der zusätzlichen Berichtsdaten (decimal) mit ihrer Bezeichnung an.
    /// </summary>
    internal class BerichtZusatzdatenConverter : TypeConverter
    {
        /// <summary>The definitions of the additional report data (organisation database).</summary>
        internal static BerichtZusatzdatenCollection<BerichtZusatzdatenDefinition> LoadDefinitionen(string vallaliaLw)
        {
            using (VallaliaDbConnection org = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Org, true))
            {
                return MandantenManager.GetBerichtsZusatzdatenDefinitionen<BerichtZusatzdatenDefinition>(org);
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Without an editable building block there is no drive to read the names from: the number is shown.
            if (destinationType == typeof(string) && value is decimal && context != null && context.Instance is BausteinEditableBase)
            {
                decimal nr = (decimal)value;
                BerichtZusatzdatenDefinition def;
                if (nr > 0 && LoadDefinitionen(((BausteinEditableBase)context.Instance).VallaliaLw).TryGetNummer((int)nr, out def))
                    return def.Bezeichnung;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
