/*
 * Saves a Person through a StammdatenServiceClient, which is resolved at the start of the call,
 * and reduces the service's reply to a bool.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.Stammdaten;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class PersonRepository : OnlineRepositoryBase, IPersonRepository
	{
		/// <summary>
        /// Konstruktor 
        /// </summary>
        /// <param name="dataFactory"></param>
        public PersonRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        /// <summary>
        /// Speichert Person
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        public bool SavePerson(Person person)
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            var ids = service.SavePerson(person);
            // Only the result of NotNull on the reply is returned. The ids value itself is
            // dropped, so callers cannot read back what the service produced.
            return ids.NotNull();
        }
    }
}
