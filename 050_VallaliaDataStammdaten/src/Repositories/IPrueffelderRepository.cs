/*
 * Declares the contract for Prueffeld records: listing, reading with optional Sachbearbeiter,
 * saving, removal with a deletability check, and search with a count.
 */
using System.Collections.Generic;
using Vallalia.Kanzlei;
using System.Threading;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IPrueffelderRepository : IRepository
	{
		#region Standard

		IList<Prueffeld> GetPrueffelder();
		Prueffeld GetPrueffeld(long id, bool loadSachbearbeiters);
		void SavePrueffeld(Prueffeld prueffeld);
		bool RemovePrueffeld(long id);
		bool IsDeletable(long id);
		/// <summary>
		/// Through out parameters, reports the ID of the existing entry and whether it is marked
		/// deleted.
		/// </summary>
		bool NumberExists(int number, out long existsId, out bool deleted);
		int GetSearchResultCount(string searchText, PrueffeldSearchParameters parameters = null, CancellationToken cancellationToken = new CancellationToken());
		IList<PrueffeldSearchResult> SearchPrueffelder(string searchText, int maxResult, PrueffeldSearchParameters parameters = null, CancellationToken cancellationToken = new CancellationToken());
		#endregion

	}
}
