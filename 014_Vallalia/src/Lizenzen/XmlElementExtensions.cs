using System;
using System.Globalization;
using System.Xml;

namespace Vallalia.Lizenzen
{
    /// <summary>
    /// Liest typisierte Attribute der Lizenzdateien (invariante Schreibweise; ein fehlendes Attribut löst eine Ausnahme aus).
    /// </summary>
    internal static class XmlElementExtensions
    {
        public static long GetLongAttribute(this XmlElement element, string name)
        {
            return long.Parse(GetRequired(element, name), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static int GetIntAttribute(this XmlElement element, string name)
        {
            return int.Parse(GetRequired(element, name), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static DateTime GetDateTimeAttribute(this XmlElement element, string name)
        {
            return XmlConvert.ToDateTime(GetRequired(element, name), XmlDateTimeSerializationMode.Unspecified);
        }

        public static DateTime GetDateAttribute(this XmlElement element, string name)
        {
            return GetDateTimeAttribute(element, name).Date;
        }

        private static string GetRequired(XmlElement element, string name)
        {
            if (!element.HasAttribute(name))
            {
                throw new FormatException(string.Format("Das Attribut {0} fehlt.", name));
            }
            return element.GetAttribute(name);
        }
    }
}
