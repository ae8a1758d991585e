/*
 * Defines the disposable data contract of the account sheet. It raises events when documents or
 * postings change and exposes the logged-in user, client and privilege flags. It loads and saves
 * accounts, balances, postings, documents, reconciliations, comments and client options, many of
 * them scoped by a Wirtschaftsjahr. Lookups come in batch forms that return dictionaries or lists
 * and in single forms that return one ISearchResult.
 */
using Vallalia.BusinessObjects;
using Annotations = Vallalia.Common.OsTools.Annotations;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;
using DrariRia;
// using DrariRia.Common.Utilities; (declared nowhere; declaring it would hide Common in the DrariRia code)
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    [Annotations.PublicAPI]
    public interface IDataModel: IDisposable
    {
        event EventHandler<DokumentsChangedEventArgs> DokumentsChanged;
        
        event EventHandler<BuchungenChangedEventArgs> BuchungenChanged;

        int LoggedInSbNummer { get; }
        string LoggedInSbName { get; }

        long MandantId { get; }

        long MandantNummer { get; }

        string MandantName { get; }

        bool LeistungsdatumAktiv { get; }

        WpfImageIconManager WpfImageIconManager { get; }

         /// <summary>
         /// Same signature as IApplicationModel.CollectStatistics: a feature number and a count.
         /// </summary>
         void CollectStatistics(int feature, int count);

        /// <summary>
        /// The three flags choose which account groups contribute ids to the returned list.
        /// </summary>
        List<long> LoadBebuchteKonten(Wirtschaftsjahr wirtschaftsjahr, bool sachkonten, bool debitoren, bool kreditoren );
        /// <summary>
        /// Batch form of Konto: one call yields a dictionary keyed by long for all requested ids.
        /// </summary>
        Dictionary<long, ISearchResult> Konten(Wirtschaftsjahr wirtschaftsjahr, IList<long> kontoIds);
	    bool RefreshSingeKonto(Wirtschaftsjahr wirtschaftsjahr, long kontoId);
        List<ISearchResult> KontenByNummer(Wirtschaftsjahr wirtschaftsjahr, IList<string> kontoNummern);
        ISearchResult Konto(Wirtschaftsjahr wirtschaftsjahr, long kontoId);
	    /// <summary>
	    /// Besides the returned ISearchResult, takes a setter that receives a KontoSearchResult.
	    /// </summary>
	    ISearchResult LazyKonto(Wirtschaftsjahr wirtschaftsjahr, long kontoId, Action<KontoSearchResult> setter);
        ISearchResult KontoByNummer(Wirtschaftsjahr wirtschaftsjahr, string kontoNummer);
        /// <summary>
        /// kontoIds defaults to null, so callers may omit it; results come back keyed by long.
        /// </summary>
        Dictionary<long, Kontowert> LoadKontenwerte(Wirtschaftsjahr wirtschaftsJahr, Vallalia.BuchungBilanzTypen buchungBilanzTyp, IList<long> kontoIds = null);
        Kontowert LoadKontenwert(long kontoId, Wirtschaftsjahr wirtschaftsJahr, Vallalia.BuchungBilanzTypen buchungBilanzTyp);
		/// <summary>
		/// wirtschaftsJahr defaults to null; each long maps to a list of KontoDokument, and
		/// includeDeleted is passed explicitly on every call.
		/// </summary>
		Dictionary<long, List<KontoDokument>> LoadKontenDokumente(IList<long> kontoIds, bool includeDeleted, Wirtschaftsjahr wirtschaftsJahr = null);
		void TryFillKontenDokumente(Dictionary<long, KanzleiKontoDokument> documente);
	    /// <summary>
	    /// Takes a von..bis date range in addition to the year and bilanz type, plus two flags that
	    /// widen what is loaded.
	    /// </summary>
	    List<ErfassungModel> GetBilanzBuchungen(long kontoId, Wirtschaftsjahr wirtschaftsjahr, DateTime von, DateTime bis, BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb, bool loadOposInfo);

		List<Wirtschaftsjahr> LoadWirtschaftsJahre();
		Wirtschaftsjahr AktuellesWirtschaftsjahr { get; }
		
		bool UseStandardViewer { get; }
		[Annotations.PublicAPI]
		bool IsAsp { get; }
		bool IsSbClassicSb { get; }
		string AdsFolder { get; }
        bool HasAbstimmenPrivilege { get; }
        bool HasKommentarePrivilege { get; }
        bool HasAdminPrivilege { get; }
		bool HasExportFibuRight { get; }
		bool HasExportAbschlussRight { get; }
		bool HasActivePreviewWindow { get; }
		bool IsThLizenz { get; }
        bool IsKontoModus { get; }
        /// <summary>
        /// This is the only property in this interface with a setter, so callers can change the
        /// Stichtag through it.
        /// </summary>
        DateTime? Stichtag { get; set; }

		string SaveDocumentToTemp(Dokument dokument);
        /// <summary>
        /// The bool carries the decision, and deniedText carries a text for the denied case.
        /// </summary>
        bool CheckPermissionRewe(long mandantId, RewePermissionTypes permission, out string deniedText);

		[Annotations.PublicAPI]
		void UpdateDokumentViewerByBuchung(IWin32Window owner, BuchungBilanzSeperated buchung);

		[Annotations.PublicAPI]
        void UpdateDokumentViewerByDocuments(IWin32Window owner, List<PreviewDoc> dokuments, Object obj, Wirtschaftsjahr wirtschaftsjahr = null);

        void ShowDocumentViewer(IWin32Window owner);

	    /// <summary>
	    /// Chosen paths come back through filenames, and multiselect allows more than one.
	    /// </summary>
	    bool ShowOpenFileDialog(IWin32Window owner, string text, bool multiselect, out string[] filenames);
		Wirtschaftsjahr GetDefaultWirtschaftsJahr();
		string GetPrintTemplate(string templateName, string extension, bool portraitMode);
	    System.IO.Stream GetXslxTemplate(string templateName, string extension);
		byte[] LoadTemplate(string fileName);

        Dictionary<long, KontenAbstimmung> LoadAbstimmungen(Wirtschaftsjahr wirtschaftsJahr, long kontoId);
        void SaveAbstimmungen(List<KontenAbstimmung> abstimmungen);
        void DeleteAbstimmungen(List<KontenAbstimmung> abstimmungen);
        string UserNameFrom(string kuerzel);
        Dictionary<long, KontenAbstimmStatus> LoadAbtimmStatusse(long wirtschaftsJahrId);
		[Annotations.PublicAPI]
		bool DeleteAbstimmStatus(KontenAbstimmStatus abstimmStatus);
		[Annotations.PublicAPI]
        bool SaveAbstimmStatus(KontenAbstimmStatus abstimmStatus);
        Dictionary<long, List<SteuerSchluessel>> LoadSteuerSchluessel();
        List<BuchungKorrektur> LoadKorrekturen(long mandantId, BuchungBilanzTypen typ, long buchungId);
        Buchungdetail LoadBuchungDetail(long buchungId);        	   
        /// <summary>
        /// Each criterion is preceded by its mode string: date and amount modes come before their
        /// start and end values, and the belegnummer, second belegnummer and erfassungstext modes
        /// come before their texts.
        /// </summary>
        List<BuchungBilanzBase> Search(long mandantid, long wirtschaftsjahrId, string dateMode,
            DateTime startDate, DateTime endeDate, string betragMode, decimal startBetrag, decimal endeBetrag,
            string belegnummerMode, string belegnummer, string belegnummer2Mode, string belegnummer2, string erfassungstextMode, string erfassungstext);
        /// <summary>
        /// All three account-group flags default to true, so omitting them searches every group;
        /// maxResults caps the hit count.
        /// </summary>
        IList<ISearchResult> SearchKonto(Wirtschaftsjahr wirtschaftsjahr, string searchText, int maxResults, bool sachkonten = true, bool debitoren = true, bool kreditoren = true);
        ISearchResult SearchKontoById(Wirtschaftsjahr wirtschaftsjahr, long id);
        ISearchResult SearchKontoUnique(Wirtschaftsjahr wirtschaftsjahr, string searchText);
        bool CheckKommentarEditPermission(out string deniedMessage);
        List<GliederungKontoKommentar> LoadKommentarHistory(long kommentarId);
        void SaveKommentare(GliederungKontoKommentar[] kommentare);
        Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object> LoadKommentareSettings();
        /// <summary>
        /// params lets callers pass any number of settings, including none, without building an
        /// array.
        /// </summary>
        void SaveKommentareSettings(params KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>[] settings);
        object GetKommentarObject(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId);
        bool SaveBuchungsDokumente(BuchungBilanzSeperated buchung, string[] filenames);
        /// <summary>
        /// This overload takes a file path and returns a long; the next one takes an existing
        /// document id and returns nothing.
        /// </summary>
        long SaveBuchungsDokument(long buchungsId, String file);
        void SaveBuchungsDokument(long buchungsId, long dokid);
        /// <summary>
        /// Returns a long and reports error texts through the out list err.
        /// </summary>
        long SaveZinsbuchung(BuchungBilanzSeperated zinsbuchung, out List<string> err);
        bool AddBuchungsAttachement(BuchungBilanzSeperated buchung);
	    /// <summary>
	    /// Overload that also takes a StringCollection besides the posting.
	    /// </summary>
	    bool AddBuchungsAttachement(BuchungBilanzSeperated buchung, System.Collections.Specialized.StringCollection stringCollection);
	    /// <summary>
	    /// T is inferred from defaultValue, so the default's type fixes the result type.
	    /// </summary>
	    T GetMandantOption<T>(string key, T defaultValue);
	    void SetMandantOption<T>(string key, T value);

        IEnumerable<KeyValuePair<Wirtschaftsjahr, KontoSearchResult>> LoadKontenByWjRangeAndNummerRange(long kontoVon, long kontoBis, DateTime datumVon, DateTime datumBis, BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb);
        /// <summary>
        /// Variant of the previous method that takes a RangeDescription instead of the kontoVon and
        /// kontoBis numbers.
        /// </summary>
        IEnumerable<KeyValuePair<Wirtschaftsjahr, KontoSearchResult>> LoadKontenByWjRangeAndNummerRangeEx(
            Kontenblatt.Data.RangeDescription rangeDescription, DateTime datumVon, DateTime datumBis, BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb);
        
	    ISearchResult SearchKostenstelleById(Wirtschaftsjahr wirtschaftsjahr, long id);
        void CallFibuMaske(DateTime stichtag, BuchungBilanzTypen bilanzTyp, long erfassungsId, bool korrekturmodus);
        bool IsBankKonto(Wirtschaftsjahr wirtschaftsjahr, long kontoId);
        /// <summary>
        /// Builds a posting from a date, an amount, account and counter-account ids, a text, a
        /// Buchungscode and an HTML log string.
        /// </summary>
        BuchungBilanzSeperated CreateBuchungBilanzSeperated(DateTime datum, decimal betrag, long kontoId, long gegenKontoId, string text, Buchungscodes buchungscode, string htmlLog);
    }
}
