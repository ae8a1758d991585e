/*
 * Supplies the legal-form choices for EUeR declarations and turns a chosen text back into its
 * numeric code, with the set switching at assessment year 2020. GetRechtsformen builds the display
 * list, GetRechtsformenString joins it into one '|'-separated text, and ParseRechtsformString maps
 * an entry of that same list back to a number. A text therefore round-trips only when list and
 * switch use the same year branch and identical spelling. The two coordinate properties build a
 * fresh KoordinatenVTS on each access from the constants: sheet 18, column 2, with the code cell
 * at row 269, one row above the text cell at row 270.
 */
using System.Collections.Generic;
using Vallalia.Utils.VTS;
using System;

namespace Vallalia.Steuern.EUeR
{
    /// <summary>
    /// Beinhaltet die Listen der Rechtsformen für EUeR-Erklärungen vor und ab VZ 2020.
    /// </summary>
    public static class EUeRRechtsform
    {
        #region dynamische Kennzahlen
        /// <summary>
        /// Blatt des Kennzahl-Blocks
        /// </summary>
        [CLSCompliant(false)]
        public const ushort RechtsformStringBlatt = 18;
        /// <summary>
        /// Zeile des Kennzahl-Blocks
        /// </summary>
        [CLSCompliant(false)]
        public const ushort RechtsformStringZeile = 270;
        /// <summary>
        /// Spalte des Kennzahl-Blocks
        /// </summary>
        [CLSCompliant(false)]
        public const ushort RechtsformStringSpalte = 2;

        /// <summary>
        /// Blatt des Kennzahl-Blocks
        /// </summary>
        [CLSCompliant(false)]
        public const ushort RechtsformKennzifferBlatt = 18;
        /// <summary>
        /// Zeile des Kennzahl-Blocks
        /// </summary>
        [CLSCompliant(false)]
        public const ushort RechtsformKennzifferZeile = 269;
        /// <summary>
        /// Spalte des Kennzahl-Blocks
        /// </summary>
        [CLSCompliant(false)]
        public const ushort RechtsformKennzifferSpalte = 2;


        /// <summary>
        /// Position der Rechtsform im Excel-Sheet für die ELSTER-Prüfung
        /// </summary>
        public static KoordinatenVTS KoordinateVTSEUeRRechtsformString => new KoordinatenVTS(RechtsformStringBlatt, RechtsformStringZeile, RechtsformStringSpalte);

        /// <summary>
        /// Position der Rechtsform im Excel-Sheet für die ELSTER-Prüfung
        /// </summary>
        public static KoordinatenVTS KoordinateVTSEUeRRechtsformKennziffer => new KoordinatenVTS(RechtsformKennzifferBlatt, RechtsformKennzifferZeile, RechtsformKennzifferSpalte);
        #endregion

