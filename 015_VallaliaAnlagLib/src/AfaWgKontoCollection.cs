using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Anlag.Lib {
    /// <summary>
    /// Holds the asset accounts of one position. Each account is kept twice: once in list, which is
    /// sorted by Kontonummer and enumerated, and once in stcol, which carries its date assignment
    /// and deletion flag. Both are created together on the first Add or BeginInit, so before that
    /// Count is 0 and enumeration yields nothing.
    /// </summary>
    [Serializable]
    public class AfaWgKontoCollection: IEnumerable<AfaWgKonto>, ISupportInitialize {
        private StichtagZuordnungCollection<AfaWgKonto> stcol;
        private List<AfaWgKonto> list;
        private bool isSorted;

        public AfaWgKontoCollection() { }

        /// <summary>
        /// Da alle Timestamps bei dieser Klasse synchron sein müssen werden alle alle Objekt
        /// in einem Methoden-Aufruf aktualisiert
        /// </summary>
        /// <param name="timestamp">zu setzende Timestamp</param>
        public void SetTimeStamp(DateTime timestamp) {
            if (list != null) {
                list.ForEach(item => item.TimeStamp = timestamp);
            }
        }

        /// <summary>
        /// stcol is created here if no Add has happened yet.
        /// </summary>
        public void BeginInit() {
            if (list == null) {
                list = new List<AfaWgKonto>();
                this.stcol = new StichtagZuordnungCollection<AfaWgKonto>();
            }
            stcol.BeginInit();
        }

        public void EndInit() {
            stcol.EndInit();
        }

        /// <summary>
        /// The list is sorted in place by Kontonummer on the first enumeration after a change.
        /// Sorting is lazy, so Add stays cheap and enumeration order is always ascending
        /// Kontonummer.
        /// </summary>
        public IEnumerator<AfaWgKonto> GetEnumerator() {
            if (list == null) { yield break; }

            if (!isSorted) { Sort(); }
            foreach (AfaWgKonto el in list) {
                yield return el;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        /// <summary>
        /// An account with Id &gt; 0 is added only if no account with the same Id exists yet. An
        /// account with Id 0 or below is always appended, so several such accounts can exist side
        /// by side.
        /// </summary>
        public void Add(StichtagZuordnung<AfaWgKonto> konto) {
            if (list == null) {
                list = new List<AfaWgKonto>();
                this.stcol = new StichtagZuordnungCollection<AfaWgKonto>();
            }
            if (konto.Eigenschaft.Id > 0) {
                if (!Exist(konto.Eigenschaft)) {
                    list.Add(konto.Eigenschaft);
                    stcol.Add(konto);
                    isSorted = false;
                }
            } else {
                list.Add(konto.Eigenschaft);
                stcol.Add(konto);
                isSorted = false;
            }
        }

        /// <summary>
        /// Prüft, ob das Konto bereits in der Collection enthalten ist
        /// </summary>
        /// <param name="konto">zu prüfendes Konto</param>
        /// <returns>true=existiert, false=existiert nicht</returns>
        public bool Exist(AfaWgKonto konto) {
            if (list == null || list.Count == 0) return false;
            return this.list.Exists(f => f.Id == konto.Id);
        }

        /// <summary>
        /// Accounts flagged as deleted are still counted, because Remove only sets flags.
        /// </summary>
        public int Count {
            get { return (list == null ? 0 : list.Count); }
        }

        /// <summary>
        /// Nothing is taken out of either collection. The first assignment with a matching Id (for
        /// an unsaved account, the assignment of that very account) and the passed account are
        /// flagged Geloescht, and the account is still enumerated afterwards. Returns false if
        /// nothing was ever added or nothing matches.
        /// </summary>
        public bool Remove(AfaWgKonto konto) {
            if (stcol == null) { return false; }
            foreach (StichtagZuordnung<AfaWgKonto> stkto in this.stcol) {
                if (stkto.Eigenschaft.Id > 0 ? stkto.Eigenschaft.Id == konto.Id
                                             : ReferenceEquals(stkto.Eigenschaft, konto)) {
                    stkto.Geloescht = true;
                    konto.Geloescht = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Löscht alle Konten, denen kein Wirtschaftsgut mehr zugeordnet ist
        /// </summary>
        /// <returns>true=wenigstens ein Element gelöscht, false=alle haben ein Wg</returns>
        public bool RemoveKontenOhneWgs() {
            bool rtn = false;
            if (stcol == null) { return rtn; }
            foreach (StichtagZuordnung<AfaWgKonto> stkto in stcol) {
                if (stkto.Eigenschaft.CountWirtschaftsgueter == 0) {
                    stkto.Geloescht = true;
                    stkto.Eigenschaft.Geloescht = true;
                    rtn = true;
                }
            }
            return rtn;
        }

        private void Sort() {
            if (list == null) { return; }
            list.Sort((x, y) =>
                x.Kontonummer.CompareTo(y.Kontonummer));
            isSorted = true;
        }
    }
}
