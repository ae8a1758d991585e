using System;
using System.Collections.Generic;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Beziehungsarten (Laden und Speichern).
    /// </summary>
    public class BeziehungsartManager : ManagerBase<Beziehungsart>
    {
        public BeziehungsartManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BeziehungsartManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die Beziehungsarten mit den <paramref name="ids"/>, ohne Ids alle nicht gelöschten. Beziehungsarten haben keine
        /// Daten zum Stichtag; <paramref name="stichtag"/> ändert nichts am Ergebnis.
        /// </summary>
        public Dictionary<long, Beziehungsart> LoadList(IEnumerable<long> ids, DateTime stichtag)
        {
            return LoadList(ids);
        }
    }
}
