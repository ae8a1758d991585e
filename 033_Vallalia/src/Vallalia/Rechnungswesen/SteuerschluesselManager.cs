using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Steuerschlüssel der Archive (Tabelle steuerschluessel) mit ihren datierten Daten
    /// (steuerschluesseldaten).
    /// </summary>
    public class SteuerschluesselManager : ManagerBase<Steuerschluessel>
    {
        public SteuerschluesselManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public SteuerschluesselManager(ManagerPool pool)
            : base(pool)
        {
        }

        public SteuerschluesselManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Steuerschlüssel des Archivs (<c>Alle</c>: aller Archive) mit ihren Daten, nach Nummer.</summary>
        public SortedDictionary<int, Steuerschluessel> LoadSteuerschluessel(ArchivKennzeichnen archivKz)
        {
            var list = (archivKz == ArchivKennzeichnen.Alle ? LoadWhere("TRUE") : LoadWhere("archivkz = @ArchivKz", archivKz)).Values.OrderBy(s => s.Id).ToList();
            LoadSteuerschluesseldaten(list);
            var result = new SortedDictionary<int, Steuerschluessel>();
            foreach (Steuerschluessel sts in list)
            {
                if (!result.ContainsKey(sts.Nummer))
                    result.Add(sts.Nummer, sts);
            }
            return result;
        }

        /// <summary>
        /// Die aus dem Archiv übernommenen Steuerschlüssel des Kanzleiarchivs: Id des Archiv-Steuerschlüssels → Id im
        /// Kanzleiarchiv.
        /// </summary>
        public Dictionary<long, long> LoadKanzleiArchivSteuerschluessel(bool loadDeleted)
        {
            var result = new Dictionary<long, long>();
            foreach (Steuerschluessel sts in LoadWhere<Steuerschluessel>(loadDeleted, "archivkz = @ArchivKz", ArchivKennzeichnen.Kanzlei)
                .Values.OrderBy(s => s.Geloescht).ThenBy(s => s.Id))
            {
                if (sts.ArchivStsId != 0 && !result.ContainsKey(sts.ArchivStsId))
                    result.Add(sts.ArchivStsId, sts.Id);
            }
            return result;
        }

        /// <summary>Die Steuerschlüssel mit den Ids und ihren Daten, nach Id.</summary>
        public Dictionary<long, Steuerschluessel> LoadSteuerschluessel(IEnumerable<long> ids)
        {
            long[] list = (ids ?? Enumerable.Empty<long>()).Where(id => id != 0).Distinct().ToArray();
            if (list.Length == 0)
                return new Dictionary<long, Steuerschluessel>();
            Dictionary<long, Steuerschluessel> result = LoadList(list);
            LoadSteuerschluesseldaten(result.Values);
            return result;
        }

        /// <summary>Der Steuerschlüssel mit der Id und seinen Daten; <c>null</c>, wenn es ihn nicht gibt.</summary>
        public Steuerschluessel LoadSteuerschluessel(long id)
        {
            return LoadSteuerschluessel(new[] { id }).TryGetValue(id, out Steuerschluessel sts) ? sts : null;
        }

        /// <summary>Lädt die datierten Daten der Steuerschlüssel.</summary>
        public void LoadSteuerschluesseldaten(IEnumerable<Steuerschluessel> steuerschluessel)
        {
            List<Steuerschluessel> list = steuerschluessel.Where(s => s.Id != 0).ToList();
            long[] ids = list.Select(s => s.Id).Distinct().ToArray();
            if (ids.Length == 0)
                return;
            var daten = GetManager<SteuerschluesseldatenManager>().LoadBySteuerschluessel(ids);
            foreach (Steuerschluessel sts in list)
            {
                var items = daten.Where(d => d.SteuerschluesselId == sts.Id).OrderBy(d => d.GueltigAb).ToList();
                foreach (Steuerschluesseldaten item in items)
                    item.SetSteuerschluessel(sts, false);
#pragma warning disable CS0618
                sts.SetDaten(items);
#pragma warning restore CS0618
                sts.DatenLoaded = true;
            }
        }

        /// <summary>Speichert die Steuerschlüssel mit ihren Daten.</summary>
        public void SaveSteuerschluessel(IEnumerable<Steuerschluessel> steuerschluessel)
        {
            if (steuerschluessel == null)
                throw new ArgumentNullException(nameof(steuerschluessel));
            var datenManager = GetManager<SteuerschluesseldatenManager>();
            using (VallaliaDbTransaction transaction = StartTransaction())
            {
                foreach (Steuerschluessel sts in steuerschluessel.ToList())
                {
                    Save(sts);
                    if (sts.Geloescht)
                        continue;
                    foreach (Steuerschluesseldaten daten in sts.Daten)
                    {
                        if (daten.SteuerschluesselId != sts.Id)
                            daten.SetSteuerschluessel(sts, false);
                        datenManager.Save(daten);
                    }
                }
                transaction?.Commit();
            }
        }
    }
}
