using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;

namespace DrariRia
{
    public partial class WirtschaftsjahrManager
    {
        /// <summary>
        /// Die Wirtschaftsjahre eines Mandanten nach Id; mit <paramref name="kontenplaene"/> auch ihre Kontenpläne.
        /// </summary>
        public Dictionary<long, Wirtschaftsjahr> LoadMandantWirtschaftsjahre(long mandantId, bool kontenplaene)
        {
            List<Wirtschaftsjahr> jahre = LoadByMandant(mandantId, System.Threading.CancellationToken.None);
            if (kontenplaene)
                LoadKontenplaene(jahre, true);
            return jahre.ToDictionary(wj => wj.Id);
        }

        /// <summary>
        /// Lädt den Kontenplan des Wirtschaftsjahres.
        /// </summary>
        public void LoadKontenplan(Wirtschaftsjahr wirtschaftsjahr)
        {
            LoadKontenplan(wirtschaftsjahr, false);
        }

        /// <summary>
        /// Lädt den Kontenplan des Wirtschaftsjahres; ist er schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKontenplan(Wirtschaftsjahr wirtschaftsjahr, bool reload, System.Threading.CancellationToken cancellationToken = default)
        {
            if (wirtschaftsjahr == null)
                return;
            LoadKontenplaene(new[] { wirtschaftsjahr }, reload);
        }

        /// <summary>
        /// Lädt die Kontenpläne der Wirtschaftsjahre (jeden Kontenplan einmal).
        /// </summary>
        public void LoadKontenplaene(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre)
        {
            LoadKontenplaene(wirtschaftsjahre, false);
        }

        /// <summary>
        /// Lädt die Kontenpläne der Wirtschaftsjahre (jeden Kontenplan einmal); schon geladene nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKontenplaene(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre, bool reload)
        {
            List<Wirtschaftsjahr> jahre = wirtschaftsjahre.Where(wj => wj != null && wj.KontenplanId != 0 && (reload || wj.Kontenplan == null)).ToList();
            if (jahre.Count == 0)
                return;
            Dictionary<long, Kontenplan> plaene = GetManager<KontenplanManager>().LoadList(jahre.Select(wj => wj.KontenplanId).Distinct());
            foreach (Wirtschaftsjahr wj in jahre)
            {
                if (plaene.TryGetValue(wj.KontenplanId, out Kontenplan plan))
                {
                    wj.SetKontenplan(plan, true);
                    wj.KontenplanLoaded = true;
                }
            }
        }
    }
}
