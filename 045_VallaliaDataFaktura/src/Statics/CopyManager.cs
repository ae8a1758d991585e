/*
 * Builds an unsaved duplicate of an article. Copy first fills a new FakturaArtikelBase from the
 * source's DbData, then wraps it in a business type chosen by the source's Art, and for priced
 * articles it appends the source's prices that are not marked deleted. References such as client,
 * accounts, cost centre, cost unit and tax key are carried over as the loaded object when present,
 * and otherwise as the bare id. Einheit and Rollartikel both yield an EinheitArtikel, Text yields
 * a TextArtikel, and any other kind throws NotSupportedException.
 */
using Vallalia.BusinessObjects;
using Vallalia.Data.Faktura.Models;
using DrariRia;
using System;



namespace Vallalia.Data.Faktura.Statics
{
    public static class CopyManager
    {
        /// <summary>
        /// Kopiert den Artikel
        /// </summary>
        /// <returns></returns>
        public static ArtikelBase Copy(ArtikelBase artikelBase)
        {
            // The data record is built before the switch so every supported kind shares the same
            // copied base fields. Its Art comes from the source, so a Rollartikel copy keeps Art
            // Rollartikel even though it is wrapped in an EinheitArtikel.
            FakturaArtikelBase fakturaArtikelBase = CreateNewFakturaArtikelBaseInstance(artikelBase);

            switch (artikelBase.Art)
            {
                case ArtikelArt.Einheit:
                    EinheitArtikel artikel = new EinheitArtikel(fakturaArtikelBase);

                    // Prices are copied only when the source object is a PreisartikelBase. A
                    // source of any other type gives an article with an empty price list.
                    if (artikelBase is PreisartikelBase preisartikelBase)
                    {
                        Copy(preisartikelBase.Artikelpreise, artikel);
                    }

                    return artikel;

                case ArtikelArt.Rollartikel:
                    EinheitArtikel rollartikel = new EinheitArtikel(fakturaArtikelBase);

                    if (artikelBase is PreisartikelBase preisartikelBase2)
                    {
                        Copy(preisartikelBase2.Artikelpreise, rollartikel);
                    }

                    return rollartikel;


                case ArtikelArt.Text:
                    return new TextArtikel(fakturaArtikelBase);

                default:
                    // Any Art other than Einheit, Rollartikel or Text ends here, so callers must
                    // be ready for this exception.
                    throw new NotSupportedException($"Das kopieren von der Artikelart {artikelBase.Art} wird nicht unterstützt.");
            }
        }


        /// <summary>
        /// Adds one fresh entry per source price through AddNew on the target's list, rather than
        /// reusing the source objects. Only validity date, default flag and amount are transferred.
        /// </summary>
        private static void Copy(Artikelpreise toCopy, PreisartikelBase target)
        {
            foreach (Artikelpreis artikelpreis in toCopy)
            {
                // Comparing with != true lets a null Geloescht count as not deleted. For example,
                // prices flagged null, false and true copy the first two and skip the third.
                if (artikelpreis.DbData.Geloescht != true)
                {
                    FakturaArtikelpreisBase fakturaArtikelpreisBase = target.Artikelpreise.AddNew();

                    fakturaArtikelpreisBase.GueltigAb = artikelpreis.GueltigAb;
                    fakturaArtikelpreisBase.Standard = artikelpreis.Standard;
                    fakturaArtikelpreisBase.Betrag = artikelpreis.Betrag;
                }
            }
        }

