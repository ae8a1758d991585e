/*
 * Implements IKontaktRepository over OnlineRepositoryBase for saving a Kontakt and listing all of
 * them; both methods throw NotImplementedException.
 */
using System;
using System.Collections;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class KontaktRepository : OnlineRepositoryBase, IKontaktRepository
	{
		public KontaktRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public long SaveKontakt(Kontakt kontakt)
		{
			throw new NotImplementedException();
		}

		public IEnumerable GetAllKontakte()
		{
			throw new NotImplementedException();
		}
	}
}
