/*
 * Wraps a KAMKontoauszug with its list of transactions and derives statement number and page from
 * its KontoauszugsNummer text. One constructor starts a new statement from an opening balance, the
 * other wraps an existing statement and converts its bookings; SetEndeSaldo and AddUmsatz fill in
 * the rest. Balances are read back as KamClearingSaldo values, which the equality methods compare
 * along with the number text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Vallalia.BankverbindungInt;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public sealed class KamClearingAuszug : IEquatable<KamClearingAuszug>
    {
        public KamClearingAuszug(KamClearingSaldo saldo)
        {
            Auszug = new KAMKontoauszug();
            // A null saldo leaves the opening balance fields at their defaults.
            if (saldo != null)
            {
                Auszug.BeginnSaldoDatum = saldo.Datum;
                Auszug.BeginnSaldo = saldo.Betrag;
                Auszug.BeginnSaldoSoll = saldo.IsSoll;
                Auszug.BeginnWaehrung = saldo.Waehrung;
            }
            Umsaetze = new List<KamClearingUmsatz>();
            if (string.IsNullOrEmpty(Auszug.KontoauszugsNummer))
            {
                return;
            }
            // Text "12/3" gives number 12 and page 3, "12" gives page 1, and empty text leaves
            // both at 0; int.Parse throws on non-numeric parts.
            var split = Auszug.KontoauszugsNummer.Split('/');
            KontoauszugsNummer = int.Parse(split[0]);
            KontoauszugsSeite = split.Length > 1 ? int.Parse(split[1]) : 1;
        }

        [PublicAPI]
        public KamClearingAuszug(KAMKontoauszug auszug, IList<KAMBuchung> buchungen)
        {
            // The passed statement object itself is kept, so SetEndeSaldo writes into the caller's
            // object.
            Auszug = auszug;
            // If buchungen is null, Umsaetze starts as an empty list.
            Umsaetze = buchungen?.Select(b => new KamClearingUmsatz(b)).ToList() ?? new List<KamClearingUmsatz>();
            if (string.IsNullOrEmpty(Auszug.KontoauszugsNummer))
            {
                return;
            }
            var split = Auszug.KontoauszugsNummer.Split('/');
            KontoauszugsNummer = int.Parse(split[0]);
            KontoauszugsSeite = split.Length > 1 ? int.Parse(split[1]) : 1;
        }

        public KAMKontoauszug Auszug { get; }

        public void SetEndeSaldo(KamClearingSaldo saldo)
        {
            // A null saldo throws NullReferenceException here.
            Auszug.EndeSaldo = saldo.Betrag;
            Auszug.EndeSaldoDatum = saldo.Datum;
            Auszug.EndeSaldoSoll = saldo.IsSoll;
            Auszug.EndeWaehrung = saldo.Waehrung;
        }

        public IList<KamClearingUmsatz> Umsaetze { get; }

        internal void AddUmsatz(KamClearingUmsatz umsatz)
        {
            if (umsatz == null)
            {
                throw new ArgumentNullException(nameof(umsatz));
            }
            Umsaetze.Add(umsatz);
        }

        public long KontoauszugsNummer { get; }

        public long KontoauszugsSeite { get; }

        public bool Equals(KamClearingAuszug other)
        {
            if (other == null)
            {
                return false;
            }
            // Compares the raw number text, not the parsed number and page, plus both balances.
            return Equals(Auszug.KontoauszugsNummer, other.Auszug.KontoauszugsNummer)
                   && GetBeginSaldo().Equals(other.GetBeginSaldo()) && GetEndeSaldo().Equals(other.GetEndeSaldo());
        }

        public bool EqualsWithoutEndeSaldo(KamClearingAuszug other)
        {
            if (other == null)
            {
                return false;
            }

            return Equals(Auszug.KontoauszugsNummer, other.Auszug.KontoauszugsNummer)
                   && GetBeginSaldo().Equals(other.GetBeginSaldo());
        }

        /// <summary>
        /// An Id of 0 counts as changed even when the Changed flag is false.
        /// </summary>
        public bool IsChanged => Auszug.Id == 0 || Auszug.Changed;

        /// <summary>
        /// Only currency and date decide this; the amount is not checked.
        /// </summary>
        public bool HasEndeSaldo => !string.IsNullOrEmpty(Auszug.EndeWaehrung)
                                    && Auszug.EndeSaldoDatum != DateTime.MinValue;

        public KamClearingSaldo GetBeginSaldo()
        {
            return new KamClearingSaldo(Auszug.BeginnSaldoDatum, Auszug.BeginnWaehrung, Auszug.BeginnSaldoSoll,
                                        Auszug.BeginnSaldo);
        }

        public KamClearingSaldo GetEndeSaldo()
        {
            return new KamClearingSaldo(Auszug.EndeSaldoDatum, Auszug.EndeWaehrung, Auszug.EndeSaldoSoll,
                                        Auszug.EndeSaldo);
        }

        [PublicAPI]
        public string DebuggerDisplay => $"Nr:{Auszug.KontoauszugsNummer} "
                                          + $"U:{Umsaetze?.Count} ({Auszug.BeginnSaldoDatum:dd.MM.yy}/"
                                          + $"{Auszug.BeginnSaldo:N2} {(Auszug.BeginnSaldoSoll ? "S" : "H")} - "
                                          + $"{Auszug.EndeSaldoDatum:dd.MM.yy}/{Auszug.EndeSaldo:N2} "
                                          + $"{(Auszug.EndeSaldoSoll ? "S" : "H")})";
    }
}
