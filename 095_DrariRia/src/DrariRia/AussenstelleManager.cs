using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Außenstellen (Laden und Speichern).
    /// </summary>
    public class AussenstelleManager : ManagerBase<Aussenstelle>
    {
        public AussenstelleManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die Anschriften der Außenstellen. Eine Anschrift hat keine Daten zum Stichtag; <paramref name="stichtag"/>
        /// ändert daher nichts am Ergebnis.
        /// </summary>
        public void LoadAnschrift(List<Aussenstelle> aussenstellen, DateTime stichtag)
        {
            if (aussenstellen == null)
                throw new ArgumentNullException(nameof(aussenstellen));
            long[] ids = aussenstellen.Select(a => a.AnschriftId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, Anschrift> anschriften = ids.Length == 0 ? new Dictionary<long, Anschrift>() : GetManager<AnschriftManager>().LoadList(ids);
            foreach (Aussenstelle aussenstelle in aussenstellen)
            {
                bool changed = aussenstelle.Changed;
                if (anschriften.TryGetValue(aussenstelle.AnschriftId, out Anschrift anschrift))
                    aussenstelle.Anschrift = anschrift;
                aussenstelle.AnschriftLoaded = true;
                aussenstelle.Changed = changed;
            }
        }
    }
}
