/*
 * Keeps IMandantContainer entries in a list for order and index access, plus a dictionary keyed by
 * Id for lookups. The IList members update both stores so that each Id maps to the entry held in
 * the list. Add and Insert ignore an item whose Id is already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using vallalia.workflow3.ui.Interfaces;
using Mandant = DrariRia.Mandant;

namespace vallalia.workflow3online.Models
{
    [Serializable]
    public sealed class MandantenContainer : IList<IMandantContainer>
    {
        private readonly IDataModel _dataModel;
        /// <summary>
        /// Must stay in step with _mandantenList; Contains and GetMandant read only this
        /// dictionary.
        /// </summary>
        private readonly Dictionary<long, IMandantContainer> _mandantenDict = new Dictionary<long, IMandantContainer>();
        private readonly List<IMandantContainer> _mandantenList = new List<IMandantContainer>();

        public MandantenContainer(IDataModel dataModel)
        {
            _dataModel = dataModel;
        }

        /// <summary>
        /// Unlike Add, this appends without a duplicate check and then re-indexes the whole list.
        /// If two Mandanten share an Id, both stay in the list and the dictionary keeps the later
        /// one.
        /// </summary>
        public void AddMandanten(IEnumerable<Mandant> mandantenListe)
        {
            _mandantenList.AddRange(mandantenListe.Select(m => new MandantContainer(_dataModel, m)));
            foreach (IMandantContainer mandantContainer in _mandantenList)
            {
                _mandantenDict[mandantContainer.Id] = mandantContainer;
            }
        }

        public IMandantContainer GetMandant(long mandantenId)
        {
            // Returns null for an unknown Id instead of throwing.
            return _mandantenDict.TryGetValue(mandantenId, out var mandant) ? mandant : null;
        }

        #region IList Members

        public IEnumerator<IMandantContainer> GetEnumerator()
        {
            return _mandantenList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A second item with an existing Id is silently dropped, so Count does not grow.
        /// </summary>
        public void Add(IMandantContainer item)
        {
            if (_mandantenDict.ContainsKey(item.Id))
            {
                return;
            }

            _mandantenDict[item.Id] = item;
            _mandantenList.Add(item);
        }

        public void Clear()
        {
            _mandantenList.Clear();
            _mandantenDict.Clear();
        }

        /// <summary>
        /// Matches by Id, not by reference, so a different container with the same Id counts as
        /// contained.
        /// </summary>
        public bool Contains(IMandantContainer item)
        {
            return _mandantenDict.ContainsKey(item.Id);
        }

        public void CopyTo(IMandantContainer[] array, int arrayIndex)
        {
            _mandantenList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// The list removes by the item's equality; the dictionary entry is then dropped by Id.
        /// </summary>
        public bool Remove(IMandantContainer item)
        {
            if (!_mandantenList.Remove(item))
            {
                return false;
            }

            _mandantenDict.Remove(item.Id);
            return true;
        }

        public int Count => _mandantenList.Count;
        public bool IsReadOnly => false;

        public int IndexOf(IMandantContainer item)
        {
            return _mandantenList.IndexOf(item);
        }

        /// <summary>
        /// The duplicate check mirrors Add; an out-of-range index throws from the list after the
        /// check.
        /// </summary>
        public void Insert(int index, IMandantContainer item)
        {
            if (_mandantenDict.ContainsKey(item.Id))
            {
                return;
            }

            _mandantenList.Insert(index, item);
            _mandantenDict[item.Id] = item;
        }

        public void RemoveAt(int index)
        {
            _mandantenDict.Remove(_mandantenList[index].Id);
            _mandantenList.RemoveAt(index);
        }

        public IMandantContainer this[int index]
        {
            get => _mandantenList[index];
            // The old entry's Id is unindexed before the new value is stored; a null value is
            // allowed in the list but never indexed.
            set
            {
                if (_mandantenList[index] != null)
                {
                    _mandantenDict.Remove(_mandantenList[index].Id);
                }

                _mandantenList[index] = value;
                if (value != null)
                {
                    _mandantenDict[value.Id] = value;
                }
            }
        }

        #endregion
    }
}
