/*
 * Covers per-OPOS lookups on the OPOS web service: bank accounts, a display name, and refreshing a
 * preview account. Each method resolves an OposServiceClient on every call. Replies made of models
 * are passed through TransportCompressor.UnBox, while the name comes back as a plain string.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Rechnungswesen;
using Vallalia.Data.Rechnungswesen.Models;
using System.Collections.Generic;
using Vallalia.Data.Rechnungswesen.Models.Payments;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public class OposRepository : OnlineRepositoryBase
    {
		public OposRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

        public IList<OposBankAccountModel> GetOposBankAccounts(long mandantId, long oposId)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<OposBankAccountModel>>(ws.GetOposBankAccounts(mandantId, oposId));
        }

        /// <summary>
        /// Calls the service method GetOposName. Whether the number is included is decided by
        /// includeNumber, which is false unless the caller sets it.
        /// </summary>
        public string GetName(long mandantId, long oposId, bool includeNumber = false)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return ws.GetOposName(mandantId, oposId, includeNumber);
        }

        /// <summary>
        /// Unlike OposBelegRepository.RefreshBankAccount, this method checks neither for null nor
        /// for a matching Id. How the reply is merged, and what happens with a null reply, depends
        /// on konto.RefreshWith.
        /// </summary>
        public void Refresh(PreviewOposKonto konto)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            var refresh = TransportCompressor.UnBox<PreviewOposKonto>(ws.RefreshOposKonto(konto));
            konto.RefreshWith(refresh);
        }
    }
}
