/*
 * Builds a gross fixed-asset schedule (Anlagenspiegel) table for XBRL output from a client's
 * depreciation data. CalculateAnlagespiegel checks its inputs and picks a text label from the
 * booking type. It loads the table through XbrlAnlagenspiegelTabelle.CreateAnlagenspiegel, which
 * must yield the brutto table type. It then adds one row per asset that exists in the current
 * period and fills that row's development columns through SetEntwicklungen before running the
 * table's Calculation. The other SetEntwicklungen overloads and the import helper fill rows from a
 * single commercial or tax booking or from one keyed value, and GetBetrachtung maps the booking
 * type to a balance view.
 */
using Vallalia.ApplicationServices;
using Vallalia.BusinessObjects;
using Vallalia.COM.Interop;
using Vallalia.KanzleiLib;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel;
using Vallalia.Rechnungswesen.Xbrl.Bilanz;
using Vallalia.XBRL;
using DrariRia.Models;
using System;
using System.Windows.Forms;
using vallalia.appstatistics;

namespace Vallalia.Anlag.Lib
{
    public class AfaEBilanzAnlagespiegel
    {
        /// <summary>
        /// Holds the table loaded by the last CalculateAnlagespiegel call. Every call overwrites
        /// it, so an instance keeps only the most recent result.
        /// </summary>
        private XbrlAnlagenspiegelTabelle anlagenspiegel;

        /// <summary>
        /// After a successful cast this points to the same object as anlagenspiegel, typed as the
        /// brutto table that the rest of the method fills.
        /// </summary>
        private XbrlAnlagenspiegelTabelleBrutto anlagenspiegelBrutto;

        /// <summary>
        /// Returns the filled brutto table, or null when the factory finds no table. The checks run
        /// in order: mandant, positionen, the current period and its base fiscal year, then names.
        /// So if both mandant and names are null, the exception names mandant. Every asset row goes
        /// under the first position of the table.
        /// </summary>
        public XbrlAnlagenspiegelTabelleBrutto CalculateAnlagespiegel(XBRLNames names, AfaMandant mandant, AfaWgPositionCollection positionen, BuchungBilanzTypen buchungsart)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }
            if (positionen == null)
            {
                throw new ArgumentNullException("positionen");
            }
            if (mandant.AktuellerAfaZeitraum == null)
            {
                throw new Exception("Kein Zeitraum vorhanden");
            }
            if (mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr == null)
            {
                throw new Exception("Kein Zeitraum aus vallalia.stammdaten vorhanden");
            }
            if (names == null)
            {
                throw new ArgumentNullException("names");
            }


            // The label passed to the factory. Booking types without a case here, such as HgBHb,
            // leave it as the empty string.
            String BuchungArt = string.Empty;
            switch (buchungsart)
            {
                case BuchungBilanzTypen.Handelsbilanz:
                    BuchungArt = "Handelsrecht";
                    break;

                case BuchungBilanzTypen.Steuerbilanz:
                    BuchungArt = "Steuerrecht";
                    break;

                case BuchungBilanzTypen.Finanzbuchhaltung:
                    BuchungArt = "Fibu";
                    break;
            }

            // Profit determination under Para4Abs3 replaces the label whatever the booking type.
            // For example, Steuerbilanz with Para4Abs3 yields "4/3 Rechner" instead of
            // "Steuerrecht".
            if (mandant.AktuellerAfaZeitraum != null &&
                mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null &&
                mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3)
            {
                BuchungArt = "4/3 Rechner";
            }

            // The factory receives both the enum booking type and the text label chosen above.
            anlagenspiegel = XbrlAnlagenspiegelTabelle.CreateAnlagenspiegel(names,
                                                                            XBRLCategoryTypes.Anlagenspiegel, buchungsart, BuchungArt);
            if (anlagenspiegel == null)
            {
                return null;
            }
            // The "as" cast yields null for any other table type, which is treated as an error
            // rather than an empty result.
            anlagenspiegelBrutto = anlagenspiegel as XbrlAnlagenspiegelTabelleBrutto;
            if (anlagenspiegelBrutto == null)
            {
                throw new Exception("Der geladene Anlagespiegel hat nicht den geforderten Typ");
            }

