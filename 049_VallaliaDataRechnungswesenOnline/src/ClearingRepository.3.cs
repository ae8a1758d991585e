/*
 * Reads clearings from the OPOS web service. Each method resolves an OposServiceClient through the
 * base repository, calls it and unboxes the reply into model types. Clearings are listed per
 * mandant, with an optional date range, and transactions are fetched per clearing bank id.
 */
namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
	using System;
	using System.Collections.Generic;

	using Vallalia.Data.Online;
	using Vallalia.Data.Online.WebOpos;
	using Vallalia.Data.Rechnungswesen.Models;
	using Vallalia.Rechnungswesen;

	/// <summary>
	/// Repository für Clearings
	/// </summary>
	public class ClearingRepository : OnlineRepositoryBase
	{
		public ClearingRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

		/// <summary>
		/// from and to are passed on unchanged, so a null bound is left for the service to
		/// interpret.
		/// </summary>
		public IList<ClearingBankModel> GetClearings(long mandantId, DateTime? from = null, DateTime? to = null)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetClearings(mandantId, from, to).UnBox<IList<ClearingBankModel>>();
		}

		public IList<ClearingTransaction> GetTransactionsByClearingId(long clearingBankId)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetTransactionsByClearingId(clearingBankId).UnBox<IList<ClearingTransaction>>();
		}
	}
}
