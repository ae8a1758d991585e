/*
 * Implements IOssMeldungRepository over OnlineRepositoryBase; its single method, which would
 * return a nullable tuple of begin and end dates with their ids, throws NotImplementedException.
 */
using System;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class OssMeldungRepository : OnlineRepositoryBase, IOssMeldungRepository
	{
		public OssMeldungRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public (DateTime begin, string tvId, DateTime ende, string tvId1)? LoadFirstAndLastOssMeldungen(long mandantId)
		{
			throw new NotImplementedException();
		}
	}
}