            // The table is initialized before any asset rows are added to it.
            anlagenspiegelBrutto.Initialize();
            // Computed once for all assets. Finanzbuchhaltung and HgBHb map to the commercial
            // view, and Para4Abs3 forces the tax view.
            BetrachtungBilanz betrachtung = GetBetrachtung(buchungsart, mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr);

            foreach (AfaWirtschaftsgut wg in positionen.Wirtschaftsgueter)
            {
                // Only assets that exist in the current period under the chosen view get a row.
                // Every other asset is skipped entirely.
                if (wg.IsExisting(mandant.AktuellerAfaZeitraum.Beginn, mandant.AktuellerAfaZeitraum.Ende, betrachtung))
                {
                    // AddWirtschaftsgut creates the row in Positionen[0] and returns it, so the
                    // columns are filled straight into the new row. The final false means the
                    // condensed booking is read without the opening-balance mode.
                    SetEntwicklungen(anlagenspiegelBrutto,
                                     anlagenspiegelBrutto.Positionen[0].AddWirtschaftsgut(wg.Id, wg.Nummer, wg.Bezeichnung, 0, 0),
                                     wg, mandant.AktuellerAfaZeitraum.Beginn, mandant.AktuellerAfaZeitraum.Ende, betrachtung, false);
                }
            }
            // Calculation runs only after all rows are filled. ChangedDatas is then cleared so the
            // freshly built table starts in an unchanged state.
            anlagenspiegelBrutto.Calculation();
            anlagenspiegelBrutto.ChangedDatas = false;

