/*
 * Stores a mutable amount for one account on one Datum1. GetKreditInfo first adds each day's
 * booked amounts into Betrag. After sorting by Datum1 ascending, it replaces each Betrag with the
 * running total, so the same field holds both meanings in turn.
 */
using System;
using Vallalia.Data;

namespace Vallalia.Stamm
{
    class MandKreditSaldo
    {
        private ulong kontonummer;
        private DateTime datum1;
        private decimal betrag;

        public MandKreditSaldo(ulong kontonummer, DateTime datum1, decimal betrag)
        {
            this.kontonummer = kontonummer;
            this.datum1 = datum1;
            this.betrag = betrag;
        }

        public ulong Kontonummer
        {
            get { return this.kontonummer; }
            set { this.kontonummer = value; }
        }

        public DateTime Datum1
        {
            get { return this.datum1; }
            set { this.datum1 = value; }
        }

        public decimal Betrag
        {
            get { return this.betrag; }
            set { this.betrag = value; }
        }
    }
}
