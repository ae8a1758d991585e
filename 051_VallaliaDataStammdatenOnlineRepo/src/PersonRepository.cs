/*
 * Reads, searches and saves persons through a StammdatenServiceClient resolved by the base class.
 * Four members reach the service: SavePerson(Person), GetPerson, GetEditablePerson and
 * SearchPersonen. Outgoing objects, including search parameters, are packed with
 * TransportCompressor.Box, and replies are unpacked with UnBox. Every other member throws
 * NotImplementedException, which includes the two other SavePerson overloads, so picking the
 * single-argument overload is the only way to save.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class PersonRepository : OnlineRepositoryBase, IPersonRepository
    {
        public PersonRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        {
        }

        /// <summary>
        /// Success is judged only by whether the service sent back a non-null value.
        /// </summary>
        public bool SavePerson(Person person)
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            // The reply is never unpacked or merged, so the caller's Person keeps its local state
            // after saving, unlike SaveKostenstelle in this library.
            var transp = webservice.SavePerson(TransportCompressor.Box<Person>(person));
            return (transp != null);
        }

        public Person GetPerson(long id)
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            // The boxed reply from GetPerson is unpacked into a Person.
            var box = webservice.GetPerson(id);
            return TransportCompressor.UnBox<Person>(box);
        }

        public Person GetEditablePerson(long id)
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            // Calls a different service operation from GetPerson, GetEditablePerson, but unpacks
            // into the same Person type.
            var box = webservice.GetEditablePerson(id);
            return TransportCompressor.UnBox<Person>(box);
        }

        public Person GetEditableKontakt(long id, KontaktPropertiesToLoad kontaktPropertiesToLoad, Dictionary<long, NatuerlichePerson> personContainer = null)
        {
            throw new System.NotImplementedException();
        }

        public IList<PersonSearchResult> SearchPersonen(string searchText, int maxResult, PersonSearchParameters parameters = null)
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            // Here the search parameters are boxed before sending, which differs from the
            // Kostenstelle searches that pass their parameter objects directly; the parameters may
            // be null because of the default value.
            var boxList = webservice.SearchPersonen(searchText, maxResult, TransportCompressor.Box<PersonSearchParameters>(parameters));
            // The reply is unpacked as an IList of PersonSearchResult.
            return TransportCompressor.UnBox<IList<PersonSearchResult>>(boxList);
        }

        /// <summary>
        /// An explicit interface implementation, reachable only through an IPersonRepository
        /// reference; it throws when called.
        /// </summary>
        void IPersonRepository.LoadAnschriften(Person person, bool loadLand, bool reload, CancellationToken cancellationToken)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Also an explicit interface implementation that throws when called through
        /// IPersonRepository.
        /// </summary>
        void IPersonRepository.LoadBankverbindungen(Person person, bool reload, CancellationToken cancellationToken)
        {
            throw new System.NotImplementedException();
        }

        public string PersonInUse(long id)
        {
            throw new System.NotImplementedException();
        }

        public bool HasActiveFirma(long id)
        {
            throw new System.NotImplementedException();
        }

        public bool Delete(long id)
        {
            throw new System.NotImplementedException();
        }

        public long ReadStandardFirmaId(long personId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Both LoadSteuerpflichten overloads throw, whether they get a list of persons with a date
        /// or a single person.
        /// </summary>
        public void LoadSteuerpflichten(IEnumerable<Person> items, System.DateTime stichtag)
        {
            throw new System.NotImplementedException();
        }

        public void LoadSteuerpflichten(Person item, bool reload)
        {
            throw new System.NotImplementedException();
        }

        public int GetSearchKontakteResultCount(string searchText, int maxResult, PersonSearchParameters parameters = null, CancellationToken token = default(CancellationToken))
        {
            throw new System.NotImplementedException();
        }

        public IList<PersonSearchResult> SearchKontakte(string searchText, int maxResult, PersonSearchParameters parameters = null, CancellationToken token = default(CancellationToken))
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<PersonSearchResult> SearchKontakte(string searchText, PersonSearchParameters parameters = null)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Throws; only the single-argument SavePerson contacts the service.
        /// </summary>
        public bool SavePerson(Person person, bool syncToOld)
        {
            throw new System.NotImplementedException();
        }

        public IList<Mandant> ReadMandanten(long personId)
        {
            throw new System.NotImplementedException();
        }

        public void LoadMandanten(Person person, bool reload)
        {
            throw new System.NotImplementedException();
        }

        public IList<PersonSearchResult> SearchUnternehmen(string searchText, int maxResult, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new System.NotImplementedException();
        }

        public PersonSearchResult GetKontaktSearchResult(long id)
        {
            throw new System.NotImplementedException();
        }

        public List<NatuerlichePerson> GetEltern(long personId)
        {
            throw new System.NotImplementedException();
        }

        public IList<PersonSearchResult> SearchPlzOrOrt(int maxResult, PersonSearchParameters parameters = null)
        {
            throw new System.NotImplementedException();
        }

        public Person ReloadEditableKontakt(Person person, KontaktPropertiesToLoad kontaktPropertiesToLoad, Dictionary<long, NatuerlichePerson> personContainer = null)
        {
            throw new System.NotImplementedException();
        }

        public bool IsKontaktMandant(long kontaktId)
        {
            throw new System.NotImplementedException();
        }

        public IList<Person> GetEditableKontakteFromAdresscode(string adresscode, KontaktPropertiesToLoad kontaktPropertiesToLoad)
        {
            throw new System.NotImplementedException();
        }

        public void SetStandardFirmenfreigabe(Person person)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The three-argument SavePerson overload also throws.
        /// </summary>
        public Person SavePerson(Person person, bool syncToOld, bool saveMandant)
        {
            throw new System.NotImplementedException();
        }

        public List<StichtagZuordnung<NatPersDaten>> GetEhegatten(long personId, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new System.NotImplementedException();
        }

        public Task<List<StichtagZuordnung<NatPersDaten>>> GetEhegattenAsync(long personId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The method is not async, so the exception is raised at the call itself instead of
            // being returned inside a faulted Task.
            throw new System.NotImplementedException();
        }
    }
}
