using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Kostenstellen und Kostenträger der Mandanten (Tabelle kostenstelle, <see cref="Kostenstelle.IstKtr"/>
    /// unterscheidet sie) und ihre Gruppen (Tabelle kostenstellengruppe).
    /// </summary>
    public class KostenstelleManager : ManagerBase<Kostenstelle>
    {
        public KostenstelleManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KostenstelleManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KostenstelleManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Kostenstellen des Mandanten nach Nummer.</summary>
        public SortedDictionary<long, Kostenstelle> LoadKostenstellenMandant(long mandantId)
        {
            return ByNummer(LoadWhere("mandantid = @MandantId AND istktr = @IstKtr", mandantId, false).Values);
        }

        /// <summary>Die Kostenträger des Mandanten nach Nummer.</summary>
        public SortedDictionary<long, Kostenstelle> LoadKostentraegerMandant(long mandantId)
        {
            return ByNummer(LoadWhere("mandantid = @MandantId AND istktr = @IstKtr", mandantId, true).Values);
        }

        public bool HasMandantKostenstellen(long mandantId)
        {
            return LoadKostenstellenMandant(mandantId).Count > 0;
        }

        public bool HasMandantKostentraeger(long mandantId)
        {
            return LoadKostentraegerMandant(mandantId).Count > 0;
        }

        /// <summary>Die Kostenstelle (oder den Kostenträger) mit der Id; <c>null</c>, wenn es sie nicht gibt.</summary>
        public Kostenstelle LoadKostenstelleTraeger(long id)
        {
            return LoadList(new[] { id }).TryGetValue(id, out Kostenstelle kst) && !kst.Geloescht ? kst : null;
        }

        /// <summary>Die Id der Kostenstelle (des Kostenträgers) des Mandanten mit der Nummer; 0, wenn es keine gibt.</summary>
        public long ExistsKostenstelleTraeger(long nummer, bool istKtr, long mandantId)
        {
            return LoadWhere("mandantid = @MandantId AND istktr = @IstKtr AND nummer = @Nummer", mandantId, istKtr, nummer).Keys.DefaultIfEmpty(0).Min();
        }

        public void SaveKostenstelleTraeger(Kostenstelle kostenstelle)
        {
            Save(kostenstelle);
        }

        #region Gruppen

        public SortedDictionary<long, Kostenstellengruppe> LoadKostenstellengruppenMandant(long mandantId)
        {
            return GetManager<KostenstellengruppeManager>().LoadMandant(mandantId, false);
        }

        public SortedDictionary<long, Kostenstellengruppe> LoadKostentraegergruppenMandant(long mandantId)
        {
            return GetManager<KostenstellengruppeManager>().LoadMandant(mandantId, true);
        }

        public Kostenstellengruppe LoadGruppe(long id)
        {
            return GetManager<KostenstellengruppeManager>().LoadList(new[] { id }).TryGetValue(id, out Kostenstellengruppe gruppe) && !gruppe.Geloescht ? gruppe : null;
        }

        /// <summary>Die Id der Gruppe des Mandanten mit der Nummer; 0, wenn es keine gibt.</summary>
        public long ExistsGruppe(long nummer, bool istKtr, long mandantId)
        {
            return GetManager<KostenstellengruppeManager>().LoadMandant(mandantId, istKtr).TryGetValue(nummer, out Kostenstellengruppe gruppe) ? gruppe.Id : 0;
        }

        public void SaveGruppe(Kostenstellengruppe gruppe)
        {
            GetManager<KostenstellengruppeManager>().Save(gruppe);
        }

        public bool RemoveGruppe(long id)
        {
            return GetManager<KostenstellengruppeManager>().RemoveExisting(id);
        }

        #endregion

        private static SortedDictionary<long, Kostenstelle> ByNummer(IEnumerable<Kostenstelle> kostenstellen)
        {
            var result = new SortedDictionary<long, Kostenstelle>();
            foreach (Kostenstelle kst in kostenstellen.OrderBy(k => k.Id))
            {
                if (!result.ContainsKey(kst.Nummer))
                    result.Add(kst.Nummer, kst);
            }
            return result;
        }
    }
}
