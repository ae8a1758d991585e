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

        /// <summary>
        /// Lädt die Kostenstellen der Daten (<see cref="Kontodaten.Solmerex"/>), die eine haben und noch nicht geladen sind,
        /// in einem Aufruf; die Daten gelten danach nicht als geändert.
        /// </summary>
        public void LoadSolmerex<TKostenstelle>(IEnumerable<Kontodaten> daten) where TKostenstelle : Kostenstelle, new()
        {
            List<Kontodaten> list = daten.Where(d => d.SolmerexId > 0 && !d.SolmerexLoaded).ToList();
            Dictionary<long, TKostenstelle> kst = GetManager<KostenstelleManager>().LoadList<TKostenstelle>(list.Select(d => d.SolmerexId));
            foreach (Kontodaten d in list)
            {
                if (kst.TryGetValue(d.SolmerexId, out TKostenstelle k))
                    d.SetSolmerex(k, true);
                d.SolmerexLoaded = true;
            }
        }

        /// <summary>Wie <see cref="LoadSolmerex{TKostenstelle}"/>, für die Kostenträger (<see cref="Kontodaten.Ktr"/>).</summary>
        public void LoadKtr<TKostenstelle>(IEnumerable<Kontodaten> daten) where TKostenstelle : Kostenstelle, new()
        {
            List<Kontodaten> list = daten.Where(d => d.KtrId > 0 && !d.KtrLoaded).ToList();
            Dictionary<long, TKostenstelle> ktr = GetManager<KostenstelleManager>().LoadList<TKostenstelle>(list.Select(d => d.KtrId));
            foreach (Kontodaten d in list)
            {
                if (ktr.TryGetValue(d.KtrId, out TKostenstelle k))
                    d.SetKtr(k, true);
                d.KtrLoaded = true;
            }
        }
    }
}
