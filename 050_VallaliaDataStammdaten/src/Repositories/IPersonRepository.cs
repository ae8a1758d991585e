/*
 * Declares the contract for Person and Kontakt records: reading, editable copies, search, saving
 * and deletion. Editable Kontakt loads take a KontaktPropertiesToLoad selection and an optional
 * NatuerlichePerson dictionary keyed by long, which can be passed into several calls. Void Load
 * members attach related data such as Anschriften, Bankverbindungen, Mandanten and Steuerpflichten
 * to an existing Person.
 */
using System.Threading;
using DrariRia;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IPersonRepository : IRepository
	{
		#region Standard

		DrariRia.Person GetPerson(long id);


		/// <summary>
		/// Unlike the GetSearchResultCount members of the other repositories, this count also takes
		/// maxResult.
		/// </summary>
		int GetSearchKontakteResultCount(string searchText, int maxResult, PersonSearchParameters parameters = null, CancellationToken token = new CancellationToken());
		Person GetEditablePerson(long id);
		Person GetEditableKontakt(long id, KontaktPropertiesToLoad kontaktPropertiesToLoad, Dictionary<long, NatuerlichePerson> personContainer = null);
		IList<Person> GetEditableKontakteFromAdresscode(string adresscode, KontaktPropertiesToLoad kontaktPropertiesToLoad);
		Person ReloadEditableKontakt(Person person, KontaktPropertiesToLoad kontaktPropertiesToLoad, Dictionary<long, NatuerlichePerson> personContainer = null);
		bool IsKontaktMandant(long kontaktId);

		List<NatuerlichePerson> GetEltern(long personId);
		PersonSearchResult GetKontaktSearchResult(long id);

		/// <summary>
		/// Of the three SavePerson overloads, the first two return a bool and the one with
		/// saveMandant returns a Person.
		/// </summary>
		bool SavePerson(Person person);

		bool SavePerson(Person person, bool syncToOld);

		Person SavePerson(Person person, bool syncToOld, bool saveMandant);

		IList<PersonSearchResult> SearchPlzOrOrt(int maxResult, PersonSearchParameters parameters = null);
		IList<PersonSearchResult> SearchKontakte(string searchText, int maxResult, PersonSearchParameters parameters = null, CancellationToken token = new CancellationToken());
		IList<PersonSearchResult> SearchUnternehmen(string searchText, int maxResult, CancellationToken cancellationToken = new CancellationToken());
		IList<PersonSearchResult> SearchPersonen(string searchText, int maxResult, PersonSearchParameters parameters = null);
		IList<DrariRia.Mandant> ReadMandanten(long personId);
		void LoadAnschriften(Person person, bool loadLand, bool reload = false, CancellationToken cancellationToken = new CancellationToken());
		void LoadBankverbindungen(Person person, bool reload, CancellationToken cancellationToken = new CancellationToken());
		void LoadMandanten(Person person, bool reload);
		/// <summary>
		/// Returns a string, not a bool.
		/// </summary>
		string PersonInUse(long id);
		bool HasActiveFirma(long id);
		bool Delete(long id);
		long ReadStandardFirmaId(long personId);

		/// <summary>
		/// The batch variant loads for a sequence of persons at one stichtag, while the
		/// single-person variant takes a reload flag instead.
		/// </summary>
		void LoadSteuerpflichten(IEnumerable<Person> items, System.DateTime stichtag);
		void LoadSteuerpflichten(Person item, bool reload);
		void SetStandardFirmenfreigabe(Person person);
		/// <summary>
		/// Synchronous and Task-based variants take the same parameters and yield the same list
		/// type.
		/// </summary>
		List<StichtagZuordnung<NatPersDaten>> GetEhegatten(long personId, CancellationToken cancellationToken = default);
		Task<List<StichtagZuordnung<NatPersDaten>>> GetEhegattenAsync(long personId, CancellationToken cancellationToken = default);
		#endregion



	}
}
