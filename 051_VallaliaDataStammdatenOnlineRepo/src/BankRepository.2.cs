/*
 * Serves bank master data by forwarding each call to a StammdatenServiceClient that is resolved
 * through ResolveWebservice at the start of the call; no client is kept in a field between calls.
 * Reads pass the service reply through UnBox to the declared return type, and saves hand the
 * entity straight to the service. LoadSepaMandat fills in the standard SEPA mandate on the
 * Bankverbindung passed in and links the two objects to each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.Stammdaten;
using Vallalia.Interfaces;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class BankRepository : OnlineRepositoryBase, IBankRepository
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="dataFactory"></param>
        public BankRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        #region IBankRepository Members

        public Bankverbindung GetBankverbindung(long id)
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            return service.GetBankverbindung(id).UnBox<Bankverbindung>();
        }

        public void LoadSepaMandat(Bankverbindung bv)
        {
            // A StandardSepaMandatId of 0 skips the service call entirely and leaves bv unchanged.
            if (bv.StandardSepaMandatId == 0) return;

            var service = this.ResolveWebservice<StammdatenServiceClient>();
            var mandat = service.LoadSepaMandat(bv).UnBox<SepaMandat>();
            // When the service yields no mandate, bv.StandardSepaMandat keeps whatever value it
            // had before; it is not cleared.
            if (mandat == null) return;

            // The link is set in both directions: the mandate gets bv as its Bankverbindung, and
            // bv gets the mandate as its StandardSepaMandat.
            mandat.Bankverbindung = bv;
            bv.StandardSepaMandat = mandat;
        }

        public void SaveBankverbindung(Bankverbindung item)
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            service.SaveBankverbindung(item);
        }

        public IList<Bank> GetBanken()
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            return service.GetBanken().UnBox<IList<Bank>>();
        }

        public IList<Bank> GetBankenByBIC(string bic)
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            return service.GetBankenByBIC(bic).UnBox<IList<Bank>>();
        }

        public void SaveSepaMandat(IEnumerable<SepaMandat> mandats)
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            // ToArray turns the sequence into an array before the call, so a lazy enumerable is
            // enumerated once, here.
            service.SaveSepaMandat(mandats.ToArray());
        }

        public IList<ISearchResult> SearchBanken(string searchText, int maxResult, BankSearchParameters parameters = null)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
