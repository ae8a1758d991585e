using System;
using System.ComponentModel;
using System.Globalization;
using Vallalia.Beratung.Editable;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Zeigt die Bescheidzeile (Id als decimal) mit ihrer Bezeichnung an, wie sie der <see cref="BescheidZeilenEditor"/> anbietet.
    /// </summary>
    internal class BescheidZeilenConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Without an editable building block the notice type is unknown: the number is shown.
            BausteinEditableBase editable = context == null ? null : context.Instance as BausteinEditableBase;
            if (destinationType == typeof(string) && value is decimal && (decimal)value > 0 && editable != null)
            {
                BescheidDefinition bescheid = BausteinKuerzelBescheide.GetBescheidTyp(editable.VallaliaLw, editable.Kuerzel.Objekt.Typ);
                if (bescheid != null)
                {
                    foreach (BescheidRow row in bescheid.Rows)
                    {
                        if (row.Id == (int)(decimal)value)
                            return row.Bezeichnung;
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
