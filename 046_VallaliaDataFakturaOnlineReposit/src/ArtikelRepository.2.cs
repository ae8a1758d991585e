using System;
using System.Collections.Generic;

using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFaktura;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    /// <summary>
    /// Thin client-side wrapper: every method packs arguments with Box, calls the remote
    /// FakturaServiceClient and unpacks the reply with UnBox, so the service contract decides all
    /// behaviour.
    /// </summary>
    public class ArtikelRepository : OnlineRepositoryBase, IDisposable
    {
        public ArtikelRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        /// <summary>
        /// Liefert die Artikel für eine Firma inklusive der Artikelpreise.
        /// </summary>
        /// <param name="firmaId"></param>
        public ArtikelCollection LoadArtikelCollectionFull(long firmaId)
        {
            return ResolveWebservice<FakturaServiceClient>()
                .LoadArtikelCollectionFull(firmaId)
                .UnBox<ArtikelCollection>();
        }

        /// <summary>
        /// Lädt die Artikel einer Firma.
        /// </summary>
        /// <param name="firmaId"></param>
        public ArtikelCollection LoadArtikelCollection(long firmaId)
        {
            return ResolveWebservice<FakturaServiceClient>()
                .LoadArtikelCollection(firmaId)
                .UnBox<ArtikelCollection>();
        }

        /// <summary>
        /// Liefert einen Artikel.
        /// </summary>
        /// <param name="artikelId"></param>
        public ArtikelBase LoadArtikel(long artikelId)
        {
            return ResolveWebservice<FakturaServiceClient>()
                .LoadArtikel(artikelId)
                .UnBox<ArtikelBase>();
        }

        /// <summary>
        /// Lädt die restlichen Properties des übergebenen Artikels.
        /// </summary>
        /// <param name="artikel"></param>
        public ArtikelBase LoadRequiredProperties(ArtikelBase artikel)
        {
            // Returns a new unpacked instance; callers must use the returned article, not the one
            // passed in.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadArtikelRequiredProperties(artikel.Box<ArtikelBase>())
                .UnBox<ArtikelBase>();            
        }

        /// <summary>
        /// Liefert den Artikel mit der angegebenen Artikelnummer der angegebenen Firma.
        /// </summary>
        /// <param name="artikelnummer"></param>
        /// <param name="firmaId"></param>
        public ArtikelBase FindArtikel(string artikelnummer, long firmaId)
        {
            // Unlike the other loads, a missing article number is expected here: the service may
            // return no box, and that is passed on as null instead of unpacking.
            TransportBox box = ResolveWebservice<FakturaServiceClient>()
                .FindArtikel(artikelnummer, firmaId);
            if (box == null)
                return null;
            return box.UnBox<ArtikelBase>();
        }

        /// <summary>
        /// Lädt die Artikelpreise der angegebenen Artikel.
        /// </summary>
        /// <param name="artikelCollection"></param>
        public void LoadArtikelpreise(ArtikelCollection artikelCollection)
        {
            // Only the boxed copy is sent and the reply is ignored, so prices loaded remotely are
            // not written back into the passed collection by this method.
            ResolveWebservice<FakturaServiceClient>()
                .LoadArtikelpreise(artikelCollection.Box<ArtikelCollection>());
        }

        /// <summary>
        /// Speichert den übergebenen Artikel.
        /// </summary>
        /// <param name="artikelBase"></param>
        public void SaveArtikel(ArtikelBase artikelBase)
        {
            // A zero FirmaId means the article belongs to no company; it is rejected before any
            // remote call, so nothing is sent to the service.
            if (artikelBase.FirmaId == 0)
                throw new ArgumentException("Firmazuordnung fehlt.", "artikelBase");

            // The active company is set on the service before saving, so the save runs in the
            // context of the article's own company; keep this call ahead of SaveArtikel.
            ResolveWebservice<FakturaServiceClient>().SetActiveFirma(artikelBase.FirmaId);
            ResolveWebservice<FakturaServiceClient>()
                .SaveArtikel(artikelBase.Box<ArtikelBase>());
        }

        /// <summary>
        /// Prüft, ob die Artikelnummer des übergebenen Artikels noch verfügar ist.
        /// </summary>
        /// <param name="artikelBase"></param>
        /// <param name="firmaId"></param>
        public bool IsArtikelnummerVerfuegbar(ArtikelBase artikelBase, long firmaId)
        {
            return ResolveWebservice<FakturaServiceClient>()
                .IsArtikelnummerVerfuegbar(artikelBase.Box<ArtikelBase>(), firmaId);
        }

        /// <summary>
        /// Löscht den übergebenen Artikel aus den Stammdaten.
        /// </summary>
        /// <param name="artikelBase"></param>
        public void RemoveArtikel(ArtikelBase artikelBase)
        {
            ResolveWebservice<FakturaServiceClient>()
                .RemoveArtikel(artikelBase.Box<ArtikelBase>());
        }

        /// <summary>
        /// Ändert den Typ des bestehenden übergebenen Artikels.
        /// </summary>
        /// <param name="artikel"></param>
        /// <param name="newArtikelart"></param>
        public ArtikelBase ChangeArtikelart(ArtikelBase artikel, ArtikelArt newArtikelart)
        {
            // Changing the type yields a new article object from the service; the argument should
            // be treated as stale afterwards.
            return ResolveWebservice<FakturaServiceClient>()
                .ChangeArtikelart(artikel.Box<ArtikelBase>(), newArtikelart)
                .UnBox<ArtikelBase>();
        }

        #region Mengenbezeichnung
        #region Abfragen

        /// <summary>
        /// Liefert die Mengenbezeichnungen einer Firma.
        /// </summary>
        /// <param name="firmaId"></param>
        public List<Mengenbezeichnung> LoadMengenbezeichnungen(long firmaId)
        {
            return ResolveWebservice<FakturaServiceClient>()
                .LoadMengenbezeichnungen(firmaId)
                .UnBox<List<Mengenbezeichnung>>();
        }
        #endregion

        #region Persistenz

        /// <summary>
        /// Speichert die übergebenen Mengenbezeichnung.
        /// </summary>
        public T SaveMengenbezeichnungen<T>(T mengenbezeichnung) where T : Mengenbezeichnung
        {
            // Same rule as for articles: a unit of measure without a company is rejected locally.
            if (mengenbezeichnung.FirmaId == 0)
                throw new ArgumentException("Firmazuordnung fehlt.", "mengenbezeichnung");

            // The company must be made active before the save call, as in SaveArtikel.
            ResolveWebservice<FakturaServiceClient>().SetActiveFirma(mengenbezeichnung.FirmaId);
            // Generic T keeps the caller's concrete subtype through the Box/UnBox round trip.
            return ResolveWebservice<FakturaServiceClient>()
                .SaveMengenbezeichnungen(mengenbezeichnung.Box<T>())
                .UnBox<T>();
        }
        #endregion

        #region Loeschen
        /// <summary>
        /// Löscht die angegebene Mengenbezeichnung aus den Stammdaten.
        /// </summary>
        /// <param name="mengenbezeichnung"></param>
        public T RemoveMengenbezeichnung<T>(T mengenbezeichnung) where T : Mengenbezeichnung
        {
            // The removed unit is returned, unpacked as the same subtype that was passed.
            return ResolveWebservice<FakturaServiceClient>()
                .RemoveMengenbezeichnung(mengenbezeichnung.Box<T>())
                .UnBox<T>();
        }
        #endregion
        #endregion
    }
}
