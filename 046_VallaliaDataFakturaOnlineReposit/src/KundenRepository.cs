/*
 * Gives customer (Kunde) data access by forwarding every operation to a FakturaServiceClient,
 * which it asks the base class for on each call. Model objects sent to the service are first
 * passed through TransportCompressor.Box, and service responses are turned back into models with
 * TransportCompressor.UnBox<T>. The class holds no state of its own beyond what the base keeps.
 */
using System;
using System.IO;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFaktura;
using DrariRia;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    public class KundenRepository : OnlineRepositoryBase, IDisposable, IKundenRepository
    {
        public KundenRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        public Models.Kunden LoadKunden(long mandantId)
        {
            return TransportCompressor.UnBox<Models.Kunden>(ResolveWebservice<FakturaServiceClient>().LoadKunden(mandantId));
        }

        /// <summary>
        /// The standardnettotage value is passed to the service unchanged, and no default is
        /// applied here.
        /// </summary>
        public Models.Kunde LoadKundeFromPersonenkontoId(long persktoId, short standardnettotage)
        {
            return TransportCompressor.UnBox<Models.Kunde>(ResolveWebservice<FakturaServiceClient>().LoadKundeFromPersonenkontoId(persktoId, standardnettotage));
        }

        public Models.Kunde LoadKundeFromInteressentId(long interessentId, short standardnettotage)
        {
            return TransportCompressor.UnBox<Models.Kunde>(ResolveWebservice<FakturaServiceClient>().LoadKundeFromInteressentId(interessentId, standardnettotage));
        }

        /// <summary>
        /// The service call's result is not unboxed, so the caller gets nothing back.
        /// </summary>
        public void RemoveInteressent(Models.Kunde kunde)
        {
            ResolveWebservice<FakturaServiceClient>().RemoveInteressent(TransportCompressor.Box(kunde));
        }

        public Models.Kunde CreateNewNpInteressent(long mandantId)
        {
            return TransportCompressor.UnBox<Models.Kunde>(ResolveWebservice<FakturaServiceClient>().CreateNewNpInteressent(mandantId));
        }

        public Models.Kunde CreateNewJpInteressent(long mandantId)
        {
            return TransportCompressor.UnBox<Models.Kunde>(ResolveWebservice<FakturaServiceClient>().CreateNewJpInteressent(mandantId));
        }

        /// <summary>
        /// The method returns the Kunde unboxed from the service response, so callers should use
        /// the returned object rather than the one they passed in.
        /// </summary>
        public Models.Kunde Save(Models.Kunde kunde)
        {
            return TransportCompressor.UnBox<Models.Kunde>(ResolveWebservice<FakturaServiceClient>().SaveKunde(TransportCompressor.Box(kunde)));
        }

        /// <summary>
        /// This is the only call whose result is not unboxed: the stream comes straight from the
        /// client. The mandant and wirtschaftsjahr arguments are boxed, while the two DATEV numbers
        /// are sent as plain ints.
        /// </summary>
        public Stream CreateTorderelDebitorenExport(Mandant mandant, int datevberaternummer, int datevmandantennummer, Wirtschaftsjahr wirtschaftsjahr)
        {
            return ResolveWebservice<FakturaServiceClient>().CreateTorderelDebitorenExport(TransportCompressor.Box(mandant), datevberaternummer, datevmandantennummer, TransportCompressor.Box(wirtschaftsjahr));
        }
    }
}
