/*
 * Online repository type for IKontaktgruppeKontaktRepository. Its only member passes the
 * OnlineDataFactory to OnlineRepositoryBase, and because Obsolete has its error flag set to true,
 * any code that names the type fails to compile.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using System;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    [Obsolete("Nicht implementiert.", true)]
    public class KontaktgruppeKontaktRepository : OnlineRepositoryBase, IKontaktgruppeKontaktRepository
    {
        public KontaktgruppeKontaktRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        { }
    }
}
