using System;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgKonto"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgKontoManager : ManagerBase<WgKonto>
    {
        public WgKontoManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgKontoManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgKontoManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Tabelle und die Zuordnungstabellen, die die SQL des Managers liest.</summary>
        protected override void EnsureTables(Type[] entities)
        {
            base.EnsureTables(entities);
            EnsureZuordnungTable("wgkonto", "wgliste");
        }

        /// <summary>
        /// Lädt die (nicht gelöschten) Zuordnungen <see cref="WgKonto.WgListe"/> mit ihren Zeiträumen (Tabelle wgkontowgliste);
        /// schon geladene nur mit <paramref name="reload"/> noch einmal.
        /// </summary>
        public void LoadWgListe(WgKonto obj, bool reload, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (obj == null || (obj.WgListeLoaded && !reload))
                return;
            obj.WgListe.Clear();
            if (obj.Id != 0 && LoadZuordnungCollection<Wirtschaftsgut>(new[] { obj.Id }, DateTime.Now, false, "wgkonto", "wgliste", true, cancellationToken)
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
                        obj.AddWgListe(zuordnung);
                    }
                }
            }
            obj.WgListeLoaded = true;
        }

        /// <summary>Ordnet dem Anlagenkonto <paramref name="kontoId"/> das Wirtschaftsgut <paramref name="wirtschaftsgutId"/> für den Zeitraum zu.</summary>
        /// <returns>Die Id der Zuordnung.</returns>
        public long AddWgListe(DateTime gueltigAb, DateTime gueltigBis, long kontoId, long wirtschaftsgutId)
        {
            return AddZuordnung("wgkonto", "wgliste", kontoId, wirtschaftsgutId, gueltigAb, gueltigBis);
        }

        /// <summary>Löscht die Zuordnung eines Wirtschaftsguts (ihre Id, wie <see cref="AddWgListe"/> sie gibt).</summary>
        public bool RemoveWgListe(long zuordnungId)
        {
            return RemoveZuordnung("wgkonto", "wgliste", zuordnungId);
        }

        /// <summary>Hängt die Zuordnung eines Wirtschaftsguts an das Anlagenkonto <paramref name="zielKontoId"/> um.</summary>
        /// <returns><c>true</c>, wenn es die Zuordnung gab.</returns>
        public bool MoveWirtschaftsgut(long zuordnungId, long zielKontoId)
        {
            return VallaliaDataConnector.ExecuteNonQuery(Connection, "UPDATE wgkontowgliste SET wgkontoid = @Konto WHERE id = @Id", zielKontoId, zuordnungId) > 0;
        }
    }
}
