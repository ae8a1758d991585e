using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Liste der AfaAfaWgFoerdermittel, bei der die Änderung nachverfolgt und eine Sortierung vorgenommen wird.
    /// </summary>
    [Serializable]
    public class AfaAfaWgFoerdermittelCollection : IEnumerable<AfaAfaWgFoerdermittel>
    {
        /// <summary>
        /// Kept in insertion order until enumerated; GetEnumerator sorts it in place by Bezeichnung
        /// before the first pass after any Add.
        /// </summary>
        private readonly System.Collections.Generic.List<AfaAfaWgFoerdermittel> list;
        private bool isSorted;
        /// <summary>
        /// Set by Add only; Clear and Remove leave it unchanged, so it means "something was added",
        /// not "content differs".
        /// </summary>
        private bool changed;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AfaAfaWgFoerdermittelCollection"/>-Klasse.
        /// </summary>
        public AfaAfaWgFoerdermittelCollection()
        {
            this.list = new System.Collections.Generic.List<AfaAfaWgFoerdermittel>();
        }

        /// <summary>
        /// Ruft ein Wert ab, mit dem angegeben werden kann, ob Änderungen an dieser Auflistung durchgeführt wurden.
        /// </summary>
        public bool Changed
        {
            get
            {
                return this.changed;
            }
        }

        /// <summary>
        /// Ruft die Anzahl der Elemente dieser Auflistung ab.
        /// </summary>
        public int Count
        {
            get
            {
                return this.list.Count;
            }
        }

        /// <summary>
        /// Löscht alle Elemente der Auflistung.
        /// </summary>
        public void Clear()
        {
            // Does not set changed or isSorted, so clearing a collection is not reported through
            // Changed.
            this.list.Clear();
        }

        /// <summary>
        /// Fügt einen AfaWgFoerdermittelDaten in die Auflistung ein.
        /// </summary>
        /// <param name="foerdermittel">Der Foerdermittel.</param>
        public void Add(AfaAfaWgFoerdermittel foerdermittel)
        {
            // Ids above zero are deduplicated against the list; zero or negative ids are new
            // objects and are always added, so several unsaved entries may coexist.
            if (foerdermittel.Id > 0)
            {
                // Objekt wurde vorher schon geladen
                if (!this.Exist(foerdermittel.Id))
                {
                    this.list.Add(foerdermittel);
                    changed = true;
                    isSorted = false;
                }
            }
            else
            {
                this.list.Add(foerdermittel);
                changed = true;
                isSorted = false;
            }
        }

        /// <summary>
        /// Prüft, ob Foerdermittel mit einer bestimmten Id im Manager abgelegt sind.
        /// </summary>
        /// <param name="foerdermittelid">Die Id des zu suchenden Foerdermittels.</param>
        /// <returns>
        /// True <para>- Das Foerdermittel existiert im Manager.</para>
        /// False <para>- Das Foerdermittel existiert im Manager nicht oder
        /// die Id ist ungültig.</para>
        /// </returns>
        public bool Exist(long foerdermittelid)
        {
            if (this.list.Count == 0)
            {
                return false;
            }

            // Id 0 marks an unsaved object and never counts as existing, even if such objects are
            // in the list.
            if (foerdermittelid == 0)
            {
                return false;
            }

            return this.list.Exists(f => f.Id == foerdermittelid);
        }

        /// <summary>
        /// Entfernt einen Foerdermittel aus dem Manager.
        /// </summary>
        /// <param name="foerdermittel">Das zu löschende Foerdermittel.</param>
        /// <returns>
        /// True <para>- Foerdermittel wurde gelöscht.</para>
        ///  False <para>- Foerdermittel ist im Manager nicht vorhanden.</para>
        /// </returns>
        internal bool Remove(AfaAfaWgFoerdermittel foerdermittel)
        {
            // Removal only flags the object as Geloescht; it stays in the list and in Count.
            // Unsaved objects (Id 0) are flagged even when they were never added here.
            if (this.Exist(foerdermittel.Id) || foerdermittel.Id == 0)
            {
                foerdermittel.Geloescht = true;
                return true;
            }
            return false;
        }

        public IEnumerator<AfaAfaWgFoerdermittel> GetEnumerator()
        {
            if (this.list == null)
            {
                yield break;
            }

            // Enumeration sorts the shared list in place, so the List property also sees the
            // sorted order afterwards.
            if (!this.isSorted)
            {
                this.Sort();
            }

            foreach (AfaAfaWgFoerdermittel foerderart in this.list)
            {
                yield return foerderart;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Sortiert die Auflistung nach der Bezeichnung.
        /// </summary>
        private void Sort()
        {
            if (this.list == null)
            {
                return;
            }

            // CompareTo on x.Bezeichnung throws if an element's Bezeichnung is null; the
            // comparison is culture-sensitive string ordering.
            this.list.Sort((x, y) => x.Bezeichnung.CompareTo(y.Bezeichnung));
            this.isSorted = true;
        }

        /// <summary>
        /// Exposes the inner list directly; adding through it bypasses deduplication and leaves
        /// changed and isSorted untouched.
        /// </summary>
        public System.Collections.Generic.List<AfaAfaWgFoerdermittel> List { get => list;}
    }
}
