/*
 * Collects AfA laws, kept unique by Id once they have a positive one, and searches across all
 * their AfA types. Laws are sorted by Paragraph lazily when the collection is enumerated, and Add
 * clears that flag. The type lookups ask each law in turn and stop at the first law that returns a
 * match. FindAfaGesetz returns the law that owns a given type. SetTimeStamp pushes one date into
 * every law and from there into every type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaGesetzCollection : IEnumerable<AfaAfaGesetz>, ISupportInitialize
    {
        #region Felder

        /// <summary>
        /// Null until the first Add.
        /// </summary>
        List<AfaAfaGesetz> list;

        bool isSorted;

        #endregion

        #region CTOR

        public AfaAfaGesetzCollection()
        {

        }
        #region public Methoden

        /// <summary>
        /// Each law forwards the value to its own types, so this sets the date that every type's
        /// IsGueltig reads.
        /// </summary>
        public void SetTimeStamp(DateTime timestamp)
        {
            foreach (var item in list)
            {
                item.TimeStamp = timestamp;
            }
        }

        /// <summary>
        /// Flattens the types of all laws, law by law in current list order, with each law's types
        /// in Bezeichnung order.
        /// </summary>
        public IEnumerable<AfaAfaArt> AfaArten
        {
            get
            {
                foreach (var item in list)
                {
                    foreach (var afaArt in item.AfaArten)
                    {
                        yield return afaArt;
                    }
                }
            }
        }
        /// <summary>
        /// Sum of the per-law type counts.
        /// </summary>
        public int CountAfaArten
        {
            get
            {
                int count = 0;
                foreach (var item in list)
                {
                    count += item.AfaArtenCount;
                }
                return count;
            }
        }
        /// <summary>
        /// These lookups walk the list directly, so laws are searched in insertion order unless an
        /// earlier enumeration has already sorted the list.
        /// </summary>
        public AfaAfaArt FindAfaArt(Guid guid)
        {
            AfaAfaArt art = null;
            foreach (var item in list)
            {
                art = item.FindAfaArt(guid);
                if (art != null)
                    break;
            }
            return art;
        }

        public AfaAfaArt FindAfaArt(long afaCode)
        {
            AfaAfaArt art = null;
            foreach (var item in list)
            {
                art = item.FindAfaArt(afaCode);
                if (art != null)
                    break;
            }
            return art;
        }

        public AfaAfaArt FindAfaArtPerId(long id)
        {
            AfaAfaArt art = null;
            foreach (var item in list)
            {
                art = item.FindAfaArtPerId(id);
                if (art != null)
                    break;
            }
            return art;
        }

        #endregion

        #region Hilfs Methoden

        private void Sort()
        {
            if (list == null)
                return;
            list.Sort((x, y) => x.Paragraph.CompareTo(y.Paragraph));
            isSorted = true;
        }

        #endregion

        #endregion

        /// <summary>
        /// A law with a positive Id is ignored when one with the same Id is held. Laws with Id zero
        /// or below are appended every time.
        /// </summary>
        public void Add(AfaAfaGesetz gesetz)
        {
            if (list == null)
                list = new List<AfaAfaGesetz>();
            if (gesetz.Id > 0)
            {
                if (!Exist(gesetz))
                {
                    list.Add(gesetz);
                    isSorted = false;
                }
            }
            else
            {
                list.Add(gesetz);
                isSorted = false;
            }
        }

        /// <summary>
        /// Matches on Id only.
        /// </summary>
        public bool Exist(AfaAfaGesetz gesetz)
        {
            if (list == null || list.Count == 0)
                return false;
            return list.Exists(f => f.Id == gesetz.Id);
        }

        /// <summary>
        /// Returns the first law with this Id, or null. For an Id of zero or below several laws can
        /// match, and the earliest in list order is returned.
        /// </summary>
        public AfaAfaGesetz Find(long id)
        {
            if (list == null || list.Count == 0)
                return null;
            return list.Find(f => f.Id == id);
        }

        /// <summary>
        /// Enumerates the collection itself, so the laws are sorted by Paragraph before the search.
        /// The first law in that order that owns the type is returned.
        /// </summary>
        public AfaAfaGesetz FindAfaGesetz(Guid afaGuid)
        {
            foreach (var item in this)
            {
                if (item.FindAfaArt(afaGuid) != null)
                    return item;
            }
            return null;
        }

        #region ISupportInitialize Member

        public void BeginInit()
        {
            (list as ISupportInitialize)?.BeginInit();
        }

        public void EndInit()
        {
            (list as ISupportInitialize)?.EndInit();
        }
        #endregion
        #region IEnumerable<AfaAfaGesetz> Member

        public IEnumerator<AfaAfaGesetz> GetEnumerator()
        {
            if (list == null)
                yield break;
            if (!isSorted)
                Sort();
            foreach (var item in list)
            {
                yield return item;
            }
        }

        #endregion
        #region IEnumerable Member

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// A null or empty label gives null at once, before any law is asked.
        /// </summary>
        internal Rechnungswesen.AfaArt FindAfaArt(string bezSteuerlichesVerz)
        {
            AfaAfaArt art = null;
            if (String.IsNullOrEmpty(bezSteuerlichesVerz))
                return null;
            foreach (var item in list)
            {
                art = item.FindAfaArt(bezSteuerlichesVerz);
                if (art != null)
                    break;
            }
            return art;

        }

        /// <summary>
        /// Returns the first special-depreciation type with this label, searching laws in list
        /// order.
        /// </summary>
        internal Rechnungswesen.AfaArt FindSonderAfaArt(string bezSteuerlichesVerz)
        {
            AfaAfaArt art = null;
            foreach (var item in list)
            {
                art = item.FindSonderAfaArt(bezSteuerlichesVerz);
                if (art != null)
                    break;
            }
            return art;

        }
    }
}
