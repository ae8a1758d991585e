/*
 * Declares the contract for loading, searching and saving Mandant records. Most void Load members
 * take an existing Mandant and load one related part onto it, many with a reload flag. So a caller
 * first obtains the Mandant via GetMandant, LoadMandant or GetEditableMandant, then loads only the
 * parts it needs. SearchMandanten returns a dictionary of results, while GetMandanten returns
 * Mandant objects. Further members handle DiFin participation, Elster data and Mandant documents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using System.Threading;
using DrariRia;
using Vallalia.Kanzlei;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IMandantRepository : IRepository
	{
		#region Standard

		long GetIdByNumber(long number);
		MandantRechtsform FindMandantRechtsform(long mandantId, DateTime stichtag);
		Mandant GetMandant(long id);
		/// <summary>
		/// includeNumber defaults to false.
		/// </summary>
		string GetName(long id, bool includeNumber = false);
		string GetDataFolder(long mandantId);
		Dictionary<long, MandantSearchResult> SearchMandanten(string searchText, int maxResult, MandantSearchParameters parameters = null, CancellationToken token = new CancellationToken());
		/// <summary>
		/// Unlike SearchMandanten, this also filters by an optional MandantTyp and by
		/// includeAusgetretene, which defaults to false.
		/// </summary>
		IEnumerable<Mandant> GetMandanten(string searchText, int maxResult, MandantSearchParameters parameters = null, MandantTyp? typ = null, bool includeAusgetretene = false);
		/// <summary>
		/// Generic over any Mandant subtype with a parameterless constructor, so T instances can be
		/// created with new. The result is keyed by long.
		/// </summary>
		Dictionary<long, T> LoadMandantDict<T>(IEnumerable<long> mdIds) where T : Mandant, new();
		int GetSearchResultCount(string searchText, MandantSearchParameters parameters = null, MandantTyp? typ = null, bool includeAusgetretene = false);

		Sachkonto LoadSachkonto(long id);
		/// <summary>
		/// loadWirtschaftsjahre is false by default, and LoadWirtschaftsjahre takes a Mandant to
		/// load them separately.
		/// </summary>
		Mandant LoadMandant(long id, bool loadWirtschaftsjahre = false, CancellationToken cancellationToken = new CancellationToken());
		Dictionary<long, Mandant> LoadMandantenMitBanzKundennummer(IEnumerable<string> kundennummern, bool includeDeleted);
		void LoadWirtschaftsjahre(Mandant mandant);
		Mandant SaveMandant(Mandant mandant);
		void SaveEstPersonen(Mandant mandant);
		void LoadAufsichtsratsmitglieder(Mandant mandant);
		void LoadAufsichtsratsmitgliederBase(Mandant mandant);
		void LoadBetriebsstaetten(Mandant mandant);
		void LoadAfaZuweisungen(Mandant mandant, bool reload);
		void LoadBerater(Mandant item, bool reload);
		void LoadFusion(Mandant mandant);
		List<Mandant> LoadMandanten();
		List<Mandant> GetActiveFibuNotGesellschafterMandanten();
		void LoadPerson(Mandant mandant, bool reload);
		void LoadRechtsform(Mandant mandant);
		/// <summary>
		/// Two overloads: one takes a single bool for all relevant navigation properties, the other
		/// an explicit MandantPropertiesToLoad selection.
		/// </summary>
		Mandant GetEditableMandant(long id, bool allRelevantNavigationProperties);
		Mandant GetEditableMandant(long id, MandantPropertiesToLoad mandantPropertiesToLoad);
		void LoadGesellschafter(Mandant mandant);
		void LoadFirmen(Mandant mandant);
		bool MandantennummerExists(long mandantId, int mdnr);
		List<Mandant> LoadKonsolidierungsmandanten(Mandant mandant);
		void RemoveKonsolidierung(Mandant mandant);
		bool CheckMandantenFirmenfreigabe(List<Mandant> mandanten, Mandant mandant);
		void LoadHauptbetrieb(Mandant mandant, bool reload);

		bool HasLoggedInSbMandantAccess(Mandant mandant);
		/// <summary>
		/// includeDeletedItems defaults to true.
		/// </summary>
		IList<int> ReadBetriebsnummern(bool includeDeletedItems = true);

		#endregion
		void LoadEstPerson(Mandant item, bool reload);

		DiFinTeilnahme LoadTeilnahme(long mandantId, long bankverbindungId);
		void SaveTeilnahme(DiFinTeilnahme diFinTeilnahme);

		void LoadMandantElster(Mandant mandant);

		#region MandantDokumente
		void UpdateExistingMandantDokument(MandantDokument mandantDokument);
		/// <summary>
		/// Takes all document metadata as separate arguments, including person, mandant,
		/// Wirtschaftsjahr and fachbereich IDs and a readOnly flag.
		/// </summary>
		void CreateMandantDokument(MandantDokument mandantDokument, string filename, DateTime dateiDatum, DokumentHerkunft herkunft, long personId, long mandantId, long wirtschaftsjahrId, long fachbereichId, string dateiBezeichnung, bool readOnly);
		#endregion

		/// <summary>
		/// These three members take the mandant typed as object rather than Mandant.
		/// </summary>
		string CheckAlsHauptmandantEx(object mandant, DateTime stichtag);
		bool AlsHauptmandantAktiv(object mandant);
		bool CheckKonten(object mandant);


	}
}
