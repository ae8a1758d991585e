/*
 * Implements IKostenstellenBuchungRepository over OnlineRepositoryBase. Both the Buchungen check
 * and the min/max date load for a Mandant and Wirtschaftsjahr throw NotImplementedException, so
 * min and max are never set.
 */
using System;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class KostenstellenBuchungRepository : OnlineRepositoryBase, IKostenstellenBuchungRepository
	{
		public KostenstellenBuchungRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public bool HasBuchungen(long mandantId, long wirtschaftsjahrId)
		{
			throw new NotImplementedException();
		}

		public void LoadDatumMinMax(long mandantId, long wirtschaftsjahrId, out DateTime min, out DateTime max)
		{
			throw new NotImplementedException();
		}
	}
}
