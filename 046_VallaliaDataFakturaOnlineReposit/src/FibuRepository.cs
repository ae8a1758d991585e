/*
 * Read-only lookups of ledger accounts and tax keys through the FakturaServiceClient from
 * ResolveWebservice, with each reply unboxed by TransportCompressor.UnBox<T>. Unlike the other
 * repositories here, no method boxes an argument, and ids, arrays, dates and strings go to the
 * service as they are. SyncDebitorenAccessToPsql is not supported here and throws.
 */
using System.Collections.Generic;
using Vallalia.BusinessObjects;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online;
using Vallalia.Rechnungswesen;
using TransportCompressor = Vallalia.Data.TransportCompressor;
using WebFaktura = Vallalia.Data.Online.WebFaktura;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    public class FibuRepository : OnlineRepositoryBase, IFibuRepository
    {
        public FibuRepository( OnlineDataFactory dataFactory )
            : base( dataFactory  )
        {
        }

        public Dictionary<long, SachkontoSimple> LoadArchivSachkontenSimple(long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward)
        {
            // The paging values searchFromNumber, count and forward are sent unchanged, and the
            // reply is unboxed into a dictionary keyed by long.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadArchivSachkontenSimple( kontenplanNr, stichtag, searchFromNumber, count, forward );
            return TransportCompressor.UnBox<Dictionary<long, SachkontoSimple>>(data);
        }

        public Sachkonto LoadSachkonto( long sachkontoId )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadSachkonto( sachkontoId );
            return TransportCompressor.UnBox<Sachkonto>( data );
        }

        public Dictionary<long, Steuerschluessel> LoadSteuerschluessel(long[] stsIds)
        {
            // Takes an array of ids and gets back a dictionary keyed by long, while the single-id
            // overload below calls LoadSingleSteuerschluessel.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadSteuerschluessel(stsIds);
            return TransportCompressor.UnBox<Dictionary<long, Steuerschluessel>>(data);
        }

        public Steuerschluessel LoadSteuerschluessel( long steuerschluesselId )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadSingleSteuerschluessel( steuerschluesselId );
            return TransportCompressor.UnBox<Steuerschluessel>( data );
        }

        public bool SyncDebitorenAccessToPsql( long mandantid )
        {
            // Throws on every call in this repository, before any service is resolved.
            throw new System.NotSupportedException("Diese Methode ist nur für die Kanzlei/Offline-Version aufrufbar.");
        }
    }
}
