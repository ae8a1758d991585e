using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Datenzugriff der Rechnungswesen-Buchungen (Tabelle buchungbilanzbase); die Spaltenliste und das Einlesen einer Zeile
    /// für die von Hand geschriebenen Abfragen (StandardFieldList, LoadFromReader) gibt <see cref="ManagerBase{T}"/>.
    /// </summary>
    public class BuchungBilanzBaseManager : ManagerBase<BuchungBilanzBase>
    {
        public BuchungBilanzBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungBilanzBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BuchungBilanzBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        #region Zwischenspeicher

        // Die Zwischenspeicher leben so lange wie der Manager (eine Buchungsverarbeitung); geladen wird je Id einmal.
        private readonly Dictionary<long, Konto> cacheKonten = new Dictionary<long, Konto>();
        private readonly Dictionary<long, DrariRia.Wirtschaftsjahr> cacheWirtschaftsjahre = new Dictionary<long, DrariRia.Wirtschaftsjahr>();
        private readonly Dictionary<long, Dictionary<long, DrariRia.Wirtschaftsjahr>> cacheWirtschaftsjahreMandant = new Dictionary<long, Dictionary<long, DrariRia.Wirtschaftsjahr>>();
        private readonly Dictionary<long, DrariRia.Mandant> cacheMandanten = new Dictionary<long, DrariRia.Mandant>();
        private readonly Dictionary<long, Steuerschluessel> cacheSteuerschluessel = new Dictionary<long, Steuerschluessel>();

        /// <summary>
        /// Das Konto mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids. Geladen werden
        /// Sachkonten; für Personenkonten gibt es in diesem Build keinen Manager, sie ergeben <c>null</c>.
        /// </summary>
        public Konto CacheLoadKonto(long kontoId)
        {
            if (kontoId == 0)
                return null;
            if (!cacheKonten.TryGetValue(kontoId, out Konto konto))
            {
                Sachkonto sachkonto = GetManager<SachkontenManager>().LoadSachkonto(kontoId);
                konto = sachkonto != null && sachkonto.Typ == KontenTypen.Sachkonto ? sachkonto : null;
                cacheKonten.Add(kontoId, konto);
            }
            return konto;
        }

        /// <summary>Das Wirtschaftsjahr mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids.</summary>
        public DrariRia.Wirtschaftsjahr CacheLoadWirtschaftsjahr(long wirtschaftsjahrId)
        {
            if (wirtschaftsjahrId == 0)
                return null;
            if (!cacheWirtschaftsjahre.TryGetValue(wirtschaftsjahrId, out DrariRia.Wirtschaftsjahr wj))
            {
                GetManager<DrariRia.WirtschaftsjahrManager>().LoadList(new[] { wirtschaftsjahrId }).TryGetValue(wirtschaftsjahrId, out wj);
                cacheWirtschaftsjahre.Add(wirtschaftsjahrId, wj);
            }
            return wj;
        }

        /// <summary>Die Wirtschaftsjahre des Mandanten nach Id (zwischengespeichert).</summary>
        public Dictionary<long, DrariRia.Wirtschaftsjahr> CacheLoadWirtschaftsjahreMandant(long mandantId)
        {
            if (!cacheWirtschaftsjahreMandant.TryGetValue(mandantId, out Dictionary<long, DrariRia.Wirtschaftsjahr> jahre))
            {
                jahre = GetManager<DrariRia.WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(mandantId, false);
                cacheWirtschaftsjahreMandant.Add(mandantId, jahre);
                foreach (var wj in jahre.Values)
                    cacheWirtschaftsjahre[wj.Id] = wj;
            }
            return jahre;
        }

        /// <summary>Der Mandant mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids.</summary>
        public DrariRia.Mandant CacheLoadMandant(long mandantId)
        {
            if (mandantId == 0)
                return null;
            if (!cacheMandanten.TryGetValue(mandantId, out DrariRia.Mandant mandant))
            {
                GetManager<DrariRia.MandantManager>().LoadList(new[] { mandantId }).TryGetValue(mandantId, out mandant);
                cacheMandanten.Add(mandantId, mandant);
            }
            return mandant;
        }

        /// <summary>Der Steuerschlüssel mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids.</summary>
        public Steuerschluessel CacheLoadSteuerschluesselById(long steuerschluesselId)
        {
            if (steuerschluesselId == 0)
                return null;
            if (!cacheSteuerschluessel.TryGetValue(steuerschluesselId, out Steuerschluessel sts))
            {
                sts = GetManager<SteuerschluesselManager>().LoadSteuerschluessel(steuerschluesselId);
                cacheSteuerschluessel.Add(steuerschluesselId, sts);
            }
            return sts;
        }

        #endregion
    }
}
