/*
 * Collects the EUeRBuchZuordnung entries of one period in a Hashtable keyed by their GetKey value,
 * so at most one entry per key is kept. Enumeration yields the entries in the Hashtable's
 * unspecified order.
 */
using System;
using System.Collections;

namespace Vallalia.Steuern.EUeR
{
    /// <summary>
    /// Diese Klasse beinhaltet eine Liste aller EUeRBuchZuordnungen
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class EUeRBuchZuordnungen : IEnumerable
    {
        private readonly Hashtable table;
        private readonly uint zrNummer;

        public EUeRBuchZuordnungen(uint zrNummer)
        {
            this.table = new Hashtable();
            this.zrNummer = zrNummer;
        }

        #region Properties

        /// <summary>
        /// Die Nummer des zugehörigen Zeitraumes
        /// </summary>
        public uint Zeitraumnummer
        {
            get { return this.zrNummer; }
        }

        #endregion

        public void Add(EUeRBuchZuordnung Zuordnung)
        {
            // An entry whose key already exists replaces the stored one instead of making
            // Hashtable.Add throw.
            if (this.table.ContainsKey(Zuordnung.GetKey()))
            {
                this.table.Remove(Zuordnung.GetKey());
            }
            this.table.Add(Zuordnung.GetKey(), Zuordnung);
        }

        public void Remove(EUeRBuchZuordnung Zuordnung)
        {
            this.Remove(Zuordnung.GetKey());
        }

        public void Remove(string Key)
        {
            // Removing an unknown key does nothing.
            if (this.table.ContainsKey(Key))
            {
                this.table.Remove(Key);
            }
        }

        public EUeRBuchZuordnung Item(string Key)
        {
            if (this.table.ContainsKey(Key))
            {
                return (this.table[Key] as EUeRBuchZuordnung);
            }
            else
            {
                // A missing key creates and stores a new entry built from it, so a lookup can grow
                // the collection. An unparsable key throws ArgumentException and adds nothing.
                EUeRBuchZuordnung zuordnung = new EUeRBuchZuordnung(Key);
                this.Add(zuordnung);
                return zuordnung;
            }
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return this.table.Values.GetEnumerator();
        }

        #endregion
    }
}
