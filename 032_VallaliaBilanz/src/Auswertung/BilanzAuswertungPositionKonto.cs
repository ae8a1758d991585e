/*
 * Holds one account booked under an evaluation position, with its number, ordering value, name and
 * amounts per period. The indexer reads and writes the amounts; enumerating the object yields the
 * period numbers it has values for. Value widths are measured with the owning position's value
 * style and the evaluation's size offset, so the position and its auswertung must be set before
 * measuring. CompareTo orders accounts for display.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Diagnostics;
using Vallalia.Bilanz.Tools;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Ein Konto in einer Bilanz- oder GuV-Auswertungsposition
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{Konto}")]
    public class BilanzAuswertungPositionKonto : IEnumerable<uint>, IEnumerable, IComparable<BilanzAuswertungPositionKonto>
    {
        private UInt64 konto;
        private Int64 ordnungszahl;
        private string bezeichnung;
        /// <summary>
        /// Amounts keyed by period number, filled through the indexer.
        /// </summary>
        private Dictionary<uint, decimal> werte;
        private BilanzAuswertungPosition position;

        public BilanzAuswertungPositionKonto(BilanzAuswertungPosition position)
        {
            this.position = position;
            this.werte = new Dictionary<uint, decimal>();
        }

        public UInt64 Konto
        {
            get { return this.konto; }
            set { this.konto = value; }
        }

        public Int64 Ordnungszahl
        {
            get { return this.ordnungszahl; }
            set { this.ordnungszahl = value; }
        }

        public string Bezeichnung
        {
            get { return this.bezeichnung; }
            set { this.bezeichnung = value; }
        }

        public decimal this[uint zeitraum]
        {
            get
            {
                // Reading a missing period throws with the period in the message instead of
                // returning 0; writing adds or overwrites.
                if (!this.werte.ContainsKey(zeitraum))
                    throw new KeyNotFoundException(string.Format("Der übergebene Zeitraum '{0}' ist nicht vorhanden!", zeitraum));

                return this.werte[zeitraum];
            }
            set
            {
                if (this.werte.ContainsKey(zeitraum))
                {
                    this.werte[zeitraum] = value;
                }
                else
                {
                    this.werte.Add(zeitraum, value);
                }
            }
        }

        public int GetMaxWertWidth()
        {
            int ret = 0;

            // Measures with the owning position's WertStyle, so a position without a value style
            // makes this call throw.
            using (Font font = AuswertungPositionStyle.FromStyle(this.position.WertStyle, this.position.Auswertung.Offset))
            {
                foreach (var zeitraum in this.werte.Keys)
                {
                    Size size = InternalTextRenderer.MeasureText(this.werte[zeitraum].ToString("N2"), font);

                    if (size.Width > ret)
                    {
                        ret = size.Width;
                    }
                }
            }

            return ret;
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.werte.Keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable<uint> Members

        public IEnumerator<uint> GetEnumerator()
        {
            // Yields period keys, not amounts; use the indexer to get each value.
            return this.werte.Keys.GetEnumerator();
        }

        #endregion

        #region IComparable<BilanzAuswertungPositionKonto> Members

        public int CompareTo(BilanzAuswertungPositionKonto other)
        {
            // Both ordering values 0: ordered by account number, e.g. 800 before 1200. Otherwise
            // ordered by Ordnungszahl alone, so 0 sorts before 5 and account numbers are ignored.
            // A null other throws.
            return this.Ordnungszahl == 0 && other.Ordnungszahl == 0 ? this.Konto.CompareTo(other.Konto) : this.Ordnungszahl.CompareTo(other.Ordnungszahl);
        }

        #endregion
    }
}