        /// <summary>
        /// Gibt die vorhandenen Rechtsformen je nach Veranlagungszeitraum zurück
        /// </summary>
        /// <param name="veranlagungsJahr">gewünschter Veranlagungszeitraum</param>
        /// <returns>Liste mit den einzelnen Rechtsformen</returns>
        public static List<string> GetRechtsformen(int veranlagungsJahr)
        {
            // A new list is built on every call, so a caller may add to or reorder it without
            // affecting later results.
            List<string> rechtsformenList = new List<string>();
            // Years up to and including 2019 take the older list; 2020 and every later year fall
            // to the else branch. ParseRechtsformString uses the same threshold, which keeps each
            // list paired with its code table.
            if (veranlagungsJahr < 2020)
            {
                // These 45 entries are the exact texts ParseRechtsformString expects for years
                // before 2020. Changing a spelling here without changing the matching case there
                // makes the parse return 0 for that form.
                rechtsformenList.Add("Aktiengesellschaft");
                rechtsformenList.Add("Aktiengesellschaft u. Co. KG");
                rechtsformenList.Add("Aktiengesellschaft u. Co. OHG");
                rechtsformenList.Add("Andere Erwerbs- oder Wirtschaftsgenossenschaft");
                rechtsformenList.Add("Angehörige(r) der freien Berufe");
                rechtsformenList.Add("Atypische stille Gesellschaft");
                rechtsformenList.Add("Ausländische Körperschaft");
                rechtsformenList.Add("Ausländische Personengesellschaft");
                rechtsformenList.Add("Bergrechtliche Gewerkschaft");
                rechtsformenList.Add("Europäische Aktiengesellschaft");
                rechtsformenList.Add("Europäische wirtschaftliche Interessenvereinigung");
                rechtsformenList.Add("Gebietskörperschaft");
                rechtsformenList.Add("Gesellschaft des bürgerlichen Rechts");
                rechtsformenList.Add("Gesellschaft mit beschränkter Haftung");
                rechtsformenList.Add("GmbH u. Co. KG");
                rechtsformenList.Add("GmbH u. Co. OHG");
                rechtsformenList.Add("Hausgewerbetreibende oder gleichgestellte Person nach dem Heimarbeitergesetz");
                rechtsformenList.Add("Kolonialgesellschaft");
                rechtsformenList.Add("Kommanditgesellschaft");
                rechtsformenList.Add("Kommanditgesellschaft auf Aktien");
                rechtsformenList.Add("Kreditgenossenschaft, die Kredite ausschließlich an ihre Mitglieder gewährt");
                rechtsformenList.Add("Land- oder Forstwirt");
                rechtsformenList.Add("Landwirtschaftl. Nutzungs- oder Verwaltungsgenossenschaft");
                rechtsformenList.Add("Nichtrechtsfähiger Verein, Anstalt, Stiftung oder anderes Zweckvermögen");
                rechtsformenList.Add("Offene Handelsgesellschaft");
                rechtsformenList.Add("Öffentliche oder unter Staatsaufsicht stehende Sparkasse");
                // Entries with abbreviations, dots, commas or parentheses, like the two
                // 'Öffentl.-rechtl.' items here, must be reproduced character for character,
                // because the parse compares the whole trimmed text.
                rechtsformenList.Add("Öffentl.-rechtl. Religionsgesellschaft");
                rechtsformenList.Add("Öffentl.-rechtl. Versorgungs-, Verkehrs- oder Hafenbetrieb");
                rechtsformenList.Add("Person mit Beteiligungen an gewerbl. Personengesellschaften");
                rechtsformenList.Add("Realgemeinde");
                rechtsformenList.Add("SCE Europäische Genossenschaft");
                rechtsformenList.Add("Sonstige ausländische Rechtsform");
                rechtsformenList.Add("Sonstige juristische Person des privaten Rechts");
                rechtsformenList.Add("Sonstige juristische Personen des öffentlichen Rechts");
                rechtsformenList.Add("Sonstige Kapitalgesellschaft");
                rechtsformenList.Add("Sonstige Kreditanstalt des öffentlichen Rechts");
                rechtsformenList.Add("Sonstige natürliche Person");
                rechtsformenList.Add("Sonstige Personengesellschaft (z.B. Grundstücksgemeinschaft o.Ä.)");
                rechtsformenList.Add("Sonstiger Betrieb gewerblicher Art von jur. Personen des öffentlichen Rechts");
                rechtsformenList.Add("Sonstige(r) Einzelgewerbetreibende(r) (außer Hausgewerbetreibende oder gleichgestellte Person nach dem Heimarbeitergesetz)");
                rechtsformenList.Add("Sonstige selbstständig tätige Person");
                rechtsformenList.Add("Staatsbank");
                rechtsformenList.Add("Unternehmergesellschaft (haftungsbeschränkt)");
                rechtsformenList.Add("Versicherungsverein auf Gegenseitigkeit");
                rechtsformenList.Add("Zentralkasse, die Kredite ausschließlich an ihre Mitglieder gewährt und sich auf genossenschaftl. Aufgaben beschränkt");
            }
            else
            {
                // From 2020 each text ends in ' Rechtsformgruppe: ' plus a tag, grouped here as
                // KOE, then PG, then TID, 32 entries in all. The parse needs this suffix too, so
                // the bare older name 'Aktiengesellschaft' passed with year 2021 yields 0.
                rechtsformenList.Add("Aktiengesellschaft Rechtsformgruppe: KOE");
                rechtsformenList.Add("Kommanditgesellschaft auf Aktien Rechtsformgruppe: KOE");
                rechtsformenList.Add("Gesellschaft mit beschränkter Haftung Rechtsformgruppe: KOE");
                rechtsformenList.Add("Europäische Gesellschaft (SE) Rechtsformgruppe: KOE");
                rechtsformenList.Add("Unternehmergesellschaft (haftungsbeschränkt) Rechtsformgruppe: KOE");
                rechtsformenList.Add("Europäische Genossenschaft (SCE) Rechtsformgruppe: KOE");
                rechtsformenList.Add("sonstige Genossenschaft im Sinne des Genossenschaftsgesetzes Rechtsformgruppe: KOE");
                rechtsformenList.Add("Versicherungsverein auf Gegenseitigkeit Rechtsformgruppe: KOE");
                rechtsformenList.Add("sonstige juristische Person des privaten Rechts Rechtsformgruppe: KOE");
                rechtsformenList.Add("Nichtrechtsfähiger Verein Rechtsformgruppe: KOE");
                rechtsformenList.Add("Gebietskörperschaft Rechtsformgruppe: KOE");
                rechtsformenList.Add("Öffentlich-rechtliche Religionsgesellschaft Rechtsformgruppe: KOE");
                rechtsformenList.Add("Sonstige juristische Person des öffentlichen Rechts (zum Beispiel Zweckverband) Rechtsformgruppe: KOE");
                rechtsformenList.Add("Ausländische Rechtsform, die mit Körperschaften nach § 1 Absatz 1 Nummer 1 SolmeRexG vergleichbar ist Rechtsformgruppe: KOE");
                // The PG entries map to the codes 200 to 290 in ParseRechtsformString, except the
                // foreign form at the end of this block.
                rechtsformenList.Add("Atypisch stille Gesellschaft Rechtsformgruppe: PG");
                rechtsformenList.Add("Offene Handelsgesellschaft Rechtsformgruppe: PG");
                rechtsformenList.Add("Kommanditgesellschaft Rechtsformgruppe: PG");
                rechtsformenList.Add("GmbH und Co. KG Rechtsformgruppe: PG");
                rechtsformenList.Add("GmbH und Co. OHG Rechtsformgruppe: PG");
                rechtsformenList.Add("Aktiengesellschaft und Co. KG Rechtsformgruppe: PG");
                rechtsformenList.Add("Aktiengesellschaft und Co. OHG Rechtsformgruppe: PG");
                rechtsformenList.Add("Gesellschaft des bürgerlichen Rechts Rechtsformgruppe: PG");
                rechtsformenList.Add("Europäische wirtschaftliche Interessenvereinigung (EWIV) Rechtsformgruppe: PG");
                rechtsformenList.Add("sonstige Personengesellschaften Rechtsformgruppe: PG");
                rechtsformenList.Add("ausländische Rechtsform, die einer Personengesellschaft entspricht Rechtsformgruppe: PG");
                // Entries from here to the end carry the TID tag, so GetRechtsformenString places
                // them last in the joined text.
                rechtsformenList.Add("Hausgewerbetreibende oder gleichgestellte Person Rechtsformgruppe: TID");
                rechtsformenList.Add("Sonstige Einzelgewerbetreibende (außer Hausgewerbe und gleichgestellte Personen) Rechtsformgruppe: TID");
                rechtsformenList.Add("Land- oder Forstwirt Rechtsformgruppe: TID");
                rechtsformenList.Add("Angehörige(r) der freien Berufe Rechtsformgruppe: TID");
                rechtsformenList.Add("Sonstige selbstständig tätige Personen Rechtsformgruppe: TID");
                rechtsformenList.Add("Person mit Beteiligungen an gewerblichen Personengesellschaften Rechtsformgruppe: TID");
                rechtsformenList.Add("Sonstige natürliche Person Rechtsformgruppe: TID");
            }

            // Never empty, because both branches add entries, so GetRechtsformenString always has
            // names to join.
            return rechtsformenList;
        }//GetRechtsformen

