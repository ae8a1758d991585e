/*
 * Holds one state of a country, with its number, short code, name and a list of church tax entries
 * that other code fills after construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace DrariRia.Update.Laender
{
    [Serializable]
    [DebuggerDisplay("{Kuerzel} - {Name}")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct LandFileDataBl
    {
        readonly short nummer;
        readonly string kuerzel;
        readonly string name;
        readonly List<LandFileDataKs> kirchensteuer;

        public short Nummer => nummer;
        public string Kuerzel => kuerzel;
        public string Name => name;
        public List<LandFileDataKs> Kirchensteuer => kirchensteuer;

        /// <summary>
        /// Starts with an empty church tax list; a default value of the struct has a null list
        /// instead.
        /// </summary>
        internal LandFileDataBl(short nummer, string kuerzel, string name)
        {
            this.nummer = nummer;
            this.kuerzel = kuerzel;
            this.name = name;
            kirchensteuer = new List<LandFileDataKs>();
        }
    }
}
