/*
 * Holds the orders chosen for a context-menu action and exposes them in three enumerable shapes:
 * as Mandantenauftrag, as IMandantenAuftrag through a wrapping enumerator, and as
 * RechnungAuftragInfo records built from each order's Auftragscode and VZR. Two cached values are
 * reset whenever the list changes through Clear or AddRange: the shared Adresscode, computed
 * lazily on first read, and the Pauschalen count with its SQL criterion, which LoadPauschalen must
 * fill before PauschalenCount or PauschalenSqlCrit may be read. QuerySelectionEventArgs collects
 * orders for a menu query and stays cancelled until it holds both a positive Bereich number and at
 * least one order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using Vallalia.Util;
using Vallalia.Data;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Stamm;
using System.Reflection;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Enthält eine Auftragsliste, wie sie für diverse Menufunktionen gebraucht wird.
    /// </summary>
    public class AuftragSelection : IEnumerable<Mandantenauftrag>, IEnumerable<IMandantenAuftrag>,
        IEnumerable<Vallalia.Interop.Kanzleiorganisation.RechnungAuftragInfo>, IEquatable<AuftragSelection>
    {
        /// <summary>
        /// Insertion order is kept, and FirstAuftrag and GetFirstAdresse read index 0; duplicates
        /// are not rejected by this class.
        /// </summary>
        private readonly List<Mandantenauftrag> auftraege;
        /// <summary>
        /// Cache for SingleAdresscode: null means not yet computed, String.Empty means the orders
        /// have differing codes.
        /// </summary>
        private string singleAdresscode;

        /// <summary>
        /// Serves as the loaded flag for the Pauschalen, because pauschalenCount is also 0 after a
        /// reset and cannot tell loaded from unloaded.
        /// </summary>
        private string pauschalenCrit;
        private int pauschalenCount;

        internal AuftragSelection()
        {
            auftraege = new List<Mandantenauftrag>();
        }

        internal AuftragSelection(IEnumerable<Mandantenauftrag> collection)
        {
            // Copies the sequence into a new list, so later changes to the source collection do
            // not affect this selection; a null collection throws ArgumentNullException.
            auftraege = new List<Mandantenauftrag>(collection);
        }

        /// <summary>
        /// Liefert die Anzahl der Aufträge in der Auswahl.
        /// </summary>
        public Int32 Count
        {
            get { return this.auftraege.Count; }
        }

        /// <summary>
        /// Liefert den ersten Auftrag der Auftragsliste.
        /// <para>Liefert <c>null</c>, wenn keine Aufträge in der Liste enthalten sind.</para>
        /// </summary>
        public Mandantenauftrag FirstAuftrag
        {
            get { return (this.auftraege.Count > 0) ? this.auftraege[0] : null; }
        }

        /// <summary>
        /// Liefert den einheitlichen Adresscode aus allen enthaltenen Aufträgen.
        /// <para>Wenn die Aufträge keinen einheitlichen Adresscode enthalten, wird ein Leerstring geliefert.</para>
        /// </summary>
        public String SingleAdresscode
        {
            get
            {
                // The first order's code is taken, and the first case-insensitive mismatch turns
                // the result into String.Empty and stops the scan. Example: codes "A1", "a1" give
                // "A1"; "A1", "B2" give String.Empty. With an empty list the cache stays null, so
                // null is returned and the scan repeats on every read.
                if (this.singleAdresscode == null)
                {
                    foreach (Mandantenauftrag auftrag in this.auftraege)
                    {
                        if (this.singleAdresscode == null)
                        {
                            this.singleAdresscode = auftrag.Adresscode;
                        }
                        else if (!this.singleAdresscode.Equals(auftrag.Adresscode, StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.singleAdresscode = String.Empty;
                            break;
                        }
                    }
                }
                return singleAdresscode;
            }
        }

        /// <summary>
        /// Ermittelt den ersten Adressen- und Mandantenobjekt aus den enthaltenen Aufträgen
        /// </summary>
        /// <param name="adresse"></param>
        /// <param name="mandant"></param>
        /// <returns>true: wenn Objekte ermittelt wurden.</returns>
        internal bool GetFirstAdresse(out Adresse adresse, out MandantBase mandant)
        {
            adresse = null;
            mandant = null;

            // Only the first order is inspected; an empty selection returns false with both out
            // values null.
            Mandantenauftrag auftrag = FirstAuftrag;
            if (auftrag == null)
                return false;

            // Adresse ermitteln
            Type type = auftrag.GetType();
            // The runtime type of the order is probed by reflection for a public instance property
            // named Adresse whose type is Adresse or derives from it; order types without such a
            // property yield false.
            PropertyInfo pi = type.GetProperty("Adresse", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
            if (pi == null || !typeof(Adresse).IsAssignableFrom(pi.PropertyType))
                return false;

            adresse = pi.GetValue(auftrag, null) as Adresse;
            if (adresse == null)
                return false;

            // Mandanten ermitteln (nicht über Auftrag (wäre einfacher))
            PropertyInfo p = pi.PropertyType.GetProperty("Mandant", typeof(MandantBase));
            // Mandant is looked up on the declared type of the Adresse property, not on the
            // runtime type of the address object, and only with return type MandantBase.
            if (p == null)
                return false;

            // Returns true even when the Mandant value is null, so on success only adresse is
            // guaranteed non-null.
            mandant = p.GetValue(adresse, null) as MandantBase;
            return true;
        }

        #region Internal Methods

        internal void Clear()
        {
            this.auftraege.Clear();
            // Both caches are reset together with the list so that an Adresscode or Pauschalen
            // result of the previous contents is not read afterwards.
            this.singleAdresscode = null;

            this.pauschalenCount = 0;
            this.pauschalenCrit = null;
        }

        internal void AddRange(IEnumerable<Mandantenauftrag> collection)
        {
            auftraege.AddRange(collection);
            // After AddRange, LoadPauschalen has to run again before PauschalenCount or
            // PauschalenSqlCrit can be read.
            this.singleAdresscode = null;

            this.pauschalenCount = 0;
            this.pauschalenCrit = null;
        }

        internal Boolean PauschalenLoaded
        {
            get { return this.pauschalenCrit != null; }
        }

        internal void LoadPauschalen(VallaliaDbConnection vorg)
        {
            // AuftragManager.GetAnzahlPauschalen returns the count and fills pauschalenCrit
            // through its out parameter; a non-null criterion marks the Pauschalen as loaded.
            this.pauschalenCount = AuftragManager.GetAnzahlPauschalen(vorg, this, out pauschalenCrit);
        }

        internal Int32 PauschalenCount
        {
            get
            {
                // Throws instead of returning the reset value 0 when LoadPauschalen has not run
                // since the last Clear or AddRange.
                if (this.pauschalenCrit == null)
                    throw new InvalidOperationException("Die Pauschalen wurden nicht eingelesen.");

                return pauschalenCount;
            }
        }

        internal String PauschalenSqlCrit
        {
            get
            {
                if (this.pauschalenCrit == null)
                    throw new InvalidOperationException("Die Pauschalen wurden nicht eingelesen.");

                return pauschalenCrit;
            }
        }
        #endregion Internal Methods

        #region IEnumerable, IEnumerable<Mandantenauftrag> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.auftraege.GetEnumerator();
        }

        /// <summary>
        /// Adapts the list enumerator to IEnumerator&lt;IMandantenAuftrag&gt;: Current converts
        /// each Mandantenauftrag to IMandantenAuftrag, and MoveNext, Reset and Dispose are passed
        /// straight through.
        /// </summary>
        private class IMandantenAuftragEnumerator : IEnumerator<IMandantenAuftrag>
        {
            private readonly IEnumerator<Mandantenauftrag> enumerator;
            public IMandantenAuftragEnumerator(IEnumerable<Mandantenauftrag> parent)
            {
                enumerator = parent.GetEnumerator();
            }
            public IMandantenAuftrag Current
            {
                get { return enumerator.Current; }
            }

            public void Dispose()
            {
                enumerator.Dispose();
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }

            public void Reset()
            {
                enumerator.Reset();
            }
        }

        /// <summary>
        /// Liefert einen <see cref="System.Collections.IEnumerator"/> als die für typisierte Konsumenten vorgesehene Enumerationsmöglichkeit.
        /// </summary>
        /// <returns>Der von IEnumerator abgeleitete Enmerator</returns>
        public IEnumerator<Mandantenauftrag> GetEnumerator()
        {
            return this.auftraege.GetEnumerator();
        }

        IEnumerator<IMandantenAuftrag> IEnumerable<IMandantenAuftrag>.GetEnumerator()
        {
            // Enumerates the live list rather than a snapshot, so changing the selection during
            // enumeration fails in the same way as with the list's own enumerator.
            return new IMandantenAuftragEnumerator(this);
        }

        IEnumerator<Vallalia.Interop.Kanzleiorganisation.RechnungAuftragInfo> IEnumerable<Vallalia.Interop.Kanzleiorganisation.RechnungAuftragInfo>.GetEnumerator()
        {
            // Builds a complete snapshot first, turning each order into a RechnungAuftragInfo from
            // its Auftragscode and VZR.ToFloat, and returns that list's enumerator.
            List<Vallalia.Interop.Kanzleiorganisation.RechnungAuftragInfo> list = new List<Vallalia.Interop.Kanzleiorganisation.RechnungAuftragInfo>();
            foreach (Mandantenauftrag auftrag in auftraege)
            {
                list.Add(new Vallalia.Interop.Kanzleiorganisation.RechnungAuftragInfo(auftrag.Auftragscode, auftrag.VZR.ToFloat));
            }
            return list.GetEnumerator();
        }

        #endregion IEnumerable, IEnumerable<Mandantenauftrag> Members

        #region IEquatable<AuftragSelection> Members

        /// <summary>
        /// Stellt fest, ob diese Instanz mit einem anderen Wert gleich ist.
        /// </summary>
        /// <param name="other">Die Instanz, die mit <c>this</c> verglichen werden soll.</param>
        /// <returns>True bei Gleichheit, false anderenfalls.</returns>
        public bool Equals(AuftragSelection other)
        {
            if (other == null)
                return false;

            // Differing counts give a quick false; otherwise containment is checked in both
            // directions using the order type's own equality, so order is ignored and repeated
            // entries are not counted: {a, a, b} and {a, b, b} compare equal.
            if (this.Count != other.Count)
                return false;

            // Sortieren ist nicht nötig, da es auf die Reihenfolge nicht ankommt.
            foreach (Mandantenauftrag auftrag in auftraege)
            {
                if (other.auftraege.Contains(auftrag) == false)
                {
                    return false;
                }
            }

            foreach (Mandantenauftrag auftrag in other.auftraege)
            {
                if (this.auftraege.Contains(auftrag) == false)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion IEquatable<AuftragSelection> Members
    }

    /// <summary>
    /// Für den QuerySelection-Event.
    /// </summary>
    [System.Serializable]
    public class QuerySelectionEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// 0 means no Bereich has been given; Cancel cannot become false while this value is 0.
        /// </summary>
        private uint bereichNr;

        /// <summary>
        /// Every key is created with 0 as its first argument whatever BereichNr holds, so duplicate
        /// detection depends only on the order.
        /// </summary>
        private readonly Dictionary<BereichAuftragKey, Mandantenauftrag> auftraege;

        internal QuerySelectionEventArgs()
            : base(true)
        {
            // The base constructor starts the event as cancelled; only AddAuftrag and the
            // BereichNr setter clear it.
            this.auftraege = new Dictionary<BereichAuftragKey, Mandantenauftrag>();
        }

        /// <summary>
        /// Nimmt einen Auftrag in die Auftragsliste auf.
        /// </summary>
        /// <param name="auftrag">Der aufzunehmende <see cref="Mandantenauftrag"/>.</param>
        public void AddAuftrag(Mandantenauftrag auftrag)
        {
            BereichAuftragKey key = new BereichAuftragKey(0, auftrag);
            // Adding an order whose key is already present throws ArgumentException naming
            // Adresscode, Auftragscode and VZR, and leaves the dictionary unchanged.
            if (auftraege.ContainsKey(key))
            {
                throw new ArgumentException(String.Format("Auftrag {0}/{1}/{2} bereits in der Liste.",
                    auftrag.Adresscode, auftrag.Auftragscode, auftrag.VZR));
            }

            auftraege[key] = auftrag;

            // This class never sets Cancel back to true, so once a positive Bereich and at least
            // one order are both present the query counts as answered, whichever of the two was
            // set first.
            if (bereichNr > 0 && auftraege.Count > 0)
                Cancel = false;
        }

        /// <summary>
        /// Nimmt eine Sequenz von <see cref="Mandantenauftrag"/> in die Auftragsliste auf.
        /// </summary>
        /// <param name="auftraege">Die Liste der zu buchenden Aufträge</param>
        public void AddAuftragRange(IEnumerable<Mandantenauftrag> auftraege)
        {
            if (auftraege == null) throw new ArgumentNullException("auftraege");
            // Orders added before a duplicate stay in the list when the exception breaks off the
            // loop.
            foreach (Mandantenauftrag auftrag in auftraege)
            {
                AddAuftrag(auftrag);
            }
        }


        /// <summary>
        /// Die Bereichsnummer. Muss angegeben werden.
        /// </summary>
        [CLSCompliant(false)]
        public uint BereichNr
        {
            get { return bereichNr; }
            set
            {
                bereichNr = value;
                if (value > 0 && auftraege.Count > 0)
                    Cancel = false;
            }
        }

        /// <summary>
        /// Liefert die Sequenz der aufgenommenen Aufträge.
        /// </summary>
        public ReadOnlyCollection<Mandantenauftrag> Auftraege
        {
            // Each read returns a new read-only copy; its order follows the dictionary's
            // enumeration, which is not guaranteed to match the order of addition.
            get { return new List<Mandantenauftrag>(this.auftraege.Values).AsReadOnly(); }
        }
    }
}
