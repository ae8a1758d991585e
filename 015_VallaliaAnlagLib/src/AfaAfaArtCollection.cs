/*
 * Keeps the AfA types of one law, unique by AfaArtGuid, and hands them out sorted by Bezeichnung.
 * The list is created on the first Add and sorted lazily: Add clears isSorted, and the next
 * enumeration sorts the list in place before yielding. SetTimeStamp pushes one timestamp onto
 * every held type, and their validity check reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaArtCollection : IEnumerable<AfaAfaArt>, ISupportInitialize
    {
        #region Felder
        /// <summary>
        /// Null until the first Add; every member treats null as empty.
        /// </summary>
        List<AfaAfaArt> list;

        bool isSorted;

        #endregion

        #region CTOR

        public AfaAfaArtCollection()
        {
        }

        #endregion

        #region public Methoden

        /// <summary>
        /// A type whose AfaArtGuid is already held is ignored, and the sort flag stays as it was.
        /// </summary>
        public void Add(AfaAfaArt afaart)
        {
            if (list == null)
                list = new List<AfaAfaArt>();
            if (!Exist(afaart))
            {
                list.Add(afaart);
                isSorted = false;
            }
        }

        /// <summary>
        /// Removes only the first type with a matching AfaArtGuid. Returning right after the
        /// removal keeps the foreach from resuming on a changed list, which would throw. Removal
        /// keeps the order intact, so isSorted is left alone.
        /// </summary>
        public bool Remove(AfaAfaArt afaart)
        {
            if (list == null)
                return false;
            foreach (var afa in list)
            {
                if (afa.AfaArtGuid.Equals(afaart.AfaArtGuid))
                {
                    list.Remove(afa);
                    return true;
                }
            }
            return false;
        }

        public bool Exist(AfaAfaArt afaart)
        {
            if (list == null || list.Count == 0)
                return false;
            return list.Exists(f => f.AfaArtGuid.Equals(afaart.AfaArtGuid));
        }
        #endregion

        #region public Properties

        public int AfaArtenCount
        {
            get
            {
                if (list != null)
                    return list.Count;
                return 0;
            }
        }

        #endregion

        #region Hilfs Methoden

        private void Sort()
        {
            if (list == null)
                return;
            // string.CompareTo compares by the current culture, so the order can differ between
            // cultures.
            list.Sort((x, y) => x.Bezeichnung.CompareTo(y.Bezeichnung));
            isSorted = true;
        }

        #endregion

        #region ISupportInitialize Member

        public void BeginInit()
        {
            if (list is ISupportInitialize) ((ISupportInitialize)list).BeginInit();
        }

        public void EndInit()
        {
            if (list is ISupportInitialize) ((ISupportInitialize)list).EndInit();
        }

        #endregion

        #region IEnumerable<AfaAfaArt> Member

        /// <summary>
        /// Because sorting happens here, the first enumeration after an Add reorders the underlying
        /// list itself.
        /// </summary>
        public IEnumerator<AfaAfaArt> GetEnumerator()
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

        internal void SetTimeStamp(DateTime timestamp)
        {
            if (list != null)
                list.ForEach((item) =>
                {
                    item.TimeStamp = timestamp;
                });
        }
    }
}
