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
    }
}
