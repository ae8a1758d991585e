using System;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaArt"/>; die Gültigkeiten einer AfA-Art (<see cref="AfaArtGueltigkeit"/>
    /// mit ihrem Zeitraum) stehen in der Zuordnungstabelle afaartgueltigkeiten.
    /// </summary>
    public class AfaArtManager : ManagerBase<AfaArt>
    {
        private const string Besitzer = "afaart";
        private const string Eigenschaft = "gueltigkeiten";

        public AfaArtManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaArtManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaArtManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die (nicht gelöschten) Gültigkeiten der AfA-Art mit ihren Zeiträumen in <see cref="AfaArt.Gueltigkeiten"/>;
        /// schon geladene nur mit <paramref name="reload"/> noch einmal.
        /// </summary>
        public void LoadGueltigkeiten(AfaArt afaArt, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (afaArt == null || (afaArt.GueltigkeitenLoaded && !reload))
                return;
            afaArt.Gueltigkeiten.Clear();
            if (afaArt.Id != 0 && LoadZuordnungCollection<AfaArtGueltigkeit>(new[] { afaArt.Id }, DateTime.Now, false, Besitzer, Eigenschaft, true, cancellationToken)
                .TryGetValue(afaArt.Id, out StichtagZuordnungCollection<AfaArtGueltigkeit> zuordnungen))
            {
                var list = Enumerable.Range(0, zuordnungen.Count).Select(i => zuordnungen[i]).ToList();
                var gueltigkeiten = GetManager<AfaArtGueltigkeitManager>().LoadList(list.Select(z => z.EigenschaftId), cancellationToken);
                foreach (StichtagZuordnung<AfaArtGueltigkeit> zuordnung in list)
                {
                    if (gueltigkeiten.TryGetValue(zuordnung.EigenschaftId, out AfaArtGueltigkeit gueltigkeit))
                    {
                        zuordnung.Eigenschaft = gueltigkeit;
                        zuordnung.Changed = false;
                        afaArt.AddGueltigkeiten(zuordnung);
                    }
                }
            }
            afaArt.GueltigkeitenLoaded = true;
        }

        /// <summary>Ordnet der AfA-Art <paramref name="afaArtId"/> die Gültigkeit <paramref name="gueltigkeitId"/> für den Zeitraum zu.</summary>
        /// <returns>Die Id der Zuordnung.</returns>
        public long AddGueltigkeiten(DateTime gueltigAb, DateTime gueltigBis, long afaArtId, long gueltigkeitId)
        {
            return AddZuordnung(Besitzer, Eigenschaft, afaArtId, gueltigkeitId, gueltigAb, gueltigBis);
        }

        /// <summary>Löscht die Zuordnung einer Gültigkeit (ihre Id, wie <see cref="AddGueltigkeiten"/> sie gibt).</summary>
        public bool RemoveGueltigkeiten(long zuordnungId)
        {
            return RemoveZuordnung(Besitzer, Eigenschaft, zuordnungId);
        }
    }
}
