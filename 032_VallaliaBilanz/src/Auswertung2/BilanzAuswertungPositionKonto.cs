using Vallalia.Bilanz.Tools;
using static Vallalia.Rechnungswesen.GliederungCalculator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

namespace Vallalia.Bilanz.Auswertung2
{
    /// <summary>
    /// Repräsentiert ein Konto, welches in einer Bilanz- oder 
    /// GuV-Auswertung "hinter der Zeile" ausgewertet wird.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{Konto}")]
    internal class BilanzAuswertungPositionKonto : IEnumerable<CalcZeitraum>, IComparable<BilanzAuswertungPositionKonto>
    {
        private long kontoId;
        private long ordnungszahl;
        private string kontoNummer;
        private string kontoBezeichnung;

        /// <summary>
        /// Die Werte der Konten in den Zeiträumen.
        /// Der CalcZeitraum ist hier die Id des Wirtschaftsjahres.
        /// </summary>
        private Dictionary<CalcZeitraum, decimal> werte;

        private BilanzAuswertungPosition position;

        /// <summary>
        /// Initialisiert eine Instanz der BilanzAuswertungPositionKonto - Klasse.
        /// </summary>
        public BilanzAuswertungPositionKonto(BilanzAuswertungPosition position)
        {
            this.position = position;
            this.werte = new Dictionary<CalcZeitraum, decimal>();
        }
        /// <summary>
        /// Die Id des Kontos aus der Datenbank.
        /// </summary>
        public long KontoId
        {
            get { return kontoId; }
            set { kontoId = value; }
        }

        /// <summary>
        /// Die Ordnungszahl, mit der die Konten sortiert werden sollen.
        /// Aufsteigende Sortierung!
        /// </summary>
        public long Ordnungszahl
        {
            get { return ordnungszahl; }
            set { ordnungszahl = value; }
        }

        /// <summary>
        /// Die Kontonummer
        /// </summary>
        public string KontoNummer
        {
            get { return kontoNummer; }
            set { kontoNummer = value; }
        }

        /// <summary>
        /// Die Kontobezeichnung
        /// </summary>
        public string KontoBezeichnung
        {
            get { return kontoBezeichnung; }
            set { kontoBezeichnung = value; }
        }

        /// <summary>
        /// Gibt den Wert zurück, den das Konto in dem übergebenen Zeitraum hat.
        /// </summary>
        /// <param name="zr"></param>
        /// <returns></returns>
        public decimal this[CalcZeitraum zr]
        {
            get
            {
                // Reading a period the account has no value for throws rather than returning zero.
                // Setting a value adds or overwrites the entry.
                if (!this.werte.ContainsKey(zr))
                    throw new KeyNotFoundException(String.Format("Die übergebene Wirtschaftsjahr-Id '{0}' ist nicht vorhanden!", zr));
                return this.werte[zr];
            }
            set
            {
                if (this.werte.ContainsKey(zr))
                    this.werte[zr] = value;
                else
                    this.werte.Add(zr, value);
            }
        }

        public int GetMaxWertWidth()
        {
            int result = 0;
            using (var font = AuswertungPositionStyle.FromStyle(this.position.WertStyle, this.position.Auswertung.Offset))
            {
                foreach (CalcZeitraum zr in this.werte.Keys)
                {
                    Size s = InternalTextRenderer.MeasureText(werte[zr].ToString("N2"), font);
                    if (s.Width > result)
                        result = s.Width;
                }
            }
            return result;
        }

        #region IEnumerable<CalcZeitraum> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.werte.Keys.GetEnumerator();
        }

        public IEnumerator<CalcZeitraum> GetEnumerator()
        {
            return this.werte.Keys.GetEnumerator();
        }

        #endregion

        public int CompareTo(BilanzAuswertungPositionKonto other)
        {
            // Ordering by account number only happens when both Ordnungszahl values are 0. If only
            // one of them is 0, that one sorts before any positive Ordnungszahl.
            if (Ordnungszahl == 0 && other.Ordnungszahl == 0)
            {
                return string.Compare(this.KontoNummer, other.KontoNummer);
            }
            else
            {
                return Ordnungszahl.CompareTo(other.Ordnungszahl);
            }
        }
    }
}