            return anlagenspiegelBrutto;

        }




        // Bilanz bank und immaterielle Wg
        public static void SetEntwicklungen(XbrlAnlagenspiegelTabelleBankImma bruttoTabelle, XbrlAnlagenspiegelPositionWg xwg, AfaWirtschaftsgut wg, DateTime beginn, DateTime ende, BetrachtungBilanz betrachtung, bool eroeffnungsbilanz) 
        {
        }



        /// <summary>
        /// Fills one asset row from a booking condensed over beginn to ende for the given view.
        /// Each block runs only if the table defines that column. When no condensed booking is
        /// found, every defined column except the borrowing-cost one is passed null. The
        /// eroeffnungsbilanz flag only chooses the condensing mode.
        /// </summary>
        public static void SetEntwicklungen(XbrlAnlagenspiegelTabelleBrutto bruttoTabelle, XbrlAnlagenspiegelPositionWg xwg,
                    AfaWirtschaftsgut wg, DateTime beginn, DateTime ende, BetrachtungBilanz betrachtung, bool eroeffnungsbilanz)
        {
            // The flag picks Eroeffnungsbilanz or NoEoeb as the condensing mode. The result may be
            // null, which every column block below checks for.
            AfaBerichtsBuchung buch =
                     wg.GetVerdichteteBuchung(beginn, ende, betrachtung, true, eroeffnungsbilanz ? AuswertungMonatlichEnum.Eroeffnungsbilanz : AuswertungMonatlichEnum.NoEoeb);

            XbrlAnlagenspiegelEntwicklung entw = null;
            // Each block reassigns entw inside its condition, so a column the table lacks is
            // skipped without touching the row.
            if ((entw = bruttoTabelle.EntwAKHKAnfang) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                    {
                        // wenn im HJ keine Zugang gibt ist die AHK der Eröffnungswert und nicht die URsprüngliche AHK
                        if (!wg.ExistAnyBuchungInZeitraumHb(beginn, ende))
                        {
                            wert = (decimal?)((decimal?)wert + buch.AHK);
                        }
                        else
                        {
                            wert = (decimal?)((decimal?)wert + buch.AHKUrspruenglich);
                        }
                    }
                    else
                    {
                        // The tax-balance counterpart of the commercial branch above, using the
                        // tax-side check for bookings in the period. It is also taken for any view
                        // other than Handelsbilanz.
                        if (!wg.ExistAnyBuchungInZeitraumSb(beginn, ende))
                        {
                            wert = (decimal?)((decimal?)wert + buch.AHK);
                        }
                        else
                        {
                            wert = (decimal?)((decimal?)wert + buch.AHKUrspruenglich);
                        }
                    }
                }
                xwg.SetValue(entw, wert);
            }
            // Additions remove the purchase booking's Zugang when the asset counts as old stock
            // acquired during the period. This stops that purchase from showing up as a new
            // addition. A view other than commercial or tax leaves the value null.
            if ((entw = bruttoTabelle.EntwAKHKZugang) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                    {
                        wert = (decimal?)((decimal?)wert + buch.Zugang - (wg.IsAltbestandUnterjaehrigImZeitraumHb(beginn, ende) ? (wg.AnschaffungsbuchungHb != null ? wg.AnschaffungsbuchungHb.Zugang : decimal.Zero) : decimal.Zero));
                    }
                    else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                    {
                        wert = (decimal?)((decimal?)wert + buch.Zugang - (wg.IsAltbestandUnterjaehrigImZeitraumSb(beginn, ende) ? (wg.AnschaffungsbuchungSb != null ? wg.AnschaffungsbuchungSb.Zugang : decimal.Zero) : decimal.Zero));
                    }

                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwAKHKZugangDavonZinsFremdkap) != null)
            {
                // Borrowing-cost interest is read straight from the asset over a period built from
                // beginn and ende. It does not depend on the condensed booking being present.
                decimal zinsen = wg.GetSummeFkZinsenImZeitraum(new AfaZeitraum(0, beginn, ende));
                // A zero sum leaves the column empty rather than showing 0. For example, 1200 is
                // written as 1200, while 0 is written as null.
                xwg.SetValue(entw, zinsen != decimal.Zero ? zinsen : (decimal?)null);
            }
            // The disposals expression adds the AHK reduction from transferred assets to the
            // booked Abgang.
            if ((entw = bruttoTabelle.EntwAKHKAbgang) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.Abgang + buch.MinderungAhkAusUebertragWg);
                }
                xwg.SetValue(entw, wert);
            }
            // The reclassification column takes in the cumulative depreciation reclassification as
            // well as the AHK reclassification.
            if ((entw = bruttoTabelle.EntwAKHKUmbuchung) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.Umbuchung + buch.AfaKumUmbuchung);
                }
                xwg.SetValue(entw, wert);
            }
            // The closing AHK expression takes AhkEndeWj minus the reduction from transferred
            // assets, which the disposals column adds.
            if ((entw = bruttoTabelle.EntwAKHKEnde) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.AhkEndeWj - buch.MinderungAhkAusUebertragWg);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwKumAfaAnfang) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.AfaKumVorjahr);
                }
                xwg.SetValue(entw, wert);
            }
            // The next four blocks split current depreciation into scheduled, unscheduled, special
            // and the 7g reduction. The 7g expression also subtracts the transfer reduction.
            if ((entw = bruttoTabelle.EntwAfaSAfaSonstPlanmaessigAbsch) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.AfaLaufend);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwAfaSAfaSonstAusserplanmaessigAbsch) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.AusserPlanAfA);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwAfaSAfaSonstSonderAbsch) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.SAfaLfd);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwAfaSAfaSonstHerabsetzung7gAbs2EStG) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.AHKAbzugsbetrag - buch.MinderungAhkAusUebertragWg);
                }
                xwg.SetValue(entw, wert);
            }

            // The sum combines the same four components as the separate columns above, with the
            // transfer reduction subtracted once.
            if ((entw = bruttoTabelle.EntwAfaSAfaSonstSumme) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + (buch.AfaLaufend + buch.SAfaLfd + buch.AusserPlanAfA + buch.AHKAbzugsbetrag) - buch.MinderungAhkAusUebertragWg);
                }
                xwg.SetValue(entw, wert);
            }
            // This column is built from a constant zero term and uses no booking field.
            if ((entw = bruttoTabelle.EntwKumAfaZugang) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + decimal.Zero);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwKumAfaAbgang) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.AfaAbgaengeWj);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwKumAfaUmbuchung) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.AfaKumUmbuchung);
                }
                xwg.SetValue(entw, wert);
            }
            // The closing cumulative depreciation expression is prior-year cumulative plus all
            // current components, minus disposals, plus reclassification, minus the transfer
            // reduction.
            if ((entw = bruttoTabelle.EntwKumAfaEnde) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + (buch.AfaKumVorjahr + buch.AfaLaufend + buch.AHKAbzugsbetrag + buch.SAfaLfd + buch.AusserPlanAfA -
                                                        buch.AfaAbgaengeWj + buch.AfaKumUmbuchung) - buch.MinderungAhkAusUebertragWg);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwZuschreibungen) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.ZuschreibungenWj);
                }
                xwg.SetValue(entw, wert);
            }
            // The two book-value columns use the current book value and the prior-year closing
            // book value from the condensed booking.
            if ((entw = bruttoTabelle.EntwBuchwertEnde) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.BuchwertAktuell);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwBuchwertEndeVj) != null)
            {
                decimal? wert = null;
                if (buch != null)
                {
                    wert = (decimal?)((decimal?)wert + buch.BuchwertEndeVorjahr);
                }
                xwg.SetValue(entw, wert);
            }
        }



        /// <summary>
        /// Writes one imported value into the row. The column is found in this table by the key of
        /// the given development, not by the given object itself. If the table has no column with
        /// that key, nothing is written.
        /// </summary>
        public static void SetEntwicklungenVallaliaAnlagespiegelImport(XbrlAnlagenspiegelTabelleBrutto bruttoTabelle, XbrlAnlagenspiegelPositionWg xwg,
                                                                  XbrlAnlagenspiegelEntwicklung entwicklung, decimal value)
        {
            XbrlAnlagenspiegelEntwicklung entw = bruttoTabelle.FindEntwicklung(entwicklung.Key);
            if (entw == null)
            {
                return;
            }
            decimal? wert = null;
            wert = (decimal?)((decimal?)wert + value);
            xwg.SetValue(entw, wert);
        }




        /// <summary>
        /// Fills only the five AHK columns of a row from one commercial or one tax booking, chosen
        /// by betrachtung. No depreciation or book-value columns are set here.
        /// </summary>
        public static void SetEntwicklungen(XbrlAnlagenspiegelTabelleBrutto bruttoTabelle, XbrlAnlagenspiegelPositionWg xwg,
                                            AfaWirtschaftsgut wg, AfaBuchung buchHb, AfaBuchungEStG buchSb, DateTime beginn, DateTime ende, BetrachtungBilanz betrachtung)
        {
            // The early returns ensure the booking for the chosen view is present, so the blocks
            // below can dereference it. The booking of the other view may still be null.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz && buchHb == null) return;
            if (betrachtung == BetrachtungBilanz.Steuerbilanz && buchSb == null) return;

            XbrlAnlagenspiegelEntwicklung entw = null;
            // Unlike the condensed overload, the opening column here always uses the original AHK
            // and never checks for bookings in the period.
            if ((entw = bruttoTabelle.EntwAKHKAnfang) != null)
            {
                decimal? wert = null;
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchHb.AHKUrspruenglich);
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchSb.AHKUrspruenglich);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwAKHKZugang) != null)
            {
                decimal? wert = null;
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchHb.Zugang);
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchSb.Zugang);
                }
                xwg.SetValue(entw, wert);
            }
            if ((entw = bruttoTabelle.EntwAKHKAbgang) != null)
            {
                decimal? wert = null;
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchHb.Abgang);
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchSb.Abgang);
                }
                xwg.SetValue(entw, wert);
            }
            // As in the condensed overload, reclassification adds the cumulative depreciation
            // reclassification to the AHK reclassification.
            if ((entw = bruttoTabelle.EntwAKHKUmbuchung) != null)
            {
                decimal? wert = null;
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchHb.Umbuchung + buchHb.AfaKumUmbuchung);
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchSb.Umbuchung + buchSb.AfaKumUmbuchung);
                }
                xwg.SetValue(entw, wert);
            }
            // The closing column is taken from the booking's AHK field without any transfer
            // reduction.
            if ((entw = bruttoTabelle.EntwAKHKEnde) != null)
            {
                decimal? wert = null;
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchHb.AHK);
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    wert = (decimal?)((decimal?)wert + buchSb.AHK);
                }
                xwg.SetValue(entw, wert);
            }
        }








        /// <summary>
        /// Maps a booking type to a balance view. Handelsbilanz, HgBHb and Finanzbuchhaltung map to
        /// the commercial view and Steuerbilanz to the tax view. Unlisted types keep the commercial
        /// default.
        /// </summary>
        private static BetrachtungBilanz GetBetrachtung(BuchungBilanzTypen buchungsart, DrariRia.Wirtschaftsjahr wj)
        {
            BetrachtungBilanz betrachtung = BetrachtungBilanz.Handelsbilanz;
            switch (buchungsart)
            {
                case BuchungBilanzTypen.Handelsbilanz:
                case BuchungBilanzTypen.HgBHb:
                case BuchungBilanzTypen.Finanzbuchhaltung:
                    betrachtung = BetrachtungBilanz.Handelsbilanz;
                    break;

                case BuchungBilanzTypen.Steuerbilanz:
                    betrachtung = BetrachtungBilanz.Steuerbilanz;
                    break;
            }

            // This check runs after the switch, so Para4Abs3 wins over the booking type. For
            // example, Handelsbilanz with Para4Abs3 returns Steuerbilanz. A null fiscal year keeps
            // the switch result.
            if (wj != null && wj.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3)
            {
                betrachtung = BetrachtungBilanz.Steuerbilanz;
            }


            return betrachtung;
        }




        /// <summary>
        /// Abstimmfehler in der Querrechnung der WPG
        /// </summary>
        public class Querrechnungsfehler
        {
            AfaWirtschaftsgut wg;
            string berechnungsspaltenname;
            XbrlAnlagenspiegelEntwicklung entw;
            string fehlertext;
            BetrachtungBilanz betrachtung;

            /// <summary>
            /// Stores the given values unchanged. None are checked, so nulls are kept as passed.
            /// </summary>
            public Querrechnungsfehler(AfaWirtschaftsgut wg, XbrlAnlagenspiegelEntwicklung entw,
                          string berechnungsspaltenname, string fehlertext, BetrachtungBilanz betrachtung)
            {
                this.wg = wg;
                this.entw = entw;
                this.berechnungsspaltenname = berechnungsspaltenname;
                this.fehlertext = fehlertext;
                this.betrachtung = betrachtung;
            }

            /// <summary>
            /// Exposes the stored asset under a lower-case property name.
            /// </summary>
            public AfaWirtschaftsgut wirtschaftsgut
            {
                get { return wg; }
            }

            public string Berechnungsspaltenname
            {
                get { return berechnungsspaltenname; }
            }

            /// <summary>
            /// Exposes the development column the error refers to.
            /// </summary>
            public XbrlAnlagenspiegelEntwicklung Entwicklung
            {
                get { return entw; }
            }
            
            public string Fehlertext
            {
                get { return fehlertext; }
            }

            public BetrachtungBilanz Betrachtung
            {
                get {  return betrachtung; }
            }
        }
    }
}
