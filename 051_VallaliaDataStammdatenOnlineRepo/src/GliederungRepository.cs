/*
 * Implements IGliederungRepository on top of OnlineRepositoryBase for loading Gliederungen by
 * Mandant, by archive or by id, and for filtering the ones valid at a Stichtag. All four methods
 * throw NotImplementedException, so none of them reaches a web service or returns a dictionary or
 * list.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class GliederungRepository : OnlineRepositoryBase, IGliederungRepository
	{
		public GliederungRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public Dictionary<long, GliederungBase> LoadListMandant(long mandantId, bool ohneHilfsgliederungen)
		{
			throw new NotImplementedException();
		}

		public List<GliederungBase> GetValidGliederungen(Mandant mandant, DateTime stichtag, IEnumerable<GliederungBase> list)
		{
			throw new NotImplementedException();
		}

		public Dictionary<long, GliederungBase> LoadListArchiv(ArchivKennzeichnen archiv, bool ohneHilfsgliederungen)
		{
			throw new NotImplementedException(); 
		}

		public Dictionary<long, GliederungBase> LoadList(IEnumerable<long> ids)
		{
			throw new NotImplementedException();
		}
	}
}
