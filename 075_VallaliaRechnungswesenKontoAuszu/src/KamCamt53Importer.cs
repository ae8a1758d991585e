/*
 * Reads a CAMT.053 statement file and merges its statements and bookings into the given clearing
 * accounts, matched by IBAN. Each statement becomes a KAMKontoauszug with KAMBuchung entries.
 * Their purpose text is laid out as numbered ?NN fields, built by AddVerwendungszweckLines. A fee
 * found in a booking's details becomes a separate booking placed right after its main booking.
 * Statements outside the fiscal year, without an IBAN or matching account, or without usable
 * bookings are skipped with a message, and statements seen before are skipped or extended with
 * only their new bookings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.BusinessObjects;
using Vallalia.Common.Sepa.Camt53;
using DrariRia;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public static class KamCamt53Importer
    {
        /// <summary>
        /// Returns the number of bookings added to the accounts, fee bookings and bookings flagged
        /// as deleted included. Statement-level problems are inserted at the front of messages,
        /// while notes on single bookings are appended at the end, so skipped statements come first
        /// in the output.
        /// </summary>
        public static int ImportCamt53(string fileName, List<KamClearingKonto> kamClearingKontos, Wirtschaftsjahr wj,
            bool deleteUmsaetzeBetrag0,
            out List<string> messages)
        {
            if (kamClearingKontos == null) throw new ArgumentNullException(nameof(kamClearingKontos));
            if (wj == null) throw new ArgumentNullException(nameof(wj));

            var camt53Auszuege = Common.Sepa.Camt53.Camt53Importer.Import(fileName, out messages);
            var count = 0;
            foreach (var auszug in camt53Auszuege)
            {
                // A statement is skipped only when it lies wholly outside the fiscal year; one
                // that overlaps a year boundary is still imported.
                if (auszug.BeginnSaldo.Datum > wj.Endedatum || auszug.EndeSaldo.Datum < wj.Beginndatum)
                {
                    messages.Insert(0, $"Auszug {auszug.Nummer}/{auszug.Seitennummer} befindet sich nicht im Wirtschaftsjahr");
                    continue;
                }
                if (string.IsNullOrEmpty(auszug.Konto.IBAN))
                {
                    messages.Insert(0, $"Auszug {auszug.Nummer}/{auszug.Seitennummer} hat keine IBAN");
                    continue;
                }
                // The account is matched by exact, case-sensitive IBAN comparison, and the first
                // clearing account with that IBAN wins.
                var kamSachkonto =
                    kamClearingKontos.FirstOrDefault(k =>
                        k.KamSachkonto.Bankverbindung != null &&
                        !string.IsNullOrEmpty(k.KamSachkonto.Bankverbindung.IBAN) &&
                        k.KamSachkonto.Bankverbindung.IBAN == auszug.Konto.IBAN);
                if (kamSachkonto == null)
                {
                    messages.Insert(0, $"Auszug {auszug.Nummer}/{auszug.Seitennummer} mit IBAN {auszug.Konto.IBAN} nicht gefunden");
                    continue;
                }

                var kamAuszug = new KAMKontoauszug() { KontoauszugsNummer = $"{auszug.Nummer}/{auszug.Seitennummer}" };
                kamAuszug.AuftragsreferenzNr = auszug.Transaktionsreferenz;
                kamAuszug.BeginnSaldo = auszug.BeginnSaldo.Betrag.Betrag;
                kamAuszug.BeginnWaehrung = auszug.BeginnSaldo.Betrag.Waehrung;
                kamAuszug.BeginnSaldoSoll = auszug.BeginnSaldo.SollHaben == Camt53CreditDebitIndicator.Debit;
                kamAuszug.BeginnSaldoDatum = auszug.BeginnSaldo.Datum;
                kamAuszug.EndeSaldo = auszug.EndeSaldo.Betrag.Betrag;
                kamAuszug.EndeWaehrung = auszug.EndeSaldo.Betrag.Waehrung;
                kamAuszug.EndeSaldoSoll = auszug.EndeSaldo.SollHaben == Camt53CreditDebitIndicator.Debit;
                kamAuszug.EndeSaldoDatum = auszug.EndeSaldo.Datum;

                // Collects the main bookings, each followed directly by its fee booking if one was
                // found.
                var umsaetze = new List<KAMBuchung>(auszug.Umsaetze.Count);
                foreach (var camt53Umsatz in auszug.Umsaetze)
                {
                    var umsatz = new KAMBuchung() { AuszugSeite = auszug.Seitennummer, AuszugNummer = auszug.Nummer };
                    umsatz.Bankreferenz = camt53Umsatz.Bankreferenz;
                    umsatz.Kundenreferenz = camt53Umsatz.Referenz;
                    umsatz.Buchungsdatum = camt53Umsatz.Buchungsdatum;
                    umsatz.ValutaDatum = camt53Umsatz.Valutadatum;
                    umsatz.Betrag = camt53Umsatz.Betrag.Betrag;
                    umsatz.WaehrungsArt = camt53Umsatz.Betrag.Waehrung;
                    // Debit becomes "D" and everything else "C", the MT940 codes the statement
                    // bookings carry. The same mapping is used for the fee booking below.
                    umsatz.SollHabenKz = camt53Umsatz.SollHaben == Camt53CreditDebitIndicator.Debit ? "D" : "C";
                    // Purpose text fields keyed by field number, so joining them later yields
                    // ascending order; the short text takes field 0.
                    var lines = new SortedDictionary<int, string>();
                    if (!string.IsNullOrEmpty(camt53Umsatz.Kurztext)) lines.Add(0, camt53Umsatz.Kurztext);
                    KAMBuchung gebuchr = null;
                    foreach (var camt53UmsatzDetails in camt53Umsatz.Details)
                    {
                        // Only the first detail carrying a fee creates the fee booking. The
                        // continue keeps that detail's purpose text and transaction code out of
                        // the main booking. A later detail with a fee is handled like an ordinary
                        // detail.
                        if (camt53UmsatzDetails.BetragGebuehr != null && gebuchr == null)
                        {
                            gebuchr = new KAMBuchung() { AuszugSeite = umsatz.AuszugSeite, AuszugNummer = umsatz.AuszugNummer };
                            gebuchr.Bankreferenz = umsatz.Bankreferenz;
                            gebuchr.Kundenreferenz = umsatz.Kundenreferenz;
                            gebuchr.Buchungsdatum = umsatz.Buchungsdatum;
                            gebuchr.ValutaDatum = umsatz.ValutaDatum;
                            gebuchr.Betrag = camt53UmsatzDetails.BetragGebuehr.Betrag;
                            gebuchr.WaehrungsArt = camt53UmsatzDetails.BetragGebuehr.Waehrung;
                            // A fee without a debit/credit indicator counts as credit.
                            gebuchr.SollHabenKz = (camt53UmsatzDetails.BetragGebuehrSollHaben ??
                                                                      Camt53CreditDebitIndicator.Credit) ==
                                                                     Camt53CreditDebitIndicator.Debit
                                ? "D"
                                : "C";
                            var gebuchrLines = new SortedDictionary<int, string>();
                            AddVerwendungszweckLines(gebuchrLines, camt53UmsatzDetails);
                            // If the detail's purpose text landed in field 0, it is moved to the
                            // first free field of 20–29 and 60–63, and field 0 becomes the fee
                            // label. With no free field left, the text is dropped.
                            if (gebuchrLines.ContainsKey(0))
                            {
                                var lineNo = 20;
                                while (lineNo <= 63)
                                {
                                    if (!gebuchrLines.ContainsKey(lineNo))
                                    {
                                        gebuchrLines.Add(lineNo, gebuchrLines[0]);
                                        break;
                                    }
                                    // After 29 the search jumps by 31 to 60, so the order is 20,
                                    // 21, …, 29, 60, …, 63: fourteen fields in all.
                                    lineNo += lineNo == 29 ? 31 : 1;
                                }
                                gebuchrLines[0] = "Gebühr";
                            }
                            else
                            {
                                gebuchrLines.Add(0, "Gebühr");
                            }
                            // Each field is written as ? plus its two-digit number plus its text,
                            // e.g. {0: Gebühr, 20: ABC} gives ?00Gebühr?20ABC.
                            gebuchr.Verwendungszweck = string.Join(null, gebuchrLines.Select(l => $"?{l.Key:D2}{l.Value}"));

                            continue;
                        }
                        // The transaction code comes from the first detail that has one, and only
                        // while the booking has neither code nor key. E.g. NABC+123 gives code ABC
                        // and key 123. A first part that is not four characters starting with N,
                        // or a second part that is not three digits, leaves that value unset.
                        if (!string.IsNullOrEmpty(camt53UmsatzDetails.Geschaeftsvorfallcode) &&
                            string.IsNullOrEmpty(umsatz.Geschaeftsvorfallcode) &&
                            string.IsNullOrEmpty(umsatz.Buchungsschluessel))
                        {
                            var parts = camt53UmsatzDetails.Geschaeftsvorfallcode.Split('+');
                            if (parts.Length != 0 && parts[0].Length == 4 && parts[0].StartsWith("N"))
                            {
                                umsatz.Geschaeftsvorfallcode = parts[0].Substring(1);
                            }
                            if (parts.Length > 1 && parts[1].Length == 3 && int.TryParse(parts[1], out var _))
                            {
                                umsatz.Buchungsschluessel = parts[1];
                            }
                        }
                        AddVerwendungszweckLines(lines, camt53UmsatzDetails);
                    }
                    if (lines.Count > 0)
                    {
                        umsatz.Verwendungszweck = string.Join(null, lines.Select(l => $"?{l.Key:D2}{l.Value}"));
                    }
                    // A missing booking date (DateTime.MinValue) falls back to the value date.
                    if (umsatz.Buchungsdatum == DateTime.MinValue) umsatz.Buchungsdatum = umsatz.ValutaDatum;
                    // When the option is set, zero-amount bookings are still imported but flagged
                    // as deleted.
                    if (deleteUmsaetzeBetrag0 && umsatz.Betrag == decimal.Zero) umsatz.Geloescht = true;
                    // An empty currency is treated as euro. Any other currency skips the booking
                    // together with its fee booking and adds a note.
                    if (!string.IsNullOrEmpty(umsatz.WaehrungsArt) &&
                        !string.Equals(umsatz.WaehrungsArt, "EUR", StringComparison.OrdinalIgnoreCase))
                    {
                        messages.Add($"Umsatz {camt53Umsatz.Buchungsdatum:dd.MM.yy}/{camt53Umsatz.Betrag.Betrag:N2} hat eine Fremdwährung");
                        continue;
                    }
                    umsaetze.Add(umsatz);
                    if (gebuchr != null) umsaetze.Add(gebuchr);
                }
                if (umsaetze.Count == 0)
                {
                    messages.Insert(0, $"Auszug {auszug.Nummer}/{auszug.Seitennummer} hat keine Umsätze");
                    continue;
                }

                var kamClearingAuszug = new KamClearingAuszug(kamAuszug, umsaetze);
                // An exact match means the whole statement was imported before, and nothing is
                // added.
                var tmp1 = kamSachkonto.Auszuege.FirstOrDefault(a => a.Equals(kamClearingAuszug));
                if (tmp1 != null)
                {
                    messages.Add($"Auszug {auszug.Nummer}/{auszug.Seitennummer} bereits importiert");
                    continue;
                }
                // A statement equal apart from its closing balance, but with a different closing
                // date, is treated as a continuation. The stored closing balance moves forward
                // only when the new date is later. Each booking not already present (compared
                // without line number) is added and counted. A match with the same closing date
                // goes to the else branch and is stored as a separate statement.
                tmp1 = kamSachkonto.Auszuege.FirstOrDefault(a => a.EqualsWithoutEndeSaldo(kamClearingAuszug));
                if (tmp1 != null && tmp1.Auszug.EndeSaldoDatum != kamClearingAuszug.Auszug.EndeSaldoDatum)
                {
                    if (kamClearingAuszug.Auszug.EndeSaldoDatum > tmp1.Auszug.EndeSaldoDatum)
                    {
                        tmp1.Auszug.EndeSaldo = kamClearingAuszug.Auszug.EndeSaldo;
                        tmp1.Auszug.EndeSaldoDatum = kamClearingAuszug.Auszug.EndeSaldoDatum;
                        tmp1.Auszug.EndeSaldoSoll = kamClearingAuszug.Auszug.EndeSaldoSoll;
                        tmp1.Auszug.EndeWaehrung = kamClearingAuszug.Auszug.EndeWaehrung;
                    }
                    foreach (var kamClearingUmsatz in kamClearingAuszug.Umsaetze)
                    {
                        var tmp2 = tmp1.Umsaetze.FirstOrDefault(u => u.EqualsWithoutZeilenNummer(kamClearingUmsatz));
                        if (tmp2 != null)
                        {
                            messages.Add($"Umsatz {tmp2.BuchungsDatum:dd.MM.yy}/{tmp2.Betrag:N2} bereits importiert");
                            continue;
                        }
                        tmp1.AddUmsatz(kamClearingUmsatz);
                        count++;
                    }
                }
                else
                {
                    kamSachkonto.Auszuege.Add(kamClearingAuszug);
                    // A new statement counts all of its bookings.
                    count += umsaetze.Count;
                }
            }
            return count;
        }

        /// <summary>
        /// Writes one detail's purpose text, references and counterparty into the field dictionary
        /// shared by all details of a booking, so fields taken by earlier details are kept.
        /// </summary>
        private static void AddVerwendungszweckLines(
            SortedDictionary<int, string> lines,
            Camt53UmsatzDetails details)
        {
            var otherInfo = new List<string>(5);
            // The purpose text takes field 0 if it is still free; otherwise it queues with the
            // references for the numbered free-text fields.
            if (!string.IsNullOrEmpty(details.Verwendungszweck))
            {
                if (lines.ContainsKey(0)) otherInfo.Add(details.Verwendungszweck);
                else lines.Add(0, details.Verwendungszweck);
            }
            if (!string.IsNullOrEmpty(details.Bankreferenz)) otherInfo.Add(details.Bankreferenz);
            if (!string.IsNullOrEmpty(details.Kundenreferenz)) otherInfo.Add(details.Kundenreferenz);
            if (!string.IsNullOrEmpty(details.Mandatsreferenz)) otherInfo.Add(details.Mandatsreferenz);
            if (!string.IsNullOrEmpty(details.EndToEndReferenz)) otherInfo.Add(details.EndToEndReferenz);
            // Each queued text goes to the first free field of 20–29, then 60–63. Once all
            // fourteen are taken, the remaining texts are dropped.
            foreach (var others in otherInfo)
            {
                var lineNo = 20;
                while (lineNo <= 63)
                {
                    if (!lines.ContainsKey(lineNo))
                    {
                        lines.Add(lineNo, others);
                        break;
                    }
                    lineNo += lineNo == 29 ? 31 : 1;
                }
            }
            // The counterparty is written only while field 31 is free, so the first detail that
            // supplies one wins. The payer is preferred over the payee. IBAN goes to 31 with BIC
            // to 30, or without an IBAN the other id goes to 31 with its name to 30. The holder
            // goes to 32 and the alternative name of the same side to 33.
            if (!lines.ContainsKey(31))
            {
                var konto = details.Auftraggeber ?? details.Zahlungsempfaenger;
                if (konto != null)
                {
                    if (!string.IsNullOrEmpty(konto.IBAN))
                    {
                        lines.Add(31, konto.IBAN);
                        if (!string.IsNullOrEmpty(konto.BIC)) lines.Add(30, konto.BIC);
                    }
                    else
                    {
                        lines.Add(31, konto.OtherId);
                        if (!string.IsNullOrEmpty(konto.OtherName)) lines.Add(30, konto.OtherName);
                    }
                    if (!string.IsNullOrEmpty(konto.Kontoinhaber)) lines.Add(32, konto.Kontoinhaber);
                    var abwKonto = details.Auftraggeber != null
                        ? details.AuftraggeberAbweichend
                        : details.ZahlungsempfaengerAbweichend;
                    if (!string.IsNullOrEmpty(abwKonto)) lines.Add(33, abwKonto);
                }
            }
        }
    }
}
