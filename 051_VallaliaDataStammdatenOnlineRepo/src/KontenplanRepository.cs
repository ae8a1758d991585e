/*
 * Implements IKontenplanRepository on top of OnlineRepositoryBase for listing, fetching, saving,
 * removing, counting and searching Kontenpläne, plus checks for whether a plan is in use and
 * whether a number is already taken. All nine members throw NotImplementedException, so nothing
 * here contacts a web service.
 */
using System.Collections.Generic;
using System.Threading;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class KontenplanRepository : OnlineRepositoryBase, IKontenplanRepository
	{
		public KontenplanRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public IList<Kontenplan> GetKontenplaene()
		{
			throw new System.NotImplementedException();
		}

		public Kontenplan GetKontenplan(long id)
		{
			throw new System.NotImplementedException();
		}

		public bool RemoveKontenplan(long id)
		{
			throw new System.NotImplementedException();
		}

		public bool IsInUse(long id)
		{
			throw new System.NotImplementedException();
		}

		public int GetSearchResultCount(string searchText, KontenplanSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new System.NotImplementedException();
		}

		public IList<KontenplanSearchResult> SearchKontenplaene(string searchText, int maxResult, KontenplanSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			throw new System.NotImplementedException();
		}

		public IList<Kontenplan> GetAllKontenplaene()
		{
			throw new System.NotImplementedException();
		}

		public void SaveKontenplan(Kontenplan kontenplan)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// existsId is never assigned, because the method throws before it could return.
		/// </summary>
		public bool NumberExists(int nummer, out long existsId)
		{
			throw new System.NotImplementedException();
		}
    }
}
