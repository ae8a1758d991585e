/*
 * Invoice workflow against the online service, covering creating, copying, saving, finalising and
 * removing invoices, loading them with their positions, and the export and booking steps with
 * their protocols. Each method resolves a FakturaServiceClient, boxes model arguments with
 * TransportCompressor.Box and unboxes the reply with UnBox<T>. CreateTorderelExtfZip instead
 * returns the service's stream directly. Document content is read through a separate
 * DocumentClient, which is built from DataFactory.Environment on first use and then kept for
 * reuse.
 */
using System;
using System.Collections.Generic;
using Vallalia.BusinessObjects;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Online;
using DrariRia;
using Vallalia.Web;
using TransportCompressor = Vallalia.Data.TransportCompressor;
using WebFaktura = Vallalia.Data.Online.WebFaktura;
using Vallalia.Data.Online.WebDocument;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    public partial class RechnungRepository : OnlineRepositoryBase
    {
        public RechnungRepository( OnlineDataFactory dataFactory )
            : base( dataFactory )
        {
        }

        /// <summary>
        /// Kunde and Wirtschaftsjahr are boxed separately, and the service builds the new invoice
        /// that comes back unboxed.
        /// </summary>
        public RechnungBase CreateNewRechnung( long mandantId, Kunde kunde, Wirtschaftsjahr wirtschaftsjahr )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().CreateNewRechnung( mandantId, TransportCompressor.Box( kunde ), TransportCompressor.Box( wirtschaftsjahr ) );
            return TransportCompressor.UnBox<RechnungBase>( data );
        }

        /// <summary>
        /// Works like CreateNewRechnung, but also sends the original invoice boxed as a fourth
        /// argument.
        /// </summary>
        public RechnungBase CreateCopyNewRechnung( long mandantId, Kunde kunde, Wirtschaftsjahr wirtschaftsjahr, RechnungBase origRechnungBase )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().CreateCopyNewRechnung( mandantId, TransportCompressor.Box( kunde ), TransportCompressor.Box( wirtschaftsjahr ), TransportCompressor.Box( origRechnungBase ) );
            return TransportCompressor.UnBox<RechnungBase>( data );
        }

        public RechnungBase SetRechnungEndgueltig( RechnungBase rechnung, Wirtschaftsjahr wirtschaftsjahr, AllgemeineEinstellungen allgemeineEinstellungen )
        {
            // allgemeineEinstellungen may be null, and is then sent as null instead of being
            // boxed. rechnung and wirtschaftsjahr are boxed without such a check.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().SetRechnungEndgueltig( TransportCompressor.Box( rechnung ), TransportCompressor.Box( wirtschaftsjahr ), allgemeineEinstellungen == null ? null : TransportCompressor.Box( allgemeineEinstellungen ) );

            return TransportCompressor.UnBox<RechnungBase>( data );
        }

        public RechnungBase SaveRechnung( RechnungBase rechnungBase, Wirtschaftsjahr wirtschaftsjahr )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().SaveRechnung( TransportCompressor.Box( rechnungBase ), TransportCompressor.Box( wirtschaftsjahr ) );
            return TransportCompressor.UnBox<RechnungBase>( data );
        }

        /// <summary>
        /// Loads by Mandant id alone, while the overload below adds filters and calls
        /// LoadRechnungenEx.
        /// </summary>
        public IList<RechnungBase> LoadRechnungen( long mandantId )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadRechnungen( mandantId );
            return TransportCompressor.UnBox<IList<RechnungBase>>( data );
        }

        public IList<RechnungBase> LoadRechnungen( long mandantId, bool loadRechnungspositionen, bool loadDokument, DateTime rechnungsdatumVon, DateTime rechnungsdatumBis, bool? bereitsVerbucht, bool? onlyEndgueltig, bool? bereitsTorderelExportiert )
        {
            // The nullable bool filters are forwarded unchanged, so a null filter reaches the
            // service as null.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadRechnungenEx( mandantId, loadRechnungspositionen, loadDokument, rechnungsdatumVon, rechnungsdatumBis, bereitsVerbucht, onlyEndgueltig, bereitsTorderelExportiert );
            return TransportCompressor.UnBox<IList<RechnungBase>>( data );
        }

        public RechnungBase LoadRechnungspositionen( RechnungBase rechnungBase )
        {
            // The invoice is sent boxed, and the result is the RechnungBase unboxed from the
            // reply.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadRechnungspositionen( TransportCompressor.Box( rechnungBase ) );
            return TransportCompressor.UnBox<RechnungBase>( data );
        }

        public IEnumerable<RechnungBase> LoadPropertiesForTorderelTransfer( IEnumerable<RechnungBase> rechnungen )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadPropertiesForTorderelTransfer( TransportCompressor.Box( rechnungen ) );
            return TransportCompressor.UnBox<IEnumerable<RechnungBase>>( data );
        }

        public System.IO.Stream LoadDokumentContent( long mandantId, long dokumentId )
        {
            // Goes through DocumentClient instead of the FakturaServiceClient, and the stream
            // comes straight from that client.
            return DocumentClient.LoadDokumentContent(mandantId, dokumentId);
        }

        DocumentClient DocumentClient
        {
            get
            {
                // The first get builds a DocumentClient from DataFactory.Environment and stores it
                // in _documentClient. Later gets return that same instance.
                return _documentClient ?? ( _documentClient = new DocumentClient(DataFactory.Environment) );
            }
        }

        public RechnungBase RemoveRechnung( RechnungBase rechnungBase, Wirtschaftsjahr wirtschaftsjahr )
        {
            // Both the invoice and the Wirtschaftsjahr are boxed, and the reply is unboxed as a
            // RechnungBase.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().RemoveRechnung( TransportCompressor.Box( rechnungBase ), TransportCompressor.Box( wirtschaftsjahr ) );
            return TransportCompressor.UnBox<RechnungBase>( data );
        }

        public System.IO.Stream CreateTorderelExtfZip( Mandant mandant, int datevberaternummer, int datevmandantennummer, 
            DateTime belegdatumVon, DateTime belegdatumBis, Wirtschaftsjahr wirtschaftsjahr, IEnumerable<RechnungBase> rechnungen )
        {
            // Mandant, Wirtschaftsjahr and the invoices are boxed, while the two int numbers and
            // both dates are sent unchanged.
            var stream = ResolveWebservice<WebFaktura.FakturaServiceClient>()
                .CreateTorderelExtfZip( TransportCompressor.Box( mandant ), datevberaternummer, datevmandantennummer, 
                    belegdatumVon, belegdatumBis, TransportCompressor.Box( wirtschaftsjahr ), 
                    TransportCompressor.Box( rechnungen));
            // The reply is already a stream, so no UnBox step is applied.
            return stream;
        }

        public Dictionary<int, Rechnungsfehler> ValidateRechnungenFuerExport( IEnumerable<RechnungBase> rechnungen )
        {
            // The reply is unboxed into a dictionary that maps int keys to Rechnungsfehler.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().ValidateRechnungenFuerExport( TransportCompressor.Box( rechnungen ) );
            return TransportCompressor.UnBox<Dictionary<int, Rechnungsfehler>>( data );
        }

        public Dictionary<int, Rechnungsfehler> VerbucheRechnungen( Mandant mandant, IEnumerable<RechnungBase> rechnungen, Wirtschaftsjahr wirtschaftsjahr )
        {
            // Has the same reply shape as ValidateRechnungenFuerExport, with Mandant and
            // Wirtschaftsjahr boxed alongside the invoices.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().VerbucheRechnungen( TransportCompressor.Box( mandant ), TransportCompressor.Box( rechnungen ), TransportCompressor.Box( wirtschaftsjahr ) );
            return TransportCompressor.UnBox<Dictionary<int, Rechnungsfehler>>( data );
        }

        public IList<ExportEntry> LoadExportprotokolle( long mandantId, long? rechnungBaseId )
        {
            // A null rechnungBaseId is forwarded to the service as null.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadExportprotokolle(mandantId, rechnungBaseId);
            return TransportCompressor.UnBox<IList<ExportEntry>>(data);
        }

        public Dxso UpdateDxso( Dxso dxso )
        {
            // Returns the Dxso unboxed from the reply.
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().UpdateDxso(TransportCompressor.Box(dxso));
            return TransportCompressor.UnBox<Dxso>(data);
        }

        public IList<FibuUebergabeprotokoll> LoadFibuUebergabeprotokolle( long mandantId, long? rechnungBaseId )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadFibuUebergabeprotokolle(mandantId, rechnungBaseId);
            return TransportCompressor.UnBox<IList<FibuUebergabeprotokoll>>(data);
        }
        public void MarkAsExported( IEnumerable<RechnungBase> rechnungen  )
        {
            // Void call: nothing is unboxed, and the passed invoices are not changed here.
            ResolveWebservice<WebFaktura.FakturaServiceClient>().MarkAsExported( TransportCompressor.Box( rechnungen ) );
        }

        /// <summary>
        /// Writes an export log entry. The export kind, TORDEREL numbers, date range and DXSO data are
        /// all passed through unchanged.
        /// </summary>
        public void CreateProtokoll( Mandant mandant, int datevberaternummer, int datevmandantennummer, DateTime belegdatumVon, DateTime belegdatumBis, Wirtschaftsjahr wirtschaftsjahr, FakturaExportart exportart, IEnumerable<RechnungBase> rechnungen, Dxso dxso )
        {
            // Each object argument is boxed on its own, while exportart, the two int numbers and
            // the dates are sent unboxed; dxso is boxed without the null check that
            // SetRechnungEndgueltig applies to its settings.
            ResolveWebservice<WebFaktura.FakturaServiceClient>().CreateProtokoll( TransportCompressor.Box( mandant ), datevberaternummer, datevmandantennummer, belegdatumVon, belegdatumBis, TransportCompressor.Box( wirtschaftsjahr ), exportart, TransportCompressor.Box( rechnungen ), TransportCompressor.Box( dxso ) );
        }
    }
}
