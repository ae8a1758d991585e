using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Beraterdaten (Laden und Speichern).
    /// </summary>
    public class BeraterdatenManager : ManagerBase<Beraterdaten>
    {
        public BeraterdatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BeraterdatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Gibt die Ids der nicht gelöschten Beraterdaten zurück.
        /// </summary>
        /// <returns><c>true</c>, wenn es welche gibt.</returns>
        public bool ValidBeraterdaten(out List<long> ids)
        {
            ids = LoadList(null).Keys.ToList();
            return ids.Count > 0;
        }

        /// <summary>
        /// Lädt die Beraterdaten mit den <paramref name="ids"/> als <typeparamref name="T"/>.
        /// </summary>
        public List<T> LoadBeraterdaten<T>(IEnumerable<long> ids) where T : Beraterdaten, new()
        {
            return LoadList<T>(ids).Values.ToList();
        }

        /// <summary>
        /// Lädt das Land der Beraterdaten als <typeparamref name="TLand"/> (jedes Land einmal). Der Änderungsstand der
        /// Beraterdaten bleibt.
        /// </summary>
        public void LoadLand<TLand>(IEnumerable<BeraterdatenBase> beraterdaten) where TLand : Land, new()
        {
            List<BeraterdatenBase> list = beraterdaten.Where(b => b != null).ToList();
            long[] ids = list.Select(b => b.LandId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, TLand> laender = ids.Length == 0 ? new Dictionary<long, TLand>() : GetManager<LandManager>().LoadList<TLand>(ids);
            foreach (BeraterdatenBase berater in list)
            {
                bool changed = berater.Changed;
                if (laender.TryGetValue(berater.LandId, out TLand land))
                    berater.SetLand(land, false);
                berater.LandLoaded = true;
                berater.Changed = changed;
            }
        }
    }
}