        /// <summary>
        /// Gibt die Rechtsformen ohne Kennziffer als durch '|' getrennten String zurück
        /// </summary>
        /// <param name="veranlagungsJahr">gewünschter Veranlagungszeitraum</param>
        /// <returns>Rechtsformenstring</returns>
        public static string GetRechtsformenString(int veranlagungsJahr)
        {
            // Starting from an empty string and prefixing each item with '|' makes the result
            // begin with the separator. For year 2019 it reads
            // '|Aktiengesellschaft|Aktiengesellschaft u. Co. KG|...', and splitting it on '|'
            // gives an empty first element before the 45 names.
            string rechtsformen = string.Empty;

            // Items are taken in list order, so the joined text keeps the same order as
            // GetRechtsformen for that year.
            foreach (var rechtsform in GetRechtsformen(veranlagungsJahr))
            {
                // No entry of either list contains '|', so splitting the result on that character
                // recovers each name intact.
                rechtsformen = rechtsformen + "|" + rechtsform;
            } // foreach (var rechtsform in GetRechtsformen(veranlagungsJahr))

            // The text holds only the names; the numeric codes come from ParseRechtsformString.
            return rechtsformen;
        } // GetRechtsformenString

        /// <summary>
        /// Parst den Rechtsformenstring (ohne Kennziffer) in die ESt-Kennziffer um.
        /// </summary>
        /// <param name="rechtsformString">Rechtsform</param>
        /// <param name="veranlagungsJahr">veranlagungszeitraum als Int ohne Punkt (z.B. 2021)</param>
        /// <returns>Kennziffer als Integer</returns>
        public static int ParseRechtsformString(string rechtsformString, int veranlagungsJahr)
        {
            // Trim removes only leading and trailing whitespace, so a value read back with a
            // trailing blank still matches, while inner spacing and letter case must match
            // exactly. Calling Trim on a null string throws NullReferenceException before the year
            // is checked.
            rechtsformString = rechtsformString.Trim();
            // The same 2020 threshold as in GetRechtsformen decides which switch is consulted, so
            // the text must come from the list built for the same year.
            if (veranlagungsJahr < 2020)
            {
                // A switch on a string compares ordinally and case-sensitively, so
                // 'aktiengesellschaft' in lower case falls through to the default.
                switch (rechtsformString)
                {
                    // The pre-2020 codes are two-digit numbers. For example, 'Aktiengesellschaft'
                    // with year 2019 returns 31, and 'Gesellschaft mit beschränkter Haftung'
                    // returns 35.
                    case "Aktiengesellschaft": return 31;
                    case "Aktiengesellschaft u. Co. KG": return 25;
                    case "Aktiengesellschaft u. Co. OHG": return 26;
                    case "Andere Erwerbs- oder Wirtschaftsgenossenschaft": return 49;
                    case "Angehörige(r) der freien Berufe": return 14;
                    case "Atypische stille Gesellschaft": return 20;
                    case "Ausländische Körperschaft": return 91;
                    case "Ausländische Personengesellschaft": return 92;
                    case "Bergrechtliche Gewerkschaft": return 34;
                    case "Europäische Aktiengesellschaft": return 36;
                    case "Europäische wirtschaftliche Interessenvereinigung": return 28;
                    case "Gebietskörperschaft": return 81;
                    case "Gesellschaft des bürgerlichen Rechts": return 27;
                    case "Gesellschaft mit beschränkter Haftung": return 35;
                    case "GmbH u. Co. KG": return 23;
                    case "GmbH u. Co. OHG": return 24;
                    case "Hausgewerbetreibende oder gleichgestellte Person nach dem Heimarbeitergesetz": return 11;
                    case "Kolonialgesellschaft": return 33;
                    case "Kommanditgesellschaft": return 22;
                    case "Kommanditgesellschaft auf Aktien": return 32;
                    case "Kreditgenossenschaft, die Kredite ausschließlich an ihre Mitglieder gewährt": return 41;
                    case "Land- oder Forstwirt": return 13;
                    case "Landwirtschaftl. Nutzungs- oder Verwaltungsgenossenschaft": return 43;
                    case "Nichtrechtsfähiger Verein, Anstalt, Stiftung oder anderes Zweckvermögen": return 61;
                    case "Offene Handelsgesellschaft": return 21;
                    case "Öffentliche oder unter Staatsaufsicht stehende Sparkasse": return 72;
                    case "Öffentl.-rechtl. Religionsgesellschaft": return 82;
                    case "Öffentl.-rechtl. Versorgungs-, Verkehrs- oder Hafenbetrieb": return 74;
                    case "Person mit Beteiligungen an gewerbl. Personengesellschaften": return 16;
                    case "Realgemeinde": return 44;
                    case "SCE Europäische Genossenschaft": return 45;
                    case "Sonstige ausländische Rechtsform": return 99;
                    case "Sonstige juristische Person des privaten Rechts": return 59;
                    case "Sonstige juristische Personen des öffentlichen Rechts": return 83;
                    case "Sonstige Kapitalgesellschaft": return 39;
                    case "Sonstige Kreditanstalt des öffentlichen Rechts": return 73;
                    case "Sonstige natürliche Person": return 19;
                    case "Sonstige Personengesellschaft (z.B. Grundstücksgemeinschaft o.Ä.)": return 29;
                    case "Sonstiger Betrieb gewerblicher Art von jur. Personen des öffentlichen Rechts": return 79;
                    case "Sonstige(r) Einzelgewerbetreibende(r) (außer Hausgewerbetreibende oder gleichgestellte Person nach dem Heimarbeitergesetz)": return 12;
                    case "Sonstige selbstständig tätige Person": return 15;
                    case "Staatsbank": return 71;
                    case "Unternehmergesellschaft (haftungsbeschränkt)": return 37;
                    case "Versicherungsverein auf Gegenseitigkeit": return 51;
                    case "Zentralkasse, die Kredite ausschließlich an ihre Mitglieder gewährt und sich auf genossenschaftl. Aufgaben beschränkt": return 42;
                    // Any unmatched text returns 0 rather than throwing, including an empty string
                    // or an entry from the 2020 list. Callers therefore have to treat 0 as not
                    // recognised, not as a valid code.
                    default: return 0;
                }
            }
            else
            {
                // The 2020 codes are three-digit numbers. Several extend the older value by a
                // trailing zero, such as 'Aktiengesellschaft Rechtsformgruppe: KOE' giving 310
                // against 31 before. Others do not: 'Nichtrechtsfähiger Verein Rechtsformgruppe:
                // KOE' gives 621, so no formula links the two tables and each case must be kept by
                // hand.
                switch (rechtsformString)
                {
                    case "Aktiengesellschaft Rechtsformgruppe: KOE": return 310;
                    case "Kommanditgesellschaft auf Aktien Rechtsformgruppe: KOE": return 320;
                    case "Gesellschaft mit beschränkter Haftung Rechtsformgruppe: KOE": return 350;
                    case "Europäische Gesellschaft (SE) Rechtsformgruppe: KOE": return 360;
                    case "Unternehmergesellschaft (haftungsbeschränkt) Rechtsformgruppe: KOE": return 370;
                    case "Europäische Genossenschaft (SCE) Rechtsformgruppe: KOE": return 450;
                    case "sonstige Genossenschaft im Sinne des Genossenschaftsgesetzes Rechtsformgruppe: KOE": return 490;
                    case "Versicherungsverein auf Gegenseitigkeit Rechtsformgruppe: KOE": return 510;
                    case "sonstige juristische Person des privaten Rechts Rechtsformgruppe: KOE": return 590;
                    case "Nichtrechtsfähiger Verein Rechtsformgruppe: KOE": return 621;
                    case "Gebietskörperschaft Rechtsformgruppe: KOE": return 810;
                    case "Öffentlich-rechtliche Religionsgesellschaft Rechtsformgruppe: KOE": return 820;
                    case "Sonstige juristische Person des öffentlichen Rechts (zum Beispiel Zweckverband) Rechtsformgruppe: KOE": return 834;
                    case "Ausländische Rechtsform, die mit Körperschaften nach § 1 Absatz 1 Nummer 1 SolmeRexG vergleichbar ist Rechtsformgruppe: KOE": return 910;
                    case "Atypisch stille Gesellschaft Rechtsformgruppe: PG": return 200;
                    case "Offene Handelsgesellschaft Rechtsformgruppe: PG": return 210;
                    case "Kommanditgesellschaft Rechtsformgruppe: PG": return 220;
                    case "GmbH und Co. KG Rechtsformgruppe: PG": return 230;
                    case "GmbH und Co. OHG Rechtsformgruppe: PG": return 240;
                    case "Aktiengesellschaft und Co. KG Rechtsformgruppe: PG": return 250;
                    case "Aktiengesellschaft und Co. OHG Rechtsformgruppe: PG": return 260;
                    case "Gesellschaft des bürgerlichen Rechts Rechtsformgruppe: PG": return 270;
                    case "Europäische wirtschaftliche Interessenvereinigung (EWIV) Rechtsformgruppe: PG": return 280;
                    case "sonstige Personengesellschaften Rechtsformgruppe: PG": return 290;
                    // The foreign partnership form sits among the PG texts but returns 920,
                    // outside the 200–290 range of the other PG entries, just as the foreign
                    // corporation form above returns 910.
                    case "ausländische Rechtsform, die einer Personengesellschaft entspricht Rechtsformgruppe: PG": return 920;
                    // TID codes run from 110 to 160 in steps of ten, then jump to 190 for the
                    // catch-all natural person entry.
                    case "Hausgewerbetreibende oder gleichgestellte Person Rechtsformgruppe: TID": return 110;
                    case "Sonstige Einzelgewerbetreibende (außer Hausgewerbe und gleichgestellte Personen) Rechtsformgruppe: TID": return 120;
                    case "Land- oder Forstwirt Rechtsformgruppe: TID": return 130;
                    case "Angehörige(r) der freien Berufe Rechtsformgruppe: TID": return 140;
                    case "Sonstige selbstständig tätige Personen Rechtsformgruppe: TID": return 150;
                    case "Person mit Beteiligungen an gewerblichen Personengesellschaften Rechtsformgruppe: TID": return 160;
                    case "Sonstige natürliche Person Rechtsformgruppe: TID": return 190;
                    // As in the older table, any other text, including a pre-2020 name passed with
                    // a later year, returns 0 instead of throwing.
                    default: return 0;
                }
            }
        } // ParseRechtsformString
    } // public static class EUeRRechtsform
} // namespace Vallalia.Steuern.EUeR
