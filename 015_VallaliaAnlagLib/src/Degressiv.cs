/*
 * Computes declining-balance and building-cycle depreciation amounts for a single booking of an
 * asset. The code has three variants: GetAbschreibung works on the Hb bookings with
 * AfaBerechnungHGB parameters, GetAbschreibungSB on the Sb bookings with AfaBerechnungEStG, and
 * GetAbschreibungEinkommensteuer gives a simpler yearly amount for a Wirtschaftsgut. Each of the
 * two main methods first settles the remaining useful months, the fiscal-year length and a
 * depreciation basis. It then counts the months to depreciate from the kind and date of the base
 * booking and derives a period amount and a planned yearly amount. The period amount is capped by
 * the plan minus what the year already holds and by the current book value. Every nonzero amount
 * passes through Glaetten, which rounds up and carries cent remainders of the basis, and then
 * loses the Erinnerungswert in the final month.
 */
using Vallalia.Rechnungswesen;
using System;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Keeps no fields: all state lives in the asset, booking and parameter objects handed to its
    /// static methods. Some paths also write to those objects, namely
    /// neueBuchung.RestbuchwertBeginnWj and afaBuchung.MonateRestnutzung.
    /// </summary>
    internal class Degressiv
    {
        /// <summary>
        /// Overload for callers that need only the period amount: it supplies throwaway locals for
        /// basis and planJahresabschreibungDeg and forwards everything to the full overload.
        /// </summary>
        internal static decimal GetAbschreibung(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate)
        {
            decimal planJahresabschreibungDeg = 0;
            decimal basis = 0;
            return GetAbschreibung(basisBuchung, neueBuchung, wg, hgb, von, bis, anschaffungZr, ref artAfa, ref abgeschriebeneMonate, ref basis, ref planJahresabschreibungDeg);
        }

        /// <summary>
        /// Returns the Hb period amount for neueBuchung, measured from basisBuchung, within the
        /// fiscal window von..bis. The steps run in a fixed order: remaining months and fiscal-year
        /// length, then basis, then month count, then amount and yearly plan, then caps, rounding
        /// and Erinnerungswert. It also writes basis and planJahresabschreibungDeg. artAfa and
        /// abgeschriebeneMonate are written only on paths that get past the early zero-month
        /// returns.
        /// </summary>
        internal static decimal GetAbschreibung(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate, ref decimal basis, ref decimal planJahresabschreibungDeg)
        {

            decimal abgeschr = 0;
            basis = 0m;
            decimal abschreibungsbetragDegressiv = 0;
            decimal abschreibungsbetragDeg = 0;
            int abzuschreibendeMonate = 0;
            // Day count from wg.GetTage, filled by the branches that call it; used as numerator
            // against ShouldDaysAfaWirtschaftjahr when a day-exact month applies.
            decimal test = 0;

            planJahresabschreibungDeg = 0;
            AfaBuchung buchungBisher = null;

            // Asset-level settings take precedence over the parameter set. A zero AfaMonateHGB
            // falls back to hgb.Abschreibungsdauer, which is in months and is later turned into
            // years by dividing by 12.
            int abschreibungsdauer = wg.AfaMonateHGB == 0 ? hgb.Abschreibungsdauer : wg.AfaMonateHGB;

            AfaZeitraum wjZr = null;
            // Unbekannt on the asset means no override, so the parameter set's LetztesJahr setting
            // decides what is held back in the final month.
            AfaErinnerungswert manErinnerung = wg.ErinnerungswertHGB == AfaErinnerungswert.Unbekannt ? hgb.LetztesJahr : wg.ErinnerungswertHGB;
            AfaErstesJahr ersteJahr = wg.ErstesJahrHGB == AfaErstesJahr.Unbekannt ? hgb.ErstesJahr : wg.ErstesJahrHGB;

            // The base booking's remaining months are the default; a non-null result of
            // SetValidWirtschaftsgutChangesHb at bis replaces them with its Item2.
            int monateRestnutzung = basisBuchung.MonateRestnutzung;
            int monateWJ = 12;

            Tuple<AfaWirtschaftsgutChanges, int> changes = AfaWirtschaftsgutChanges.SetValidWirtschaftsgutChangesHb(wg, bis, basisBuchung, neueBuchung);
            if (changes != null)
            {
                monateRestnutzung = changes.Item2;
            }

            // With no remaining useful life there is nothing to depreciate. This return leaves the
            // caller's artAfa and abgeschriebeneMonate as they were.
            if (monateRestnutzung == 0)
            {
                return 0;
            }

            // Fiscal-year length defaults to 12. Otherwise it comes from the period containing
            // bis, looked up first in the regular and then in the temporary period collection. It
            // later caps month counts, so a 7-month fiscal year limits a booking to 7 months.
            if (wg.StammMandant != null)
            {
                wjZr = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(bis);
                if (wjZr == null)
                {
                    wjZr = wg.StammMandant.TempZeitraumCollection.GetZeitraumByDate(bis);
                }

                if (wjZr != null)
                {
                    monateWJ = wjZr.MonateImWirtschaftsjahr;
                }
            }

            // Basis selection. Buildings use acquisition cost, or the alternative cost when the
            // asset has one. Other assets with a positive opening residual value use that value,
            // adjusted by this year's bookings. The later branches cover specific booking kinds,
            // the acquisition period and a fallback to the residual value at end.
            if (wg.AktuelleAfaArtHb.GebaeudeAfa)
            {
                basis = wg.HasAlternativeAhkHb ? basisBuchung.AHKAlternativ : basisBuchung.AHK;
            }
            else if (neueBuchung.RestbuchwertBeginnWj > 0)
            {

                basis = neueBuchung.RestbuchwertBeginnWj;

                // Adjusts the opening residual value by every booking dated within von..bis
                // inclusive. Additions, Nachaktivierung and write-ups after a Teilwertabschreibung
                // raise it; disposals at residual book value and Sonderabschreibung lower it.
                foreach (AfaBuchung afaBuchung in wg.BuchungHbCollection)
                {
                    if (von <= afaBuchung.Buchungsdatum && bis >= afaBuchung.Buchungsdatum)
                    {

                        // For an unterjaehriger Altbestand, depreciation already carried by an
                        // UnterjaehrigerAbgang booking is added back into the basis.
                        if (wg.IsUnterjaehrigerAltbestandHb && afaBuchung.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAbgang)
                        {
                            basis += afaBuchung.AfaLaufend;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
                        {
                            basis += afaBuchung.Zugang;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung)
                        {
                            basis += afaBuchung.Zugang;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.WertaufholungNachTeilwertabschreibung)
                        {
                            basis += afaBuchung.ZuschreibungenWj;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                        {
                            basis -= afaBuchung.AbgangRestbuchwert;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung)
                        {
                            basis -= afaBuchung.SAfaLfd;
                        }
                    }

                }


                // Applies when a Teilwertabschreibung lies between von and the new booking date
                // and the new booking is not one itself. The basis is then scaled by that
                // booking's Abgang over its original cost: Abgang 3,000 of 10,000 gives 30 %, so a
                // basis of 8,000 becomes 2,400. buchungBisher stays set and later switches the
                // yearly plan to a blended calculation.
                if (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Teilwertabschreibung && wg.CheckHasBuchung(von, neueBuchung.Buchungsdatum, AfaWgBuchungsart.Teilwertabschreibung))
                {
                    decimal prozentAbgang = 0;
                    buchungBisher = wg.FindBuchungHb(von, neueBuchung.Buchungsdatum, AfaWgBuchungsart.Teilwertabschreibung);
                    if (buchungBisher != null)
                    {
                        // Decimal division: an AHKUrspruenglich of 0 throws DivideByZeroException
                        // here.
                        prozentAbgang = buchungBisher.Abgang / buchungBisher.AHKUrspruenglich * 100;

                        basis *= (prozentAbgang / 100);
                    }

                }
            }
            // wenn Abzug von AfA im Vorjahr, dann wird die AfA basierend auf Basisbuchung (neu gebuchte AHK) ber.
            else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug2 || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAfa || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ErstbuchungAltwg)
            {
                basis = neueBuchung.AHK;
            }
            else if (wg.AktuelleAfaArtHb.GebaeudeAfa)
            {
                basis = neueBuchung.AHK;
            }
            else if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                // In the acquisition period the original cost is the basis and is written back as
                // the booking's opening residual value. A repeated call with the same booking
                // object then takes the residual-value branch above instead.
                basis = neueBuchung.AHKUrspruenglich;
                neueBuchung.RestbuchwertBeginnWj = basis;
            }
            else
            {
                // All remaining cases use the residual value at end stored on the new booking.
                basis = neueBuchung.RestbuchwertEndeW;
            }

            // Month counting splits first on whether the new booking lies in the acquisition
            // period.
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                // Inside the acquisition period, the detailed rules apply in four cases: a start
                // month differing from the period's first month under Zeitanteilig, a transfer
                // within von..bis, a day-exact period, or an unterjaehriger Altbestand.
                // GetAbzuschreibendeMonate counts calendar-month steps only, so the +1 variants
                // include the start month itself.
                if ((wg.BeginnAbschreibung.Month != anschaffungZr.Beginn.Month && hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                     || wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis) || anschaffungZr.AfaTaggenau || wg.IsUnterjaehrigerAltbestandHb)
                {
                    // After a regular depreciation base, the count covers the months after it up
                    // to the new booking. For example, base in March and new booking in June gives
                    // 3.
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        test = wg.GetTage(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        // A base booking more than a fiscal year back would give more months than
                        // the year has; the cap keeps the count at monateWJ.
                        if (abzuschreibendeMonate > monateWJ)
                        {
                            abzuschreibendeMonate = monateWJ;
                        }
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                    {
                        // After a Teilwertabschreibung base, the month of the new booking counts
                        // only when its TeilwertAktMonat flag is set.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAfa)
                    {
                        // A KorrekturAfa base includes its own month, so March to June gives 4.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum)+1;
                    }
                    else
                    {
                        // Other base kinds look back to the latest depreciation-type booking
                        // before the new one, falling back to the stored acquisition booking when
                        // its Id is positive. With neither found the count stays 0, and the method
                        // returns 0 further down.
                        AfaBuchung vorgangBuch = GetLetzteAbschreibungsbuchung(neueBuchung, wg.BuchungHbCollection);
                        if (vorgangBuch == null && wg.AnschaffungsbuchungHb != null && wg.AnschaffungsbuchungHb.Id > 0)
                        {
                            vorgangBuch = wg.AnschaffungsbuchungHb;
                        }

                        if (vorgangBuch != null)
                        {
                            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung
                                || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.VerminderungTeilwertabschreibung
                                || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAbschreibung)
                            {
                                // Partial-value and correction bookings count from the asset's
                                // acquisition date, adding the current month when TeilwertAktMonat
                                // is set.
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.Anschaffungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                            }
                            else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                                || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
                                || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                            {
                                // Regular depreciation counts inclusively from the configured
                                // depreciation start when UseBeginnAbschreibungHb is set.
                                // Otherwise it counts from the found booking, capped at the
                                // fiscal-year length.
                                if (wg.UseBeginnAbschreibungHb)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                                }
                                else
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(vorgangBuch.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                                    test = wg.GetTage(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                                    if (abzuschreibendeMonate > monateWJ)
                                    {
                                        abzuschreibendeMonate = monateWJ;
                                    }
                                }
                            }
                            else
                            {
                                // Any other new booking kind counts inclusively from the found
                                // booking to the end of the acquisition period; September to
                                // December gives 4.
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(vorgangBuch.Buchungsdatum, anschaffungZr.Ende) + 1;
                            }
                        }
                    }
                }
                else
                {
                    // Acquisition period without those special conditions. The day count starts
                    // the day after the base booking, so that day itself is excluded.
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        test = wg.GetTage(basisBuchung.Buchungsdatum.AddDays(1), neueBuchung.Buchungsdatum);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                    {
                        // Here the base booking's TeilwertAktMonat flag decides: an unset flag
                        // adds one month.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (basisBuchung.TeilwertAktMonat ? 0 : 1);
                    }
                    else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung
                                || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.VerminderungTeilwertabschreibung
                                || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAbschreibung)
                    {
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        // Counts inclusively from von. A fiscal year starting in January with a
                        // booking in April gives 3 + 1 = 4 months.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                        test = wg.GetTage(von, neueBuchung.Buchungsdatum);

                        if (abzuschreibendeMonate > monateWJ)
                        {
                            abzuschreibendeMonate = monateWJ;
                        }
                    }
                }
            }
            else
            {
                // Outside the acquisition period, a regular-depreciation base dated before von
                // restarts the count at von. A base inside the window counts exclusively from its
                // own month.
                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                {
                    if (basisBuchung.Buchungsdatum < von)
                    {
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung
                            || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.VerminderungTeilwertabschreibung
                            || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAbschreibung)
                        {
                            // For partial-value bookings, +1 - 1 leaves the exclusive count when
                            // TeilwertAktMonat is unset and includes the booking month when it is
                            // set.
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1 - (neueBuchung.TeilwertAktMonat ? 0 : 1);
                        }
                        else
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                            // Inclusive count from von, e.g. January to June gives 6, never more
                            // than the fiscal year's months.
                            test = wg.GetTage(von, neueBuchung.Buchungsdatum);
                            if (abzuschreibendeMonate > monateWJ)
                            {
                                abzuschreibendeMonate = monateWJ;
                            }
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        // The day count starts the day after the base booking, matching the
                        // exclusive month count.
                        test = wg.GetTage(basisBuchung.Buchungsdatum.AddDays(1), neueBuchung.Buchungsdatum);
                        if (abzuschreibendeMonate > monateWJ)
                        {
                            abzuschreibendeMonate = monateWJ;
                        }
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                {
                    // Months are counted from the month of the base booking.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 0 : 1);
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAfa)
                {
                    // A KorrekturAfa base counts inclusively, from the configured depreciation
                    // start or else from the base booking.
                    if (wg.UseBeginnAbschreibungHb)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                    }
                }
                else
                {
                    // The remaining base kinds need a prior depreciation booking. Without one, the
                    // method returns 0 and leaves artAfa and abgeschriebeneMonate untouched.
                    AfaBuchung vorgangBuch = GetLetzteAbschreibungsbuchung(neueBuchung, wg.BuchungHbCollection);
                    if (vorgangBuch == null)
                    {
                        return 0;
                    }

                    if (vorgangBuch.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                    {
                        // After a Teilwertabschreibung, the exclusive count loses one more month
                        // unless that booking's TeilwertAktMonat is set. For example, May to
                        // August with the flag unset gives 3 - 1 = 2.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(vorgangBuch.Buchungsdatum, neueBuchung.Buchungsdatum) - (vorgangBuch.TeilwertAktMonat ? 0 : 1);
                    }
                    else
                    {
                        // ZeitabHgsAbzug, ZeitabHgsAbzug2 or ErstbuchungAltwg bases with a
                        // configured start count inclusively from von. All others count
                        // exclusively from the found booking.
                        if ((basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug
                         || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug2
                         || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ErstbuchungAltwg)
                         && wg.UseBeginnAbschreibungHb)
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                        }
                        else
                        {
                            // June to September gives 3, capped at the fiscal-year length.
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(vorgangBuch.Buchungsdatum, neueBuchung.Buchungsdatum);
                            test = wg.GetTage(vorgangBuch.Buchungsdatum, neueBuchung.Buchungsdatum);

                            if (abzuschreibendeMonate > monateWJ)
                            {
                                abzuschreibendeMonate = monateWJ;
                            }
                        }
                    }
                }
            }

            // Without a fiscal period from the collections, the acquisition period supplies the
            // day-exact flag, target days and month table used below.
            if (wjZr == null)
            {
                wjZr = anschaffungZr;
            }


            // A zero or negative count yields no depreciation, for example a new booking in the
            // same month it is counted from. This exit resets abgeschriebeneMonate and sets artAfa
            // to Normal.
            if (abzuschreibendeMonate <= 0)
            {
                abgeschriebeneMonate = 0;
                artAfa = ArtenAfa.Normal;
                return 0;
            }


            AfaMonat monat = null;

            // Declining-balance path for non-building assets; buildings use the cycle table in the
            // else branch.
            if (!wg.AktuelleAfaArtHb.GebaeudeAfa)
            {
                // Yearly percentage = 100 / useful life in years * hgb.Satz. For example, 120
                // months gives 10 %, and a Satz of 2.5 makes it 25 %. A useful life of 0 months
                // throws DivideByZeroException.
                abschreibungsbetragDegressiv = (100 / ((decimal)abschreibungsdauer / 12)) * hgb.Satz;

                // Month entry of the new booking in the fiscal period, or null, which rules out
                // day-exact proration.
                monat = wjZr.AfaMonate.Find(neueBuchung.Buchungsdatum);
                // If the remaining life extends beyond this stretch, a rate-based amount is
                // computed. Otherwise the else branch takes the remaining book values.
                if (monateRestnutzung - abzuschreibendeMonate > 0)
                {
                    // The computed percentage is used when it is within hgb.DegAfaMaxProzent.
                    // Above that, the else branch uses the maximum: 25 % against a maximum of 20 %
                    // uses 20 %.
                    if (abschreibungsbetragDegressiv <= hgb.DegAfaMaxProzent)
                    {
                        // Day-exact proration requires a day-exact period and a booking month that
                        // is the period's first or last month or contains the acquisition booking
                        // date. All other cases prorate by whole months, e.g. 4 months of 2,500
                        // give 833.33.
                        if (wjZr.AfaTaggenau && monat != null &&
                            (monat.IsBeginnMonat ||
                                monat.IsEndeMonat ||
                                (monat.Start <= wg.AnschaffungsbuchungHb.Buchungsdatum && monat.Ende >= wg.AnschaffungsbuchungHb.Buchungsdatum)))
                        {
                            // Day-exact amount = yearly amount * days / target days of the fiscal
                            // year, e.g. 2,500 * 61 / 365 = 417.81.
                            abschreibungsbetragDeg = (basis / 100 * abschreibungsbetragDegressiv) * (test / wjZr.ShouldDaysAfaWirtschaftjahr);
                        }
                        else
                        {
                            abschreibungsbetragDeg = (basis / 100 * abschreibungsbetragDegressiv) * (abzuschreibendeMonate / decimal.Parse("12"));
                        }

                        // After a Teilwertabschreibung in the year, the plan blends two bases by
                        // months. For example, with 12 months, 4 before the booking, opening value
                        // 9,000 and 20 %: 9,000 * 20 % * 4/12 = 600, plus 2,400 * 20 % * 8/12 =
                        // 320, giving 920.
                        if (buchungBisher != null)
                        {
                            // restMonate spans von..bis inclusively, 12 for a calendar fiscal
                            // year. verkaufMonat is the drop in remaining months from the last
                            // booking at von to the Teilwertabschreibung.
                            int restMonate = GetAbzuschreibendeMonate(von, bis) + 1;
                            int verkaufMonat = wg.LetzteBuchungHb(von).MonateRestnutzung - buchungBisher.MonateRestnutzung;
                            decimal basierendAuf = buchungBisher.RestbuchwertBeginnWj / 100 * abschreibungsbetragDegressiv * (verkaufMonat / decimal.Parse(restMonate.ToString()));
                            planJahresabschreibungDeg = basierendAuf + (basis / 100 * abschreibungsbetragDegressiv * ((restMonate - verkaufMonat) / decimal.Parse(restMonate.ToString())));
                            AfaBuchung lastBuchung = wg.LetzteBuchungHb(neueBuchung.Buchungsdatum);

                            // If that Teilwertabschreibung is also the latest booking up to the
                            // new date, its running depreciation is taken off the plan.
                            if (lastBuchung != null && buchungBisher.Id == lastBuchung.Id)
                            {
                                planJahresabschreibungDeg -= buchungBisher.AfaLaufend;
                            }
                        }
                        else
                        {
                            // With no partial-value booking, the plan is one full year at the
                            // rate.
                            planJahresabschreibungDeg = (basis / 100 * abschreibungsbetragDegressiv);
                        }
                    }
                    else
                    {
                        if (wjZr.AfaTaggenau && monat != null &&
                            (monat.IsBeginnMonat ||
                                monat.IsEndeMonat ||
                                (monat.Start <= wg.AnschaffungsbuchungHb.Buchungsdatum && monat.Ende >= wg.AnschaffungsbuchungHb.Buchungsdatum)))
                        {
                            abschreibungsbetragDeg = (basis / 100 * abschreibungsbetragDegressiv) * (test / wjZr.ShouldDaysAfaWirtschaftjahr);
                        }
                        else
                        {
                            // Whole-month proration at the capped rate: basis 10,000 at 20 % for 4
                            // months gives 666.67.
                            abschreibungsbetragDeg = (basis / 100 * hgb.DegAfaMaxProzent) * (abzuschreibendeMonate / decimal.Parse("12"));
                        }

                        if (buchungBisher != null)
                        {
                            int restMonate = GetAbzuschreibendeMonate(von, bis) + 1;
                            int verkaufMonat = wg.LetzteBuchungHb(von).MonateRestnutzung - buchungBisher.MonateRestnutzung;
                            decimal basierendAuf = buchungBisher.RestbuchwertBeginnWj / 100 * hgb.DegAfaMaxProzent * (verkaufMonat / decimal.Parse(restMonate.ToString()));
                            planJahresabschreibungDeg = basierendAuf + (basis / 100 * hgb.DegAfaMaxProzent * ((restMonate - verkaufMonat) / decimal.Parse(restMonate.ToString())));
                            AfaBuchung lastBuchung = wg.LetzteBuchungHb(neueBuchung.Buchungsdatum);

                            if (lastBuchung != null && buchungBisher.Id == lastBuchung.Id)
                            {
                                planJahresabschreibungDeg -= buchungBisher.AfaLaufend;
                            }
                        }
                        else
                        {
                            planJahresabschreibungDeg = (basis / 100 * hgb.DegAfaMaxProzent);
                        }
                    }

                    // In the acquisition period, the first-year plan is cut to the months from the
                    // acquisition booking's calendar month to December. September gives 12 - 9 + 1
                    // = 4, so the plan times 4/12. The cut is skipped after a Teilwertabschreibung
                    // and for an unterjaehriger Altbestand.
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) && buchungBisher == null)
                    {
                        if ((wg.AnschaffungsbuchungHb.Buchungsdatum.Month != anschaffungZr.Beginn.Month && hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig) && !wg.IsUnterjaehrigerAltbestandHb)
                        {
                            int restmonate = 12 - wg.AnschaffungsbuchungHb.Buchungsdatum.Month + 1;
                            planJahresabschreibungDeg *= (restmonate / decimal.Parse("12"));
                        }
                    }
                }
                else
                {
                    // The life ends within this stretch, so the amount is the current book value
                    // and the plan is the opening residual value. The caps below keep the result
                    // within the book value.
                    abschreibungsbetragDeg = basisBuchung.BuchwertAktuell;
                    planJahresabschreibungDeg = basisBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                // Building path: the months already used select the cycle. In a day-exact period
                // whose booking month is the end month, one month is taken off first, never going
                // below 0.
                int ermittleAfa = abschreibungsdauer - monateRestnutzung;
                monat = wjZr.AfaMonate.Find(neueBuchung.Buchungsdatum);
                if (wjZr.AfaTaggenau && monat != null && monat.IsEndeMonat && ermittleAfa > 0)
                {
                    ermittleAfa -= 1;
                }



                AfaBerechnungZyklus zyklus = null;

                // If no cycle matches, both amounts stay 0.
                zyklus = GetZyklus(hgb.Zyklen, ermittleAfa);

                if (zyklus != null)
                {
                    // Cycle percentage of the basis: 3 % of 500,000 gives 15,000 for the year,
                    // which is both the amount and the plan.
                    abschreibungsbetragDeg = basis / 100 * zyklus.ZyklusProzent;
                    planJahresabschreibungDeg = (basis / 100 * zyklus.ZyklusProzent);
                }

                // The yearly cycle amount is prorated by days in the same day-exact cases as
                // above, and by months/12 otherwise.
                if (wjZr.AfaTaggenau && monat != null && (monat.IsBeginnMonat ||
                                monat.IsEndeMonat ||
                                (monat.Start <= wg.AnschaffungsbuchungHb.Buchungsdatum && monat.Ende >= wg.AnschaffungsbuchungHb.Buchungsdatum)))
                {
                    abschreibungsbetragDeg = abschreibungsbetragDeg / wjZr.ShouldDaysAfaWirtschaftjahr * test;
                }
                else
                {
                    abschreibungsbetragDeg *= (abzuschreibendeMonate / decimal.Parse("12"));
                }
            }


            // The reported month count never exceeds the remaining life.
            if (abzuschreibendeMonate > monateRestnutzung)
            {
                abzuschreibendeMonate = monateRestnutzung;
            }

            abgeschriebeneMonate = abzuschreibendeMonate;

            // Depreciation already booked this fiscal year from von to the day before the new
            // booking; it is subtracted from the yearly plan.
            decimal abschreibungsbetragBisher = wg.AbschreibungsBetragHb(von, neueBuchung.Buchungsdatum.AddDays(-1));

            if (wg.IsUnterjaehrigerAltbestandHb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                // For an unterjaehriger Altbestand in the acquisition period, the acquisition
                // booking's running depreciation also counts as already booked.
                abschreibungsbetragBisher += wg.AnschaffungsbuchungHb.AfaLaufend;
            }

            // Remaining plan, capped at the current book value; the period amount then takes the
            // smaller of the two. Plan 2,500, already booked 2,000 and period amount 833 give 500.
            decimal abschreibungsbetrag = planJahresabschreibungDeg - abschreibungsbetragBisher;

            if (basisBuchung.BuchwertAktuell <= abschreibungsbetrag)
            {
                abschreibungsbetrag = basisBuchung.BuchwertAktuell;
            }

            abgeschr = abschreibungsbetragDeg;

            if (abschreibungsbetrag < abgeschr)
            {
                abgeschr = abschreibungsbetrag;
            }

            artAfa = ArtenAfa.Normal;

            // Rounds up to a whole unit and carries the open cent remainder of the basis; see
            // Glaetten.
            abgeschr = Glaetten(basis, abgeschr, basisBuchung.AfaKum);

            // In the final month of the useful life, 1 or the asset's manual Hb residual value is
            // held back. A final amount of 120 becomes 119 under man1Eur.
            if (monateRestnutzung - abzuschreibendeMonate == 0)
            {
                if (manErinnerung == AfaErinnerungswert.man1Eur)
                {
                    abgeschr -= decimal.One;
                }
                else if (manErinnerung == AfaErinnerungswert.Manuell)
                {
                    abgeschr -= wg.ManuellerRestbuchwertHB;
                }
            }


            // Day-exact month correction for a saved base booking (Id > 0) of a regular
            // depreciation kind when the booking falls in the period's end month. The reported
            // month count drops by one if the previous period has no depreciation or the booking
            // lies in the acquisition period; the amount is unchanged.
            if (wjZr.AfaTaggenau && basisBuchung.Id > 0)
            {
                if (abzuschreibendeMonate >= 1 && monat != null && monat.IsEndeMonat)
                {
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                        || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
                        || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                    {
                        // Previous period from the asset's StammMandant collection; if it is null,
                        // only the acquisition-period test can lower the count.
                        AfaZeitraum prevZr = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(wjZr);
                        if ((prevZr != null && wg.AbschreibungHb(prevZr) == null) || AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, neueBuchung.Buchungsdatum))
                        {
                            abgeschriebeneMonate -= 1;
                        }
                    }
                }
            }

            return abgeschr;
        }

        /// <summary>
        /// Sb counterpart of the short overload: throwaway locals for basis and plan, forwarding to
        /// the full Sb method.
        /// </summary>
        internal static decimal GetAbschreibungSB(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate)
        {
            decimal planJahresabschreibungDeg = 0;
            decimal basis = 0;
            return GetAbschreibungSB(basisBuchung, neueBuchung, wg, est, von, bis, anschaffungZr, ref artAfa, ref abgeschriebeneMonate, ref basis, ref planJahresabschreibungDeg);
        }

        /// <summary>
        /// Same pipeline as the Hb GetAbschreibung, but on Sb bookings with AfaBerechnungEStG
        /// parameters. For income-tax assets, the acquisition test compares ZeitraumEst with the
        /// Veranlagungsjahr, and earlier bookings of the year are not subtracted. An asset with
        /// AfaArtSonder caps the amount at the book value.
        /// </summary>
        internal static decimal GetAbschreibungSB(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate, ref decimal basis, ref decimal planJahresabschreibungDeg)
        {
            decimal abgeschr = 0;
            basis = 0;
            decimal abschreibungsbetragDegressiv = 0;
            decimal abschreibungsbetragDeg = 0;
            int abzuschreibendeMonate = 0;
            decimal test = 0;

            planJahresabschreibungDeg = 0;
            AfaBuchungEStG buchungBisher = null;

            // Asset overrides take precedence over est, as in the Hb method; a zero AfaMonate
            // falls back to est.Abschreibungsdauer in months.
            int abschreibungsdauer = wg.AfaMonate == 0 ? est.Abschreibungsdauer : wg.AfaMonate;

            AfaZeitraum wjZr = null;
            AfaErinnerungswert manErinnerung = wg.Erinnerungswert == AfaErinnerungswert.Unbekannt ? est.LetztesJahr : wg.Erinnerungswert;
            AfaErstesJahr ersteJahr = wg.ErstesJahr == AfaErstesJahr.Unbekannt ? est.ErstesJahr : wg.ErstesJahr;



            // The base booking's remaining months are the default; SetValidWirtschaftsgutChangesSb
            // at bis may replace them with Item2.
            int monateRestnutzung = basisBuchung.MonateRestnutzung;

            int monateWJ = 12;


            Tuple<AfaWirtschaftsgutChanges, int> changes = AfaWirtschaftsgutChanges.SetValidWirtschaftsgutChangesSb(wg, bis, basisBuchung, neueBuchung);
            if (changes != null)
            {
                monateRestnutzung = changes.Item2;
            }

            // With zero remaining months the method returns 0 and leaves the ref outputs artAfa
            // and abgeschriebeneMonate unchanged.
            if (monateRestnutzung == 0)
            {
                return 0;
            }

            // Fiscal-year length comes from the regular, then the temporary period collection,
            // with a default of 12.
            if (wg.StammMandant != null)
            {
                wjZr = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(bis);
                if (wjZr == null)
                {
                    wjZr = wg.StammMandant.TempZeitraumCollection.GetZeitraumByDate(bis);
                }

                if (wjZr != null)
                {
                    monateWJ = wjZr.MonateImWirtschaftsjahr;
                }
            }


            // Basis selection mirrors the Hb method, but the acquisition-period branch below does
            // not write its value back to the booking.
            if (wg.AktuelleAfaArtSb.GebaeudeAfa)
            {
                basis = wg.HasAlternativeAhkSb ? basisBuchung.AHKAlternativ : basisBuchung.AHK;
            }
            else if (neueBuchung.RestbuchwertBeginnWj > 0)
            {
                basis = neueBuchung.RestbuchwertBeginnWj;

                // Sonderabschreibung already booked on the base booking is added back while the
                // new booking lies in the acquisition period on or before its SonderafaStichtag.
                // The declining rate then runs on the value before it.
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) && neueBuchung.Buchungsdatum <= neueBuchung.SonderafaStichtag)
                {
                    basis += basisBuchung.SonderafaGebucht;
                }

                // Same in-year adjustments as the Hb loop, applied over the Sb collection.
                foreach (AfaBuchungEStG afaBuchung in wg.BuchungSbCollection)
                {
                    if (von <= afaBuchung.Buchungsdatum && bis >= afaBuchung.Buchungsdatum)
                    {
                        if (wg.IsUnterjaehrigerAltbestandSb && afaBuchung.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAbgang)
                        {
                            basis += afaBuchung.AfaLaufend;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
                        {
                            basis += afaBuchung.Zugang;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung)
                        {
                            basis += afaBuchung.Zugang;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.WertaufholungNachTeilwertabschreibung)
                        {
                            basis += afaBuchung.ZuschreibungenWj;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                        {
                            basis -= afaBuchung.AbgangRestbuchwert;
                        }

                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung)
                        {
                            basis -= afaBuchung.SAfaLfd;
                        }
                    }

                }

                // Scales the basis by the partial-value share as in the Hb method: 30 % of 8,000
                // gives 2,400.
                if (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Teilwertabschreibung && wg.CheckHasBuchung(von, neueBuchung.Buchungsdatum, AfaWgBuchungsart.Teilwertabschreibung))
                {
                    decimal prozentAbgang = 0;
                    buchungBisher = wg.FindBuchungSb(von, neueBuchung.Buchungsdatum, AfaWgBuchungsart.Teilwertabschreibung);
                    if (buchungBisher != null)
                    {
                        prozentAbgang = buchungBisher.Abgang / buchungBisher.AHKUrspruenglich * 100;
                    }

                    basis *= (prozentAbgang / 100);
                }
            }
            // wenn Abzug von AfA im Vorjahr, dann wird die AfA basierend auf Basisbuchung (neu gebuchte AHK) ber.
            else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug2 || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAfa || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ErstbuchungAltwg)
            {
                basis = neueBuchung.AHK;
            }
            else if (wg.AktuelleAfaArtSb.GebaeudeAfa)
            {
                basis = neueBuchung.AHK;
            }
            else if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                basis = neueBuchung.AHKUrspruenglich;
            }
            else
            {
                basis = neueBuchung.RestbuchwertEndeW;
            }


            // Acquisition-year test: income-tax assets compare assessment years (ZeitraumEst
            // against Veranlagungsjahr); others check whether the booking date lies in the
            // acquisition period.
            if ((!wg.IsEinkommensteuer && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum)) ||
                (wg.IsEinkommensteuer && neueBuchung.ZeitraumEst == anschaffungZr.Veranlagungsjahr)
                )
            {
                // The month counts follow the Hb rules case by case; see the examples there.
                if ((wg.BeginnAbschreibung.Month != anschaffungZr.Beginn.Month && est.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                 || wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis) || anschaffungZr.AfaTaggenau || wg.IsUnterjaehrigerAltbestandSb)
                {
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        test = wg.GetTage(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);

                        if (abzuschreibendeMonate > monateWJ)
                        {
                            abzuschreibendeMonate = monateWJ;
                        }
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAfa)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum)+1;
                    }
                    else
                    {
                        AfaBuchungEStG vorgangBuch = GetLetzteAbschreibungsbuchungSB(neueBuchung, wg.BuchungSbCollection);
                        if (vorgangBuch == null && wg.AnschaffungsbuchungSb != null && wg.AnschaffungsbuchungSb.Id > 0)
                        {
                            vorgangBuch = wg.AnschaffungsbuchungSb;
                        }


                        if (vorgangBuch != null)
                        {
                            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung
                                || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.VerminderungTeilwertabschreibung
                                || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAbschreibung)
                            {
                                {

                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.Anschaffungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                            }
                            else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                                 || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
                                 || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                            {

                                if (wg.UseBeginnAbschreibungSb)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                                }
                                else
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(vorgangBuch.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                                    test = wg.GetTage(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                                    if (abzuschreibendeMonate > monateWJ)
                                    {
                                        abzuschreibendeMonate = monateWJ;
                                    }
                                }
                            }
                            else
                            {

                                // Other kinds count inclusively from the found booking to the end
                                // of the acquisition period, capped at the fiscal-year length.
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(vorgangBuch.Buchungsdatum, anschaffungZr.Ende) + 1;
                                test = wg.GetTage(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                                if (abzuschreibendeMonate > monateWJ)
                                {
                                    abzuschreibendeMonate = monateWJ;
                                }
                            }
                        }

                    }


                }
                else
                {
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        test = wg.GetTage(basisBuchung.Buchungsdatum.AddDays(1), neueBuchung.Buchungsdatum);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (basisBuchung.TeilwertAktMonat ? 0 : 1);
                    }
                    else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung
                            || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.VerminderungTeilwertabschreibung
                            || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAbschreibung)
                    {
                        {
                            // Unlike the Hb method, partial-value bookings count from the base
                            // booking rather than from von.
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                        test = wg.GetTage(von, neueBuchung.Buchungsdatum);
                        if (abzuschreibendeMonate > monateWJ)
                        {
                            abzuschreibendeMonate = monateWJ;
                        }
                    }

                }
            }
            else
            {
                // Outside the acquisition year, the month rules match the Hb method.
                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                {
                    if (basisBuchung.Buchungsdatum < von)
                    {
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung
                            || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.VerminderungTeilwertabschreibung
                            || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAbschreibung)
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1 - (neueBuchung.TeilwertAktMonat ? 0 : 1);
                        }
                        else
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                            test = wg.GetTage(von, neueBuchung.Buchungsdatum);
                            if (abzuschreibendeMonate > monateWJ)
                            {
                                abzuschreibendeMonate = monateWJ;
                            }
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        test = wg.GetTage(basisBuchung.Buchungsdatum.AddDays(1), neueBuchung.Buchungsdatum);
                        if (abzuschreibendeMonate > monateWJ)
                        {
                            abzuschreibendeMonate = monateWJ;
                        }
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                {
                    // The base booking's TeilwertAktMonat flag decides here: an unset flag adds
                    // one month.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (basisBuchung.TeilwertAktMonat ? 0 : 1);
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAfa)
                {
                    if (wg.UseBeginnAbschreibungSb)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                    }
                }
                else
                {
                    // With no prior depreciation booking the method returns 0 and leaves the ref
                    // outputs untouched.
                    AfaBuchungEStG vorgangBuch = GetLetzteAbschreibungsbuchungSB(neueBuchung, wg.BuchungSbCollection);
                    if (vorgangBuch == null)
                    {
                        return 0;
                    }

                    if (vorgangBuch.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(vorgangBuch.Buchungsdatum, neueBuchung.Buchungsdatum) - (vorgangBuch.TeilwertAktMonat ? 0 : 1);
                    }
                    else
                    {
                        if ((basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ErstbuchungAltwg
                         || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAfa
                         || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug
                         || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug2)
                         && wg.UseBeginnAbschreibungSb)
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                        }
                        else
                        {
                            // Exclusive count from the previous booking, capped at the fiscal-year
                            // length: June to September gives 3.
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(vorgangBuch.Buchungsdatum, neueBuchung.Buchungsdatum);
                            test = wg.GetTage(vorgangBuch.Buchungsdatum, neueBuchung.Buchungsdatum);

                            if (abzuschreibendeMonate > monateWJ)
                            {
                                abzuschreibendeMonate = monateWJ;
                            }
                        }
                    }
                }
            }

            if (wjZr == null)
            {
                wjZr = anschaffungZr;
            }

            if (abzuschreibendeMonate <= 0)
            {
                abgeschriebeneMonate = 0;
                artAfa = ArtenAfa.Normal;
                return 0;
            }

            AfaMonat monat = null;
            // The plan is reset again; each branch below overwrites it, except the building path
            // when no cycle matches.
            planJahresabschreibungDeg = 0;

            if (!wg.AktuelleAfaArtSb.GebaeudeAfa)
            {
                // Same rate formula as the Hb method using est.Satz, capped at
                // est.DegAfaMaxProzent below.
                abschreibungsbetragDegressiv = (100 / ((decimal)abschreibungsdauer / 12)) * est.Satz;

                monat = wjZr.AfaMonate.Find(neueBuchung.Buchungsdatum);
                if (monateRestnutzung - abzuschreibendeMonate > 0)
                {
                    if (abschreibungsbetragDegressiv <= est.DegAfaMaxProzent)
                    {
                        if (wjZr.AfaTaggenau && monat != null &&
                            (monat.IsBeginnMonat ||
                                monat.IsEndeMonat ||
                                (monat.Start <= wg.AnschaffungsbuchungSb.Buchungsdatum && monat.Ende >= wg.AnschaffungsbuchungSb.Buchungsdatum)))
                        {
                            abschreibungsbetragDeg = (basis / 100 * abschreibungsbetragDegressiv) * (test / wjZr.ShouldDaysAfaWirtschaftjahr);
                        }
                        else
                        {
                            abschreibungsbetragDeg = (basis / 100 * abschreibungsbetragDegressiv) * (abzuschreibendeMonate / decimal.Parse("12"));
                        }


                        // Blended plan around a partial-value booking, computed as in the Hb
                        // method; the worked case there gives 600 + 320 = 920.
                        if (buchungBisher != null)
                        {
                            int restMonate = GetAbzuschreibendeMonate(von, bis) + 1;
                            int verkaufMonat = wg.LetzteBuchungHb(von).MonateRestnutzung - buchungBisher.MonateRestnutzung;
                            decimal basierendAuf = buchungBisher.RestbuchwertBeginnWj / 100 * abschreibungsbetragDegressiv * (verkaufMonat / decimal.Parse(restMonate.ToString()));
                            planJahresabschreibungDeg = basierendAuf + (basis / 100 * abschreibungsbetragDegressiv * ((restMonate - verkaufMonat) / decimal.Parse(restMonate.ToString())));
                            AfaBuchung lastBuchung = wg.LetzteBuchungHb(neueBuchung.Buchungsdatum);

                            if (lastBuchung != null && buchungBisher.Id == lastBuchung.Id)
                            {
                                planJahresabschreibungDeg -= buchungBisher.AfaLaufend;
                            }
                        }
                        else
                        {
                            planJahresabschreibungDeg = (basis / 100 * abschreibungsbetragDegressiv);
                        }

                    }
                    else
                    {
                        if (wjZr.AfaTaggenau && monat != null &&
                            (monat.IsBeginnMonat ||
                                monat.IsEndeMonat ||
                                (monat.Start <= wg.AnschaffungsbuchungSb.Buchungsdatum && monat.Ende >= wg.AnschaffungsbuchungSb.Buchungsdatum)))
                        {
                            abschreibungsbetragDeg = (basis / 100 * abschreibungsbetragDegressiv) * (test / wjZr.ShouldDaysAfaWirtschaftjahr);
                        }
                        else
                        {
                            abschreibungsbetragDeg = (basis / 100 * est.DegAfaMaxProzent) * (abzuschreibendeMonate / decimal.Parse("12"));
                        }

                        if (buchungBisher != null)
                        {
                            int restMonate = GetAbzuschreibendeMonate(von, bis) + 1;
                            int verkaufMonat = wg.LetzteBuchungHb(von).MonateRestnutzung - buchungBisher.MonateRestnutzung;
                            decimal basierendAuf = buchungBisher.RestbuchwertBeginnWj / 100 * est.DegAfaMaxProzent * (verkaufMonat / decimal.Parse(restMonate.ToString()));
                            planJahresabschreibungDeg = basierendAuf + (basis / 100 * est.DegAfaMaxProzent * ((restMonate - verkaufMonat) / decimal.Parse(restMonate.ToString())));
                            AfaBuchung lastBuchung = wg.LetzteBuchungHb(neueBuchung.Buchungsdatum);

                            if (lastBuchung != null && buchungBisher.Id == lastBuchung.Id)
                            {
                                planJahresabschreibungDeg -= buchungBisher.AfaLaufend;
                            }
                        }
                        else
                        {
                            planJahresabschreibungDeg = (basis / 100 * est.DegAfaMaxProzent);
                        }


                    }

                    // First-year cut to the months from the acquisition month to December;
                    // September gives 4/12.
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) && buchungBisher == null)
                    {
                        if ((wg.AnschaffungsbuchungSb.Buchungsdatum.Month != anschaffungZr.Beginn.Month && est.ErstesJahr == AfaErstesJahr.Zeitanteilig) && !wg.IsUnterjaehrigerAltbestandSb)
                        {
                            int restmonate = 12 - wg.AnschaffungsbuchungSb.Buchungsdatum.Month + 1;
                            planJahresabschreibungDeg *= (restmonate / decimal.Parse("12"));
                        }
                    }

                }
                else
                {
                    // The life ends here: the amount becomes the current book value and the plan
                    // the opening residual value.
                    abschreibungsbetragDeg = basisBuchung.BuchwertAktuell;
                    planJahresabschreibungDeg = basisBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                // Building cycle lookup and proration, as in the Hb method.
                int ermittleAfa = abschreibungsdauer - monateRestnutzung;
                monat = wjZr.AfaMonate.Find(neueBuchung.Buchungsdatum);
                if (wjZr.AfaTaggenau && monat != null && monat.IsEndeMonat && ermittleAfa > 0)
                {
                    ermittleAfa -= 1;
                }

                AfaBerechnungZyklus zyklus = null;

                zyklus = GetZyklus(est.Zyklen, ermittleAfa);

                if (zyklus != null)
                {
                    abschreibungsbetragDeg = (basis / 100 * zyklus.ZyklusProzent);
                    planJahresabschreibungDeg = (basis / 100 * zyklus.ZyklusProzent);
                }

                if (wjZr.AfaTaggenau && monat != null && (monat.IsBeginnMonat ||
                                monat.IsEndeMonat ||
                                (monat.Start <= wg.AnschaffungsbuchungSb.Buchungsdatum && monat.Ende >= wg.AnschaffungsbuchungSb.Buchungsdatum)))
                {
                    abschreibungsbetragDeg = abschreibungsbetragDeg / wjZr.ShouldDaysAfaWirtschaftjahr * test;
                }
                else
                {
                    abschreibungsbetragDeg *= (abzuschreibendeMonate / decimal.Parse("12"));
                }
            }

            // With a Sonderabschreibung type on the asset, an amount above the current book value
            // is cut to it. The month count becomes the full remaining life, which also triggers
            // the Erinnerungswert step below.
            if (wg.AfaArtSonder != null && basisBuchung.BuchwertAktuell < abschreibungsbetragDeg)
            {
                abschreibungsbetragDeg = basisBuchung.BuchwertAktuell;
                abzuschreibendeMonate = monateRestnutzung;
            }

            if (abzuschreibendeMonate > monateRestnutzung)
            {
                abzuschreibendeMonate = monateRestnutzung;
            }

            abgeschriebeneMonate = abzuschreibendeMonate;

            decimal abschreibungsbetragBisher = 0;

            // Income-tax assets take nothing off the plan for earlier bookings of the year. Other
            // assets subtract Sb depreciation booked from von to the day before the new booking.
            if (!wg.IsEinkommensteuer)
            {
                abschreibungsbetragBisher = wg.AbschreibungsBetragSb(von, neueBuchung.Buchungsdatum.AddDays(-1));
            }
            else
            {
                abschreibungsbetragBisher = 0;
            }

            if (wg.IsUnterjaehrigerAltbestandSb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                // For an unterjaehriger Altbestand in the acquisition period, the acquisition
                // booking's running depreciation counts as already booked.
                abschreibungsbetragBisher += wg.AnschaffungsbuchungSb.AfaLaufend;
            }

            decimal abschreibungsbetrag = 0;

            // Remaining plan, capped at the book value; the period amount then takes the smaller
            // of the two.
            abschreibungsbetrag = planJahresabschreibungDeg - abschreibungsbetragBisher;

            abgeschr = abschreibungsbetragDeg;

            if (basisBuchung.BuchwertAktuell <= abschreibungsbetrag)
            {
                abschreibungsbetrag = basisBuchung.BuchwertAktuell;
            }

            if (abschreibungsbetrag < abgeschr)
            {
                abgeschr = abschreibungsbetrag;
            }

            artAfa = ArtenAfa.Normal;

            // Rounds up and carries the cent remainder; see Glaetten.
            abgeschr = Glaetten(basis, abgeschr, basisBuchung.AfaKum);

            // In the final month, 1 or the asset's manual Sb residual value is held back.
            if (monateRestnutzung - abzuschreibendeMonate == 0)
            {
                if (manErinnerung == AfaErinnerungswert.man1Eur)
                {
                    abgeschr -= decimal.One;
                }
                else if (manErinnerung == AfaErinnerungswert.Manuell)
                {
                    abgeschr -= wg.ManuellerRestbuchwertSB;
                }
            }


            if (wjZr.AfaTaggenau && basisBuchung.Id > 0)
            {
                if (abzuschreibendeMonate >= 1 && monat != null && monat.IsEndeMonat)
                {
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                        || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
                        || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                    {
                        // Same day-exact month correction as the Hb method, checked against the Sb
                        // depreciation of the previous period.
                        AfaZeitraum prevZr = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(wjZr);
                        if ((prevZr != null && wg.AbschreibungSb(prevZr) == null) || AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, neueBuchung.Buchungsdatum))
                        {
                            abgeschriebeneMonate -= 1;
                        }
                    }
                }
            }

            return abgeschr;
        }

        /// <summary>
        /// Counts calendar-month steps from von to bis and ignores the day. For example, 15 Mar
        /// 2023 to 2 Jan 2024 gives 12 * 1 + 1 - 3 = 10. The same month gives 0, and bis before von
        /// gives a negative count.
        /// </summary>
        private static int GetAbzuschreibendeMonate(DateTime von, DateTime bis)
        {
            return ((12 * (bis.Year - von.Year)) + bis.Month - von.Month);
        }

        /// <summary>
        /// Yearly income-tax depreciation for one booking, without day or month windows. It picks a
        /// basis, applies the capped declining rate or the building cycle, prorates the first and
        /// last year by the ErstesJahr rule, and rounds with Glaetten. A booking with no remaining
        /// months returns 0 with artAfa untouched. The Ganz last-year case zeroes
        /// afaBuchung.MonateRestnutzung.
        /// </summary>
        internal static decimal GetAbschreibungEinkommensteuer(AfaBuchungEStG afaBuchung, Wirtschaftsgut wg, AfaBerechnungEStG estg, DateTime zrEnde, int anschaffungsZrNummer, ref ArtenAfa artAfa)
        {
            if (afaBuchung.MonateRestnutzung == 0)
            {
                return 0;
            }

            decimal basis = 0;
            decimal abzuschreibenderBetrag = 0;
            decimal abzuschreibenderBetragGanz = 0;
            decimal abzuschreibenderBetragAnteilig = 0;
            int anteiligMonate = 0;

            // Asset overrides take precedence over estg, as in the other methods.
            int abschreibungsdauer = wg.AfaMonate == 0 ? estg.Abschreibungsdauer : wg.AfaMonate;

            AfaErinnerungswert manErinnerung = wg.Erinnerungswert == AfaErinnerungswert.Unbekannt ? estg.LetztesJahr : wg.Erinnerungswert;
            AfaErstesJahr ersteJahr = wg.ErstesJahr == AfaErstesJahr.Unbekannt ? estg.ErstesJahr : wg.ErstesJahr;



            // The basis is acquisition cost for these booking kinds, for buildings and for the
            // booking in the acquisition period. That booking is matched by ZeitraumEst for
            // income-tax assets and by ZeitraumNummer otherwise; later periods use the residual
            // value at end.
            if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug2 || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ErstbuchungAltwg)
            {
                basis = afaBuchung.AHK;
            }
            else if (wg.AfaArt.GebaeudeAfa)
            {
                basis = afaBuchung.AHK;
            }
            else if (wg.IsEinkommensteuer)
            {
                if (afaBuchung.ZeitraumEst == anschaffungsZrNummer)
                {
                    basis = afaBuchung.AHK;
                }
                else
                {
                    basis = afaBuchung.RestbuchwertEndeW;
                }
            }
            else
            {
                if (afaBuchung.ZeitraumNummer == anschaffungsZrNummer)
                {
                    basis = afaBuchung.AHK;
                }
                else
                {
                    basis = afaBuchung.RestbuchwertEndeW;
                }
            }


            if (!wg.AfaArt.GebaeudeAfa)
            {
                // Full-year amount at the declining percentage, or at DegAfaMaxProzent when the
                // computed value is higher: basis 10,000 at 25 % capped to 20 % gives 2,000.
                decimal degAfaProzent = (100 / ((decimal)abschreibungsdauer / 12)) * estg.Satz;
                abzuschreibenderBetragAnteilig = basis / afaBuchung.MonateRestnutzung * 12;

                if (degAfaProzent <= estg.DegAfaMaxProzent)
                {
                    abzuschreibenderBetragGanz = (basis / 100) * degAfaProzent;
                }
                else
                {
                    abzuschreibenderBetragGanz = (basis / 100) * estg.DegAfaMaxProzent;
                }

                // The first year is recognised by calendar year and period number together.
                // Zeitanteilig keeps the months from the acquisition month to zrEnde: October to a
                // December end gives 3, so 2,000 becomes 500.
                if (wg.Anschaffungsdatum.Year == afaBuchung.ZeitraumEst && afaBuchung.ZeitraumNummer == anschaffungsZrNummer)
                {
                    if (ersteJahr == AfaErstesJahr.Zeitanteilig)
                    {
                        anteiligMonate = zrEnde.Month - wg.Anschaffungsdatum.Month + 1;
                        abzuschreibenderBetragAnteilig = abzuschreibenderBetragAnteilig / 12 * anteiligMonate;
                        abzuschreibenderBetragGanz = abzuschreibenderBetragGanz / 12 * anteiligMonate;
                    }
                    else if (ersteJahr == AfaErstesJahr.Vereinfachung)
                    {
                        // With the half-year rule, acquisitions from July onward get 6 months.
                        // Earlier ones keep the full year.
                        if (wg.Anschaffungsdatum.Month > 6)
                        {
                            anteiligMonate = 6;
                            abzuschreibenderBetragAnteilig = abzuschreibenderBetragAnteilig / 12 * anteiligMonate;
                            abzuschreibenderBetragGanz = abzuschreibenderBetragGanz / 12 * anteiligMonate;
                        }
                    }
                }

                // A last partial year of 1 to 11 remaining months settles the remainder by the
                // same ErstesJahr rule.
                if (afaBuchung.MonateRestnutzung < 12 && afaBuchung.MonateRestnutzung > 0)
                {
                    // Ganz: the full-year amount is capped at the residual value, 1 is held back
                    // under man1Eur, and the booking's remaining months drop to 0.
                    if (ersteJahr == AfaErstesJahr.Ganz)
                    {
                        abzuschreibenderBetragAnteilig = abzuschreibenderBetragAnteilig / 12 * afaBuchung.MonateRestnutzung;
                        if (abzuschreibenderBetragAnteilig > afaBuchung.RestbuchwertEndeW)
                        {
                            abzuschreibenderBetragAnteilig = afaBuchung.RestbuchwertEndeW;
                        }
                        if (abzuschreibenderBetragGanz > afaBuchung.RestbuchwertEndeW)
                        {
                            abzuschreibenderBetragGanz = afaBuchung.RestbuchwertEndeW;
                        }
                        if (manErinnerung == AfaErinnerungswert.man1Eur)
                        {
                            abzuschreibenderBetragAnteilig -= 1;
                            abzuschreibenderBetragGanz -= 1;
                        }

                        afaBuchung.MonateRestnutzung -= afaBuchung.MonateRestnutzung;
                    }
                    else if (ersteJahr == AfaErstesJahr.Zeitanteilig)
                    {
                        // Zeitanteilig: the last year gets the complement of the first-year
                        // months. Three first-year months leave 12 - 3 = 9, so 2,000 becomes
                        // 1,500, capped at the residual value. The 1 for man1Eur comes off only a
                        // positive amount.
                        anteiligMonate = zrEnde.Month - wg.Anschaffungsdatum.Month + 1;
                        abzuschreibenderBetragAnteilig = abzuschreibenderBetragAnteilig / 12 * (12 - anteiligMonate);
                        abzuschreibenderBetragGanz = abzuschreibenderBetragGanz / 12 * (12 - anteiligMonate);

                        if (abzuschreibenderBetragAnteilig > afaBuchung.RestbuchwertEndeW)
                        {
                            abzuschreibenderBetragAnteilig = afaBuchung.RestbuchwertEndeW;
                        }
                        if (abzuschreibenderBetragGanz > afaBuchung.RestbuchwertEndeW)
                        {
                            abzuschreibenderBetragGanz = afaBuchung.RestbuchwertEndeW;
                        }

                        if (abzuschreibenderBetragAnteilig > 0 && manErinnerung == AfaErinnerungswert.man1Eur)
                        {
                            abzuschreibenderBetragAnteilig -= 1;
                        }

                        if (abzuschreibenderBetragGanz > 0 && manErinnerung == AfaErinnerungswert.man1Eur)
                        {
                            abzuschreibenderBetragGanz -= 1;
                        }
                    }
                    else if (ersteJahr == AfaErstesJahr.Vereinfachung)
                    {
                        // Vereinfachung: acquisitions before July keep the full amount minus 1
                        // under man1Eur; later ones get the remaining 6 of 12 months.
                        if (wg.Anschaffungsdatum.Month < 7)
                        {
                            if (manErinnerung == AfaErinnerungswert.man1Eur)
                            {
                                abzuschreibenderBetragAnteilig -= 1;
                                abzuschreibenderBetragGanz -= 1;

                            }
                        }
                        else
                        {
                            anteiligMonate = 6;

                            abzuschreibenderBetragAnteilig = abzuschreibenderBetragAnteilig / 12 * (12 - anteiligMonate);
                            abzuschreibenderBetragGanz = abzuschreibenderBetragGanz / 12 * (12 - anteiligMonate);

                            if (manErinnerung == AfaErinnerungswert.man1Eur)
                            {
                                abzuschreibenderBetragAnteilig -= 1;
                                abzuschreibenderBetragGanz -= 1;
                            }

                        }
                    }
                }
            }
            else
            {
                // Building cycle: the months already used select the cycle. For these booking
                // kinds on an asset marked AusVorprogramm, 12 months are taken off before the
                // lookup. Without a cycle the amount stays 0.
                int ermittleAfa = abschreibungsdauer - afaBuchung.MonateRestnutzung;
                if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug2 || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ErstbuchungAltwg)
                {
                    if (wg.AusVorprogramm)
                    {
                        ermittleAfa -= 12;
                    }
                }

                AfaBerechnungZyklus zyklus = GetZyklus(estg.Zyklen, ermittleAfa);

                if (zyklus != null)
                {
                    // Cycle percentage of the basis: 2.5 % of 400,000 gives 10,000.
                    abzuschreibenderBetragGanz = (basis / 100) * zyklus.ZyklusProzent;
                }

                // With exactly 12 months left, 1 is held back under man1Eur.
                if (afaBuchung.MonateRestnutzung == 12)
                {
                    if (manErinnerung == AfaErinnerungswert.man1Eur)
                    {
                        abzuschreibenderBetragGanz -= 1;
                    }
                }
            }
            abzuschreibenderBetrag = abzuschreibenderBetragGanz;
            artAfa = ArtenAfa.Normal;

            // Rounds up and carries the cent remainder against the booking's accumulated
            // depreciation.
            abzuschreibenderBetrag = Glaetten(basis, abzuschreibenderBetrag, afaBuchung.AfaKum);

            return abzuschreibenderBetrag;
        }

        /// <summary>
        /// Rounds an amount up to a whole unit and adds the cent remainder still open on the basis.
        /// kopeke is the basis's fractional part minus the fractional part already in kumAfa. Basis
        /// 1,000.50, kumAfa 200.20 and amount 150.10 give 151 + 0.30 = 151.30; basis 1,000.00 gives
        /// 151. An amount of 0 returns 0, and the (int) casts throw OverflowException outside the
        /// int range.
        /// </summary>
        private static decimal Glaetten(decimal basis, decimal abschreibung, decimal kumAfa)
        {
            decimal abzuschreibenderBetrag = 0;

            if (abschreibung == 0)
            {
                return abzuschreibenderBetrag;
            }

            decimal kopeke = 0;
            decimal kopekeKum = 0;

            kopeke = basis - (int)basis;
            decimal abschreibungkopeke = abschreibung - (int)abschreibung;
            if (kopeke > 0)
            {
                kopekeKum = kumAfa - (int)kumAfa;
                kopeke -= kopekeKum;
            }



            // With no open remainder the amount is rounded up, so 150.10 becomes 151; otherwise
            // the remainder is added to the rounded-up amount.
            if (kopeke == 0)
            {
                abzuschreibenderBetrag = Math.Ceiling(abschreibung);
            }
            else
            {
                if (abschreibungkopeke < kopeke)
                {
                    abzuschreibenderBetrag = Math.Ceiling(abschreibung);
                    abzuschreibenderBetrag += kopeke;
                }
                else
                {
                    abzuschreibenderBetrag = Math.Ceiling(abschreibung);
                    abzuschreibenderBetrag += kopeke;
                }
            }

            return abzuschreibenderBetrag;
        }

        /// <summary>
        /// Finds the cycle whose cumulative month range covers the given count. Cycles are taken in
        /// ZyklusIndex order and their ZyklusMonat summed; the first with a running total above
        /// abgeschriebeneMonate wins. With cycles of 48 and 72 months, 47 selects the first, 48 the
        /// second, and 120 or more gives null. An empty collection also gives null.
        /// </summary>
        internal static AfaBerechnungZyklus GetZyklus(StichtagZuordnungCollection<AfaBerechnungZyklus> zyklen, int abgeschriebeneMonate)
        {
            AfaBerechnungZyklus zyklus = null;

            int monate = 0;
            // Sorting by ZyklusIndex makes the running total follow index order, whatever order
            // the collection holds.
            zyklen.Sort((x, y) => x.Eigenschaft.ZyklusIndex.CompareTo(y.Eigenschaft.ZyklusIndex));
            foreach (StichtagZuordnung<AfaBerechnungZyklus> item in zyklen)
            {
                monate += item.Eigenschaft.ZyklusMonat;
                if (monate > abgeschriebeneMonate)
                {
                    zyklus = item.Eigenschaft;
                    break;
                }
            }

            return zyklus;
        }

        /// <summary>
        /// Latest booking that can serve as a counting start for neueBuchung. ZeitabHgsAbzug,
        /// ZeitabHgsAbzug2 and ErstbuchungAltwg qualify up to and including its date; the
        /// depreciation, partial-value, correction, building and UnterjaehrigerAbgang kinds qualify
        /// only strictly before it. Returns null when nothing qualifies.
        /// </summary>
        private static AfaBuchung GetLetzteAbschreibungsbuchung(AfaBuchung neueBuchung, AfaBuchungHbCollection buchungen)
        {
            AfaBuchung lastBuchung = null;
            DateTime max = DateTime.MinValue;
            foreach (AfaBuchung buchung in buchungen)
            {
                // The >= max test keeps the latest qualifying date seen so far; on equal dates the
                // booking met later in the collection wins.
                if (((buchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug || buchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug2 || buchung.AfaBuchungsart == AfaWgBuchungsart.ErstbuchungAltwg) && buchung.Buchungsdatum >= max && buchung.Buchungsdatum <= neueBuchung.Buchungsdatum) ||
                    ((buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAfa ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAbgang)
                     && buchung.Buchungsdatum >= max && buchung.Buchungsdatum < neueBuchung.Buchungsdatum))
                {
                    max = buchung.Buchungsdatum;
                    lastBuchung = buchung;
                }
            }

            return lastBuchung;
        }

        /// <summary>
        /// Sb twin of GetLetzteAbschreibungsbuchung over AfaBuchungEStG bookings, with identical
        /// date and kind rules.
        /// </summary>
        private static AfaBuchungEStG GetLetzteAbschreibungsbuchungSB(AfaBuchungEStG neueBuchung, AfaBuchungSbCollection buchungen)
        {
            AfaBuchungEStG lastBuchung = null;
            DateTime max = DateTime.MinValue;
            foreach (AfaBuchungEStG buchung in buchungen)
            {
                if (((buchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug || buchung.AfaBuchungsart == AfaWgBuchungsart.ZeitabHgsAbzug2 || buchung.AfaBuchungsart == AfaWgBuchungsart.ErstbuchungAltwg) && buchung.Buchungsdatum >= max && buchung.Buchungsdatum <= neueBuchung.Buchungsdatum) ||
                ((buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturAfa ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung ||
                    buchung.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAbgang)
                     && buchung.Buchungsdatum >= max && buchung.Buchungsdatum < neueBuchung.Buchungsdatum))
                {
                    max = buchung.Buchungsdatum;
                    lastBuchung = buchung;
                }
            }

            return lastBuchung;
        }
    }
}
