// Stand-in for Vallalia.Interop.Auswertungen.BWABerechnung, the interop binding of the older native accounting
// program's BWA (business evaluation) calculation, which is not in the tree and not served anywhere. That engine is
// not rebuilt: this stand-in hands out column numbers and finds no legacy bookings, so every value is 0 and every
// account list empty. Only the members the callers use.
using System;

namespace Vallalia.Interop.Auswertungen
{
    public sealed class BWABerechnung : IDisposable
    {
        private int spalten;
        private bool disposed;

        public BWABerechnung(string vallaliaLw, uint mandantNr, uint auswertung, DateTime beginn, DateTime ende)
            : this(vallaliaLw, mandantNr, auswertung, beginn, ende, false)
        {
        }

        public BWABerechnung(string vallaliaLw, uint mandantNr, uint auswertung, DateTime beginn, DateTime ende, bool nurBilanz)
        {
            if (string.IsNullOrEmpty(vallaliaLw)) throw new ArgumentNullException("vallaliaLw");
        }

        /// <summary>Column of the bookings between the two days, limited by a cost centre definition (empty: all).</summary>
        public int AddSpalte(DateTime beginn, DateTime ende, string kostenstellen) { return NextSpalte(); }

        /// <summary>Column of the balances between the two days.</summary>
        public int AddSpalteBilanz(DateTime beginn, DateTime ende) { return NextSpalte(); }

        public decimal GetWert(int spalte, int position) { CheckSpalte(spalte); return 0m; }

        public decimal GetWertForKonto(int spalte, ulong konto, int position) { CheckSpalte(spalte); return 0m; }

        /// <summary>The accounts of the position, comma separated.</summary>
        public string GetKontenFuerPosition(int spalte, int position) { CheckSpalte(spalte); return string.Empty; }

        private int NextSpalte()
        {
            if (disposed) throw new ObjectDisposedException(GetType().Name);
            return ++spalten;
        }

        private void CheckSpalte(int spalte)
        {
            if (disposed) throw new ObjectDisposedException(GetType().Name);
            if (spalte < 1 || spalte > spalten) throw new ArgumentOutOfRangeException("spalte");
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
