/*
 * Declares data access for OSS reporting. It loads turnover by type, country and tax rate for a
 * date range, quarterly totals and corrections, special-report entries, stored reports and
 * configuration, and it saves each of these back. Queries take a mandantId together with either
 * explicit from and to dates or lists of period tuples, so one call can cover several quarters.
 * The interface extends IRepository and IDisposable.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

using Vallalia.Data.Rechnungswesen.DataProviders;

namespace Vallalia.Data.Rechnungswesen.Repositories
{
    public interface IOssDatenRepository : IRepository, IDisposable
    {
        List<OSSUmsatzArtLandSteuersatz> LoadOssUmsatzarten(long mandantId, DateTime von, DateTime bis);
        /// <summary>
        /// Each zeitraume tuple carries a quarter with its from and to dates and an ignoreUSt11b
        /// flag, and the results pair a quarter and turnover type with an amount.
        /// </summary>
        List<(int quartal, SondermeldungOSSUmsatzArten umsatzart, decimal Umsatz)> LoadOssQuartalsUmsaetze(
            long mandantId,
            List<(int quartal, DateTime von, DateTime bis, bool ignoreUSt11b)> zeitraume);
        List<(int jahr, int quartal, SondermeldungOSSUmsatzArten umsatzart, decimal umsatz)> LoadOssQuartalsKorrekturen(long mandantId, List<(int jahr, int quartal, DateTime von, DateTime bis)> zeitraume);

        /// <summary>
        /// landIsos and steuersatz are optional and default to null; an overload below loads the
        /// same entries by id instead.
        /// </summary>
        Dictionary<long, BuchungSondermeldungOSS> LoadListSondermeldungOSS(
            long mandantId, SondermeldungOSSUmsatzArten umsatzArt, DateTime von, DateTime bis, IEnumerable<string> landIsos = null,
            decimal? steuersatz = null);
        Dictionary<long, BuchungSondermeldungOSS> LoadListSondermeldungOSS(IEnumerable<long> ids);
        List<(int quartal, SondermeldungOSSUmsatzArten umsatzart, decimal Umsatz)> LoadMOSSQuartalsUmsaetze(long mandantId, List<(int quartal, DateTime von, DateTime bis, List<long> msMitgliedsstaaten)> zeitraume);

        /// <summary>
        /// jahr and quartal default to 0 when they are omitted.
        /// </summary>
        Dictionary<long, Models.Oss.OssMeldungExport> LoadOssMeldungen(long mandantId, bool includeBuchungen, int jahr = 0, int quartal = 0);
        void SaveOssMeldungen(IEnumerable<Models.Oss.OssMeldungExport> ossMeldungenExporte);

        Dictionary<long, DrariRia.Config> LoadOssConfigs(long mandantId, string anwender, string programm, string abschnitt);
        void SaveOssSetting(IEnumerable<DrariRia.Config> configs);

        /// <summary>
        /// Takes an isPostgres flag together with the mandant id and an unsigned mandNr, and
        /// returns an IOssDataProvider.
        /// </summary>
        IOssDataProvider GetOssDataProvider(bool isPostgres, long mandantid, uint mandNr);

        Dictionary<long, BuchungSondermeldungOSS> LoadListZurMeldung(long mandantId, DateTime bis);
        void SaveSondermeldungOSS(IEnumerable<BuchungSondermeldungOSS> ossDaten);
    }
}
