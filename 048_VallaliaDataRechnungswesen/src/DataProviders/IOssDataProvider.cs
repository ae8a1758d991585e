/*
 * Declares the data access contract for OSS reporting, together with the booking shape it passes
 * around. Callers load sales grouped by type, country and rate for one period, and per-quarter net
 * sums and tax corrections for many periods at once. They also load the booking lists behind a
 * report, while settings and stored reports go through load and save pairs. The batched quarterly
 * loaders take tuples tagged with a QId and return tuples carrying that QId, so results are
 * matched to periods by id, not by position. Implementations are IDisposable and must be disposed.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Rechnungswesen.Models.Oss;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Data.Rechnungswesen.DataProviders
{
    public interface IOssDataProvider : IDisposable
    {
        /// <summary>
        /// Takes one period as von and bis, unlike the quarterly loaders below, which batch several
        /// tagged periods in one call.
        /// </summary>
        List<OSSUmsatzArtLandSteuersatz> LoadOssUmsatzarten(DateTime von, DateTime bis);
        /// <summary>
        /// 1 - Q ID
        /// 2 - Art
        /// 3 - Summe  Umsatz netto
        /// </summary>
        List<(int QId, SondermeldungOSSUmsatzArten Umsatzart, decimal SummeNetto)> LoadOssQuartalsUmsaetze(List<(int QId, DateTime Von, DateTime Bis, bool Fernverkaeufe)> zeitraume);
        /// <summary>
        /// 1 - QId
        /// 2 - UrspWQ 
        /// 3 - Art
        /// 4 - Steuer
        /// </summary>
        List<(int QId, int UrsprungsQuartalId, SondermeldungOSSUmsatzArten Umsatzart, decimal SteuerUmsatz)> LoadOssQuartalsKorrekturen(List<(int QId, int UrsprQId, DateTime ursprVom, DateTime ursprBis) > zeitraume);
        /// <summary>
        /// Die Liste aller Umsätze für eine Meldung in der Detailmaske oder der Übersicht
        /// </summary>
        List<IOssBuchung> LoadListSondermeldungOSS(SondermeldungOSSUmsatzArten umsatzArt, DateTime von, DateTime bis,
            IEnumerable<string> isos = null, decimal? steuersatz = null);
        /// <summary>
        /// 1 - QId
        /// 2 - Art
        /// 3 - Summe
        /// </summary>
        List<(int QId, SondermeldungOSSUmsatzArten Umsatzart, decimal SummeNetto)> LoadMOSSQartalsUmsaetze(List<(int QId, DateTime Von, DateTime Bis, List<long> NiederlWarenLids)> zeitraume);

        OssSettings LoadOssSetting();

        void SaveOssSetting(OssSettings ossSettings);

        /// <summary>
        /// Keyed by long; includeBuchungen decides whether each report's bookings are filled in,
        /// and jahr and quartal default to 0 when omitted.
        /// </summary>
        Dictionary<long, OssMeldungExport> LoadOssMeldungen(bool includeBuchungen, int jahr = 0, int quartal = 0);

        void SaveOssMeldungen(IEnumerable<OssMeldungExport> ossMeldungenExporte);

        /// <summary>
        /// Bounded only by bis; the signature has no start date.
        /// </summary>
        List<IOssBuchung> LoadListZurMeldung(DateTime bis);
        List<Land> LoadLaender();

        Dictionary<long, OssNiederlWarenl> LoadSondermeldungOSSMandantNiederlWarenl();

        void SaveSondermeldungOSS(IEnumerable<IOssBuchung> sondermeldungenOss);

        void OpenDocument(long documentId, bool asReadOnly);

        string LoadUStIdNummer();
    }
}

namespace Vallalia.Data.Rechnungswesen.Models.Oss
{
    public interface IOssBuchung
    {
        long Id { get; set; }
        DateTime Datum { get; set; }
        SondermeldungOSSUmsatzArten Umsatzart { get; set; }
        Land LandUrsprung { get; set; }
        Land LandBestimmung { get; set; }
        SonderMeldungOSSFor FuerLand { get; set; }
        long Nummer { get; set; }
        decimal UmsatzNetto { get; set; }    
        decimal Steuersatz { get; set; }
        decimal Steuerbetrag { get; set; }
        decimal Skontobetrag { get; set; }
        decimal Skontosteuerbetrag { get; set; }
        bool IstGemeldet { get; set; }
        SondermeldungOSSKorrekturstatuse Korrekturstatus { get; set; }
        int Zaehler { get; set; }
        string NiederlWarenl { get; set; }
        OssNiederlWarenl NiederWarenlObj { get; set; }
        /// <summary>
        /// NiederlWarenl, NiederWarenlObj and NiederWarenlObjId are three independent settable
        /// members, and the contract does not keep them consistent.
        /// </summary>
        long NiederWarenlObjId{ get; set; }
    }
}
