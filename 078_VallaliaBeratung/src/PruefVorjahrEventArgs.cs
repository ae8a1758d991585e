/*
 * Passes a list of positions to handlers and lets them set PruefVorjahr, which starts false.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
    [Serializable()]
    public class PruefVorjahrEventArgs : EventArgs
    {
        bool pruefVorjahr;
        readonly List<uint> positionen;

        internal PruefVorjahrEventArgs(IEnumerable<uint> positionen)
        {
            // Copies the given positions into a new list, so later changes to the source are not
            // seen; a null argument throws.
            this.positionen = new List<uint>(positionen);
        }

        public bool PruefVorjahr
        {
            get { return pruefVorjahr; }
            set { pruefVorjahr = value; }
        }

        public List<uint> Positionen
        {
            get { return positionen; }
        }
    }
}
