using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Pauschalen nach ihrer Nummer (ID), in der Reihenfolge des Einlesens.
    /// Aus dem Aufrufer (PauschalenManager.LoadPauschalen) geschrieben.
    /// </summary>
    [Serializable]
    public class PauschalenListe<T> : KeyedCollection<int, T> where T : PauschaleBase
    {
        public PauschalenListe(IEnumerable<T> pauschalen)
        {
            foreach (T pauschale in pauschalen)
                Add(pauschale);
        }

        /// <summary>Sucht die Pauschale mit der Nummer.</summary>
        public bool TryGetPauschale(int id, out T pauschale)
        {
            if (Dictionary != null)
                return Dictionary.TryGetValue(id, out pauschale);
            // Without a dictionary (empty list) the items are searched directly.
            foreach (T item in Items)
            {
                if (item.ID == id)
                {
                    pauschale = item;
                    return true;
                }
            }
            pauschale = null;
            return false;
        }

        protected override int GetKeyForItem(T item)
        {
            return item.ID;
        }
    }
}
