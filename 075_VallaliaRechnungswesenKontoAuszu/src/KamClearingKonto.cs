/*
 * Builds a clearing view of a ledger account's bank statements and their postings. Each statement
 * is wrapped and sorted by begin-balance date, statement number, page and id. Each statement's end
 * balance is then checked against the next statement's begin balance. From this sorted list it
 * takes a begin balance and an end balance, optionally limited by a cutoff date. Equality and
 * hashing rest only on bank code and account number.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    [DebuggerDisplay("{Bankleitzahl}/{Kontonummer}")]
    public sealed class KamClearingKonto : IEquatable<KamClearingKonto>
    {
        private readonly int _hashcode;

        /// <summary>
        /// Passes DateTime.MinValue, which the main constructor takes to mean "no cutoff date".
        /// </summary>
        public KamClearingKonto(KAMSachkonto kamSachkonto, string sachkontoNummer, Dictionary<KAMKontoauszug, IList<KAMBuchung>> kamKontoauszugs) : this(kamSachkonto, sachkontoNummer, kamKontoauszugs, DateTime.MinValue)
        {

        }

        public KamClearingKonto(KAMSachkonto kamSachkonto, string sachkontoNummer, Dictionary<KAMKontoauszug, IList<KAMBuchung>> kamKontoauszugs, DateTime endSaldoStichtag)
        {
            KamSachkonto = kamSachkonto;
            SachkontoNummer = sachkontoNummer;
            // Without a bank connection, both the account number and the bank code become 0.
            Kontonummer = KamSachkonto.Bankverbindung?.Kontonummer.ToLong() ?? 0L;
            Bankleitzahl = KamSachkonto.Bankverbindung?.BankBLZ.ToLong() ?? 0L;
            Auszuege = kamKontoauszugs.Select(kv => new KamClearingAuszug(kv.Key, kv.Value))
                                      .OrderBy(x => x.Auszug.BeginnSaldoDatum)
                                      .ThenBy(x => x.KontoauszugsNummer)
                                      .ThenBy(x => x.KontoauszugsSeite)
                                      .ThenBy(a => a.Auszug.Id)
                                      .ToList();

            // A gap in the balances is only traced as an error; construction still finishes with
            // the same list.
            if (!CorrectOrder(Auszuege))
            {
                Trace.TraceError("Die Kontenauszüge für " + sachkontoNummer + " " + kamSachkonto.Sachkonto.BezeichnungFibu + " scheinen in keiner sinnvollen Reihenfolge zu sein oder es fehlen Auszüge: Die Salden sind nicht zusammenhängend");
            }

            // Comes from the statement with the earliest begin-balance date, or is null when there
            // are no statements.
            BeginSaldo = Auszuege.OrderBy(a => a.Auszug.BeginnSaldoDatum).FirstOrDefault()?.GetBeginSaldo();

            KamClearingAuszug endSaldoAusz;
            if (endSaldoStichtag != DateTime.MinValue)
            {
                // Only statements ending on or before the cutoff count; the latest end date wins,
                // then the highest number and page. With a cutoff of 31 March, statements ending
                // 28 February and 31 March give the 31 March one, and one ending 1 April is
                // ignored.
                endSaldoAusz = Auszuege.Where(a => a.Auszug.EndeSaldoDatum <= endSaldoStichtag).OrderByDescending(a => a.Auszug.EndeSaldoDatum).ThenByDescending(a => a.KontoauszugsNummer).ThenByDescending(a => a.KontoauszugsSeite).FirstOrDefault();
            }
            else
            {
                endSaldoAusz = Auszuege.OrderByDescending(a => a.Auszug.EndeSaldoDatum).ThenByDescending(a => a.KontoauszugsNummer).ThenByDescending(a => a.KontoauszugsSeite).FirstOrDefault();
            }

            // The end balance is taken only from an MT940 statement; if the chosen one is not
            // MT940, EndSaldo stays null even when an earlier statement is.
            if (endSaldoAusz != null && !endSaldoAusz.Auszug.IsMT940Auszug)
            {
                endSaldoAusz = null;
            }

            EndSaldo = endSaldoAusz?.GetEndeSaldo();

            // A separator keeps different pairs apart, for example 12 and 345 against 123 and 45.
            _hashcode = $"{Bankleitzahl}/{Kontonummer}".GetHashCode();
        }

        /// <summary>
        /// Walks neighbours in list order; amount and debit flag must both match. Null or fewer
        /// than two statements count as ordered.
        /// </summary>
        private static bool CorrectOrder(List<KamClearingAuszug> auszuege)
        {
            if (auszuege == null)
            {
                return true;
            }

            if (auszuege.Count < 2)
            {
                return true;
            }

            for (int i = 1; i < auszuege.Count; i++)
            {
                if (auszuege[i - 1].GetEndeSaldo().Betrag != auszuege[i].GetBeginSaldo().Betrag ||
                    auszuege[i - 1].GetEndeSaldo().IsSoll != auszuege[i].GetBeginSaldo().IsSoll)
                {
                    return false;
                }
            }

            return true;
        }

        public string SachkontoNummer { get; }

        public KAMSachkonto KamSachkonto { get; }

        public long Kontonummer { get; }

        public long Bankleitzahl { get; }

        public KamClearingSaldo BeginSaldo { get; set; }

        public KamClearingSaldo EndSaldo { get; set; }

        public List<KamClearingAuszug> Auszuege { get; set; }

        public decimal SachkontoSaldo { get; set; }

        /// <summary>
        /// Stays consistent with Equals because both use the same two numbers.
        /// </summary>
        public override int GetHashCode()
        {
            return _hashcode;
        }

        public bool Equals(KamClearingKonto other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares bank code and account number.
            return Bankleitzahl == other.Bankleitzahl && Kontonummer == other.Kontonummer;
        }

        /// <summary>
        /// Pads the account number to ten digits, so 12345 prints as 0000012345; the bank code is
        /// not padded.
        /// </summary>
        public override string ToString()
        {
            return $"{Bankleitzahl}/{Kontonummer:D10}";
        }
    }
}
