using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaArtGueltigkeit"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaArtGueltigkeitManager : ManagerBase<AfaArtGueltigkeit>
    {
        public AfaArtGueltigkeitManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaArtGueltigkeitManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaArtGueltigkeitManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt die EStG-Berechnung der Gültigkeit (nach <see cref="AfaArtGueltigkeit.BerechnungEStGId"/>); schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadBerechnungEStG(AfaArtGueltigkeit gueltigkeit, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (gueltigkeit == null || (gueltigkeit.BerechnungEStGLoaded && !reload))
                return;
            long id = gueltigkeit.BerechnungEStGId;
            bool changed = gueltigkeit.Changed;
            gueltigkeit.BerechnungEStG = id != 0 && GetManager<AfaBerechnungEStGManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out AfaBerechnungEStG berechnung) ? berechnung : null;
            gueltigkeit.Changed = changed;
            gueltigkeit.BerechnungEStGLoaded = true;
        }

        /// <summary>Lädt die HGB-Berechnung der Gültigkeit (nach <see cref="AfaArtGueltigkeit.BerechnungHGBId"/>); schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadBerechnungHGB(AfaArtGueltigkeit gueltigkeit, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (gueltigkeit == null || (gueltigkeit.BerechnungHGBLoaded && !reload))
                return;
            long id = gueltigkeit.BerechnungHGBId;
            bool changed = gueltigkeit.Changed;
            gueltigkeit.BerechnungHGB = id != 0 && GetManager<AfaBerechnungHGBManager>().LoadList(new[] { id }, cancellationToken).TryGetValue(id, out AfaBerechnungHGB berechnung) ? berechnung : null;
            gueltigkeit.Changed = changed;
            gueltigkeit.BerechnungHGBLoaded = true;
        }
    }
}
