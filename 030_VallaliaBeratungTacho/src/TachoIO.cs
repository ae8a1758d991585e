/*
 * Converts a TachoAufbau to and from a small INI-like text format. WriteString writes four
 * sections, Allg, Liqui, Erg and Aussen, each with short key=value lines, to a new temporary file
 * and returns its path. ReadString scans such text with a regular expression, remembers the latest
 * section header and hands each key line to the setter method for that section. Decimals on both
 * sides go through ZahlFormat, flags are stored as 0 or 1, and the date as an eight-digit yyyyMMdd
 * number.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Vallalia.Beratung.Tacho.Felder;

namespace Vallalia.Beratung.Tacho
{
    /// <summary>
    /// Stellt zusätzliche Methoden zum Lesen und Schreiben der Tachowerte bereit.
    /// </summary>
    public static class TachoIO
    {
        /// <summary>
        /// A new NumberFormatInfo starts from culture-independent defaults, so only the decimal
        /// separator changes; writing and parsing with this same instance keeps the format
        /// independent of the machine's culture.
        /// </summary>
        private static readonly NumberFormatInfo ZahlFormat = new NumberFormatInfo { NumberDecimalSeparator = "," };

        /// <summary>
        /// Schreibt das uebergebene TachoAufbau Objekt in eine temporaere Datei
        /// </summary>
        /// <param name="aufbau">Das zu sichernde TachoAufbau-Objekt</param>
        /// <returns>Pfad der geschriebenen temporaeren Datei</returns>
        public static string WriteString(TachoAufbau aufbau)
        {
            // GetTempFileName creates an empty file with a unique name; the path goes back to the
            // caller and the file is not deleted here.
            string fileName = Path.GetTempFileName();
            using (StreamWriter sw = new StreamWriter(fileName))
            {

                sw.WriteLine(String.Format("[{0}]", "Allg"));
                // Booleans become the byte 0 or 1, which the reader turns back with
                // Convert.ToBoolean, where any nonzero value means true.
                sw.WriteLine(String.Format("{0}={1}", "L", Convert.ToByte(aufbau.LokalExport)));
                // Year*10000 + Month*100 + Day packs the date into an eight-digit number in
                // yyyyMMdd order, which SetAllgemeinFelder parses back.
                sw.WriteLine(String.Format("{0}={1}", "S", aufbau.Stichtag.Value.Year * 10000 + aufbau.Stichtag.Value.Month * 100 + aufbau.Stichtag.Value.Day));
                // Liquiditaet
                sw.WriteLine(String.Format("[{0}]", TachoLiqui.Title));
                // Decimals are formatted with a comma as separator and without group separators.
                // The reader accepts only digits, an optional leading minus and a comma as
                // separator, e.g. "-1234,5". Only Saldo is stored here; SaldoManuell is not part
                // of the file.
                sw.WriteLine(String.Format(ZahlFormat, "{0}={1}", TachoLiqui.TitleSaldo, aufbau.Liquiditaet.Saldo));
                sw.WriteLine(String.Format(ZahlFormat, "{0}={1}", TachoLiqui.TitleLimit, aufbau.Liquiditaet.Limit));
                sw.WriteLine(String.Format("{0}={1}", TachoLiqui.TitleDisplay, Convert.ToByte(aufbau.Liquiditaet.DisplayLiquiditaet)));
                // Ergebnis
                sw.WriteLine(String.Format("[{0}]", TachoErgebnis.Title));
                sw.WriteLine(String.Format(ZahlFormat, "{0}={1}", TachoErgebnis.TitleAktJahr, aufbau.Ergebnis.AktJahr));
                sw.WriteLine(String.Format(ZahlFormat, "{0}={1}", TachoErgebnis.TitleVorjahr, aufbau.Ergebnis.Vorjahr));
                sw.WriteLine(String.Format("{0}={1}", TachoErgebnis.TitleDisplay, Convert.ToByte(aufbau.Ergebnis.DisplayErgebnis)));
                // Aussenstaende
                sw.WriteLine(String.Format("[{0}]", TachoAussen.Title));
                sw.WriteLine(String.Format(ZahlFormat, "{0}={1}", TachoAussen.TitleForderuAktJahr, aufbau.Aussenstaende.ForderungenAktJahr));
                sw.WriteLine(String.Format(ZahlFormat, "{0}={1}", TachoAussen.TitleForderuVorjahr, aufbau.Aussenstaende.ForderungenVorjahr));
                sw.WriteLine(String.Format(ZahlFormat, "{0}={1}", TachoAussen.TitleVerbindlAktJahr, aufbau.Aussenstaende.VerbindlichkeitenAktJahr));
                sw.WriteLine(String.Format(ZahlFormat, "{0}={1}", TachoAussen.TitleVerbindlVorjahr, aufbau.Aussenstaende.VerbindlichkeitenVorjahr));
                sw.WriteLine(String.Format("{0}={1}", TachoAussen.TitleDisplay, Convert.ToByte(aufbau.Aussenstaende.DisplayAussenstaende)));
            }
            return fileName;
        }

        /// <summary>
        /// Liest die angegebenen Backup-Daten ein
        /// </summary>
        /// <param name="aufbau">Die zu ladenden Daten als String</param>
        internal static TachoAufbau ReadString(string aufbau)
        {
            TachoAufbau ta = new TachoAufbau();
            // With RegexOptions.Multiline, ^ matches at each line start, so a header must begin
            // its line; the alternation lets one scan return headers and key lines in file order.
            const string patternGruppe = @"^\[(?'Gruppe'\w*)\]";
            // Wert takes an optional minus, digits, at most one comma and more digits, e.g.
            // "S=-1234,5" gives Punkt "S" and Wert "-1234,5"; the group may also match empty text,
            // which the later TryParse rejects so the line is ignored.
            const string patternPunkt = @"^(?'Punkt'\w*)=(?'Wert'-?[0-9]*,?[0-9]*)";
            MatchCollection matches = Regex.Matches(aufbau, patternGruppe + "|" + patternPunkt, RegexOptions.Multiline);
            // Key lines before the first header, or under an unknown header, fall through the
            // switch below and are skipped.
            string gruppe = string.Empty;
            foreach (Match m in matches)
            {
                if (m.Groups["Gruppe"].Success)
                {
                    // The section stays in force for all following key lines until the next
                    // header.
                    gruppe = m.Groups["Gruppe"].Value;
                }
                else if (m.Groups["Punkt"].Success && m.Groups["Wert"].Success)
                {
                    switch (gruppe)
                    {
                        case "Allg":
                            SetAllgemeinFelder(m, ta);
                            break;
                        case TachoLiqui.Title:
                            SetLiquiFelder(m, ta);
                            break;
                        case TachoErgebnis.Title:
                            SetErgebnisFelder(m, ta);
                            break;
                        case TachoAussen.Title:
                            SetAussenFelder(m, ta);
                            break;
                    }
                }
            }
            return ta;
        }

        /// <summary>
        /// Allg values are written as plain integers, so this parse uses the default number format
        /// instead of ZahlFormat.
        /// </summary>
        private static void SetAllgemeinFelder(Match m, TachoAufbau ta)
        {
            decimal wert;
            if (decimal.TryParse(m.Groups["Wert"].Value, out wert))
            {
                switch (m.Groups["Punkt"].Value)
                {
                    case "L":
                        // Any nonzero value sets LokalExport true, zero sets it false.
                        ta.LokalExport = Convert.ToBoolean(wert);
                        break;
                    case "S":
                        // The number is turned back into text and must have exactly eight
                        // characters; TryParseExact then rejects impossible dates such as month
                        // 13, leaving Stichtag unchanged.
                        string sWert = wert.ToString();
                        if (sWert.Length == 8)
                        {
                            DateTime sichDat;
                            if (DateTime.TryParseExact(sWert, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out sichDat))
                            {
                                ta.Stichtag = sichDat;
                            }
                        }
                        break;
                }
            }
        }

        private static void SetLiquiFelder(Match m, TachoAufbau ta)
        {
            decimal wert;
            // Only a leading sign and ZahlFormat's comma are allowed, matching what WriteString
            // produces; a value that fails to parse leaves the property as it was.
            if (decimal.TryParse(m.Groups["Wert"].Value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, ZahlFormat, out wert))
            {
                switch (m.Groups["Punkt"].Value)
                {
                    case TachoLiqui.TitleSaldo:
                        // The property setter raises PropertyChanged only when the value differs;
                        // a repeated key simply overwrites the earlier value.
                        ta.Liquiditaet.Saldo = wert;
                        break;
                    case TachoLiqui.TitleLimit:
                        ta.Liquiditaet.Limit = wert;
                        break;
                    case TachoLiqui.TitleDisplay:
                        ta.Liquiditaet.DisplayLiquiditaet = Convert.ToBoolean(wert);
                        break;
                }
            }
        }

        private static void SetErgebnisFelder(Match m, TachoAufbau ta)
        {
            decimal wert;
            // Same parsing rules as SetLiquiFelder; unknown keys in the Erg section are ignored.
            if (decimal.TryParse(m.Groups["Wert"].Value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, ZahlFormat, out wert))
            {
                switch (m.Groups["Punkt"].Value)
                {
                    case TachoErgebnis.TitleAktJahr:
                        ta.Ergebnis.AktJahr = wert;
                        break;
                    case TachoErgebnis.TitleVorjahr:
                        ta.Ergebnis.Vorjahr = wert;
                        break;
                    case TachoErgebnis.TitleDisplay:
                        ta.Ergebnis.DisplayErgebnis = Convert.ToBoolean(wert);
                        break;
                }
            }
        }

        private static void SetAussenFelder(Match m, TachoAufbau ta)
        {
            decimal wert;
            // Same parsing rules; the five Aussen keys map to the four amounts and the display
            // flag, while Differenz is not stored because TachoAussen computes it from
            // ForderungenAktJahr minus VerbindlichkeitenAktJahr.
            if (decimal.TryParse(m.Groups["Wert"].Value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, ZahlFormat, out wert))
            {
                switch (m.Groups["Punkt"].Value)
                {
                    case TachoAussen.TitleForderuAktJahr:
                        ta.Aussenstaende.ForderungenAktJahr = wert;
                        break;
                    case TachoAussen.TitleForderuVorjahr:
                        ta.Aussenstaende.ForderungenVorjahr = wert;
                        break;
                    case TachoAussen.TitleVerbindlAktJahr:
                        ta.Aussenstaende.VerbindlichkeitenAktJahr = wert;
                        break;
                    case TachoAussen.TitleVerbindlVorjahr:
                        ta.Aussenstaende.VerbindlichkeitenVorjahr = wert;
                        break;
                    case TachoAussen.TitleDisplay:
                        ta.Aussenstaende.DisplayAussenstaende = Convert.ToBoolean(wert);
                        break;
                }
            }
        }


    }
}
