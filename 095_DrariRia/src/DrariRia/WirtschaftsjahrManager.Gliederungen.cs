using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace DrariRia
{
    public partial class WirtschaftsjahrManager
    {
        /// <summary>
        /// Lädt die Gliederung der Handelsbilanz des Wirtschaftsjahres (ohne Positionen); ist sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadGliederungHB(Wirtschaftsjahr wirtschaftsjahr, bool reload)
        {
            if (wirtschaftsjahr == null || (wirtschaftsjahr.GliederungHB != null && !reload))
                return;
            wirtschaftsjahr.SetGliederungHB(LoadGliederungKopf(wirtschaftsjahr.GliederungHBId), false);
            wirtschaftsjahr.GliederungHBLoaded = true;
        }

        /// <summary>
        /// Lädt die Gliederung der Steuerbilanz des Wirtschaftsjahres (ohne Positionen); ist sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadGliederungSB(Wirtschaftsjahr wirtschaftsjahr, bool reload)
        {
            if (wirtschaftsjahr == null || (wirtschaftsjahr.GliederungSB != null && !reload))
                return;
            wirtschaftsjahr.SetGliederungSB(LoadGliederungKopf(wirtschaftsjahr.GliederungSBId), false);
            wirtschaftsjahr.GliederungSBLoaded = true;
        }

        /// <summary>
        /// Lädt die BWA-Gliederung des Wirtschaftsjahres (ohne Positionen); ist sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadGliederungBwa(Wirtschaftsjahr wirtschaftsjahr, bool reload)
        {
            if (wirtschaftsjahr == null || (wirtschaftsjahr.GliederungBwa != null && !reload))
                return;
            wirtschaftsjahr.SetGliederungBwa(LoadGliederungKopf(wirtschaftsjahr.GliederungBwaId), false);
            wirtschaftsjahr.GliederungBwaLoaded = true;
        }

        /// <summary>Die Gliederung mit der Id ohne ihre Positionen; <c>null</c> für 0 oder eine Id, die es nicht gibt.</summary>
        private Gliederung LoadGliederungKopf(long id)
        {
            if (id == 0)
                return null;
            Dictionary<long, Gliederung> list = GetManager<GliederungManager>().LoadList(new[] { id });
            return list.TryGetValue(id, out Gliederung gliederung) ? gliederung : null;
        }
    }
}
