/*
 * Keeps the account entries of one KontenzuordnungNet in a dictionary keyed by KontoId, at most
 * one entry per account. Entries with Id 0 are dropped from the dictionary when removed, while
 * entries with a nonzero Id stay and are only flagged Geloescht. GetValidKontenzuordnungKonto
 * hands out an active entry for an account: it revives the account's own entry, else recycles any
 * deleted entry under the new KontoId, else creates one with Anteil 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Steuern
{
    [Serializable]
    public class KontenzuordnungKonten
    {
        private readonly KontenzuordnungNet kontenzuordnungNet;
        private readonly Dictionary<long, KontenzuordnungKonto> konten;

        public KontenzuordnungKonten( KontenzuordnungNet kz)
        {
            kontenzuordnungNet = kz ?? throw new ArgumentNullException(nameof(kz));
            konten = new Dictionary<long, KontenzuordnungKonto>();
        }

        public IEnumerable<KontenzuordnungKonto> Enumerate => konten.Values;

        /// <summary>
        /// Skips entries flagged Geloescht, so CountValid can be lower than the dictionary size.
        /// </summary>
        public IEnumerable<KontenzuordnungKonto> EnumerateValid => konten.Values.Where( kzKonto => !kzKonto.Geloescht);

        public int CountValid => EnumerateValid.Count();

        public void Add(KontenzuordnungKonto kzKonto)
        {
            Add(kzKonto, true);
        }

        /// <summary>
        /// A second entry with the same KontoId replaces the stored object. Undelete only clears
        /// Geloescht in that replacing case; a newly inserted entry keeps its flag.
        /// </summary>
        public void Add(KontenzuordnungKonto kzKonto, bool undelete)
        {
            if ( kzKonto == null)
            {
                throw new ArgumentNullException(nameof(kzKonto));
            }
            if (kzKonto.Kontenzuordnung == null)
            {
                // Adopts this collection's owner only when none is set; an existing owner is kept.
                kzKonto.Kontenzuordnung = kontenzuordnungNet;
            }
            if (kzKonto.KontoId == 0)
            {
                throw new ArgumentException("Konto in kzKonto nicht gesetzt");
            }
            if (konten.TryGetValue( kzKonto.KontoId, out KontenzuordnungKonto kz))
            {
                konten[kzKonto.KontoId] = kzKonto;
                if (undelete)
                {
                    kzKonto.Geloescht = false;
                }
            }
            else
            {
                konten.Add(kzKonto.KontoId, kzKonto);
            }
        }

        public virtual void Remove(long kontoId)
        {
            if (!konten.TryGetValue(kontoId, out KontenzuordnungKonto kz))
            {
                return;
            }
            // An Id of 0 means the entry can simply be dropped; otherwise it stays in the
            // dictionary flagged as deleted, so GetUnused can reuse it.
            if (kz.Id == 0 )
            {
                konten.Remove(kontoId);
            }
            else
            {
                kz.Geloescht = true;
            }
            kz.Erfassungen.Clear();
        }

        public virtual void Clear()
        {
            // Keys are gathered first because removing from the dictionary inside its own foreach
            // would make the enumerator throw.
            var liDel = new List<long>();
            foreach (var kv in konten)
            {
                if (kv.Value.Id == 0)
                {
                    liDel.Add(kv.Key);
                }
                else
                {
                    kv.Value.Geloescht = true;
                }
                kv.Value.Erfassungen.Clear();
            }

            foreach (var kontoId in liDel)
            {
                konten.Remove(kontoId);
            }
        }

        public KontenzuordnungKonto Find( long kontoId)
        {
            konten.TryGetValue( kontoId, out KontenzuordnungKonto kzKonto);
            return kzKonto;
        }

        public KontenzuordnungKonto GetValidKontenzuordnungKonto(long kontoId)
        {
            if ( konten.TryGetValue(kontoId, out var kzKonto) )
            {
                // Revives the account's entry even if it was flagged deleted.
                kzKonto.Geloescht = false;
                return kzKonto;
            }

            kzKonto = GetUnused(kontoId);
            if ( kzKonto != null)
            {
                return kzKonto;
            }

            kzKonto = new KontenzuordnungKonto
            {
                KontoId = kontoId,
                Anteil = 100
            };
            Add(kzKonto);

            return kzKonto;
        }

        public KontenzuordnungKonto GetUnused(long kontoId)
        {
            // Iterates over a copy because the loop removes and re-adds dictionary keys. The
            // kontoId must not already be a key, or the Add below throws.
            foreach (var kzKonto in new List<KontenzuordnungKonto>(konten.Values))
            {
                if (kzKonto.Geloescht)
                {
                    konten.Remove(kzKonto.KontoId);

                    kzKonto.KontoId = kontoId;
                    kzKonto.Geloescht = false;
                    kzKonto.Anteil = 100;

                    konten.Add(kontoId, kzKonto);

                    return kzKonto;
                }
            }

            return null;
        }
    }
}
