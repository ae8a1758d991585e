using System;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	/// <summary>
	/// The result is a nullable tuple, but the call always throws.
	/// </summary>
	public class OssMeldungRepository : OnlineRepositoryBase, IOssMeldungRepository
	{
		public OssMeldungRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		/// <summary>
		/// Throws for every client id.
		/// </summary>
		public (DateTime date, string user, DateTime dateMapped, string userMapped)? LoadFirstAndLastOssMeldungen(long mandantId)
		{
			throw new NotImplementedException();
		}
	}
}
