/*
 * Declares queries on Kostenstellen bookings per mandant and Wirtschaftsjahr: whether any exist,
 * and their min and max date.
 */
using System;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IKostenstellenBuchungRepository : IRepository
	{
		bool HasBuchungen(long mandantId, long wirtschaftsjahrId);
		void LoadDatumMinMax(long mandantId, long wirtschaftsjahrId, out DateTime min, out DateTime max);
	}
}
