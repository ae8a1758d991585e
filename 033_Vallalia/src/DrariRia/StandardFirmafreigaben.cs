/*
 * Keeps a list of StandardFirmafreigabe entries for one Firma, which is fixed at construction. It
 * reports whether any entry changed and switches the entries' Aktiv flags, either for one company
 * id or for all.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;

namespace DrariRia
{
    [Serializable]
    public class StandardFirmafreigaben : List<StandardFirmafreigabe>
    {
        public StandardFirmafreigaben(Firma firma)
        {
            Firma = firma;
        }

        public Firma Firma { get; }
        /// <summary>
        /// Returns true at the first changed entry; an empty list gives false.
        /// </summary>
        public bool Changed
        {
            get
            {
                foreach (var result in this)
                {
                    if (result.Changed)
                    {
                        return true;
                    }
                }

                return false;

            }
        }

        /// <summary>
        /// This is a deferred iterator, so it filters on each enumeration, and changing the list
        /// during that enumeration throws.
        /// </summary>
        public IEnumerable<StandardFirmafreigabe> GetAktive()
        {
            foreach (var result in this)
            {
                if (result.Aktiv)
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Activates only the first entry with a matching FreizugebendeFirmaId. Later duplicates
        /// stay unchanged, and no match changes nothing.
        /// </summary>
        public void ReleaseForFirmaId(long firmaId)
        {
            foreach (var result in this)
            {
                if (result.FreizugebendeFirmaId == firmaId)
                {
                    result.Aktiv = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets Aktiv to false on every entry.
        /// </summary>
        public void GlobalRelease()
        {
            foreach (var result in this)
            {
                result.Aktiv = false;
            }
        }
    }
}
