/*
 * Holds one table cell's current and previous-year values as strings in a serializable struct.
 */
using System;

namespace Vallalia.Beratung.Tabellarisch
{
    [Serializable()]
    public struct Zellenwert
    {
        /// <summary>
        /// Sets the previous-year value to an empty string, whereas default(Zellenwert) leaves both
        /// values null.
        /// </summary>
        public Zellenwert(string wert)
        {
            this.wert = wert;
            this.vorjahreswert = String.Empty;
        }

        private string wert;
        public string Wert
        {
            get { return wert; }
            set { wert = value; }
        }

        private string vorjahreswert;
        public string Vorjahreswert
        {
            get { return vorjahreswert; }
            set { vorjahreswert = value; }
        }
    }
}
