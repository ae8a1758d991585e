/*
 * Declares data access for articles, article groups and quantity labels, mostly scoped by a
 * mandant id, and is disposable so an implementation can free its resources. Loading can happen in
 * steps: LoadArtikelpreise takes an already loaded ArtikelCollection and returns nothing, so any
 * prices it adds land in that collection.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Faktura.Models;
using DrariRia;

namespace Vallalia.Data.Faktura.Repositories
{
    public interface IArtikelRepository : IRepository, IDisposable
    {
        List<Artikelgruppe> LoadArtikelgruppen(long mandantid);

        Artikelgruppe LoadArtikelgruppe(long artikelgruppeId);

        ArtikelCollection LoadArtikelCollection(long mandantid, long? artikelgruppeId);

        ArtikelBase LoadArtikel(long artikelId);

        ArtikelBase LoadRequiredProperties(ArtikelBase artikel);

        ArtikelBase FindArtikel(string artikelnummer, long mandantid);

        Dictionary<string, string> SearchAutoCompleteArtikels(long mandantid, string searchTxt);

        void LoadArtikelpreise(ArtikelCollection artikelCollection);

        FakturaArtikelgruppeBase SaveArtikelgruppe(FakturaArtikelgruppeBase artikelgruppeBase);

        ArtikelBase SaveArtikel(ArtikelBase artikelBase);

        /// <summary>
        /// Takes the whole group, not just its number, together with the mandant whose numbers are
        /// checked.
        /// </summary>
        bool IsArtikelgruppennummerVerfuegbar(FakturaArtikelgruppeBase artikelgruppeBase, long mandantid);

        bool IsArtikelnummerVerfuegbar(ArtikelBase artikelBase, long mandantid);

        void RemoveArtikel(ArtikelBase artikelBase);

        void RemoveArtikelgruppe(Artikelgruppe artikelgruppe);

        void FakturaArtikelgruppeBaseUpdateExisting(IEnumerable<FakturaArtikelgruppeBase> artikelgruppen);

        ArtikelBase ChangeArtikelart(ArtikelBase artikel, ArtikelArt newArtikelart);

        List<FakturaMengenbezeichnung> LoadMengenbezeichnungen(long mandantid);

        /// <summary>
        /// Generic so that a caller passing a subclass of FakturaMengenbezeichnung gets the same
        /// static type back without a cast.
        /// </summary>
        T SaveMengenbezeichnungen<T>(T mengenbezeichnung) where T : FakturaMengenbezeichnung;

        T RemoveMengenbezeichnung<T>(T mengenbezeichnung) where T : FakturaMengenbezeichnung;
    }
}
