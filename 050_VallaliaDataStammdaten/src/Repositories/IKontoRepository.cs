/*
 * Declares the account data-access contract, built on IRepository, for Sachkonten, Personenkonten
 * (Debitor and Kreditor) and the shared Konto base. Most members are keyed by a mandant ID plus a
 * kontenplan number or ID, or by a single konto ID. A caller therefore resolves the mandant and
 * plan first, then queries, saves or deletes individual accounts. Delete and synchronize members
 * return a bool together with an out message string. Further members copy archive accounts into a
 * mandant and compare Sachkonten between mandant, Kanzlei and archive.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Data.Stammdaten.Models;
using Vallalia.Rechnungswesen.Check;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IKontoRepository : IRepository
	{
		#region Konten
		#region Kontenfunktionen
		/// <summary>
		/// Returns a list rather than a single ID, so a caller must handle zero or several accounts
		/// for one function within the given kontenplan number and archive flag.
		/// </summary>
		List<long> GetKontoIdByFunction(long mandantId, Kontenfunktionen funktion, long kontenplanNr, ArchivKennzeichnen kz);
		/// <summary>
		/// Takes the account number as a string and returns a single long ID, unlike the list
		/// returned by GetKontoIdByFunction.
		/// </summary>
		long GetKontoIdByNumber(long mandantId, string number);

		#endregion
		#region PersonenkontenMethods

		Debitor CreateDebitor(long mandantId);
		Kreditor CreateKreditor(long mandantId);
		Kreditor CreateKreditor(long mandantId, KreditorCreationModel model);
		/// <summary>
		/// Number assignment is a separate call that reports success as a bool, and
		/// SavePersonenkonto also takes a createNumberIfRequired flag.
		/// </summary>
		bool CreateDebitorNumber(Debitor debitor);
		bool CreateKreditorNumber(Kreditor kreditor);
		Personenkonto GetPersonenkonto(long kontoId);
		bool SavePersonenkonto(Personenkonto konto, bool createNumberIfRequired);
		#endregion

		#region SachkontenMethods
		Sachkonto GetSachkonto(long id);
		bool SaveSachkonto(Sachkonto konto);
		IList<Sachkonto> GetSachkonten(long mandantId);
		IList<Sachkonto> GetSachkonten(long mandantId, Kontenfunktionen funktion);
		IList<SachkontoSimple> GetSachkontenSimple(long mandantId, long kontenplanNr);
		/// <summary>
		/// Both the Sachkonto and the Personenkonto simple lists come as a pair of overloads that
		/// differ only by an extra DateTime stichtag.
		/// </summary>
		IList<SachkontoSimple> GetSachkontenSimple(long mandantId, long kontenplanNr, DateTime stichtag);
		IList<PersonenkontoSimple> GetPersonenkontenSimple(long mandantId, bool loadDebitoren);
		IList<PersonenkontoSimple> GetPersonenkontenSimple(long mandantId, bool loadDebitoren, DateTime stichtag);
		IList<Personenkonto> GetPersonenkonten(long mandantId, bool loadDebitoren);
		IList<KontoSelectionModel> GetSachkontenForSelection(long mandantId);
		/// <summary>
		/// The keys are mixed: selection lists take a kontenplanNummer here, while the search and
		/// check members take a kontenplanId.
		/// </summary>
		IList<KontoSelectionModel> GetSachkontenForSelection(long mandantId, long kontenplanNummer);
		IList<KontoSelectionModel> GetPersonenkontenForSelection(long mandantId, bool loadDebitoren);
		#endregion

		#region Allgemein
		Konto GetKonto(long id);
		/// <summary>
		/// GetKontoBefore and GetKontoAfter share the same signature (id, onlyOpos, ignoreEmpty)
		/// and each returns a single Konto.
		/// </summary>
		Konto GetKontoBefore(long id, bool onlyOpos, bool ignoreEmpty);
		Konto GetKontoAfter(long id, bool onlyOpos, bool ignoreEmpty);
		/// <summary>
		/// includeNumber chooses whether the returned name string carries the account number.
		/// </summary>
		string GetKontoName(long kontoId, bool includeNumber);
		/// <summary>
		/// The result is a nullable ID, so callers must handle null for a combination of stsId,
		/// stichtag and kontenplanId.
		/// </summary>
		long? GetSkontoKontoIdByStsId(long mandantId, long stsId, DateTime stichtag, long kontenplanId);
		#endregion

		#region Mandantenübergreifende Methoden
		Dictionary<long, long> LoadMandantenArchivKonten(long mandandId, bool mitGeloeschten);

		/// <summary>
		/// Both number dictionaries map a long key to a string number for one mandant.
		/// </summary>
		Dictionary<long, string> LoadMandantenDebitorenNummern(long mandantId);
		Dictionary<long, string> LoadMandantenKreditorenNummern(long mandantId);

		/// <summary>
		/// Takes only account IDs and no mandant ID.
		/// </summary>
		Personenkonten<Personenkonto> LoadPersonenkonten(IEnumerable<long> personenkontenIds);
		#endregion

		#region Suche
		/// <summary>
		/// Three overloads: by Wirtschaftsjahr, by mandant and kontenplan IDs with optional
		/// parameters, and the same with a required CancellationToken. Each returns a dictionary
		/// keyed by long.
		/// </summary>
		Dictionary<long, KontoSearchResult> SearchKonten(Wirtschaftsjahr wj, string searchText, int maxResults, KontoSearchParameters parameters = null);
		Dictionary<long, KontoSearchResult> SearchKonten(long mandantId, long kontenplanId, string searchText, int maxResults, KontoSearchParameters parameters = null);
		Dictionary<long, KontoSearchResult> SearchKonten(long mandantId, long kontenplanId, string searchText, int maxResults, KontoSearchParameters parameters, System.Threading.CancellationToken token);
		/// <summary>
		/// Counts pair with the first two SearchKonten overloads but take no maxResults and no
		/// token.
		/// </summary>
		int GetSearchResultCount(Wirtschaftsjahr wj, string searchText, KontoSearchParameters parameters = null);
		int GetSearchResultCount(long mandantId, long kontenplanId, string searchText, KontoSearchParameters parameters = null);
		#endregion

		#region Löschen
		/// <summary>
		/// Deletion reports success as the bool result and returns text in the out message.
		/// </summary>
		bool DeleteSachkonto(long kontoId, out string message);
		bool DeleteSachkonten(IList<long> kontoIds, out string message);
		#endregion

		#region zusätzliche Methoden
		/// <summary>
		/// Copies into the given Kontenplan under newNumber, and the out message accompanies the
		/// returned Sachkonto.
		/// </summary>
		Sachkonto CopySachkonto(Sachkonto konto, Kontenplan kontenplan, string newNumber, bool clearKontonummern, out string message);
		string CreateKontoIndex(Sachkonto konto, long kontenplanId, string kontoNummer);
		bool DeletePersonenkonto(long kontoId, out string message);
		bool DeletePersonenkonten(IList<long> kontoIds, out string message);
		#endregion

		#region Access-Synchronisation
		bool SynchronizePersonenkontoWithAccess(long mandantId, IEnumerable<long> kontenIds, out string message);
		bool SynchronizeMissingSachkontenWithAccess(long mandantId, out string message);
		/// <summary>
		/// The function-based variant returns a list of IDs, while the single-account variant
		/// returns one long ID.
		/// </summary>
		List<long> CopyArchivKontoToMandantWithFunction(long mandantId, Kontenfunktionen kontenfunktion, long ktoPlanNr);
		long CopyArchivKontoToMandant(long mandantId, long archivKontoId);
		#endregion
		#endregion
		bool ExistsSachkontoKontonummer(Vallalia.Rechnungswesen.Sachkonto konto, long kontenplanId, string nummer);
		bool IsKontoVerdichtbar(long kontoId);
		bool IsKontoVerdichtet(long kontoId, DateTime stichtag);

		int CountKamBuchungen(long kontoId);
		#region Kontenvergleich
		CheckedSachkonten CheckSachkontenMandantKanzlei(DateTime auswertungsdatum, Abschlussarten abschluss, long kontenplanId,long currentMandantId,IEnumerable<long> currentKontenIds,IEnumerable<CheckedSachkontoPropertyTypes> currentProperties,IEnumerable<CheckedSachkontenGlobalTypes> currentGlobals);
		/// <summary>
		/// Unlike the Kanzlei check, this one compares against a second mandant given by
		/// compareMandantId. It also takes an int Stellenerweiterung and a truncate flag for that
		/// mandant's account numbers.
		/// </summary>
		CheckedSachkonten CheckSachkontenMandantMandant(DateTime auswertungsdatum,Abschlussarten abschluss,long kontenplanId,long currentMandantId,IEnumerable<long> currentKontenIds,IEnumerable<CheckedSachkontoPropertyTypes> currentProperties,IEnumerable<CheckedSachkontenGlobalTypes> currentGlobals,long compareMandantId,int compareMandantKontoStellenerweiterung,bool compareMandantKontoStellenerweiterungTruncate);
		CheckedSachkonten CheckSachkontenArchivKanzleiVallalia(DateTime auswertungsdatum, Abschlussarten abschluss, long kontenplanId, IEnumerable<long> currentKontenIds, IEnumerable<CheckedSachkontoPropertyTypes> currentProperties, IEnumerable<CheckedSachkontenGlobalTypes> currentGlobals);
		/// <summary>
		/// Returns a dictionary from Konto index strings to long values for one mandant and
		/// kontenplan.
		/// </summary>
		Dictionary<string, long> ImportKanzleikontenToMandantIfNeeded(long mandantId, long kontenplanId, IEnumerable<string> kontenIndezies);
		#endregion
	}
}
