using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Flags()]
    public enum PersonExtendedTypes
    {
        [Description("Unbekannt")]
        None = 0,
        [Description("Personen")]
        NatuerlichePersonen = 1,
        [Description("Unternehmen")]
        JuristischePersonen = 2,
        /// <summary>
        /// AllePersonen holds both bits, value 3.
        /// </summary>
        [Description("Alle Kontakte / Personen")]
        AllePersonen = NatuerlichePersonen | JuristischePersonen
    }
}
