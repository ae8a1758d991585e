/*
 * Loads the tax office entries of one client from the Org database once, in the constructor, and
 * stores them by tax kind. There is no reload. When the database returns several entries of the
 * same kind, only the first is kept. The indexer returns null for a kind that has none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt die deklarierten Steuerarten für das Finanzamt an
    /// </summary>
    [Serializable]
    public class MandantenFinanzaemter : IEnumerable<MandantenFinanzamt>
    {
        private readonly Dictionary<MandantFinanzamtSteuerArt, MandantenFinanzamt> dict;
        private readonly Mandant mand;

        /// <summary>
        /// Marked obsolete with error set to true, so any code that calls this constructor fails to
        /// compile.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public MandantenFinanzaemter(Mandant Mand) : this(Config.Winmenue.ZentralesLaufwerk, Mand)
        {
        }
        public MandantenFinanzaemter(string laufwerk, Mandant Mand)
        {
            if (Mand == null)
            {
                // A null client raises ArgumentException, not ArgumentNullException.
                throw new ArgumentException("Es muss ein gültiger Mandant übergeben werden! (MandantenFinanzaemter)");
            }
            dict = new Dictionary<MandantFinanzamtSteuerArt, MandantenFinanzamt>();
            mand = Mand;
            Init(laufwerk);
        }

        private void Init(string laufwerk)
        {
            using (var cn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org /* LoadSteuernummer reads through Org */, true))
            {
                foreach (MandantenFinanzamt fa in SteuernummerManager.LoadSteuernummer(cn, mand.Nummer))
                {
                    // A later entry with a kind already present is skipped, so the first one read
                    // wins.
                    if (!Exists(fa.SteuerArt))
                    {
                        dict.Add(fa.SteuerArt, fa);
                    }
                }
            }
        }

        public int Count
        {
            get => dict.Count;
        }

        public bool Exists(MandantFinanzamtSteuerArt sa)
        {
            return dict.ContainsKey(sa);
        }

        public MandantenFinanzamt this[MandantFinanzamtSteuerArt sa] {
            get {
                if (Exists(sa))
                {
                    return dict[sa];
                }
                return null;
            }
        }

        public IEnumerator<MandantenFinanzamt> GetEnumerator()
        {
            return dict.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
