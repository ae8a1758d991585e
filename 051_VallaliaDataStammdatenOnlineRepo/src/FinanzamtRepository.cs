/*
 * Implements IFinanzamtRepository for listing, fetching, removing, counting and searching
 * Finanzämter on top of OnlineRepositoryBase. All five members throw NotImplementedException, so
 * callers that get this repository receive that exception instead of a web service call or data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Vallalia.BusinessObjects;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class FinanzamtRepository : OnlineRepositoryBase, IFinanzamtRepository
	{
		public FinanzamtRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public IList<Finanzamt> GetFinanzaemter()
		{
			throw new NotImplementedException();
		}

		public Finanzamt GetFinanzamt(long id)
		{
			throw new NotImplementedException();
		}

		public bool RemoveFinanzamt(long id)
		{
			throw new NotImplementedException();
		}

		public int GetSearchResultCount(string searchText, FinanzamtSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public IList<FinanzamtSearchResult> SearchFinanzamt(string searchText, int maxResult, FinanzamtSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}
	}
}
