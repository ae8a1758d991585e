/*
 * Article, article-group and quantity-label data access that hands every call to a
 * FakturaServiceClient obtained through ResolveWebservice from OnlineRepositoryBase. Model objects
 * going out are wrapped with TransportCompressor.Box, and the service reply is turned back into
 * the expected model type with TransportCompressor.UnBox<T>, so most methods run box, call, unbox.
 * The class keeps no state of its own beyond what the base class holds from the OnlineDataFactory.
 * Only SaveArtikel and SaveMengenbezeichnungen check their argument before calling the service.
 * Only FindArtikel and SearchAutoCompleteArtikels accept a null reply and pass it on as null.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online;
using DrariRia;
using TransportCompressor = Vallalia.Data.TransportCompressor;
using WebFaktura = Vallalia.Data.Online.WebFaktura;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    /// <summary>
    /// Implements IArtikelRepository for the online case, and no method caches a result, so each
    /// load asks the service again.
    /// </summary>
    public class ArtikelRepository : OnlineRepositoryBase, IArtikelRepository
    {
        /// <summary>
        /// The factory goes to the base class, and the ResolveWebservice calls below depend on it.
        /// </summary>
        public ArtikelRepository( OnlineDataFactory dataFactory )
            : base( dataFactory )
        {
        }

        /// <summary>
        /// Returns the groups for one Mandant id exactly as unboxed, with no filtering or sorting
        /// done here.
        /// </summary>
        public List<Artikelgruppe> LoadArtikelgruppen( long mandantid )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadArtikelgruppen( mandantid );
            return TransportCompressor.UnBox<List<Artikelgruppe>>( data );
        }

        public Artikelgruppe LoadArtikelgruppe( long artikelgruppeId )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadArtikelgruppe( artikelgruppeId );
            return TransportCompressor.UnBox<Artikelgruppe>( data );
        }

        /// <summary>
        /// A null artikelgruppeId is sent to the service as null, and what that selects is up to
        /// the service.
        /// </summary>
        public ArtikelCollection LoadArtikelCollection( long mandantid, long? artikelgruppeId = null )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadArtikelCollection( mandantid, artikelgruppeId );
            return TransportCompressor.UnBox<ArtikelCollection>( data );
        }

        public ArtikelBase LoadArtikel( long artikelId )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadArtikel( artikelId );
            return TransportCompressor.UnBox<ArtikelBase>( data );
        }

        /// <summary>
        /// The article is boxed as input, and the result is whatever UnBox produces from the reply.
        /// </summary>
        public ArtikelBase LoadRequiredProperties( ArtikelBase artikel )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadArtikelRequiredProperties( TransportCompressor.Box( artikel ) );
            return TransportCompressor.UnBox<ArtikelBase>( data );
        }

        public ArtikelBase FindArtikel( string artikelnummer, long mandantid )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().FindArtikel( artikelnummer, mandantid );
            // A null reply is returned as null without calling UnBox, and any other reply is
            // unboxed to ArtikelBase.
            return data == null 
                ? null 
                : TransportCompressor.UnBox<ArtikelBase>( data );
        }

        public Dictionary<string,string> SearchAutoCompleteArtikels( long mandantid, string searchTxt )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().SearchAutoCompleteArtikels( mandantid, searchTxt );
            // Same null handling as FindArtikel: a null reply gives null rather than an empty
            // dictionary.
            return data == null 
                ? null 
                : TransportCompressor.UnBox<Dictionary<string,string>>( data );
        }

        /// <summary>
        /// The service returns nothing, and this method neither reads a reply nor changes the
        /// passed collection itself.
        /// </summary>
        public void LoadArtikelpreise( ArtikelCollection artikelCollection )
        {
            var data = TransportCompressor.Box( artikelCollection );
            ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadArtikelpreise( data);
        }

        public FakturaArtikelgruppeBase SaveArtikelgruppe( FakturaArtikelgruppeBase artikelgruppeBase ) 
        {
            var data = TransportCompressor.Box( artikelgruppeBase );
            // The data variable is reused, first holding the boxed argument and then the reply
            // that gets unboxed.
            data = ResolveWebservice<WebFaktura.FakturaServiceClient>().SaveArtikelgruppe( data );
            return TransportCompressor.UnBox<FakturaArtikelgruppeBase>( data );
        }

        public ArtikelBase SaveArtikel(ArtikelBase artikelBase)
        {
            // A MandantId of 0 is refused before any boxing or service call, and the
            // ArgumentException names the artikelBase parameter.
            if ( artikelBase.MandantId == 0 )
                throw new ArgumentException( "Mandantzuordnung fehlt.", "artikelBase" );

            var data = TransportCompressor.Box( artikelBase );
            data = ResolveWebservice<WebFaktura.FakturaServiceClient>().SaveArtikel( data );
            return TransportCompressor.UnBox<ArtikelBase>( data );
        }

        public bool IsArtikelgruppennummerVerfuegbar( FakturaArtikelgruppeBase artikelgruppeBase, long mandantid )
        {
            var data = TransportCompressor.Box( artikelgruppeBase );
            // The service's bool is returned unchanged, and the availability check itself happens
            // on the service side.
            return ResolveWebservice<WebFaktura.FakturaServiceClient>().IsArtikelgruppennummerVerfuegbar( data, mandantid );
        }

        public bool IsArtikelnummerVerfuegbar(ArtikelBase artikelBase, long mandantid )
        {
            var data = TransportCompressor.Box( artikelBase );
            return ResolveWebservice<WebFaktura.FakturaServiceClient>().IsArtikelnummerVerfuegbar( data, mandantid );
        }

        public void RemoveArtikel(ArtikelBase artikelBase)
        {
            var data = TransportCompressor.Box( artikelBase );
            // Void call, so no reply is unboxed.
            ResolveWebservice<WebFaktura.FakturaServiceClient>().RemoveArtikel( data );
        }

        public void RemoveArtikelgruppe(Artikelgruppe artikelgruppe)
        {
            var data = TransportCompressor.Box( artikelgruppe );
            ResolveWebservice<WebFaktura.FakturaServiceClient>().RemoveArtikelgruppe( data );
        }

        public void FakturaArtikelgruppeBaseUpdateExisting( IEnumerable<FakturaArtikelgruppeBase> artikelgruppen )
        {
            // The whole sequence is boxed as one value and sent in a single call.
            var data = TransportCompressor.Box( artikelgruppen );
            ResolveWebservice<WebFaktura.FakturaServiceClient>().FakturaArtikelgruppeBaseUpdateExisting( data );
        }

        public ArtikelBase ChangeArtikelart( ArtikelBase artikel, ArtikelArt newArtikelart )
        {
            var data = TransportCompressor.Box( artikel );
            // Only the article is boxed, and the new ArtikelArt goes to the service as the plain
            // enum value.
            data = ResolveWebservice<WebFaktura.FakturaServiceClient>().ChangeArtikelart( data, newArtikelart );
            return TransportCompressor.UnBox<ArtikelBase>( data );
        }

        public List<FakturaMengenbezeichnung> LoadMengenbezeichnungen( long mandantid )
        {
            var data = ResolveWebservice<WebFaktura.FakturaServiceClient>().LoadMengenbezeichnungen( mandantid );
            return TransportCompressor.UnBox<List<FakturaMengenbezeichnung>>( data );
        }

        /// <summary>
        /// Generic over FakturaMengenbezeichnung types: UnBox&lt;T&gt; restores the reply as the
        /// caller's own T, so passing a subtype gives back that subtype.
        /// </summary>
        public T SaveMengenbezeichnungen<T>( T mengenbezeichnung ) where T : FakturaMengenbezeichnung
        {
            // Same Mandant check as SaveArtikel: MandantId 0 throws before anything is boxed.
            if( mengenbezeichnung.MandantId == 0 )
                throw new ArgumentException( "Mandantzuordnung fehlt.", "mengenbezeichnung" );
            var data = TransportCompressor.Box( mengenbezeichnung );
            data = ResolveWebservice<WebFaktura.FakturaServiceClient>().SaveMengenbezeichnungen( data );
            return TransportCompressor.UnBox<T>( data );
        }

        public T RemoveMengenbezeichnung<T>( T mengenbezeichnung ) where T : FakturaMengenbezeichnung
        {
            // Unlike the save, removal makes no MandantId check before boxing.
            var data = TransportCompressor.Box( mengenbezeichnung );
            data = ResolveWebservice<WebFaktura.FakturaServiceClient>().RemoveMengenbezeichnung( data );
            return TransportCompressor.UnBox<T>(data);
        }
    }
}
