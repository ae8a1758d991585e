using System;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgEstBereich"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgEstBereichManager : ManagerBase<WgEstBereich>
    {
        public WgEstBereichManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgEstBereichManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgEstBereichManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Tabelle und die Zuordnungstabellen, die die SQL des Managers liest.</summary>
        protected override void EnsureTables(Type[] entities)
        {
            base.EnsureTables(entities);
            EnsureZuordnungTable("wgestbereich", "wgestliste");
        }

        /// <summary>
        /// Lädt die (nicht gelöschten) Zuordnungen <see cref="WgEstBereich.WgEstListe"/> mit ihren Zeiträumen (Tabelle wgestbereichwgestliste);
        /// schon geladene nur mit <paramref name="reload"/> noch einmal.
        /// </summary>
        public void LoadWgEstListe(WgEstBereich obj, bool reload, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (obj == null || (obj.WgEstListeLoaded && !reload))
                return;
            obj.WgEstListe.Clear();
            if (obj.Id != 0 && LoadZuordnungCollection<Wirtschaftsgut>(new[] { obj.Id }, DateTime.Now, false, "wgestbereich", "wgestliste", true, cancellationToken)
                .TryGetValue(obj.Id, out StichtagZuordnungCollection<Wirtschaftsgut> zuordnungen))
            {
                var list = Enumerable.Range(0, zuordnungen.Count).Select(i => zuordnungen[i]).ToList();
                var elemente = GetManager<WirtschaftsgutManager>().LoadList(list.Select(z => z.EigenschaftId), cancellationToken);
                foreach (StichtagZuordnung<Wirtschaftsgut> zuordnung in list)
                {
                    if (elemente.TryGetValue(zuordnung.EigenschaftId, out Wirtschaftsgut element))
                    {
                        zuordnung.Eigenschaft = element;
                        zuordnung.Changed = false;
                        obj.AddWgEstListe(zuordnung);
                    }
                }
            }
            obj.WgEstListeLoaded = true;
        }

        /// <summary>Ordnet dem Bereich <paramref name="bereichId"/> das Wirtschaftsgut <paramref name="wirtschaftsgutId"/> für den Zeitraum zu.</summary>
        /// <returns>Die Id der Zuordnung.</returns>
        public long AddWgEstListe(DateTime gueltigAb, DateTime gueltigBis, long bereichId, long wirtschaftsgutId)
        {
            return AddZuordnung("wgestbereich", "wgestliste", bereichId, wirtschaftsgutId, gueltigAb, gueltigBis);
        }

        /// <summary>Löscht die Zuordnung eines Wirtschaftsguts (ihre Id, wie <see cref="AddWgEstListe"/> sie gibt).</summary>
        public bool RemoveWgEstListe(long zuordnungId)
        {
            return RemoveZuordnung("wgestbereich", "wgestliste", zuordnungId);
        }
    }
}
