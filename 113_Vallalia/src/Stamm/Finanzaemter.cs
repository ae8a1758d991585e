/*
 * Keeps tax offices in a Hashtable keyed by each office's Nummer, so it holds at most one office
 * per number. Add and Remove take the office itself and read its key, while the indexer and Exists
 * look up by number. Enumeration yields the stored offices in the hashtable's unspecified order.
 */
using System;
using System.Collections;

namespace Vallalia.Stamm {
    [Serializable()]
    public class Finanzaemter : IEnumerable, ICloneable {

        #region Variablendefinition

        private readonly Hashtable table;

        #endregion

        #region Eigenschaften

        [CLSCompliant(false)]
        public Finanzamt this[uint Finanzamtnummer] {
            get {
                // A missing number yields null instead of an exception.
                if (this.table.ContainsKey(Finanzamtnummer)) {
                    return (Finanzamt)this.table[Finanzamtnummer];
                } else {
                    return null;
                }
            }
        }

        public int Count {
            get { return this.table.Count; }
        }

        #endregion

        public Finanzaemter() {
            this.table = new Hashtable();
        }

        #region Methoden

        public bool Add(Finanzamt Finanzamt) {
            bool returnValue = false;
            // Returns false and leaves the collection unchanged for a null office or a number
            // already present, so the first office added for a number stays.
            if (Finanzamt != null && !this.table.ContainsKey(Finanzamt.Nummer)) {
                this.table.Add(Finanzamt.Nummer, Finanzamt);
                returnValue = true;
            }
            return returnValue;
        }

        public void Remove(Finanzamt Finanzamt) {
            // Removes by number, so whichever stored office has the same Nummer is removed, not
            // only this instance.
            if (Finanzamt != null && this.table.ContainsKey(Finanzamt.Nummer)) {
                this.table.Remove(Finanzamt.Nummer);
            }
        }

        [CLSCompliant(false)]
        public bool Exists(uint Finanzamtnummer) {
            return this.table.ContainsKey(Finanzamtnummer);
        }

        #endregion

        #region IEnumerable und ICloneable Member

        IEnumerator IEnumerable.GetEnumerator() {
            return this.table.Values.GetEnumerator();
        }

        /// <summary>
        /// The copy gets its own table but holds the same Finanzamt objects, so a change to an
        /// office shows through both collections.
        /// </summary>
        public object Clone() {
            Finanzaemter Finanzaemter = new Finanzaemter();
            foreach (Finanzamt item in this.table.Values) {
                Finanzaemter.Add(item);
            }
            return Finanzaemter;
        }
        #endregion
    }
}
