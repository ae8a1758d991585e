using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    internal class Linear
    {
        /// <summary>
        /// Overload for callers that do not need the depreciation base; the base is written to a
        /// local and dropped.
        /// </summary>
        internal static decimal GetAbschreibung(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate)
        {
            decimal basis = decimal.Zero;
            return GetAbschreibung(basisBuchung, neueBuchung, wg, hgb, von, bis, anschaffungZr, ref artAfa, ref abgeschriebeneMonate, ref basis);
        }

        /// <summary>
        /// Returns the Hb depreciation for neueBuchung, measured from basisBuchung, inside the
        /// period von..bis. Besides the amount it writes the months charged to abgeschriebeneMonate
        /// and the base used to basis, and it sets artAfa to Keine on the paths that reach the end
        /// and on several early exits. Early exits return 0 when there is nothing to charge and -1
        /// when the book value already sits at the reminder value or a takeover booking is dated
        /// before its own basis, so callers must read -1 as a signal and not as an amount.
        /// </summary>
        internal static decimal GetAbschreibung(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate, ref decimal basis)
        {
            // Starting remaining useful life in months, taken from the basis booking; a valid
            // asset change found below may replace it.
            int monateRestnutzung = basisBuchung.MonateRestnutzung;

            AfaWirtschaftsgutChanges chd = null;
            // SetValidWirtschaftsgutChangesHb yields a pair: Item2 replaces the remaining life and
            // Item1 is kept in chd, so the building branch can tell whether a changed Hb life
            // (RndHb flag) is in force from GeaendertAb on. A null result keeps the basis
            // booking's values.
            var changedIndicator = AfaWirtschaftsgutChanges.SetValidWirtschaftsgutChangesHb(wg, bis, basisBuchung, neueBuchung);
            if (changedIndicator != null)
            {
                monateRestnutzung = changedIndicator.Item2;
                chd = changedIndicator.Item1;
            }

            // With no months of useful life left there is nothing to charge; artAfa and
            // abgeschriebeneMonate keep whatever the caller passed in on this exit.
            if (monateRestnutzung == 0) return 0;
            //Wenn Beginn AfA auf echtes Datum gesetzt, dann keine AfA berechnen bevor Beginn ist
            if (wg.UseBeginnAbschreibungHb && neueBuchung.Buchungsdatum < wg.BeginnAbschreibung)
            {
                artAfa = ArtenAfa.Keine;
                // Returns 0 before the explicit depreciation start; abgeschriebeneMonate is left
                // unchanged here.
                return 0;
            }
            // A takeover (Uebergabe) asset whose basis is the takeover booking itself cannot be
            // depreciated for a date before that booking; the method returns -1 rather than 0 in
            // this case.
            if (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebergabe && basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe && neueBuchung.Buchungsdatum < basisBuchung.Buchungsdatum)
            {
                artAfa = ArtenAfa.Keine;
                return -1;
            }
            decimal result = 0;
            decimal dPlanAfa = decimal.Zero;
            decimal dProzLin = decimal.Zero;
            basis = decimal.Zero;
            bool bPlanberechnung = true;
            decimal monateZeitanteilig = 0;
            int abzuschreibendeMonate = 0;
            // Reminder value kept at the end of life: the asset's own HGB setting, or, when that
            // is Unbekannt, the LetztesJahr setting of the HGB calculation. man1Eur leaves 1 on
            // the books and Manuell leaves ManuellerRestbuchwertHB.
            AfaErinnerungswert erinnerung = wg.ErinnerungswertHGB == AfaErinnerungswert.Unbekannt ? hgb.LetztesJahr : wg.ErinnerungswertHGB;

            // Reversals (Wertaufholung, Wertzuschreibung) raise the book value, so they bypass the
            // check below that stops depreciation once the reminder value is reached.
            if (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Wertaufholung && neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Wertzuschreibung)
            {
                // The book value already equals the reminder value: exactly 1 under man1Eur, or
                // ManuellerRestbuchwertHB under Manuell.
                if ((erinnerung == AfaErinnerungswert.man1Eur && basisBuchung.BuchwertAktuell == 1) ||
            (erinnerung == AfaErinnerungswert.Manuell && basisBuchung.BuchwertAktuell == wg.ManuellerRestbuchwertHB))
                {
                    // The -1 exit applies to a plain Abschreibung with no building depreciation in
                    // the period and no later Hb booking after its date; if a later booking
                    // exists, or the booking is of another kind, the calculation goes on.
                    if (!wg.CheckHasBuchung(von, bis, AfaWgBuchungsart.Gebaeude_Abschreibung) && neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && !wg.ExistBuchungNachDatumHb(neueBuchung.Buchungsdatum))
                    {
                        artAfa = ArtenAfa.Keine;
                        return -1;
                    }
                }
            }
            //Zeitraum holen für bis
            AfaZeitraum bisDateZeitraum = null;
            //Mandant darf nicht null sein
            if (wg.StammMandant != null)
            {
                // Period that contains bis, searched in the regular periods first and then in the
                // temporary ones. It stays null when the asset has no StammMandant or no period
                // matches; the acquisition period is used instead further down, after the month
                // counting.
                bisDateZeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(bis);
                if (bisDateZeitraum == null)
                {
                    bisDateZeitraum = wg.StammMandant.TempZeitraumCollection.GetZeitraumByDate(bis);
                }
            }
            // rumpfmonatSetted marks that the month count comes from a partial (Rumpf) month of a
            // day-exact period, which makes the linear value be rescaled by days after it is
            // computed.
            bool rumpfmonatSetted = false;
            AfaMonat afaMonat = null;
            //gebäude afa
            if (wg.AktuelleAfaArtHb.GebaeudeAfa)
            {
                // Buildings depreciate from acquisition cost, or from the alternative cost when
                // the asset uses one, rather than from the book value, because the yearly amount
                // is a fixed percentage of that cost.
                basis = wg.HasAlternativeAhkHb ? basisBuchung.AHKAlternativ : basisBuchung.AHK;
                // FindBuchungHb yields one booking; the Sonderabschreibung found up to the booking
                // day lowers the base by its AusserPlanAfA when it is dated strictly before that
                // day, so a special write-off on the same day leaves the base as it is.
                AfaBuchung sonderAfaAbziehen = wg.FindBuchungHb(DateTime.MinValue, neueBuchung.Buchungsdatum.Date, AfaWgBuchungsart.Sonderabschreibung);
                if (sonderAfaAbziehen != null)
                {
                    if (sonderAfaAbziehen.Buchungsdatum.Date < neueBuchung.Buchungsdatum.Date)
                    {
                        basis -= sonderAfaAbziehen.AusserPlanAfA;
                    }
                }
                // A Zuschreibung found up to the booking day and dated before it adds its
                // ZuschreibungenWj back to the building base.
                AfaBuchung sonderZuschreibungAddieren = wg.FindBuchungHb(DateTime.MinValue, neueBuchung.Buchungsdatum.Date, AfaWgBuchungsart.Zuschreibung);
                if (sonderZuschreibungAddieren != null)
                {
                    if (sonderZuschreibungAddieren.Buchungsdatum.Date < neueBuchung.Buchungsdatum.Date)
                    {
                        basis += sonderZuschreibungAddieren.ZuschreibungenWj;
                    }
                }
                // A Zuschuss (grant) dated before the booking day reduces the building base by its
                // AHKAbzugsbetrag.
                AfaBuchung gebaeudeAfaAbziehen = wg.FindBuchungHb(DateTime.MinValue, neueBuchung.Buchungsdatum.Date, AfaWgBuchungsart.Zuschuss);
                if (gebaeudeAfaAbziehen != null)
                {
                    if (gebaeudeAfaAbziehen.Buchungsdatum.Date < neueBuchung.Buchungsdatum.Date)
                    {
                        basis -= gebaeudeAfaAbziehen.AHKAbzugsbetrag;
                    }
                }
                //Jahresabschreibungsbetrag mit HGB berechnen
                if (hgb.Abschreibungsdauer == wg.AfaMonateHGB || ((chd != null && (chd.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb) && neueBuchung.Buchungsdatum >= chd.GeaendertAb))
                {
                    // The HGB maximum rate is used when the asset's HGB life equals the configured
                    // Abschreibungsdauer, or when a changed Hb remaining life (RndHb flag in chd)
                    // is in force at the booking date; otherwise the rate follows from the asset's
                    // own life in the else branch.
                    dProzLin = hgb.DegAfaMaxProzent;
                }
                else
                {
                    if (wg.AfaMonateHGB == 0)
                    {
                        // An HGB life of 0 months gives a rate of 0 instead of dividing by zero,
                        // so the building amount comes out as 0.
                        dProzLin = 0;
                    }
                    else
                    {
                        // Straight-line rate in percent per year, 100 divided by the life in
                        // years. Example: AfaMonateHGB 600 gives 600 / 12 = 50 years and 100 / 50
                        // = 2 percent; 480 months give 2.5 percent.
                        dProzLin = 100 / ((decimal)wg.AfaMonateHGB / 12);
                    }
                }
            }
            else if (neueBuchung.BuchwertAktuell > decimal.Zero)
            {
                // After an impairment the book value may carry more than two decimal places; the
                // base is then rounded to cents. Example: 1234.5678 becomes 1234.57. Anz_Nachkomma
                // counts the digits after the comma in the printed value.
                if (wg.CheckHasBuchung(DateTime.MinValue, neueBuchung.Buchungsdatum, AfaWgBuchungsart.Wertminderung) &&
                    Anz_Nachkomma(neueBuchung.BuchwertAktuell) > 2)
                {
                    basis = Math.Round(neueBuchung.BuchwertAktuell, 2);
                }
                else
                {
                    // Without an impairment, or with at most two decimals, the book value of the
                    // new booking is the base as it stands.
                    basis = neueBuchung.BuchwertAktuell;
                }
                //calculation for if SR/HR identisch
                if (wg.HrWieSr && neueBuchung.Buchungsdatum <= basisBuchung.SonderafaStichtag)
                {
                    // When Hb follows the tax book (HrWieSr) and the booking is not after the
                    // special-depreciation cut-off date of the basis booking, the Sonder-AfA
                    // booked so far is added back, so the linear base is the value before that
                    // special write-off.
                    decimal SonderAfaRestanteil = decimal.Zero;
                    decimal fhAHK = decimal.Zero;
                    decimal fhKumAfa = decimal.Zero;
                    // fhAHK and fhKumAfa hold the cent fractions of cost and accumulated
                    // depreciation; the cast to int truncates toward zero and throws
                    // OverflowException for amounts beyond the int range.
                    fhAHK = basisBuchung.AHK - (int)basisBuchung.AHK;
                    fhKumAfa = basisBuchung.AfaKum - (int)basisBuchung.AfaKum;

                    // If the booked Sonder-AfA has a cent part, the difference of the two
                    // fractions is held back from the add-back. Example: AHK 10000.60, AfaKum
                    // 2000.20 and SonderafaGebucht 1500.50 give 0.60 - 0.20 = 0.40, so the base
                    // grows by 1500.50 - 0.40 = 1500.10.
                    if (basisBuchung.SonderafaGebucht - (int)basisBuchung.SonderafaGebucht > 0)
                    {
                        SonderAfaRestanteil = fhAHK - fhKumAfa;
                    }
                    basis += (basisBuchung.SonderafaGebucht - SonderAfaRestanteil);
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
            {
                // The book value is zero or below and the basis is an acquisition-type booking
                // (Zugang_HB_SB, Einlage, Uebernahme, Uebergabe, Zugang_Gwg): the new booking's
                // acquisition cost becomes the base.
                basis = neueBuchung.AHK;
            }
            else
            {
                // Remaining case: the zero or negative book value of the new booking is taken as
                // the base.
                basis = neueBuchung.BuchwertAktuell;
            }

            //Wenn im Anschaffungsjahr die AfA gesplittet (sonst wird von Hochrechnung auf 12 Monate ausgegangen)
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                //wenn im ersten Jahr Beginn der Abschreibung nicht auf null,
                //Rumpfmonat oder Taggenau dann soll Monatsanteile aufgeschlagen werden
                if (wg.BeginnAbschreibung.Month != anschaffungZr.Beginn.Month && hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig ||
                    wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis) ||
                    anschaffungZr.AfaTaggenau ||
                    wg.IsUnterjaehrigerAltbestandHb)
                {
                    //VZ 2008
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung)
                    {
                        // This block is reached because && binds tighter than ||: either
                        // depreciation starts in a different month than the acquisition period and
                        // the first year is time-proportional, or a company transfer falls in
                        // von..bis, or the acquisition period is day-exact, or the asset is
                        // intra-year existing stock. A depreciation-type basis counts the whole
                        // months between the two dates: basis 31 Mar and new booking 30 Jun give
                        // 3.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        // A transfer (Umbuchung) booked in the month right after the previous
                        // depreciation booking is given 0 months instead of 1.
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                        {
                            if (abzuschreibendeMonate == 1)
                            {
                                abzuschreibendeMonate = 0;
                            }
                        }
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                    {
                        // After an impairment basis, a further impairment counts the plain month
                        // difference, while other bookings add the current month when
                        // TeilwertAktMonat is set. Example: impairment in March, reversal in July
                        // with the flag: 4 + 1 = 5.
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        }
                        else
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        // Other bases need a reference date: the latest Zugang, Einlage or
                        // Zugang_Gwg up to the booking day, or the latest depreciation, impairment
                        // or takeover strictly before it. If none is found, the saved Hb
                        // acquisition booking (Id above 0) is used.
                        AfaBuchung letzteBuchung = GetLetzteAbschreibungsbuchung(neueBuchung, wg.BuchungHbCollection);
                        if (letzteBuchung == null && wg.AnschaffungsbuchungHb != null && wg.AnschaffungsbuchungHb.Id > 0)
                            letzteBuchung = wg.AnschaffungsbuchungHb;
                        if (letzteBuchung != null)
                        {
                            // For value changes (impairment, reversal, Wertzuschreibung) the count
                            // starts at the takeover basis, else at the last takeover booking,
                            // else at BeginnAbschreibung, plus the current month when
                            // TeilwertAktMonat is set.
                            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung ||
                              neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                            {
                                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                                else if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                                         letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                                else
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                            }
                            else if ((letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang_HB_SB &&
                                     letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Einlage &&
                                     letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebernahme &&
                                     letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebergabe &&
                                     letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang_Gwg) &&
                                     neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung)
                            {
                                // Plain depreciation after an earlier booking that is not an
                                // acquisition counts the months between them plus one. Example:
                                // last booking in March, new booking in June: 3 + 1 = 4.
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                                if (abzuschreibendeMonate == 0)
                                {
                                    abzuschreibendeMonate++;
                                }
                            }
                            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung ||
                                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
                                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_AHK_Aufloesung ||
                                     (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && basisBuchung.Umbuchung > 0))
                            {
                                // Follow-up cost (Restzahlung, Nachaktivierung, AHK-release
                                // Zuschreibung, or a positive Umbuchung): a last booking dated
                                // after the new one reverses the order of the difference;
                                // otherwise the count starts at BeginnAbschreibung, inclusive once
                                // the booking is on or after it, or at the last booking when no
                                // explicit start is used.
                                if (letzteBuchung.Buchungsdatum > neueBuchung.Buchungsdatum)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(neueBuchung.Buchungsdatum, letzteBuchung.Buchungsdatum);
                                }
                                else
                                {
                                    if (wg.UseBeginnAbschreibungHb)
                                    {
                                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                                        if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                                        {
                                            abzuschreibendeMonate++;
                                        }
                                    }
                                    else
                                    {
                                        abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                                    }
                                }
                                // After an acquisition as last booking, the acquisition month is
                                // added unless the explicit start already set the count; after
                                // other bookings, a new booking in the same month as the last one
                                // still gets one month.
                                if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                                    letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                                    letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                                    letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe)
                                {
                                    if (!wg.UseBeginnAbschreibungHb)
                                    {
                                        abzuschreibendeMonate++;
                                    }
                                }
                                else
                                {
                                    if (GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) == 0)
                                    {
                                        abzuschreibendeMonate++;
                                    }
                                }
                            }
                            else
                            {
                                // Acquisition basis with an explicit start: months from
                                // BeginnAbschreibung plus one so the start month counts.
                                // futureUsed blocks the second increment, so the count grows by
                                // one at most. Example: start 15 Apr, booking 31 Dec: 8 + 1 = 9.
                                // Before the start date with a zero difference the count stays 0.
                                if ((basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe) &&
                                    wg.UseBeginnAbschreibungHb)
                                {
                                    bool futureUsed = false;
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                                    if (!wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis) && abzuschreibendeMonate > 0 && wg.AnschaffungsbuchungHb.Buchungsdatum <= wg.BeginnAbschreibung)
                                    {
                                        abzuschreibendeMonate += 1;
                                        futureUsed = true;
                                    }
                                    if (!futureUsed && neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                                    {
                                        abzuschreibendeMonate++;
                                    }
                                }
                                else if (GetAbzuschreibendeMonate(neueBuchung.Buchungsdatum, anschaffungZr.Ende) == 0)
                                {
                                    // The booking falls in the last month of the acquisition
                                    // period: count from the last booking to the period end
                                    // inclusive, capped at the months of the bis period, or 12
                                    // when that period is unknown. Example: last booking 10 Jul,
                                    // period end 31 Dec: 5 + 1 = 6.
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, anschaffungZr.Ende) + 1;
                                    int monateWj = bisDateZeitraum != null ? bisDateZeitraum.MonateImWirtschaftsjahr : 12;
                                    if (abzuschreibendeMonate > monateWj)
                                        abzuschreibendeMonate = monateWj;
                                    //Bei Rumpfwjs Buchung erfassen wird die AFA anteilig zum Zeitraum berechnet.
                                }
                                else
                                {
                                    // Otherwise the month difference to the last booking, raised
                                    // to one when both lie in the same month.
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                                    if (abzuschreibendeMonate == 0)
                                    {
                                        abzuschreibendeMonate++;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung ||
                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung)
                {
                    // Acquisition year without time-proportional first year: count whole months
                    // from the depreciation-type basis. A negative Umbuchung (transfer out) gives
                    // up one month unless follow-up years use IndividuelleRestnutzung, and the
                    // count is held at 0 or above.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                    {
                        if (hgb.Folgejahre != ArtenAfa.IndividuelleRestnutzung)
                        {
                            if (neueBuchung.Umbuchung < 0)
                            {
                                abzuschreibendeMonate--;
                            }
                        }
                        if (abzuschreibendeMonate < 0)
                        {
                            abzuschreibendeMonate = 0;
                        }
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                {
                    // Impairment basis, or a Wertzuschreibung booking: a new impairment counts the
                    // plain difference, other bookings add the current month when TeilwertAktMonat
                    // is set.
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                }
                else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung ||
                        neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung ||
                        neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                {
                    // A value change after some other basis counts from the start of the
                    // acquisition period, plus the current month with TeilwertAktMonat.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(anschaffungZr.Beginn, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                }
                else
                {
                    //hier wird berechnet, selbst bei gwg wenn kumulation für folge-afa
                    if (!wg.AktuelleAfaArtHb.IsGWG &&
                        (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_AHK_Aufloesung))
                    {
                        // Follow-up cost on a non-GWG asset: for a takeover acquisition the count
                        // starts at the takeover date, or at BeginnAbschreibung when an explicit
                        // start is used; for other acquisitions it starts at BeginnAbschreibung.
                        if (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                            wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
                        {
                            if (!wg.UseBeginnAbschreibungHb)
                            {
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, neueBuchung.Buchungsdatum);
                            }
                            else
                            {
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                            }
                        }
                        else
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        }

                        // Then the acquisition month is counted in: with an explicit start a zero
                        // count becomes 1 only when the booking is on or after the start,
                        // otherwise one month is added; for non-acquisition first bookings one
                        // month is added when the booking is in the acquisition month itself.
                        if (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                            wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                            wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                            wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                            wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
                        {
                            if (abzuschreibendeMonate == 0 && wg.UseBeginnAbschreibungHb)
                            {
                                if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                                {
                                    abzuschreibendeMonate++;
                                }
                                else
                                {
                                    abzuschreibendeMonate = 0;
                                }
                            }
                            else
                            {
                                abzuschreibendeMonate++;
                            }
                        }
                        else if (GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, neueBuchung.Buchungsdatum) == 0)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else if (!wg.AktuelleAfaArtHb.IsGWG && wg.UseBeginnAbschreibungHb &&
                        (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg))
                    {
                        // Acquisition basis with explicit start on a non-GWG asset: months from
                        // the start plus one; a zero count becomes 1 only from the start day on.
                        // Example: start 1 Sep, booking 30 Sep: 0 months, the date is on or after
                        // the start, so 1.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        if (wg.UseBeginnAbschreibungHb && abzuschreibendeMonate == 0)
                        {
                            if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                            {
                                abzuschreibendeMonate++;
                            }
                            else
                            {
                                abzuschreibendeMonate = 0;
                            }
                        }
                        else
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else if (wg.AktuelleAfaArtHb.IsGWG && !wg.AktuelleAfaArtHb.IsPoolGwg)
                    {
                        // Single low-value asset, not pooled: months from period start including
                        // the booking month. Example: von 1 Jan, booking 31 Mar: 2 + 1 = 3.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                    }
                    else if (wg.AktuelleAfaArtHb.IsGWG && wg.AktuelleAfaArtHb.IsPoolGwg)
                    {
                        // Pooled low-value asset: a year-end Abschreibung dated on bis takes 12
                        // months; other bookings take 12 minus the months between von and bis.
                        // Example: a Jan to Dec period gives 12 - 11 = 1, a short Jan to Jun
                        // period gives 12 - 5 = 7.
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && neueBuchung.Buchungsdatum == bis)
                        {
                            abzuschreibendeMonate = 12;
                        }
                        else
                        {
                            abzuschreibendeMonate = (12 - GetAbzuschreibendeMonate(von, bis));
                        }
                    }
                    else
                    {
                        // Default in the acquisition year: months since period start including the
                        // booking month, so von 1 Jan and a booking on 31 Dec give 12.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                    }
                }
            }
            //VZ < 2008
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
            || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
            || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung
            || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Zuschreibung)
            {
                //Wenn letzte Buchungsdatum < von wird von zeitraum von aus berechnet
                //Rumpfwj bleibt unberührt
                if (basisBuchung.Buchungsdatum < von)
                {
                    // Depreciation-type basis outside that first-year logic, with the basis older
                    // than the period: when at most 12 months of life remain, the booking lies in
                    // bis's month and the bis period is not a short (Rumpf) year, the count starts
                    // at BeginnAbschreibung, inclusive once that date is reached.
                    if (monateRestnutzung <= 12 && GetAbzuschreibendeMonate(neueBuchung.Buchungsdatum, bis) == 0 && bisDateZeitraum != null && !bisDateZeitraum.IsRumpfWirtschaftsgjahr)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                    {
                        // Value changes count from period start, plus the current month with
                        // TeilwertAktMonat.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (wg.UseBeginnAbschreibungHb && basisBuchung.Buchungsdatum < wg.BeginnAbschreibung)
                    {
                        // An explicit start later than the basis booking moves the start of the
                        // count to BeginnAbschreibung.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else
                    {
                        // Otherwise the months since the basis booking, with the same
                        // negative-Umbuchung adjustment as in the acquisition-year branch.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                        {
                            if (hgb.Folgejahre != ArtenAfa.IndividuelleRestnutzung)
                            {
                                if (neueBuchung.Umbuchung < 0)
                                {
                                    abzuschreibendeMonate--;
                                }
                            }
                            if (abzuschreibendeMonate < 0)
                            {
                                abzuschreibendeMonate = 0;
                            }
                        }

                        // A booking before bis in the same month as the basis, with less than a
                        // year of life left, still charges one month.
                        if (abzuschreibendeMonate == 0 && monateRestnutzung < 12 && neueBuchung.Buchungsdatum < bis)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                }
                else
                {
                    // Basis inside the period: months since the basis booking, with the
                    // negative-Umbuchung adjustment and a floor of 0.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                    {
                        if (hgb.Folgejahre != ArtenAfa.IndividuelleRestnutzung)
                        {

                            if (neueBuchung.Umbuchung < 0)
                            {
                                abzuschreibendeMonate--;
                            }
                        }
                        if (abzuschreibendeMonate < 0)
                        {
                            abzuschreibendeMonate = 0;
                        }
                    }
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
            {
                // Impairment basis outside the first-year logic is counted as in the
                // acquisition-year branch.
                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                }
                else
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
            {
                // Takeover basis: months from BeginnAbschreibung, when an explicit start is used,
                // or from the takeover date, including the current month. Example: takeover 15
                // May, booking 31 Dec: 7 + 1 = 8.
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
                // The remaining basis kinds need the last relevant booking; without one there is
                // no reference date and the method returns 0, leaving artAfa and
                // abgeschriebeneMonate as passed in.
                AfaBuchung letzteBuchung = GetLetzteAbschreibungsbuchung(neueBuchung, wg.BuchungHbCollection);
                if (letzteBuchung == null)
                {
                    return 0;
                }
                if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung ||
                    neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung ||
                    neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                {
                    // After an impairment, or for a reversal, the full month difference is
                    // charged, one less when the last booking had TeilwertAktMonat set. Example:
                    // impairment in March with the flag, booking in June: 3 - 1 + 0 = 2; without
                    // the flag 3.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) - 1 + (letzteBuchung.TeilwertAktMonat ? 0 : 1);
                }
                else if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                         letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung ||
                         letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung)
                {
                    // After depreciation: if the explicit start lies in the bis period, count from
                    // it and add one when the booking is strictly after the start; otherwise plain
                    // months since the last booking.
                    if (wg.UseBeginnAbschreibungHb && AfaZeitraum.IsDatuminZeitraum(bisDateZeitraum, wg.BeginnAbschreibung))
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        if (neueBuchung.Buchungsdatum > wg.BeginnAbschreibung)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_AHK_Aufloesung ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_dll_HB_SB)
                {
                    // Follow-up cost after an acquisition: from the explicit start, inclusive once
                    // reached, or from the acquisition with a minimum of one month; after other
                    // bookings the difference with a minimum of one.
                    if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
                    {
                        if (wg.UseBeginnAbschreibungHb)
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                            if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                            {
                                abzuschreibendeMonate++;
                            }
                        }
                        else
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                            if (abzuschreibendeMonate == 0)
                            {
                                abzuschreibendeMonate++;
                            }
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        if (abzuschreibendeMonate == 0)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                }
                else
                {
                    // Fallbacks: acquisition with explicit start counts from the start inclusive;
                    // a single GWG counts from its acquisition booking inclusive; a pooled GWG
                    // uses the 12-month rule; anything else takes the plain months since the last
                    // booking.
                    if ((letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg) &&
                        wg.UseBeginnAbschreibungHb)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                    }
                    else if (wg.AktuelleAfaArtHb.IsGWG && !wg.AktuelleAfaArtHb.IsPoolGwg)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                    }
                    else if (wg.AktuelleAfaArtHb.IsGWG && wg.AktuelleAfaArtHb.IsPoolGwg)
                    {
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && neueBuchung.Buchungsdatum == bis)
                        {
                            abzuschreibendeMonate = 12;
                        }
                        else
                        {
                            abzuschreibendeMonate = (12 - GetAbzuschreibendeMonate(von, bis));
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }

                }
            }


            // Without a period for bis (no StammMandant or no match), the acquisition period is
            // used for the day-exact checks and the proration that follow.
            if (bisDateZeitraum == null)
            {
                bisDateZeitraum = anschaffungZr;
            }

            //Rumpfmonat
            if (bisDateZeitraum.AfaTaggenau)
            {
                // In a day-exact period, a booking in a partial month at the start or end of the
                // period gets at least one month, and the flag then triggers the day-based
                // rescaling; impairment bases keep their count.
                afaMonat = bisDateZeitraum.AfaMonate.Find(neueBuchung.Buchungsdatum);
                if (afaMonat != null)
                {
                    if (afaMonat.IsBeginnMonat && afaMonat.IsRumpfmonat || afaMonat.IsEndeMonat && afaMonat.IsRumpfmonat)
                    {
                        if (basisBuchung.AfaBuchungsart != AfaWgBuchungsart.Wertminderung)
                        {
                            if (abzuschreibendeMonate == 0)
                            {
                                abzuschreibendeMonate++;
                                rumpfmonatSetted = true;
                            }
                            else if (abzuschreibendeMonate == 1)
                            {
                                rumpfmonatSetted = afaMonat.IsEndeMonat || afaMonat.IsBeginnMonat;
                            }
                        }
                    }
                }
            }

            //Berechnung anhand AfA-Bemessungsgrundlage (AbzuschreibendeMonate, Anschaffungszeitraum etc.)
            //wird ohne Rundung berechnet, für plan_3 gebraucht
            monateZeitanteilig = GetLinearWertHb(bisDateZeitraum, basisBuchung, neueBuchung, wg, von, bis, ref artAfa, ref monateRestnutzung, dProzLin, basis, abzuschreibendeMonate, erinnerung);
            if (rumpfmonatSetted && afaMonat != null)
            {
                // Partial month: the linear value is rescaled to the days actually in that month,
                // or to the days from BeginnAbschreibung when the booking is in the acquisition
                // period with an explicit start. Example: 300 for a month of 30 target days with
                // 12 actual days gives 300 / 30 * 12 = 120.
                decimal actualAbzuschreiben1 = afaMonat.ActualDaysInAfaMonat;

                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) && wg.UseBeginnAbschreibungHb)
                {
                    actualAbzuschreiben1 = afaMonat.GetAbzuschreibendeTage(wg.BeginnAbschreibung);
                }
                else
                {
                    actualAbzuschreiben1 = afaMonat.ActualDaysInAfaMonat;
                }
                monateZeitanteilig = (monateZeitanteilig / afaMonat.ShouldDaysAfaMonat) * actualAbzuschreiben1;
            }
            // The month count is tested here, after the linear value was computed; zero or
            // negative months return 0, set abgeschriebeneMonate to 0 and artAfa to Keine.
            if (abzuschreibendeMonate <= 0)
            {
                abgeschriebeneMonate = 0;
                artAfa = ArtenAfa.Keine;
                return 0;
            }
            // If Hb mirrors the tax book with special depreciation and the computed amount exceeds
            // the book value, the whole book value minus the reminder value is charged and the
            // month count is set to the remaining life, which ends the life in this booking.
            if (wg.HrWieSr && wg.AfaArtSonder != null && basisBuchung.BuchwertAktuell < monateZeitanteilig)
            {
                monateZeitanteilig = basisBuchung.BuchwertAktuell;
                abzuschreibendeMonate = monateRestnutzung;
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    monateZeitanteilig -= 1;
                }
                if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    monateZeitanteilig -= wg.ManuellerRestbuchwertHB;
                }
            }

            // monateRestnutzung may already be raised by GetLinearWertHb for a disposal basis;
            // capping the months at it makes the end-of-life checks below see a difference of 0
            // when the count reached the life.
            if (abzuschreibendeMonate > monateRestnutzung)
            {
                abzuschreibendeMonate = monateRestnutzung;
            }
            abgeschriebeneMonate = abzuschreibendeMonate;
            // The linear value is the starting result; the plan comparison below may lower it or
            // replace it.
            result = monateZeitanteilig;

            if (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme &&
                wg.AnschaffungsbuchungHb.AfaLaufend > 0 &&
                wg.CheckIsOnlyBuchungsartHb(wg.Anschaffungsdatum, DateTime.MaxValue, AfaWgBuchungsart.Abschreibung) &&
                wg.CheckIsOnlyBuchungsartHb(wg.Anschaffungsdatum, DateTime.MaxValue, AfaWgBuchungsart.Gebaeude_Abschreibung))
            {
                monateZeitanteilig = SetUebernahmeAfaHb(basisBuchung, wg, ref artAfa, abzuschreibendeMonate, monateRestnutzung, erinnerung);
            }


            // Acquisition-type bookings skip the plan comparison; for the other kinds the linear
            // value is bounded by what the annual plan still allows in this period.
            if (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang_HB_SB &&
                neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Einlage &&
                neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebernahme &&
                neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebergabe &&
                neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang_Gwg)
            {
                decimal planAbschreibung = decimal.Zero;
                // With depreciation taken from the takeover value the plan is the yearly amount
                // carried on the acquisition booking; otherwise PlanJahresAbschreibungsbetrag
                // derives it from cost and remaining life.
                if (wg.AfaAusUebernahmeWertHb)
                {
                    planAbschreibung = wg.AnschaffungsbuchungHb.AfaLaufend;
                }
                else
                {
                    //Plan Afa
                    planAbschreibung = PlanJahresAbschreibungsbetrag(wg, von, bis, monateRestnutzung, neueBuchung.Buchungsdatum, BetrachtungBilanz.Handelsbilanz, hgb, null);
                }
                // Divisor in months used when prorating the plan for value changes; 12 unless one
                // of the cases below sets another value.
                int wjMonateOhneRndung = 12;
                AfaBuchung afaBuchungPrevWj = null;
                // Reversals prorate the plan to the months up to the booking. In the acquisition
                // period the divisor is the period length, or the acquisition's remaining life
                // when that is under 12; the numerator counts from the explicit start, from von
                // for GWG, or from the acquisition booking, plus the current month with
                // TeilwertAktMonat.
                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                {
                    wjMonateOhneRndung = GetAbzuschreibendeMonate(von, bis) + 1;
                    int abzuschreibendeMonateZeitanteilig = 0;
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {
                        if (wg.AnschaffungsbuchungHb.MonateRestnutzung >= 12)
                        {
                            wjMonateOhneRndung = GetAbzuschreibendeMonate(von, bis) + 1;
                        }
                        else
                        {
                            wjMonateOhneRndung = wg.AnschaffungsbuchungHb.MonateRestnutzung;
                        }
                        if (wg.UseBeginnAbschreibungHb)
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                        else if (wg.AktuelleAfaArtHb.IsGWG)
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                        else
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        // In later periods the divisor becomes last year's remaining life when it
                        // was between 1 and 11 months, or the period length when that life was 0
                        // after a Zugang_dll_HB_SB basis.
                        AfaZeitraum vorhZeitraum = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(wg.StammMandant.AktuellerAfaZeitraum);
                        if (vorhZeitraum != null)
                        {
                            afaBuchungPrevWj = wg.AbschreibungHb(vorhZeitraum.Ende);
                        }
                        if (afaBuchungPrevWj != null)
                        {
                            if (afaBuchungPrevWj.MonateRestnutzung > 0 && afaBuchungPrevWj.MonateRestnutzung < 12)
                            {
                                wjMonateOhneRndung = afaBuchungPrevWj.MonateRestnutzung;
                            }
                            else if (afaBuchungPrevWj.MonateRestnutzung == 0 && basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_dll_HB_SB)
                            {
                                wjMonateOhneRndung = GetAbzuschreibendeMonate(von, bis) + 1;
                            }
                        }
                        // Numerator: months from von, plus one when the booking is in the
                        // acquisition period and one more with TeilwertAktMonat.
                        abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    // Example: plan 1,200, divisor 12, numerator 5: 1,200 * 5 / 12 = 500, rounded
                    // to cents and then up to whole euros inside CheckPlanabschreibungHr.
                    planAbschreibung = CheckPlanabschreibungHr(wg, von, bis, planAbschreibung, wjMonateOhneRndung, abzuschreibendeMonateZeitanteilig);
                }
                else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                {
                    // Impairments prorate the plan over the full period length, counting from the
                    // explicit start or the acquisition booking in the acquisition period, and
                    // from von in later periods.
                    int wjMonate = GetAbzuschreibendeMonate(von, bis) + 1;
                    int abzuschreibendeMonateZeitanteilig = 0;
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {

                        if (wg.UseBeginnAbschreibungHb)
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                        else
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    planAbschreibung = CheckPlanabschreibungHr(wg, von, bis, planAbschreibung, wjMonate, abzuschreibendeMonateZeitanteilig);
                }
                else if (!wg.CheckHasBuchung(von, bis, AfaWgBuchungsart.Wertminderung))
                {
                    // Ordinary bookings in a period without impairments: the plan is prorated in
                    // the acquisition year and in the period where depreciation began; elsewhere
                    // the full plan is used.
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {
                        if (wg.AktuelleAfaArtHb != null && !wg.AktuelleAfaArtHb.IsGWG)
                        {
                            // Time-proportional first year when acquisition is not in the period's
                            // first month or an explicit start exists: the plan is prorated by
                            // months from start or acquisition to bis inclusive over months in the
                            // fiscal year. Example: acquisition 10 Apr, bis 31 Dec, 12-month year:
                            // 8 + 1 = 9, so 9/12 of the plan.
                            if ((wg.AnschaffungsbuchungHb.Buchungsdatum.Month != anschaffungZr.Beginn.Month || wg.UseBeginnAbschreibungHb) &&
                                hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig && !wg.IsUnterjaehrigerAltbestandHb)
                            {
                                //Baujahr, Übernahme anteilig Jahr 
                                int afaMonateImWj = bisDateZeitraum.MonateImWirtschaftsjahr;
                                int afaAbzuschreibendeMonate = 0;
                                if (wg.UseBeginnAbschreibungHb)
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                                }
                                else
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, bis) + 1;
                                }
                                planAbschreibung = CheckPlanabschreibungHr(wg, von, bis, planAbschreibung, afaMonateImWj, afaAbzuschreibendeMonate);
                            }
                            else if (wg.IsManuelleAfaHb && hgb.ErstesJahr == AfaErstesJahr.Manuell && wg.IsUnterjaehrigerAltbestandHb)
                            {
                                // Manual depreciation on intra-year existing stock with a manual
                                // first year uses the same proration from start or acquisition to
                                // bis.
                                int afaMonateImWj = bisDateZeitraum.MonateImWirtschaftsjahr;
                                int afaAbzuschreibendeMonate = 0;
                                if (wg.UseBeginnAbschreibungHb)
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                                }
                                else
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, bis) + 1;
                                }

                                planAbschreibung = CheckPlanabschreibungHr(wg, von, bis, planAbschreibung, afaMonateImWj, afaAbzuschreibendeMonate);
                            }
                            else if (wg.IsUnterjaehrigerAltbestandHb && hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                            {
                                // Intra-year existing stock with a time-proportional first year
                                // too; CheckPlanabschreibungHr scales such assets by the
                                // acquisition's remaining life instead when that life is shorter
                                // than the year.
                                int afaMonateImWj = bisDateZeitraum.MonateImWirtschaftsjahr;
                                int afaAbzuschreibendeMonate = 0;
                                if (wg.UseBeginnAbschreibungHb)
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                                }
                                else
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, bis) + 1;
                                }
                                planAbschreibung = CheckPlanabschreibungHr(wg, von, bis, planAbschreibung, afaMonateImWj, afaAbzuschreibendeMonate);
                            }
                        }
                    }
                    else
                    {
                        //Im Folgejahr
                        AfaZeitraum anschaffungsBeginnZeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(wg.BeginnAbschreibung);
                        // Later period: if the booking falls in the period where depreciation
                        // began, the asset is not a GWG and the start month differs from von's
                        // month under a time-proportional first year, the plan is prorated from
                        // start or acquisition to bis over the period length.
                        if (anschaffungsBeginnZeitraum != null)
                        {
                            if (neueBuchung.Buchungsdatum.Date >= anschaffungsBeginnZeitraum.Beginn.Date)
                            {
                                if (neueBuchung.Buchungsdatum.Date <= anschaffungsBeginnZeitraum.Ende.Date && !wg.AktuelleAfaArtHb.IsGWG)
                                {
                                    if (wg.BeginnAbschreibung.Month != von.Month && hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                                    {
                                        int afaMonateImWj = GetAbzuschreibendeMonate(von, bis) + 1;
                                        int afaAbzuschreibendeMonate = 0;
                                        if (wg.UseBeginnAbschreibungHb)
                                        {
                                            afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                                        }
                                        else
                                        {
                                            afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, bis) + 1;
                                        }
                                        planAbschreibung = CheckPlanabschreibungHr(wg, von, bis, planAbschreibung, afaMonateImWj, afaAbzuschreibendeMonate);
                                    }
                                }
                            }
                        }
                    }
                }

                // Plan rounded by Glaetten: buildings carry the cent fraction of the basis
                // booking's book value, other assets that of the linear base.
                if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                {
                    planAbschreibung = Glaetten(basisBuchung.BuchwertAktuell, planAbschreibung, wg.AktuelleAfaArtHb.GebaeudeAfa, basisBuchung.AfaKum);
                }
                else
                {
                    planAbschreibung = Glaetten(basis, planAbschreibung, wg.AktuelleAfaArtHb.GebaeudeAfa, basisBuchung.AfaKum);
                }
                // Smoothing amount booked in the period. A value above 1 is cut to its cent
                // fraction unless that fraction is 0, and the plan becomes its whole-euro part
                // plus the smoothing amount. Example: plan 1,234.60 with smoothing 3.40 gives
                // 1,234 + 0.40 = 1,234.40; a smoothing of 3.00 stays 3 and gives 1,237.
                decimal dGlaettungsabschreibung = wg.BuchungHbCollection.GetGlaettungsbetrag(von, bis);
                if (dGlaettungsabschreibung > 0)
                {
                    if (dGlaettungsabschreibung > 1)
                    {
                        decimal dumbotGlaetten = dGlaettungsabschreibung - (int)dGlaettungsabschreibung;
                        if (dumbotGlaetten != 0)
                        {
                            dGlaettungsabschreibung = dumbotGlaetten;
                        }
                    }
                    planAbschreibung = (int)planAbschreibung + dGlaettungsabschreibung;
                }
                //Determine Abschreibungssumme
                decimal bisAfaBuchung = wg.AbschreibungsBetragHb(von, neueBuchung.Buchungsdatum.AddDays(-1));
                //bei unterjährigen altbestand im anschaffungsjahr soll der schon abgeschriebene betrag abgezogen werden
                //analog bei firmen-übergabe-transfer.. dies gilt auch für restzahlungen
                if (!bisDateZeitraum.AfaTaggenau && wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis) && !wg.CheckHasBuchung(von, bis, AfaWgBuchungsart.Wertminderung))
                {
                    // bisAfaBuchung sums the depreciation booked from von to the day before the
                    // booking, which leaves out bookings on the booking day itself. For a company
                    // transfer in a month-based period, and for intra-year existing stock in its
                    // acquisition period unless manual, the depreciation carried on the
                    // acquisition booking counts as already booked.
                    bisAfaBuchung += wg.AnschaffungsbuchungHb.AfaLaufend;
                }
                if (wg.IsUnterjaehrigerAltbestandHb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) && !wg.IsManuelleAfaHb)
                {
                    bisAfaBuchung += wg.AnschaffungsbuchungHb.AfaLaufend;
                }
                //Betrag berechnen
                dPlanAfa = planAbschreibung - bisAfaBuchung;
                // dPlanAfa is what the plan still allows. A linear value above it is cut down and
                // bPlanberechnung is cleared so the result is not rounded again later. With
                // smoothing, a plan no more than 1 above the linear value replaces it. Example:
                // linear 499.30 and remaining plan 500.00 differ by 0.70, so the result becomes
                // 500.00.
                if (dPlanAfa < result)
                {
                    result = dPlanAfa;
                    bPlanberechnung = false;
                }
                else
                {
                    if (dGlaettungsabschreibung > 0)
                    {
                        if (dPlanAfa - result <= 1)
                        {
                            result = dPlanAfa;
                        }
                    }
                }
                // Day-exact periods take the remaining plan when it is higher, provided more than
                // one month is charged or the booking lies in the period's last month.
                if (bisDateZeitraum.AfaTaggenau && result < dPlanAfa)
                {
                    if (abzuschreibendeMonate > 1 || (afaMonat != null && afaMonat.IsEndeMonat))
                    {
                        result = dPlanAfa;
                        bPlanberechnung = false;
                    }
                }
            }
            //Wird Planabschreibung benutzt?
            artAfa = ArtenAfa.Keine;
            // A GWG whose last month of life is charged writes off the full book value.
            if (wg.AktuelleAfaArtHb.IsGWG && monateRestnutzung - abzuschreibendeMonate == 0)
            {
                result = basisBuchung.BuchwertAktuell;
            }
            else if (bPlanberechnung)
            {
                // The result came from the linear value and is rounded with Glaetten; for
                // non-buildings it is capped again by the remaining plan after rounding up. When
                // the plan comparison was skipped, dPlanAfa is still 0, so that cap brings a
                // positive result down to 0.
                if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                {
                    result = Glaetten(basisBuchung.BuchwertAktuell, result, wg.AktuelleAfaArtHb.GebaeudeAfa, basisBuchung.AfaKum);
                }
                else
                {
                    result = Glaetten(basis, result, wg.AktuelleAfaArtHb.GebaeudeAfa, basisBuchung.AfaKum);
                    if (result > dPlanAfa)
                    {
                        result = dPlanAfa;
                    }
                }
            }
            // Last month of life: non-GWG assets without alternative cost charge the whole book
            // value, then the reminder value stays on the books: 1 under man1Eur when the result
            // is at least 1, or ManuellerRestbuchwertHB under Manuell. Example: book value 250.40
            // under man1Eur gives 249.40.
            if ((monateRestnutzung - abzuschreibendeMonate) == 0)
            {
                if (!wg.AktuelleAfaArtHb.IsGWG && !wg.HasAlternativeAhkHb)
                {
                    result = basisBuchung.BuchwertAktuell;
                }
                if (result >= 1 && erinnerung == AfaErinnerungswert.man1Eur)
                {
                    result = result - 1;
                }
                if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    result -= wg.ManuellerRestbuchwertHB;
                }
            }
            else if (basisBuchung.BuchwertAktuell != 0 || wg.AktuelleFibuBuchung == null || wg.AktuelleFibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Zuschuss)
            {
                // Mid-life, unless the book value is 0 while the current Fibu booking is a
                // Zuschuss: a book value already at 1 under man1Eur returns -1, and under Manuell
                // the amount is cut so the manual rest value remains. Example: book value 120,
                // manual rest 100 and result 50 give 120 - 100 - 50 < 0, so the result becomes 20.
                if (erinnerung == AfaErinnerungswert.man1Eur && basisBuchung.BuchwertAktuell == 1)
                {
                    return -1;
                }
                else if (erinnerung == AfaErinnerungswert.Manuell && ((basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertHB - result) <= 0))
                {
                    result = basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertHB;
                }
            }

            //Begrenzung auf Restbuchwert:
            if (basisBuchung.BuchwertAktuell < result)
            {
                result = basisBuchung.BuchwertAktuell;
            }

            return result;
        }

        /// <summary>
        /// Overload that prorates with rounding up to whole euros.
        /// </summary>
        internal static decimal CheckPlanabschreibungHr(AfaWirtschaftsgut wg, DateTime von, DateTime bis, decimal planJahresabschreibung, int monateWJ, int monateZeitanteilig)
        {
            return CheckPlanabschreibungHr(wg, von, bis, planJahresabschreibung, monateWJ, monateZeitanteilig, false);
        }

        /// <summary>
        /// Prorates an annual Hb plan amount. A company transfer in von..bis whose acquisition
        /// booking lies on or after the last day of BeginnAbschreibung's month uses months from the
        /// start, if inside the period, or from von to bis. If bis lies in the acquisition period
        /// and the acquisition's remaining life is below monateWJ, intra-year existing stock is
        /// scaled by monateZeitanteilig over that life and other assets come back unchanged.
        /// Otherwise the factor is monateZeitanteilig / monateWJ. Results are rounded to cents,
        /// then up to whole euros unless rundeKaumfmaennisch is set.
        /// </summary>
        internal static decimal CheckPlanabschreibungHr(AfaWirtschaftsgut wg, DateTime von, DateTime bis, decimal planJahresabschreibung, int monateWJ, int monateZeitanteilig, bool rundeKaumfmaennisch)
        {
            if (wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis))
            {
                if (wg.AnschaffungsbuchungHb.Buchungsdatum >= new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, 1))
                {
                    if (wg.AnschaffungsbuchungHb.Buchungsdatum >= new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month)))
                    {
                        int mz = 0;
                        if (von <= wg.BeginnAbschreibung && bis >= wg.BeginnAbschreibung)
                        {
                            // Example: start 15 Sep inside a Jan to Dec period gives 3 + 1 = 4
                            // months; a start outside the period counts the whole period from von.
                            mz = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                        }
                        else
                        {
                            mz = GetAbzuschreibendeMonate(von, bis) + 1;
                        }
                        // Example with monateWJ 12 and mz 4: plan 1,000 gives 333.333…, rounded to
                        // 333.33, then 334 when rounding up. A monateWJ of 0 makes the decimal
                        // division throw DivideByZeroException.
                        if (rundeKaumfmaennisch)
                            planJahresabschreibung = Math.Round((planJahresabschreibung * ((decimal)mz / monateWJ)), 2);
                        else
                            planJahresabschreibung = Math.Ceiling(Math.Round((planJahresabschreibung * ((decimal)mz / monateWJ)), 2));
                        return planJahresabschreibung;
                    }
                }
            }
            // Example for intra-year existing stock: plan 600, acquisition remaining life 6,
            // monateZeitanteilig 4 give 600 * 4 / 6 = 400. A remaining life of 0 makes that
            // division throw DivideByZeroException.
            if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, bis) && wg.AnschaffungsbuchungHb.MonateRestnutzung < monateWJ)
            {
                if (wg.IsUnterjaehrigerAltbestandHb)
                {
                    if (rundeKaumfmaennisch)
                        planJahresabschreibung = Math.Round((planJahresabschreibung * ((decimal)monateZeitanteilig / wg.AnschaffungsbuchungHb.MonateRestnutzung)), 2);
                    else
                        planJahresabschreibung = Math.Ceiling(Math.Round((planJahresabschreibung * ((decimal)monateZeitanteilig / wg.AnschaffungsbuchungHb.MonateRestnutzung)), 2));
                }
                return planJahresabschreibung;
            }

            // Regular case. Example: plan 1,000 for 5 of 12 months is 416.666…, rounded to 416.67
            // and then up to 417; with commercial rounding it stays 416.67.
            if (rundeKaumfmaennisch)
                planJahresabschreibung = Math.Round((planJahresabschreibung * ((decimal)monateZeitanteilig / monateWJ)), 2);
            else
                planJahresabschreibung = Math.Ceiling(Math.Round((planJahresabschreibung * ((decimal)monateZeitanteilig / monateWJ)), 2));
            return planJahresabschreibung;
        }

        /// <summary>
        /// Overload of the Sb proration that rounds up to whole euros.
        /// </summary>
        internal static decimal CheckPlanabschreibungSr(AfaWirtschaftsgut wg, DateTime von, DateTime bis, decimal planJahresabschreibung, int monateWJ, int monateZeitanteilig)
        {
            return CheckPlanabschreibungSr(wg, von, bis, planJahresabschreibung, monateWJ, monateZeitanteilig, false);
        }

        /// <summary>
        /// Sb counterpart of CheckPlanabschreibungHr with the same three cases and rounding,
        /// reading the Sb acquisition booking, the Sb transfer check and the Sb flag for intra-year
        /// existing stock.
        /// </summary>
        internal static decimal CheckPlanabschreibungSr(AfaWirtschaftsgut wg, DateTime von, DateTime bis, decimal planJahresabschreibung, int monateWJ, int monateZeitanteilig, bool rundeKaumfmaennisch)
        {
            if (wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis))
            {
                if (wg.AnschaffungsbuchungSb.Buchungsdatum >= new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, 1))
                {
                    if (wg.AnschaffungsbuchungSb.Buchungsdatum >= new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month)))
                    {
                        int mz = 0;
                        if (von <= wg.BeginnAbschreibung && bis >= wg.BeginnAbschreibung)
                        {
                            mz = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                        }
                        else
                        {
                            mz = GetAbzuschreibendeMonate(von, bis) + 1;
                        }
                        if (rundeKaumfmaennisch)
                            planJahresabschreibung = Math.Round((planJahresabschreibung * ((decimal)mz / monateWJ)), 2);
                        else
                            planJahresabschreibung = Math.Ceiling(Math.Round((planJahresabschreibung * ((decimal)mz / monateWJ)), 2));
                        return planJahresabschreibung;
                    }
                }
            }
            if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, bis) && wg.AnschaffungsbuchungSb.MonateRestnutzung < monateWJ)
            {
                if (wg.IsUnterjaehrigerAltbestandSb)
                {
                    if (rundeKaumfmaennisch)
                        planJahresabschreibung = Math.Round((planJahresabschreibung * ((decimal)monateZeitanteilig / wg.AnschaffungsbuchungSb.MonateRestnutzung)), 2);
                    else
                        planJahresabschreibung = Math.Ceiling(Math.Round((planJahresabschreibung * ((decimal)monateZeitanteilig / wg.AnschaffungsbuchungSb.MonateRestnutzung)), 2));
                }
                return planJahresabschreibung;
            }
            if (rundeKaumfmaennisch)
                planJahresabschreibung = Math.Round((planJahresabschreibung * ((decimal)monateZeitanteilig / monateWJ)), 2);
            else
                planJahresabschreibung = Math.Ceiling(Math.Round((planJahresabschreibung * ((decimal)monateZeitanteilig / monateWJ)), 2));
            return planJahresabschreibung;
        }

        /// <summary>
        /// Returns the unrounded linear amount for abzuschreibendeMonate. Takeover-value assets use
        /// the manual amount or the carried yearly amount prorated to the months; manual assets use
        /// GetAfaManuellHb; otherwise buildings take prozLin percent of the base per year and other
        /// assets spread the base evenly over the remaining life, by days in day-exact periods with
        /// more than one month and by months elsewhere.
        /// </summary>
        private static decimal GetLinearWertHb(
       AfaZeitraum zr,
       AfaBuchung basisBuchung,
       AfaBuchung neueBuchung,
       AfaWirtschaftsgut wg,
       DateTime von,
       DateTime bis,
       ref ArtenAfa artAfa,
       ref int monateRestnutzung,
       decimal prozLin,
       decimal basis,
       int abzuschreibendeMonate,
       AfaErinnerungswert erinnerung)
        {
            decimal jahresAbschreibung = 0;


            DateTime buchungsdatum = basisBuchung.Buchungsdatum;
            decimal abzuschreibendeTage = 0;
            decimal dShouldTage = 0;
            // Day-exact periods: dShouldTage is the remaining life in days at the basis booking
            // date, and abzuschreibendeTage are the days the period reports for the counted months
            // up to the booking.
            if (zr.AfaTaggenau)
            {
                dShouldTage = wg.GetTageRndAtDateHb(buchungsdatum, false);
                abzuschreibendeTage = zr.GetTageAbzuschreiben(neueBuchung.Buchungsdatum, abzuschreibendeMonate);
            }
            // A disposal basis adds the months counted back onto the remaining life and the days
            // onto the target days; because monateRestnutzung is passed by ref, the caller
            // continues with the raised value.
            if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang_HB_SB)
            {
                monateRestnutzung = monateRestnutzung + abzuschreibendeMonate;
                dShouldTage += abzuschreibendeTage;
            }
            if (wg.AfaAusUebernahmeWertHb)
            {
                if (wg.IsManuelleAfaHb)
                {
                    jahresAbschreibung = GetAfaManuellHb(basisBuchung, neueBuchung, wg, von, bis, abzuschreibendeMonate);
                }
                else
                {
                    jahresAbschreibung = SetUebernahmeAfaHb(basisBuchung, wg, ref artAfa, abzuschreibendeMonate, monateRestnutzung, erinnerung);
                    // Prorates the yearly takeover amount over the period's months. Example: 2,400
                    // per year and 4 months of a 12-month period give 2,400 * 4 / 12 = 800.
                    jahresAbschreibung *= (decimal)abzuschreibendeMonate / (GetAbzuschreibendeMonate(von, bis) + 1);
                }
            }
            else if (wg.IsManuelleAfaHb)
            {
                jahresAbschreibung = GetAfaManuellHb(basisBuchung, neueBuchung, wg, von, bis, abzuschreibendeMonate);
            }
            else
            {
                // Day-exact with more than one month: buildings get the yearly percentage of the
                // base times target days over the year's target days, rounded up; other assets get
                // base / target days * days charged. Example: base 3,650 with 730 target days and
                // 181 days charged gives 905.
                if (zr.AfaTaggenau && abzuschreibendeMonate > 1)
                {
                    if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                    {
                        jahresAbschreibung = Math.Ceiling((basis / 100 * prozLin) * (dShouldTage / zr.ShouldDaysAfaWirtschaftjahr));
                    }
                    else
                    {
                        jahresAbschreibung = basis / dShouldTage * abzuschreibendeTage;
                    }
                }
                else
                {
                    // Month-based. Building example: base 300,000 at 2 percent for 6 months gives
                    // ceiling(6,000 * 6 / 12) = 3,000. Other assets: base 10,000 with 40 months
                    // left and 12 months charged give 10,000 / 40 * 12 = 3,000.
                    if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                    {
                        jahresAbschreibung = Math.Ceiling((basis / 100 * prozLin) * (new decimal(abzuschreibendeMonate) / 12));
                    }
                    else
                    {
                        jahresAbschreibung = (basis / monateRestnutzung) * abzuschreibendeMonate;
                    }
                }
            }

            return jahresAbschreibung;
        }

        /// <summary>
        /// Amount from the takeover value: the AfaLaufend carried on the Hb acquisition booking.
        /// When the counted months reach the remaining life, non-GWG assets take the whole book
        /// value instead, and man1Eur keeps 1 back; artAfa is reset to Keine.
        /// </summary>
        private static decimal SetUebernahmeAfaHb(AfaBuchung basisBuchung, AfaWirtschaftsgut wg, ref ArtenAfa artAfa, int abzuschreibendeMonate, int monateRestnutzung, AfaErinnerungswert erinnerung)
        {
            decimal monateZeitanteilig = 0;
            artAfa = ArtenAfa.Keine;
            monateZeitanteilig = wg.AnschaffungsbuchungHb.AfaLaufend;
            if ((monateRestnutzung - abzuschreibendeMonate) == 0)
            {
                if (!wg.AktuelleAfaArtHb.IsGWG)
                {
                    monateZeitanteilig = basisBuchung.BuchwertAktuell;
                }
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    monateZeitanteilig -= 1;
                }
            }
            return monateZeitanteilig;
        }

        /// <summary>
        /// Sb counterpart of SetUebernahmeAfaHb; at the end of life it also keeps
        /// ManuellerRestbuchwertSB back under the Manuell reminder setting.
        /// </summary>
        private static decimal SetUebernahmeAfaSb(AfaBuchungEStG basisBuchung, AfaWirtschaftsgut wg, ref ArtenAfa artAfa, int abzuschreibendeMonate, int monateRestnutzung, AfaErinnerungswert erinnerung)
        {
            decimal monateZeitanteilig = 0;
            artAfa = ArtenAfa.Keine;
            monateZeitanteilig = wg.AnschaffungsbuchungSb.AfaLaufend;
            if ((monateRestnutzung - abzuschreibendeMonate) == 0)
            {
                if (!wg.AktuelleAfaArtSb.IsGWG)
                {
                    monateZeitanteilig = basisBuchung.BuchwertAktuell;
                }
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    monateZeitanteilig -= 1;
                }
                else if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    monateZeitanteilig -= wg.ManuellerRestbuchwertSB;
                }
            }
            return monateZeitanteilig;
        }

        /// <summary>
        /// Manual depreciation: the yearly amount is last period's booked Hb depreciation when
        /// positive, otherwise the acquisition booking's AfaLaufend. A full period returns it
        /// unchanged, a partial one prorates by months. Example: last year 1,200, AfaLaufend 1,000,
        /// 6 of 12 months give 1,200 * 6 / 12 = 600. Null arguments throw ArgumentNullException.
        /// </summary>
        private static decimal GetAfaManuellHb(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg, DateTime von, DateTime bis, int abzuschreibendeMonate)
        {
            if (basisBuchung == null)
                throw new ArgumentNullException("basisBuchung");
            if (neueBuchung == null)
                throw new ArgumentNullException("neueBuchung");
            if (wg == null)
                throw new ArgumentNullException("wg");


            decimal tempAfa = decimal.Zero;
            // Months in von..bis counting both ends: Jan to Dec gives 11 + 1 = 12.
            int maxMonateJhr = GetAbzuschreibendeMonate(von, bis) + 1;
            decimal prevWjAfaLf = decimal.Zero;
            AfaZeitraum neuesZeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(neueBuchung.Buchungsdatum);
            AfaZeitraum vorhZeitraum = null;
            if (neuesZeitraum != null)
            {
                vorhZeitraum = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(neuesZeitraum);
            }


            if (vorhZeitraum != null)
            {
                prevWjAfaLf = wg.AbschreibungsBetragHb(vorhZeitraum.Beginn, vorhZeitraum.Ende);
            }
            if (maxMonateJhr == abzuschreibendeMonate)
            {
                if (prevWjAfaLf > 0)
                {
                    tempAfa = prevWjAfaLf;
                }
                else
                {
                    tempAfa = wg.AnschaffungsbuchungHb.AfaLaufend;
                }
            }
            else
            {
                // In a partial period last year's amount is used when it is positive and at least
                // AfaLaufend; otherwise AfaLaufend is prorated.
                if (prevWjAfaLf > 0 && prevWjAfaLf >= wg.AnschaffungsbuchungHb.AfaLaufend)
                {
                    tempAfa = (prevWjAfaLf) * ((decimal)abzuschreibendeMonate / maxMonateJhr);
                }
                else
                {
                    tempAfa = ((wg.AnschaffungsbuchungHb.AfaLaufend)) * ((decimal)abzuschreibendeMonate / maxMonateJhr);
                }
            }
            return tempAfa;
        }

        /// <summary>
        /// Sb counterpart of GetAfaManuellHb, reading last period's Sb depreciation and the Sb
        /// acquisition booking.
        /// </summary>
        private static decimal GetAfaManuellSb(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg, DateTime von, DateTime bis, int abzuschreibendeMonate)
        {
            if (basisBuchung == null)
                throw new ArgumentNullException("basisBuchung");
            if (neueBuchung == null)
                throw new ArgumentNullException("neueBuchung");
            if (wg == null)
                throw new ArgumentNullException("wg");


            decimal tempAfa = decimal.Zero;
            int maxMonateJhr = GetAbzuschreibendeMonate(von, bis) + 1;
            decimal prevWjAfaLf = decimal.Zero;
            AfaZeitraum neuesZeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(neueBuchung.Buchungsdatum);
            AfaZeitraum vorhZeitraum = null;
            if (neuesZeitraum != null)
            {
                vorhZeitraum = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(neuesZeitraum);
            }


            if (vorhZeitraum != null)
            {
                prevWjAfaLf = wg.AbschreibungsBetragSb(vorhZeitraum.Beginn, vorhZeitraum.Ende);
            }
            if (maxMonateJhr == abzuschreibendeMonate)
            {
                if (prevWjAfaLf > 0)
                {
                    tempAfa = prevWjAfaLf;
                }
                else
                {
                    tempAfa = wg.AnschaffungsbuchungSb.AfaLaufend;
                }
            }
            else
            {
                if (prevWjAfaLf > 0 && prevWjAfaLf >= wg.AnschaffungsbuchungSb.AfaLaufend)
                {
                    tempAfa = (prevWjAfaLf) * ((decimal)abzuschreibendeMonate / maxMonateJhr);
                }
                else
                {
                    tempAfa = ((wg.AnschaffungsbuchungSb.AfaLaufend)) * ((decimal)abzuschreibendeMonate / maxMonateJhr);
                }
            }
            return tempAfa;
        }

        /// <summary>
        /// Difference in calendar months between two dates, ignoring the day of month, and 0 when
        /// bis lies before von. Example: 31 Mar to 1 May gives 2; 15 Nov 2023 to 10 Feb 2024 gives
        /// 12 + (2 - 11) = 3. The start month is not counted, which is why callers add 1 for an
        /// inclusive count.
        /// </summary>
        private static int GetAbzuschreibendeMonate(DateTime von, DateTime bis)
        {
            int nr = ((12 * (bis.Year - von.Year)) + (bis.Month - von.Month));
            if (nr >= 0)
            {
                return nr;
            }
            return 0;
        }

        /// <summary>
        /// Overload for Sb callers that do not need the depreciation base.
        /// </summary>
        internal static decimal GetAbschreibungSB(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate)
        {
            decimal basis = decimal.Zero;
            return GetAbschreibungSB(basisBuchung, neueBuchung, wg, est, von, bis, anschaffungZr, ref artAfa, ref abgeschriebeneMonate, ref basis);
        }

        /// <summary>
        /// Sb counterpart of GetAbschreibung on AfaBuchungEStG and EStG settings. It differs in
        /// several places: a disposal basis may proceed with zero remaining life and reports 0
        /// months, building bases also deduct acquisition reductions and every earlier grant,
        /// Sonder-AfA is added back without the HrWieSr condition, income-tax assets match the
        /// acquisition year by assessment year, smoothing is dropped for the year's own
        /// depreciation booking, and a building result of -1 in mid-life becomes 0.
        /// </summary>
        internal static decimal GetAbschreibungSB(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate, ref decimal basis)
        {
            int monateRestnutzung = basisBuchung.MonateRestnutzung;

            AfaWirtschaftsgutChanges chd = null;
            // Same change lookup as in Hb, with the Sb remaining life and the RndSb flag.
            var changedIndicator = AfaWirtschaftsgutChanges.SetValidWirtschaftsgutChangesSb(wg, bis, basisBuchung, neueBuchung);
            if (changedIndicator != null)
            {
                monateRestnutzung = changedIndicator.Item2; chd = changedIndicator.Item1;
            }

            // Unlike Hb, a disposal (Abgang) basis passes with zero remaining life;
            // GetLinearWertSb then raises the life by the months counted.
            if (monateRestnutzung == 0 && basisBuchung.AfaBuchungsart != AfaWgBuchungsart.Abgang_HB_SB)
            {
                return 0;
            }
            //Wenn Beginn AfA auf echtes Datum gesetzt, dann keine AfA berechnen bevor Beginn ist
            if (wg.UseBeginnAbschreibungSb && neueBuchung.Buchungsdatum < wg.BeginnAbschreibung)
            {
                // Before the explicit depreciation start the method returns 0 and, unlike Hb,
                // leaves artAfa unchanged.
                return 0;
            }
            if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebergabe && basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe && neueBuchung.Buchungsdatum < basisBuchung.Buchungsdatum)
            {
                artAfa = ArtenAfa.Keine;
                return -1;
            }
            decimal result = 0;
            decimal dPlanAfa = decimal.Zero;
            decimal dProzLin = decimal.Zero;
            basis = decimal.Zero;
            bool bPlanberechnung = true;
            decimal monateZeitanteilig = 0;
            int abzuschreibendeMonate = 0;
            // Reminder value from the asset's tax setting, or LetztesJahr of the EStG settings
            // when that is Unbekannt.
            AfaErinnerungswert erinnerung = wg.Erinnerungswert == AfaErinnerungswert.Unbekannt ? est.LetztesJahr : wg.Erinnerungswert;

            if (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Wertaufholung && neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Wertzuschreibung)
            {
                if ((erinnerung == AfaErinnerungswert.man1Eur && basisBuchung.BuchwertAktuell == 1) ||
            (erinnerung == AfaErinnerungswert.Manuell && basisBuchung.BuchwertAktuell == wg.ManuellerRestbuchwertSB))
                {
                    // Same -1 stop as in Hb, checked against ManuellerRestbuchwertSB and later Sb
                    // bookings.
                    if (!wg.CheckHasBuchung(von, bis, AfaWgBuchungsart.Gebaeude_Abschreibung) && neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && !wg.ExistBuchungNachDatumSb(neueBuchung.Buchungsdatum))
                    {
                        artAfa = ArtenAfa.Keine;
                        return -1;
                    }
                }
            }
            //Zeitraum holen für bis
            AfaZeitraum bisDateZeitraum = null;
            //Mandant darf nicht null sein
            if (wg.StammMandant != null)
            {
                bisDateZeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(bis);
                if (bisDateZeitraum == null)
                {
                    bisDateZeitraum = wg.StammMandant.TempZeitraumCollection.GetZeitraumByDate(bis);
                }
            }
            bool rumpfmonatSetted = false;
            AfaMonat afaMonat = null;
            //gebäude afa
            if (wg.AktuelleAfaArtSb.GebaeudeAfa)
            {
                // Building base: cost or alternative cost, less the acquisition booking's
                // AHKAbzugsbetrag and the summed additional Sb cost reductions, before the special
                // write-off and Zuschreibung adjustments.
                basis = wg.HasAlternativeAhkSb ? basisBuchung.AHKAlternativ : basisBuchung.AHK;
                basis = basis - (wg.AnschaffungsbuchungSb.AHKAbzugsbetrag + wg.ZusaetzlicheAhkMinderungen.SummeZusaetzlicheAhkMinderungenBetragSb);
                AfaBuchungEStG sonderAfaAbziehen = wg.FindBuchungSb(DateTime.MinValue, neueBuchung.Buchungsdatum.Date, AfaWgBuchungsart.Sonderabschreibung);
                if (sonderAfaAbziehen != null)
                {
                    if (sonderAfaAbziehen.Buchungsdatum.Date < neueBuchung.Buchungsdatum.Date)
                    {
                        basis -= sonderAfaAbziehen.AusserPlanAfA;
                    }
                }
                AfaBuchungEStG sonderZuschreibungAddieren = wg.FindBuchungSb(DateTime.MinValue, neueBuchung.Buchungsdatum.Date, AfaWgBuchungsart.Zuschreibung);
                if (sonderZuschreibungAddieren != null)
                {
                    if (sonderZuschreibungAddieren.Buchungsdatum.Date < neueBuchung.Buchungsdatum.Date)
                    {
                        basis += sonderZuschreibungAddieren.ZuschreibungenWj;
                    }
                }
                // Every Zuschuss found up to the booking day and dated strictly before it reduces
                // the base by its AHKAbzugsbetrag.
                foreach (AfaBuchungEStG olSonderAbzuziehen in wg.FindBuchungenSb(DateTime.MinValue, neueBuchung.Buchungsdatum.Date, AfaWgBuchungsart.Zuschuss))
                {
                    if (olSonderAbzuziehen != null)
                    {
                        if (olSonderAbzuziehen.Buchungsdatum.Date < neueBuchung.Buchungsdatum.Date)
                        {
                            basis = basis - olSonderAbzuziehen.AHKAbzugsbetrag;
                        }
                    }
                }
                //Jahresabschreibungsbetrag mit EStG berechnen
                if (est.Abschreibungsdauer == wg.AfaMonate || ((chd != null && (chd.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb) && neueBuchung.Buchungsdatum >= chd.GeaendertAb))
                {
                    // The EStG maximum rate applies when the asset's life equals the EStG
                    // Abschreibungsdauer or a changed Sb life is in force; otherwise 100 / years,
                    // and 0 for a life of 0.
                    dProzLin = est.DegAfaMaxProzent;
                }
                else
                {
                    if (wg.AfaMonate == 0)
                    {
                        dProzLin = 0;
                    }
                    else
                    {
                        // Example: AfaMonate 400 gives 400 / 12 ≈ 33.33 years and a rate of 3
                        // percent.
                        dProzLin = 100 / ((decimal)wg.AfaMonate / 12);
                    }
                }

            }
            else if (neueBuchung.BuchwertAktuell > decimal.Zero)
            {
                if (wg.CheckHasBuchung(DateTime.MinValue, neueBuchung.Buchungsdatum, AfaWgBuchungsart.Wertminderung) &&
                    Anz_Nachkomma(neueBuchung.BuchwertAktuell) > 2)
                {
                    // Rounds a base with more than two decimals to cents after an impairment, as
                    // in Hb.
                    basis = Math.Round(neueBuchung.BuchwertAktuell, 2);
                }
                else
                {
                    basis = neueBuchung.BuchwertAktuell;
                }
                //wird für anlagen die nicht vom wj ausgehen gebraucht
                if (neueBuchung.Buchungsdatum <= basisBuchung.SonderafaStichtag)
                {
                    // Sonder-AfA booked up to the cut-off date is added back here without a
                    // HrWieSr test; the cent correction works as in Hb.
                    decimal SonderAfaRestanteil = decimal.Zero;
                    decimal fhAHK = decimal.Zero;
                    decimal fhKumAfa = decimal.Zero;
                    fhAHK = basisBuchung.AHK - (int)basisBuchung.AHK;
                    fhKumAfa = basisBuchung.AfaKum - (int)basisBuchung.AfaKum;

                    if (basisBuchung.SonderafaGebucht - (int)basisBuchung.SonderafaGebucht > 0)
                    {
                        SonderAfaRestanteil = fhAHK - fhKumAfa;
                    }
                    basis += (basisBuchung.SonderafaGebucht - SonderAfaRestanteil);
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage
                        || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe
                        || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
            {
                basis = neueBuchung.AHK;
            }
            else
            {
                basis = neueBuchung.BuchwertAktuell;
            }
            // Acquisition-year test: by date for assets that are not income-tax assets, by the
            // booking's ZeitraumEst against the acquisition period's Veranlagungsjahr for
            // income-tax assets.
            if ((!wg.IsEinkommensteuer && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                || (wg.IsEinkommensteuer && neueBuchung.ZeitraumEst == anschaffungZr.Veranlagungsjahr))
            {
                //Wenn im ersten Jahr Beginn der Abschreibung nicht auf null,
                //Rumpfmonat oder Taggenau dann soll Monatsanteile aufgeschlagen werden
                if (wg.BeginnAbschreibung.Month != anschaffungZr.Beginn.Month && est.ErstesJahr == AfaErstesJahr.Zeitanteilig ||
                    wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis) ||
                    anschaffungZr.AfaTaggenau ||
                    wg.IsUnterjaehrigerAltbestandSb)
                {
                    //VZ 2008
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                    {
                        // Entered under the same first-year condition as in Hb, read with &&
                        // before ||; a depreciation-type basis counts the whole months between the
                        // two dates, and an Umbuchung one month later gets 0.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                        {
                            if (abzuschreibendeMonate == 1)
                            {
                                abzuschreibendeMonate = 0;
                            }
                        }
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                    {
                        // Impairment basis: as in Hb, plus the current month with TeilwertAktMonat
                        // for non-impairment bookings.
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        }
                        else
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        // Latest relevant Sb booking, with the saved Sb acquisition booking as
                        // fallback; here Zugang_Gwg counts among the bookings strictly before the
                        // booking day.
                        AfaBuchungEStG letzteBuchung = GetLetzteAbschreibungsbuchungSB(neueBuchung, wg.BuchungSbCollection);
                        if (letzteBuchung == null && wg.AnschaffungsbuchungSb != null && wg.AnschaffungsbuchungSb.Id > 0)
                            letzteBuchung = wg.AnschaffungsbuchungSb;
                        if (letzteBuchung != null)
                        {
                            // Value changes count from the takeover basis, the last takeover
                            // booking or BeginnAbschreibung, plus the current month with
                            // TeilwertAktMonat.
                            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung ||
                              neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                            {
                                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                                else if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                                         letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                                else
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                            }
                            else if ((letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang_HB_SB &&
                                     letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Einlage &&
                                     letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebernahme &&
                                     letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebergabe &&
                                     letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang_Gwg) &&
                                     neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung)
                            {
                                // Plain depreciation after a non-acquisition booking: months in
                                // between plus one. Example: last booking in March, new booking in
                                // June gives 4.
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                                if (abzuschreibendeMonate == 0)
                                {
                                    abzuschreibendeMonate++;
                                }
                            }
                            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung ||
                                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
                                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_AHK_Aufloesung ||
                                     (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && basisBuchung.Umbuchung > 0))
                            {
                                // Follow-up cost: same counting as in Hb, with Zugang_Gwg also
                                // treated as an acquisition when the month is added.
                                if (letzteBuchung.Buchungsdatum > neueBuchung.Buchungsdatum)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(neueBuchung.Buchungsdatum, letzteBuchung.Buchungsdatum);
                                }
                                else
                                {
                                    if (wg.UseBeginnAbschreibungSb)
                                    {
                                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                                        if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                                        {
                                            abzuschreibendeMonate++;
                                        }
                                    }
                                    else
                                    {
                                        abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                                    }
                                }
                                if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                                    letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                                    letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                                    letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                                    letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
                                {
                                    if (!wg.UseBeginnAbschreibungSb)
                                    {
                                        abzuschreibendeMonate++;
                                    }
                                }
                                else
                                {
                                    if (GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) == 0)
                                    {
                                        abzuschreibendeMonate++;
                                    }
                                }
                            }
                            else
                            {
                                // Unlike Hb, acquisition-type bases here also include
                                // AHK_Minderung and Abgang_HB_SB; the count starts at the explicit
                                // start and grows by one at most.
                                if ((basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AHK_Minderung ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang_HB_SB ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg) &&
                                    wg.UseBeginnAbschreibungSb)
                                {
                                    bool futureUsed = false;
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                                    if (!wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis) && abzuschreibendeMonate > 0 && wg.AnschaffungsbuchungSb.Buchungsdatum <= wg.BeginnAbschreibung)
                                    {
                                        abzuschreibendeMonate += 1;
                                        futureUsed = true;
                                    }
                                    if (!futureUsed && neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                                    {
                                        abzuschreibendeMonate++;
                                    }
                                }
                                else if (GetAbzuschreibendeMonate(neueBuchung.Buchungsdatum, anschaffungZr.Ende) == 0)
                                {
                                    // Booking in the last month of the acquisition period: from
                                    // the last booking to the period end inclusive, capped at the
                                    // months of the bis period or 12.
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, anschaffungZr.Ende) + 1;
                                    int monateWj = bisDateZeitraum != null ? bisDateZeitraum.MonateImWirtschaftsjahr : 12;
                                    if (abzuschreibendeMonate > monateWj)
                                        abzuschreibendeMonate = monateWj;
                                    //Bei Rumpfwjs Buchung erfassen wird die AFA anteilig zum Zeitraum berechnet.
                                }
                                else
                                {
                                    // Otherwise the month difference to the last booking, at least
                                    // one.
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                                    if (abzuschreibendeMonate == 0)
                                    {
                                        abzuschreibendeMonate++;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                {
                    // Acquisition year without time-proportional first year: months since the
                    // depreciation basis, one fewer for a negative Umbuchung unless
                    // IndividuelleRestnutzung, held at 0 or above.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                    {
                        if (est.Folgejahre != ArtenAfa.IndividuelleRestnutzung)
                        {
                            if (neueBuchung.Umbuchung < 0)
                            {
                                abzuschreibendeMonate--;
                            }
                        }
                        if (abzuschreibendeMonate < 0)
                        {
                            abzuschreibendeMonate = 0;
                        }
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                {
                    // Impairment basis or Wertzuschreibung booking: plain difference for
                    // impairments, plus the current month with TeilwertAktMonat otherwise.
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                }
                else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung ||
                        neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung ||
                        neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                {
                    // Value change after another basis: months since the acquisition period began,
                    // plus the current month with TeilwertAktMonat.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(anschaffungZr.Beginn, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                }
                else
                {
                    //hier wird berechnet, selbst bei gwg wenn kumulation für folge-afa
                    if (!wg.AktuelleAfaArtSb.IsGWG &&
                        (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_AHK_Aufloesung))
                    {
                        // Follow-up cost on a non-GWG asset: start at the takeover date or the
                        // explicit start for takeover acquisitions, at BeginnAbschreibung
                        // otherwise.
                        if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                            wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
                        {
                            if (!wg.UseBeginnAbschreibungSb)
                            {
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, neueBuchung.Buchungsdatum);
                            }
                            else
                            {
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                            }
                        }
                        else
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        }

                        // The acquisition month is then counted in, with the same explicit-start
                        // rule as in Hb.
                        if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                            wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                            wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                            wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                            wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
                        {
                            if (abzuschreibendeMonate == 0 && wg.UseBeginnAbschreibungSb)
                            {
                                if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                                {
                                    abzuschreibendeMonate++;
                                }
                                else
                                {
                                    abzuschreibendeMonate = 0;
                                }
                            }
                            else
                            {
                                abzuschreibendeMonate++;
                            }
                        }
                        else if (GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, neueBuchung.Buchungsdatum) == 0)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else if (!wg.AktuelleAfaArtSb.IsGWG && wg.UseBeginnAbschreibungSb &&
                        (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AHK_Minderung ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                         basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg))
                    {
                        // Acquisition basis with explicit start on a non-GWG asset; unlike Hb this
                        // list holds AHK_Minderung and leaves Einlage out. Months from the start
                        // plus one, a zero count becoming 1 from the start day on.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        if (wg.UseBeginnAbschreibungSb && abzuschreibendeMonate == 0)
                        {
                            if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                            {
                                abzuschreibendeMonate++;
                            }
                            else
                            {
                                abzuschreibendeMonate = 0;
                            }
                        }
                        else
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else if (wg.AktuelleAfaArtSb.IsGWG && !wg.AktuelleAfaArtSb.IsPoolGwg)
                    {
                        // Single low-value asset: months from period start including the booking
                        // month.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                    }
                    else if (wg.AktuelleAfaArtSb.IsGWG && wg.AktuelleAfaArtSb.IsPoolGwg)
                    {
                        // Pooled low-value asset: 12 months for a year-end Abschreibung on bis,
                        // otherwise 12 minus the months between von and bis.
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && neueBuchung.Buchungsdatum == bis)
                        {
                            abzuschreibendeMonate = 12;
                        }
                        else
                        {
                            abzuschreibendeMonate = (12 - GetAbzuschreibendeMonate(von, bis));
                        }
                    }
                    else
                    {
                        // Default in the acquisition year: months since period start including the
                        // booking month.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                    }
                }
            }
            //VZ < 2008
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
            || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
            || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
            {
                //Wenn letzte Buchungsdatum < von wird von zeitraum von aus berechnet
                //Rumpfwj bleibt unberührt
                if (basisBuchung.Buchungsdatum < von)
                {
                    // Depreciation-type basis older than the period with at most 12 months of life
                    // left, booking in bis's month and a regular period: count from
                    // BeginnAbschreibung, inclusive once reached.
                    if (monateRestnutzung <= 12 && GetAbzuschreibendeMonate(neueBuchung.Buchungsdatum, bis) == 0 && bisDateZeitraum != null && !bisDateZeitraum.IsRumpfWirtschaftsgjahr)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                    {
                        // Value changes count from period start, plus the current month with
                        // TeilwertAktMonat.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (wg.UseBeginnAbschreibungSb && basisBuchung.Buchungsdatum < wg.BeginnAbschreibung)
                    {
                        // An explicit start after the basis booking moves the count to
                        // BeginnAbschreibung.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else
                    {
                        // Otherwise months since the basis booking with the negative-Umbuchung
                        // adjustment; a booking before bis in the basis month with less than a
                        // year left still gets one month.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                        {
                            if (est.Folgejahre != ArtenAfa.IndividuelleRestnutzung)
                            {
                                if (neueBuchung.Umbuchung < 0)
                                {
                                    abzuschreibendeMonate--;
                                }
                            }
                            if (abzuschreibendeMonate < 0)
                            {
                                abzuschreibendeMonate = 0;
                            }
                        }

                        if (abzuschreibendeMonate == 0 && monateRestnutzung < 12 && neueBuchung.Buchungsdatum < bis)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                }
                else
                {
                    // Basis inside the period: months since the basis booking with the
                    // negative-Umbuchung adjustment.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                    {
                        if (est.Folgejahre != ArtenAfa.IndividuelleRestnutzung)
                        {

                            if (neueBuchung.Umbuchung < 0)
                            {
                                abzuschreibendeMonate--;
                            }
                        }
                        if (abzuschreibendeMonate < 0)
                        {
                            abzuschreibendeMonate = 0;
                        }
                    }
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
            {
                // Impairment basis outside the first-year logic, counted as in the first-year
                // branch.
                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                }
                else
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme)
            {
                // Takeover basis: months from the explicit start or from the takeover date,
                // including the current month.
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
                // Without a last relevant Sb booking there is no reference date and the method
                // returns 0.
                AfaBuchungEStG letzteBuchung = GetLetzteAbschreibungsbuchungSB(neueBuchung, wg.BuchungSbCollection);
                if (letzteBuchung == null)
                {
                    return 0;
                }
                if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung ||
                    neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung ||
                    neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                {
                    // After an impairment, or for a reversal: the month difference, one less when
                    // the last booking had TeilwertAktMonat set.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) - 1 + (letzteBuchung.TeilwertAktMonat ? 0 : 1);
                }
                else if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                         letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung ||
                         letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung)
                {
                    // After depreciation: from the explicit start when it lies in the bis period,
                    // adding one when the booking is strictly after it; otherwise months since the
                    // last booking.
                    if (wg.UseBeginnAbschreibungSb && AfaZeitraum.IsDatuminZeitraum(bisDateZeitraum, wg.BeginnAbschreibung))
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                        if (neueBuchung.Buchungsdatum > wg.BeginnAbschreibung)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_AHK_Aufloesung)
                {
                    // Follow-up cost after an acquisition counts from the explicit start inclusive
                    // or from the acquisition with at least one month; after other bookings the
                    // difference with at least one month.
                    if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
                    {
                        if (wg.UseBeginnAbschreibungSb)
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum);
                            if (neueBuchung.Buchungsdatum >= wg.BeginnAbschreibung)
                            {
                                abzuschreibendeMonate++;
                            }
                        }
                        else
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                            if (abzuschreibendeMonate == 0)
                            {
                                abzuschreibendeMonate++;
                            }
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        if (abzuschreibendeMonate == 0)
                        {
                            abzuschreibendeMonate++;
                        }
                    }
                }
                else
                {
                    // Unlike Hb, the acquisition fallback is chosen when BeginnAbschreibung lies
                    // in a later month than Anschaffungsdatum, not by the explicit-start flag; it
                    // counts from the start inclusive.
                    if ((letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg) &&
                        GetAbzuschreibendeMonate(wg.Anschaffungsdatum, wg.BeginnAbschreibung) > 0)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                    }
                    else if (wg.AktuelleAfaArtSb.IsGWG && !wg.AktuelleAfaArtSb.IsPoolGwg)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                    }
                    else if (wg.AktuelleAfaArtSb.IsGWG && wg.AktuelleAfaArtSb.IsPoolGwg)
                    {
                        if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && neueBuchung.Buchungsdatum == bis)
                        {
                            abzuschreibendeMonate = 12;
                        }
                        else
                        {
                            abzuschreibendeMonate = (12 - GetAbzuschreibendeMonate(von, bis));
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                }

            }


            // Without a period for bis, the acquisition period is used for the day-exact steps.
            if (bisDateZeitraum == null)
            {
                bisDateZeitraum = anschaffungZr;
            }

            //Rumpfmonat
            if (bisDateZeitraum.AfaTaggenau)
            {
                // Partial start or end month of a day-exact period: a zero count becomes 1 and the
                // amount is rescaled by days, except after an impairment basis.
                afaMonat = bisDateZeitraum.AfaMonate.Find(neueBuchung.Buchungsdatum);
                if (afaMonat != null)
                {
                    if (afaMonat.IsBeginnMonat && afaMonat.IsRumpfmonat || afaMonat.IsEndeMonat && afaMonat.IsRumpfmonat)
                    {
                        if (basisBuchung.AfaBuchungsart != AfaWgBuchungsart.Wertminderung)
                        {
                            if (abzuschreibendeMonate == 0)
                            {
                                abzuschreibendeMonate++;
                                rumpfmonatSetted = true;
                            }
                            else if (abzuschreibendeMonate == 1)
                            {
                                rumpfmonatSetted = afaMonat.IsEndeMonat || afaMonat.IsBeginnMonat;
                            }
                        }
                    }
                }

            }

            //Berechnung anhand AfA-Bemessungsgrundlage (AbzuschreibendeMonate, Anschaffungszeitraum etc.)
            //wird ohne Rundung berechnet, für plan_3 gebraucht
            monateZeitanteilig = GetLinearWertSb(bisDateZeitraum, basisBuchung, neueBuchung, wg, von, bis, ref artAfa, ref monateRestnutzung, dProzLin, basis, abzuschreibendeMonate, erinnerung);
            // Partial month: rescale the linear value to actual days, or to days from
            // BeginnAbschreibung in the acquisition period with an explicit start.
            if (rumpfmonatSetted && afaMonat != null)
            {
                decimal actualAbzuschreiben1 = afaMonat.ActualDaysInAfaMonat;

                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) && wg.UseBeginnAbschreibungSb)
                {
                    actualAbzuschreiben1 = afaMonat.GetAbzuschreibendeTage(wg.BeginnAbschreibung);
                }
                else
                {
                    actualAbzuschreiben1 = afaMonat.ActualDaysInAfaMonat;
                }
                monateZeitanteilig = (monateZeitanteilig / afaMonat.ShouldDaysAfaMonat) * actualAbzuschreiben1;
            }
            // Zero or negative months give 0, abgeschriebeneMonate 0 and artAfa Keine.
            if (abzuschreibendeMonate <= 0)
            {
                abgeschriebeneMonate = 0;
                artAfa = ArtenAfa.Keine;
                return 0;
            }
            // Amount above the book value with special depreciation configured: for a disposal
            // basis with more than a year left, the amount is first recomputed from the base over
            // the last Sb booking's remaining life. If it still exceeds the book value, the book
            // value minus the reminder value is charged and, unless the new booking is itself a
            // disposal, the months jump to the remaining life.
            if (wg.AfaArtSonder != null && basisBuchung.BuchwertAktuell < monateZeitanteilig)
            {
                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang_HB_SB && monateRestnutzung > 12)
                {
                    AfaBuchungEStG temporaereBuchung0 = GetLetzteAbschreibungsbuchungSB(neueBuchung, wg.BuchungSbCollection);
                    if (temporaereBuchung0.MonateRestnutzung > 0)
                    {
                        monateZeitanteilig = (basis / temporaereBuchung0.MonateRestnutzung) * abzuschreibendeMonate;
                    }
                }

                if (wg.AfaArtSonder != null && basisBuchung.BuchwertAktuell < monateZeitanteilig)
                {
                    monateZeitanteilig = basisBuchung.BuchwertAktuell;
                    if (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Abgang_HB_SB)
                    {
                        abzuschreibendeMonate = monateRestnutzung;
                    }
                    if (erinnerung == AfaErinnerungswert.man1Eur)
                    {
                        monateZeitanteilig -= 1;
                    }
                    if (erinnerung == AfaErinnerungswert.Manuell)
                    {
                        monateZeitanteilig -= wg.ManuellerRestbuchwertSB;
                    }
                }
            }

            // Caps the months at the remaining life, which GetLinearWertSb may have raised for a
            // disposal basis.
            if (abzuschreibendeMonate > monateRestnutzung)
            {
                abzuschreibendeMonate = monateRestnutzung;
            }
            //Abgang überlässt Monate der Prev Buchung, None - Abgang stellt die Monate genauso wie gebraucht ein
            if (basisBuchung.AfaBuchungsart != AfaWgBuchungsart.Abgang_HB_SB)
            {
                abgeschriebeneMonate = abzuschreibendeMonate;
            }
            else
            {
                abgeschriebeneMonate = 0;
            }
            // The linear value is the starting result for the plan comparison.
            result = monateZeitanteilig;

            // Acquisition-type bookings skip the plan comparison; other kinds are bounded by what
            // the Sb plan still allows in this period.
            if (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang_HB_SB &&
                neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Einlage &&
                neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebernahme &&
                neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebergabe &&
                neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang_Gwg)
            {
                decimal planAbschreibung = decimal.Zero;
                // Plan from the Sb takeover value, or from PlanJahresAbschreibungsbetrag with the
                // EStG settings.
                if (wg.AfaAusUebernahmeWertSb)
                {
                    planAbschreibung = wg.AnschaffungsbuchungSb.AfaLaufend;
                }
                else
                {
                    //Plan Afa
                    planAbschreibung = PlanJahresAbschreibungsbetrag(wg, von, bis, monateRestnutzung, neueBuchung.Buchungsdatum, BetrachtungBilanz.Steuerbilanz, null, est);
                }
                int wjMonateOhneRndung = 12;
                AfaBuchungEStG afaBuchungPrevWj = null;
                // Reversals prorate the Sb plan exactly as in Hb: divisor from period length or a
                // short remaining life, numerator from start, von or acquisition plus the
                // TeilwertAktMonat month.
                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertzuschreibung)
                {
                    wjMonateOhneRndung = GetAbzuschreibendeMonate(von, bis) + 1;
                    int abzuschreibendeMonateZeitanteilig = 0;
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {
                        if (wg.AnschaffungsbuchungSb.MonateRestnutzung >= 12)
                        {
                            wjMonateOhneRndung = GetAbzuschreibendeMonate(von, bis) + 1;
                        }
                        else
                        {
                            wjMonateOhneRndung = wg.AnschaffungsbuchungSb.MonateRestnutzung;
                        }
                        if (wg.UseBeginnAbschreibungSb)
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                        else if (wg.AktuelleAfaArtSb.IsGWG)
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                        else
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        // In later periods the divisor follows last year's Sb remaining life when
                        // it was between 1 and 11 months, or the period length when it was 0 after
                        // a Zugang_dll_HB_SB basis.
                        AfaZeitraum vorhZeitraum0 = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(wg.StammMandant.AktuellerAfaZeitraum);
                        if (vorhZeitraum0 != null)
                        {
                            afaBuchungPrevWj = wg.AbschreibungSb(vorhZeitraum0.Ende);
                        }
                        if (afaBuchungPrevWj != null)
                        {
                            if (afaBuchungPrevWj.MonateRestnutzung > 0 && afaBuchungPrevWj.MonateRestnutzung < 12)
                            {
                                wjMonateOhneRndung = afaBuchungPrevWj.MonateRestnutzung;
                            }
                            else if (afaBuchungPrevWj.MonateRestnutzung == 0 && basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_dll_HB_SB)
                            {
                                wjMonateOhneRndung = GetAbzuschreibendeMonate(von, bis) + 1;
                            }
                        }
                        abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    planAbschreibung = CheckPlanabschreibungSr(wg, von, bis, planAbschreibung, wjMonateOhneRndung, abzuschreibendeMonateZeitanteilig);
                }
                else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                {
                    // Impairments prorate the Sb plan over the full period length, counting from
                    // start or acquisition in the acquisition period and from von later.
                    int wjMonateOhneRndung1 = GetAbzuschreibendeMonate(von, bis) + 1;
                    int abzuschreibendeMonateZeitanteilig = 0;
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {
                        if (wg.UseBeginnAbschreibungSb)
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                        else
                        {
                            abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        abzuschreibendeMonateZeitanteilig = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    planAbschreibung = CheckPlanabschreibungSr(wg, von, bis, planAbschreibung, wjMonateOhneRndung1, abzuschreibendeMonateZeitanteilig);
                }
                else if (!wg.CheckHasBuchung(von, bis, AfaWgBuchungsart.Wertminderung))
                {
                    // Ordinary bookings without impairment in the period prorate the Sb plan in
                    // the acquisition year and in the period where depreciation began, as in Hb.
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {
                        if (wg.AktuelleAfaArtSb != null && !wg.AktuelleAfaArtSb.IsGWG)
                        {
                            // Example: acquisition 10 Apr, bis 31 Dec, 12-month year: 8 + 1 = 9
                            // months, so 9/12 of the plan.
                            if ((wg.AnschaffungsbuchungSb.Buchungsdatum.Month != anschaffungZr.Beginn.Month || wg.UseBeginnAbschreibungSb) &&
                                est.ErstesJahr == AfaErstesJahr.Zeitanteilig && !wg.IsUnterjaehrigerAltbestandSb)
                            {
                                //Baujahr, Übernahme anteilig Jahr 
                                int afaMonateImWj = bisDateZeitraum.MonateImWirtschaftsjahr;
                                int afaAbzuschreibendeMonate = 0;
                                if (wg.UseBeginnAbschreibungSb)
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                                }
                                else
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, bis) + 1;
                                }
                                planAbschreibung = CheckPlanabschreibungSr(wg, von, bis, planAbschreibung, afaMonateImWj, afaAbzuschreibendeMonate);
                            }
                            else if (wg.IsManuelleAfaSb && est.ErstesJahr == AfaErstesJahr.Manuell && wg.IsUnterjaehrigerAltbestandSb)
                            {
                                int afaMonateImWj = bisDateZeitraum.MonateImWirtschaftsjahr;
                                int afaAbzuschreibendeMonate = 0;
                                if (wg.UseBeginnAbschreibungSb)
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                                }
                                else
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, bis) + 1;
                                }

                                planAbschreibung = CheckPlanabschreibungSr(wg, von, bis, planAbschreibung, afaMonateImWj, afaAbzuschreibendeMonate);
                            }
                            //unterjährigen altbestand
                            else if (wg.IsUnterjaehrigerAltbestandSb && est.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                            {
                                int afaMonateImWj = bisDateZeitraum.MonateImWirtschaftsjahr;
                                int afaAbzuschreibendeMonate = 0;
                                if (wg.UseBeginnAbschreibungSb)
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                                }
                                else
                                {
                                    afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, bis) + 1;
                                }
                                planAbschreibung = CheckPlanabschreibungSr(wg, von, bis, planAbschreibung, afaMonateImWj, afaAbzuschreibendeMonate);
                            }
                        }
                    }
                    else
                    {
                        //Im Folgejahr
                        AfaZeitraum anschaffungsBeginnZeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(wg.BeginnAbschreibung);
                        // Later period inside the period where depreciation began, non-GWG, start
                        // month differing from von's month: prorate from start or acquisition to
                        // bis.
                        if (anschaffungsBeginnZeitraum != null)
                        {
                            if (neueBuchung.Buchungsdatum.Date >= anschaffungsBeginnZeitraum.Beginn.Date)
                            {
                                if (neueBuchung.Buchungsdatum.Date <= anschaffungsBeginnZeitraum.Ende.Date && !wg.AktuelleAfaArtSb.IsGWG)
                                {

                                    if (wg.BeginnAbschreibung.Month != von.Month && est.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                                    {
                                        int afaMonateImWj = GetAbzuschreibendeMonate(von, bis) + 1;
                                        int afaAbzuschreibendeMonate = 0;
                                        if (wg.UseBeginnAbschreibungSb)
                                        {
                                            afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, bis) + 1;
                                        }
                                        else
                                        {
                                            afaAbzuschreibendeMonate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, bis) + 1;
                                        }
                                        planAbschreibung = CheckPlanabschreibungSr(wg, von, bis, planAbschreibung, afaMonateImWj, afaAbzuschreibendeMonate);
                                    }
                                }
                            }
                        }
                    }
                }
                // Plan rounded by Glaetten, with the book value's cents for buildings and the
                // base's cents for other assets.
                if (wg.AktuelleAfaArtSb.GebaeudeAfa)
                {
                    planAbschreibung = Glaetten(basisBuchung.BuchwertAktuell, planAbschreibung, wg.AktuelleAfaArtSb.GebaeudeAfa, basisBuchung.AfaKum);
                }
                else
                {
                    planAbschreibung = Glaetten(basis, planAbschreibung, wg.AktuelleAfaArtSb.GebaeudeAfa, basisBuchung.AfaKum);
                }
                decimal dGlaettungsabschreibung = wg.BuchungSbCollection.GetGlaettungsbetrag(von, bis);
                // glSetze is the year's depreciation booking at the period end, Abschreibung first
                // and Gebaeude_Abschreibung second. When it is the booking being computed and the
                // current Fibu booking is not a disposal, Restzahlung or Nachaktivierung, the
                // smoothing amount is dropped for this calculation.
                AfaBuchungEStG glSetze = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(bisDateZeitraum.Ende, Buchungsarten.Abschreibung);
                if (glSetze == null)
                    glSetze = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(bisDateZeitraum.Ende, Buchungsarten.Gebaeude_Abschreibung);
                if (glSetze != null && glSetze.Id == neueBuchung.Id && wg.AktuelleFibuBuchung != null &&
                    wg.AktuelleFibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Abgang_HB_SB && wg.AktuelleFibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Restzahlung &&
                    wg.AktuelleFibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Nachaktivierung)
                {
                    dGlaettungsabschreibung = 0;
                }
                if (dGlaettungsabschreibung > 0)
                {
                    // Unlike Hb, a smoothing value above 1 is replaced by its fraction even when
                    // that is 0, and it is added to the full plan instead of its whole-euro part.
                    // Example: plan 1,234.60 with smoothing 3.40 gives 1,235.00; a smoothing of
                    // 3.00 adds nothing.
                    if (dGlaettungsabschreibung > 1)
                    {
                        decimal dumbotGlaetten = dGlaettungsabschreibung - (int)dGlaettungsabschreibung;
                        dGlaettungsabschreibung = dumbotGlaetten;
                    }
                    planAbschreibung = planAbschreibung + dGlaettungsabschreibung;
                }
                //Determine Abschreibungssumme
                decimal bisAfaBuchung = wg.AbschreibungsBetragSb(von, neueBuchung.Buchungsdatum.AddDays(-1));
                //bei unterjährigen altbestand im anschaffungsjahr soll der schon abgeschriebene betrag abgezogen werden
                //analog bei firmen-übergabe-transfer.. dies gilt auch für restzahlungen
                if (!bisDateZeitraum.AfaTaggenau && wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis) && !wg.CheckHasBuchung(von, bis, AfaWgBuchungsart.Wertminderung))
                {
                    // Depreciation already booked in the period before the booking day, plus the
                    // carried acquisition amount for a month-based company transfer and for
                    // intra-year existing stock that is not manual.
                    bisAfaBuchung += wg.AnschaffungsbuchungSb.AfaLaufend;
                }
                if (wg.IsUnterjaehrigerAltbestandSb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) && !wg.IsManuelleAfaSb)
                {
                    bisAfaBuchung += wg.AnschaffungsbuchungSb.AfaLaufend;
                }
                //Betrag berechnen
                dPlanAfa = planAbschreibung - bisAfaBuchung;

                // The remaining plan caps the linear value and clears bPlanberechnung; with
                // smoothing a plan at most 1 above the linear value replaces it.
                if (dPlanAfa < result)
                {
                    result = dPlanAfa;
                    bPlanberechnung = false;
                }
                else
                {
                    if (dGlaettungsabschreibung > 0)
                    {
                        if (dPlanAfa - result <= 1)
                        {
                            result = dPlanAfa;
                        }
                    }
                }
                // Day-exact periods take the higher remaining plan when more than one month is
                // charged or the booking is in the last month.
                if (bisDateZeitraum.AfaTaggenau && result < dPlanAfa)
                {
                    if (abzuschreibendeMonate > 1 || (afaMonat != null && afaMonat.IsEndeMonat))
                    {
                        result = dPlanAfa;
                        bPlanberechnung = false;
                    }
                }
            }
            //Wird Planabschreibung benutzt?
            artAfa = ArtenAfa.Keine;
            // A GWG in its last month of life writes off the full book value.
            if (wg.AktuelleAfaArtSb.IsGWG && monateRestnutzung - abzuschreibendeMonate == 0)
            {
                result = basisBuchung.BuchwertAktuell;
            }
            else if (bPlanberechnung)
            {
                // Linear results are rounded by Glaetten, and non-buildings are capped again by
                // dPlanAfa, which stays 0 when the plan comparison was skipped.
                if (wg.AktuelleAfaArtSb.GebaeudeAfa)
                {
                    result = Glaetten(basisBuchung.BuchwertAktuell, result, wg.AktuelleAfaArtSb.GebaeudeAfa, basisBuchung.AfaKum);
                }
                else
                {
                    result = Glaetten(basis, result, wg.AktuelleAfaArtSb.GebaeudeAfa, basisBuchung.AfaKum);
                    if (result > dPlanAfa)
                    {
                        result = dPlanAfa;
                    }
                }
            }
            // Last month of life: whole book value for non-GWG assets without alternative cost,
            // minus 1 under man1Eur or minus ManuellerRestbuchwertSB under Manuell.
            if ((monateRestnutzung - abzuschreibendeMonate) == 0)
            {
                if (wg.AktuelleAfaArtSb != null && !wg.AktuelleAfaArtSb.IsGWG && !wg.HasAlternativeAhkSb)
                {
                    result = basisBuchung.BuchwertAktuell;
                }
                if (result >= 1 && erinnerung == AfaErinnerungswert.man1Eur)
                {
                    result = result - 1;
                }
                if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    result -= wg.ManuellerRestbuchwertSB;
                }
            }
            else if (basisBuchung.BuchwertAktuell != 0 || wg.AktuelleFibuBuchung == null || wg.AktuelleFibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Zuschuss)
            {
                // Mid-life: a book value of 1 under man1Eur returns -1; under Manuell the amount
                // is cut so the manual rest value remains.
                if (erinnerung == AfaErinnerungswert.man1Eur && basisBuchung.BuchwertAktuell == 1)
                {
                    return -1;
                }
                else if (erinnerung == AfaErinnerungswert.Manuell && ((basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertSB - result) <= 0))
                {
                    result = basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertSB;
                }
            }
            // For buildings whose follow-up years are Keine, a result of exactly -1 while months
            // of life remain is turned into 0.
            if (wg.AktuelleAfaArtSb.GebaeudeAfa && est.Folgejahre == ArtenAfa.Keine && result == -1 && monateRestnutzung - abzuschreibendeMonate > 0)
            {
                result = 0;
            }
            //Begrenzung auf Restbuchwert:
            if (basisBuchung.BuchwertAktuell < result)
            {
                result = basisBuchung.BuchwertAktuell;
            }

            return result;
        }

        /// <summary>
        /// Sb counterpart of GetLinearWertHb with the same cases; for buildings in day-exact
        /// periods it weights by the days of von..bis from wg.GetTage instead of the remaining-life
        /// target days.
        /// </summary>
        private static decimal GetLinearWertSb(AfaZeitraum zr
            , AfaBuchungEStG basisBuchung
            , AfaBuchungEStG neueBuchung
            , AfaWirtschaftsgut wg
            , DateTime von
            , DateTime bis
            , ref ArtenAfa artAfa
            , ref int monateRestnutzung
            , decimal prozLin
            , decimal basis
            , int abzuschreibendeMonate
            , AfaErinnerungswert erinnerung)
        {
            decimal jahresAbschreibung = decimal.Zero;

            DateTime buchungsdatum = basisBuchung.Buchungsdatum;
            decimal abzuschreibendeTage = 0;
            decimal dShouldTage = 0;
            // Target days are the Sb remaining life in days at the basis booking date; the days
            // charged come from the period for the counted months.
            if (zr.AfaTaggenau)
            {
                dShouldTage = wg.GetTageRndAtDateSb(buchungsdatum, false);
                abzuschreibendeTage = zr.GetTageAbzuschreiben(neueBuchung.Buchungsdatum, abzuschreibendeMonate);
            }
            // A disposal basis adds the counted months back to the by-ref remaining life and the
            // days to the target days.
            if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang_HB_SB)
            {
                monateRestnutzung = monateRestnutzung + abzuschreibendeMonate;
                dShouldTage += abzuschreibendeTage;
            }
            if (wg.AfaAusUebernahmeWertSb)
            {
                if (wg.IsManuelleAfaSb)
                {
                    jahresAbschreibung = GetAfaManuellSb(basisBuchung, neueBuchung, wg, von, bis, abzuschreibendeMonate);
                }
                else
                {
                    jahresAbschreibung = SetUebernahmeAfaSb(basisBuchung, wg, ref artAfa, abzuschreibendeMonate, monateRestnutzung, erinnerung);
                    // Prorates the yearly Sb takeover amount over the period's months, e.g. 2,400
                    // for 3 of 12 months gives 600.
                    jahresAbschreibung *= (decimal)abzuschreibendeMonate / (GetAbzuschreibendeMonate(von, bis) + 1);
                }
            }
            else if (wg.IsManuelleAfaSb)
            {
                jahresAbschreibung = GetAfaManuellSb(basisBuchung, neueBuchung, wg, von, bis, abzuschreibendeMonate);
            }
            else
            {
                // Day-exact with more than one month: buildings by the period's days over the
                // year's target days, rounded up; other assets base / target days * days charged.
                if (zr.AfaTaggenau && abzuschreibendeMonate > 1)
                {
                    if (wg.AktuelleAfaArtSb.GebaeudeAfa)
                    {
                        jahresAbschreibung = Math.Ceiling((basis / 100 * prozLin) * (wg.GetTage(von, bis) / zr.ShouldDaysAfaWirtschaftjahr));
                    }
                    else
                    {
                        jahresAbschreibung = basis / dShouldTage * abzuschreibendeTage;
                    }
                }
                else
                {
                    // Month-based: buildings percent per year times months / 12 rounded up, other
                    // assets base / remaining life * months.
                    if (wg.AktuelleAfaArtSb.GebaeudeAfa)
                    {
                        jahresAbschreibung = Math.Ceiling((basis / 100 * prozLin) * (new decimal(abzuschreibendeMonate) / 12));
                    }
                    else
                    {
                        jahresAbschreibung = (basis / monateRestnutzung) * abzuschreibendeMonate;
                    }
                }
            }

            return jahresAbschreibung;
        }

        /// <summary>
        /// Finds the latest booking usable as a reference date: Zugang_HB_SB, Einlage or Zugang_Gwg
        /// up to and including the new booking's date, or depreciation, impairment, takeover,
        /// immediate write-off, building depreciation or Uebergabe strictly before it. Returns null
        /// when none qualifies.
        /// </summary>
        private static AfaBuchung GetLetzteAbschreibungsbuchung(AfaBuchung neueBuchung, AfaBuchungHbCollection buchungen)
        {
            AfaBuchung result = null;
            DateTime dtAltesDatum = DateTime.MinValue;
            foreach (AfaBuchung buchung in buchungen)
            {
                if (((buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Einlage
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
                    && (buchung.Buchungsdatum >= dtAltesDatum && buchung.Buchungsdatum <= neueBuchung.Buchungsdatum))
                    ||
                    ((buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe)
                    && (buchung.Buchungsdatum >= dtAltesDatum
                    && buchung.Buchungsdatum < neueBuchung.Buchungsdatum))
                    )
                {
                    // The >= test on the date lets a later booking in enumeration order win ties
                    // on the same date.
                    dtAltesDatum = buchung.Buchungsdatum;
                    result = buchung;
                }
            }
            return result;
        }

        /// <summary>
        /// Sb counterpart of GetLetzteAbschreibungsbuchung; Zugang_Gwg counts here only when dated
        /// strictly before the new booking.
        /// </summary>
        private static AfaBuchungEStG GetLetzteAbschreibungsbuchungSB(AfaBuchungEStG neueBuchung, AfaBuchungSbCollection buchungen)
        {
            AfaBuchungEStG result = null;
            DateTime dtAltesDatum = DateTime.MinValue;
            foreach (AfaBuchungEStG buchung in buchungen)
            {
                if (((buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Einlage)
                    && (buchung.Buchungsdatum >= dtAltesDatum && buchung.Buchungsdatum <= neueBuchung.Buchungsdatum))
                    ||
                    ((buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe
                      || buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
                    && (buchung.Buchungsdatum >= dtAltesDatum
                    && buchung.Buchungsdatum < neueBuchung.Buchungsdatum))
                    )
                {
                    dtAltesDatum = buchung.Buchungsdatum;
                    result = buchung;
                }
            }
            return result;
        }

        /// <summary>
        /// Rounds a depreciation amount up to whole euros and adds the base's cent fraction, so the
        /// base's cents are written off with the amount and the remaining book value stays in whole
        /// euros. A zero amount returns 0; gebAfa and kumAfa do not change the result.
        /// </summary>
        internal static decimal Glaetten(decimal basis, decimal abschreibung, bool gebAfa, decimal kumAfa)
        {
            decimal result;

            result = Decimal.Zero;
            if (abschreibung == decimal.Zero)
            {
                return result;
            }
            decimal nachkommaBasis = decimal.Zero;
            decimal nachkommaAbschr = decimal.Zero;

            // Cent fractions by truncation toward zero; amounts beyond the int range make the
            // casts throw OverflowException.
            nachkommaBasis = basis - (int)basis;
            nachkommaAbschr = abschreibung - ((int)abschreibung);

            // Whole-euro base: the amount is rounded up. Example: base 5,000, amount 1,666.67
            // gives 1,667.
            if (nachkommaBasis == decimal.Zero)
            {
                //volle Abschreibungen
                //ist dann auch im VZ 2007 der volle Abschreibungsbetrag
                result = Math.Ceiling(abschreibung);
            }
            else if (nachkommaAbschr < nachkommaBasis)
            {
                // Base with cents: ceiling of the amount plus the base's cents. Example: base
                // 1,000.40 and amount 199.25 give 200 + 0.40 = 200.40, leaving 800.00.
                result = Math.Ceiling(abschreibung);
                result = result + Math.Round(nachkommaBasis, 2);
            }
            else
            {
                // Same result as the branch above whenever the base has positive cents; with a
                // negative base fraction only the ceiling is kept.
                result = Math.Ceiling(abschreibung);

                if (nachkommaBasis > decimal.Zero)
                {
                    result = result + Math.Round(nachkommaBasis, 2);
                }
            }
            return result;
        }

        /// <summary>
        /// Picks the depreciation cycle in which the given month count falls: orders the cycles by
        /// ZyklusIndex, adds up their ZyklusMonat and returns the first cycle whose running total
        /// exceeds abgeschriebeneMonate. Example: cycles of 12 and 24 months with 20 months done:
        /// 12 is not above 20, 36 is, so the second cycle. Returns null when the totals never
        /// exceed the count.
        /// </summary>
        private static AfaBerechnungZyklus GetZyklus(StichtagZuordnungCollection<AfaBerechnungZyklus> zyklen, int abgeschriebeneMonate)
        {
            AfaBerechnungZyklus zyklus = null;
            int tempZyklus = 0;
            zyklen.Sort(delegate(StichtagZuordnung<AfaBerechnungZyklus> x, StichtagZuordnung<AfaBerechnungZyklus> y) { return x.Eigenschaft.ZyklusIndex.CompareTo(y.Eigenschaft.ZyklusIndex); });
            foreach (StichtagZuordnung<AfaBerechnungZyklus> zuordnung in zyklen)
            {
                tempZyklus = tempZyklus + zuordnung.Eigenschaft.ZyklusMonat;
                if (tempZyklus > abgeschriebeneMonate)
                {
                    zyklus = zuordnung.Eigenschaft;
                    break;
                }
            }
            return zyklus;
        }

        /// <summary>
        /// Returns the annual plan depreciation for the period von..bis in the chosen book. It
        /// picks a basis booking, derives the cost to depreciate and the remaining life, adjusts
        /// both for bookings inside the period, and then returns either the whole cost, a yearly
        /// share prorated to the period, or, with less than 12 months left in a regular period, the
        /// whole remaining cost rounded up.
        /// </summary>
        internal static decimal PlanJahresAbschreibungsbetrag(AfaWirtschaftsgut wg, DateTime von, DateTime bis, int monateRnd, DateTime buchungsDatumNeueBuchung, BetrachtungBilanz betrachtung, AfaBerechnungHGB hgb, AfaBerechnungEStG estg)
        {
            decimal anschaffungsKosten = decimal.Zero;
            decimal wgRndDauer = decimal.Zero;
            decimal dumbAfaBetrag = decimal.Zero;

            // Asset change valid at bis for the booking date, used for the remaining life and the
            // building rate.
            var changedIndicator = AfaWirtschaftsgutChanges.GetValidWirtschaftsgutChanges(wg, bis, buchungsDatumNeueBuchung, betrachtung);
            // Period of the new booking, falling back to the temporary periods; several branches
            // below read it without a null check.
            AfaZeitraum buchungsZeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(buchungsDatumNeueBuchung);
            if (buchungsZeitraum == null)
                buchungsZeitraum = wg.StammMandant.TempZeitraumCollection.GetZeitraumByDate(buchungsDatumNeueBuchung);

            // oBasisBuchung remembers an impairment booking found in the period; it switches the
            // month count to the months after that impairment.
            object oBasisBuchung = null;
            // poolStichTag is set for takeovers from a source asset in month-based periods and
            // then drives the month count.
            DateTime poolStichTag = DateTime.MinValue;
            DateTime datumBasisBuchungHb = DateTime.MinValue;
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                // Basis booking: a Zugang_dll_HB_SB in the period, else the Hb acquisition
                // booking; one outside von..bis is replaced by the temporary basis booking or the
                // last booking before von. No basis gives 0.
                AfaBuchung basisBuchung = wg.FindBuchungHb(von, bis, AfaWgBuchungsart.Zugang_dll_HB_SB);
                if (basisBuchung == null)
                {
                    basisBuchung = wg.AnschaffungsbuchungHb;
                }
                if (basisBuchung == null)
                {
                    return new decimal(0);
                }
                else
                {
                    if (basisBuchung.Buchungsdatum < von || basisBuchung.Buchungsdatum > bis)
                    {
                        if (wg.TemporaereBasisbuchungHb != null)
                        {
                            basisBuchung = wg.TemporaereBasisbuchungHb;
                        }
                        else
                        {
                            basisBuchung = wg.LetzteBuchungHb(von.AddDays(-1));
                        }
                    }
                }
                if (basisBuchung == null)
                {
                    return new decimal(0);
                }

                // Manual depreciation uses the acquisition booking's AfaLaufend as the annual
                // plan.
                if (wg.IsManuelleAfaHb)
                {
                    return wg.AnschaffungsbuchungHb.AfaLaufend;
                }
                // Buildings take cost or alternative cost, minus an earlier Sonderabschreibung and
                // plus an earlier Zuschreibung; other assets take the book value, plus Sonder-AfA
                // booked up to the cut-off when Hb follows the tax book.
                if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                {
                    anschaffungsKosten = wg.HasAlternativeAhkHb ? basisBuchung.AHKAlternativ : basisBuchung.AHK;
                    AfaBuchung sonderAfaAbziehen = wg.FindBuchungHb(DateTime.MinValue, buchungsDatumNeueBuchung, AfaWgBuchungsart.Sonderabschreibung);
                    if (sonderAfaAbziehen != null)
                    {
                        if (sonderAfaAbziehen.Buchungsdatum.Date < buchungsDatumNeueBuchung)
                        {
                            anschaffungsKosten -= sonderAfaAbziehen.AusserPlanAfA;
                        }
                    }
                    AfaBuchung sonderZuschreibungAddieren = wg.FindBuchungHb(DateTime.MinValue, buchungsDatumNeueBuchung, AfaWgBuchungsart.Zuschreibung);
                    if (sonderZuschreibungAddieren != null)
                    {
                        if (sonderZuschreibungAddieren.Buchungsdatum.Date < buchungsDatumNeueBuchung)
                        {
                            anschaffungsKosten += sonderZuschreibungAddieren.ZuschreibungenWj;
                        }
                    }
                }
                else
                {
                    anschaffungsKosten = basisBuchung.BuchwertAktuell;
                    //Hr-Wie-Sr: bis zum Stichtag gebuchte Sonder-AfA hinzurechnen
                    if (wg.HrWieSr && buchungsDatumNeueBuchung <= basisBuchung.SonderafaStichtag)
                    {
                        anschaffungsKosten += basisBuchung.SonderafaGebucht;
                    }
                }

                datumBasisBuchungHb = basisBuchung.Buchungsdatum;

                // Remaining life from GetRndHb, which prefers a changed Hb life from its effective
                // date on.
                wgRndDauer = GetRndHb(buchungsDatumNeueBuchung, changedIndicator, basisBuchung, wg);

                // Bookings dated inside von..bis adjust the cost; the new booking's own date is
                // not a limit here except for impairments.
                foreach (AfaBuchung buchung in wg.BuchungHbCollection)
                {
                    if (von <= buchung.Buchungsdatum
                    && bis >= buchung.Buchungsdatum)
                    {
                        // Restzahlung and Nachaktivierung add their Zugang amount.
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung)
                        {
                            anschaffungsKosten += buchung.Zugang;
                        }
                        // AHK_Minderung and Zuschuss subtract their AHKAbzugsbetrag.
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.AHK_Minderung
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.Zuschuss)
                        {
                            anschaffungsKosten -= buchung.AHKAbzugsbetrag;
                        }
                        // Zuschreibung and AHK-release Zuschreibung add ZuschreibungenWj.
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_AHK_Aufloesung)
                        {
                            anschaffungsKosten += buchung.ZuschreibungenWj;
                        }
                        // A positive Umbuchung adds the transferred amount; negative transfers
                        // leave the cost unchanged here.
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung
                            && buchung.Umbuchung > decimal.Zero)
                        {
                            anschaffungsKosten += buchung.Umbuchung;
                        }
                        // Takeover from a source asset in a month-based period: the reference date
                        // is 1 January of the current fiscal year's start year for a short (Rumpf)
                        // year, else von.
                        if (wg.AktuelleAfaArtHb.GebaeudeAfa == false
                        && buchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe
                        && wg.UebergabeQuellWirtschaftsgutId > 0 && buchungsZeitraum.AfaTaggenau == false)
                        {
                            if (wg.StammMandant.AktuellesWirtschaftsjahr != null && wg.StammMandant.AktuellesWirtschaftsjahr.IsRumpfWirtschaftsgjahr)
                            {
                                poolStichTag = new DateTime(wg.StammMandant.AktuellesWirtschaftsjahr.Beginn.Year, 1, 1);
                            }
                            else
                            {
                                poolStichTag = von;
                            }
                            // A takeover after the reference date adds the carried depreciation to
                            // the cost.
                            if (buchung.Buchungsdatum.Date > poolStichTag.Date)
                            {
                                //Anschaffungspreis muss um gebuchten Wert erhöht werden
                                anschaffungsKosten += buchung.AfaLaufend;
                            }
                            // The remaining life is rebuilt as the takeover's remaining life plus
                            // the months from the start or from the reference date to the
                            // takeover. Example: 30 months left, start 1 Apr, takeover 1 Jul: 30 +
                            // 3 = 33.
                            if (von <= wg.BeginnAbschreibung && bis >= wg.BeginnAbschreibung)
                            {
                                wgRndDauer = (buchung.MonateRestnutzung + GetAbzuschreibendeMonate(wg.BeginnAbschreibung, buchung.Buchungsdatum));
                            }
                            else
                            {
                                wgRndDauer = (buchung.MonateRestnutzung + GetAbzuschreibendeMonate(poolStichTag, buchung.Buchungsdatum));
                            }
                        }
                        // An impairment before the new booking day resets cost to its values and
                        // remaining life to its remaining life; the last such booking in
                        // enumeration order wins.
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                        {
                            if (buchung.Buchungsdatum.Date < buchungsDatumNeueBuchung.Date)
                            {
                                if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                                {
                                    anschaffungsKosten = wg.HasAlternativeAhkHb ? buchung.AHKAlternativ - buchung.AHKAbzugsbetrag : buchung.AHK - buchung.AHKAbzugsbetrag;
                                    wgRndDauer = buchung.MonateRestnutzung;
                                    oBasisBuchung = buchung;
                                }
                                else
                                {
                                    anschaffungsKosten = buchung.BuchwertAktuell;
                                    wgRndDauer = buchung.MonateRestnutzung;
                                    oBasisBuchung = buchung;
                                }
                            }
                        }
                    }
                }
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                // Steuerbilanz path: same basis choice, manual shortcut and adjustments with the
                // Sb collections.
                AfaBuchungEStG basisBuchung = wg.FindBuchungSb(von, bis, AfaWgBuchungsart.Zugang_dll_HB_SB);
                if (basisBuchung == null)
                {
                    basisBuchung = wg.AnschaffungsbuchungSb;
                }
                if (basisBuchung == null)
                {
                    return new decimal(0);
                }
                else
                {
                    if (basisBuchung.Buchungsdatum < von || basisBuchung.Buchungsdatum > bis)
                    {
                        if (wg.TemporaereBasisbuchungSb != null)
                        {
                            basisBuchung = wg.TemporaereBasisbuchungSb;
                        }
                        else
                        {
                            basisBuchung = wg.LetzteBuchungSb(von.AddDays(-1));
                        }
                    }
                }
                if (basisBuchung == null)
                {
                    return new decimal(0);
                }

                if (wg.IsManuelleAfaSb)
                {
                    return wg.AnschaffungsbuchungSb.AfaLaufend;
                }
                if (wg.AktuelleAfaArtSb.GebaeudeAfa)
                {
                    anschaffungsKosten = wg.HasAlternativeAhkSb ? basisBuchung.AHKAlternativ : basisBuchung.AHK;
                    AfaBuchungEStG sonderAfaAbziehen = wg.FindBuchungSb(DateTime.MinValue, buchungsDatumNeueBuchung, AfaWgBuchungsart.Sonderabschreibung);
                    if (sonderAfaAbziehen != null)
                    {
                        if (sonderAfaAbziehen.Buchungsdatum.Date < buchungsDatumNeueBuchung)
                        {
                            anschaffungsKosten -= sonderAfaAbziehen.AusserPlanAfA;
                        }
                    }
                    //sonderZuschreibungenAddieren
                    AfaBuchungEStG sonderZuschreibungAddieren = wg.FindBuchungSb(DateTime.MinValue, buchungsDatumNeueBuchung, AfaWgBuchungsart.Zuschreibung);
                    if (sonderZuschreibungAddieren != null)
                    {
                        if (sonderZuschreibungAddieren.Buchungsdatum.Date < buchungsDatumNeueBuchung)
                        {
                            anschaffungsKosten += sonderZuschreibungAddieren.ZuschreibungenWj;
                        }
                    }
                }
                else
                {
                    anschaffungsKosten = basisBuchung.BuchwertAktuell;
                    // Non-building tax cost adds Sonder-AfA booked up to the cut-off date without
                    // a HrWieSr test.
                    if (buchungsDatumNeueBuchung <= basisBuchung.SonderafaStichtag)
                    {
                        anschaffungsKosten += basisBuchung.SonderafaGebucht;
                    }
                }

                datumBasisBuchungHb = basisBuchung.Buchungsdatum;

                // Remaining life from GetRndSb.
                wgRndDauer = GetRndSb(buchungsDatumNeueBuchung, changedIndicator, basisBuchung, wg);

                foreach (AfaBuchungEStG buchung in wg.BuchungSbCollection)
                {
                    if (von <= buchung.Buchungsdatum
                    && bis >= buchung.Buchungsdatum)
                    {
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung)
                        {
                            anschaffungsKosten += buchung.Zugang;
                        }
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.AHK_Minderung
                       || buchung.AfaBuchungsart == AfaWgBuchungsart.Zuschuss)
                        {
                            anschaffungsKosten -= buchung.AHKAbzugsbetrag;
                        }
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung
                        || buchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_AHK_Aufloesung)
                        {
                            anschaffungsKosten += buchung.ZuschreibungenWj;
                        }
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung
                           && buchung.Umbuchung > decimal.Zero)
                        {
                            anschaffungsKosten += buchung.Umbuchung;
                        }
                        if (wg.AktuelleAfaArtSb.GebaeudeAfa == false
                        && buchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe
                        && wg.UebergabeQuellWirtschaftsgutId > 0 && buchungsZeitraum.AfaTaggenau == false)
                        {
                            if (wg.StammMandant.AktuellesWirtschaftsjahr != null && wg.StammMandant.AktuellesWirtschaftsjahr.IsRumpfWirtschaftsgjahr)
                            {
                                poolStichTag = new DateTime(wg.StammMandant.AktuellesWirtschaftsjahr.Beginn.Year, 1, 1);
                            }
                            else
                            {
                                poolStichTag = von;
                            }
                            if (buchung.Buchungsdatum.Date > poolStichTag.Date)
                            {
                                //Anschaffungspreis muss um gebuchten Wert erhöht werden
                                anschaffungsKosten += buchung.AfaLaufend;
                            }
                            if (von <= wg.BeginnAbschreibung && bis >= wg.BeginnAbschreibung)
                            {
                                wgRndDauer = (buchung.MonateRestnutzung + GetAbzuschreibendeMonate(wg.BeginnAbschreibung, buchung.Buchungsdatum));
                            }
                            else
                            {
                                wgRndDauer = (buchung.MonateRestnutzung + GetAbzuschreibendeMonate(poolStichTag, buchung.Buchungsdatum));
                            }
                        }
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Wertminderung)
                        {
                            if (buchung.Buchungsdatum.Date < buchungsDatumNeueBuchung.Date)
                            {
                                if (wg.AktuelleAfaArtSb.GebaeudeAfa)
                                {
                                    anschaffungsKosten = wg.HasAlternativeAhkSb ? buchung.AHKAlternativ - buchung.AHKAbzugsbetrag : buchung.AHK - buchung.AHKAbzugsbetrag;
                                    wgRndDauer = buchung.MonateRestnutzung;
                                    oBasisBuchung = buchung;
                                }
                                else
                                {
                                    anschaffungsKosten = buchung.BuchwertAktuell;
                                    // After an Sb impairment the Sonder-AfA add-back is checked
                                    // against the basis booking's cut-off date.
                                    if (buchungsDatumNeueBuchung <= basisBuchung.SonderafaStichtag)
                                    {
                                        anschaffungsKosten += basisBuchung.SonderafaGebucht;
                                    }
                                    wgRndDauer = buchung.MonateRestnutzung;
                                    oBasisBuchung = buchung;
                                }
                            }
                        }
                    }
                }
            }
            // Non-pooled GWG assets in either book, except the depreciation kind with the GUID
            // written here, take the whole cost as plan; note the test reads both the Hb and the
            // Sb depreciation kind whatever betrachtung asks for.
            if (wg.AktuelleAfaArtHb != null && wg.AktuelleAfaArtHb.IsGWG && wg.AktuelleAfaArtHb.IsPoolGwg == false && wg.AktuelleAfaArtHb.AfaArtGuid.Equals(new Guid("6d0d78cc-4971-4592-93bd-273520e86be5")) == false
                ||
                wg.AktuelleAfaArtSb != null && wg.AktuelleAfaArtSb.IsGWG && wg.AktuelleAfaArtSb.IsPoolGwg == false && wg.AktuelleAfaArtSb.AfaArtGuid.Equals(new Guid("6d0d78cc-4971-4592-93bd-273520e86be5")) == false)
            {
                dumbAfaBetrag = anschaffungsKosten;
            }
            else if (wgRndDauer >= 12
                || (oBasisBuchung != null && wgRndDauer < 12))
            {
                // At least a year of life left, or an impairment found: compute a yearly share.
                // afaPrevHb or afaPrevSb hold the impairment so depreciation booked before it can
                // be added back.
                AfaBuchung afaPrevHb = null;
                AfaBuchungEStG afaPrevSb = null;
                decimal monateNeuesWj = 0;
                decimal dShouldTage = decimal.Zero;
                bool bTageHack = false;
                // Without an impairment: day-exact periods switch to target days; a pool reference
                // date counts months from it to bis inclusive; otherwise the months of the fiscal
                // year are used.
                if (oBasisBuchung == null)
                {
                    if (buchungsZeitraum.AfaTaggenau)
                    {
                        if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                        {
                            dShouldTage = wg.GetTageRndAtDateHb(datumBasisBuchungHb, true);
                        }
                        else
                        {
                            dShouldTage = wg.GetTageRndAtDateSb(datumBasisBuchungHb, true);
                        }
                        // A target day count of 0 returns 0 before it can be used as a divisor.
                        if (dShouldTage == 0)
                            return 0;
                        bTageHack = true;
                    }
                    else if (poolStichTag != DateTime.MinValue)
                    {
                        monateNeuesWj = GetAbzuschreibendeMonate(poolStichTag, bis) + 1;
                    }
                    else
                    {
                        monateNeuesWj = buchungsZeitraum.MonateImWirtschaftsjahr;
                    }
                }
                else
                {
                    // With an impairment the months run from its date to bis, plus its month
                    // unless TeilwertAktMonat was set. Example: impairment 20 Jun without the
                    // flag, bis 31 Dec: 6 + 1 = 7.
                    if (oBasisBuchung is AfaBuchung)
                    {
                        afaPrevHb = (AfaBuchung)oBasisBuchung;
                        monateNeuesWj = GetAbzuschreibendeMonate(afaPrevHb.Buchungsdatum, bis)
                           + (afaPrevHb.TeilwertAktMonat ? 0 : 1);
                    }
                    else if (oBasisBuchung is AfaBuchungEStG)
                    {
                        afaPrevSb = (AfaBuchungEStG)oBasisBuchung;
                        monateNeuesWj = GetAbzuschreibendeMonate(afaPrevSb.Buchungsdatum, bis)
                           + (afaPrevSb.TeilwertAktMonat ? 0 : 1);
                    }
                }

                //Wenn GebäudeAfa-->Afasatz aus Wg
                if ((wg.AktuelleAfaArtHb != null || wg.AktuelleAfaArtSb != null))
                {
                    decimal gebaeudeAfaProz = decimal.Zero;
                    // Hb buildings use the HGB maximum rate when the durations match or a changed
                    // Hb life applies, otherwise 100 / years.
                    if (betrachtung == BetrachtungBilanz.Handelsbilanz && hgb != null)
                    {
                        if (wg.AktuelleAfaArtHb != null && wg.AktuelleAfaArtHb.GebaeudeAfa)
                        {
                            if (hgb.Abschreibungsdauer == wg.AfaMonateHGB || ((changedIndicator != null && (changedIndicator.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb) && buchungsDatumNeueBuchung >= changedIndicator.GeaendertAb))
                            {
                                gebaeudeAfaProz = hgb.DegAfaMaxProzent;
                            }
                            if (gebaeudeAfaProz == 0 && wg.AfaMonateHGB > 0)
                            {
                                gebaeudeAfaProz = 100 / (((decimal)wg.AfaMonateHGB) / 12);
                            }
                            // Building amount: cost times rate per year, scaled by period days
                            // over target days in day-exact periods or by months / 12 otherwise.
                            // Example: 250,000 at 2 percent for 12 months gives 5,000.
                            if (bTageHack)
                            {
                                dumbAfaBetrag = (anschaffungsKosten / 100 * gebaeudeAfaProz) * (wg.GetTage(von, bis) / buchungsZeitraum.ShouldDaysAfaWirtschaftjahr);
                            }
                            else
                            {
                                dumbAfaBetrag = (anschaffungsKosten / 100 * gebaeudeAfaProz) * (monateNeuesWj / 12);
                            }
                        }
                        //Hr-Plan-Afa für Plan 3 bei geringstwertigen im RW
                        else if (bTageHack)
                        {
                            // Day-exact non-buildings: cost / remaining-life days times the fiscal
                            // year's actual days.
                            dumbAfaBetrag = (anschaffungsKosten / dShouldTage) * (decimal)buchungsZeitraum.ActualDaysInAfaWirschaftsjahr;
                        }
                        else if (wgRndDauer > 0)
                        {
                            // Month-based non-buildings: cost / remaining life times months.
                            // Example: cost 12,000, 48 months left, 12 months gives 3,000.
                            dumbAfaBetrag = (anschaffungsKosten / wgRndDauer) * monateNeuesWj;
                        }
                        //Abschreibung am AnschaffungsDatum hochrechnen
                        if (afaPrevHb != null)
                        {
                            // After an impairment the plan adds the depreciation booked from von
                            // to the end of the impairment's month, so it covers the whole year.
                            // Example: 7,000 over 35 months for 7 months is 1,400, plus what was
                            // booked Jan to 30 Jun.
                            DateTime monatsEndtag = new DateTime(afaPrevHb.Buchungsdatum.Year, afaPrevHb.Buchungsdatum.Month, DateTime.DaysInMonth(afaPrevHb.Buchungsdatum.Year, afaPrevHb.Buchungsdatum.Month));
                            dumbAfaBetrag += wg.AbschreibungsBetragHb(von, monatsEndtag);
                        }
                    }
                    else
                    {
                        // Sb path of the same calculation, with the EStG rate and Sb booked
                        // depreciation; this branch is also taken when betrachtung is Hb but hgb
                        // is null.
                        if (wg.AktuelleAfaArtSb != null && wg.AktuelleAfaArtSb.GebaeudeAfa)
                        {
                            if (estg.Abschreibungsdauer == wg.AfaMonate || ((changedIndicator != null && (changedIndicator.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb) && buchungsDatumNeueBuchung >= changedIndicator.GeaendertAb))
                            {
                                gebaeudeAfaProz = estg.DegAfaMaxProzent;
                            }
                            if (gebaeudeAfaProz == 0 && wg.AfaMonate > 0)
                            {
                                gebaeudeAfaProz = 100 / (((decimal)wg.AfaMonate) / 12);
                            }
                            if (bTageHack)
                            {
                                dumbAfaBetrag = (anschaffungsKosten / 100 * gebaeudeAfaProz) * (wg.GetTage(von, bis) / buchungsZeitraum.ShouldDaysAfaWirtschaftjahr);
                            }
                            else
                            {
                                dumbAfaBetrag = (anschaffungsKosten / 100 * gebaeudeAfaProz) * (monateNeuesWj / 12);
                            }
                        }
                        else if (bTageHack)
                        {
                            dumbAfaBetrag = (anschaffungsKosten / dShouldTage) * (decimal)buchungsZeitraum.ActualDaysInAfaWirschaftsjahr;

                        }
                        else if (wgRndDauer > 0)
                        {
                            dumbAfaBetrag = (anschaffungsKosten / wgRndDauer) * monateNeuesWj;
                        }
                        //Abschreibung am AnschaffungsDatum hochrechnen
                        if (afaPrevSb != null)
                        {
                            DateTime monatsEndtag = new DateTime(afaPrevSb.Buchungsdatum.Year, afaPrevSb.Buchungsdatum.Month, DateTime.DaysInMonth(afaPrevSb.Buchungsdatum.Year, afaPrevSb.Buchungsdatum.Month));
                            dumbAfaBetrag += wg.AbschreibungsBetragSb(von, monatsEndtag);
                        }
                    }
                }
                else
                {
                    // Without a depreciation kind the plan is cost / remaining life times months,
                    // plus booked depreciation before an impairment from either book.
                    dumbAfaBetrag = (anschaffungsKosten / wgRndDauer) * monateNeuesWj;

                    if (afaPrevHb != null)
                    {
                        DateTime monatsEndtag = new DateTime(afaPrevHb.Buchungsdatum.Year, afaPrevHb.Buchungsdatum.Month, DateTime.DaysInMonth(afaPrevHb.Buchungsdatum.Year, afaPrevHb.Buchungsdatum.Month));
                        dumbAfaBetrag += wg.AbschreibungsBetragHb(von, monatsEndtag);
                    }
                    if (afaPrevSb != null)
                    {
                        DateTime monatsEndtag = new DateTime(afaPrevSb.Buchungsdatum.Year, afaPrevSb.Buchungsdatum.Month, DateTime.DaysInMonth(afaPrevSb.Buchungsdatum.Year, afaPrevSb.Buchungsdatum.Month));
                        dumbAfaBetrag += wg.AbschreibungsBetragSb(von, monatsEndtag);
                    }

                }
            }
            //Rumpfwj - AP könnte über Busg-Vorschau ruiniert sein
            else if (buchungsZeitraum.IsRumpfWirtschaftsgjahr && wgRndDauer > 0)
            {
                // A short (Rumpf) year with under 12 months of life left: cost / remaining life
                // times the months of that year.
                dumbAfaBetrag = (anschaffungsKosten / wgRndDauer) * buchungsZeitraum.MonateImWirtschaftsjahr;
            }
            else
            {
                // Less than a year of life left in a regular period: the whole remaining cost is
                // the plan, rounded up to whole euros.
                dumbAfaBetrag = Math.Ceiling(anschaffungsKosten);
            }

            return dumbAfaBetrag;
        }

        /// <summary>
        /// Remaining Hb life for the plan. Without a change it is the basis booking's life. With a
        /// changed Hb life in force on the booking date, a depreciation-type basis dated before the
        /// booking keeps its own life unless the change starts exactly at the start of the
        /// booking's period; otherwise the changed life applies.
        /// </summary>
        private static decimal GetRndHb(DateTime buchungsDatumNeueBuchung, AfaWirtschaftsgutChanges ch, AfaBuchung basisBuchung, AfaWirtschaftsgut wg)
        {
            if (ch == null)
                return basisBuchung.MonateRestnutzung;

            decimal wgRndDauer = 0;
            if (((ch.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb && buchungsDatumNeueBuchung >= ch.GeaendertAb))
            {
                AfaZeitraum neueZeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(buchungsDatumNeueBuchung);
                // True when the change date equals the start of the period that holds the new
                // booking; false when no period is found.
                bool istBeginnAllerSchluss = neueZeitraum != null ? ch.GeaendertAb == neueZeitraum.Beginn : false;
                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                {
                    if (buchungsDatumNeueBuchung > basisBuchung.Buchungsdatum && !istBeginnAllerSchluss)
                    {
                        wgRndDauer = basisBuchung.MonateRestnutzung;
                    }
                    else
                    {
                        wgRndDauer = ch.ChangedRndHb;
                    }
                }
                else
                {
                    wgRndDauer = ch.ChangedRndHb;
                }
            }
            else
            {
                wgRndDauer = basisBuchung.MonateRestnutzung;
            }

            return wgRndDauer;
        }

        /// <summary>
        /// Sb counterpart of GetRndHb, using the RndSb flag and ChangedRndSb.
        /// </summary>
        private static decimal GetRndSb(DateTime buchungsDatumNeueBuchung, AfaWirtschaftsgutChanges ch, AfaBuchungEStG basisBuchung, AfaWirtschaftsgut wg)
        {
            if (ch == null)
                return basisBuchung.MonateRestnutzung;

            decimal wgRndDauer = 0;
            if (((ch.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb && buchungsDatumNeueBuchung >= ch.GeaendertAb))
            {
                AfaZeitraum neueZeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(buchungsDatumNeueBuchung);
                bool istBeginnAllerSchluss = neueZeitraum != null ? ch.GeaendertAb == neueZeitraum.Beginn : false;
                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung)
                {
                    if (buchungsDatumNeueBuchung > basisBuchung.Buchungsdatum && !istBeginnAllerSchluss)
                    {
                        wgRndDauer = basisBuchung.MonateRestnutzung;
                    }
                    else
                    {
                        wgRndDauer = ch.ChangedRndSb;
                    }
                }
                else
                {
                    wgRndDauer = ch.ChangedRndSb;
                }
            }
            else
            {
                wgRndDauer = basisBuchung.MonateRestnutzung;
            }

            return wgRndDauer;
        }

        /// <summary>
        /// Overload for pooled low-value assets in Hb when the base is not needed.
        /// </summary>
        internal static decimal GetAbschreibungPoolGwg(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAbschreibung, ref int abgeschriebeneMonate, IEnumerable<AfaBuchung> zeilen = null)
        {
            decimal basis = decimal.Zero;
            return GetAbschreibungPoolGwg(basisBuchung, neueBuchung, wg, hgb, von, bis, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate, zeilen, ref basis);
        }

        /// <summary>
        /// Hb depreciation of a pooled low-value asset: the year's maximum is the base times
        /// DegAfaMaxProzent plus smoothing, and the booking receives a month share of it, bounded
        /// by what the period has not yet booked. zeilen may carry unsaved plan rows whose amounts
        /// count as booked. Results are rounded up or smoothed, end-of-life and reminder rules
        /// apply, and the result is never below 0.
        /// </summary>
        internal static decimal GetAbschreibungPoolGwg(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAbschreibung, ref int abgeschriebeneMonate, IEnumerable<AfaBuchung> zeilen, ref decimal basis)
        {
            decimal result = decimal.Zero;
            basis = decimal.Zero;
            int abzuschreibendeMonate = 0;
            int monateRestnutzung = basisBuchung.MonateRestnutzung;
            List<AfaBuchung> buchungen = null;
            // Period of the new booking, with the temporary periods as fallback.
            AfaZeitraum zeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(neueBuchung.Buchungsdatum);
            if (zeitraum == null)
                zeitraum = wg.StammMandant.TempZeitraumCollection.GetZeitraumByDate(neueBuchung.Buchungsdatum);
            if (zeitraum == null)//Anschaffungsdatum überschreitet alle vorhandene Zeiträume
                return 0;
            // zeilen is copied into a list so GetPlanAbschreibungenHb can read it later.
            if (zeilen != null)
            {
                buchungen = new List<AfaBuchung>(zeilen);
            }
            AfaErinnerungswert erinnerung = wg.ErinnerungswertHGB == AfaErinnerungswert.Unbekannt ? hgb.LetztesJahr : wg.ErinnerungswertHGB;
            // Base: the basis booking's cost minus the AHKAbzugsbetrag of every Hb booking of the
            // asset, whatever its date.
            basis = basisBuchung.AHK;
            //alternativ AHK immer die AHK der Basisbuchung aus abs-wg (AAhk oder AAhkAlternativ)
            foreach (AfaBuchung buchung in wg.BuchungenHb)
            {
                basis = basis - buchung.AHKAbzugsbetrag;
            }
            // Months of the booking's fiscal year; a company transfer inside the period sets 12,
            // and 0 months returns 0.
            int monateZeitanteilig = zeitraum.MonateImWirtschaftsjahr;
            bool rumpfmonatSetted = false;
            AfaMonat afaMonat = null;
            // Day-exact periods look up the booking's month; a start or end month marks a partial
            // month. The lookup result is used without a null check.
            if (zeitraum.AfaTaggenau)
            {
                afaMonat = zeitraum.AfaMonate.Find(neueBuchung.Buchungsdatum);
                rumpfmonatSetted = afaMonat.IsBeginnMonat || afaMonat.IsEndeMonat;
            }
            if (wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis))
            {
                monateZeitanteilig = 12;
            }
            if (monateZeitanteilig == 0)
            {
                return 0;
            }
            // Acquisition-type and follow-up-cost bases: a reversal takes 12 months; a booking on
            // bis in a short year counts from the basis, plus one in the acquisition period, at
            // least 1.
            if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
            {

                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung)
                {
                    abzuschreibendeMonate = 12;
                }
                else if (neueBuchung.Buchungsdatum == bis)
                {
                    if (monateZeitanteilig < 12)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                        if (abzuschreibendeMonate == 0)
                        {
                            abzuschreibendeMonate++;
                        }
                        abgeschriebeneMonate = abzuschreibendeMonate;
                    }
                    else
                    {
                        // Booking on bis in a full year: transfers and intra-year existing stock
                        // in their acquisition period count from the basis; other assets take the
                        // full 12 months.
                        if (wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis))
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                        }
                        else if (wg.IsUnterjaehrigerAltbestandHb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                        }
                        else
                        {
                            abzuschreibendeMonate = 12;
                        }
                        abgeschriebeneMonate = abzuschreibendeMonate;
                    }
                }
                else
                {
                    // Bookings before bis: transfers and intra-year existing stock count from the
                    // basis, others from von plus one when the booking's period number equals the
                    // acquisition period's; at least 1 month.
                    if (wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis))
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                    }
                    else if (wg.IsUnterjaehrigerAltbestandHb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.ZeitraumNummer == anschaffungZr.Nummer ? 1 : 0);
                    }

                    if (abzuschreibendeMonate == 0)
                    {
                        abzuschreibendeMonate++;
                    }
                    abgeschriebeneMonate = abzuschreibendeMonate;
                }
            }
            else
            {
                // Other bases: in a short year the months since the basis, at least 1; in a full
                // year 12 for a reversal, else the months since the basis.
                if (monateZeitanteilig < 12)
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    if (abzuschreibendeMonate == 0)
                    {
                        abzuschreibendeMonate++;
                    }
                    abgeschriebeneMonate = abzuschreibendeMonate;
                }
                else
                {
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung)
                    {
                        abzuschreibendeMonate = 12;
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                    abgeschriebeneMonate = abzuschreibendeMonate;
                }
            }
            //Rumpfmonat
            if (zeitraum.AfaTaggenau && afaMonat != null)
            {
                // A partial start or end month in a day-exact period lifts a zero count to 1.
                if (afaMonat.IsBeginnMonat || afaMonat.IsEndeMonat)
                {
                    if (abzuschreibendeMonate == 0)
                    {
                        abzuschreibendeMonate++;
                    }
                    abgeschriebeneMonate = abzuschreibendeMonate;
                }
            }

            // Yearly maximum. Example: base 1,000 at 20 percent gives 200, plus the smoothing
            // booked in the period.
            decimal dPlanAfaMax = basis / 100 * hgb.DegAfaMaxProzent;
            //+ buchungsmonate rundung/Glättung  
            dPlanAfaMax += wg.BuchungHbCollection.GetGlaettungsbetrag(von, bis);
            // Already booked in the period up to the day before the booking, plus the parent's
            // booked amount under GwgPoolBerechnungsMethode.Methode2.
            decimal dBisZBetrag = wg.AbschreibungsBetragHb(von, neueBuchung.Buchungsdatum.AddDays(-1));
            if (wg.HasParent && wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
            {
                dBisZBetrag += wg.AfaParentWg.AbschreibungsBetragHb(von, neueBuchung.Buchungsdatum.AddDays(-1));
            }
            // The carried acquisition depreciation counts as booked for a company transfer in the
            // period and for intra-year existing stock in its acquisition period.
            if (wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis))
            {
                dBisZBetrag += wg.AnschaffungsbuchungHb.AfaLaufend;
            }
            //wenn im Folgejahr der Zugang als altbestand gestellt
            if (wg.IsUnterjaehrigerAltbestandHb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                dBisZBetrag += wg.AnschaffungsbuchungHb.AfaLaufend;
            }
            // For a source asset of a company transfer the maximum is prorated to the months of
            // the year: 200 / 12 * 6 = 100.
            if (wg.IsFrmenuebergabeQuellWirtschaftsgut)
            {
                dPlanAfaMax = dPlanAfaMax / 12 * monateZeitanteilig;
            }
            // Unsaved plan rows (Id 0) in the period count as already booked.
            if (buchungen != null)
            {
                dBisZBetrag += GetPlanAbschreibungenHb(buchungen, von, bis);
            }
            // What the period still allows under the maximum.
            decimal dVerbleibendeBetrag = dPlanAfaMax - dBisZBetrag;
            if (rumpfmonatSetted && abzuschreibendeMonate == 1)
            {
                // A single partial month takes its share of actual days: 200 * 15 / 365 ≈ 8.22.
                result = dPlanAfaMax * (afaMonat.ActualDaysInAfaMonat / (decimal)zeitraum.ActualDaysInAfaWirschaftsjahr);
            }
            else if (abzuschreibendeMonate == 12)
            {
                // Twelve months take the full yearly maximum.
                result = dPlanAfaMax;
            }
            else if (abzuschreibendeMonate > 0)
            {
                // The period's last month takes the remaining amount; earlier months take a month
                // share, e.g. 200 * 7 / 12 ≈ 116.67.
                afaMonat = zeitraum.AfaMonate.Find(neueBuchung.Buchungsdatum);

                if (afaMonat.IsEndeMonat)
                {
                    result = dVerbleibendeBetrag;
                }
                else
                {
                    result = dPlanAfaMax * ((decimal)abzuschreibendeMonate / (decimal)monateZeitanteilig);
                }
            }
            // The result may not exceed what the period still allows.
            if (dVerbleibendeBetrag < result)
            {
                result = dVerbleibendeBetrag;
            }
            // With life remaining, a whole-euro book value rounds up (116.67 becomes 117),
            // otherwise Glaetten carries the base's cents; at the end of life the whole book value
            // is charged.
            if (monateRestnutzung - abzuschreibendeMonate > 0)
            {
                if ((basisBuchung.BuchwertAktuell - (int)basisBuchung.BuchwertAktuell) == decimal.Zero)
                {
                    result = Math.Ceiling(result);
                }
                else
                {
                    result = Glaetten(basis, result, true, basisBuchung.AfaKum);
                }
            }
            else
            {
                result = basisBuchung.BuchwertAktuell;
            }
            artAbschreibung = ArtenAfa.Keine;

            // Last month of life: keep 1 under man1Eur or the manual rest under Manuell.
            if (monateRestnutzung - abzuschreibendeMonate == 0)
            {
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    result -= 1;
                }
                if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    result -= wg.ManuellerRestbuchwertHB;
                }
            }
            // A result that would clear the book value is set to the book value minus the reminder
            // value. Example: book value 50 with man1Eur gives 49.
            if (basisBuchung.BuchwertAktuell - result <= decimal.Zero)
            {
                result = basisBuchung.BuchwertAktuell;
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    result -= 1;
                }
                if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    result -= wg.ManuellerRestbuchwertHB;
                }
            }
            // A negative result, e.g. a book value below the reminder value, becomes 0.
            if (result < decimal.Zero)
            {
                result = new decimal(0);
            }
            return result;
        }

        /// <summary>
        /// Overload for pooled low-value assets in Sb when the base is not needed.
        /// </summary>
        internal static decimal GetAbschreibungSbPoolGwg(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAbschreibung, ref int abgeschriebeneMonate, IEnumerable<AfaBuchungEStG> zeilen = null)
        {
            decimal basis = decimal.Zero;
            return GetAbschreibungSbPoolGwg(basisBuchung, neueBuchung, wg, est, von, bis, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate, zeilen, ref basis);
        }

        /// <summary>
        /// Sb counterpart of GetAbschreibungPoolGwg using the EStG maximum rate, Sb bookings and Sb
        /// reminder values.
        /// </summary>
        internal static decimal GetAbschreibungSbPoolGwg(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAbschreibung, ref int abgeschriebeneMonate, IEnumerable<AfaBuchungEStG> zeilen, ref decimal basis)
        {
            decimal result = decimal.Zero;
            basis = decimal.Zero;
            int abzuschreibendeMonate = 0;
            int monateRestnutzung = basisBuchung.MonateRestnutzung;
            List<AfaBuchungEStG> buchungen = null;
            AfaZeitraum zeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(neueBuchung.Buchungsdatum);
            if (zeitraum == null)
                zeitraum = wg.StammMandant.TempZeitraumCollection.GetZeitraumByDate(neueBuchung.Buchungsdatum);
            if (zeitraum == null)//Anschaffungsdatum überschreitet alle vorhandene Zeiträume
                return 0;
            if (zeilen != null)
            {
                buchungen = new List<AfaBuchungEStG>(zeilen);
            }
            AfaErinnerungswert erinnerung = wg.Erinnerungswert == AfaErinnerungswert.Unbekannt ? est.LetztesJahr : wg.Erinnerungswert;
            basis = basisBuchung.AHK;
            //alternativ AHK immer die AHK der Basisbuchung aus abs-wg (AAhk oder AAhkAlternativ)
            foreach (AfaBuchungEStG buchung in wg.BuchungenSb)
            {
                basis = basis - buchung.AHKAbzugsbetrag;
            }
            int monateZeitanteilig = zeitraum.MonateImWirtschaftsjahr;
            bool rumpfmonatSetted = false;
            AfaMonat afaMonat = null;
            if (zeitraum.AfaTaggenau)
            {
                afaMonat = zeitraum.AfaMonate.Find(neueBuchung.Buchungsdatum);
                rumpfmonatSetted = afaMonat.IsBeginnMonat || afaMonat.IsEndeMonat;
            }
            if (wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis))
            {
                monateZeitanteilig = 12;
            }
            if (monateZeitanteilig == 0)
            {
                return 0;
            }
            // Unlike Hb, AHK_Minderung and AHK-release Zuschreibung also count as acquisition-type
            // bases here.
            if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_HB_SB ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebergabe ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AHK_Minderung ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Restzahlung ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung ||
                //beträge werden aber nachträglich draufgebucht (Veränderung SV)
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_AHK_Aufloesung ||
                basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Gwg)
            {
                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung)
                {
                    abzuschreibendeMonate = 12;
                }
                else if (neueBuchung.Buchungsdatum == bis)
                {
                    if (monateZeitanteilig < 12)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                        if (abzuschreibendeMonate == 0)
                        {
                            abzuschreibendeMonate++;
                        }
                        abgeschriebeneMonate = abzuschreibendeMonate;
                    }
                    else
                    {
                        if (wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis))
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                        }
                        else if (wg.IsUnterjaehrigerAltbestandSb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                        }
                        else
                        {
                            abzuschreibendeMonate = 12;
                        }
                        abgeschriebeneMonate = abzuschreibendeMonate;
                    }
                }
                else
                {
                    if (wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis))
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                    }
                    else if (wg.IsUnterjaehrigerAltbestandSb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                    }
                    else
                    {
                        // Bookings before bis add the current month when the booking date lies in
                        // the acquisition period, not by period number as in Hb.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0);
                    }

                    if (abzuschreibendeMonate == 0)
                    {
                        abzuschreibendeMonate++;
                    }
                    abgeschriebeneMonate = abzuschreibendeMonate;
                }
            }
            else
            {
                if (monateZeitanteilig < 12)
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    if (abzuschreibendeMonate == 0)
                    {
                        abzuschreibendeMonate++;
                    }
                    abgeschriebeneMonate = abzuschreibendeMonate;
                }
                else
                {
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung)
                    {
                        abzuschreibendeMonate = 12;
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                    abgeschriebeneMonate = abzuschreibendeMonate;
                }
            }
            //Rumpfmonat
            if (zeitraum.AfaTaggenau && afaMonat != null)
            {
                if (afaMonat.IsBeginnMonat || afaMonat.IsEndeMonat)
                {
                    if (abzuschreibendeMonate == 0)
                    {
                        abzuschreibendeMonate++;
                    }
                    abgeschriebeneMonate = abzuschreibendeMonate;
                }
            }
            // Example: base 800 at 20 percent gives a yearly maximum of 160, plus Sb smoothing.
            decimal dPlanAfaMax = basis / 100 * est.DegAfaMaxProzent;
            //+ buchungsmonate rundung/Glättung
            dPlanAfaMax += wg.BuchungSbCollection.GetGlaettungsbetrag(von, bis);
            decimal dBisZBetrag = wg.AbschreibungsBetragSb(von, neueBuchung.Buchungsdatum.AddDays(-1));
            if (wg.HasParent && wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
            {
                dBisZBetrag += wg.AfaParentWg.AbschreibungsBetragSb(von, neueBuchung.Buchungsdatum.AddDays(-1));
            }
            if (wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis))
            {
                dBisZBetrag += wg.AnschaffungsbuchungSb.AfaLaufend;
            }
            //wenn im Folgejahr der Zugang als altbestand gestellt
            if (wg.IsUnterjaehrigerAltbestandSb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                dBisZBetrag += wg.AnschaffungsbuchungSb.AfaLaufend;
            }
            if (wg.IsFrmenuebergabeQuellWirtschaftsgut)
            {
                dPlanAfaMax = dPlanAfaMax / 12 * monateZeitanteilig;
            }
            if (buchungen != null)
            {
                dBisZBetrag += GetPlanAbschreibungenSb(buchungen, von, bis);
            }
            decimal dVerbleibendeBetrag = dPlanAfaMax - dBisZBetrag;
            if (rumpfmonatSetted && abzuschreibendeMonate == 1)
            {
                result = dPlanAfaMax * (afaMonat.ActualDaysInAfaMonat / (decimal)zeitraum.ActualDaysInAfaWirschaftsjahr);
            }
            else if (abzuschreibendeMonate == 12)
            {
                result = dPlanAfaMax;
            }
            else if (abzuschreibendeMonate > 0)
            {
                afaMonat = zeitraum.AfaMonate.Find(neueBuchung.Buchungsdatum);

                if (afaMonat.IsEndeMonat)
                {
                    result = dVerbleibendeBetrag;
                }
                else
                {
                    result = dPlanAfaMax * ((decimal)abzuschreibendeMonate / (decimal)monateZeitanteilig);
                }
            }
            if (dVerbleibendeBetrag < result)
            {
                result = dVerbleibendeBetrag;
            }

            if (monateRestnutzung - abzuschreibendeMonate > 0)
            {
                if ((basisBuchung.BuchwertAktuell - (int)basisBuchung.BuchwertAktuell) == decimal.Zero)
                {
                    result = Math.Ceiling(result);
                }
                else
                {
                    result = Glaetten(basis, result, true, basisBuchung.AfaKum);
                }
            }
            else
            {
                result = basisBuchung.BuchwertAktuell;
            }
            artAbschreibung = ArtenAfa.Keine;
            if (monateRestnutzung - abzuschreibendeMonate == 0)
            {
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    result -= 1;
                }
                if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    result -= wg.ManuellerRestbuchwertSB;
                }
            }
            if (basisBuchung.BuchwertAktuell - result <= 0)
            {
                result = basisBuchung.BuchwertAktuell;
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    result -= 1;
                }
                if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    result -= wg.ManuellerRestbuchwertSB;
                }
            }
            if (result < 0)
            {
                result = new decimal(0);
            }
            return result;
        }

        /// <summary>
        /// Sums AfaLaufend of unsaved (Id 0) Abschreibung, Sofortabschreibung and
        /// Gebaeude_Abschreibung rows dated inside von..bis, both ends included; empty input gives
        /// 0.
        /// </summary>
        internal static decimal GetPlanAbschreibungenHb(IEnumerable<AfaBuchung> buchungen, DateTime von, DateTime bis)
        {
            decimal result = 0;
            foreach (AfaBuchung buchung in buchungen)
            {
                if (buchung.Buchungsdatum >= von && buchung.Buchungsdatum <= bis)
                {
                    if (buchung.Id == 0
                    && (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung))
                    {
                        result += buchung.AfaLaufend;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sb counterpart of GetPlanAbschreibungenHb.
        /// </summary>
        internal static decimal GetPlanAbschreibungenSb(IEnumerable<AfaBuchungEStG> buchungen, DateTime von, DateTime bis)
        {
            decimal result = 0;
            foreach (AfaBuchungEStG buchung in buchungen)
            {
                if (buchung.Buchungsdatum >= von && buchung.Buchungsdatum <= bis)
                {
                    if (buchung.Id == 0
                    && (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Sofortabschreibung
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Gebaeude_Abschreibung))
                    {
                        result += buchung.AfaLaufend;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts the digits after the decimal comma of a decimal as printed, so trailing zeros of
        /// the decimal's scale count: 12.3400 gives 4.
        /// </summary>
        private static int Anz_Nachkomma(decimal zahl)
        {

            // The text depends on the current culture; without a ',' in it Split yields one part
            // and the method returns 0.
            string x1 = zahl.ToString();

            string result = "";
            Char DezKomma = ',';
            string[] teile = x1.Split(DezKomma);
            if (teile.Length == 1)
            {
                return 0;
            }
            // Keeps the last part after splitting, which is the fractional digits.
            foreach (string s0 in teile)
            {
                result = s0;
            }
            return result.Length;

        }
    }

}
