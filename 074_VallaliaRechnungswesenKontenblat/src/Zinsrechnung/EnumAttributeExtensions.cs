using System;
using System.Linq;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{
    /// <summary>
    /// Liest ein Attribut vom Feld eines Enum-Werts (Description, Method, Duration der Zinsarten). Für
    /// diesen Build aus dem Aufrufer ZinsRechner geschrieben.
    /// </summary>
    internal static class EnumAttributeExtensions
    {
        internal static T FieldAttriute<T>(this Enum value) where T : Attribute
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }
    }
}
