/*
 * Declares what each writable XML file type supplies: root name, namespace, schema location,
 * version, the names of its generator attributes, and a CreateContent step that appends its body
 * to a given root. Optional values default to null. Limit trims strings to a maximum length.
 */
using System;
using System.Xml;

namespace vallalia.TorderelTransfer
{
    public abstract class TorderelXmlFileBase
    {
        public abstract string XmlRootName { get; }
        public abstract string XmlNamespace { get; }
        public abstract string SchemaLocation { get; }
        public abstract string Version { get; }
        public virtual string Data => null;
        public virtual string Description => null;
        public virtual string GeneratorInfo => null;
        public virtual string GeneratingSystem => null;
        public abstract string GeneratingSystemAttribute { get; }
        public abstract string GeneratorInfoAttribute { get; }
        public abstract void CreateContent(XmlDocument doc, XmlElement rootXmlElement);
    }

    internal static class Externsions
    {
        /// <summary>
        /// Null or empty input gives an empty string, and longer text keeps its first length
        /// characters.
        /// </summary>
        public static string Limit(this string str, int length)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            if (str.Length < length)
            {
                return str;
            }

            return str.Substring(0, length);
        }
    }
}
