/*
 * Implements IBehoerdeRepository for looking up, removing and searching Behoerde entries on top of
 * OnlineRepositoryBase. Each of its five members throws NotImplementedException, so any call
 * through this repository ends in that exception rather than in a web service call or a result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class BehoerdeRepository : OnlineRepositoryBase, IBehoerdeRepository
	{
		public BehoerdeRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public IList<Behoerde> GetBehoerden()
		{
			throw new NotImplementedException();
		}

		public Behoerde GetBehoerde(long id)
		{
			throw new NotImplementedException();
		}

		public bool RemoveBehoerde(long id)
		{
			throw new NotImplementedException();
		}

		public int GetSearchResultCount(string searchText, BehoerdeSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public IList<BehoerdeSearchResult> SearchBehoerde(string searchText, int maxResult, BehoerdeSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}
	}
}
