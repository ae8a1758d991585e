/*
 * Imports bank transactions from a CSV file into a clearing account as one statement. ImportCsv
 * reads the rows, drops leading lines, and hands each row to ParseBuchung, which maps configured
 * columns to a booking and may split off a fee booking. It then orders the bookings by date and
 * computes the closing balance. Finally it either rejects the statement as already imported,
 * merges its new transactions into an existing statement, or adds it as a new one. The shared
 * warnings list collects one message per skipped row or duplicate.
 */
using DrariRia;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public static class KamCsvImporter
    {
        /// <summary>
        /// Returns how many transactions were added to the account: zero if no row was valid or the
        /// statement already exists, the count of new transactions on a merge, otherwise every
        /// parsed booking.
        /// </summary>
        public static int ImportCsv(string fileName, Wirtschaftsjahr wj, bool buchungsStattValutaDatum, bool deleteUmsaetzeBetrag0,
            KamClearingKonto konto, KamCsvImportSettings settings, out List<string> warnings)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Keine CSV-Datei übergeben", nameof(fileName));
            if (!File.Exists(fileName))
                throw new FileNotFoundException("CSV-Datei nicht gefunden", nameof(fileName));
            if (wj is null)
                throw new ArgumentNullException(nameof(wj));
            if (settings is null)
                throw new ArgumentNullException(nameof(settings));
            if (!settings.IsValid)
                throw new ArgumentException("Übergebene Einstellungen ungültig", nameof(settings));

            warnings = new List<string>();

            // The reader takes its cell separator when it is made.
            var csv = new Vallalia.Common.OsTools.Io.CsvReader(fileName, cellDelimiter:
                settings.TrennzeichenDatensatz.HasValue ? settings.TrennzeichenDatensatz.Value.ToString() : null);
            // Without a header flag, the first line is treated as data, and ZeilennummerBeginn
            // alone decides which lines are skipped.
            csv.HasHeader = csv.ReadStrict = false;

            // Column numbers in the settings are 1-based, so number 1 maps to index 0; columns
            // without a number are ignored. ToDictionary throws if two columns share a number.
            var columns = settings.Spalten.Where(i => i.Nummer.HasValue).ToDictionary(i => i.Nummer.Value - 1, j => j.Typ);
            List<KAMBuchung> buchungen = new List<KAMBuchung>();

            var lines = csv.GetContent().ToList();
            // ZeilennummerBeginn is the 1-based first data line: a value of 3 removes two lines. A
            // value past the end leaves nothing to parse.
            if (settings.ZeilennummerBeginn.HasValue)
                if (settings.ZeilennummerBeginn.Value <= lines.Count)
                    lines.RemoveRange(0, (int)(settings.ZeilennummerBeginn.Value - 1));
                else
                    lines.Clear();

            for (int i = 0; i < lines.Count; i++)
            {
                var buchung = ParseBuchung(wj, buchungsStattValutaDatum, deleteUmsaetzeBetrag0, columns, i + (settings.ZeilennummerBeginn.HasValue ? (int)settings.ZeilennummerBeginn.Value : 1), lines[i], ref warnings);
                if (buchung != null)
                    buchungen.AddRange(buchung);
            }

            if (buchungen.Count ==0 )
            {
                warnings.Add("Keine gültigen Umsätze gefunden");
                return 0;
            }

            // Rows listed newest first are reversed so the statement runs oldest to newest. Line
            // numbers stay in their slots: rows 5, 6, 7 dated 03, 02, 01 become dated 01, 02, 03
            // with numbers 5, 6, 7.
            if (buchungen[buchungen.Count-1].Buchungsdatum < buchungen[0].Buchungsdatum)
            {
                var positionen = buchungen.Select(i => i.ZeilenNummer).ToArray();
                buchungen.Reverse();
                for (int i = 0; i < buchungen.Count; i++)
                    buchungen[i].ZeilenNummer = positionen[i];
            }

            KAMKontoauszug auszug = new KAMKontoauszug();
            auszug.KontoauszugsNummer = "0/1";

            auszug.BeginnSaldoDatum = buchungen[0].Buchungsdatum;

            // Credits ("C") add and debits subtract: C 100 and D 30 give 70, stored as EndeSaldo
            // 70 with EndeSaldoSoll true. The opening balance stays unset.
            decimal saldo = 0;
            foreach (var item in buchungen)
                saldo += item.SollHabenKz == "C" ? item.Betrag : -item.Betrag;

            auszug.EndeSaldoDatum = buchungen[buchungen.Count - 1].Buchungsdatum;
            auszug.EndeSaldo = Math.Abs(saldo);
            auszug.EndeSaldoSoll = saldo > 0;

            KamClearingAuszug auszugNeu = new KamClearingAuszug(auszug, buchungen);

            #region Ggf. Ausziege vergleichen 
            // An existing statement equal to the new one means the whole file was imported before,
            // so nothing changes.
            var auszugAlt = konto.Auszuege.FirstOrDefault(a => a.Equals(auszugNeu));
            if (auszugAlt != null)
            {
                warnings.Add($"Auszug {auszugAlt.Auszug.BeginnSaldoDatum:dd.MM.yy}-{auszugAlt.Auszug.EndeSaldoDatum:dd.MM.yy} mit {auszugAlt.Umsaetze.Count} Umsätzen bereits importiert");
                return 0;
            }

            // A statement matching in everything but its closing balance, yet with a different end
            // date, is treated as the same statement seen over a different period. If the end
            // dates are equal, the code falls through and adds a new statement.
            auszugAlt = konto.Auszuege.FirstOrDefault(a => a.EqualsWithoutEndeSaldo(auszugNeu));
            if (auszugAlt != null && auszugAlt.Auszug.EndeSaldoDatum != auszugNeu.Auszug.EndeSaldoDatum)
            {
                // The closing values are only moved forward in time, never back to an earlier
                // date.
                if (auszugNeu.Auszug.EndeSaldoDatum > auszugAlt.Auszug.EndeSaldoDatum)
                {
                    auszugAlt.Auszug.EndeSaldo = auszugNeu.Auszug.EndeSaldo;
                    auszugAlt.Auszug.EndeSaldoDatum = auszugNeu.Auszug.EndeSaldoDatum;
                    auszugAlt.Auszug.EndeSaldoSoll = auszugNeu.Auszug.EndeSaldoSoll;
                    auszugAlt.Auszug.EndeWaehrung = auszugNeu.Auszug.EndeWaehrung;
                }

                int anz = 0;
                foreach (var neu in auszugNeu.Umsaetze)
                {
                    // Transactions are compared without their line numbers, because the same
                    // transaction can sit on a different row in a later export.
                    var alt = auszugAlt.Umsaetze.FirstOrDefault(u => u.EqualsWithoutZeilenNummer(neu));
                    if (alt is null)
                    {
                        auszugAlt.AddUmsatz(neu);
                        anz++;
                    }
                    else
                        warnings.Add($"Umsatz {alt.BuchungsDatum:dd.MM.yy}/{alt.Betrag:N2} bereits importiert");
                }

                return anz;
            }
            #endregion

            konto.Auszuege.Add(auszugNeu);
            return buchungen.Count;
        }

        /// <summary>
        /// Builds the booking for one CSV row, or returns null after adding a warning. A row yields
        /// two bookings when a gross amount differs from the net amount.
        /// </summary>
        static KAMBuchung[] ParseBuchung(Wirtschaftsjahr wj, bool buchungsStattValutaDatum, bool deleteUmsaetzeBetrag0,
            Dictionary<decimal, KamCsvImportColumnTyp> columns, int line, string[] data, ref List<string> warnings)
        {
            KAMBuchung buchung = new KAMBuchung();
            buchung.AuszugSeite = 1;
            buchung.ZeilenNummer = line;

            decimal? betrag = null;
            decimal? betragBrutto = null;
            SortedDictionary<int, string> buchungsText = new SortedDictionary<int, string>();
            // Cells without a configured column type are skipped. A `continue` inside the switch
            // moves on to the next cell, so an unparsable cell leaves its field unset.
            for (int i = 0; i < data.Length; i++)
            {
                KamCsvImportColumnTyp typ;
                if (!columns.TryGetValue(i, out typ))
                    continue;

                switch (typ)
                {
                    case KamCsvImportColumnTyp.Buchungsdatum:
                        // Dates must be exactly dd.MM.yyyy or dd.MM.yy. The null format provider
                        // means the current culture.
                        if (!DateTime.TryParseExact(data[i], new string[] { "dd.MM.yyyy", "dd.MM.yy" }, null, DateTimeStyles.None, out DateTime d1))
                            continue;
                        buchung.Buchungsdatum = d1;
                        break;
                    case KamCsvImportColumnTyp.Valutadatum:
                        if (!DateTime.TryParseExact(data[i], new string[] { "dd.MM.yyyy", "dd.MM.yy" }, null, DateTimeStyles.None, out DateTime d2))
                            continue;
                        buchung.ValutaDatum = d2;
                        break;
                    case KamCsvImportColumnTyp.Betrag:
                        // An amount with a suffix carries its side as a letter: "12,50 H" becomes
                        // credit C and "12,50 S" becomes debit D. Anything other than exactly two
                        // parts with S or H skips the cell.
                        if (data[i].Contains(' '))
                        {
                            var items = data[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (items.Length != 2 || !decimal.TryParse(items[0], out decimal b1) ||
                               (!items[1].Equals("S", StringComparison.OrdinalIgnoreCase) && !items[1].Equals("H", StringComparison.OrdinalIgnoreCase)))
                                continue;

                            betrag = b1;

                            buchung.Betrag = Math.Abs(b1);
                            buchung.SollHabenKz = items[1].Equals("H", StringComparison.OrdinalIgnoreCase) ? "C" : "D";
                        }
                        else
                        {
                            if (!decimal.TryParse(data[i], out decimal b2))
                                continue;

                            betrag = b2;

                            buchung.Betrag = Math.Abs(b2);
                            buchung.SollHabenKz = GetSollHabenKz(b2);
                        }
                        break;
                    case KamCsvImportColumnTyp.BetragSoll:
                    case KamCsvImportColumnTyp.BetragHaben:
                    case KamCsvImportColumnTyp.BetragNetto:
                        if (!decimal.TryParse(data[i], out decimal b3))
                            continue;

                        betrag = b3;

                        buchung.Betrag = Math.Abs(b3);
                        // A Soll column is always a debit. Haben and Netto columns take their side
                        // from the sign, so a positive value is C.
                        buchung.SollHabenKz = typ == KamCsvImportColumnTyp.BetragSoll ? "D" : GetSollHabenKz(b3);
                        break;
                    case KamCsvImportColumnTyp.BetragBrutto:
                        if (!decimal.TryParse(data[i], out decimal b4))
                            continue;

                        // The gross amount is only kept here; it is applied in the fee split
                        // below.
                        betragBrutto = b4;
                        break;
                    case KamCsvImportColumnTyp.Waehrungsart:
                        buchung.WaehrungsArt = data[i];
                        break;
                    case KamCsvImportColumnTyp.Buchungstext:
                        if (string.IsNullOrEmpty(data[i]))
                            continue;
                        // Key 0 holds the booking text and is written first in the purpose field,
                        // because the dictionary is sorted.
                        buchungsText.Add(0, data[i]);
                        break;
                    case KamCsvImportColumnTyp.Verwendungszweck:
                    case KamCsvImportColumnTyp.Kundenreferenz:
                    case KamCsvImportColumnTyp.Mandatsreferenz:
                    case KamCsvImportColumnTyp.GlaeubigerID:
                        if (string.IsNullOrEmpty(data[i]))
                            continue;

                        using (var sr = new System.IO.StringReader(data[i]))
                        {
                            // Multi-line text fills the free keys 20 to 29 and then 60 to 63,
                            // because 29 + 31 jumps to 60. That gives fourteen slots, one per
                            // line. If 20 and 21 are taken, the first line goes to 22. Empty lines
                            // use up no slot, and lines beyond 63 are dropped.
                            for (int j = 20; j <= 63; j += j != 29 ? 1 : 31)
                            {
                                if (buchungsText.ContainsKey(j))
                                    continue;
                                var txt = sr.ReadLine();
                                if (txt is null)
                                    break;
                                if (txt != string.Empty)
                                    buchungsText.Add(j, txt);
                            }
                        }
                        break;
                    case KamCsvImportColumnTyp.BIC:
                        if (string.IsNullOrEmpty(data[i]))
                            continue;
                        // BIC, IBAN, payer and payee get the fixed keys 30 to 33, which sit
                        // between the two ranges used for the purpose lines.
                        buchungsText.Add(30, data[i]);
                        break;
                    case KamCsvImportColumnTyp.IBAN:
                        if (string.IsNullOrEmpty(data[i]))
                            continue;
                        buchungsText.Add(31, data[i]);
                        break;
                    case KamCsvImportColumnTyp.Zahlungspflichtiger:
                        if (string.IsNullOrEmpty(data[i]))
                            continue;
                        buchungsText.Add(32, data[i]);
                        break;
                    case KamCsvImportColumnTyp.Zahlungsempfaenger:
                        if (string.IsNullOrEmpty(data[i]))
                            continue;
                        buchungsText.Add(33, data[i]);
                        break;
                }
            }

            // DateTime.MinValue is the unset default, so a row without a parsable value date is
            // rejected.
            if (buchung.ValutaDatum == DateTime.MinValue)
            {
                warnings.Add($"Zeile {line} hat kein gültiges Valutadatum");
                return null;
            }

            if (!betrag.HasValue)
            {
                warnings.Add($"Zeile {line} hat keinen gültigen Betrag");
                return null;
            }

            // An empty currency is accepted as the home currency; only a non-EUR code rejects the
            // row.
            if (!string.IsNullOrEmpty(buchung.WaehrungsArt) && !string.Equals(buchung.WaehrungsArt, "EUR", StringComparison.OrdinalIgnoreCase))
            {
                warnings.Add($"Zeile {line} hat eine Fremdwährung");
                return null;
            }

            // When no booking date is given, it falls back to the value date.
            if (buchung.Buchungsdatum == DateTime.MinValue)
                buchung.Buchungsdatum = buchung.ValutaDatum;

            // Only the date selected by the flag is checked against the fiscal year's inclusive
            // bounds.
            if (buchungsStattValutaDatum)
            {
                if (buchung.Buchungsdatum < wj.Beginndatum || buchung.Buchungsdatum > wj.Endedatum)
                {
                    warnings.Add($"Zeile {line} Buchungsdatum nicht im Wirtschaftsjahr");
                    return null;
                }
            }

            if (!buchungsStattValutaDatum)
            {
                if (buchung.ValutaDatum < wj.Beginndatum || buchung.ValutaDatum > wj.Endedatum)
                {
                    warnings.Add($"Zeile {line} Valutadatum nicht im Wirtschaftsjahr");
                    return null;
                }
            }

            if (buchungsText.Count > 0)
            {
                // Each entry becomes "?" plus a two-digit key plus its text, for example
                // "?00Text?20Line one?30BIC".
                buchung.Verwendungszweck = string.Join(null,
                    buchungsText.Select(l => $"?{l.Key:D2}{l.Value}"));
            }

            // Zero-amount rows are still returned, only flagged as deleted.
            if (deleteUmsaetzeBetrag0 && betrag.Value == 0)
                buchung.Geloescht = true;

            // The gross amount becomes the main booking, and the difference becomes a fee booking.
            // For net -100 and gross -98, the main booking is 98 D and the fee booking is 2 D. The
            // main booking keeps the purpose text already built above.
            if (betragBrutto.HasValue && betragBrutto.Value != betrag.Value)
            {
                decimal betragD = betrag.Value - betragBrutto.Value;
                KAMBuchung buchungD = new KAMBuchung()
                {
                    AuszugSeite = buchung.AuszugSeite,
                    ZeilenNummer = buchung.ZeilenNummer,
                    Buchungsdatum = buchung.Buchungsdatum,
                    ValutaDatum = buchung.ValutaDatum,
                    Betrag = Math.Abs(betragD),
                    SollHabenKz = GetSollHabenKz(betragD),
                    WaehrungsArt = buchung.WaehrungsArt,
                };
                buchung.Betrag = Math.Abs(betragBrutto.Value);
                buchung.SollHabenKz = GetSollHabenKz(betragBrutto.Value);

                // The fee booking moves the original booking text into the first free purpose slot
                // and puts "Gebühr" at key 0.
                if (buchungsText.ContainsKey(0))
                {
                    for (int j = 20; j <= 63; j += j != 29 ? 1 : 31)
                    {
                        if (buchungsText.ContainsKey(j))
                            continue;
                        buchungsText.Add(j, buchungsText[0]);
                        break;
                    }
                    buchungsText[0] = "Gebühr";
                }
                else
                    buchungsText.Add(0, "Gebühr");
                buchungD.Verwendungszweck = string.Join(null,
                    buchungsText.Select(l => $"?{l.Key:D2}{l.Value}"));

                return new KAMBuchung[]{ buchung, buchungD };
            }

            return new KAMBuchung[]{ buchung };
        }

        /// <summary>
        /// Positive amounts are credits. Zero and negative amounts count as debits.
        /// </summary>
        static string GetSollHabenKz(decimal betrag)
        {
            return betrag > 0 ? "C" : "D";
        }
    }
}
