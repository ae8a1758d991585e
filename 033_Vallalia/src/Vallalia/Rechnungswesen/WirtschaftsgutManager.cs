using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="Wirtschaftsgut"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WirtschaftsgutManager : ManagerBase<Wirtschaftsgut>
    {
        public WirtschaftsgutManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WirtschaftsgutManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WirtschaftsgutManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Jede gespeicherte Fassung bleibt in der Historientabelle (die Versionsliste der Anlagenbuchhaltung liest sie).</summary>
        protected override bool WritesHistory
        {
            get { return true; }
        }

        /// <summary>Lädt die AfA-Art des Wirtschaftsguts (nach <see cref="Wirtschaftsgut.AfaArtId"/>); eine schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadAfaArt(Wirtschaftsgut wg, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (wg == null || (wg.AfaArtLoaded && !reload))
                return;
            long id = wg.AfaArtId;
            bool changed = wg.Changed;
            wg.AfaArt = id != 0 && GetManager<AfaArtManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out AfaArt afaArt) ? afaArt : null;
            wg.Changed = changed;
            wg.AfaArtLoaded = true;
        }

        /// <summary>Lädt die handelsrechtliche AfA-Art (nach <see cref="Wirtschaftsgut.AfaArtHGBId"/>); eine schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadAfaArtHGB(Wirtschaftsgut wg, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (wg == null || (wg.AfaArtHGBLoaded && !reload))
                return;
            long id = wg.AfaArtHGBId;
            bool changed = wg.Changed;
            wg.AfaArtHGB = id != 0 && GetManager<AfaArtManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out AfaArt afaArt) ? afaArt : null;
            wg.Changed = changed;
            wg.AfaArtHGBLoaded = true;
        }

        /// <summary>Lädt die AfA-Art der Sonder-AfA (nach <see cref="Wirtschaftsgut.AfaArtSonderId"/>); eine schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadAfaArtSonder(Wirtschaftsgut wg, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (wg == null || (wg.AfaArtSonderLoaded && !reload))
                return;
            long id = wg.AfaArtSonderId;
            bool changed = wg.Changed;
            wg.AfaArtSonder = id != 0 && GetManager<AfaArtManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out AfaArt afaArt) ? afaArt : null;
            wg.Changed = changed;
            wg.AfaArtSonderLoaded = true;
        }
    }
}
