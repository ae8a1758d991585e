/*
 * Implements IBeraterdatenRepository for reading, removing, counting and searching Beraterdaten on
 * top of OnlineRepositoryBase. All four members throw NotImplementedException, so a call through
 * this repository never reaches a web service and never yields a result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class BeraterdatenRepository : OnlineRepositoryBase, IBeraterdatenRepository
	{
		public BeraterdatenRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		#region IBeraterdatenRepository Members

		public int GetSearchResultCount(string searchText, BeraterdatenSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public BeraterdatenBase ReadBeraterdaten(long id)
		{
			throw new NotImplementedException();
		}

		public bool RemoveItem(long id)
		{
			throw new NotImplementedException();
		}

		public IList<BeraterdatenSearchResult> SearchBeraterdaten(string searchText, int maxResult, BeraterdatenSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
