using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Daten zum Stichtag der Personen (<see cref="JurPersDaten"/>, Tabelle <c>personendaten</c>).
    /// </summary>
    public class JurPersDatenManager : ManagerBase<JurPersDaten>
    {
        public JurPersDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public JurPersDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public JurPersDatenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    
        /// <summary>
        /// Lädt die juristischen Personen, mit denen die Daten fusioniert sind, zum Stichtag mit ihren Daten und setzt sie, ohne die
        /// Daten als geändert zu markieren.
        /// </summary>
        public void LoadFusionMit(IEnumerable<JurPersDaten> daten, DateTime stichtag)
        {
            List<JurPersDaten> list = daten.ToList();
            long[] ids = list.Select(d => d.FusionMitId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, JuristischePerson> personen = ids.Length == 0 ? new Dictionary<long, JuristischePerson>()
                : GetManager<JuristischePersonManager>().LoadList<JuristischePerson>(ids, stichtag);
            if (personen.Count > 0)
                GetManager<JuristischePersonManager>().LoadDaten(personen.Values);
            foreach (JurPersDaten item in list)
            {
                personen.TryGetValue(item.FusionMitId, out JuristischePerson person);
                if (person != null)
                    item.SetFusionMit(person, false);
                item.FusionMitLoaded = true;
            }
        }

        /// <summary>
        /// Lädt die juristische Person, mit der die Daten fusioniert sind; ist sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadFusionMit(JurPersDaten daten, bool reload)
        {
            if (daten == null)
                throw new ArgumentNullException(nameof(daten));
            if (daten.FusionMitLoaded && !reload)
                return;
            LoadFusionMit(new[] { daten }, DateTime.Now);
        }
    }
}
