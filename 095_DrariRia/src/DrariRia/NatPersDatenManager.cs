using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Daten zum Stichtag der Personen (<see cref="NatPersDaten"/>, Tabelle <c>personendaten</c>).
    /// </summary>
    public class NatPersDatenManager : ManagerBase<NatPersDaten>
    {
        public NatPersDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public NatPersDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public NatPersDatenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    
        /// <summary>
        /// Lädt die Ehegatten der Daten (als <typeparamref name="T"/>, mit ihren Daten) und setzt sie, ohne die Daten als geändert zu markieren.
        /// </summary>
        public void LoadEhegatte<T>(IEnumerable<NatPersDaten> daten, InstanceCreatedDelegate<T> instanceCreated) where T : NatuerlichePerson, new()
        {
            List<NatPersDaten> list = daten.ToList();
            long[] ids = list.Select(d => d.EhegatteId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, T> personen = ids.Length == 0 ? new Dictionary<long, T>()
                : GetManager<NatuerlichePersonManager>().LoadList<T>(ids, instanceCreated, false);
            if (personen.Count > 0)
                GetManager<NatuerlichePersonManager>().LoadDaten(personen.Values.Cast<NatuerlichePerson>());
            foreach (NatPersDaten item in list)
            {
                personen.TryGetValue(item.EhegatteId, out T ehegatte);
                if (ehegatte != null)
                    item.SetEhegatte(ehegatte, false);
                item.EhegatteLoaded = true;
            }
        }

        /// <summary>
        /// Lädt den Ehegatten der Daten; ist er schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadEhegatte(NatPersDaten daten, bool reload)
        {
            if (daten == null)
                throw new ArgumentNullException(nameof(daten));
            if (daten.EhegatteLoaded && !reload)
                return;
            LoadEhegatte<NatuerlichePerson>(new[] { daten }, null);
        }

        /// <summary>
        /// Lädt die Staatsangehörigkeiten der Daten (als <typeparamref name="T"/>) und setzt sie, ohne die Daten als geändert zu markieren.
        /// </summary>
        public void LoadStaatsangehoerig<T>(IEnumerable<NatPersDaten> daten, InstanceCreatedDelegate<T> instanceCreated) where T : Land, new()
        {
            List<NatPersDaten> list = daten.ToList();
            long[] ids = list.Select(d => d.StaatsangehoerigId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, T> laender = ids.Length == 0 ? new Dictionary<long, T>()
                : GetManager<LandManager>().LoadList<T>(ids, instanceCreated, false);
            foreach (NatPersDaten item in list)
            {
                laender.TryGetValue(item.StaatsangehoerigId, out T land);
                if (land != null)
                    item.SetStaatsangehoerig(land, false);
                item.StaatsangehoerigLoaded = true;
            }
        }
    }
}
