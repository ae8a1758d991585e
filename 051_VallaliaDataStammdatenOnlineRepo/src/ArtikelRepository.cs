/*
 * Implements IArtikelRepository on top of OnlineRepositoryBase for articles, article groups and
 * Angelegenheiten. Every member throws NotImplementedException, so no call here reaches a web
 * service or returns data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Kanzlei;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	/// <summary>
	/// Passing true as the second Obsolete argument turns any reference to this class into a
	/// compile error, so other code can neither construct it nor name it as a type, while the class
	/// itself still compiles against IArtikelRepository.
	/// </summary>
	[Obsolete("Nicht implementiert.", true)]
	public class ArtikelRepository : OnlineRepositoryBase, IArtikelRepository
	{
		/// <summary>
		/// Only hands the factory to OnlineRepositoryBase; the class declares no fields of its own.
		/// </summary>
		public ArtikelRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		#region Artikel

		public bool DeleteArtikel(long id)
		{
			throw new NotImplementedException();
		}

		public FirmenArt GetUniqueFirmaArt()
		{
			throw new NotImplementedException();
		}

		public long GetUniqueFirmenMandantId()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The out parameters gruppen and angelegenheiten are never assigned; the compiler accepts
		/// this only because the method cannot return normally.
		/// </summary>
		public BaseObjectVersionCollection<OrgaArtikel> LoadArtikel(long id, out List<OrgaArtikelGruppe> gruppen, out List<Angelegenheit> angelegenheiten, bool loadHistory, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public List<OrgaArtikel> LoadArtikelList(IEnumerable<ArtikelArt> onlyArten = null, bool loadAllProperties = false, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public bool SaveArtikel(OrgaArtikel artikel)
		{
			throw new NotImplementedException();
		}

		#endregion Artikel

		#region Artikelgruppen

		public OrgaArtikelGruppe LoadGruppe(long id, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public List<OrgaArtikelGruppe> LoadGruppen(bool loadAllProperties = false, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public bool SaveGruppe(OrgaArtikelGruppe gruppe)
		{
			throw new NotImplementedException();
		}

		public bool DeleteGruppe(long id)
		{
			throw new NotImplementedException();
		}

		#endregion Artikelgruppen

		#region Angelegenheiten

		public List<Angelegenheit> LoadAngelegenheiten(CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public Angelegenheit LoadAngelegenheit(long id, CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		public bool SaveAngelegenheit(Angelegenheit angelegenheit)
		{
			throw new NotImplementedException();
		}

		public bool DeleteAngelegenheit(long id)
		{
			throw new NotImplementedException();
		}

		#endregion Angelegenheiten

		public bool HasGruppeMember(long gruppeId)
		{
			throw new NotImplementedException();
		}

        public List<OrgaArtikel> FindArtikel(string searchText, long firmaId, ArtikelArt onlyArt = (ArtikelArt)(-1), long excludeId = 0, int maxResults = 0, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }
    }
}
