using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;
using Vallalia.Steuern;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Objekte der Klasse <see cref="Bundesland"/>.
    /// </summary>
    public class BundeslandManager : ManagerBase<Bundesland>
    {
        public BundeslandManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BundeslandManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BundeslandManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        // Die Zuordnung der Kirchensteuersätze zum Bundesland (guess: Tabelle bundeslandkirchensteuer nach dem Muster
        // Besitzer + Eigenschaft).
        private const string Besitzer = "bundesland";
        private const string KirchensteuerEigenschaft = "kirchensteuer";

        /// <summary>Lädt die (nicht gelöschten) Kirchensteuersätze der Bundesländer (<see cref="Bundesland.Kirchensteuer"/>) neu.</summary>
        public void LoadKirchensteuer(IEnumerable<Bundesland> bundeslaender)
        {
            List<Bundesland> list = bundeslaender.Where(b => b != null).ToList();
            Dictionary<long, StichtagZuordnungCollection<Kirchensteuer>> zuordnungen = LoadZuordnungCollection<Kirchensteuer>(
                list.Where(b => b.Id != 0).Select(b => b.Id), DateTime.Now, false, Besitzer, KirchensteuerEigenschaft, true);
            var alle = zuordnungen.Values.SelectMany(c => Enumerable.Range(0, c.Count).Select(i => c[i])).ToList();
            Dictionary<long, Kirchensteuer> saetze = alle.Count == 0 ? new Dictionary<long, Kirchensteuer>()
                : GetManager<KirchensteuerManager>().LoadList(alle.Select(z => z.EigenschaftId).Distinct());
            foreach (Bundesland bundesland in list)
            {
                bool changed = bundesland.Changed;
                bundesland.Kirchensteuer.Clear();
                if (zuordnungen.TryGetValue(bundesland.Id, out StichtagZuordnungCollection<Kirchensteuer> collection))
                {
                    foreach (StichtagZuordnung<Kirchensteuer> zuordnung in Enumerable.Range(0, collection.Count).Select(i => collection[i]).ToList())
                    {
                        if (saetze.TryGetValue(zuordnung.EigenschaftId, out Kirchensteuer satz))
                        {
                            zuordnung.Eigenschaft = satz;
                            zuordnung.Changed = false;
                            bundesland.AddKirchensteuer(zuordnung);
                        }
                    }
                }
                bundesland.KirchensteuerLoaded = true;
                bundesland.Changed = changed;
            }
        }

        /// <summary>Ordnet dem Bundesland den Kirchensteuersatz für den Zeitraum zu; gibt die Id der Zuordnung zurück.</summary>
        public long AddKirchensteuer(DateTime gueltigAb, DateTime gueltigBis, long bundeslandId, long kirchensteuerId)
        {
            return AddZuordnung(Besitzer, KirchensteuerEigenschaft, bundeslandId, kirchensteuerId, gueltigAb, gueltigBis);
        }

        /// <summary>Speichert Satz und Zeitraum der geänderten Zuordnung.</summary>
        public void ModifyKirchensteuer(StichtagZuordnung<Kirchensteuer> zuordnung)
        {
            if (zuordnung == null)
                throw new ArgumentNullException(nameof(zuordnung));
            ModifyZuordnung(Besitzer, KirchensteuerEigenschaft, zuordnung.Id, zuordnung.EigenschaftId, zuordnung.GueltigAb, zuordnung.GueltigBis);
            zuordnung.Changed = false;
        }

        /// <summary>Markiert die Zuordnung eines Kirchensteuersatzes mit der Id als gelöscht.</summary>
        public void RemoveKirchensteuer(long zuordnungId)
        {
            RemoveZuordnung(Besitzer, KirchensteuerEigenschaft, zuordnungId);
        }
    }
}
