/*
 * Implements IPrueffelderRepository on top of OnlineRepositoryBase for listing, fetching, saving,
 * removing, counting and searching Prüffelder, plus deletability and number checks. All nine
 * members throw NotImplementedException, so no web service is resolved and callers receive that
 * exception instead of data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Vallalia.BusinessObjects;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Kanzlei;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class PrueffelderRepository : OnlineRepositoryBase, IPrueffelderRepository
	{
		public PrueffelderRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public IList<Prueffeld> GetPrueffelder()
		{
			throw new NotImplementedException();
		}

		public Prueffeld GetPrueffeld(long id, bool loadSachbearbeiters)
		{
			throw new NotImplementedException();
		}

		public void SavePrueffeld(Prueffeld prueffeld)
		{
			throw new NotImplementedException();
		}

		public bool RemovePrueffeld(long id)
		{
			throw new NotImplementedException();
		}

		public bool IsDeletable(long id)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// This overload adds a deleted out parameter to the two-argument NumberExists; both
		/// overloads throw before any out value is assigned.
		/// </summary>
		public bool NumberExists(int number, out long existsId, out bool deleted)
		{
			throw new NotImplementedException();
		}

		public bool NumberExists(int number, out long existsId)
		{
			throw new NotImplementedException();
		}

		public int GetSearchResultCount(string searchText, PrueffeldSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public IList<PrueffeldSearchResult> SearchPrueffelder(string searchText, int maxResult, PrueffeldSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}
	}
}
