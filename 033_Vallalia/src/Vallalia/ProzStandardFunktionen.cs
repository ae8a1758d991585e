/*
 * Flags selecting the standard functions of process and task positions, edited through the
 * FlagsEnumEditor named in the Editor attribute.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Vallalia
{
    /// <summary>
    /// Standard-Funktionen eines Prozesses
    /// </summary>
    [Flags]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Standard Funktionen für Prozess- und Aufgabenpositionen")]
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
    public enum ProzStandardFunktionen
    {
        /// <summary>
        /// Each member is one bit, so several can be combined with |; for example, AnzahlPositionen
        /// | Rechnungen is 0x05, and (value &amp; Rechnungen) != 0 tests a single bit. None = 0 is
        /// the empty set.
        /// </summary>
        [Description("Keine Funktion")]
        None = 0x00,
        [Description("Anzahl aller Unterpositionen")]
        AnzahlPositionen = 0x01,
        [Description("Maximale Tiefe aller Unterpositionen")]
        AnzahlEbenen = 0x02,
        [Description("Speicherort für Pauschalrechnungen")]
        Rechnungen = 0x04,
        [Description("Speicherort für Honorarrechnungen")]
        Honorarrechnungen = 0x08,
        [Description("Speicherort für Serienbriefe und Rundmails")]
        Serienbriefe = 0x10,
        [Description("Speicherort für Gesprächsnotizen")]
        Gespraechsnotizen = 0x20
    }
}
