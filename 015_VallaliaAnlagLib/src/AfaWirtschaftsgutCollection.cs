/*
 * Holds depreciable assets in a list created on first Add. Next to it runs a collection of date
 * assignments, filled only for items added together with one. Each Add marks the list unsorted,
 * and enumeration sorts it by number in place on demand. Index access therefore returns different
 * items before and after the first enumeration following a change. Items with a positive Id are
 * deduplicated by Id, while items with Id zero or below are appended every time. Lookup, removal
 * and existence checks all match by Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib {

    /// <summary>
    /// Listentyp für Wirtschaftsgüter der ANlage AVE
    /// </summary>
    [Serializable]
    public class AfaWirtschaftsgutCollection : IEnumerable<AfaWirtschaftsgut>, ISupportInitialize {

       

        /// <summary>
        /// Date assignments kept alongside the list. Only the Add overload taking a
        /// StichtagZuordnung fills this, so it can hold fewer entries than the list.
        /// </summary>
        private StichtagZuordnungCollection<AfaWirtschaftsgut> stcol;
        private List<AfaWirtschaftsgut> list;

        /// <summary>
        /// Each Add that stores an item sets this to false. Remove and Clear leave it alone, since
        /// neither breaks an existing order.
        /// </summary>
        private bool isSorted = false;


        public AfaWirtschaftsgutCollection() {
        }

        /// <summary>
        /// Yields nothing until something has been added. Otherwise it sorts the underlying list in
        /// place before yielding, so enumeration changes the list's order.
        /// </summary>
        public IEnumerator<AfaWirtschaftsgut> GetEnumerator() {
            if (this.list == null) {
                yield break;
            }

            if (!this.isSorted) {
                this.Sort();
            }


            foreach (AfaWirtschaftsgut item in this.list) {
                yield return item;
            }
        }

        internal void Sort() {
            if (this.list == null) {
                return;
            }
            // Sortieren nach Nummer
            this.list.Sort(delegate(AfaWirtschaftsgut x, AfaWirtschaftsgut y) {
                // Orders by the CompareTo of Nummer. List.Sort is not stable, so items with equal
                // numbers may swap places.
                return x.Nummer.CompareTo(y.Nummer);
            });
            this.isSorted = true;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }


        /// <summary>
        /// Both inner lists are created together here, so stcol is non-null whenever list is.
        /// </summary>
        public void Add(StichtagZuordnung<AfaWirtschaftsgut> wirtschaftsgut) {

            if (this.list == null) {
                this.list = new List<AfaWirtschaftsgut>();
                this.stcol = new StichtagZuordnungCollection<AfaWirtschaftsgut>();
            }
            // The duplicate check looks only at the list, by Id. An asset that was already added
            // through the plain overload is skipped, so it never gets a date assignment.
            if (wirtschaftsgut.Eigenschaft.Id > 0) {
                if (this.Exist(wirtschaftsgut.Eigenschaft) == false) {
                    // nur hinzufügen wenn das konto nicht bereits enthalten ist.
                    this.list.Add(wirtschaftsgut.Eigenschaft);
                    this.stcol.Add(wirtschaftsgut);
                    this.isSorted = false;
                }
            } else {
                // Unsaved items are appended unconditionally, so the same object can end up in the
                // list twice.
                this.list.Add(wirtschaftsgut.Eigenschaft);
                this.stcol.Add(wirtschaftsgut);
                this.isSorted = false;
            }
            
        }

        /// <summary>
        /// Stores no date assignment, so FindStichtagzuordnung returns null for assets added only
        /// through this overload.
        /// </summary>
        public void Add(AfaWirtschaftsgut wirtschaftsgut) {

            if (this.list == null) {
                this.list = new List<AfaWirtschaftsgut>();
                this.stcol = new StichtagZuordnungCollection<AfaWirtschaftsgut>();
            }
            if (wirtschaftsgut.Id > 0) {
                if (this.Exist(wirtschaftsgut) == false) {
                    // nur hinzufügen wenn das konto nicht bereits enthalten ist.
                    this.list.Add(wirtschaftsgut);
                    this.isSorted = false;
                }
            } else {
                this.list.Add(wirtschaftsgut);
                this.isSorted = false;
            }

        }

        /// <summary>
        /// Every item goes through the plain Add, so the Id rules apply and no date assignments are
        /// created.
        /// </summary>
        public void AddRange(IEnumerable<AfaWirtschaftsgut> wgs) {
            foreach (AfaWirtschaftsgut wg in wgs) {
                this.Add(wg);
            }
        }

        /// <summary>
        /// Empties both lists but keeps them allocated, so later Adds reuse them.
        /// </summary>
        public void Clear() {
            if (this.list != null) {
                this.list.Clear();
            }
            if(this.stcol != null) {
                this.stcol.Clear();
            }
        }

        public bool Exist(AfaWirtschaftsgut wirtschaftsgut) {
            if (this.list == null || this.list.Count == 0) {
                return false;
            }
            // Compares only Id, so two distinct unsaved objects that both have Id 0 count as the
            // same item.
            return this.list.Exists(delegate(AfaWirtschaftsgut f) { return f.Id == wirtschaftsgut.Id; });
        }

        public AfaWirtschaftsgut GetWirtschaftsgutAtIndex(int i) {
            if (list == null) {
                return null;
            }
            // An index past the end returns null, but a negative index reaches the list indexer,
            // which throws. Indices follow the current order, which changes after an enumeration
            // sorts the list.
            if (i > this.list.Count - 1) {
                return null;
            }
            return this.list[i];

        }

        /// <summary>
        /// Returns two strings: numbers and names, each joined by newlines and in number order,
        /// because it enumerates this collection.
        /// </summary>
        public string[] GetWirtschaftgueterNummernBezeichnungen() {
            string strNr = string.Empty;
            string strBezeichnung = string.Empty;

            foreach (AfaWirtschaftsgut wg in this) {
                strNr = strNr + wg.Nummer.ToString() + Environment.NewLine;
                strBezeichnung = strBezeichnung + wg.Bezeichnung.ToString() + Environment.NewLine;
            
            }
            // Cuts the last two characters, which removes the final separator where
            // Environment.NewLine is CR LF; e.g. "7\r\n" becomes "7".
            if (strNr.Length > 2) {
                strNr = strNr.Remove(strNr.Length - 2);
            }
            if (strBezeichnung.Length > 2) {
                strBezeichnung = strBezeichnung.Remove(strBezeichnung.Length - 2);
            }
            return new string[]{strNr,strBezeichnung};
           

        }

        /// <summary>
        /// Suche in der Stichtagszuordnung nach Id.
        /// </summary>
        /// <param name="wg"></param>
        /// <returns></returns>
        public StichtagZuordnung<AfaWirtschaftsgut> FindStichtagzuordnung(AfaWirtschaftsgut wg) {
            // Returns null if nothing has been added yet, because the date assignment collection is
            // created on the first Add.
            StichtagZuordnung<AfaWirtschaftsgut> sc = null;
            if (this.stcol == null) {
                return sc;
            }
            // Linear search by Id; returns the first matching assignment, or null.
            foreach (StichtagZuordnung<AfaWirtschaftsgut> smc in this.stcol) {
                if (smc.Eigenschaft.Id == wg.Id) {
                    sc = smc;
                    break;
                }
            }
            return sc;
        }

        public int Count {
            get {
                if (this.list == null) {
                    return 0;
                }
                return this.list.Count;
            }
        }

        /// <summary>
        /// Removes the first item with the same Id, plus the date assignment holding that very
        /// object. Returning inside the loop stops the enumeration of the list it just modified.
        /// </summary>
        public bool Remove(AfaWirtschaftsgut wirtschaftsgut) {
            if (this.list == null) {
                return false;
            }
            foreach (AfaWirtschaftsgut foundWg in this.list) {
                if (foundWg.Id == wirtschaftsgut.Id) {
                    this.list.Remove(foundWg);
                    if (this.stcol != null) {
                        this.stcol.Remove(this.stcol.Find(smc => ReferenceEquals(smc.Eigenschaft, foundWg)));
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first item with that Id, or null when none matches or nothing was added yet.
        /// </summary>
        public AfaWirtschaftsgut Find(long id) {
            if (this.list == null) {
                return null;
            }
            return this.list.Find(delegate(AfaWirtschaftsgut find) { return find.Id == id; });
        }

       

        #region ISupportInitialize Members

        /// <summary>
        /// Forwards to the inner list only if it implements ISupportInitialize; otherwise does
        /// nothing.
        /// </summary>
        public void BeginInit() {
            ISupportInitialize init = this.list as ISupportInitialize;
            if (init != null) {
                init.BeginInit();
            }
        }

        public void EndInit() {
            ISupportInitialize init = this.list as ISupportInitialize;
            if (init != null) {
                init.EndInit();
            }
        }
        #endregion


        /// <summary>
        /// Stamps every contained asset with the same timestamp. Before the first Add this does
        /// nothing.
        /// </summary>
        public void SetTimeStamp(DateTime timestamp) {
            if (this.list != null) {
                this.list.ForEach(item => item.TimeStamp = timestamp);
            }
           
        }
    }
}