        /// <summary>
        /// Erzeugt eine neue Instanz der FakturaArtikelBase
        /// </summary>
        /// <param name="fakturaArtikelBase"></param>
        /// <returns></returns>
        private static FakturaArtikelBase CreateNewFakturaArtikelBaseInstance(ArtikelBase fakturaArtikelBase)
        {
            // Neuen Artikel anlegen
            FakturaArtikelBase artikelBase = new FakturaArtikelBase();

            // Basis kopieren

            if (fakturaArtikelBase.DbData.Mandant != null)
            {
                // When the related object is loaded it is assigned as an object; otherwise only
                // its key is copied. The same pattern repeats for every reference below.
                artikelBase.Mandant = fakturaArtikelBase.DbData.Mandant;
            }
            else
            {
                artikelBase.MandantId = fakturaArtikelBase.DbData.MandantId;
            }

            artikelBase.Art = fakturaArtikelBase.Art;
            artikelBase.Nummer = fakturaArtikelBase.DbData.Nummer;
            artikelBase.Bezeichnung = fakturaArtikelBase.DbData.Bezeichnung;

            if (fakturaArtikelBase.DbData.Mengenbezeichnung != null)
            {
                artikelBase.Mengenbezeichnung = fakturaArtikelBase.DbData.Mengenbezeichnung;
            }
            else
            {
                artikelBase.MengenbezeichnungId = fakturaArtikelBase.DbData.MengenbezeichnungId;
            }

            artikelBase.NachkommastellenMenge = fakturaArtikelBase.DbData.NachkommastellenMenge;
            artikelBase.NachkommastellenPreis = fakturaArtikelBase.DbData.NachkommastellenPreis;

            if (fakturaArtikelBase.DbData.ErloeskontoInland != null)
            {
                artikelBase.ErloeskontoInland = fakturaArtikelBase.DbData.ErloeskontoInland;
            }
            else
            {
                artikelBase.ErloeskontoInlandId = fakturaArtikelBase.DbData.ErloeskontoInlandId;
            }

            if (fakturaArtikelBase.DbData.ErloeskontoEG != null)
            {
                artikelBase.ErloeskontoEG = fakturaArtikelBase.DbData.ErloeskontoEG;
            }
            else
            {
                artikelBase.ErloeskontoEGId = fakturaArtikelBase.DbData.ErloeskontoEGId;
            }

            if (fakturaArtikelBase.DbData.ErloeskontoAusland != null)
            {
                artikelBase.ErloeskontoAusland = fakturaArtikelBase.DbData.ErloeskontoAusland;
            }
            else
            {
                artikelBase.ErloeskontoAuslandId = fakturaArtikelBase.DbData.ErloeskontoAuslandId;
            }

            if (fakturaArtikelBase.DbData.Kostenstelle != null)
            {
                artikelBase.Kostenstelle = fakturaArtikelBase.DbData.Kostenstelle;
            }
            else
            {
                artikelBase.KostenstelleId = fakturaArtikelBase.DbData.KostenstelleId;
            }

            if (fakturaArtikelBase.DbData.Kostentraeger != null)
            {
                artikelBase.Kostentraeger = fakturaArtikelBase.DbData.Kostentraeger;
            }
            else
            {
                artikelBase.KostentraegerId = fakturaArtikelBase.DbData.KostentraegerId;
            }

            if (fakturaArtikelBase.DbData.Steuerschluessel != null)
            {
                artikelBase.Steuerschluessel = fakturaArtikelBase.DbData.Steuerschluessel;
            }
            else
            {
                artikelBase.SteuerschluesselId = fakturaArtikelBase.DbData.SteuerschluesselId;
            }

            if (fakturaArtikelBase.DbData.Vorschussartikel != null)
            {
                artikelBase.Vorschussartikel = fakturaArtikelBase.DbData.Vorschussartikel;
            }
            else
            {
                artikelBase.VorschussartikelId = fakturaArtikelBase.DbData.VorschussartikelId;
            }

            // Rate bounds and Alcca are plain values copied as they stand. Anything not assigned
            // in this method, such as the record's own id, keeps the new instance's default.
            artikelBase.MindestSatz = fakturaArtikelBase.DbData.MindestSatz;
            artikelBase.MittelSatz = fakturaArtikelBase.DbData.MittelSatz;
            artikelBase.HoechstSatz = fakturaArtikelBase.DbData.HoechstSatz;
            artikelBase.Alcca = fakturaArtikelBase.DbData.Alcca;

            return artikelBase;
        }

    }
}
