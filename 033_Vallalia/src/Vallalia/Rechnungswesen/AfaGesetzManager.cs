using System;
using System.Linq;
using System.Threading;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaGesetz"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaGesetzManager : ManagerBase<AfaGesetz>
    {
        public AfaGesetzManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaGesetzManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaGesetzManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        private const string Besitzer = "afagesetz";
        private const string EigenschaftAfaArten = "gesetzafaarten";

        /// <summary>
        /// Lädt die (nicht gelöschten) AfA-Arten des Gesetzes mit ihren Zeiträumen in <see cref="AfaGesetz.GesetzAfaArten"/>;
        /// schon geladene nur mit <paramref name="reload"/> noch einmal.
        /// </summary>
        public void LoadGesetzAfaArten(AfaGesetz gesetz, bool reload, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (gesetz == null || (gesetz.GesetzAfaArtenLoaded && !reload))
                return;
            gesetz.GesetzAfaArten.Clear();
            if (gesetz.Id != 0 && LoadZuordnungCollection<AfaArt>(new[] { gesetz.Id }, DateTime.Now, false, Besitzer, EigenschaftAfaArten, true, cancellationToken)
                .TryGetValue(gesetz.Id, out StichtagZuordnungCollection<AfaArt> zuordnungen))
            {
                var list = Enumerable.Range(0, zuordnungen.Count).Select(i => zuordnungen[i]).ToList();
                var arten = GetManager<AfaArtManager>().LoadList(list.Select(z => z.EigenschaftId), cancellationToken);
                foreach (StichtagZuordnung<AfaArt> zuordnung in list)
                {
                    if (arten.TryGetValue(zuordnung.EigenschaftId, out AfaArt afaArt))
                    {
                        zuordnung.Eigenschaft = afaArt;
                        zuordnung.Changed = false;
                        gesetz.AddGesetzAfaArten(zuordnung);
                    }
                }
            }
            gesetz.GesetzAfaArtenLoaded = true;
        }

        /// <summary>Lädt das Land des Gesetzes (nach <see cref="AfaGesetz.AfaGesetzLandId"/>); schon geladenes nur mit <paramref name="reload"/>.</summary>
        public void LoadAfaGesetzLand(AfaGesetz gesetz, bool reload, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (gesetz == null || (gesetz.AfaGesetzLandLoaded && !reload))
                return;
            long id = gesetz.AfaGesetzLandId;
            bool changed = gesetz.Changed;
            gesetz.AfaGesetzLand = id != 0 && GetManager<LandManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out Land land) ? land : null;
            gesetz.Changed = changed;
            gesetz.AfaGesetzLandLoaded = true;
        }

        /// <summary>Ordnet dem Gesetz <paramref name="gesetzId"/> die AfA-Art <paramref name="afaArtId"/> für den Zeitraum zu.</summary>
        /// <returns>Die Id der Zuordnung.</returns>
        public long AddGesetzAfaArten(DateTime gueltigAb, DateTime gueltigBis, long gesetzId, long afaArtId)
        {
            return AddZuordnung(Besitzer, EigenschaftAfaArten, gesetzId, afaArtId, gueltigAb, gueltigBis);
        }

        /// <summary>Löscht die Zuordnung einer AfA-Art (ihre Id, wie <see cref="AddGesetzAfaArten"/> sie gibt).</summary>
        public bool RemoveGesetzAfaArten(long zuordnungId)
        {
            return RemoveZuordnung(Besitzer, EigenschaftAfaArten, zuordnungId);
        }
    }
}
