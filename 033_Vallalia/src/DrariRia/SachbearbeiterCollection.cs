/*
 * Non-generic wrapper over SachbearbeiterCollection<Sachbearbeiter>. Its filter methods return
 * this concrete type by copying the base result into a new list.
 */
using System;
using System.Collections.Generic;

namespace DrariRia
{
    [Serializable]
    public class SachbearbeiterCollection : SachbearbeiterCollection<Sachbearbeiter>
    {
        public SachbearbeiterCollection(List<Sachbearbeiter> sachbearbeiter)
            : base(sachbearbeiter)
        {
        }

        public SachbearbeiterCollection()
            : base()
        {
        }

        /// <summary>
        /// Declared with new rather than override, so a call through a base-typed reference runs
        /// the base method and gets its return type.
        /// </summary>
        new public SachbearbeiterCollection 
            GetForFirmen(IEnumerable<long> firmenIds, bool includeDeleted, bool includeNoRole)
        {        
            return new SachbearbeiterCollection(new List<Sachbearbeiter>(
                base.GetForFirmen(firmenIds, includeDeleted, includeNoRole)));
        }

        new public SachbearbeiterCollection GetNotDeleted()
        {
            return new SachbearbeiterCollection(new List<Sachbearbeiter>(
                base.GetNotDeleted()));
        }

    }
}
