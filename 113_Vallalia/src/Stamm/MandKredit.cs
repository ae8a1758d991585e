/*
 * Holds one credit limit entry of an account, valid from a Stichtag: the limit amount, an
 * overdraft amount and three interest rates. Account and Stichtag are fixed at construction.
 * Amounts and rates can be changed only inside the assembly. GetKreditInfo in MandKreditlimit uses
 * this to fill any entry whose five values are all zero with those of the latest earlier entry
 * that has a non-zero value.
 */
using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Kredit
    /// </summary>
    [Serializable]
    public class MandKredit
    {
        private readonly ulong kontonummer;
        private readonly DateTime stichtag;
        private decimal betrag;
        private decimal zinsSatz;
        private decimal zinsSatzGuthaben;
        private decimal zinsSatzUeberziehung;
        private decimal betragUeberziehung;

        /// <summary>
        /// Internal, so entries come only from loading the Kreditlimit table or as all-zero
        /// placeholders for days without an own entry.
        /// </summary>
        internal MandKredit(
            ulong kontonummer, DateTime stichtag, decimal betrag,
            decimal zinsSatz, decimal zinsSatzGuthaben, decimal zinsSatzUeberziehung,
            decimal betragUeberziehung)
        {
            this.kontonummer = kontonummer;
            this.stichtag = stichtag;
            this.betrag = betrag;
            this.zinsSatz = zinsSatz;
            this.zinsSatzGuthaben = zinsSatzGuthaben;
            this.zinsSatzUeberziehung = zinsSatzUeberziehung;
            this.betragUeberziehung = betragUeberziehung;
        }

        [CLSCompliant(false)]
        public ulong Kontonummer => this.kontonummer;

        public DateTime Stichtag => this.stichtag;

        public decimal Betrag
        {
            get => this.betrag;
            internal set => this.betrag = value;
        }

        public decimal ZinsSatz
        {
            get => this.zinsSatz;
            internal set => this.zinsSatz = value;
        }

        public decimal ZinsSatzGuthaben
        {
            get => this.zinsSatzGuthaben;
            internal set => this.zinsSatzGuthaben = value;
        }

        public decimal ZinsSatzUeberziehung
        {
            get => this.zinsSatzUeberziehung;
            internal set => this.zinsSatzUeberziehung = value;
        }

        public decimal BetragUeberziehung
        {
            get => this.betragUeberziehung;
            internal set => this.betragUeberziehung = value;
        }
    }
}
