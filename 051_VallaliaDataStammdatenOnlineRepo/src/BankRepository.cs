/*
 * Serves bank, Bankverbindung and SepaMandat data by forwarding each call to a
 * StammdatenServiceClient obtained through ResolveWebservice. Object and collection arguments are
 * wrapped with TransportCompressor.Box before sending, and replies are unwrapped with
 * TransportCompressor.UnBox into the declared return type. The two save methods do not return the
 * server's reply; they hand it to Merge on the caller's objects instead. GetBank, RemoveBank and
 * SaveStandardbank throw NotImplementedException.
 */
using System.Collections.Generic;
using System.Threading;
using Vallalia.BusinessObjects;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;
using Vallalia.Data.Online.WebStamm;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class BankRepository : OnlineRepositoryBase, IBankRepository
	{
		public BankRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public Bankverbindung GetBankverbindung(long id)
		{
			return TransportCompressor.UnBox<Bankverbindung>(ResolveWebservice<StammdatenServiceClient>().GetBankverbindung(id));
		}

		public void LoadSepaMandat(Bankverbindung bv)
		{
			// A StandardSepaMandatId of 0 counts as having no standard mandate, so no service call
			// is made and bv stays unchanged.
			if (bv.StandardSepaMandatId == 0)
			{
				return;
			}
			// The whole Bankverbindung is boxed and sent, not just its id.
			SepaMandat mandate = TransportCompressor.UnBox<SepaMandat>(ResolveWebservice<StammdatenServiceClient>().LoadSepaMandat(TransportCompressor.Box(bv)));
			// When the service returns null, bv keeps whatever StandardSepaMandat it already had.
			if (mandate == null)
			{
				return;
			}
			// Links mandate and Bankverbindung in both directions, so each one can reach the
			// other.
			mandate.Bankverbindung = bv;
			bv.StandardSepaMandat = mandate;
		}

		public void SaveBankverbindung(Bankverbindung item)
		{
			Bankverbindung savedItem = TransportCompressor.UnBox<Bankverbindung>(ResolveWebservice<StammdatenServiceClient>().SaveBankverbindung(TransportCompressor.Box<Bankverbindung>(item)));
			// The method returns nothing, so the caller sees the saved state only through this
			// Merge into its own instance.
			item.Merge<Bankverbindung>(savedItem, false);
		}

		public IList<Bank> GetBanken()
		{
			return TransportCompressor.UnBox<IList<Bank>>(ResolveWebservice<StammdatenServiceClient>().GetBanken());
		}

		public Bank GetBank(long id)
		{
			throw new System.NotImplementedException();
		}

		public IList<Bank> GetBankenByBIC(string bic)
		{
			return TransportCompressor.UnBox<IList<Bank>>(ResolveWebservice<StammdatenServiceClient>().GetBankenByBIC(bic));
		}

		public void SaveSepaMandat(IEnumerable<SepaMandat> mandats)
		{
			// Copies the sequence into a list once, so the same items are both sent and merged
			// afterwards; Merge runs on this local list, not on the mandats argument.
			List<SepaMandat> mandateList = new List<SepaMandat>(mandats);
			IList<SepaMandat> savedItems = TransportCompressor.UnBox<IList<SepaMandat>>(ResolveWebservice<StammdatenServiceClient>().SaveSepaMandat(TransportCompressor.Box(mandateList)));
			mandateList.Merge<SepaMandat>(savedItems, false);
		}

		public IList<BankSearchResult> SearchBanken(string searchText, int maxResult, BankSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			return TransportCompressor.UnBox<IList<BankSearchResult>>(ResolveWebservice<StammdatenServiceClient>().SearchBanken(searchText, maxResult, parameters));
		}

		public int GetSearchResultCount(string searchText, BankSearchParameters parameters = null, CancellationToken cancellationToken = default)
		{
			// Unlike SearchBanken, this method boxes the parameters; the count comes back as a
			// plain int without UnBox.
			return ResolveWebservice<StammdatenServiceClient>().GetSearchResultCount(searchText, TransportCompressor.Box(parameters));
		}

		public IList<SepaMandat> GetSepaMandate(long bankverbindungId, bool ignoreDeleted = true)
		{
			return TransportCompressor.UnBox<IList<SepaMandat>>(ResolveWebservice<StammdatenServiceClient>().GetSepaMandate(bankverbindungId, ignoreDeleted));
		}

		public IDictionary<long, SepaMandat> GetSepaMandate(IEnumerable<long> ids)
		{
			return TransportCompressor.UnBox<IDictionary<long, SepaMandat>>(ResolveWebservice<StammdatenServiceClient>().GetSepaMandateByIds(TransportCompressor.Box(ids)));
		}

		public IDictionary<long, Bankverbindung> GetBankverbindungen(IEnumerable<long> ids)
		{
			return TransportCompressor.UnBox<IDictionary<long, Bankverbindung>>(ResolveWebservice<StammdatenServiceClient>().GetBankverbindungen(TransportCompressor.Box(ids)));
		}

		public SepaMandat GetSepaMandat(long id, bool loadBankverbindung = false)
		{
			return TransportCompressor.UnBox<SepaMandat>(ResolveWebservice<StammdatenServiceClient>().GetSepaMandat(id, loadBankverbindung));
		}

		public bool RemoveBank(long id)
		{
			throw new System.NotImplementedException();
		}

		public long SaveStandardbank(Standardbank standardbank)
		{
			throw new System.NotImplementedException();
		}
	}
}
