/*
 * Declares the contract for Rechtsform records: loading, filtering against a Mandant, search with
 * a count, reading, editable copies, saving and removal. SaveRechtsform returns a bool, while
 * SaveRechtsformAndGetId returns the stored ID.
 */
using System.Collections.Generic;
using DrariRia;
using System.Threading;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface IRechtsformRepository : IRepository
	{
		#region Standard
		List<Rechtsform> LoadRechtsformen();
		List<Rechtsform> LoadRechtsformenValidWithMandantentyp(DrariRia.Mandant mandant);
		IList<RechtsformSearchResult> SearchRechtsformen(string searchText, int maxResult, RechtsformSearchParameters parameters = null, CancellationToken cancellationToken = new CancellationToken());
		bool RemoveItem(long id);

		int GetSearchResultCount(string searchText, RechtsformSearchParameters parameters = null, CancellationToken cancellationToken = new CancellationToken());
		DrariRia.Rechtsform ReadRechtsform(long id);
		bool SaveRechtsform(DrariRia.Rechtsform rechtsform);
		DrariRia.Rechtsform GetEditableRechtsform(long id);
		long SaveRechtsformAndGetId(DrariRia.Rechtsform rechtsform);
		DrariRia.RechtsformSearchResult GetRechtsformSearchResult(long id);
		#endregion
		#region Mandantenübergreifende Methoden

		/// <summary>
		/// Loads all used rechtsformen on all mandanten.
		/// </summary>
		Dictionary<long, Rechtsform> LoadUsedRechtsformen();
		/// <summary>
		/// For the given fachbereich IDs, returns a list of IFBVorlagenGruppeBausteine per long
		/// key.
		/// </summary>
		Dictionary<long, List<IFBVorlagenGruppeBausteine>> LoadVorlagenBerBausteine(IList<long> fachbereichIdList);
		#endregion
	}
}
