using System;
using System.Collections.Generic;

using Vallalia.Stamm.Gliederungen;
using Vallalia.Interop.Auswertungen;

namespace Vallalia.Fibu.Berechnung
{
    /// <summary>
    /// Schnittstelle zur BWA-Berechnung eines Mandanten für eine BWA-Gliederung.
    /// Die Schnittstelle wird durch den <see cref="BwaInterfaceManager"/> erstellt.
    /// </summary>
    public sealed class BwaInterface : IDisposable
    {
        /// <summary>
        /// The calculation is not opened here; the first AddSpalte opens it.
        /// </summary>
        internal BwaInterface(string vallaliaLw, uint mandantNr, AuswertungBWA bwaAuswertung)
        {
            this.vallaliaLw = vallaliaLw;
            this.mandantNr = mandantNr;
            this.bwaAuswertung = bwaAuswertung;

            spalten = new Dictionary<BwaColumns, Dictionary<BwaDate, int>>();
            foreach (BwaColumns column in Enum.GetValues(typeof(BwaColumns)))
                spalten.Add(column, new Dictionary<BwaDate, int>());
        }

        /// <summary>Die Mandantennummer der Schnittstelle.</summary>
        public uint MandantNr { get { return mandantNr; } }

        /// <summary>Die BWA-Auswertung der Schnittstelle.</summary>
        public AuswertungBWA BwaAuswertung { get { return bwaAuswertung; } }

        /// <summary>Fügt eine Spalte mit den FiBu-Werten des Zeitraums hinzu.</summary>
        /// <returns>Spaltennummer.</returns>
        public int AddSpalte(DateTime beginn, DateTime ende) { return AddSpalte(beginn, ende, BwaColumns.Fibu, null); }

        /// <summary>Fügt eine Spalte mit den Bilanzwerten des Zeitraums hinzu.</summary>
        /// <returns>Spaltennummer.</returns>
        public int AddSpalteBilanz(DateTime beginn, DateTime ende) { return AddSpalte(beginn, ende, BwaColumns.Bilanz, null); }

        /// <summary>Fügt eine Spalte mit den FiBu-Werten des Zeitraums für die angegebenen Kostenstellen/-träger hinzu.</summary>
        /// <returns>Spaltennummer.</returns>
        public int AddSpalteKostenstellen(DateTime beginn, DateTime ende, string solmerexKtrDefinition) { return AddSpalte(beginn, ende, BwaColumns.Kostenstellen, solmerexKtrDefinition); }

        /// <summary>
        /// Columns are keyed by type and month range (BwaDate), so a repeated request reuses its column.
        /// </summary>
        private int AddSpalte(DateTime beginn, DateTime ende, BwaColumns column, string solmerexKtrDefinition)
        {
            if (isDisposed) throw new ObjectDisposedException(GetType().Name);

            BwaDate bwaDate = new BwaDate(beginn, ende, solmerexKtrDefinition);
            int spalte;
            if (spalten[column].TryGetValue(bwaDate, out spalte))
                return spalte;

            if (bwaBerechnung == null)
                bwaBerechnung = new BWABerechnung(vallaliaLw, mandantNr, bwaAuswertung.Nummer, beginn, ende);

            if (column == BwaColumns.Bilanz)
                spalte = bwaBerechnung.AddSpalteBilanz(bwaDate.GetVonDate(true), bwaDate.GetBisDate());
            else
                spalte = bwaBerechnung.AddSpalte(bwaDate.GetVonDate(true), bwaDate.GetBisDate(), bwaDate.SolmerexKtrDefinition);

            spalten[column].Add(bwaDate, spalte);
            return spalte;
        }

        /// <summary>Der Wert der Position in der Spalte.</summary>
        public decimal GetWert(int spalte, int id)
        {
            if (bwaBerechnung == null)
                return decimal.Zero;
            return bwaBerechnung.GetWert(spalte, id);
        }

        /// <summary>Der Wert des Kontos in der Position und Spalte.</summary>
        public decimal GetWertForKonto(int spalte, ulong kontonummer, int id)
        {
            if (bwaBerechnung == null)
                return decimal.Zero;
            return bwaBerechnung.GetWertForKonto(spalte, kontonummer, id);
        }

        /// <summary>Die Konten der Position in der Spalte, durch Komma getrennt.</summary>
        public string GetKontenFuerPosition(int spalte, int id)
        {
            if (bwaBerechnung == null)
                return string.Empty;
            return bwaBerechnung.GetKontenFuerPosition(spalte, id);
        }

        /// <summary>Gibt alle verwendeten Ressourcen frei.</summary>
        public void Dispose()
        {
            if (bwaBerechnung != null)
            {
                bwaBerechnung.Dispose();
                bwaBerechnung = null;
            }
            foreach (Dictionary<BwaDate, int> column in spalten.Values)
                column.Clear();
            isDisposed = true;
        }

        private readonly string vallaliaLw;
        private readonly uint mandantNr;
        private readonly AuswertungBWA bwaAuswertung;
        private readonly Dictionary<BwaColumns, Dictionary<BwaDate, int>> spalten;
        private BWABerechnung bwaBerechnung;
        private bool isDisposed;
    }
}
