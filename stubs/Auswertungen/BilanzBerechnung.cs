// Stand-in for Vallalia.Interop.Auswertungen.BilanzBerechnung, the interop binding of the older native accounting
// program's balance sheet calculation (it reads that program's own data files below the Vallalia drive), which is not
// in the tree and not served anywhere. That engine is not rebuilt: this stand-in hands out column numbers and finds no
// legacy bookings, so every value is 0, every account list and numbering empty. Only the members the callers use.
using System;

namespace Vallalia.Interop.Auswertungen
{
    public sealed class BilanzBerechnung : IDisposable
    {
        private int spalten;
        private bool disposed;

        public BilanzBerechnung(string vallaliaLw, uint mandantNr, uint gliederung, DateTime stichtag)
            : this(vallaliaLw, mandantNr, gliederung, stichtag, 0)
        {
        }

        /// <summary>nurEbWerte: the columns hold opening balances only (no legacy bookings are found either way).</summary>
        public BilanzBerechnung(string vallaliaLw, uint mandantNr, uint gliederung, DateTime stichtag, int anzahlVorjahre, bool nurEbWerte)
            : this(vallaliaLw, mandantNr, gliederung, stichtag, anzahlVorjahre)
        {
        }

        public BilanzBerechnung(string vallaliaLw, uint mandantNr, uint gliederung, DateTime stichtag, int anzahlVorjahre)
        {
            if (string.IsNullOrEmpty(vallaliaLw)) throw new ArgumentNullException("vallaliaLw");
        }

        /// <summary>Balance sheet column at the given day; returns its column number.</summary>
        public int AddSpalte(DateTime stichtag) { return NextSpalte(); }

        /// <summary>Balance sheet column of the opening balances only.</summary>
        public int AddSpalteNurEB(DateTime stichtag, bool nurEB) { return NextSpalte(); }

        /// <summary>Tax balance sheet column at the given day.</summary>
        public int AddSteuerbilanzSpalte(DateTime stichtag) { return NextSpalte(); }

        /// <summary>Tax balance sheet column of the opening balances only.</summary>
        public int AddSteuerBilanzSpalteNurEB(DateTime stichtag, bool nurEB) { return NextSpalte(); }

        /// <summary>Column of the bookings between the two days.</summary>
        public int AddFibuSpalte(DateTime beginn, DateTime ende) { return NextSpalte(); }

        public string GetNummerierung(int spalte, int position) { CheckSpalte(spalte); return string.Empty; }

        public decimal GetWert(int spalte, int position) { CheckSpalte(spalte); return 0m; }

        /// <summary>The accounts of the position, comma separated.</summary>
        public string GetKontenFuerPosition(int spalte, int position) { CheckSpalte(spalte); return string.Empty; }

        /// <summary>The positions with bookings in any of the columns; none, as no legacy bookings are found.</summary>
        public void GetBewegteZeilen(int[] spalten, ref int[] bewegteZeilen)
        {
            foreach (int spalte in spalten) CheckSpalte(spalte);
            bewegteZeilen = new int[0];
        }

        public decimal GetWertForKonto(int spalte, int position, decimal konto) { CheckSpalte(spalte); return 0m; }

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
