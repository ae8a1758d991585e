/*
 * Gives local code access to open-item documents, payment plans, bank accounts, tax keys and
 * clearing postings held by the remote OPOS service. Every method resolves an OposServiceClient
 * through ResolveWebservice for its one call, and the class keeps no fields of its own. Most
 * queries forward their arguments, turning id sequences into arrays first, and convert the reply
 * with UnBox into local models. Each Save method converts the caller's objects with Box, sends
 * them, and merges the returned copies back into the same instances, so callers keep using their
 * own references after saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    public class OposBelegRepository : OnlineRepositoryBase, IDisposable
    {
        public OposBelegRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        #region GetOpos 01.03.2017

        public IList<PreviewOposKonto> GetOpos(long mandantId, OposListType type, OposPaymentState paymentState)
        {
            return ResolveWebservice<OposServiceClient>().GetOpos(mandantId, type, paymentState).UnBox<IList<PreviewOposKonto>>();
        }

        public PreviewOposKonto GetOposByKonto(long mandantId, long kontoId, long buchungId, OposPaymentState paymentState)
        {
            return ResolveWebservice<OposServiceClient>().GetOposByKonto(mandantId, kontoId, buchungId, paymentState).UnBox<PreviewOposKonto>();
        }

        #endregion

        public IList<PreviewOposKonto> GetOposForPayment(long mandantId, SepaPaymentType paymentType, DateTime stichtag, OposFilterModel filter)
        {
            return ResolveWebservice<OposServiceClient>().GetOposForPayment(mandantId, paymentType, stichtag, filter).UnBox<IList<PreviewOposKonto>>();
        }

        /// <summary>
        /// ToArray turns the id sequence into an array before the call, so a lazy sequence is
        /// enumerated once here; the reply maps each long key to a list of tax infos.
        /// </summary>
        public IDictionary<long, IList<OposZahlungsplanSteuerInfo>> GetOposBelegSteuerInfo(IEnumerable<long> zahlungsplanIds)
        {
            return ResolveWebservice<OposServiceClient>().GetOposBelegSteuerInfo(zahlungsplanIds.ToArray()).UnBox<IDictionary<long, IList<OposZahlungsplanSteuerInfo>>>();
        }

        public IList<BankAccountKontoModel> GetBankAccounts(long mandantId)
        {
            return ResolveWebservice<OposServiceClient>().GetBankAccounts(mandantId).UnBox<IList<BankAccountKontoModel>>();
        }

        public IList<SteuerschluesselModel> GetSteuerschluessel(long mandantId)
        {
            return ResolveWebservice<OposServiceClient>().GetSteuerschluessel(mandantId).UnBox<IList<SteuerschluesselModel>>();
        }

        public IList<OposErfassungDetail> GetDetailedOposBookings(long mandantId, long kontoId, string oposBelegNumber)
        {
            return ResolveWebservice<OposServiceClient>().GetDetailedOposBookings(mandantId, kontoId, oposBelegNumber).UnBox<IList<OposErfassungDetail>>();
        }

        /// <summary>
        /// Updates the given account in place rather than returning a new object; the service reply
        /// is applied only if it is non-null and has the same Id as the account sent.
        /// </summary>
        public void RefreshBankAccount(BankAccountModel account)
        {
            var updatedAccount = ResolveWebservice<OposServiceClient>().RefreshBankAccount(account.Box<BankAccountModel>()).UnBox<BankAccountModel>();
            // A null reply or a reply for another account leaves the caller's object untouched;
            // for example, sending Id 7 and getting back Id 8 changes nothing.
            if (updatedAccount == null || updatedAccount.Id != account.Id) return;
            // Only owner, BIC, bank name, bank code and IBAN are copied over; Id and all other
            // members keep their local values.
            account.AccountOwner = updatedAccount.AccountOwner;
            account.BIC = updatedAccount.BIC;
            account.BankName = updatedAccount.BankName;
            account.Bankleitzahl = updatedAccount.Bankleitzahl;
            account.IBAN = updatedAccount.IBAN;
        }

        public void SaveClearing(IList<ClearingBuchung> clearings)
        {
            var saved = ResolveWebservice<OposServiceClient>().SaveClearing(clearings.Box<IList<ClearingBuchung>>()).UnBox<IList<ClearingBuchung>>();
            // The saved list is merged into the caller's list, so the caller's list instance takes
            // on the returned data instead of being replaced; the false flag is passed to Merge as
            // is.
            clearings.Merge(saved, false);
        }

        public void SaveOposBookings(IList<OposBuchung> bookings)
        {
            var saved = ResolveWebservice<OposServiceClient>().SaveOposBookings(bookings.Box<IList<OposBuchung>>()).UnBox<IList<OposBuchung>>();
            // As with SaveClearing, the returned bookings are merged into the caller's list rather
            // than handed back.
            bookings.Merge(saved, false);
        }

        public IDictionary<long, IList<OposBelegBuchungSummaryModel>> GetOposBelegBookingSummary(long mandantId, IEnumerable<long> oposBelegIds)
        {
            // The ids are turned into an array before sending, the same way as in
            // GetOposBelegSteuerInfo.
            return ResolveWebservice<OposServiceClient>().GetOposBelegBookingSummary(mandantId, oposBelegIds.ToArray()).UnBox<IDictionary<long, IList<OposBelegBuchungSummaryModel>>>();
        }

        public IList<OposZahlungsbeleg> GetZahlungsbelege(long mandantId, long kontoplanId, ZahlungsbelegSearchParameters parameters)
        {
            return ResolveWebservice<OposServiceClient>().GetZahlungsbelege(mandantId, kontoplanId, parameters).UnBox<IList<OposZahlungsbeleg>>();
        }

        public OposBeleg GetBeleg(long id)
        {
            return ResolveWebservice<OposServiceClient>().GetBeleg(id).UnBox<OposBeleg>();
        }

        public OposZahlungsplan GetZahlungsplan(long id)
        {
            return ResolveWebservice<OposServiceClient>().GetZahlungsplan(id).UnBox<OposZahlungsplan>();
        }

        public void SaveBeleg(OposBeleg beleg)
        {
            var saved = ResolveWebservice<OposServiceClient>().SaveBeleg(beleg.Box<OposBeleg>()).UnBox<OposBeleg>();
            // Merging keeps the caller's beleg instance; the object the service returns is not
            // handed back to the caller.
            beleg.Merge(saved, false);
        }

        public void SaveZahlungsplan(OposZahlungsplan plan)
        {
            var saved = ResolveWebservice<OposServiceClient>().SaveZahlungsplan(plan.Box<OposZahlungsplan>()).UnBox<OposZahlungsplan>();
            // The saved plan is merged into the caller's instance, as in SaveBeleg.
            plan.Merge(saved, false);
        }

        public bool ExistsOposBelegnummer(long oposId, long ignoreBelegId, string belegNummer)
        {
            // The bool comes straight from the service with no UnBox step, and all three arguments
            // are forwarded as given.
            return ResolveWebservice<OposServiceClient>().ExistsOposBelegnummer(oposId, ignoreBelegId, belegNummer);
        }

        public IList<OposKontoPaymentPlan> GetOposPaymentPlanForMandant(long mandantId)
        {
            return ResolveWebservice<OposServiceClient>().GetOposPaymentPlanForMandant(mandantId).UnBox<IList<OposKontoPaymentPlan>>();
        }

        public IList<OposBelegPaymentPlan> GetOposPaymentPlan(long mandantId, long kontoId)
        {
            return ResolveWebservice<OposServiceClient>().GetOposPaymentPlan(mandantId, kontoId).UnBox<IList<OposBelegPaymentPlan>>();
        }

        /// <summary>
        /// This overload differs from the three-argument GetZahlungsbelege by its two load flags
        /// and calls the reporting operation, returning OposKonto items instead of
        /// OposZahlungsbeleg items.
        /// </summary>
        public IList<OposKonto> GetZahlungsbelege(long mandantId, long kontenplanId, ZahlungsbelegSearchParameters parameters, bool loadBelege, bool loadBuchungen)
        {
            return ResolveWebservice<OposServiceClient>().GetZahlungsbelegeForReporting(mandantId, kontenplanId, parameters, loadBelege, loadBuchungen).UnBox<IList<OposKonto>>();
        }

        public OposBelegErfassungsInfo GetOposBelegErfassungsInfo(long mandantId, long planId)
        {
            return ResolveWebservice<OposServiceClient>().GetOposBelegErfassungsInfo(mandantId, planId).UnBox<OposBelegErfassungsInfo>();
        }
    }
}
