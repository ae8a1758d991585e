using System;
using System.ComponentModel;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    /// <summary>
    /// Flags, so one match may combine several reasons; bit 1 is not used.
    /// </summary>
    [Flags]
    // ReSharper disable once UnusedType.Global
    [PublicAPI]
    public enum MatchReason
    {
        None = 0,
        /// <summary>
        /// Bit 30 stays apart from the real reasons and from the combined masks below.
        /// </summary>
        [Description("Summe")]
        SummenDummy = 1 << 30,

        /// <summary> => Konto IBAN-Erkennung</summary>
        [Description("IBAN")]
        Iban = 1 << 0,

        /// <summary> => Konto Namens-Erkennung</summary>
        Name = 1 << 2,

        /// <summary> => Konto Kundennummern-Erkennung</summary>
        Kundennummer = 1 << 3,

        /// <summary> => OPOS-Erkennung über Belegnummer </summary>
        [Description("OPOS Belegnummer")]
        OposBelegnummer = 1 << 4,

        [Description("OPOS Betrag genau")]
        OposBelegBetragExact = 1 << 5,

        [Description("OPOS Betrag Skonto")]
        OposBelegBetragSkonto = 1 << 6,

        [Description("OPOS Betrag Zahlungsplan genau")]
        OposZahlungsplanBetragExact = 1 << 7,

        [Description("OPOS Betrag Zahlungsplan Skonto")]
        OposZahlungsplanBetragSkonto = 1 << 8,

        /// <summary> => OPOS-Erkennung über Konto IBAN-Erkennung</summary>
        [Description("OPOS IBAN")]
        OposIban = (1 << 9),

        /// <summary> => OPOS-Erkennung über Konto Namens-Erkennung</summary>
        [Description("OPOS Name")]
        OposName = 1 << 10,

        /// <summary> => OPOS-Erkennung über Konto Kundennummern-Erkennung</summary>
        [Description("OPOS Kundennummer")]
        OposKundennummer = (1 << 11),

        /// <summary> Verwendungszweck bekannt </summary>
        [Description("Verweis Text mit Betrag")]
        VerweisText = 1 << 12,

        /// <summary> Verwendungszweck mit Betrag bekannt </summary>
        [Description("Verweis Betrag genau")]
        VerweisBetragExact = (1 << 13),

        // Skonto Erkennung nur über den bekannten Verwendungszweck
        [Description("Verweis Betrag Skonto")]
        VerweisBetragSkonto = (1 << 14),

        [Description("Verweis Text ohne Betrag")]
        VerweisTextOhneBetrag = 1 << 15,


        /// <summary>
        /// Combined masks are tested with a bitwise AND; a new reason bit has to be added to its
        /// group here.
        /// </summary>
        PersonenKonto = Iban | Name | Kundennummer,
        OposBetrag = OposBelegBetragExact | OposBelegBetragSkonto | OposZahlungsplanBetragExact | OposZahlungsplanBetragSkonto,
        /// <summary>
        /// OposAll also includes every OposBetrag bit.
        /// </summary>
        OposAll = OposBelegnummer | OposBetrag | OposIban | OposName | OposKundennummer,
        VerweisBetrag = VerweisBetragExact | VerweisBetragSkonto
    }
}
