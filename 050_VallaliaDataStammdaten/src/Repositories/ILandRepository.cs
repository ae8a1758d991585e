/*
 * Declares the contract for Land records, and no member takes a mandant ID. It covers listing,
 * search with a count, reading, editable copies, saving and deletion.
 */
using System.Threading;
using System.Collections.Generic;
using DrariRia;
using Vallalia.Data.Stammdaten.Enums;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface ILandRepository : IRepository
	{

		#region Standard
		IList<Land> GetLaender(bool loadUmsatzsteuersaetze);
		IList<Land> GetLaender();
		IList<Land> GetLaenderRewe();
		IList<Currency> GetWaehrungen();
		IList<LandSearchResult> SearchLaender(string searchText, int maxResult, LandSearchParameters parameters = null, CancellationToken cancellationToken = new CancellationToken());
		bool Delete(long id);

		int GetSearchResultCount(string searchText, LandSearchParameters parameters = null,  CancellationToken cancellationToken = new CancellationToken());
		Land ReadLand(long id);
		Land GetEditableLand(long id);
		/// <summary>
		/// SaveLandAndGetId returns the stored ID, while SaveLand returns only a success flag.
		/// </summary>
		long SaveLandAndGetId(Land land);
		bool SaveLand(Land land);
		LandSearchResult GetLandSearchResult(long id);
		#endregion


		/// <summary>
		/// This ReadLand overload takes a list of LaenderPropertiesToLoad values that select which
		/// properties are loaded.
		/// </summary>
		Land ReadLand(long id, IList<LaenderPropertiesToLoad> propertiesToLoadList);
		IList<Land> LoadList(IEnumerable<long> ids, System.Threading.CancellationToken cancellationToken);
	}
}
