/*
 * Declares one query per mandant that returns a nullable tuple of two dates and two string IDs.
 */
using System;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IOssMeldungRepository : IRepository
	{
		(DateTime begin, string tvId, DateTime ende, string tvId1)? LoadFirstAndLastOssMeldungen(long mandantId);
	}
}
