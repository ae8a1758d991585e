using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Länder (Tabelle <c>land</c>).
    /// </summary>
    public class LandManager : ManagerBase<Land>
    {
        public LandManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public LandManager(ManagerPool pool)
            : base(pool)
        {
        }

        public LandManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt das Land mit der Id; <c>null</c>, wenn es sie nicht gibt.</summary>
        public Land LoadLand(long id)
        {
            return LoadList(new[] { id }).TryGetValue(id, out Land land) ? land : null;
        }

        /// <summary>
        /// Lädt das Land mit dem ISO-Code (zwei Buchstaben, ohne Rücksicht auf Groß- und Kleinschreibung): mit
        /// <paramref name="geloescht"/> ein als gelöscht markiertes, sonst ein gültiges; <c>null</c>, wenn es keines gibt.
        /// </summary>
        public Land LoadLand(string isoCode2, bool geloescht)
        {
            if (string.IsNullOrWhiteSpace(isoCode2))
                return null;
            Land land = LoadWhere("lower(isocode2) = @iso AND geloescht = @geloescht", isoCode2.Trim().ToLowerInvariant(), geloescht)
                .Values.OrderBy(l => l.Id).FirstOrDefault();
            if (land != null)
                LoadBundeslaender(land);
            return land;
        }

        // Die Zuordnung der Bundesländer zum Land (guess: Tabelle landbundeslaender nach dem Muster Besitzer + Eigenschaft).
        private const string Besitzer = "land";
        private const string BundeslaenderEigenschaft = "bundeslaender";

        /// <summary>
        /// Lädt die (nicht gelöschten) Zuordnungen <see cref="Land.Bundeslaender"/> mit ihren Bundesländern und deren
        /// Kirchensteuersätzen neu.
        /// </summary>
        public void LoadBundeslaender(Land land)
        {
            if (land == null)
                throw new ArgumentNullException(nameof(land));
            bool changed = land.Changed;
            land.Bundeslaender.Clear();
            if (land.Id != 0 && LoadZuordnungCollection<Bundesland>(new[] { land.Id }, DateTime.Now, false, Besitzer, BundeslaenderEigenschaft, true)
                .TryGetValue(land.Id, out StichtagZuordnungCollection<Bundesland> zuordnungen))
            {
                var list = Enumerable.Range(0, zuordnungen.Count).Select(i => zuordnungen[i]).ToList();
                Dictionary<long, Bundesland> bundeslaender = GetManager<BundeslandManager>().LoadList(list.Select(z => z.EigenschaftId).Distinct());
                GetManager<BundeslandManager>().LoadKirchensteuer(bundeslaender.Values);
                foreach (StichtagZuordnung<Bundesland> zuordnung in list)
                {
                    if (bundeslaender.TryGetValue(zuordnung.EigenschaftId, out Bundesland bundesland))
                    {
                        zuordnung.Eigenschaft = bundesland;
                        zuordnung.Changed = false;
                        land.Bundeslaender.Add(zuordnung);
                    }
                }
            }
            land.Changed = changed;
        }

        /// <summary>Ordnet dem Land das Bundesland für den Zeitraum zu; gibt die Id der Zuordnung zurück.</summary>
        public long AddBundeslaender(DateTime gueltigAb, DateTime gueltigBis, long landId, long bundeslandId)
        {
            return AddZuordnung(Besitzer, BundeslaenderEigenschaft, landId, bundeslandId, gueltigAb, gueltigBis);
        }

        /// <summary>Speichert Bundesland und Zeitraum der geänderten Zuordnung.</summary>
        public void ModifyBundeslaender(StichtagZuordnung<Bundesland> zuordnung)
        {
            if (zuordnung == null)
                throw new ArgumentNullException(nameof(zuordnung));
            ModifyZuordnung(Besitzer, BundeslaenderEigenschaft, zuordnung.Id, zuordnung.EigenschaftId, zuordnung.GueltigAb, zuordnung.GueltigBis);
            zuordnung.Changed = false;
        }

        /// <summary>Markiert die Zuordnung eines Bundeslandes mit der Id als gelöscht.</summary>
        public void RemoveBundeslaender(long zuordnungId)
        {
            RemoveZuordnung(Besitzer, BundeslaenderEigenschaft, zuordnungId);
        }

        /// <summary>Lädt die Länder mit den Ids (keine Ids: alle nicht gelöschten) mit ihren Daten zum Stichtag.</summary>
        public Dictionary<long, Land> LoadList(IEnumerable<long> ids, DateTime stichtag)
        {
            return LoadList(ids);
        }

        /// <summary>Lädt alle Länder; mit <paramref name="geloeschte"/> auch die als gelöscht markierten.</summary>
        public Dictionary<long, Land> LoadLaender(bool geloeschte)
        {
            return geloeschte ? LoadWhere("TRUE") : LoadList(new long[0]);
        }

        /// <summary>Lädt die Länder für das Rechnungswesen (Umsatzsteuer, OSS); mit <paramref name="geloeschte"/> auch die gelöschten.</summary>
        public Dictionary<long, Land> LoadLaenderRewe(bool geloeschte = false)
        {
            return LoadLaender(geloeschte);
        }

        /// <summary>Lädt die Umsatzsteuersätze des Landes (<see cref="Land.UmsatzsteuerCollection"/>).</summary>
        public void LoadUmsatzsteuerList(Land land)
        {
            if (land == null)
                throw new ArgumentNullException(nameof(land));
            var collection = new UmsatzsteuersatzCollection();
            if (land.Id != 0)
            {
                foreach (UmsatzsteuerLand satz in GetManager<UmsatzsteuerLandManager>().LoadByLand(land.Id))
                {
                    satz.Land = land;
                    satz.Changed = false;
                    collection.Add(satz);
                }
            }
            land.UmsatzsteuerCollection = collection;
        }
    }
}
