/*
 * Keeps Gegenstandswert entries in a dictionary keyed by ID. Contains and Update instead match on
 * Einkunftsart by scanning every entry, so several entries with different IDs can share one
 * Einkunftsart, and Update changes all of them. Entries can be added only from inside the
 * assembly. The collection's own Changed flag is set only by Update and is never cleared here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Eine Liste von Gegenständen.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Count: {Count}")]
    public sealed class GegenstandswertCollection : IReadOnlyCollection<Gegenstandswert>
    {
        private readonly Dictionary<int, Gegenstandswert> dict;

        internal GegenstandswertCollection()
        {
            dict = new Dictionary<int, Gegenstandswert>();
        }

        public int Count { get { return dict.Count; } }


        public bool Changed { get; private set; }

        public IEnumerator<Gegenstandswert> GetEnumerator()
        {
            // Enumerates in dictionary order, which is not guaranteed to match insertion order.
            return dict.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Contains(int ggwId)
        {
            return dict.Values.Any(x => x.Einkunftsart == ggwId);
        }

        internal void Add(Gegenstandswert ggw)
        {
            if (ggw == null) throw new ArgumentNullException(nameof(ggw));
            // Only the ID must be unique. A second entry with the same Einkunftsart but a new ID
            // is accepted.
            if (dict.ContainsKey(ggw.ID)) throw new ArgumentException($"Ein Gegenstandswert mit der Id {ggw.ID} ist bereits enthalten.");

            dict.Add(ggw.ID, ggw);
        }

        public bool Update(int ggwId, decimal betrag, string vuvBezeichnung = null)
        {
            var changedAny = false;

            foreach (var o in dict.Values)
            {
                if (o.Einkunftsart != ggwId) continue;

                if (o.Betrag != betrag)
                {
                    o.Betrag = betrag;
                    changedAny = true;
                }
                // A null description means the stored text is kept, and only the amount is
                // compared.
                if (vuvBezeichnung != null)
                {
                    // A stored null counts as empty here, so passing "" for an entry whose
                    // description is null changes nothing.
                    if ((o.VuVObjektBezeichnung ?? string.Empty) != vuvBezeichnung)
                    {
                        o.VuVObjektBezeichnung = vuvBezeichnung;
                        changedAny = true;
                    }
                }
            }

            // A later call that finds no difference does not reset Changed to false.
            if (changedAny)
            {
                Changed = true;
            }

            return changedAny;
        }
    }
}
