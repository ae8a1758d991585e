using System;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaBerechnungHGB"/>; die Zyklen (<see cref="AfaBerechnungZyklus"/>
    /// mit ihrem Zeitraum) stehen in der Zuordnungstabelle afaberechnunghgbzyklen.
    /// </summary>
    public class AfaBerechnungHGBManager : ManagerBase<AfaBerechnungHGB>
    {
        private const string Besitzer = "afaberechnunghgb";
        private const string Eigenschaft = "zyklen";

        public AfaBerechnungHGBManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaBerechnungHGBManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaBerechnungHGBManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die (nicht gelöschten) Zyklen der Berechnung in <see cref="AfaBerechnungHGB.Zyklen"/>;
        /// schon geladene nur mit <paramref name="reload"/> noch einmal.
        /// </summary>
        public void LoadZyklen(AfaBerechnungHGB berechnung, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (berechnung == null || (berechnung.ZyklenLoaded && !reload))
                return;
            berechnung.Zyklen.Clear();
            if (berechnung.Id != 0 && LoadZuordnungCollection<AfaBerechnungZyklus>(new[] { berechnung.Id }, DateTime.Now, false, Besitzer, Eigenschaft, true, cancellationToken)
                .TryGetValue(berechnung.Id, out StichtagZuordnungCollection<AfaBerechnungZyklus> zuordnungen))
            {
                var list = Enumerable.Range(0, zuordnungen.Count).Select(i => zuordnungen[i]).ToList();
                var zyklen = GetManager<AfaBerechnungZyklusManager>().LoadList(list.Select(z => z.EigenschaftId), cancellationToken);
                foreach (StichtagZuordnung<AfaBerechnungZyklus> zuordnung in list)
                {
                    if (zyklen.TryGetValue(zuordnung.EigenschaftId, out AfaBerechnungZyklus zyklus))
                    {
                        zuordnung.Eigenschaft = zyklus;
                        zuordnung.Changed = false;
                        berechnung.AddZyklen(zuordnung);
                    }
                }
            }
            berechnung.ZyklenLoaded = true;
        }

        /// <summary>Ordnet der Berechnung <paramref name="berechnungId"/> den Zyklus <paramref name="zyklusId"/> für den Zeitraum zu.</summary>
        /// <returns>Die Id der Zuordnung.</returns>
        public long AddZyklen(DateTime gueltigAb, DateTime gueltigBis, long berechnungId, long zyklusId)
        {
            return AddZuordnung(Besitzer, Eigenschaft, berechnungId, zyklusId, gueltigAb, gueltigBis);
        }

        /// <summary>Löscht die Zuordnung eines Zyklus (ihre Id, wie <see cref="AddZyklen"/> sie gibt).</summary>
        public bool RemoveZyklen(long zuordnungId)
        {
            return RemoveZuordnung(Besitzer, Eigenschaft, zuordnungId);
        }
    }
}
