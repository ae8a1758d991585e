using System;
using System.Collections.Generic;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// List of evaluations in the order of their numbers, as the older Get...Auswertungen
    /// methods of AuswertungManager return it.
    /// </summary>
    [Serializable]
    public class AuswertungCollection<T> : List<T> where T : AuswertungBase
    {
        public AuswertungCollection(IEnumerable<T> auswertungen) : base(auswertungen)
        {
        }
    }
}
