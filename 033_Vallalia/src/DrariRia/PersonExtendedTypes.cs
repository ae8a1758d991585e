/*
 * Flag set selecting natural persons, legal persons or both, with German display texts in
 * Description attributes for DescriptiveEnumConverter.
 */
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
        /// Both bits together, 1 | 2 = 3.
        /// </summary>
        [Description("Alle Kontakte / Personen")]
        AllePersonen = NatuerlichePersonen | JuristischePersonen,
        // Names other versions' callers use for the same values (hidden, so the converter lists each value once).
        [Browsable(false)] Natuerliche = NatuerlichePersonen,
        /// <summary>
        /// Because several names share one value, Enum.ToString for 1, 2 or 3 may return an alias
        /// instead of the main name, so compare values rather than names.
        /// </summary>
        [Browsable(false)] NatuerlichePerson = NatuerlichePersonen,
        [Browsable(false)] NatPerson = NatuerlichePersonen,
        [Browsable(false)] Juristische = JuristischePersonen,
        [Browsable(false)] Juristisch = JuristischePersonen,
        [Browsable(false)] JuristischePerson = JuristischePersonen,
        [Browsable(false)] Unternehmen = JuristischePersonen,
        [Browsable(false)] All = AllePersonen
    }
}
