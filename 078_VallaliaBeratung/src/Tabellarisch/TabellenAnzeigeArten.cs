using System;

namespace Vallalia.Beratung.Tabellarisch {
    
    /// <summary>
    /// Art der anzuzeigenden Werte.<para/>
    /// Ist im Parameter TabellenAnzeigeArten definiert.
    /// </summary>
    [Flags]
    public enum TabellenAnzeigeArten {

        /// <summary>
        /// kein Wert gesetzt
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Summen anzeigen: Nur für Kategorieweise
        /// </summary>
        MitSumme = 0x1,

        /// <summary>
        /// Positive Werte anzeigen
        /// </summary>
        MitPositiven = 0x2,

        /// <summary>
        /// Negative Werte anzeigen
        /// </summary>
        MitNegativen = 0x4,

        /// <summary>
        /// Nullwerte anzeigen
        /// </summary>
        MitSaldo0 = 0x8,

        /// <summary>
        /// Titel anzeigen: Nur für Kategorieweise
        /// </summary>
        MitTitel = 0x10,

        /// <summary>
        /// Nur für Kategorieweise
        /// </summary>
        MitTitelSchattiert = 0x20,

        /// <summary>
        /// Rahmen anzeigen
        /// </summary>
        MitRahmen = 0x40,

        /// <summary>
        /// Gruppierung
        /// </summary>
        MitGruppierung = 0x80,

        /// <summary>
        /// Summenzeilen fett drucken
        /// </summary>
        SummenzeilenFettdruck = 0x100,

        VermerkSollHaben = 0x200, // guess: other-version flag (debit/credit note in account tables) that 078 BausteinKuerzelAfaNet.Anlagenspiegel.cs clears

        /// <summary>
        /// All sets every bit from 0x1 to 0x100, which is 0x1FF. Including None changes nothing
        /// because it is 0. A new flag is not part of All unless it is added here.
        /// </summary>
        All = None | MitSumme | MitPositiven | MitNegativen | MitSaldo0 | MitTitel | MitTitelSchattiert | MitRahmen | MitGruppierung | SummenzeilenFettdruck

    }
}
