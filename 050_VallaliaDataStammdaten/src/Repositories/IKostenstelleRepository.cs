using System.Threading;
using Vallalia.Rechnungswesen;
using System.Collections.Generic;

namespace Vallalia.Data.Stammdaten.Repositories
{
	/// <summary>
	/// Contract for cost centres and cost units, and for their groups, per client.
	/// </summary>
	public interface IKostenstelleRepository : IRepository
	{
		#region Kostenstellen


		/// <summary>
		/// Prüft ob es bereits eine Kostenstelle mit der Nummer gibt.
		/// </summary>
		bool ExistsKostenstellenNumber(long mandantId, long number);

		/// <summary>
		/// Prüft ob es bereits einen Kostenträger mit der Nummer gibt.
		/// </summary>
		bool ExistsKostentraegerNumber(long mandantId, long number);


		/// <summary>
		/// Gets the kostenstelle associated with the provided kostenstelle id.
		/// </summary>
		/// <param name="id">The id of the kostenstelle which should be loaded.</param>
		/// <returns>The kostenstelle associated with the provided kostenstelle id.</returns>
		Kostenstelle GetKostenstelle(long id);

		/// <summary>
		/// Saves the provdied kostenstelle object.
		/// </summary>
		/// <param name="kostenstelle">The kostenstelle object which should be saved.</param>
		void SaveKostenstelle(Kostenstelle kostenstelle);

		/// <summary>
		/// Gets all kostenstellen associated with the provided mandantId.
		/// </summary>
		/// <param name="mandantId">The mandant id from which the kostenstellen should be loaded.</param>
		/// <returns>All kostenstellen associated with the provided mandantId.</returns>
		IList<Kostenstelle> GetKostenstellen(long mandantId);

		/// <summary>
		/// Gets all kostenträger associated with the provided mandantId.
		/// </summary>
		/// <param name="mandantId">The mandant id from which the kostenträger should be loaded.</param>
		IList<Kostenstelle> GetKostentraegers(long mandantId);
		#endregion

		#region KostenstellenGruppen

		/// <summary>
		/// Prüft ob es bereits eine Kostenstellengruppe mit der Nummer gibt.
		/// </summary>
		bool ExistsKostenstellengruppeNumber(long mandantId, long number);

		/// <summary>
		/// Prüft ob es bereits eine Kostenträgergruppe mit der Nummer gibt.
		/// </summary>
		bool ExistsKostentraegergruppeNumber(long mandantId, long number);



		/// <summary>
		/// Gets the kostenstellengruppe associated with the provided kostenstellengruppe id.
		/// </summary>
		/// <param name="id">The id of the kostenstellengruppe which should be loaded.</param>
		/// <returns>The kostenstellengruppe associated with the provided kostenstellengruppe id.</returns>
		Kostenstellengruppe GetKostenstellengruppe(long id);

		/// <summary>
		/// Saves the provdied kostenstellengruppe object.
		/// </summary>
		/// <param name="gruppe">The kostenstellengruppe object which should be saved.</param>
		void SaveKostenstellengruppe(Kostenstellengruppe gruppe);

		/// <summary>
		/// Gets all kostenstellengruppen associated with the provided mandantId.
		/// </summary>
		/// <param name="mandantId">The mandant id from which the kostenstellengruppen should be loaded.</param>
		/// <returns>All kostenstellengruppen associated with the provided mandantId.</returns>
		IList<Kostenstellengruppe> GetKostenstellengruppen(long mandantId);

		/// <summary>
		/// Gets all kostenträgergruppen associated with the provided mandantId.
		/// </summary>
		/// <param name="mandantId">The mandant id from which the kostenträgergruppen should be loaded.</param>
		IList<Kostenstellengruppe> GetKostentraegergruppen(long mandantId);
		#endregion

		#region Suche
		/// <summary>
		/// The default token never signals, so a call without one runs to completion.
		/// </summary>
		IList<ISearchResult> SearchKostenstellen(long mandantId, string searchText, int maxResult, KostenstelleSearchParameters parameters = null, CancellationToken token = new CancellationToken());
		IList<ISearchResult> SearchKostentraeger(long mandantId, string searchText, int maxResult, KostenstelleSearchParameters parameters = null, CancellationToken token = new CancellationToken());
		/// <summary>
		/// Group searches take no cancellation token, unlike the searches for single cost centres
		/// and cost units.
		/// </summary>
		IList<ISearchResult> SearchKostenstellenGruppen(long mandantId, string searchText, int maxResult, KostenstellenGruppeSearchParameters parameters = null);
		IList<ISearchResult> SearchKostentraegerGruppen(long mandantId, string searchText, int maxResult, KostenstellenGruppeSearchParameters parameters = null);
		#endregion

		#region Löschen
		/// <summary>
		/// Returns false when the group is not deleted; message then holds the reason.
		/// </summary>
		bool DeleteKostenstellenGruppe(long id, out string message);
		bool DeleteKostenstelle(long id, out string message);
		#endregion

		#region Mandantenübergreifende Methoden
		/// <summary>
		/// The result is keyed and sorted by id.
		/// </summary>
		SortedDictionary<long, Kostenstelle> LoadKostenstellenMandant(long mandantId);
		SortedDictionary<long, Kostenstelle> LoadKostentraegerMandant(long mandantId);
		#endregion
	}
}
