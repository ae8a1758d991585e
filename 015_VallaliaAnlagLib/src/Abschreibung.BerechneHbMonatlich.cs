/*
 * Builds a month-by-month HB depreciation schedule for one asset, plus helpers that make synthetic
 * bookings from existing ones. BerechneHbMonatlich puts the HB acquisition booking into a working
 * collection and merges the asset's own bookings up to the end of the first period. It then fills
 * in the acquisition month and walks period after period, adding a generated line per month until
 * the latest entry has no remaining months. The CreateaDummy helpers copy a booking through
 * GetBasisbuchungHb or GetBasisbuchungSb and overwrite cumulative depreciation, remaining months
 * or book values taken from a basis booking. The method also changes asset state: it sets
 * wg.TemporaereBasisbuchungHb and removes excluded bookings from wg.BuchungHbCollection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.COM.Interop;
using Vallalia.KanzleiLib;
using Vallalia.KanzleiLib.Common;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        #region AfaMethoden HB

        /// <summary>
        /// Returns one line per entry of the working collection, in collection order, and returns
        /// an empty list when no regular or temporary period covers the start month. The excluded
        /// bookings are removed from wg.BuchungHbCollection itself, so that removal outlasts the
        /// call.
        /// </summary>
        private List<AfaAbschreibungsZeile> BerechneHbMonatlich(List<Vallalia.Rechnungswesen.AfaBuchung> excludingBuchungen)
        {
            var lst = new List<AfaAbschreibungsZeile>();
            // Working collection. Copied, dummy and generated bookings all go here, and its latest
            // entry (FindLetzeBuchung) is the basis that drives the month loop.
            var col = new AfaBuchungHbCollection(this.wg.StammMandant, this.wg);
            // Counts periods extrapolated from zr, so each new period is offset from zr by one
            // more year.
            var yearsAdded = 0;
            Vallalia.Rechnungswesen.AfaBuchung buchung = null;
            DateTime monat = DateTime.MinValue;
            DateTime tempMonat = DateTime.MinValue;
            // Last known period, used as the template when the loop runs past every stored period.
            var zr = afaMandant.ZeitraumCollection.GetLetztenZeitraum();
            Vallalia.Rechnungswesen.AfaBuchung zugangHb = null;

            AfaZeitraum zeitraum;
            bool isGwgmonat;
            bool continueWhile;

            // The start month is held as its last day, e.g. a start on 2024-02-14 gives
            // 2024-02-29.
            if (wg.UseBeginnAbschreibungHb)
            {
                monat = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month,
                    DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
            }
            else
            {
                monat = new DateTime(wg.AnschaffungsbuchungHb.Buchungsdatum.Year,
                    wg.AnschaffungsbuchungHb.Buchungsdatum.Month,
                    DateTime.DaysInMonth(wg.AnschaffungsbuchungHb.Buchungsdatum.Year,
                        wg.AnschaffungsbuchungHb.Buchungsdatum.Month));
            }

            // Clamps the start so it never lies after the end of the acquisition period.
            if (wg.Anschaffungszeitraum.Ende < monat)
            {
                monat = wg.Anschaffungszeitraum.Ende;
            }

            // Regular periods are searched first and temporary ones only as a fallback; the same
            // order is used in the loop below.
            zeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(monat);
            if (zeitraum == null)
            {
                zeitraum = afaMandant.TempZeitraumCollection.GetZeitraumByDate(monat);
            }

            if (zeitraum == null)
            {
                return lst;
            }

            // The acquisition booking is the first entry and the initial basis.
            // TemporaereBasisbuchungHb is cleared so a value left from an earlier run is not read
            // during this one.
            buchung = wg.AnschaffungsbuchungHb;
            wg.TemporaereBasisbuchungHb = null;
            col.Add(buchung);

            // Remove excluding zeitbezogene Buchungen
            if (excludingBuchungen != null)
            {
                wg.BuchungHbCollection.RemoveBuchungen(excludingBuchungen);
            }

            // First pass: merges the asset's bookings for the first period into col and moves the
            // basis forward as it goes.
            foreach (var item in wg.BuchungHbCollection)
            {
                // Null when the booking date lies outside this period; the disposal check below
                // then depends only on the remaining months.
                var monatDerBuchung = zeitraum.AfaMonate.Find(item.Buchungsdatum);

                // The depreciation booked at the period end is not copied, because its Id is
                // compared against each item below.
                var lastBuchung = wg.AbschreibungHb(zeitraum.Ende);

                // For Afayx every booking is copied unchanged, without filtering or dummies.
                if (wg.AfaArtKurzHb != ArtenAfa.Afayx)
                {
                    if (lastBuchung == null)
                    {
                        lastBuchung = wg.FindBuchungHb(zeitraum.Ende, zeitraum.Ende, AfaWgBuchungsart.AufwandsAbschreibung);
                    }

                    if (lastBuchung == null ||
                        (lastBuchung != null && lastBuchung.Id != item.Id))
                    {
                        // Ordinary bookings dated up to the period end are copied, and each
                        // becomes the new basis, so the last one in enumeration order wins.
                        if (item.AfaBuchungsart != AfaWgBuchungsart.Einlage &&
                            item.AfaBuchungsart != AfaWgBuchungsart.Teilabgang &&
                            item.AfaBuchungsart != AfaWgBuchungsart.Abgang &&
                            item.AfaBuchungsart != AfaWgBuchungsart.Aufwertung &&
                            item.AfaBuchungsart != AfaWgBuchungsart.Sonderabschreibung &&
                            item.AfaBuchungsart != AfaWgBuchungsart.GWGSofortAbschreibung &&
                            item.AfaBuchungsart != AfaWgBuchungsart.Entnahme)
                        {
                            if (item.Buchungsdatum.Date <= zeitraum.Ende.Date)
                            {
                                col.Add(item);
                                buchung = GetBasisbuchungHb(item,this.wg);
                            }
                        }
                        else
                        {
                            // A Teilabgang in this period is turned into a dummy here only when it
                            // falls in the same month as the current basis; the others are handled
                            // by the month loop below.
                            if (item.AfaBuchungsart == AfaWgBuchungsart.Teilabgang && AfaZeitraum.IsDatuminZeitraum(zeitraum, item.Buchungsdatum))
                            {
                                var monatDerBasis = zeitraum.AfaMonate.Find(buchung.Buchungsdatum);

                                if (monatDerBasis != null && monatDerBasis.ContainsDate(item.Buchungsdatum))
                                {
                                    var ddummy = CreateaDummyTeilabgangHb(buchung, item);

                                    buchung = GetBasisbuchungHb(item, wg);

                                    col.Add(ddummy);
                                    buchung = GetBasisbuchungHb(ddummy, wg);
                                }
                            }
                        }

                        // A disposal becomes a dummy when the basis has no months left or the
                        // booking falls in the period's first month.
                        if ((item.AfaBuchungsart == AfaWgBuchungsart.Abgang || item.AfaBuchungsart == AfaWgBuchungsart.GWGSofortAbschreibung) &&
                            (buchung.MonateRestnutzung == 0 || (monatDerBuchung != null && monatDerBuchung.IsBeginnMonat)))
                        {
                            var ddummy = CreateaDummyVollabgangHb(buchung, item);
                            // Running depreciation is what the disposal carries minus the plan
                            // depreciation already in col from period start to disposal, e.g. 1200
                            // - 800 = 400.
                            ddummy.AfaLaufend = item.AfaLaufend - GetPlanAbschreibungenHb(col, zeitraum.Beginn, item.Buchungsdatum);
                            col.Add(ddummy);
                            buchung = GetBasisbuchungHb(ddummy, wg);

                            // If neither the asset nor col has depreciation for the start month, a
                            // generated line is added for it.
                            if (!wg.BuchungHbCollection.ExistAbschreibung(monat, monat))
                            {
                                var testBuch = col.FindBuchung(monat, monat, AfaWgBuchungsart.Jahresabschreibung);
                                if (testBuch == null)
                                {
                                    testBuch = col.FindBuchung(monat, monat, AfaWgBuchungsart.AufwandsAbschreibung);
                                }

                                if (testBuch == null)
                                {
                                    col.Add(GenerateZeileHb(buchung, zeitraum, monat, col).Basisbuchung);
                                }
                            }
                        }
                    }
                }
                else
                {
                    col.Add(item);
                }
            }

            // Anschaffungsmonat berechnen
            if (buchung.MonateRestnutzung > 0 && buchung.BuchwertAktuell > 0)
            {
                var testAbsch0 = col.FindBuchung(monat, monat, AfaWgBuchungsart.Jahresabschreibung);
                if (testAbsch0 == null)
                {
                    testAbsch0 = col.FindBuchung(monat, monat, AfaWgBuchungsart.AufwandsAbschreibung);
                }

                if (testAbsch0 == null)
                {
                    col.Add(GenerateZeileHb(buchung, zeitraum, monat, col).Basisbuchung);
                }

                // In a GWG month the start month's Jahresabschreibung becomes the basis; otherwise
                // the latest entry in col does.
                isGwgmonat = wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz);

                if (isGwgmonat)
                {
                    buchung = col.FindBuchung(monat, monat, AfaWgBuchungsart.Jahresabschreibung);
                }
                else
                {
                    buchung = col.FindLetzeBuchung(DateTime.MaxValue);
                }

                wg.TemporaereBasisbuchungHb = buchung;
            }

            // Abschreibung berechnen
            isGwgmonat = wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz);
            // Keeps the loop running after remaining months reach zero if the asset still has
            // bookings after that date, except in a GWG month. Both operands of the single | are
            // plain bools, so it acts like ||.
            continueWhile = buchung.MonateRestnutzung == 0 && wg.ExistBuchungNachDatumHb(buchung.Buchungsdatum) && !isGwgmonat;
            while (buchung.MonateRestnutzung > 0 | continueWhile)
            {
                // 1200 entries is a hard limit. Reaching it throws away every generated line and
                // returns only the asset's stored bookings.
                if (col.Count > 1200)
                {
                    // Das hat den Grund, dass AfA-Endloschleife vermieden wird, 
                    // da wegen falscher AfA im Geschäftsjahr (zB., wenn das WG im Geschäftsjahr verkauft wird, aber nur 4 Monate AfA verbucht wurden)
                    // kommt es zu KEIN Monat Restnutzung im Geschäftsjahr.

                    col.Clear();
                    col.AddRange(wg.BuchungHbCollection);
                    break;
                }

                // Zeitraumwechsel
                buchung = col.FindLetzeBuchung(DateTime.MaxValue);
                wg.TemporaereBasisbuchungHb = buchung;
                tempMonat = buchung.Buchungsdatum;
                tempMonat = tempMonat.AddDays(1);
                zeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(tempMonat);

                if (zeitraum == null)
                {
                    zeitraum = afaMandant.TempZeitraumCollection.GetZeitraumByDate(tempMonat);
                }

                if (zeitraum != null)
                {
                    // The basis is re-read each month because the previous month may have appended
                    // a generated line or a dummy.
                    foreach (var mon in zeitraum.AfaMonate)
                    {
                        buchung = col.FindLetzeBuchung(DateTime.MaxValue);

                        // Months already ended by the latest entry are skipped, so lines merged in
                        // the first pass are not generated twice.
                        if (mon.Ende <= buchung.Buchungsdatum)
                        {
                            continue;
                        }

                        continueWhile = buchung.MonateRestnutzung == 0 && wg.ExistBuchungNachDatumHb(buchung.Buchungsdatum) && !isGwgmonat;

                        // Stops this period once nothing remains and no later booking exists.
                        if (buchung.MonateRestnutzung == 0 && !continueWhile)
                        {
                            break;
                        }

                        // At the first month of a period the basis is switched to the last Zugang
                        // or AHK reduction in the period, if there is one.
                        if (mon.IsBeginnMonat == true)
                        {
                            zugangHb = wg.GetLastZugangHbMinderungAHK(zeitraum.Beginn, zeitraum.Ende);

                            if (zugangHb != null)
                            {
                                buchung = GetBasisbuchungHb(zugangHb, wg);
                            }
                        }

                        // Every asset booking is checked in every month. Event bookings are
                        // inserted as dummies in the month they fall into, and a
                        // Sonderabschreibung only when dated exactly on the month end.
                        foreach (var flBuch in wg.BuchungHbCollection)
                        {
                            if (flBuch.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung)
                            {
                                if (mon.Ende == flBuch.Buchungsdatum.Date)
                                {
                                    col.Add(CreateaDummySafaBuchungHb(buchung, flBuch));
                                }
                            }
                            else if (flBuch.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                            {
                                if (mon.Start <= flBuch.Buchungsdatum.Date && flBuch.Buchungsdatum <= mon.Ende)
                                {
                                    var ddummy = CreateaDummyTeilabgangHb(buchung, flBuch);
                                    col.Add(ddummy);
                                    buchung = GetBasisbuchungHb(ddummy, wg);
                                }
                            }
                            else if (
                                flBuch.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                                flBuch.AfaBuchungsart == AfaWgBuchungsart.GWGSofortAbschreibung)
                            {
                                if (mon.Start <= flBuch.Buchungsdatum.Date && flBuch.Buchungsdatum <= mon.Ende)
                                {
                                    var ddummy = CreateaDummyVollabgangHb(buchung, flBuch);
                                    ddummy.AfaLaufend = flBuch.AfaLaufend - GetPlanAbschreibungenHb(col,
                                                            zeitraum.Beginn,
                                                            flBuch.Buchungsdatum);
                                    col.Add(ddummy);
                                    buchung = GetBasisbuchungHb(ddummy, wg);
                                }
                            }
                            else if (flBuch.AfaBuchungsart == AfaWgBuchungsart.Einlage)
                            {
                                if (mon.Start <= flBuch.Buchungsdatum.Date && flBuch.Buchungsdatum <= mon.Ende)
                                {
                                    col.Add(flBuch);
                                }
                            }
                            else if (flBuch.AfaBuchungsart == AfaWgBuchungsart.Entnahme)
                            {
                                if (mon.Start <= flBuch.Buchungsdatum.Date && flBuch.Buchungsdatum <= mon.Ende)
                                {
                                    col.Add(flBuch);
                                }
                            }
                            else
                            {
                                // Other bookings are taken only after period start, on or after
                                // tempMonat and up to the month end. The period-end depreciation
                                // and entries already in col are skipped.
                                if (flBuch.Buchungsdatum.Date > zeitraum.Beginn.Date &&
                                    flBuch.Buchungsdatum >= tempMonat &&
                                    flBuch.Buchungsdatum <= mon.Ende)
                                {
                                    var berechungsBasis =
                                        wg.AbschreibungHb(zeitraum.Ende);

                                    if (berechungsBasis == null || (berechungsBasis != null &&
                                                                    berechungsBasis.Id != flBuch.Id))
                                    {
                                        if (!col.Exist(flBuch))
                                        {
                                            col.Add(flBuch);
                                        }
                                    }
                                }
                            }
                        }

                        // A month line is generated only when neither a Jahresabschreibung nor an
                        // AufwandsAbschreibung exists at month end, so existing depreciation
                        // always wins.
                        var testAbsch = col.FindBuchung(mon.Ende, mon.Ende, AfaWgBuchungsart.Jahresabschreibung);
                        if (testAbsch == null)
                        {
                            testAbsch = col.FindBuchung(mon.Ende, mon.Ende, AfaWgBuchungsart.AufwandsAbschreibung);
                        }

                        if (testAbsch == null)
                        {
                            col.Add(GenerateZeileHb(buchung, zeitraum, mon.Ende, col).Basisbuchung);
                        }
                    }
                }
                else
                {
                    // No period matched above. This fallback searches wg.StammMandant's collection
                    // and then the temporary one.
                    zeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(tempMonat);
                    if (zeitraum == null)
                    {
                        zeitraum = afaMandant.TempZeitraumCollection.GetZeitraumByDate(tempMonat);
                    }

                    // Extrapolates from zr unless it is a Rumpf year, e.g. zr number 5 for 2023
                    // gives 6 for 2024, then 7 for 2025. Registering the period lets later lookups
                    // find it.
                    if (zeitraum == null && zr != null)
                    {
                        if (!zr.IsRumpfWirtschaftsgjahr)
                        {
                            yearsAdded++;
                            var nm = (uint)(zr.Nummer + yearsAdded);
                            zeitraum = new AfaZeitraum(nm,
                                zr.Beginn.AddYears(yearsAdded),
                                zr.Ende.AddYears(yearsAdded));
                            wg.StammMandant.AddAfaZeitraum(zeitraum, true);
                        }
                    }

                    // Without a period there is nothing to compute, so the whole loop ends.
                    if (zeitraum == null)
                    {
                        break;
                    }

                    // Extrapolated periods get only generated lines, each computed over its own
                    // month span; no asset bookings are merged here.
                    foreach (var mon in zeitraum.AfaMonate)
                    {
                        buchung = col.FindLetzeBuchung(DateTime.MaxValue);

                        if (buchung.MonateRestnutzung == 0)
                        {
                            break;
                        }

                        col.Add(GenerateZeileHb(buchung, mon.MonatsZeitraum, mon.Ende, col).Basisbuchung);
                    }
                }

                // Re-evaluated from the latest basis so the while condition sees this pass's
                // result.
                continueWhile = buchung.MonateRestnutzung == 0 && wg.ExistBuchungNachDatumHb(buchung.Buchungsdatum) && !isGwgmonat;
            }

            // Generated and dummy entries have Id 0 and are marked as forecasts. Every line
            // carries the acquisition booking's AHKAbzugsbetrag.
            foreach (var item in col)
            {
                var newLine = new AfaAbschreibungsZeile(item, wg);
                newLine.AHKAbzugsbetrag = wg.AnschaffungsbuchungHb.AHKAbzugsbetrag;
                newLine.IsPrognose = item.Id == 0;
                // In a GWG month a first-year acquisition line with positive running depreciation
                // shows AfaLfd as 0.
                if (wg.CheckIsGwgMonat(BetrachtungBilanz.Handelsbilanz) &&
                    item.AfaBuchungsart == AfaWgBuchungsart.AnschaffungErstWj &&
                    item.AfaLaufend > 0)
                {
                    newLine.AfaLfd = 0;
                }

                lst.Add(newLine);
            }

            return lst;
        }
        
        /// <summary>
        /// For each non-forecast acquisition line, adds its Zugang to the preceding line's book
        /// value and writes the sum to both, e.g. 5000 + 1000 gives 6000 on each. The first failed
        /// lookup ends the whole method, not just that line.
        /// </summary>
        private void RecalculateBuchwertHB(List<AfaAbschreibungsZeile> lst)
        {
            if (lst.Count == 0)
            {
                return;
            }

            foreach (var az in lst)
            {
                if (az.AfaBuchungsart == AfaWgBuchungsart.AnschaffungErstWj ||
                    az.AfaBuchungsart == AfaWgBuchungsart.AnschaffungFolgeWj)
                {
                    if (az.IsPrognose == false)
                    {
                        // Find returns the first line with this Id, so the predecessor is taken
                        // relative to that first match.
                        AfaAbschreibungsZeile itm = lst.Find(f => f.Basisbuchung.Id == az.Basisbuchung.Id);
                        int pos = lst.IndexOf(itm);
                        // An acquisition in the first position has no predecessor.
                        if (pos < 1)
                        {
                            return;
                        }

                        List<AfaAbschreibungsZeile> itm2 = lst.GetRange(pos - 1, 1);
                        if (itm2 == null || itm2.Count == 0)
                        {
                            return;
                        }

                        var ac = itm2[0].Basisbuchung;

                        if (ac == null)
                            return;
                        // Hier wird wegen die Prognosen auch der nachsfolgende Elemente berechnet :-(
                        az.Basisbuchung.BuchwertAktuell = ac.BuchwertAktuell = ac.BuchwertAktuell + az.Basisbuchung.Zugang;
                    }

                }
            }
        }

        #endregion AfaMethoden HB

        #region AfaMethoden SB

        /// <summary>
        /// Treats col's last entry as the previous year. That entry is item's predecessor only
        /// while item itself has not been added to col.
        /// </summary>
        private void RecalculateBuchwertSB(AfaBuchungSbCollection col, Vallalia.Rechnungswesen.AfaBuchungEStG item)
        {
            var itm = col.GetBuchungAtIndex(col.Count - 1); // Vorjahr
            if (itm == null)
                return;

            var buchungsartZugang = item.AfaBuchungsart;

            if (buchungsartZugang == AfaWgBuchungsart.AnschaffungErstWj ||
                buchungsartZugang == AfaWgBuchungsart.AnschaffungFolgeWj)
            {
                // Same chained assignment as in the HB version: both bookings end up with the
                // raised book value.
                item.BuchwertAktuell = itm.BuchwertAktuell = itm.BuchwertAktuell + item.Zugang;
            }
        }

        /// <summary>
        /// A copy of the disposal that keeps the basis's cumulative depreciation and has zero
        /// remaining months. The main loop therefore stops unless the asset has later bookings.
        /// </summary>
        private Vallalia.Rechnungswesen.AfaBuchung CreateaDummyVollabgangHb(Vallalia.Rechnungswesen.AfaBuchung berechungsBasis, Vallalia.Rechnungswesen.AfaBuchung item)
        {
            var ddummy = GetBasisbuchungHb(item, wg);

            ddummy.AfaKum = berechungsBasis.AfaKum;
            ddummy.MonateRestnutzung = 0;
            return ddummy;
        }

        /// <summary>
        /// Opening value comes from the basis book value; remaining months drop to 0 when the
        /// transfer leaves no book value.
        /// </summary>
        private Vallalia.Rechnungswesen.AfaBuchung CreateaDummyUmbuchungHb(Vallalia.Rechnungswesen.AfaBuchung berechungsBasis, Vallalia.Rechnungswesen.AfaBuchung item)
        {
            var ddummy = GetBasisbuchungHb(item, wg);
            ddummy.AfaKum = berechungsBasis.AfaKum;
            ddummy.Umbuchung = item.Umbuchung;

            ddummy.RestbuchwertBeginnWj = berechungsBasis.BuchwertAktuell;

            ddummy.MonateRestnutzung = item.BuchwertAktuell == 0 ? 0 : item.MonateRestnutzung;
            return ddummy;
        }

        /// <summary>
        /// Same derivation as CreateaDummyUmbuchungHb, for the SB booking type.
        /// </summary>
        private Vallalia.Rechnungswesen.AfaBuchungEStG CreateaDummyUmbuchungSb(Vallalia.Rechnungswesen.AfaBuchungEStG berechungsBasis, Vallalia.Rechnungswesen.AfaBuchungEStG item)
        {
            var ddummy = GetBasisbuchungSb(item, wg);
            ddummy.AfaKum = berechungsBasis.AfaKum;
            ddummy.Umbuchung = item.Umbuchung;
            ddummy.RestbuchwertBeginnWj = berechungsBasis.BuchwertAktuell;

            ddummy.MonateRestnutzung = item.BuchwertAktuell == 0 ? 0 : item.MonateRestnutzung;
            return ddummy;
        }

        /// <summary>
        /// Uses one month fewer than the basis. Running depreciation is opening value minus
        /// disposed residual minus current book value, e.g. 10000 - 3000 - 6800 = 200.
        /// </summary>
        private Vallalia.Rechnungswesen.AfaBuchung CreateaDummyTeilabgangHb(Vallalia.Rechnungswesen.AfaBuchung berechungsBasis, Vallalia.Rechnungswesen.AfaBuchung item)
        {
            var ddummy = GetBasisbuchungHb(item, wg);
            ddummy.AfaKum = berechungsBasis.AfaKum;
            ddummy.MonateRestnutzung = berechungsBasis.MonateRestnutzung - 1;
            ddummy.RestbuchwertBeginnWj = berechungsBasis.BuchwertAktuell;
            ddummy.AfaLaufend = ddummy.RestbuchwertBeginnWj - ddummy.AbgangRestbuchwert - ddummy.BuchwertAktuell;
            return ddummy;
        }

        /// <summary>
        /// Same derivation as CreateaDummyVollabgangHb, for the SB booking type.
        /// </summary>
        private Vallalia.Rechnungswesen.AfaBuchungEStG CreateaDummyVollabgangSb(Vallalia.Rechnungswesen.AfaBuchungEStG berechungsBasis, Vallalia.Rechnungswesen.AfaBuchungEStG item)
        {
            var ddummy = GetBasisbuchungSb(item, wg);

            ddummy.AfaKum = berechungsBasis.AfaKum;
            ddummy.MonateRestnutzung = 0;
            return ddummy;
        }

        /// <summary>
        /// Same derivation as CreateaDummyTeilabgangHb, for the SB booking type.
        /// </summary>
        private Vallalia.Rechnungswesen.AfaBuchungEStG CreateaDummyTeilabgangSb(Vallalia.Rechnungswesen.AfaBuchungEStG berechungsBasis, Vallalia.Rechnungswesen.AfaBuchungEStG item)
        {
            var ddummy = GetBasisbuchungSb(item, wg);
            ddummy.AfaKum = berechungsBasis.AfaKum;
            ddummy.MonateRestnutzung = berechungsBasis.MonateRestnutzung - 1;
            ddummy.RestbuchwertBeginnWj = berechungsBasis.BuchwertAktuell;
            ddummy.AfaLaufend = ddummy.RestbuchwertBeginnWj - ddummy.AbgangRestbuchwert - ddummy.BuchwertAktuell;
            return ddummy;
        }

        /// <summary>
        /// Book value is the SB acquisition's AHK minus the item's deduction, e.g. 20000 - 8000 =
        /// 12000; remaining months are kept from the basis.
        /// </summary>
        private Vallalia.Rechnungswesen.AfaBuchungEStG CreateDummyAhkMinderungIAB(Vallalia.Rechnungswesen.AfaBuchungEStG berechnungBasis, Vallalia.Rechnungswesen.AfaBuchungEStG item)
        {
            var iab = GetBasisbuchungSb(item, wg);

            iab.BuchwertAktuell = wg.AnschaffungsbuchungSb.AHK - item.AHKAbzugsbetrag;
            iab.MonateRestnutzung = berechnungBasis.MonateRestnutzung;

            return iab;
        }

        /// <summary>
        /// Book value is the basis value minus the item's SAfaLfd, e.g. 9000 - 2000 = 7000;
        /// remaining months stay unchanged.
        /// </summary>
        private Vallalia.Rechnungswesen.AfaBuchung CreateaDummySafaBuchungHb(Vallalia.Rechnungswesen.AfaBuchung berechungsBasis, Vallalia.Rechnungswesen.AfaBuchung item)
        {
            var ddummy = GetBasisbuchungHb(item, wg);

            ddummy.BuchwertAktuell = berechungsBasis.BuchwertAktuell - item.SAfaLfd;
            ddummy.MonateRestnutzung = berechungsBasis.MonateRestnutzung;
            return ddummy;
        }

        #endregion AfaMethoden SB
    }
}
