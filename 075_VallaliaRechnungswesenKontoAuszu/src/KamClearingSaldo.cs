/*
 * Holds an immutable balance with date, currency, debit flag and a signed amount. Equality
 * compares all four, with currency compared ignoring case.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    [DebuggerDisplay("{Datum}: {Betrag} {Waehrung}")]
    public sealed class KamClearingSaldo : IEquatable<KamClearingSaldo>
    {
        internal KamClearingSaldo(DateTime datum, string waehrung, bool soll, decimal betrag)
        {
            Datum = datum;
            IsSoll = soll;
            // A debit keeps its sign and a credit is negated: a credit of 100 is stored as -100, a
            // debit of 100 as 100.
            Betrag = soll ? betrag : -betrag;
            // Upper-cased with the invariant culture; null stays null.
            Waehrung = waehrung?.ToUpper(CultureInfo.InvariantCulture);
        }

        public decimal Betrag { get; }

        public DateTime Datum { get; }

        public string Waehrung { get; }

        public bool IsSoll { get; }

        public bool Equals(KamClearingSaldo other)
        {
            if (other == null)
            {
                return false;
            }

            if (!object.Equals(IsSoll, other.IsSoll))
            {
                return false;
            }

            if (!Datum.Equals(other.Datum))
            {
                return false;
            }

            if (!Betrag.Equals(other.Betrag))
            {
                return false;
            }

            // Null and empty currencies compare equal, and case is ignored.
            return (Waehrung ?? string.Empty).Equals(other.Waehrung ?? string.Empty, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
