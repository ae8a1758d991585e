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
        /// Drops the departments marked as deleted (Geloescht).
        /// </summary>
        public void RemoveDeleted()
        {
            RemoveAll(f => f.Geloescht);
        }
    }
}
