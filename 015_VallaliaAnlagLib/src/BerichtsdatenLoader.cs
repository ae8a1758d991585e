/*
 * Collects, for one year, the depreciation report rows of a client's assets on either Anlage N or
 * Anlage V. The overloads differ only in how they get a ManagerPool, and all of them end in the
 * six-argument pool overload. That overload loads the client for the chosen tax type and form,
 * walks its income-tax positions and keeps the matching areas. For each asset acquired up to the
 * given year, it builds one BerichtWgAbschreibungData. Each row condenses the asset's tax-balance
 * bookings for that calendar year once, and then derives the opening value, closing value,
 * depreciation and acquisition costs from that booking.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Klasse um für ein Jahr die Berichtsdaten auszulesen
    /// </summary>
    public static class BerichtsdatenLoader
    {

        /// <summary>
        /// Methode um für ein Jahr die Berichtsdaten auszulesen
        /// </summary>
        /// <param name="laufwerk">Datenbasis</param>
        /// <param name="mandId">Id Mandant</param>
        /// <param name="jahr">Jahr</param> 
        /// <param name="steuerpflichtiger">Steuerpflichtiger</param> 
        /// <param name="anlageN">Anlage N (oder Anlage V)</param> 
        /// <returns>Liste mit WG/Miltel</returns>
        public static List<BerichtWgAbschreibungData> GetAfaBerichtsdaten(string laufwerk, 
            long mandId, int jahr, bool steuerpflichtiger, bool anlageN)
        {
            // The pool opened on the data base path is disposed when the using block ends, which
            // is after the list has been built and returned. On this path beschraenkt is passed as
            // false, so the tax type is always EStGSt.
            using (var pool = new ManagerPool(laufwerk))
            {
                return GetAfaBerichtsdaten(pool, mandId, jahr, steuerpflichtiger, anlageN, false);
            }
        }


        /// <summary>
        /// Methode um für ein Jahr die Berichtsdaten auszulesen
        /// </summary>
        /// <param name="pool">ManagerPool (angefordert mit Datenbasis)</param>
        /// <param name="mandId">Id Mandant</param>
        /// <param name="jahr">Jahr</param> 
        /// <param name="steuerpflichtiger">Steuerpflichtiger</param> 
        /// <param name="anlageN">Anlage N (oder Anlage V)</param> 
        /// <returns>Liste mit WG/Miltel</returns>
        [Obsolete("Aufruf mit bool beschraenkt verwenden, da hier keine Auswahl Steuerart ESt-Beschränkt möglich")]
        public static List<BerichtWgAbschreibungData> GetAfaBerichtsdaten(ManagerPool pool, long mandId, int jahr, bool steuerpflichtiger, 
            bool anlageN)
        {
            // Forwards with beschraenkt fixed to false, so the restricted tax type can never be
            // chosen through this overload.
            return GetAfaBerichtsdaten(pool, mandId, jahr, steuerpflichtiger, anlageN, false);
        }

        /// <summary>
        /// Methode um für ein Jahr die Berichtsdaten auszulesen
        /// </summary>
        /// <param name="pool">ManagerPool (angefordert mit Datenbasis)</param>
        /// <param name="mandId">Id Mandant</param>
        /// <param name="jahr">Jahr</param> 
        /// <param name="steuerpflichtiger">Steuerpflichtiger</param> 
        /// <param name="anlageN">Anlage N (oder Anlage V)</param> 
        /// <param name="beschraenkt">Steuerart beschränkt</param>
        /// <returns>Liste mit WG/Miltel</returns>
        public static List<BerichtWgAbschreibungData> GetAfaBerichtsdaten(ManagerPool pool, long mandId, int jahr, bool steuerpflichtiger,
            bool anlageN, bool beschraenkt)
        {

            // Only the pool is checked here, and the exception carries the name "Pool".
            if (pool == null)
            {
                throw new ArgumentNullException("Pool");
            }


            // If no position matches the requested form, this list is returned empty rather than
            // null.
            List<BerichtWgAbschreibungData> result = new List<BerichtWgAbschreibungData>();
            // m stays null unless mandId is positive.
            AfaMandant m = null;
            #region Manager
            // Both managers are taken from the pool passed in by the caller.
            AfaPositionenManager posMgr = pool.GetManager<AfaPositionenManager>();
            AfaMandantManager mandMgr = pool.GetManager<AfaMandantManager>();
            #endregion


            //wenn man beschränkt steuerpflichtig ist können negative Einkünfte in Sp 38 AND vorkommen
            //INHAFO TSK 4302
            Steuerarten steuerArt = (beschraenkt ? Steuerarten.StaetigBeschraenktSt : Steuerarten.EStGSt);
            // The form is chosen from the two flags. With anlageN true and steuerpflichtiger true
            // it is AnlageNSpfl, and with anlageN true and steuerpflichtiger false it is
            // AnlageNEp. With anlageN false it is AnlageVV, whatever steuerpflichtiger says.
            Anlagen anlage = Anlagen.Keine;
            if (anlageN)
            {
                anlage = (steuerpflichtiger ? Anlagen.AnlageNSpfl : Anlagen.AnlageNEp);
            }
            else
            {
                anlage = Anlagen.AnlageVV;
            }

            try
            {

                #region Mandantendaten laden
                // The client is loaded for the chosen tax type, year and form, with false,
                // Guid.Empty and String.Empty for the remaining arguments.
                if (mandId > 0)
                {
                    m = mandMgr.LoadAfaMandantESt(mandId, steuerArt, jahr,
                        false, anlage, Guid.Empty, String.Empty);
                }
                #endregion
                #region Postitionsdaten laden
                // Every income-tax position of the client is visited, but only the one whose
                // PosGuid matches the requested form contributes rows.
                foreach (AfaWgPosition pos in posMgr.GetEinkommensteuerPositionen(m))
                {
                    if (anlageN)
                    {
                        #region Anlage N
                        // Within the Anlage N position, steuerpflichtiger decides which areas are
                        // read: areas whose EStPosGuid is Steuerpflichtiger when it is true, and
                        // areas whose EStPosGuid is Ehepartner otherwise.
                        if (pos.PosGuid == AfaPositionenManager.AnlageNGuid)
                        {
                            if (steuerpflichtiger)
                            {
                                foreach (AfaWgEstBereich estBereich in pos.EStGBereiche)
                                {
                                    Guid posGuid = estBereich.EStPosGuid;
                                    if (posGuid.Equals(AfaPositionenManager.Steuerpflichtiger))
                                    {
                                        //Alle WGs aus dem Steuerpflichtigen
                                        foreach (var wg in estBereich.GetWirtschaftsgueter(m.Steuerart))
                                        {
                                            // Assets are kept only if they were acquired in the
                                            // report year or earlier. An asset whose
                                            // Veranlagungsjahr is jahr + 1 is skipped, and one
                                            // from jahr or any earlier year is kept.
                                            if (wg.Anschaffungszeitraum.Veranlagungsjahr <= jahr)
                                            {
                                                BerichtWgAbschreibungData berichtDaten = new BerichtWgAbschreibungData(wg, jahr);
                                                result.Add(berichtDaten);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same as the taxpayer branch, but only areas whose EStPosGuid
                                // equals Ehepartner are read.
                                foreach (AfaWgEstBereich estBereich in pos.EStGBereiche)
                                {
                                    Guid posGuid = estBereich.EStPosGuid;
                                    if (posGuid.Equals(AfaPositionenManager.Ehepartner))
                                    {
                                        //Alle WGs aus dem Ehepartner
                                        foreach (var wg in estBereich.GetWirtschaftsgueter(m.Steuerart))
                                        {
                                            if (wg.Anschaffungszeitraum.Veranlagungsjahr <= jahr)
                                            {
                                                BerichtWgAbschreibungData berichtDaten = new BerichtWgAbschreibungData(wg, jahr);
                                                result.Add(berichtDaten);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region Anlage V
                        // For Anlage V, the areas are not split by person. Every area of the
                        // AnlageVVGuid position is used when the client's CheckExistInESt accepts
                        // it.
                        if (pos.PosGuid == AfaPositionenManager.AnlageVVGuid)
                        {
                            foreach (AfaWgEstBereich estBereich in pos.EStGBereiche)
                            {
                                if (m.CheckExistInESt(estBereich))
                                {
                                    foreach (var wg in estBereich.GetWirtschaftsgueter(m.Steuerart))
                                    {
                                        if (wg.Anschaffungszeitraum.Veranlagungsjahr <= jahr)
                                        {
                                            BerichtWgAbschreibungData berichtDaten = new BerichtWgAbschreibungData(wg, jahr);
                                            result.Add(berichtDaten);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                    }
                }
                #endregion

                // The rows are ordered by position, then by area, then by the order in which
                // GetWirtschaftsgueter returns the assets.
                return result;
            }
            catch (Exception)
            {

                // The bare throw rethrows the caught exception with its original stack trace.
                throw;
            }

        }

        /// <summary>
        /// Methode um für ein Jahr die Berichtsdaten auszulesen
        /// </summary>
        /// <param name="con">Datenbankconnection</param>
        /// <param name="laufwerk">Datenbasis</param>
        /// <param name="mandId">Id Mandant</param>
        /// <param name="jahr">Jahr</param> 
        /// <param name="steuerpflichtiger">Steuerpflichtiger</param> 
        /// <param name="anlageN">Anlage N (oder Anlage V)</param> 
        /// <returns>Liste mit WG/Miltel</returns>
        public static List<BerichtWgAbschreibungData> GetAfaBerichtsdaten(VallaliaDbConnection con,
            string laufwerk, long mandId, int jahr, bool steuerpflichtiger, bool anlageN)
        {

            // The pool is built on the given connection and data base path and is disposed after
            // the list is returned. Here too beschraenkt is false.
            using (var pool = new ManagerPool(laufwerk, con))
            {
                return GetAfaBerichtsdaten(pool, mandId, jahr, steuerpflichtiger, anlageN, false);
            }
        }

    }

    /// <summary>
    /// <para>
    /// Daten für einen Bericht AfA für ein Wirtschaftsgut
    /// </para>    
    /// </summary>
    [Serializable]
    public class BerichtWgAbschreibungData
    {
        #region Members

        /// <summary>
        /// wirtschaftsgut and veranlagungsjahr are fixed at construction. buchSb is computed once
        /// in the constructor, so every property reflects the bookings as they were then.
        /// </summary>
        private AfaWirtschaftsgut wirtschaftsgut;
        private int veranlagungsjahr;
        private AfaBerichtsBuchung buchSb;
        private DateTime beginnWj;
        private DateTime endeWj;

        #endregion
        #region Konstruktor

        /// <summary>
        /// Einfacher Konstruktor
        /// </summary>
        /// <param name="wirtschaftsgut">Wirtschaftsgut</param>
        /// <param name="veranlagungsjahr">Jahr</param>
        public BerichtWgAbschreibungData(AfaWirtschaftsgut wirtschaftsgut, int veranlagungsjahr)
        {
            this.wirtschaftsgut = wirtschaftsgut;
            this.veranlagungsjahr = veranlagungsjahr;
            // The period is always the full calendar year of veranlagungsjahr, from January 1 to
            // December 31.
            this.beginnWj = new DateTime(veranlagungsjahr, 1, 1);
            this.endeWj = new DateTime(veranlagungsjahr, 12, 31);
            // This is the condensed tax-balance booking for that year. All value properties read
            // from it.
            this.buchSb = this.wirtschaftsgut.GetVerdichteteBuchung(beginnWj, endeWj, BetrachtungBilanz.Steuerbilanz);
        }

        #endregion

        #region Properties        
        /// <summary>
        /// Buchwert Anfang Jahr
        /// </summary>
        public decimal BuchwertBeginnWj
        {
            get 
            {

                // In the acquisition year, the opening value is zero unless the asset's
                // tax-balance acquisition booking is of type AbschreibungVorjahr.
                if (wirtschaftsgut.Anschaffungszeitraum.Veranlagungsjahr == veranlagungsjahr)
                {
                    //Sonderfall Wg wurde aus AS übernommen
                    if (wirtschaftsgut.AnschaffungsbuchungSb != null && 
                        wirtschaftsgut.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AbschreibungVorjahr)
                    {
                        // The opening value is rebuilt by adding this year's depreciation back
                        // onto the closing value. For example, BuchwertAktuell 800 plus AfaLaufend
                        // 200 plus AusserPlanAfA 0 gives 1000.
                        return buchSb.BuchwertAktuell + buchSb.AfaLaufend + buchSb.AusserPlanAfA;  //wird im Schritt davor wieder abgezogen
                    }
                    else
                    {
                        return decimal.Zero;
                    }
                    
                }
                else
                {
                    // For later years, additions of the year are taken out. For example, closing
                    // 600, AfA 200, unscheduled AfA 50 and Zugang 100 give 600 + 200 + 50 - 100 =
                    // 750. With AfaLfd this keeps opening - AfaLfd + Zugang = closing, here 750 -
                    // 250 + 100 = 600.
                    return buchSb.BuchwertAktuell + buchSb.AfaLaufend + buchSb.AusserPlanAfA - buchSb.Zugang;
                }
            }
        }

        /// <summary>
        /// Buchwert Ende Jahr
        /// </summary>
        public decimal BuchwertEndeWj
        {
            get
            {
                return buchSb.BuchwertAktuell;
            }
        }

        /// <summary>
        /// AfA im Jahr (AfA, Außerplanmäßige AfA und ggf Buchungswert bei Erstjahr Vorjahrs-AfA
        /// </summary>
        public decimal AfaLfd
        {
            get
            {
                // This sums scheduled and unscheduled depreciation, for example 200 + 50 = 250.
                return buchSb.AfaLaufend + buchSb.AusserPlanAfA; 
            }
        }

        /// <summary>
        /// Anschaffungskosten im Jahr
        /// </summary>
        public decimal AHK
        {
            get
            {
                // Read from the same condensed booking, so the value depends on that booking's
                // AhkImAnschaffungsjahr for the calendar year.
                return buchSb.AhkImAnschaffungsjahr;
            }
        }

        /// <summary>
        /// The name, acquisition date and Id are read straight from the asset and do not depend on
        /// the report year.
        /// </summary>
        public string WgBezeichnung
        {
            get { return this.wirtschaftsgut.Bezeichnung; }
        }

        public DateTime WgAnschaffungsdatum
        {
            get { return this.wirtschaftsgut.Anschaffungsdatum; }
        }

        public long WgId
        {
            get { return this.wirtschaftsgut.Id; }
        }

        #endregion

   
    }

}
