using System;
using System.Collections.Generic;

namespace DrariRia
{
    [Serializable]
    public class FachbereichCollection : Vallalia.ComponentModel.BindingListView<Fachbereich>
    {
        public FachbereichCollection()
            : base()
        {
        }

        public FachbereichCollection(IEnumerable<Fachbereich> fachbereiche)
            : base(new List<Fachbereich>(fachbereiche))
        {
        }

        /// <summary>
        /// The department with this Id; null when the list holds none (caller: NotizManager).
        /// </summary>
        public Fachbereich Find(long id)
        {
            return Find(f => f.Id == id);
        }

        /// <summary>
        /// Drops the departments marked as deleted (Geloescht).
        /// </summary>
        public void RemoveDeleted()
        {
            RemoveAll(f => f.Geloescht);
        }
    }
}
