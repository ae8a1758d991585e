using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Sprachangaben der Kopf- und Fußzeilen (Tabelle headerfooterlanguage).
    /// </summary>
    /// <remarks>Aus den Aufrufern von <see cref="HeaderFooterManager"/> abgeleitet.</remarks>
    public class HeaderFooterLanguageManager : ManagerBase<HeaderFooterLanguage>
    {
        public HeaderFooterLanguageManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public HeaderFooterLanguageManager(ManagerPool pool)
            : base(pool)
        {
        }

        public HeaderFooterLanguageManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die (nicht gelöschten) Sprachangaben der Kopf-/Fußzeilen mit den Ids.</summary>
        public List<HeaderFooterLanguage> LoadByHeaderFooter(IEnumerable<long> headerFooterIds)
        {
            long[] ids = headerFooterIds.Distinct().ToArray();
            if (ids.Length == 0)
                return new List<HeaderFooterLanguage>();
            return LoadWhere("headerfooterid IN (" + Vallalia.Rechnungswesen.SachkontenManager.Placeholders("hf", ids.Length) + ")",
                ids.Cast<object>().ToArray()).Values.ToList();
        }
    }
}
