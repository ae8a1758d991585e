using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Basisklasse der Gebührentabellen nach der StBVV (Fassung vom 01.03.2004).
    /// Geschrieben nach den abgeleiteten Tabellen und
    /// <see cref="SteuerBeraterVerguetungsVerordnung"/>.
    /// </summary>
    [Serializable]
    public abstract class StBVVTabelle
    {
        private readonly string kennzeichen;
        private readonly string name;

        /// <summary>
        /// Initialisiert eine Tabelle mit Kennzeichen (A, B, C, Da, Db, E) und Namen.
        /// </summary>
        protected StBVVTabelle(string kennzeichen, string name)
        {
            this.kennzeichen = kennzeichen;
            this.name = name;
        }

        /// <summary>Kennzeichen der Tabelle.</summary>
        public string Kennzeichen
        {
            get { return this.kennzeichen; }
        }

        /// <summary>Name der Tabelle.</summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gibt die volle Gebühr (10/10) zum Gegenstandswert zurück.
        /// </summary>
        public abstract decimal GetFullGebuehr(decimal gegenstandswert);

        /// <summary>
        /// Gibt die Gebühr zum Gegenstandswert und Gebührensatz zurück, kaufmännisch auf Cent gerundet.
        /// Ein leerer Satz ergibt keine Gebühr.
        /// </summary>
        [CLSCompliant(false)]
        public decimal GetGebuehr(decimal gegenstandswert, Zehntel satz)
        {
            decimal voll = this.GetFullGebuehr(gegenstandswert);
            if (satz.IsEmpty)
                return decimal.Zero;
            return Math.Round(voll * satz, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Gibt den Index des kleinsten Grenzwerts zurück, der nicht unter dem Wert liegt
        /// (Aufrundung auf die nächste Tabellengrenze), oder -1, wenn der Wert über dem letzten liegt.
        /// </summary>
        protected internal static int FindGrenzIndex(int[] grenzwerte, int wert)
        {
            int i = Array.BinarySearch(grenzwerte, wert);
            if (i < 0)
                i = ~i;
            return i < grenzwerte.Length ? i : -1;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.kennzeichen + " - " + this.name;
        }
    }
}
