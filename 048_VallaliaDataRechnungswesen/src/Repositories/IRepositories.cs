/*
 * Declares four repository contracts over the accounting data, each also an IRepository and
 * IDisposable. One covers bookings, their validation, recalculation and OSS records; one covers
 * dashboard counts, settings and VAT and OSS status; one covers evaluations, structures and
 * reports; one covers bank clearings. Most queries are scoped by a mandantId, many further by a
 * wirtschaftsjahrId or a date range, and bulk loaders return dictionaries keyed by long id.
 * Failures and status come back through out parameters, tuples or result objects, so callers must
 * read those outputs rather than rely on the return value alone.
 */
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Oss;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Kostenstellen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Vallalia.Data.Rechnungswesen.Repositories
{
    public interface IFibuDatenRepository : IRepository, IDisposable
    {

        #region Buchungen

        IList<BuchungBilanz> SaveBuchungen(IList<BuchungBilanz> buchungen);

        void RemoveBuchungen(IList<BuchungBilanz> buchungen);

        /// <summary>
        /// Both the result and buchenErrors are keyed by the ExternBuchungArgs passed in, so that
        /// type's Equals and GetHashCode decide how a caller looks up each arg's bookings and error
        /// texts.
        /// </summary>
        Dictionary<ExternBuchungArgs, List<ExternBuchung>> ExternBuchen(long mandantId, Buchungsquellen quelle, IEnumerable<ExternBuchungArgs> buchenArgs, bool onlyCheck, out Dictionary<ExternBuchungArgs, List<string>> buchenErrors);
        /// <summary>
        /// Adds an out Exception for the Kontenwerte transaction, which the caller must inspect in
        /// addition to buchenErrors.
        /// </summary>
        Dictionary<ExternBuchungArgs, List<ExternBuchung>> ExternBuchenWithSpecialTransaction(long mandantId, Buchungsquellen quelle, IEnumerable<ExternBuchungArgs> buchenArgs, bool onlyCheck, out Dictionary<ExternBuchungArgs, List<string>> buchenErrors, out Exception exceptionTransactionKontenwerte);

        /// <summary>
        /// The booking is passed by ref, so the implementation may replace the caller's reference;
        /// use the variable afterwards, not an older alias to the same booking.
        /// </summary>
        bool CalculateBuchung(ref BuchungBilanzBase buchung, out List<string> errors, out List<(bool, string)> infoTexte);

        /// <summary>
        /// faultyField is a nullable enum, so callers must check HasValue before using it to focus
        /// a control.
        /// </summary>
        List<string> ValidateBuchung(BuchungBilanz buchung, BuchungMaskeSettings maskeSettings, out BuchungMaskeControlFields? faultyField);
        /// <summary>
        /// Same as the overload above, plus checkUStId and checkUStIdSts flags that the shorter
        /// form does not expose.
        /// </summary>
        List<string> ValidateBuchung(BuchungBilanz buchung, BuchungMaskeSettings maskeSettings, bool checkUStId, bool checkUStIdSts, out BuchungMaskeControlFields? faultyField);

        bool IsFibuMaskeAktiv(long mandantId, System.DateTime stichtag);
        /// <summary>
        /// whyNot carries the reason text that goes with the bool result.
        /// </summary>
        bool IsFibuMaskeAktivActiveVersion(long mandantId, int version, out string whyNot);

        bool CheckPermissionRewe(long mandantId, RewePermissionTypes permission, out string deniedText);

        /// <summary>
        /// Returns nothing directly; min, max and count come back only through the three out
        /// parameters.
        /// </summary>
        void LoadMinMaxCountBuchungen(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> typKzs, IEnumerable<long> kontenIds, DateTime beginn, DateTime ende, BuchungListFilter filter, out long min, out long max, out long count);

        /// <summary>
        /// The two flags independently decide whether linked Teilbuchungen or Hauptbuchungen are
        /// loaded besides the requested ids.
        /// </summary>
        Dictionary<long, BuchungBilanzBase> LoadBuchungenBase(IEnumerable<long> buchungIds, bool loadTeilbuchungenForHauptbuchung, bool loadHauptbuchungForTeilbuchungen);
        Dictionary<long, BuchungBilanz> LoadBuchungen(IEnumerable<long> buchungsIds);
        /// <summary>
        /// Scoped by wirtschaftsjahrId; the next overload takes a beginn and ende range instead.
        /// </summary>
        Dictionary<long, BuchungBilanz> LoadBuchungen(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilBuchungen, IEnumerable<long> kontenIds, BuchungListFilter filter);
        Dictionary<long, BuchungBilanz> LoadBuchungen(long mandantId, DateTime beginn, DateTime ende, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilBuchungen, IEnumerable<long> kontenIds, BuchungListFilter filter);

        Dictionary<string, string> LoadBuchungenErstelltVon(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> arten, bool? includeDeleted);

        /// <summary>
        /// buchungIds is an IEnumerable, and its enumeration order is the only ordering input in
        /// the signature.
        /// </summary>
        void ReOrderBuchungenListRange(long mandantId, BuchungBilanzTypen typ, long wirtschaftsjahrId, BuchungswertKennzeichen betragTyp, IEnumerable<long> buchungIds);

        /// <summary>
        /// Takes the ids to remove, a separate set excluded from the document handling, and a map
        /// of booking id to UStVAKorrektur.
        /// </summary>
        void RemoveBuchungBilanzByIdsNoticeDocAndUStVa(IEnumerable<long> buchungHauptIds, IEnumerable<long> buchungIdsIgnoreOnDeleteDocumentsToPool, Dictionary<long, UStVAKorrektur> buchungIdsUstVa);

        RecalculationBuchungResult RecalculationBuchungen(long wirtschaftsjahrId, IEnumerable<BuchungBilanzTypen> typen, DateTime beginn, DateTime ende, IEnumerable<long> kontenIds, BuchungListFilter listFilter);

        bool RecalculationBuchungenCanRecalculate(Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ, out string whyNotOrWarning);

        /// <summary>
        /// Reports through out parameters both the date ab and the reason text whyAb.
        /// </summary>
        bool RecalculationBuchungenCanRecalculateAbDatum(Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ, out DateTime ab, out string whyAb);

        Dictionary<long, KeyValuePair<long, List<long>>> IsSteuerabgrenzungVerbund(IEnumerable<long> buchungIds, bool searchOnlyASAusloeser);
        /// <summary>
        /// Key = buchungId
        /// </summary>
        Dictionary<long, BuchungSondermeldungOSS> LoadLastSondermeldungOSS(IEnumerable<long> buchungIds);

        /// <summary>
        /// Unlike LoadLastSondermeldungOSS, which gives one record per booking id, this returns
        /// every record per booking id.
        /// </summary>
        Dictionary<long, List<BuchungSondermeldungOSS>> LoadListSondermeldungOSS(IEnumerable<long> buchungIds);
        /// <summary>
        /// Selects by mandant and art; the next overload selects by ids instead.
        /// </summary>
        Dictionary<long, OssNiederlWarenl> LoadSondermeldungOSSMandantNiederlWarenl(long mandantid, SonderMeldungOSSArtNiederWarenl art);
        Dictionary<long, OssNiederlWarenl> LoadSondermeldungOSSMandantNiederlWarenl(IEnumerable<long> ossNiederlWarenIds);

        Dictionary<long, BuchungBilanz> LoadBuchungenAutoGewinnverbuchung(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ);

        #endregion Buchungen
        #region Buchungscode


        Dictionary<long, BuchungBilanz> LoadBuchungenWithBuchungscode(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, List<Buchungscodes> buchungcodes);


        #endregion Buchungscode

        #region allgemeines
         bool IsPostgreFibuActive(long wirtschaftsjahrId);
        Dictionary<long, Kontowert> LoadKontenwerteKumuliert(IEnumerable<long> kontenIds, long mandantId, DateTime beginn, DateTime ende, KontenwertArt art);
        /// <summary>
        /// Same as the overload above, plus a BuchungSearchDates argument.
        /// </summary>
        Dictionary<long, Kontowert> LoadKontenwerteKumuliert(IEnumerable<long> kontenIds, long mandantId, DateTime beginn, DateTime ende, KontenwertArt art, BuchungSearchDates buchungSearchDates);

    

        #endregion allgemeines
    }




    public interface IDashboardRepository : IRepository, IDisposable
    {
        (bool ok, bool nurLesen) CheckValidMandant(long mandantid, DateTime stichtag);

        /// <summary>
        /// Like the other dashboard loaders, it takes an optional CancellationToken that defaults
        /// to none.
        /// </summary>
        Rechtsform LoadRechtsform(long mandantId, DateTime stichtag, CancellationToken cancellationToken = default(CancellationToken));

        (DateTime zuletztVeraendert, string benutzer)? LoadLastFibuChanged(long wirtschaftsjahrId, System.DateTime? bis, CancellationToken cancellationToken = default(CancellationToken));

        int LoadCountDocumentsInPool(long mandantId, CancellationToken cancellationToken = default(CancellationToken));

        (int countAnkauf, int countVerkauf) LoadAktivierungenDbRb(long mandantId, long wirtschaftsjahrId, DateTime? bis, CancellationToken cancellationToken = default(CancellationToken));

        int LoadOffeneOposVerrechnungen(long mandantId, long wirtschaftsjahrId, DateTime? stichtag, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Returns one count per combination of source and type rather than a single total.
        /// </summary>
        List<(int zaehlung, Buchungsquellen quelle, BuchungBilanzTypen typ)> LoadCountHauptbuchungen(long mandantId, BuchungBilanzTypen typ, DateTime von, DateTime bis, IEnumerable<Buchungsquellen> quellen, CancellationToken cancellationToken = default(CancellationToken));

        (int countBuchungen, int countBuchungenDok, int countBuchungenQR, int countBuchungenZuordung, int countBuchungenZuordungDoks, int countBuchungenZuordungQR, int countBuchungenZuordungSicher, (int countHauptvorschlaegeVorhanden,int countHauptvorschlaegeFehlend) zuordunguenHauptVorschlaegeVorhandenAnteil) LoadBuchungenDokumenteAnteile(long mandantId, BuchungBilanzTypen typ, DateTime von, DateTime bis, CancellationToken cancellationToken = default(CancellationToken));

        #region häufigsten Buchungen

        /// <summary>
        /// Load and save pair for the booking mask settings of one mandant.
        /// </summary>
        BuchungMaskeSettings LoadBuchungsMaskeSettings(long mandantId);
        void SaveBuchungsMaskeSettings(BuchungMaskeSettings settings);

        #endregion

        #region USTVA


        UStVASecondMeldung UStVASecond_LoadLastMeldung(long mandantId, int year, UStVAFormularArt uStVAFormularArt, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Resolved for a stichtag, so the result can differ between dates within the same year.
        /// </summary>
        UStVARhythmus GetAktuellenUStVARhythmus(long mandantId, DateTime stichtag, UStVAFormularArt uStVAFormularArt, CancellationToken cancellationToken = default(CancellationToken));

        (bool Success, UStVAAbgabe LastUStVA, UStVASecondMeldung LastMeldung, UStVARhythmus UStVARhythmus) GetLastMeldungRhythmus(long mandantId, DateTime stichtag,
            UStVAFormularArt uStVAFormularArt, CancellationToken cancellationToken = default(CancellationToken));

        #endregion USTVA

        #region OSS

        (bool success, OssMeldungExport OssMeldungExport) GetOssInfos(long mandantId, uint mandNr, IEnumerable<int> ossJahre, DateTime bis);

        #endregion OSS
    }

    public interface IAuswertungRepository : IRepository, IDisposable
    {
        bool HasFibuKostenstellenLizenz(long mandantId);
        /// <summary>
        /// Returned in a SortedDictionary keyed by string, so entries come back in key order.
        /// </summary>
        SortedDictionary<string, CultureInfo> GetCulturesUsable(IEnumerable<string> culturesNames);

        #region Auswertung

        SolmerexBwaSimple LoadSolmerexBwaSimple(long gliederungId, long kontenplanNr, bool loadKonten, DateTime stichtag);

        #endregion Auswertung
        #region Gliederung
        /// <summary>
        /// loads Gliederungen (Type or workflow="main" ) of the kontenplan
        /// </summary>
        Dictionary<long, GliederungBase> LoadGliederungListMandant(long mandantId, bool ohneHilfsgliederungen, IEnumerable<Gliederungstyp> typen);
        Dictionary<long, List<string>> LoadGliederungMultiLingCultures(IEnumerable<long> gliederungIds);

        #endregion Gliederung
        #region REPORTE

        #region Reports auslesen elemente und settings

        /// <summary>
        /// Overloads for a ReportBaseEx and for a ReportFileSimple; both accept alternateDokName.
        /// </summary>
        string GenerateReportDokumentName(ReportBaseEx report, ReportSettingsBase settings, long mandantId, long wirtschaftsjahrId, DateTime stichtag, string alternateDokName);
        string GenerateReportDokumentName(ReportFileSimple fileReport, ReportFileSettings settings, long mandantId, long wirtschaftsjahrId, DateTime stichtag, string alternateDokName);

        Dictionary<long, ReportBaseEx> LoadReports(ArchivKennzeichnen archiv, IEnumerable<ReportTypes> types, ReportLoadParameters parameters);

        Dictionary<long, ReportFileSimple> LoadReportFilesSimple(ArchivKennzeichnen archiv);

        /// <summary>
        /// Selects groups by archive; the next overload selects them by mandantId.
        /// </summary>
        Dictionary<long, ReportSettingsGroupBase> LoadReportSettingsGroups(ArchivKennzeichnen archivKz, bool fuerESt);
        
        Dictionary<long, ReportSettingsGroupBase> LoadReportSettingsGroups(long mandantId, bool fuerESt);

        /// <summary>
        /// Zum Kopieren
        /// </summary>
        ReportSettingsGroup LoadReportSettingsGroup(long groupId);

        /// <summary>
        /// Keyed by long id with the header text as value; LoadFooters below has the same shape.
        /// </summary>
        Dictionary<long, string> LoadHeaders(IEnumerable<ReportTypes> types);

        Dictionary<long, string> LoadFooters(IEnumerable<ReportTypes> types);

        #endregion Reports auslesen elemente und settings
        List<int> LoadIABJahre(long mandantId);

        #endregion REPORTE
    }
    #region Banking
    /// <summary>
    /// Clearing contract; GetClearings treats from and to as optional and defaults both to null.
    /// </summary>
    public interface IClearingRepository : IRepository, IDisposable
    {
        #region Banking
        /// <summary>
        /// Alle für die Buchhaltung relevanten Infos eine Clearings
        /// </summary>
        IList<ClearingBankModel> GetClearings(long mandantId,  DateTime? from = null, DateTime? to = null);

        /// <summary>
        /// Alle Positionen im Clearing (fibuTransaktionen)
        /// </summary>
        IList<ClearingTransaction> GetTransactionsByClearingId(long clearingBankId);

        #endregion
    }
    #endregion
}
