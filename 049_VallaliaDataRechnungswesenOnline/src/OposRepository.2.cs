/*
 * Wraps OPOS account lookups on the remote service: bank accounts, display names and the OPOS id
 * for a posting each come back from a single service call. The one-argument Refresh updates the
 * caller's PreviewOposKonto in place through RefreshWith. The two-argument Refresh overload always
 * throws NotSupportedException, so online callers can only use the one-argument form.
 */
using System.Collections.Generic;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Rechnungswesen;
using System;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public class OposRepository : OnlineRepositoryBase, IDisposable
    {
        public OposRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        public IList<OposBankAccountModel> GetOposBankAccounts(long mandantId, long oposKontoId, long? oposBelegId = null)
        {
            // A null oposBelegId is forwarded as null.
            return ResolveWebservice<OposServiceClient>().GetOposBankAccounts(mandantId, oposKontoId, oposBelegId).UnBox<IList<OposBankAccountModel>>();
        }

        public string GetName(long mandantId, long oposId, bool includeNumber = false)
        {
            // The name string is returned exactly as the service sends it, and includeNumber
            // defaults to false.
            return ResolveWebservice<OposServiceClient>().GetOposName(mandantId, oposId, includeNumber);
        }

        public void Refresh(PreviewOposKonto konto)
        {
            var updatedKonto = ResolveWebservice<OposServiceClient>().RefreshOposKonto(konto.Box<PreviewOposKonto>()).UnBox<PreviewOposKonto>();
            // The reply is applied through RefreshWith, so the caller's konto instance stays the
            // one in use.
            konto.RefreshWith(updatedKonto);
        }

        public PreviewOposKonto Refresh(PreviewOposKonto konto, Personenkonto oposKonto)
        {
            throw new NotSupportedException("Methode wird online nicht unterstützt.");
        }

        public long GetOposIdByBuchung(BuchungBilanzBase buchung)
        {
            return ResolveWebservice<OposServiceClient>().GetOposIdByBuchung(buchung.Box<BuchungBilanzBase>());
        }
    }
}
