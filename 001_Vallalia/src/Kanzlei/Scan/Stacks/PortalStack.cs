/*
 * Represents one scanned stack with its identifying data, a status history and its documents. The
 * constructor copies the status entries and sorts them by Datum, and each status accessor relies
 * on that ascending order. Documents start empty and are filled later by AddDocuments, which
 * replaces the whole set.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei.Scan.Stacks
{
    internal class PortalStack
    {
        private readonly List<PortalStackStatus> _status;
        private readonly List<PortalStackDocument> _documents;

        internal PortalStack(int mandant, int kanzlei, int stapelId, int seitenanzahl, Guid stapelGuid
            , DateTime created, BelegTyp belegTyp, IEnumerable<PortalStackStatus> status)
        {
            this.Mandant = mandant;
            this.Kanzlei = kanzlei;
            this.StapelId = stapelId;
            this.Seitenanzahl = seitenanzahl;
            this.StapelGuid = stapelGuid;
            this.Created = created;
            this.BelegTyp = belegTyp;

            this._status = new List<PortalStackStatus>(status);
            // List.Sort is not stable, so entries with equal Datum may end up in any relative
            // order. That order decides GetLastStatus and the pick in StatusFiltered when dates
            // tie.
            this._status.Sort(delegate(PortalStackStatus x, PortalStackStatus y) { return x.Datum.CompareTo(y.Datum); });
            this._documents = new List<PortalStackDocument>();
        }

        public int Mandant { get; private set; }
        
        public int Kanzlei { get; private set; }

        public int StapelId { get; private set; }

        public int Seitenanzahl { get; private set; }

        public Guid StapelGuid { get; private set; }

        public DateTime Created { get; private set; }

        public BelegTyp BelegTyp { get; private set; }

        /// <summary>
        /// Yields from the internal list, so callers get a read-only sequence in Datum order.
        /// </summary>
        public IEnumerable<PortalStackStatus> Status
        {
            get
            {
                foreach (var st in _status)
                {
                    yield return st;
                }
            }
        }

        /// <summary>
        /// For each StatusTyp, keeps the last entry of that type in the sorted list, which is its
        /// newest, then orders those entries by Datum. For example, A on the 1st, B on the 2nd and
        /// A on the 3rd give B, then A from the 3rd. Types with no entry are skipped.
        /// </summary>
        public IEnumerable<PortalStackStatus> StatusFiltered
        {
            get
            {
                var stp = new List<PortalStackStatus>();
                foreach (StatusTyp t in Enum.GetValues(typeof(StatusTyp)))
                {
                    var tmp = _status.FindLast(delegate(PortalStackStatus x) { return x.Typ == t; });
                    if (tmp != null)
                        stp.Add(tmp);
                }
                stp.Sort(delegate(PortalStackStatus x, PortalStackStatus y) { return x.Datum.CompareTo(y.Datum); });
                foreach (var s in stp)
                {
                    yield return s;
                }
            }
        }

        /// <summary>
        /// The last element is the newest because of the sort in the constructor. Returns null when
        /// there is no status.
        /// </summary>
        public PortalStackStatus GetLastStatus()
        {
            if ( _status.Count > 0 )
            {
                return _status[_status.Count-1];
            }
            return null;
        }

        /// <summary>
        /// Enumerated lazily from the live list, so calling AddDocuments during iteration makes the
        /// enumerator throw.
        /// </summary>
        public IEnumerable<PortalStackDocument> Documents
        {
            get
            {
                foreach (var doc in _documents)
                {
                    yield return doc;
                }
            }
        }

        public int DocumentsCount
        {
            get { return _documents.Count; }
        }

        public override string ToString()
        {
            return string.Format("StapelId: {0}, StapelGuid: {1}, Erstellt: {2}", this.StapelId, this.StapelGuid
                , this.Created);
        }

        /// <summary>
        /// Clears first, so a second call replaces the documents instead of appending to them.
        /// </summary>
        internal void AddDocuments(IEnumerable<PortalStackDocument> documents)
        {
            this._documents.Clear();
            this._documents.AddRange(documents);
        }
    }
}
