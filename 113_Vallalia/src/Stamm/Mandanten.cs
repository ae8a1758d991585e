/*
 * Stores Mandant objects by number. Adding a second client with the same number replaces the
 * first, and null is ignored. Enumeration yields the stored clients in dictionary order. Clone
 * builds a new table that holds the same Mandant objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    [Serializable]
    public class Mandanten : IEnumerable, ICloneable
    {
        private readonly Dictionary<uint, Mandant> table;

        public Mandanten()
        {
            table = new Dictionary<uint, Mandant>();
        }


        /// <summary>
        /// Überschreibt vorhandene Einträge
        /// </summary>
        public void AddMandant(Mandant Mand)
        {
            if (Mand != null)
            {
                // The existing entry is removed before Add, because Dictionary.Add would throw on
                // a duplicate key.
                if (table.ContainsKey(Mand.Nummer))
                {
                    table.Remove(Mand.Nummer);
                }
                table.Add(Mand.Nummer, Mand);
            }
        }

        public void RemoveMandant(Mandant Mand)
        {
            if (Mand != null && table.ContainsKey(Mand.Nummer))
            {
                table.Remove(Mand.Nummer);
            }
        }

        public void Clear()
        {
            table.Clear();
        }

        [CLSCompliant(false)]
        public Mandant GetMandant(uint MdtNr)
        {
            if (table.ContainsKey(MdtNr))
            {
                return table[MdtNr];
            }
            return null;
        }

        [CLSCompliant(false)]
        public bool ExistMandant(uint MdtNr)
        {
            return table.ContainsKey(MdtNr);
        }

        public void ExlucdeMandanten(Mandanten ExcludeList)
        {
            if (ExcludeList != null)
            {
                // Removes by number, so an entry goes even if the exclude list holds a different
                // object with that number; a null list changes nothing.
                foreach (Mandant m in ExcludeList)
                {
                    if (table.ContainsKey(m.Nummer))
                    {
                        table.Remove(m.Nummer);
                    }
                }
            }
        }

        public int Count
        {
            get { return table.Count; }
        }

        #region IEnumerable Member

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((ICollection<Mandant>)table.Values).GetEnumerator();
        }

        #endregion

        #region ICloneable Member

        public object Clone()
        {
            var neu = new Mandanten();
            foreach (var item in table.Values)
            {
                neu.AddMandant(item);
            }
            return neu;
        }

        #endregion
    }
}
