using System;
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
    }
}
