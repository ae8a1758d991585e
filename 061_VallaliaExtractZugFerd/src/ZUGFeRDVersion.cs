/*
 * Maps an XML file name to one of three fixed version instances by exact name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.ExtractZugFerd
{
    internal sealed class ZUGFeRDVersion
    {
        private ZUGFeRDVersion(string xmlName)
        {
            XmlName = xmlName;
        }

        static ZUGFeRDVersion()
        {
            // Each get-only static property is assigned inside the initializer, so it is the same
            // instance as its list entry.
            versionen = new List<ZUGFeRDVersion>()
            {
                (Version1_0 = new ZUGFeRDVersion("ZUGFeRD-invoice.xml")),
                (Version2_0 = new ZUGFeRDVersion("zugferd-invoice.xml")),
                (Version2_1 = new ZUGFeRDVersion("factur-x.xml"))
            };
        }

        static readonly List<ZUGFeRDVersion> versionen;
        public string XmlName { get; }

        internal static ZUGFeRDVersion Version1_0 { get; }
        internal static ZUGFeRDVersion Version2_0 { get; }
        internal static ZUGFeRDVersion Version2_1 { get; }

        internal static bool IsZUGFeRD(string xmlName, out ZUGFeRDVersion version)
        {
            // The match is ordinal and case-sensitive, so "zugferd-invoice.xml" yields Version2_0,
            // not Version1_0; an unknown or null name gives false and null.
            version = versionen.FirstOrDefault(x => x.XmlName == xmlName);
            return version != null;
        }
    }
}
