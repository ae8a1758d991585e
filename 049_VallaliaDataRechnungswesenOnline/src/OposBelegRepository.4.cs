/*
 * Gives typed access to the OPOS web service for documents (Belege), payment plans, bank accounts,
 * tax keys and clearing postings. Every method resolves an OposServiceClient through
 * OnlineRepositoryBase on each call instead of keeping one in a field. Queries that return models
 * or collections pass the reply through TransportCompressor.UnBox with the expected type. Save
 * calls and the boolean check use the service result directly. Enumerable arguments are turned
 * into arrays with ToArray before the call, so a null argument throws ArgumentNullException before
 * anything is sent.
 */
using System;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Rechnungswesen;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data.Rechnungswesen.Models.Payments;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public class OposBelegRepository : OnlineRepositoryBase
    {
        public OposBelegRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        public IList<PreviewOposKonto> GetOpos(long mandantId, OposListType type, OposPaymentState paymentState)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<PreviewOposKonto>>( ws.GetOpos(mandantId, type, paymentState) );
        }

        public PreviewOposKonto GetOposByKonto(long mandantId, long kontoId, long buchungId, OposPaymentState paymentState)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<PreviewOposKonto>(ws.GetOposByKonto(mandantId, kontoId, buchungId, paymentState));
        }

        public IList<PreviewOposKonto> GetOposForPayment(long mandantId, SepaPaymentType paymentType, DateTime stichtag)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<PreviewOposKonto>>(ws.GetOposForPayment(mandantId, paymentType, stichtag));
        }

        /// <summary>
        /// The result is keyed by id, with a list of tax info for each key, and is unboxed as a
        /// whole dictionary rather than built up here.
        /// </summary>
        public IDictionary<long, IList<OposZahlungsplanSteuerInfo>> GetOposBelegSteuerInfo(IEnumerable<long> zahlungsplanIds)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IDictionary<long, IList<OposZahlungsplanSteuerInfo>>>(ws.GetOposBelegSteuerInfo(zahlungsplanIds.ToArray()));
        }

        public IList<BankAccountKontoModel> GetBankAccounts(long mandantId)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<BankAccountKontoModel>>(ws.GetBankAccounts(mandantId));
        }

        public IList<SteuerschluesselModel> GetSteuerschluessel(long mandantId)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<SteuerschluesselModel>>(ws.GetSteuerschluessel(mandantId));
        }

        public IList<OposErfassungDetail> GetDetailedOposBookings(long mandantId, long kontoId, string oposBelegNumber)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<OposErfassungDetail>>(ws.GetDetailedOposBookings(mandantId, kontoId, oposBelegNumber));
        }

        /// <summary>
        /// Updates the caller's own account object in place and returns nothing. Only the owner,
        /// BIC, bank name, Bankleitzahl and IBAN are copied across; all other members of account
        /// keep their values.
        /// </summary>
        public void RefreshBankAccount(BankAccountModel account)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            var refresh = TransportCompressor.UnBox<BankAccountModel>(ws.RefreshBankAccount(account));
            // Guards the copy: a null reply or a reply for another record leaves account
            // unchanged. For example, if account.Id is 42 and the reply's Id is 42, the fields are
            // copied; if the reply's Id is 7, nothing changes.
            if (refresh != null && refresh.Id == account.Id)
            {
                account.AccountOwner = refresh.AccountOwner;
                account.BIC = refresh.BIC;
                account.BankName = refresh.BankName;
                account.Bankleitzahl = refresh.Bankleitzahl;
                account.IBAN = refresh.IBAN;
            }
        }

        /// <summary>
        /// The clearing list is converted to an array for the client, in the same way as the
        /// bookings in SaveOposBookings.
        /// </summary>
        public void SaveClearing(IList<ClearingBuchung> clearings)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            ws.SaveClearing(clearings.ToArray());
        }

        public void SaveOposBookings(IList<OposBuchung> bookings)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            ws.SaveOposBookings(bookings.ToArray());
        }

        /// <summary>
        /// Both mandantId and the id set are sent in one request, so a single call returns booking
        /// summaries for many Belege, grouped by id.
        /// </summary>
        public IDictionary<long, IList<OposBelegBuchungSummaryModel>> GetOposBelegBookingSummary(long mandantId, IEnumerable<long> oposBelegIds)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IDictionary<long, IList<OposBelegBuchungSummaryModel>>>(ws.GetOposBelegBookingSummary(mandantId, oposBelegIds.ToArray()));
        }

        public IList<OposZahlungsbeleg> GetZahlungsbelege(long mandantId, long kontoplanId, ZahlungsbelegSearchParameters parameters)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<OposZahlungsbeleg>>(ws.GetZahlungsbelege(mandantId, kontoplanId, parameters));
        }

        public OposBeleg GetBeleg(long id)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<OposBeleg>(ws.GetBeleg(id));
        }

        public OposZahlungsplan GetZahlungsplan(long id)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<OposZahlungsplan>(ws.GetZahlungsplan(id));
        }

        /// <summary>
        /// Unlike the queries, the Beleg is passed to the service as the object itself, and nothing
        /// comes back to update it locally.
        /// </summary>
        public void SaveBeleg(OposBeleg beleg)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            ws.SaveBeleg(beleg);
        }

        public void SaveZahlungsplan(OposZahlungsplan plan)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            ws.SaveZahlungsplan(plan);
        }

        /// <summary>
        /// Forwards all three arguments unchanged and returns the service's boolean as it is; this
        /// reply is not passed through TransportCompressor.
        /// </summary>
        public bool ExistsOposBelegnummer(long oposId, long ignoreBelegId, string belegNummer)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return ws.ExistsOposBelegnummer(oposId, ignoreBelegId, belegNummer);
        }

        public IList<OposKontoPaymentPlan> GetOposPaymentPlanForMandant(long mandantId)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<OposKontoPaymentPlan>>(ws.GetOposPaymentPlanForMandant(mandantId));
        }

        public IList<OposBelegPaymentPlan> GetOposPaymentPlan(long mandantId, long kontoId)
        {
            var ws = this.ResolveWebservice<OposServiceClient>();
            return TransportCompressor.UnBox<IList<OposBelegPaymentPlan>>(ws.GetOposPaymentPlan(mandantId, kontoId));
        }
    }
}
