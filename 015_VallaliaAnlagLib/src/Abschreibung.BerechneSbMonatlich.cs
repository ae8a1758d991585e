/*
 * Computes an asset's tax-balance (Steuerbilanz) depreciation schedule month by month.
 * BerechneSbMonatlich first fills a working collection with the acquisition booking and the stored
 * bookings that fall in the acquisition period. It then repeatedly takes the latest booking as the
 * basis and adds one planned-depreciation entry per month end, period after period, until no
 * remaining useful-life months are left. Where no fiscal period exists, it creates further yearly
 * periods. The dummy helpers derive synthetic bookings for special depreciation and for partial
 * and full disposals. SetZeitraumsdatenSb picks the period and the next booking date for a single
 * booking.
 */
using System;
using System.Collections.Generic;

using Vallalia.Rechnungswesen;

using Vallalia.Rechnungswesen.Lib;



namespace Vallalia.Anlag.Lib

{
    internal partial class Abschreibung

    {

        #region Steuerbilanz



        /// <summary>
        /// Returns the period a booking belongs to and sets neueBuchungDatum to the date of the
        /// booking that should follow it. Real periods come from afaMandant; periods beyond them
        /// are taken from or appended to lstTempZeitraeume. countTempZr counts how many such
        /// periods were created and persists across calls through ref. temporaereBasisbuchung is
        /// set when the booking closes its period.
        /// </summary>
        private AfaZeitraum SetZeitraumsdatenSb(bool monatsberechnung, List<AfaZeitraum> lstTempZeitraeume, AfaBuchungEStG afaBuchung, AfaBuchungEStG buch, ref AfaBuchungEStG temporaereBasisbuchung, ref int countTempZr, ref DateTime neueBuchungDatum)

        {

            // A null result means the booking lies beyond the mandant's known periods, which the
            // branches below handle.
            AfaZeitraum letzterZeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(afaBuchung.Buchungsdatum);

            if (letzterZeitraum != null)

            {

                if (monatsberechnung)

                {

                    // For additions (acquisition, transfer-in, reclassification, write-up), the
                    // next monthly entry falls in the same month. For example, a booking on 15
                    // March gives 31 March.
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||

                        afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Überführungszugang ||

                        afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||

                        afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung)

                    {

                        neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month));

                    }

                    else

