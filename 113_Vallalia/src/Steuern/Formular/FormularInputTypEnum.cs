/*
 * A byte enum with a Description text on each member and no TypeConverter. All 24 values from 0 to
 * 23 are used exactly once, but not in declaration order. The next free value is therefore 24, and
 * a member's position says nothing about its number.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Steuern.Formular
{
    [Serializable]
    public enum FormularInputTypEnum : byte
    {
        [Description("[nicht definiert]")]
        Unbekannt = 0,
        [Description("Textfeld")]
        Textfeld = 1,
        [Description("Textfeld unterteilt")]
        Textfeld_Unterteilt = 2,
        [Description("Zahl mit Nachkomma")]
        Zahl_Mit_Nk = 3,
        /// <summary>
        /// Each unterteilt variant has its own value with no fixed offset from its base:
        /// Zahl_Mit_Nk 3 → 15, Zahl_Ohne_Nk 4 → 14, Datum_TTMMJJJJ 5 → 10, Datum_JJJJ 16 → 17. The
        /// variant therefore cannot be computed arithmetically.
        /// </summary>
        [Description("Zahl mit Nachkomma unterteilt")]
        Zahl_Mit_Nk_Unterteilt = 15,
        [Description("Zahl ohne Nachkomma")]
        Zahl_Ohne_Nk = 4,
        [Description("Zahl ohne Nachkomma unterteilt")]
        Zahl_Ohne_Nk_Unterteilt = 14,
        [Description("Datum TT.MM.JJJJ")]
        Datum_TTMMJJJJ = 5,
        [Description("Datum TT.MM.JJJJ unterteilt")]
        Datum_TTMMJJJJ_Unterteilt = 10,
        [Description("Datum TT.MM.JJ")]
        Datum_TTMMJJ = 6,
        [Description("Datum TT.MM.JJ unterteilt")]
        Datum_TTMMJJ_Unterteilt = 11,
        [Description("Datum MM.JJ")]
        Datum_MMJJ = 7,
        [Description("Datum MM.JJ unterteilt")]
        Datum_MMJJ_Unterteilt = 12,
        [Description("Datum TT.MM.")]
        Datum_TTMM = 8,
        [Description("Datum TT.MM. unterteilt")]
        Datum_TTMM_Unterteilt = 13,
        [Description("Kreuz")]
        Kreuz = 9,
        [Description("Datum JJJJ")]
        Datum_JJJJ = 16,
        [Description("Datum JJJJ unterteilt")]
        Datum_JJJJ_Unterteilt = 17,
        [Description("Logo")]
        Logo = 18,
        [Description("Kein Druck (Zahl)")]
        Kein_Druck_Zahl = 19,
        [Description("Kein Druck (Text)")]
        Kein_Druck_Text = 20,
        [Description("Kein Druck (Datum)")]
        Kein_Druck_Datum = 21,
        // Read by Formular (printed right-aligned like Zahl_Ohne_Nk); guess: the numbers are not known.
        [Description("Zahl ohne Nachkommastellen (speziell)")]
        SPECIAL_Zahl_Ohne_Nk = 22,
        /// <summary>
        /// SPECIAL_Zahl_Mit_Nk = 23 is the highest value in use.
        /// </summary>
        [Description("Zahl mit Nachkommastellen (speziell)")]
        SPECIAL_Zahl_Mit_Nk = 23
    }
}
