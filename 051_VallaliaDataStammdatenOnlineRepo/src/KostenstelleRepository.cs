/*
 * Gives the rest of the program Kostenstelle, Kostentraeger and their group records by passing
 * most calls on to a FibuServiceClient that the base class supplies through ResolveWebservice.
 * Each method resolves a client for its own call, and the repository itself stores no client or
 * cache, so no call order is required. Entities sent to the service are packed with
 * TransportCompressor.Box, and replies are unpacked with UnBox into the type the caller asked for;
 * plain bool answers pass through unchanged. The Kostentraeger variants reuse the Kostenstelle and
 * Kostenstellengruppe types. DeleteKostenstelle answers locally without contacting the service,
 * and the two Load…Mandant methods throw NotImplementedException.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    /// <summary>
    /// Implements IKostenstelleRepository for online mode, where every piece of data that reaches
    /// the service goes through FibuServiceClient rather than a local store.
    /// </summary>
    public class KostenstelleRepository : OnlineRepositoryBase, IKostenstelleRepository
    {
        /// <summary>
        /// Only hands the factory to OnlineRepositoryBase; the class declares no fields of its own.
        /// </summary>
        public KostenstelleRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        {

        }

        public bool ExistsKostenstellenNumber(long mandantId, long number)
        {
            // The existence check is answered entirely by the service, and the bool it returns is
            // handed back unchanged.
            var webservice = ResolveWebservice<FibuServiceClient>();
            return webservice.ExistsKostenstellenNumber(mandantId, number);
        }

        public bool ExistsKostentraegerNumber(long mandantId, long number)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            return webservice.ExistsKostentraegerNumber(mandantId, number);
        }

        public Kostenstelle GetKostenstelle(long id)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            // The service returns a boxed transport value, which is unpacked here into a
            // Kostenstelle for the caller.
            return TransportCompressor.UnBox<Kostenstelle>(webservice.GetKostenstelle(id));
        }

        public void SaveKostenstelle(Kostenstelle kostenstelle)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            // The round trip has three steps: box the caller's entity, send it to
            // SaveKostenstelle, then unbox the service's reply as a new Kostenstelle.
            var newKostenstelle = TransportCompressor.UnBox<Kostenstelle>(webservice.SaveKostenstelle(TransportCompressor.Box<Kostenstelle>(kostenstelle)));
            // The method returns void, so merging the reply into the caller's own instance is the
            // only way the saved state reaches the caller; the false argument is passed to Merge
            // as it stands.
            kostenstelle.Merge(newKostenstelle, false);
        }

        public IList<Kostenstelle> GetKostenstellen(long mandantId)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            var kostenstellen = webservice.GetKostenstellen(mandantId);
            // The reply is unpacked as an IList of Kostenstelle for the given mandantId.
            return TransportCompressor.UnBox<IList<Kostenstelle>>(kostenstellen);
        }

        public IList<Kostenstelle> GetKostentraegers(long mandantId)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            var kostenstellen = webservice.GetKostentraegers(mandantId);
            // This calls a different service operation from GetKostenstellen, but its reply is
            // unpacked into the same Kostenstelle element type.
            return TransportCompressor.UnBox<IList<Kostenstelle>>(kostenstellen);
        }

        public bool ExistsKostenstellengruppeNumber(long mandantId, long number)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            return webservice.ExistsKostenstellengruppeNumber(mandantId, number);
        }

        public bool ExistsKostentraegergruppeNumber(long mandantId, long number)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            return webservice.ExistsKostentraegergruppeNumber(mandantId, number);
        }

        public Kostenstellengruppe GetKostenstellengruppe(long id)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            var kostenstellengruppe = webservice.GetKostenstellengruppe(id);
            return TransportCompressor.UnBox<Kostenstellengruppe>(kostenstellengruppe);
        }

        public void SaveKostenstellengruppe(Kostenstellengruppe gruppe)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            // Follows the same box, save and unbox sequence as SaveKostenstelle, this time for a
            // Kostenstellengruppe.
            var newKostenstellengruppe = TransportCompressor.UnBox<Kostenstellengruppe>(webservice.SaveKostenstellengruppe(TransportCompressor.Box<Kostenstellengruppe>(gruppe)));
            // Copies the service's reply back into the group the caller passed in; without this
            // step the caller would not see what the service returned.
            gruppe.Merge(newKostenstellengruppe, false);
        }

        public IList<Kostenstellengruppe> GetKostenstellengruppen(long mandantId)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            var kostenstellengruppen = webservice.GetKostenstellengruppen(mandantId);
            return TransportCompressor.UnBox<IList<Kostenstellengruppe>>(kostenstellengruppen);
        }

        public IList<Kostenstellengruppe> GetKostentraegergruppen(long mandantId)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            var kostentraegergruppen = webservice.GetKostentraegergruppen(mandantId);
            // Kostentraeger groups are unpacked as Kostenstellengruppe, because no separate group
            // type is used for them.
            return TransportCompressor.UnBox<IList<Kostenstellengruppe>>(kostentraegergruppen);
        }

        public IList<ISearchResult> SearchKostenstellen(long mandantId, string searchText, int maxResult, KostenstelleSearchParameters parameters = null, CancellationToken token = default(CancellationToken))
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            // The parameters object is passed to the service directly, without Box; only the reply
            // is unpacked, into an IList of ISearchResult.
            return TransportCompressor.UnBox<IList<ISearchResult>>(webservice.SearchKostenstellen(mandantId, searchText, maxResult, parameters));
        }

        public IList<ISearchResult> SearchKostentraeger(long mandantId, string searchText, int maxResult, KostenstelleSearchParameters parameters = null, CancellationToken token = default(CancellationToken))
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            return TransportCompressor.UnBox<IList<ISearchResult>>(webservice.SearchKostentraeger(mandantId, searchText, maxResult, parameters));
        }

        public IList<ISearchResult> SearchKostenstellenGruppen(long mandantId, string searchText, int maxResult, KostenstellenGruppeSearchParameters parameters = null)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            return TransportCompressor.UnBox<IList<ISearchResult>>(webservice.SearchKostenstellenGruppen(mandantId, searchText, maxResult, parameters));
        }

        public IList<ISearchResult> SearchKostentraegerGruppen(long mandantId, string searchText, int maxResult, KostenstellenGruppeSearchParameters parameters = null)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            return TransportCompressor.UnBox<IList<ISearchResult>>(webservice.SearchKostentraegerGruppen(mandantId, searchText, maxResult, parameters));
        }

        public bool DeleteKostenstellenGruppe(long id, out string message)
        {
            var webservice = ResolveWebservice<FibuServiceClient>();
            // The service signature puts the out message before the id, so the message the caller
            // receives comes from the service.
            return webservice.DeleteKostenstellenGruppe(out message, id);
        }

        public bool DeleteKostenstelle(long id, out string message)
        {
            // Makes no service call: it always sets this fixed message and returns false, so
            // callers must show the message and must not assume the record was deleted.
            message = "Das Löschen ist für die Onlineprogramme nicht implementiert";
            return false;
        }

        public SortedDictionary<long, Kostenstelle> LoadKostenstellenMandant(long mandantId)
        {
            // Always throws; in online mode, GetKostenstellen returns the same records as an IList
            // instead of a SortedDictionary keyed by long.
            throw new NotImplementedException();
        }

        public SortedDictionary<long, Kostenstelle> LoadKostentraegerMandant(long mandantId)
        {
            // Always throws; GetKostentraegers is the list-returning route for the same records.
            throw new NotImplementedException();
        }
    }
}
