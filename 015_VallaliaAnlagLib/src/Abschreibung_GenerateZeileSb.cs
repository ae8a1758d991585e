using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    partial class Abschreibung
    {
        /// <summary>
        /// Builds one forecast (RABUCHEN_PROGNOSE) tax-balance line for period aktzr from the
        /// booking berechnungsBasis. It reads and updates the shared fields artAbschreibung and
        /// abgeschriebeneMonate through the calculator calls, so it must not run concurrently for
        /// the same instance.
        /// </summary>
        private AfaAbschreibungsZeileEStG GenerateZeileSb(AfaBuchungEStG berechnungsBasis, AfaZeitraum aktzr, DateTime neueBuchungDatum, IEnumerable<AfaBuchungEStG> existingBuchungszeilen)
        {
            // basisWg carries the amounts for the new line. bewegung is built on it, so AfaLaufend
            // and AfaGebucht set on basisWg later are what the line reports.
            var basisWg = new AfaBuchungEStG();
            AfaZeitraum afaStartZeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(wg.AnschaffungsbuchungSb.Buchungsdatum);
            var monatlicherGlaettungsbetrag = 0m;
            var existingBuchungSbCollection = new AfaBuchungSbCollection(wg.StammMandant, this.wg);
            existingBuchungSbCollection.AddRange(existingBuchungszeilen);

            var bewegung = new AfaAbschreibungsZeileEStG(basisWg, wg);
            bewegung.AbgangWj = 0m;
            bewegung.AenderungBpAHK = 0m;
            bewegung.AenderungBpRN = 0;
            bewegung.AfaAbgaengeWj = 0m;
            bewegung.AfaBeginnWj = berechnungsBasis.AfaBeginnWj;
            bewegung.AfaBuchungsart = AfaWgBuchungsart.RABUCHEN_PROGNOSE;
            bewegung.AfaEndeWj = berechnungsBasis.AfaEndeWj;
            bewegung.MonateRestnutzung = berechnungsBasis.MonateRestnutzung;
            bewegung.RestbuchwertAktuell = berechnungsBasis.BuchwertAktuell;
            bewegung.ZrNr = (int)aktzr.Nummer;
            // With under a year of useful life left, the line is dated at the real end of
            // depreciation instead of at the requested date, except for GWG and pooled GWG.
            if (bewegung.MonateRestnutzung < 12 && !this.wg.AktuelleAfaArtSb.IsGWG && !this.wg.AktuelleAfaArtSb.IsPoolGwg)
            {
                if (berechnungsBasis.Id == wg.AnschaffungsbuchungSb.Id)
                    bewegung.Buchungsdatum = neueBuchungDatum;
                else if (berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.ANSCHAFFUNG ||
                         berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung ||
                         berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.SAFASBGESAMT)
                {
                    if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, berechnungsBasis.Buchungsdatum))
                    {
                        // The end of the start month of depreciation, clipped to the period end so
                        // the line stays inside aktzr.
                        bewegung.Buchungsdatum = new DateTime(
                            wg.BeginnAbschreibung.Year,
                            wg.BeginnAbschreibung.Month,
                            DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
                        if (bewegung.Buchungsdatum > aktzr.Ende)
                            bewegung.Buchungsdatum = aktzr.Ende;
                    }
                    else
                        bewegung.Buchungsdatum = aktzr.Beginn.AddMonths(bewegung.MonateRestnutzung).AddDays(-1);
                }
                else
                    bewegung.Buchungsdatum = neueBuchungDatum;
            }
            else if (bewegung.MonateRestnutzung < 12 && this.wg.AktuelleAfaArtSb.IsGWG && estg.Abschreibungsdauer == 1)
            {
                bewegung.Buchungsdatum = new DateTime(
                    wg.BeginnAbschreibung.Year,
                    wg.BeginnAbschreibung.Month,
                    DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
            }
            else
                bewegung.Buchungsdatum = neueBuchungDatum;

            // A booking in the same period keeps the opening book value of the year. A booking
            // from an earlier period starts the year from its closing book value and current AHK.
            if (afaMandant.IsDatumImGleichenZeitraum(bewegung.Buchungsdatum, berechnungsBasis.Buchungsdatum))
            {
                if (AfaZeitraum.IsDatuminZeitraum(afaStartZeitraum, bewegung.Buchungsdatum))
                {
                    // A regrouping booked on the first day of the period already holds the opening
                    // value in BuchwertAktuell.
                    if ((berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.UMBUCHUNG_ANLAGENGRUPPE)
                        && (berechnungsBasis.Buchungsdatum == aktzr.Beginn))
                        bewegung.RestbuchwertBeginnWj = berechnungsBasis.BuchwertAktuell;
                    else if (wg.IsUnterjaehrigerAltbestandSb)
                    {
                        // Partial-year legacy assets start the first year from zero.
                        bewegung.RestbuchwertBeginnWj = 0;
                    }
                    else if (berechnungsBasis.RestbuchwertBeginnWj == 0)
                        bewegung.RestbuchwertBeginnWj = berechnungsBasis.AHKUrspruenglich;
                    else
                        bewegung.RestbuchwertBeginnWj = berechnungsBasis.RestbuchwertBeginnWj;
                }
                else if (berechnungsBasis.RestbuchwertBeginnWj == 0)
                    bewegung.RestbuchwertBeginnWj = berechnungsBasis.BuchwertAktuell;
                else
                    bewegung.RestbuchwertBeginnWj = berechnungsBasis.RestbuchwertBeginnWj;
                bewegung.AHKUrspruenglich = berechnungsBasis.AHKUrspruenglich;
            }
            else
            {
                bewegung.RestbuchwertBeginnWj = berechnungsBasis.BuchwertAktuell;
                bewegung.AHKUrspruenglich = berechnungsBasis.AHK;
            }

            // Disposals keep the booked amounts of the disposal and skip the plan calculation and
            // the cap below.
            if (berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.ABGANG_VERKAUFT
                || berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.ABGANG_VERSCHROTTEN)
            {
                basisWg.AfaGebucht = berechnungsBasis.AfaLaufend;
                basisWg.AfaLaufend = berechnungsBasis.AfaLaufend;
                basisWg.AfaKum = berechnungsBasis.AfaKum;
                basisWg.Abschreibungsart = berechnungsBasis.Abschreibungsart;
            }
            else
            {
                // jahresAfa stays 0 unless a method fills it. At 0 the annual cap below is
                // skipped.
                decimal jahresAfa = 0;
                switch(estg.Folgejahre)
                {
                    case ArtenAfa.Degressiv:
                        basisWg.AfaLaufend = Degressiv.GetAbschreibungSB(berechnungsBasis, basisWg, wg, estg, aktzr.Beginn, aktzr.Ende, wg.Anschaffungszeitraum, ref artAbschreibung, ref abgeschriebeneMonate, ref monatlicherGlaettungsbetrag, ref jahresAfa);
                        break;
                    case ArtenAfa.Linear:
                        if (!wg.AktuelleAfaArtSb.IsPoolGwg)
                        {
                            basisWg.AfaLaufend = Linear.GetAbschreibungSB(berechnungsBasis, basisWg, wg, estg, aktzr.Beginn, aktzr.Ende, afaStartZeitraum, ref artAbschreibung, ref abgeschriebeneMonate);
                            // For assets taken over with a fixed amount, the plan amount of the
                            // year is the amount from the acquisition booking.
                            jahresAfa = wg.AfaAusUebernahmeWertSb ?
                                this.wg.AnschaffungsbuchungSb.AfaLaufend : Linear.PlanJahresAbschreibungsbetrag(this.wg, aktzr.Beginn, aktzr.Ende, bewegung.MonateRestnutzung, neueBuchungDatum, BetrachtungBilanz.Steuerbilanz, null, estg);
                            // Non-building assets are rounded to cents before later steps use the
                            // book value. Buildings keep full precision.
                            if (!wg.AktuelleAfaArtSb.GebaeudeAfa)
                                berechnungsBasis.BuchwertAktuell = System.Math.Round(berechnungsBasis.BuchwertAktuell, 2);
                        }
                        else
                            basisWg.AfaLaufend = Linear.GetAbschreibungSbPoolGwg(berechnungsBasis, basisWg, wg, estg, aktzr.Beginn, aktzr.Ende, afaStartZeitraum, ref artAbschreibung, ref abgeschriebeneMonate, existingBuchungszeilen);

                        if (AfaZeitraum.IsDatuminZeitraum(afaStartZeitraum, neueBuchungDatum.Date))
                        {
                            if (!wg.AktuelleAfaArtSb.IsGWG)
                            {
                                // Pro-rata first year with acquisition after the first month of
                                // the year. The plan amount is cut to the months from acquisition
                                // to year end.
                                if (wg.AnschaffungsbuchungSb.Buchungsdatum.Month != afaStartZeitraum.Beginn.Month && estg.ErstesJahr == AfaErstesJahr.PERIODENGERECHT)
                                {
                                    int monateImWirtschaftsjahr = afaStartZeitraum.MonateImWirtschaftsjahr;
                                    // Default month count, for example 12 - 4 + 1 = 9 for an April
                                    // acquisition. Inside the branch below it is recounted from
                                    // the actual dates.
                                    int monateBisJahressende = monateImWirtschaftsjahr - wg.AnschaffungsbuchungSb.Buchungsdatum.Month + 1;
                                    var sonderAfa = this.wg.FindBuchungSb(aktzr.Beginn, aktzr.Ende, AfaWgBuchungsart.SONDERAFA);
                                    if (sonderAfa == null && this.wg.AktuelleAfaArtSb != null && !this.wg.AktuelleAfaArtSb.IsGWG
                                        && (this.wg.AnschaffungsbuchungSb.Buchungsdatum.Month != this.wg.Anschaffungszeitraum.Beginn.Month
                                            || this.wg.UseBeginnAbschreibungSb)
                                        && estg.ErstesJahr == AfaErstesJahr.PERIODENGERECHT
                                        && !this.wg.IsUnterjaehrigerAltbestandSb)
                                    {
                                        if (this.wg.UseBeginnAbschreibungSb)
                                            monateBisJahressende = GetAbzuschreibendeMonate(this.wg.BeginnAbschreibung, this.wg.Anschaffungszeitraum.Ende.Date) + 1;
                                        else
                                            monateBisJahressende = GetAbzuschreibendeMonate(this.wg.AnschaffungsbuchungSb.Buchungsdatum, this.wg.Anschaffungszeitraum.Ende.Date) + 1;
                                        // Skipped for a business transfer inside this period,
                                        // which takes its own first-year amount.
                                        if (!this.wg.IsFirmenUebergabeWgTransfer || !this.wg.IsFimenuebergabeWgTransferImZeitraumSb(aktzr.Beginn, aktzr.Ende))
                                            jahresAfa = Linear.CheckPlanabschreibungSr(this.wg, aktzr.Beginn, aktzr.Ende, jahresAfa, monateImWirtschaftsjahr, monateBisJahressende);
                                    }
                                    else if (sonderAfa != null)
                                    {
                                        // With special depreciation in the year, the plan
                                        // depreciation booked up to the end of its month is added
                                        // to the yearly cap.
                                        jahresAfa = jahresAfa + GetPlanAbschreibungenSb(existingBuchungszeilen, aktzr.Beginn, new DateTime(sonderAfa.Buchungsdatum.Year, sonderAfa.Buchungsdatum.Month, DateTime.DaysInMonth(sonderAfa.Buchungsdatum.Year, sonderAfa.Buchungsdatum.Month)));
                                    }
                                }
                            }
                            // Manual depreciation on a partial-year legacy asset, with first year
                            // handled by reduction of the acquisition cost. The plan amount is cut
                            // to the months left in the current period.
                            if (this.wg.AktuelleAfaArtSb != null && !this.wg.AktuelleAfaArtSb.IsGWG && this.wg.IsManuelleAfaSb && estg.ErstesJahr == AfaErstesJahr.MINDERUNG_DER_ANSCHAFFUNGSKOSTEN && this.wg.IsUnterjaehrigerAltbestandSb)
                            {
                                int monateImWirtschaftsjahr = aktzr.MonateImWirtschaftsjahr;
                                int monateBisJahressende = 0;
                                if (this.wg.UseBeginnAbschreibungSb)
                                    monateBisJahressende = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, aktzr.Ende) + 1;
                                else
                                    monateBisJahressende = GetAbzuschreibendeMonate(this.wg.AnschaffungsbuchungSb.Buchungsdatum, aktzr.Ende) + 1;
                                jahresAfa = Linear.CheckPlanabschreibungSr(this.wg, aktzr.Beginn, aktzr.Ende, jahresAfa, monateImWirtschaftsjahr, monateBisJahressende);
                            }
                        }
                        else
                        {
                            var sonderAfa = this.wg.FindBuchungSb(aktzr.Beginn, aktzr.Ende, AfaWgBuchungsart.SONDERAFA);
                            if (sonderAfa != null)
                            {
                                jahresAfa = jahresAfa + GetPlanAbschreibungenSb(existingBuchungszeilen, aktzr.Beginn, new DateTime(sonderAfa.Buchungsdatum.Year, sonderAfa.Buchungsdatum.Month, DateTime.DaysInMonth(sonderAfa.Buchungsdatum.Year, sonderAfa.Buchungsdatum.Month)));
                            }
                        }
                        break;
                    case ArtenAfa.WechselDegLin:
                        basisWg.AfaLaufend = DegressivLinear.GetAbschreibungSB(berechnungsBasis, basisWg, wg, estg, aktzr.Beginn, aktzr.Ende, afaStartZeitraum, ref artAbschreibung, ref abgeschriebeneMonate, ref jahresAfa, true);
                        break;
                }

                // Cap: the line may not exceed what is left of the plan amount after depreciation
                // already booked in the year.
                if (jahresAfa > 0)
                {
                    // The monthly smoothing amount is added before the cap is computed.
                    jahresAfa = jahresAfa + GetMonatlicherGlaettungsbetragSb(wg, aktzr, basisWg);
                    var previousAfa = GetPlanAbschreibungenSb(existingBuchungszeilen, aktzr.Beginn, neueBuchungDatum);
                    // A transfer amount booked at acquisition counts as already depreciated this
                    // year.
                    if (!aktzr.AfaTaggenau && wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumSb(aktzr.Beginn, aktzr.Ende))
                        previousAfa += wg.AnschaffungsbuchungSb.AfaLaufend;
                    if(wg.IsUnterjaehrigerAltbestandSb && AfaZeitraum.IsDatuminZeitraum(afaStartZeitraum, neueBuchungDatum.Date) && !this.wg.IsManuelleAfaSb)
                        previousAfa += this.wg.AnschaffungsbuchungSb.AfaLaufend;
                    var buchencheck = neueBuchungDatum.Date <= aktzr.Ende;
                    if (buchencheck)
                    {
                        // At period end, the regular booking already on that date is taken out so
                        // it is not counted twice. Special depreciation is always taken out
                        // because it is outside the plan.
                        if (neueBuchungDatum.Date == aktzr.Ende)
                        {
                            previousAfa = previousAfa + wg.AbschreibungsBetragSb(aktzr.Beginn, neueBuchungDatum);
                            var zuvor2 = wg.FindBuchungSb(aktzr.Beginn, aktzr.Ende, AfaWgBuchungsart.SONDERAFA);
                            if (zuvor2 != null)
                                previousAfa = previousAfa - zuvor2.AfaLaufend;
                            var zuvor3 = wg.AbschreibungSb(aktzr.Ende);
                            if (zuvor3 != null)
                                previousAfa = previousAfa - zuvor3.AfaLaufend;
                        }
                        else
                        {
                            previousAfa = previousAfa + wg.AbschreibungsBetragSb(aktzr.Beginn, neueBuchungDatum);
                            var zuvor = wg.FindBuchungSb(aktzr.Beginn, aktzr.Ende, AfaWgBuchungsart.SONDERAFA);
                            if (zuvor != null)
                                previousAfa = previousAfa - zuvor.AfaLaufend;
                        }
                    }
                    // The remaining plan is rounded up to whole units, for example 83.20 becomes
                    // 84. It only lowers the computed amount, never raises it, and it is never
                    // negative.
                    var plan = jahresAfa - previousAfa;
                    if (plan < basisWg.AfaLaufend)
                        basisWg.AfaLaufend = System.Math.Ceiling(plan);
                    if (basisWg.AfaLaufend < 0)
                        basisWg.AfaLaufend = 0;
                }
            }

            bewegung.ArtAbschreibung = artAbschreibung;
            // With day-exact depreciation, a partial last month that ends on the booking date does
            // not use up a month of remaining life.
            if (aktzr.AfaTaggenau)
            {
                var am = aktzr.AfaMonate.Find(bewegung.Buchungsdatum);
                aktzr.AfaMonate.FindFirst();
                if (am != null && am.IsEndeMonat && am.IsRumpfmonat)
                    bewegung.MonateRestnutzung = bewegung.MonateRestnutzung;
                else
                    bewegung.MonateRestnutzung = bewegung.MonateRestnutzung - abgeschriebeneMonate;
            }
            else
                bewegung.MonateRestnutzung = bewegung.MonateRestnutzung - abgeschriebeneMonate;

            // The remaining life is kept at zero or more.
            if (bewegung.MonateRestnutzung < 0)
                bewegung.MonateRestnutzung = 0;

            // The special-depreciation allowance booked between period start and the booking date
            // adds to the special amount booked and lowers the book value.
            var zulageBuchung = existingBuchungSbCollection.FindBuchung(aktzr.Beginn, neueBuchungDatum, AfaWgBuchungsart.SONDERAFA_ZULAGE);
            if (this.wg.AktuelleAfaArtSonder != null && bewegung.Buchungsdatum <= berechnungsBasis.SonderafaStichtag)
            {
                decimal abw = 0;
                if (zulageBuchung != null)
                {
                    abw = zulageBuchung.SAfaLfd;
                }
                bewegung.SonderAfaGebucht = berechnungsBasis.SonderafaGebucht + abw;
                bewegung.SonderAfaGesamt = berechnungsBasis.SonderafaGesamt;
                // The special depreciation still open is the total minus the booked amount,
                // including the allowance.
                bewegung.SonderAfaRest = berechnungsBasis.SonderafaGesamt - bewegung.SonderAfaGebucht;
                bewegung.SonderAfaStichtag = berechnungsBasis.SonderafaStichtag;
            }

            bewegung.RestbuchwertEndeWj = berechnungsBasis.BuchwertAktuell;
            if (berechnungsBasis.AfaBuchungsart != AfaWgBuchungsart.ABGANG_VERKAUFT
                && berechnungsBasis.AfaBuchungsart != AfaWgBuchungsart.ABGANG_VERSCHROTTEN)
            {
                // Disposals already carry their reduced value in BuchwertAktuell, so only other
                // lines deduct the current depreciation.
                bewegung.RestbuchwertEndeWj = bewegung.RestbuchwertEndeWj - bewegung.AfaLfd;
            }
            if (zulageBuchung != null)
            {
                bewegung.RestbuchwertEndeWj = bewegung.RestbuchwertEndeWj - zulageBuchung.SAfaLfd;
                // When the allowance drives the book value below zero, the asset counts as fully
                // written off: value, current depreciation and remaining life are all set to zero.
                if (bewegung.RestbuchwertEndeWj < 0)
                {
                    bewegung.RestbuchwertEndeWj = 0;
                    bewegung.AfaLfd = 0;
                    bewegung.MonateRestnutzung = 0;
                }
            }
            bewegung.RestbuchwertAktuell = bewegung.RestbuchwertEndeWj;
            bewegung.AHK = berechnungsBasis.AHK;
            bewegung.AHKAlternativ = berechnungsBasis.AHKAlternativ;
            // A special-depreciation base with no months depreciated carries its own current
            // amount forward. Otherwise the computed amount counts as booked.
            if (berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.SONDERAFA && abgeschriebeneMonate == 0)
                basisWg.AfaLaufend = berechnungsBasis.AfaLaufend;
            else
                basisWg.AfaGebucht = basisWg.AfaLaufend;

            // Cumulative depreciation is the base cumulative amount plus this line's current
            // amount.
            bewegung.AfaKumuliert = berechnungsBasis.AfaKum + basisWg.AfaLaufend;
            bewegung.AnzahlKorrkturen = berechnungsBasis.AnzahlKorrektur;
            bewegung.Buchungsherkunft = Buchungsarten.BUCHUNG;
            bewegung.ErfNr = 0;
            bewegung.Iab = berechnungsBasis.IAB;
            bewegung.IsPrognose = true;
            bewegung.UmbuchungWj = 0;
            bewegung.Wirtschaftsgut = wg;
            bewegung.ZugangWj = 0;
            bewegung.ZuschreibungWj = 0;
            return bewegung;
        }

        /// <summary>
        /// Whole calendar months between two dates, ignoring days. For example, 31 Jan to 1 Feb
        /// gives 1.
        /// </summary>
        private static int GetDateDiffMonat(DateTime von, DateTime bis)
        {
            return (bis.Year - von.Year) * 12 + bis.Month - von.Month;
        }
    }


}
