/*
 * Implements IGemeindeRepository for listing, fetching, removing, counting and searching Gemeinden
 * on top of OnlineRepositoryBase. All five members throw NotImplementedException.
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
	public class GemeindeRepository : OnlineRepositoryBase, IGemeindeRepository
	{
        public GemeindeRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public IList<Gemeinde> GetGemeinden()
		{
			throw new NotImplementedException();
		}

		public Gemeinde GetGemeinde(long id)
		{
			throw new NotImplementedException();
		}

		public bool RemoveGemeinde(long id)
		{
			throw new NotImplementedException();
		}

		public int GetSearchResultCount(string searchText, GemeindeSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// This is an explicit interface implementation, reachable only through an
		/// IGemeindeRepository reference. Because this signature declares no defaults, the default
		/// argument values come from the interface declaration.
		/// </summary>
		IList<GemeindeSearchResult> IGemeindeRepository.SearchGemeinden(string searchText, int maxResult, GemeindeSearchParameters parameters, CancellationToken cancellationToken)
		{
			throw new NotImplementedException();
		}
	}
}
