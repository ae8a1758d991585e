using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Computes the IAB figures of a fiscal year from a client's loaded asset positions: the IAB kept
    /// on (temporary) assets and the separate IAB records with their bookings.
    /// </summary>
    public static class AfaIabWerteManager
    {
        /// <summary>
        /// Fiscal years ending after this day fall under the new § 7g EStG; IAB dated up to it are
        /// Ansparabschreibungen of the old law.
        /// </summary>
        private static readonly DateTime EndeAlteFassung = new DateTime(2007, 8, 17);

        private static readonly AfaIabBuchungsart[] ArtenAbzug = { AfaIabBuchungsart.IabAbzug, AfaIabBuchungsart.Abzug, AfaIabBuchungsart.Aufstockung };
        private static readonly AfaIabBuchungsart[] ArtenAufloesung = { AfaIabBuchungsart.IabHinzurechnung, AfaIabBuchungsart.Hinzurechnung, AfaIabBuchungsart.TeilwRgm, AfaIabBuchungsart.VollRgm };

        public static AfaIabWerte GetIabWerte(ManagerPool pool, DateTime beginn, DateTime ende, Vallalia.Stamm.Mandant mandant, AfaWgPositionCollection positionen)
        {
            return mandant == null ? null : GetIabWerte(beginn, ende, positionen);
        }

        public static AfaIabWerte GetIabWerte(ManagerPool pool, DateTime beginn, DateTime ende, DrariRia.Mandant mandant, AfaWgPositionCollection positionen)
        {
            return mandant == null ? null : GetIabWerte(beginn, ende, positionen);
        }

        /// <summary>
        /// The positions hold the client's IAB; null positions give null. The fiscal years before the
        /// one from beginn to ende are the client's periods that contain the same day one, two and
        /// three years earlier (the shifted dates where the client has no such period).
        /// </summary>
        private static AfaIabWerte GetIabWerte(DateTime beginn, DateTime ende, AfaWgPositionCollection positionen)
        {
            if (positionen == null)
                return null;

            AfaIabWerte werte = new AfaIabWerte();
            werte.MaxAbzugsbetrag = GesetzlicheGrundlagen.IabMaximalerAbzugsbetrag(ende);

            AfaZeitraumCollection zeitraeume = positionen.Mandant != null ? positionen.Mandant.ZeitraumCollection : null;
            DateTime[] beginne = new DateTime[4];
            DateTime[] enden = new DateTime[4];
            for (int i = 0; i < 4; i++)
            {
                AfaZeitraum zr = zeitraeume != null ? zeitraeume.GetZeitraumByDate(ende.AddYears(-i)) : null;
                beginne[i] = zr != null ? zr.Beginn : beginn.AddYears(-i);
                enden[i] = zr != null ? zr.Ende : ende.AddYears(-i);
            }
            werte.ZeitraumAktuellBezeichnung = Bezeichnung(beginne[0], enden[0]);
            werte.ZeitraumMinus1Bezeichnung = Bezeichnung(beginne[1], enden[1]);
            werte.ZeitraumMinus2Bezeichnung = Bezeichnung(beginne[2], enden[2]);
            werte.ZeitraumMinus3Bezeichnung = Bezeichnung(beginne[3], enden[3]);

            decimal[] offen = new decimal[4];

            // IAB kept on assets: the amount left after addition and reversal, by year of the IAB.
            foreach (AfaWirtschaftsgut wg in positionen.IabWirtschaftsgueter)
            {
                decimal betrag = wg.BetragVorRgm - wg.IABBetragVollRGM - (wg.IABJahrTeilwRGM > 0 ? wg.IABBetragTeilRGM : 0);
                if (wg.IABDatum.Date > enden[0].Date)
                    continue;
                if (wg.IABDatum.Date <= EndeAlteFassung)
                {
                    werte.Ansparabschreibung += betrag;
                    continue;
                }
                int index = GetIndex(wg.IABDatum, beginne, enden);
                if (index >= 0)
                    offen[index] += betrag;
                else
                    werte.MinusX += betrag;
            }

            // Separate IAB records: deductions less additions and reversals booked up to the end of
            // the fiscal year, by the period in which the IAB was formed.
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in positionen.IabCollection)
            {
                DateTime gebildet = wgIab.GebildetInZeitraumEnde;
                if (gebildet == DateTime.MinValue || gebildet.Date > enden[0].Date)
                    continue;
                decimal betrag = 0m;
                foreach (AfaAfaIabBuchung buchung in wgIab.Buchungen.FindAllPerBuchungsartenImZeitraum(ArtenAbzug, DateTime.MinValue, enden[0]))
                    betrag += buchung.Geloescht ? 0m : AfaAfaWirtschaftsgutAfaIab.GetBetrag(buchung);
                foreach (AfaAfaIabBuchung buchung in wgIab.Buchungen.FindAllPerBuchungsartenImZeitraum(ArtenAufloesung, DateTime.MinValue, enden[0]))
                    betrag -= buchung.Geloescht ? 0m : AfaAfaWirtschaftsgutAfaIab.GetBetrag(buchung);
                int index = GetIndex(gebildet, beginne, enden);
                if (index >= 0)
                    offen[index] += betrag;
                else
                    werte.MinusX += betrag;
            }

            werte.Aktuell = offen[0];
            werte.Minus1 = offen[1];
            werte.Minus2 = offen[2];
            werte.Minus3 = offen[3];

            // The maximum covers the year and the three years before it; standing old-law amounts
            // count against it as well.
            werte.MaxAbzugsbetragWj = Math.Max(0m, werte.MaxAbzugsbetrag - werte.Ansparabschreibung - werte.Minus1 - werte.Minus2 - werte.Minus3);
            return werte;
        }

        /// <summary>0 for the fiscal year, 1 to 3 for the years before it, -1 for any other date.</summary>
        private static int GetIndex(DateTime datum, DateTime[] beginne, DateTime[] enden)
        {
            for (int i = 0; i < beginne.Length; i++)
            {
                if (beginne[i].Date <= datum.Date && datum.Date <= enden[i].Date)
                    return i;
            }
            return -1;
        }

        private static string Bezeichnung(DateTime beginn, DateTime ende)
        {
            return string.Format("{0:dd.MM.yyyy} - {1:dd.MM.yyyy}", beginn, ende);
        }
    }
}
