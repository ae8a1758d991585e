/*
 * Implements IFirmaRepository on top of OnlineRepositoryBase, covering loading, saving and
 * deleting Firma entries, number and name checks, and Fibu Mandant loading. All twelve members
 * throw NotImplementedException. No web service is resolved anywhere in the class, so callers
 * receive that exception rather than data.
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
	public class FirmaRepository : OnlineRepositoryBase, IFirmaRepository
	{
		public FirmaRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		#region IFirmaRepository Members

		public string GetCurrentFirmaName()
		{
			throw new System.NotImplementedException();
		}

		public Dictionary<long, Firma> LoadList(IEnumerable<long> ids, bool loadListBrowsableProperties)
		{
			throw new System.NotImplementedException();
		}

		public List<Firma> LoadFirmen(bool includeDeleted, CancellationToken cancellationToken = default)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// The out parameter vorlagen is never assigned, because the method throws before it could
		/// return.
		/// </summary>
		public Firma LoadFirma(long id, out List<Kanzlei.OrgaRgVorlage> vorlagen, CancellationToken cancellationToken = default)
		{
			throw new System.NotImplementedException();
		}

		public void SaveFirma(Firma firma)
		{
			throw new System.NotImplementedException();
		}

		public bool DeleteFirma(long id)
		{
			throw new System.NotImplementedException();
		}

		public short GetNextFreeFirmenNummer()
		{
			throw new System.NotImplementedException();
		}

		public long GetFirmaId(string laufwerk)
		{
			throw new System.NotImplementedException();
		}

		public long GetStandardFirmaId()
		{
			throw new System.NotImplementedException();
		}

		public bool ExistsNummer(short nummer)
		{
			throw new System.NotImplementedException();
		}

		public bool ExistsBezeichnung(string bezeichnung)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Takes a non-generic System.Collections.IEnumerable, so the items may be of any type; the
		/// parameter is never read before the exception.
		/// </summary>
		public void LoadFibuMandant(System.Collections.IEnumerable items)
		{
			throw new System.NotImplementedException();
		}

		#endregion IFirmaRepository Members
	}
}
