using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgPosition"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgPositionManager : ManagerBase<WgPosition>
    {
        public WgPositionManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgPositionManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgPositionManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Tabelle und die Zuordnungstabellen, die die SQL des Managers liest.</summary>
        protected override void EnsureTables(Type[] entities)
        {
            base.EnsureTables(entities);
            EnsureZuordnungTable("wgposition", "wgkonten");
            EnsureZuordnungTable("wgposition", "wgestbereiche");
        }

        /// <summary>
        /// Lädt die (nicht gelöschten) Zuordnungen <see cref="WgPosition.WgKonten"/> mit ihren Zeiträumen (Tabelle wgpositionwgkonten);
        /// schon geladene nur mit <paramref name="reload"/> noch einmal.
        /// </summary>
        public void LoadWgKonten(WgPosition obj, bool reload, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (obj == null || (obj.WgKontenLoaded && !reload))
                return;
            obj.WgKonten.Clear();
            if (obj.Id != 0 && LoadZuordnungCollection<WgKonto>(new[] { obj.Id }, DateTime.Now, false, "wgposition", "wgkonten", true, cancellationToken)
                .TryGetValue(obj.Id, out StichtagZuordnungCollection<WgKonto> zuordnungen))
            {
                var list = Enumerable.Range(0, zuordnungen.Count).Select(i => zuordnungen[i]).ToList();
                var elemente = GetManager<WgKontoManager>().LoadList(list.Select(z => z.EigenschaftId), cancellationToken);
                foreach (StichtagZuordnung<WgKonto> zuordnung in list)
                {
                    if (elemente.TryGetValue(zuordnung.EigenschaftId, out WgKonto element))
                    {
                        zuordnung.Eigenschaft = element;
                        zuordnung.Changed = false;
                        obj.AddWgKonten(zuordnung);
                    }
                }
            }
            obj.WgKontenLoaded = true;
        }

        /// <summary>
        /// Lädt die (nicht gelöschten) Zuordnungen <see cref="WgPosition.WgEstBereiche"/> mit ihren Zeiträumen (Tabelle wgpositionwgestbereiche);
        /// schon geladene nur mit <paramref name="reload"/> noch einmal.
        /// </summary>
        public void LoadWgEstBereiche(WgPosition obj, bool reload, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (obj == null || (obj.WgEstBereicheLoaded && !reload))
                return;
            obj.WgEstBereiche.Clear();
            if (obj.Id != 0 && LoadZuordnungCollection<WgEstBereich>(new[] { obj.Id }, DateTime.Now, false, "wgposition", "wgestbereiche", true, cancellationToken)
                .TryGetValue(obj.Id, out StichtagZuordnungCollection<WgEstBereich> zuordnungen))
            {
                var list = Enumerable.Range(0, zuordnungen.Count).Select(i => zuordnungen[i]).ToList();
                var elemente = GetManager<WgEstBereichManager>().LoadList(list.Select(z => z.EigenschaftId), cancellationToken);
                foreach (StichtagZuordnung<WgEstBereich> zuordnung in list)
                {
                    if (elemente.TryGetValue(zuordnung.EigenschaftId, out WgEstBereich element))
                    {
                        zuordnung.Eigenschaft = element;
                        zuordnung.Changed = false;
                        obj.AddWgEstBereiche(zuordnung);
                    }
                }
            }
            obj.WgEstBereicheLoaded = true;
        }

        /// <summary>Die Positionen des Mandanten (Id), nach ihrer Reihenfolge; gelöschte nur mit <paramref name="includeDeleted"/>.</summary>
        public IEnumerable<T> LoadWgPositionObjects<T>(long mandId, bool includeDeleted) where T : WgPosition, new()
        {
            return LoadWgPositionObjects<T>(new[] { mandId }, includeDeleted);
        }

        /// <summary>Die Positionen der Mandanten (Ids), nach ihrer Reihenfolge; gelöschte nur mit <paramref name="includeDeleted"/>.</summary>
        public IEnumerable<T> LoadWgPositionObjects<T>(IEnumerable<long> mandIds, bool includeDeleted) where T : WgPosition, new()
        {
            long[] ids = mandIds?.Distinct().ToArray() ?? new long[0];
            if (ids.Length == 0)
                return Enumerable.Empty<T>();
            return Sortiert(LoadWhere<T>(includeDeleted, "mandid IN (" + SachkontenManager.Placeholders("m", ids.Length) + ")", ids.Cast<object>().ToArray()));
        }

        /// <summary>Die Positionen des Mandanten (Mandantennummer), nach ihrer Reihenfolge; gelöschte nur mit <paramref name="includeDeleted"/>.</summary>
        public IEnumerable<T> LoadWgPositionObjects<T>(int mandNr, bool includeDeleted) where T : WgPosition, new()
        {
            return Sortiert(LoadWhere<T>(includeDeleted, "mandantennummer = @Nummer", mandNr));
        }

        private static IEnumerable<T> Sortiert<T>(System.Collections.Generic.Dictionary<long, T> positionen) where T : WgPosition
        {
            return positionen.Values.OrderBy(p => p.SortierIndex).ThenBy(p => p.Id).ToList();
        }

        /// <summary>Ordnet der Position <paramref name="positionId"/> das Anlagenkonto <paramref name="kontoId"/> für den Zeitraum zu.</summary>
        /// <returns>Die Id der Zuordnung.</returns>
        public long AddWgKonten(DateTime gueltigAb, DateTime gueltigBis, long positionId, long kontoId)
        {
            return AddZuordnung("wgposition", "wgkonten", positionId, kontoId, gueltigAb, gueltigBis);
        }

        /// <summary>Löscht die Zuordnung eines Anlagenkontos (ihre Id, wie <see cref="AddWgKonten"/> sie gibt).</summary>
        public bool RemoveWgKonten(long zuordnungId)
        {
            return RemoveZuordnung("wgposition", "wgkonten", zuordnungId);
        }

        /// <summary>Ordnet der Position <paramref name="positionId"/> den Bereich <paramref name="bereichId"/> für den Zeitraum zu.</summary>
        /// <returns>Die Id der Zuordnung.</returns>
        public long AddWgEstBereiche(DateTime gueltigAb, DateTime gueltigBis, long positionId, long bereichId)
        {
            return AddZuordnung("wgposition", "wgestbereiche", positionId, bereichId, gueltigAb, gueltigBis);
        }

        /// <summary>Löscht die Zuordnung eines Bereichs (ihre Id, wie <see cref="AddWgEstBereiche"/> sie gibt).</summary>
        public bool RemoveWgEstBereiche(long zuordnungId)
        {
            return RemoveZuordnung("wgposition", "wgestbereiche", zuordnungId);
        }
    }
}