                    {

                        // For every other booking type, the next entry moves to the end of the
                        // following month. AddMonths clamps the day, so 31 January becomes 28 or
                        // 29 February, and the result is the end of February.
                        neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));

                    }

                }

                else

                {

                    // In yearly mode, the next entry is simply the end of the booking's period.
                    neueBuchungDatum = letzterZeitraum.Ende;

                }

            }



            // Only planned depreciation, negative reclassification and accumulated write-up need
            // the follow-up period worked out. For other types, the period from the first lookup
            // is returned unchanged.
            if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AfaPlanmaessig || 

                afaBuchung.AfaBuchungsart == AfaWgBuchungsart.UmbuchungNeg || 

                afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AkZuschreibung)

            {

                if (letzterZeitraum == null)
                {
                    if(monatsberechnung)
                    {
                        // In monthly mode, a temporary period created earlier may already cover
                        // the date. If the booking sits exactly on that period's end, the period
                        // is treated as used up: it is cleared so a new one is created, and the
                        // booking is remembered as the temporary basis.
                        letzterZeitraum = lstTempZeitraeume.Find(find => find.Beginn <= afaBuchung.Buchungsdatum && find.Ende >= afaBuchung.Buchungsdatum);

                        if (letzterZeitraum != null && afaBuchung.Buchungsdatum == letzterZeitraum.Ende)
                        {
                            letzterZeitraum = null;
                            temporaereBasisbuchung = afaBuchung;
                        }
                        else
                        neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
                    }
                    // A new temporary period is derived from the mandant's last real period
                    // shifted by countTempZr years. For example, if the last period runs 1 Jan–31
                    // Dec 2024, the first call yields 2025 and the second yields 2026. It is
                    // numbered one after the booking's period number.
                    if (letzterZeitraum == null)
                    {
                        countTempZr++;
                        var lastZr = afaMandant.ZeitraumCollection.GetLetztenZeitraum();
                        letzterZeitraum = new AfaZeitraum((uint)afaBuchung.ZeitraumNummer + 1, lastZr.Beginn.AddYears(countTempZr), lastZr.Ende.AddYears(countTempZr));
                        lstTempZeitraeume.Add(letzterZeitraum);

                        if (monatsberechnung)

                            neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
                        else
                            neueBuchungDatum = letzterZeitraum.Ende;
                    }
                }
                else
                {
                    // A booking on its period's last day belongs to the next period, so the lookup
                    // uses the following day. The booking also becomes the temporary basis.
                    if (afaBuchung.Buchungsdatum == letzterZeitraum.Ende)
                    {
                        letzterZeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(afaBuchung.Buchungsdatum.AddDays(1));
                        temporaereBasisbuchung = afaBuchung;
                    }
                    else
                        neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));

                    // The next day may lie past the known periods. The same temporary-period
                    // search and creation as above then applies.
                    if (letzterZeitraum == null)
                    {
                        if (monatsberechnung)
                        {
                            letzterZeitraum = lstTempZeitraeume.Find(find => find.Beginn <= afaBuchung.Buchungsdatum && find.Ende >= afaBuchung.Buchungsdatum);

                            if (letzterZeitraum != null && afaBuchung.Buchungsdatum == letzterZeitraum.Ende)
                            {
                                letzterZeitraum = null;
                                temporaereBasisbuchung = afaBuchung;
                            }
                            else
                            neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
                        }
                        if(letzterZeitraum == null)
                        {
                            countTempZr++;
                            var lastZr = afaMandant.ZeitraumCollection.GetLetztenZeitraum();
                            letzterZeitraum = new AfaZeitraum((uint)afaBuchung.ZeitraumNummer + 1, lastZr.Beginn.AddYears(countTempZr), lastZr.Ende.AddYears(countTempZr));
                            lstTempZeitraeume.Add(letzterZeitraum);

                            if (monatsberechnung)

                                neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
                            else
                                neueBuchungDatum = letzterZeitraum.Ende;
                        }
                    }
                    else
                    {
                        // In yearly mode this overrides the month-end date set just above with the
                        // end of the found period.
                        if (!monatsberechnung)
                            neueBuchungDatum = letzterZeitraum.Ende;
                    }

                }
            }

            // May be null when the booking type is not one of the three above and no period covers
            // its date.
            return letzterZeitraum;
        }

        /// <summary>
        /// Builds the tax-balance depreciation lines. excludingBuchungen are removed from the
        /// asset's own booking collection before calculation, so this call changes wg. Returns an
        /// empty list when no period covers the start date.
        /// </summary>
        private List<AfaAbschreibungsZeileEStG> BerechneSbMonatlich(List<AfaBuchungEStG> excludingBuchungen)

        {

            List<AfaAbschreibungsZeileEStG> lst = new List<AfaAbschreibungsZeileEStG>();
            // alc is the working collection: stored bookings that are taken over plus generated
            // and dummy bookings. Its latest entry drives each next step.
            AfaBuchungSbCollection alc = new AfaBuchungSbCollection(wg.StammMandant, this.wg);
            var lstTempZeitraeume = new List<AfaZeitraum>();
            // Counts yearly periods appended in the loop below when no period exists, so each new
            // one is shifted one more year.
            uint _countAddZeitraeume = 0;
            var letzterZeitraum = afaMandant.ZeitraumCollection.GetLetztenZeitraum();

            // The first depreciation month end is either the configured depreciation start or the
            // acquisition booking's month. For example, an acquisition on 10 May 2024 gives 31 May
            // 2024.
            var date = wg.UseBeginnAbschreibungSb ? new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month))
                                        : new DateTime(wg.AnschaffungsbuchungSb.Buchungsdatum.Year, wg.AnschaffungsbuchungSb.Buchungsdatum.Month, DateTime.DaysInMonth(wg.AnschaffungsbuchungSb.Buchungsdatum.Year, wg.AnschaffungsbuchungSb.Buchungsdatum.Month));

            // Capped at the end of the acquisition period so that the first month is always inside
            // it.
            if (wg.Anschaffungszeitraum.Ende < date)
                date = wg.Anschaffungszeitraum.Ende;

            var zeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(date);
            if (zeitraum == null)
                zeitraum = afaMandant.TempZeitraumCollection.GetZeitraumByDate(date);

            if (zeitraum == null)
                return lst;

            AfaBuchungEStG berechnungsBasis = wg.AnschaffungsbuchungSb;
            alc.Add(berechnungsBasis);
            // Cleared so a basis left over from an earlier run is not reused if this run stops
            // early.
            wg.TemporaereBasisbuchungSb = null;

            if (excludingBuchungen != null)
                wg.BuchungSbCollection.RemoveBuchungen(excludingBuchungen);


            foreach (var item in wg.BuchungSbCollection)
            {
                // The month of the acquisition period containing the booking. It is null if the
                // booking lies outside that period.
                AfaMonat afaMonat = zeitraum.AfaMonate.Find(item.Buchungsdatum);

                // For low-value assets, every stored booking is taken over as is, and none of the
                // handling below applies.
                if (wg.AfaArtKurzSb == ArtenAfa.geringwertig)
                {
                    alc.Add(item);
                    continue;
                }

                // The planned depreciation (or negative reclassification) at the acquisition
                // period's end is skipped, so that the month-end entry is generated afresh.
                var lastAbsch = wg.AbschreibungSb(zeitraum.Ende);
                if (lastAbsch == null)
                    lastAbsch = wg.FindBuchungSb(zeitraum.Ende, zeitraum.Ende, AfaWgBuchungsart.UmbuchungNeg);

                if (lastAbsch != null && lastAbsch != null && lastAbsch.Id == item.Id)
                    continue;

                // Ordinary bookings up to the period end are taken over and become the new basis.
                // The excluded types need dummy bookings or are handled in the main loop.
                if (item.AfaBuchungsart != AfaWgBuchungsart.Sonderabschreibung && 
                    item.AfaBuchungsart != AfaWgBuchungsart.Teilabgang &&
                    item.AfaBuchungsart != AfaWgBuchungsart.SAfA &&
                    item.AfaBuchungsart != AfaWgBuchungsart.AkZuschreibung &&
                    item.AfaBuchungsart != AfaWgBuchungsart.Abgang &&
                    item.AfaBuchungsart != AfaWgBuchungsart.Verschmelzung &&
                    item.AfaBuchungsart != AfaWgBuchungsart.Spaltung)
                {
                    if (item.Buchungsdatum.Date <= zeitraum.Ende.Date)
                    {
                        alc.Add(item);
                        berechnungsBasis = GetBasisbuchungSb(item, wg);
                    }
                }
                else if (item.AfaBuchungsart == AfaWgBuchungsart.Teilabgang && AfaZeitraum.IsDatuminZeitraum(zeitraum, item.Buchungsdatum))
                {
                    // A partial disposal in this period is applied only when it falls in the same
                    // month as the current basis booking.
                    var afaM = zeitraum.AfaMonate.Find(berechnungsBasis.Buchungsdatum);
                    if (afaM != null && afaM.ContainsDate(item.Buchungsdatum))
                    {
                        var sumAfaB = CreateaDummyTeilabgangSb(berechnungsBasis, item);
                        berechnungsBasis = GetBasisbuchungSb(item, wg);
                        alc.Add(sumAfaB);
                        berechnungsBasis = GetBasisbuchungSb(sumAfaB, wg);
                    }
                }
                else if (item.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung)
                {
                    // Special depreciation is applied here only when its month ends on the first
                    // depreciation date.
                    if (afaMonat != null && afaMonat.IsEndeMonat && afaMonat.Ende == date)
                    {
                        var safas = CreateaDummySafaBuchungSb(berechnungsBasis, item);
                        alc.Add(safas);
                    }
                }

                // A full disposal or merger is applied immediately when no useful life remains or
                // when it falls in the period's first month.
                if ((item.AfaBuchungsart == AfaWgBuchungsart.Abgang || item.AfaBuchungsart == AfaWgBuchungsart.Verschmelzung)  && (berechnungsBasis.MonateRestnutzung == 0 || (afaMonat != null && afaMonat.IsBeginnMonat)))
                {
                    AfaBuchungEStG fullafaB = CreateaDummyVollabgangSb(berechnungsBasis, item);
                    // The running depreciation for the disposal is reduced by the planned
                    // depreciation already collected from the period start up to the disposal
                    // date, so those months are not counted twice.
                    fullafaB.AfaLaufend = item.AfaLaufend - GetPlanAbschreibungenSb(alc, zeitraum.Beginn, item.Buchungsdatum);
                    alc.Add(fullafaB);
                    berechnungsBasis = GetBasisbuchungSb(fullafaB, wg);
                    // Ensures a month-end entry exists on the first depreciation date unless
                    // planned depreciation or a negative reclassification is already there.
                    if (alc.FindBuchung(date, date, AfaWgBuchungsart.AfaPlanmaessig) == null)
                        if (alc.FindBuchung(date, date, AfaWgBuchungsart.UmbuchungNeg) == null)
                            alc.Add(this.GenerateZeileSb(berechnungsBasis, zeitraum, date, alc).Basisbuchung);
                }
            }

            // When life and book value remain, the first month's entry is generated. The latest
            // entry then becomes the basis for the loop.
            if (berechnungsBasis.MonateRestnutzung > 0 && berechnungsBasis.BuchwertAktuell > 0)
            {
                if (alc.FindBuchung(date, date, AfaWgBuchungsart.AfaPlanmaessig) == null)
                    if (alc.FindBuchung(date, date, AfaWgBuchungsart.UmbuchungNeg) == null)
                        alc.Add(GenerateZeileSb(berechnungsBasis, zeitraum, date, alc).Basisbuchung);

                berechnungsBasis = alc.FindLetzeBuchung(DateTime.MaxValue);
                wg.TemporaereBasisbuchungSb = berechnungsBasis;
            }

            var isGWGMonat = wg.CheckIsGwgMonat(BetrachtungBilanz.Steuerbilanz);
            // Depreciation continues past the end of useful life when the asset still has later
            // stored bookings, unless it is in a low-value month.
            var foundAfterBuchung = berechnungsBasis.MonateRestnutzung == 0 && wg.ExistBuchungNachDatumSb(berechnungsBasis.Buchungsdatum) && !isGWGMonat;
            DateTime startBuchungDatum = new DateTime(0);

            while (berechnungsBasis.MonateRestnutzung > 0 | foundAfterBuchung)
            {
                // Hard limit: once more than 1200 entries have been collected, the generated
                // schedule is discarded and only the stored bookings are returned.
                if (alc.Count > 1200)
                {
                    alc.Clear();
                    alc.AddRange(wg.BuchungSbCollection);
                    break;
                }
                
                berechnungsBasis = alc.FindLetzeBuchung(DateTime.MaxValue);
                // A book value of zero ends the schedule even if useful-life months remain.
                if (berechnungsBasis.BuchwertAktuell == decimal.Zero)
                    break;

                wg.TemporaereBasisbuchungSb = berechnungsBasis;
                startBuchungDatum = berechnungsBasis.Buchungsdatum;
                // The next period to process is the one containing the day after the latest
                // booking.
                startBuchungDatum = startBuchungDatum.AddDays(1);
                zeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(startBuchungDatum);
                if (zeitraum == null)
                    zeitraum = afaMandant.TempZeitraumCollection.GetZeitraumByDate(startBuchungDatum);

                if (zeitraum != null)
                {
                    foreach (var afaM in zeitraum.AfaMonate)
                    {
                        berechnungsBasis = alc.FindLetzeBuchung(DateTime.MaxValue);
                        // Months already covered by the latest booking are skipped. The basis is
                        // re-read each month because the previous month added entries.
                        if (afaM.Ende <= berechnungsBasis.Buchungsdatum)
                            continue;

                        foundAfterBuchung = berechnungsBasis.MonateRestnutzung == 0 && wg.ExistBuchungNachDatumSb(berechnungsBasis.Buchungsdatum) && !isGWGMonat;
                        // Stops this period once life is used up and no later booking exists.
                        if (berechnungsBasis.MonateRestnutzung == 0 && !foundAfterBuchung)
                            break;

                        // At the start of a period, a capitalisation or acquisition-cost reduction
                        // within the period resets the basis.
                        if (afaM.IsBeginnMonat)
                        {
                            var l = wg.GetLastZugangSbMinderungAHK(zeitraum.Beginn, zeitraum.Ende);
                            if (l != null)
                                berechnungsBasis = GetBasisbuchungSb(l, wg);
                        }
                        // Merges the asset's stored bookings into the current month. Special
                        // depreciation, partial disposals and full disposals become dummy bookings
                        // computed from the current basis. SAfA and accumulated write-ups are
                        // taken over unchanged.
                        foreach (var item in wg.BuchungSbCollection)
                        {
                            if (item.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung)
                            {
                                if (afaM.Ende == item.Buchungsdatum.Date)
                                    alc.Add(this.CreateaDummySafaBuchungSb(berechnungsBasis, item));
                            }
                            else if (item.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
                            {
                                if (afaM.Start <= item.Buchungsdatum.Date && item.Buchungsdatum <= afaM.Ende)
                                {
                                    var _sumAfaB = CreateaDummyTeilabgangSb(berechnungsBasis, item);
                                    alc.Add(_sumAfaB);
                                    berechnungsBasis = GetBasisbuchungSb(_sumAfaB, wg);
                                }
                            }
                            else if (item.AfaBuchungsart == AfaWgBuchungsart.Abgang || item.AfaBuchungsart == AfaWgBuchungsart.Verschmelzung)
                            {
                                if (afaM.Start <= item.Buchungsdatum.Date && item.Buchungsdatum <= afaM.Ende)
                                {
                                    var _sumAfaB = CreateaDummyVollabgangSb(berechnungsBasis, item);
                                    _sumAfaB.AfaLaufend = item.AfaLaufend - GetPlanAbschreibungenSb(alc, zeitraum.Beginn, item.Buchungsdatum);
                                    alc.Add(_sumAfaB);
                                    berechnungsBasis = GetBasisbuchungSb(_sumAfaB, wg);
                                }
                            }
                            else if (item.AfaBuchungsart == AfaWgBuchungsart.SAfA)
                            {
                                if (afaM.Start <= item.Buchungsdatum.Date && item.Buchungsdatum <= afaM.Ende)
                                    alc.Add(item);
                            }
                            else if (item.AfaBuchungsart == AfaWgBuchungsart.AkZuschreibung)
                            {
                                if (afaM.Start <= item.Buchungsdatum.Date && item.Buchungsdatum <= afaM.Ende)
                                    alc.Add(item);
                            }
                            else if (zeitraum.Beginn.Date < item.Buchungsdatum.Date && item.Buchungsdatum >= startBuchungDatum && item.Buchungsdatum <= afaM.Ende)
                            {
                                // Other bookings after the period start and the loop's start date
                                // are added unless one is the period-end depreciation or already
                                // present.
                                var _abschrd = wg.AbschreibungSb(zeitraum.Ende);
                                if (_abschrd == null || (_abschrd != null && _abschrd.Id != item.Id))
                                {
                                    if (!alc.Exist(item))
                                        alc.Add(item);
                                }
                            }
                        }

                        var buchungsgenerieren = alc.FindBuchung(afaM.Ende, afaM.Ende, AfaWgBuchungsart.AfaPlanmaessig);
                        if (buchungsgenerieren == null)
                            buchungsgenerieren = alc.FindBuchung(afaM.Ende, afaM.Ende, AfaWgBuchungsart.UmbuchungNeg);

                        // A month end without planned depreciation or a negative reclassification
                        // gets a generated entry from the current basis.
                        if (buchungsgenerieren == null)
                            alc.Add(GenerateZeileSb(berechnungsBasis, zeitraum, afaM.Ende, alc).Basisbuchung);
                    }
                }
                else
                {
                    //tempzeitraeume
                    zeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(startBuchungDatum);
                    // When no period exists yet, a new yearly one is added, but only if the
                    // original last period is not a short fiscal year.
                    if(zeitraum == null)
                        zeitraum = afaMandant.TempZeitraumCollection.GetZeitraumByDate(startBuchungDatum);

                    if (zeitraum == null && letzterZeitraum != null && !letzterZeitraum.IsRumpfWirtschaftsgjahr)
                    {
                        _countAddZeitraeume++;
                        // Each new period follows the original last one by _countAddZeitraeume
                        // years. For example, if the last period is number 5 for 2024, the first
                        // addition is number 6 for 2025.
                        zeitraum = new AfaZeitraum(letzterZeitraum.Nummer + _countAddZeitraeume,
                                        letzterZeitraum.Beginn.AddYears((int)_countAddZeitraeume),
                                        letzterZeitraum.Ende.AddYears((int)_countAddZeitraeume));
                        // The new period is registered with the asset's mandant, so later lookups
                        // find it.
                        wg.StammMandant.AddAfaZeitraum(zeitraum, true);
                    }

                    if (zeitraum == null)
                        break;

                    // In added periods, only generated monthly entries are produced, each with the
                    // month itself as the period, until the remaining life reaches zero.
                    foreach (var afaM in zeitraum.AfaMonate)
                    {
                        berechnungsBasis = alc.FindLetzeBuchung(DateTime.MaxValue);
                        if (berechnungsBasis.MonateRestnutzung == 0)
                            break;


                        alc.Add(GenerateZeileSb(berechnungsBasis, afaM.MonatsZeitraum, afaM.Ende, alc).Basisbuchung);
                    }
                }
                // Recomputed after each period so the loop can continue solely because of later
                // stored bookings.
                foundAfterBuchung = berechnungsBasis.MonateRestnutzung == 0 && wg.ExistBuchungNachDatumSb(berechnungsBasis.Buchungsdatum) && !isGWGMonat;
            }


            //Abschreibungszeilen generieren

            foreach (var item in alc)
            {
                // Entries with Id 0 are marked as forecasts. All lines carry the acquisition
                // booking's deduction amount.
                var azeile = new AfaAbschreibungsZeileEStG(item, wg)
                {
                    AHKAbzugsbetrag = wg.AnschaffungsbuchungSb.AHKAbzugsbetrag,
                    IsPrognose = item.Id == 0
                };

                // In a low-value month, the running depreciation shown on capitalisation lines
                // with positive depreciation is zeroed.
                if (wg.CheckIsGwgMonat(BetrachtungBilanz.Steuerbilanz))
                {
                    if (item.AfaBuchungsart == AfaWgBuchungsart.Zugang && item.AfaLaufend > 0)
                        azeile.AfaLfd = 0;
                }

                lst.Add(azeile);
            }
            return lst;
        }

        /// <summary>
        /// Derives the booking that follows a special depreciation: the basis book value less the
        /// item's special amount. The remaining life shortens by one month.
        /// </summary>
        private AfaBuchungEStG CreateaDummySafaBuchungSb(
            AfaBuchungEStG berechungsBasis,
            AfaBuchungEStG item)
        {
            AfaBuchungEStG sumAfaB;
            sumAfaB = GetBasisbuchungSb(item, wg);
            sumAfaB.BuchwertAktuell = berechungsBasis.BuchwertAktuell - item.SAfaLfd;
            // Accumulated depreciation is copied from the basis, not increased by the special
            // amount.
            sumAfaB.AfaKum = berechungsBasis.AfaKum;
            // The book value is clamped at zero, which also ends useful life. For example, with a
            // basis of 1000 and a special amount of 1200, both values become 0.
            if (sumAfaB.BuchwertAktuell <= 0)
            {
                sumAfaB.BuchwertAktuell = 0;
                sumAfaB.MonateRestnutzung = 0;
            }
            else
            {
                // For example, a basis of 1000 with 24 months and a special amount of 300 gives
                // 700 with 23 months.
                sumAfaB.MonateRestnutzung = berechungsBasis.MonateRestnutzung - 1;
            }

            return sumAfaB;
        }

        #endregion
    }
}
