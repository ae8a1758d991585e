using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die datierten Daten der Sachkonten (Tabelle kontodaten), für <see cref="SachkontenManager"/>.
    /// </summary>
    public class SachkontodatenManager : ManagerBase<Sachkontodaten>
    {
        public SachkontodatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die Daten der Konten, nach Konto.</summary>
        internal Dictionary<long, List<Sachkontodaten>> LoadByKonten(IEnumerable<long> kontoIds)
        {
            var result = new Dictionary<long, List<Sachkontodaten>>();
            long[] ids = kontoIds.Distinct().ToArray();
            if (ids.Length == 0)
                return result;
            foreach (Sachkontodaten daten in LoadWhere("kontoid IN (" + SachkontenManager.Placeholders("k", ids.Length) + ")", ids.Cast<object>().ToArray()).Values)
            {
                if (!result.TryGetValue(daten.KontoId, out List<Sachkontodaten> list))
                    result.Add(daten.KontoId, list = new List<Sachkontodaten>());
                list.Add(daten);
            }
            return result;
        }
    }
}
