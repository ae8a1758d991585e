/*
 * Holds one account's opening balance plus two debit/credit pairs; only code in this assembly can
 * create or set it, and the balance is worked out again on each read.
 */
using Vallalia.Anlag.Lib.Buchungen.Data;
using Vallalia.Anlag.Lib.Objects;
using Vallalia.BilanzLib.Objects;
using Vallalia.Framework;

namespace Vallalia.Beratung.Objects
{
    public sealed class BausteinKontowert
    {
        internal BausteinKontowert() { }

        public string KontoNr { get; internal set; }

        public decimal EB { get; internal set; }

        public decimal Soll { get; internal set; }

        public decimal Haben { get; internal set; }

        public decimal UmbSoll { get; internal set; }

        public decimal UmbHaben { get; internal set; }

        public decimal Saldo
        {
            // Example: EB 100, Soll 50, Haben 20, UmbSoll 5, UmbHaben 15 gives 100 + 30 - 10 =
            // 120.
            get { return (EB + (Soll - Haben) + (UmbSoll - UmbHaben)); }
        }
    }
}
