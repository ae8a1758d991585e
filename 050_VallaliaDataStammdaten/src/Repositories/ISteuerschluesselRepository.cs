/*
 * Declares the contract for Steuerschluessel: listing by ArchivKennzeichnen, a selection list
 * filtered by stichtag and kontenplan, asynchronous search, and loading by ID.
 */
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using System.Threading;
using DrariRia;
using System.Threading.Tasks;
using System;
using Vallalia.Data.Stammdaten.Models;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface ISteuerschluesselRepository : IRepository
	{
		IList<Steuerschluessel> GetSteuerschluessels(ArchivKennzeichnen archivKz);
		IList<SteuerschluesselSelectionModel> GetSteuerschluesselsForSelection(ArchivKennzeichnen archivKz, DateTime stichtag, long kontenplanId, bool onlyIsAllowedSts);
		/// <summary>
		/// This is the only member that returns a Task, and its token is optional.
		/// </summary>
		Task<List<SteuerschluesselSearchResult>> SearchSteuerschluesselsAsync(long kontenplanid, string searchText, int maxResult, SteuerschluesselSearchParameters parameters = null, CancellationToken token = new CancellationToken());
		Steuerschluessel LoadSteuerschluessel(long id);
	}
}
