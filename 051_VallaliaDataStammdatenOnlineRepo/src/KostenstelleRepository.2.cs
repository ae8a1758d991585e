/*
 * Provides cost centres (Kostenstelle), cost objects (Kostentraeger) and the groups of each by
 * forwarding every call to a FibuServiceClient. The client is resolved through ResolveWebservice
 * at the start of each call. Cost objects reuse the Kostenstelle and Kostenstellengruppe types, so
 * the return type alone does not tell which kind a list holds. The Exists methods pass the
 * service's bool through for a number within one mandantId. Getters unbox the reply to the
 * declared type, and the Save methods return nothing.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Stammdaten;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class KostenstelleRepository : OnlineRepositoryBase, IKostenstelleRepository
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="dataFactory"></param>
        public KostenstelleRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        #region IKostenstelleRepository Members

        /// <summary>
        /// The number is checked per mandantId. The bool comes straight from the service with no
        /// UnBox step, unlike the entity getters.
        /// </summary>
        public bool ExistsKostenstellenNumber(long mandantId, long number)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.ExistsKostenstellenNumber(mandantId, number);
        }

        /// <summary>
        /// This is the cost object counterpart of the check above. Both methods take a plain long
        /// number, so the caller must choose the method that matches the kind it is numbering.
        /// </summary>
        public bool ExistsKostentraegerNumber(long mandantId, long number)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.ExistsKostentraegerNumber(mandantId, number);
        }

        /// <summary>
        /// Loads one cost centre by its id alone, with no mandantId, and unboxes the reply to
        /// Kostenstelle.
        /// </summary>
        public Kostenstelle GetKostenstelle(long id)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetKostenstelle(id).UnBox<Kostenstelle>();
        }

        /// <summary>
        /// The method is void, so a caller notices a failure only if the service call throws.
        /// Whatever the service call returns is not used here.
        /// </summary>
        public void SaveKostenstelle(Kostenstelle kostenstelle)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            service.SaveKostenstelle(kostenstelle);
        }

        public IList<Kostenstelle> GetKostenstellen(long mandantId)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetKostenstellen(mandantId).UnBox<IList<Kostenstelle>>();
        }

        /// <summary>
        /// Cost objects come back as Kostenstelle instances, the same type that GetKostenstellen
        /// returns, so callers must keep the two lists apart themselves.
        /// </summary>
        public IList<Kostenstelle> GetKostentraegers(long mandantId)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetKostentraegers(mandantId).UnBox<IList<Kostenstelle>>();
        }

        /// <summary>
        /// Group numbers are checked through their own service operations, separate from the
        /// single-entry checks above, and are also scoped by mandantId.
        /// </summary>
        public bool ExistsKostenstellengruppeNumber(long mandantId, long number)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.ExistsKostenstellengruppeNumber(mandantId, number);
        }

        public bool ExistsKostentraegergruppeNumber(long mandantId, long number)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.ExistsKostentraegergruppeNumber(mandantId, number);
        }

        /// <summary>
        /// Like GetKostenstelle, this looks a group up by id without a mandantId.
        /// </summary>
        public Kostenstellengruppe GetKostenstellengruppe(long id)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetKostenstellengruppe(id).UnBox<Kostenstellengruppe>();
        }

        public void SaveKostenstellengruppe(Kostenstellengruppe gruppe)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            service.SaveKostenstellengruppe(gruppe);
        }

        public IList<Kostenstellengruppe> GetKostenstellengruppen(long mandantId)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetKostenstellengruppen(mandantId).UnBox<IList<Kostenstellengruppe>>();
        }

        /// <summary>
        /// Cost object groups share the Kostenstellengruppe type with cost centre groups and are
        /// told apart only by the service operation that loaded them.
        /// </summary>
        public IList<Kostenstellengruppe> GetKostentraegergruppen(long mandantId)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetKostentraegergruppen(mandantId).UnBox<IList<Kostenstellengruppe>>();
        }

        public IList<Vallalia.Data.ISearchResult> SearchKostenstellen(long mandantId, string searchText, int maxResult, KostenstelleSearchParameters parameters = null)
        {
            throw new NotImplementedException();
        }

        public IList<Vallalia.Data.ISearchResult> SearchKostentraeger(long mandantId, string searchText, int maxResult, KostenstelleSearchParameters parameters = null)
        {
            throw new NotImplementedException();
        }

        public IList<Vallalia.Data.ISearchResult> SearchKostenstellenGruppen(long mandantId, string searchText, int maxResult, KostenstellenGruppeSearchParameters parameters = null)
        {
            throw new NotImplementedException();
        }

        public IList<Vallalia.Data.ISearchResult> SearchKostentraegerGruppen(long mandantId, string searchText, int maxResult, KostenstellenGruppeSearchParameters parameters = null)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
