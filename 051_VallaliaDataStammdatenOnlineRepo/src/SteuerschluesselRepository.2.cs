/*
 * Reads tax keys (Steuerschluessel) from a StammdatenServiceClient, either as full entities or as
 * SteuerschluesselSelectionModel entries. Both reads pass an ArchivKennzeichnen value to the
 * service unchanged, and any filtering it causes happens in the service, not here. Each read
 * resolves the client at the start of the call and unboxes the reply to the declared list type.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.Stammdaten;
using Vallalia.Data.Stammdaten.Models;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class SteuerschluesselRepository : OnlineRepositoryBase, ISteuerschluesselRepository
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="dataFactory"></param>
        public SteuerschluesselRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }
        
        /// <summary>
        /// Ermittelt eine Liste von Steuerschlüsseln
        /// </summary>
        /// <param name="archivKz"></param>
        /// <returns></returns>
        public IList<Steuerschluessel> GetSteuerschluessels(ArchivKennzeichnen archivKz)
        {
            // archivKz goes to the service as given. No further filtering or sorting is applied to
            // the returned list.
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            return service.GetSteuerschluessels(archivKz).UnBox<IList<Steuerschluessel>>();
        }

        /// <summary>
        /// Ermittelt ein Auswahlmodell von Steuerschlüsseln
        /// </summary>
        /// <param name="archivKz"></param>
        /// <returns></returns>
        public IList<SteuerschluesselSelectionModel> GetSteuerschluesselsForSelection(ArchivKennzeichnen archivKz)
        {
            // Uses the same archivKz filter as GetSteuerschluessels, but the reply is unboxed to a
            // list of SteuerschluesselSelectionModel instead of full Steuerschluessel entities.
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            return service.GetSteuerschluesselsForSelection(archivKz).UnBox<IList<SteuerschluesselSelectionModel>>();
        }

        public IList<ISearchResult> SearchSteuerschluessels(string searchText, int maxResult, SteuerschluesselSearchParameters parameters = null)
        {
            throw new NotImplementedException();
        }
    }
}
