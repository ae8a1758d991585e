/*
 * Brings an existing HB depreciation booking (buchungToChange) into line with a freshly calculated
 * booking (neueBuchung) for one asset. UpdateAfaBuchung is the entry point. It settles the
 * first-year and residual-value rules from the asset or the hgb defaults, replaces zr with the
 * period of the booking's own date, and hands the booking to an update method chosen by its kind.
 * Several of these methods may first let CheckCreateAbschreibungVorjahr replace neueBuchung when
 * the previous period has no HB depreciation; they stop without changes if it returns null.
 * Planned depreciation comes from the Degressiv, Linear, DegressivLinear or Leistung calculator,
 * chosen by hgb.Folgejahre. Each calculator gets the instance fields artAbschreibung and
 * abgeschriebeneMonate by ref, and several updaters read those fields right afterwards.
 */
#region Namespaces

using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;

#endregion Namespaces

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        #region Methods

        /// <summary>Aktualisiert eine vorhandene Buchung</summary>
        /// <param name="buchungToChange">Die zu ändernde Buchung</param>
        /// <param name="neueBuchung">Die Buchung aus den Berechnungen</param>
        private void UpdateAbschreibungHB(AfaBuchung buchungToChange, AfaBuchung neueBuchung, AfaZeitraum zr,
            AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // Every step below reads from neueBuchung, so a null value goes straight to the
            // exception at the end and buchungToChange is left unchanged.
            if (neueBuchung != null)
            {
                // The result is null-checked in the condition below before AbschreibungHb is asked
                // about it.
                var previousZeitraum = this.afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                // A catch-up runs only when all of these hold: the asset is depreciated at all,
                // its acquisition date is outside zr, and the previous period has no HB
                // depreciation booking. The returned booking then replaces neueBuchung as the
                // source for everything below. A null return ends the update with buchungToChange
                // untouched.
                if (this.hgb.Folgejahre != ArtenAfa.AfaIaWirtschaftsgutKeineAfaXKZ
                    && !AfaZeitraum.IsDatuminZeitraum(zr, this.wg.AnschaffungsbuchungHb.Buchungsdatum)
                    && previousZeitraum != null && this.wg.AbschreibungHb(previousZeitraum) == null)
                {
                    neueBuchung = this.CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr,
                        afaBuchungAnschaffung, erstesJahr, erinnerung);
                    if (neueBuchung == null)
                    {
                        return;
                    }
                }
                // AHKAlternativ is copied while the asset has an alternative AHK and is zeroed
                // once that AHK has been removed. Because the removal check runs second, it wins
                // if both flags are set.
                buchungToChange.AHK = neueBuchung.AHK;
                if (wg.HasAlternativeAhkHb) { buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ; }
                if (wg.AlternativeAhkRemovedHb) { buchungToChange.AHKAlternativ = 0; }
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;
                // If the source booking is dated before zr begins, its current AHK becomes this
                // period's original AHK; otherwise its original AHK is carried over. For example,
                // a prior-year source with AHK 9,000 and AHKUrspruenglich 10,000 yields 9,000.
                if (neueBuchung.Buchungsdatum < zr.Beginn) { buchungToChange.AHKUrspruenglich = neueBuchung.AHK; }
                else { buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich; }
                buchungToChange.IAB = neueBuchung.IAB;
                // Within the same period, the opening book value comes from the acquisition
                // booking if this booking lies in the acquisition period, and from the new booking
                // otherwise. Across periods, the new booking's current book value opens the year.
                if (AfaZeitraum.IsSameZeitraum(
                    this.afaMandant.ZeitraumCollection,
                    buchungToChange.Buchungsdatum,
                        neueBuchung.Buchungsdatum))
                {
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum)) { buchungToChange.RestbuchwertBeginnWj = this.wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj; }
                    else { buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj; }
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }

                // && binds tighter than ||, so this reads: the booking is not a partial disposal,
                // sale, final spin-off or transfer, or it is a transfer with a positive Umbuchung.
                // A transfer of +500 is recalculated here, while one of −500 falls to the else
                // branch and keeps the source values.
                if (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Teilabgang
                    && neueBuchung.AfaBuchungsart != AfaWgBuchungsart.VollabgangVerkauf
                    && neueBuchung.AfaBuchungsart != AfaWgBuchungsart.AusgliederungFinalerAbgang
                    && neueBuchung.AfaBuchungsart != AfaWgBuchungsart.AbschreibungUmbuchung
                    || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.AbschreibungUmbuchung
                    && neueBuchung.Umbuchung > 0)
                {
                    // MonateRestnutzung is set before the calculator runs, so buchungToChange
                    // carries the source's remaining months when it is handed over. It is
                    // shortened by abgeschriebeneMonate afterwards.
                    buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
                    // The calculator is picked by hgb.Folgejahre and gets artAbschreibung and
                    // abgeschriebeneMonate by ref; the values they hold afterwards are used below.
                    // If no branch matches, AfaLaufend keeps its previous value.
                    if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivXKZ)
                    {
                        buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(neueBuchung,
                            buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                            ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                    else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutLinearXKZ)
                    {
                        // Pool GWG assets use their own linear routine.
                        if (!this.wg.AktuelleAfaArtHb.IsPoolGwg)
                        {
                            buchungToChange.AfaLaufend = Linear.GetAbschreibung(neueBuchung,
                                buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                                ref artAbschreibung, ref abgeschriebeneMonate);
                        }
                        else
                        {
                            buchungToChange.AfaLaufend = Linear.GetAbschreibungPoolGwg(neueBuchung,
                                buchungToChange, this.wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                                ref artAbschreibung, ref abgeschriebeneMonate);
                        }
                    }
                    else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivLinXKZ)
                    {
                        buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(neueBuchung,
                            buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                                ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                    else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutLeistungXKZ)
                    {
                        buchungToChange.AfaLaufend = Leistung.GetAbschreibung(
                            neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                                ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                    else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutKeineAfaXKZ)
                    {
                        // With no depreciation, nothing is written off and no months remain. The
                        // subtraction of abgeschriebeneMonate below cannot push the months under
                        // zero because of the clamp.
                        buchungToChange.AfaLaufend = 0;
                        buchungToChange.MonateRestnutzung = 0;
                    }

                    // Cumulative depreciation adds this period's planned and unscheduled amounts
                    // to the source total: 4,000 prior plus 2,000 planned plus 500 unscheduled
                    // gives 6,500.
                    buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AfaLaufend + buchungToChange.AusserPlanAfA;
                    // Remaining months shrink by the months just depreciated and never go
                    // negative: 10 remaining with 12 depreciated ends at 0.
                    buchungToChange.MonateRestnutzung = buchungToChange.MonateRestnutzung - abgeschriebeneMonate;
                    if (buchungToChange.MonateRestnutzung < 0) { buchungToChange.MonateRestnutzung = 0; }
                    buchungToChange.Abschreibungsart = artAbschreibung;
                    // The closing and current book values both start from the source's current
                    // value: 10,000 minus 2,000 planned minus 500 unscheduled gives 7,500 for
                    // each.
                    buchungToChange.RestbuchwertEndeW = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;
                    buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;

                    // The dummy annual booking is looked up for the end of the client's current
                    // period, not for the end of zr.
                    var dummyAbschreibungsbuchung = this.wg.BuchungHbCollection.FindDummyJahresAbschreibungsbuchung(this.afaMandant.AktuellerAfaZeitraum.Ende);

                    // AfaGebucht is aligned to AfaLaufend only for the dummy booking, or for the
                    // booked annual depreciation of zr that already has a balance booking id. Any
                    // other booking keeps its AfaGebucht.
                    if (dummyAbschreibungsbuchung != null && buchungToChange.Id == dummyAbschreibungsbuchung.Id)
                    {
                        buchungToChange.AfaGebucht = buchungToChange.AfaLaufend;
                    }
                    else
                    {
                        var abschreibungsbuchungGebuchtZeitraum = this.wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Abschreibung);

                        if (abschreibungsbuchungGebuchtZeitraum != null && buchungToChange.Id == abschreibungsbuchungGebuchtZeitraum.Id
                            && buchungToChange.BilanzBuchungId > 0)
                        {
                            buchungToChange.AfaGebucht = buchungToChange.AfaLaufend;
                        }
                    }

                    // For an asset that passes CheckIsGwgMonatHb, any booking dated after midnight
                    // of the last day of the month in which depreciation began is flagged deleted.
                    // For example, a start on day 15 of a 31-day month sets the cutoff at day 31,
                    // so a booking on the first day of the next month is flagged.
                    if (wg.CheckIsGwgMonatHb(this.hgb) && buchungToChange.Buchungsdatum > new DateTime(
                        wg.BeginnAbschreibung.Year,
                        wg.BeginnAbschreibung.Month,
                        DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month)))
                    {
                        buchungToChange.Geloescht = true;
                    }
                }
                else
                {
                    // Disposals and non-positive transfers take the calculated values from the
                    // source booking as they are, without calling a calculator.
                    buchungToChange.AfaLaufend = neueBuchung.AfaLaufend;
                    buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
                    buchungToChange.AfaKum = neueBuchung.AfaKum;
                }
                // The special depreciation figures are copied on every path that gets this far.
                buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
                buchungToChange.SonderafaGesamt = neueBuchung.SonderafaGesamt;
                buchungToChange.SonderafaRest = neueBuchung.SonderafaRest;
                buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
            }
            else
            {
                // Reached only when neueBuchung is null on entry.
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }

        /// <summary>
        /// Applies an unscheduled write-down. Base values are refreshed from neueBuchung, and the
        /// book values and AfaKum change only by the AusserPlanAfA already held on buchungToChange.
        /// </summary>
        private void UpdateAusserplanAfaHB(AfaBuchung buchungToChange, AfaBuchung neueBuchung, AfaZeitraum zr,
            AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (neueBuchung != null)
            {
                var previousZeitraum = this.afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                // Unlike the planned-depreciation update, this catch-up also requires that zr has
                // no HB depreciation booking of its own.
                if (this.wg.AbschreibungHb(zr) == null
                    && this.hgb.Folgejahre != ArtenAfa.AfaIaWirtschaftsgutKeineAfaXKZ
                    && !AfaZeitraum.IsDatuminZeitraum(zr, this.wg.AnschaffungsbuchungHb.Buchungsdatum)
                    && this.wg.AbschreibungHb(previousZeitraum) == null)
                {
                    neueBuchung = this.CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    if (neueBuchung == null)
                    {
                        return;
                    }
                }
                buchungToChange.AHK = neueBuchung.AHK;
                if (wg.HasAlternativeAhkHb) { buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ; }
                if (wg.AlternativeAhkRemovedHb) { buchungToChange.AHKAlternativ = 0; }
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;
                // The original AHK is carried over here with no check on the booking date.
                buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
                buchungToChange.IAB = neueBuchung.IAB;
                if (AfaZeitraum.IsSameZeitraum(
                    this.afaMandant.ZeitraumCollection,
                    buchungToChange.Buchungsdatum,
                    neueBuchung.Buchungsdatum))
                {
                    // A zero opening value in the source booking is treated as unset, and its
                    // current book value is used instead.
                    if (neueBuchung.RestbuchwertBeginnWj == 0)
                    {
                        buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                    }
                    else
                    {
                        buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }

                buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
                // The calculators still run and update the shared ref fields, but the AfaLaufend
                // they return is replaced with zero right after.
                if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivXKZ)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(neueBuchung,
                        buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                        ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutLinearXKZ)
                {
                    buchungToChange.AfaLaufend = Linear.GetAbschreibung(neueBuchung,
                        buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                        ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivLinXKZ)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(neueBuchung,
                        buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                            ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutLeistungXKZ)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibung(
                        neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                            ref artAbschreibung, ref abgeschriebeneMonate);
                }
                // With AfaLaufend at zero, an AusserPlanAfA of 800 on a book value of 5,000 leaves
                // 4,200 as both closing and current value and raises AfaKum by 800.
                buchungToChange.AfaLaufend = 0;
                buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AusserPlanAfA;
                buchungToChange.RestbuchwertEndeW = neueBuchung.BuchwertAktuell - buchungToChange.AusserPlanAfA;
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - buchungToChange.AusserPlanAfA;

                buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
                buchungToChange.SonderafaGesamt = neueBuchung.SonderafaGesamt;
                buchungToChange.SonderafaRest = neueBuchung.SonderafaRest;
                buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
            }
            else
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }

        /// <summary>Aktualisiert eine vorhandene Buchung</summary>
        /// <param name="buchungToChange">Die zu ändernde Buchung</param>
        /// <param name="neueBuchung">Die Buchung aus den Berechnungen</param>
        private void UpdateVollabgangHB(AfaBuchung buchungToChange, AfaBuchung neueBuchung, AfaZeitraum zr,
            AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // Books a full disposal. Depreciation up to the disposal is calculated, the remaining
            // book value is moved into AbgangRestbuchwert, and the asset's values go to zero.
            if (neueBuchung != null)
            {
                var previousZeitraum = this.afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                // Same catch-up condition as in the planned-depreciation update.
                if (previousZeitraum != null && hgb.Folgejahre != ArtenAfa.AfaIaWirtschaftsgutKeineAfaXKZ
                    && !AfaZeitraum.IsDatuminZeitraum(zr, this.wg.AnschaffungsbuchungHb.Buchungsdatum)
                    && wg.AbschreibungHb(previousZeitraum) == null)
                {
                    neueBuchung = this.CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr,
                        afaBuchungAnschaffung, erstesJahr, erinnerung);
                    if (neueBuchung == null)
                    {
                        return;
                    }
                }
                decimal roundDiff;
                // A disposal carries no additions.
                buchungToChange.Zugang = 0;

                if (AfaZeitraum.IsSameZeitraum(
                        this.afaMandant.ZeitraumCollection,
                        buchungToChange.Buchungsdatum,
                        neueBuchung.Buchungsdatum))
                {
                    // A zero opening value in the source counts as unset and falls back to its
                    // current book value.
                    if (neueBuchung.RestbuchwertBeginnWj == 0)
                    {
                        buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                    }
                    else
                    {
                        buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }
                // Remaining months and current book value are set from the source before
                // buchungToChange goes to a calculator; both are overwritten with zero further
                // down.
                buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;
                if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivXKZ)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(neueBuchung,
                        buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                        ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutLinearXKZ)
                {
                    if (!this.wg.AktuelleAfaArtHb.IsPoolGwg)
                    {
                        buchungToChange.AfaLaufend = Linear.GetAbschreibung(neueBuchung,
                            buchungToChange, wg, this.hgb, zr.Beginn, zr.Ende, anschaffungZr,
                            ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                    }
                    else
                    {
                        buchungToChange.AfaLaufend = Linear.GetAbschreibungPoolGwg(neueBuchung,
                            buchungToChange, this.wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                            ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                }
                else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivLinXKZ)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(neueBuchung,
                        buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                            ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutLeistungXKZ)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibung(
                        neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                            ref artAbschreibung, ref abgeschriebeneMonate);
                }
                // A negative calculated amount is clamped to zero before it reduces the book
                // value.
                if (buchungToChange.AfaLaufend < 0.00M)
                {
                    buchungToChange.AfaLaufend = 0.00M;
                }
                // The amount is rounded to whole units only when the source is a depreciation
                // booking dated inside zr. Math.Round on a decimal rounds midpoints to even, so
                // 1,234.50 becomes 1,234 and 1,235.50 becomes 1,236.
                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                    && AfaZeitraum.IsDatuminZeitraum(zr, neueBuchung.Buchungsdatum))
                {
                    buchungToChange.AfaLaufend = Math.Round(buchungToChange.AfaLaufend, 0);
                }
                buchungToChange.MonateRestnutzung = 0;
                // The book value left after this period's depreciation is what leaves the books:
                // 3,000.40 minus a rounded 1,201 gives an AbgangRestbuchwert of 1,799.40.
                roundDiff = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend;
                buchungToChange.AbgangRestbuchwert = roundDiff;
                buchungToChange.AHK = neueBuchung.AHK;
                // The full AHK leaves as Abgang. Current book value, IAB and closing value are
                // zeroed below because nothing remains of the asset.
                buchungToChange.Abgang = neueBuchung.AHK;
                buchungToChange.Abschreibungsart = artAbschreibung;
                buchungToChange.BuchwertAktuell = 0.00m;
                buchungToChange.IAB = 0;
                // Only the planned part is added to the cumulative depreciation; AusserPlanAfA is
                // not included here.
                buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AfaLaufend;
                buchungToChange.RestbuchwertEndeW = 0.00M;
            }
            else
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }

        internal void UpdateAfaBuchung(AfaBuchung buchungToChange, AfaBuchung neueBuchung, AfaZeitraum zr,
            AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung)
        {
            // The asset's own first-year and residual-value settings win, and Unbekannt falls back
            // to the hgb defaults.
            var erstesJahr = this.wg.ErstesJahrHGB == AfaErstesJahr.Unbekannt ? this.hgb.ErstesJahr : this.wg.ErstesJahrHGB;
            var erinnerung = this.wg.ErinnerungswertHGB == AfaErinnerungswert.Unbekannt ? this.hgb.LetztesJahr : wg.ErinnerungswertHGB;

            // The zr passed in is discarded and replaced by the period that contains the booking's
            // own date, so every handler works in the booking's period.
            zr = this.afaMandant.ZeitraumCollection.GetZeitraumByDate(buchungToChange.Buchungsdatum);

            // Each supported kind goes to its own update method, and all of them get the same
            // arguments.
            switch (buchungToChange.AfaBuchungsart)
            {
                case AfaWgBuchungsart.Teilabgang:
                    {
                        this.UpdateTeilabgangHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }

                case AfaWgBuchungsart.Zugang:
                    {
                        this.UpdateZugangHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }

                case AfaWgBuchungsart.Zuschreibung:
                    {
                        this.UpdateZuschreibungHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }

                // Ausgliederung wird wie Verkauf bzw. Verschrottung betrachtet
                case AfaWgBuchungsart.VollabgangVerkauf:
                case AfaWgBuchungsart.AusgliederungFinalerAbgang:
                    {
                        this.UpdateVollabgangHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }
                // Both depreciation kinds share one update.
                case AfaWgBuchungsart.AbschreibungNormal:
                case AfaWgBuchungsart.Abschreibung:
                    {
                        this.UpdateAbschreibungHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }
                case AfaWgBuchungsart.AhkMinderung:
                    {
                        this.UpdateAHKMinderungHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }
                case AfaWgBuchungsart.KorrekturBilMoG:
                    {
                        this.UpdateKorrekturBilmogHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }
                case AfaWgBuchungsart.AbschreibungUmbuchung:
                    {
                        this.UpdateUmbuchungHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }
                case AfaWgBuchungsart.AbschreibungManuell:
                    {
                        this.UpdateManuelleAbschreibungHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }
                // Unscheduled write-downs use the update that keeps AfaLaufend at zero.
                case AfaWgBuchungsart.AusserPlanAfa:
                    {
                        this.UpdateAusserplanAfaHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }
                case AfaWgBuchungsart.UebertragWg:
                    {
                        this.UpdateUebertragWgHB(buchungToChange, neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        break;
                    }
                // These kinds leave the booking unchanged, as does any unlisted kind in the
                // default branch.
                case AfaWgBuchungsart.Uebertrag:
                case AfaWgBuchungsart.VollabgangAbgangsverlust:
                case AfaWgBuchungsart.UmwandlungVonIn:
                case AfaWgBuchungsart.UmwandlungInVon:
                case AfaWgBuchungsart.UmwandlungVonInFremdwaehrung:
                case AfaWgBuchungsart.UmwandlungInVonFremdwaehrung:
                case AfaWgBuchungsart.SonstigerAbgangMitVk:
                case AfaWgBuchungsart.SonstigerAbgangOhneVk:
                case AfaWgBuchungsart.SonstigerAbgangMitNegativemBuchwert:
                case AfaWgBuchungsart.Materialbuchung:
                case AfaWgBuchungsart.AnlageImBau:
                    {
                        break;
                    }
                default:
                    {
                        //Nichts machen.
                        break;
                    }
            }
        }

        /// <summary>Situation bei Neuanlage</summary>
        private void UpdateNeuHB(AfaBuchung buchungToChange, AfaBuchung neueBuchung, AfaZeitraum zr,
            AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung,
            Dictionary<long, AfaBuchung> buchungen)
        {
            // Fills a booking for a newly created asset. AHK and book value come from neueBuchung
            // and AfaLaufend from the calculator, and no catch-up runs.
            buchungToChange.AHK = neueBuchung.AHK;
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;
            // The method is chosen from the commercial follow-up setting (hgb), and the
            // calculation itself receives the commercial settings (hgb).
            if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivXKZ)
            {
                buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(neueBuchung,
                    buchungToChange, this.wg, this.hgb, zr.Beginn, zr.Ende, anschaffungZr,
                    ref this.artAbschreibung, ref this.abgeschriebeneMonate);
            }
            else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutLinearXKZ)
            {
                buchungToChange.AfaLaufend = Linear.GetAbschreibung(neueBuchung,
                     buchungToChange, this.wg, this.hgb, zr.Beginn, zr.Ende, anschaffungZr,
                     ref this.artAbschreibung, ref this.abgeschriebeneMonate);
            }
            else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivLinXKZ)
            {
                buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(neueBuchung,
                    buchungToChange, this.wg, this.hgb, zr.Beginn, zr.Ende, anschaffungZr,
                    ref this.artAbschreibung, ref this.abgeschriebeneMonate);
            }
            else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutLeistungXKZ)
            {
                buchungToChange.AfaLaufend = Leistung.GetAbschreibung(
                    neueBuchung, buchungToChange, this.wg, this.hgb, zr.Beginn, zr.Ende, anschaffungZr,
                    ref this.artAbschreibung, ref this.abgeschriebeneMonate);
            }
            // Abschreibungsart and the month reduction use the ref fields the calculator has just
            // set. If Folgejahre matches none of the four methods, the fields still hold what an
            // earlier run left in them.
            buchungToChange.Abschreibungsart = artAbschreibung;
            buchungToChange.MonateRestnutzung = buchungToChange.MonateRestnutzung - this.abgeschriebeneMonate;
            buchungToChange.AfaKum = buchungToChange.AfaKum;
            buchungToChange.IAB = 0;
            // The closing value subtracts this period's depreciation from AHK, while the current
            // book value and Zugang stay at the full AHK. For example, AHK 12,000 with AfaLaufend
            // 1,000 gives a closing value of 11,000 and a current value and addition of 12,000.
            buchungToChange.RestbuchwertEndeW = buchungToChange.AHK - buchungToChange.AfaLaufend;
            buchungToChange.BuchwertAktuell = buchungToChange.AHK;
            buchungToChange.Zugang = buchungToChange.AHK;
        }

        /// <summary>
        /// Updates a manual depreciation booking. AfaLaufend is never recalculated, so the entered
        /// amount is kept and only the totals and book values are rebuilt around it. No catch-up
        /// runs.
        /// </summary>
        private void UpdateManuelleAbschreibungHB(AfaBuchung buchungToChange, AfaBuchung neueBuchung, AfaZeitraum zr,
            AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // Bisher war es so, das man erst im nachherein die Abschreibung angeben konnte,
            //das wurde geändert. Beginn und Ende der Abschreibung werden ermöglicht.
            buchungToChange.AfaBeginnWj = neueBuchung.AfaBeginnWj;
            // The kind is forced to AbschreibungManuell, whatever the booking held before.
            buchungToChange.AfaBuchungsart = AfaWgBuchungsart.AbschreibungManuell;
            buchungToChange.AfaEndeWj = neueBuchung.AfaEndeWj;
            buchungToChange.AHK = neueBuchung.AHK;
            if (wg.HasAlternativeAhkHb) { buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ; }
            if (wg.AlternativeAhkRemovedHb) { buchungToChange.AHKAlternativ = 0; }
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;
            buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
            buchungToChange.IAB = neueBuchung.IAB;
            // Periods are compared here by ZeitraumNummer rather than by booking dates. A zero
            // opening value in the source counts as unset.
            if (buchungToChange.ZeitraumNummer == neueBuchung.ZeitraumNummer)
            {
                if (neueBuchung.RestbuchwertBeginnWj == 0)
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
            }

            // Values are derived from the manual amount: prior AfaKum 3,000 plus a manual 1,500
            // plus 0 unscheduled gives 4,500, and a book value of 9,000 drops to 7,500.
            buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AfaLaufend + buchungToChange.AusserPlanAfA;
            buchungToChange.RestbuchwertEndeW = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;
            buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
            buchungToChange.SonderafaGesamt = neueBuchung.SonderafaGesamt;
            buchungToChange.SonderafaRest = neueBuchung.SonderafaRest;
            buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
            buchungToChange.Umbuchung = neueBuchung.Umbuchung;
            // The booking is linked to this class's asset, and write-ups within the year are reset
            // to zero.
            buchungToChange.Wirtschaftsgut = wg;
            buchungToChange.Zugang = neueBuchung.Zugang;
            buchungToChange.ZuschreibungenWj = 0;
        }

        /// <summary>
        /// Applies the transfer amount (Umbuchung) held on buchungToChange to the values from
        /// neueBuchung.
        /// </summary>
        private void UpdateUmbuchungHB(AfaBuchung buchungToChange, AfaBuchung neueBuchung, AfaZeitraum zr,
            AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            //Relevant bei Nachträglich angelegte Wirtschaftsgüter im nachfolgendem Jahr
            if ((this.wg.AbschreibungHb(zr) == null) && this.hgb.Folgejahre != ArtenAfa.AfaIaWirtschaftsgutKeineAfaXKZ)
            {
                // This is the same catch-up check as in the other updates, nested under the outer
                // check on zr.
                var previousZeitraum = this.afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                if (previousZeitraum != null && this.hgb.Folgejahre != ArtenAfa.AfaIaWirtschaftsgutKeineAfaXKZ
                    && !AfaZeitraum.IsDatuminZeitraum(zr, this.wg.AnschaffungsbuchungHb.Buchungsdatum)
                    && wg.AbschreibungHb(previousZeitraum) == null)
                {
                    neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr,
                        afaBuchungAnschaffung, erstesJahr, erinnerung);
                    if (neueBuchung == null)
                    {
                        return;
                    }
                }
            }
            // The transfer amount is added to both AHK and book value, so a negative transfer
            // reduces them: AHK 10,000 with Umbuchung −2,000 gives 8,000.
            buchungToChange.AHK = neueBuchung.AHK + buchungToChange.Umbuchung;

            buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell + buchungToChange.Umbuchung;
            // The closing value is taken before this period's AfaLaufend is subtracted further
            // down, so it does not include that amount.
            buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
            // A depreciated asset whose booking already shows zero remaining months keeps zero.
            // Otherwise the months come from the source booking.
            if (this.hgb.Folgejahre != ArtenAfa.AfaIaWirtschaftsgutKeineAfaXKZ && buchungToChange.MonateRestnutzung == 0)
            {
                buchungToChange.MonateRestnutzung = buchungToChange.MonateRestnutzung;
            }
            else
            {
                buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
            }

            if (AfaZeitraum.IsSameZeitraum(
                        this.afaMandant.ZeitraumCollection,
                        buchungToChange.Buchungsdatum,
                        neueBuchung.Buchungsdatum))
            {
                // Unlike the other updates, a zero opening value in the source stays zero instead
                // of falling back to the current book value.
                if (neueBuchung.RestbuchwertBeginnWj == 0)
                {
                    buchungToChange.RestbuchwertBeginnWj = 0;
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
            }

            // The special depreciation figures are only touched when a sonderafa setting exists.
            // The total is recomputed from the adjusted AHK, so 8,000 at a DegAfaMaxProzent of 20
            // gives 1,600.
            if (this.sonderafa != null)
            {
                buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
                buchungToChange.SonderafaGesamt = buchungToChange.AHK * this.sonderafa.DegAfaMaxProzent / 100;
                buchungToChange.SonderafaRest = neueBuchung.SonderafaRest;
                buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
            }
            // AfaLaufend is recalculated only for a negative transfer, and only with the
            // degressive, linear or degressive-linear method. Otherwise the booking's existing
            // AfaLaufend is kept and still subtracted below.
            if (buchungToChange.Umbuchung < 0)
            {
                if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivXKZ)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(neueBuchung,
                        buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                        ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutLinearXKZ)
                {
                    buchungToChange.AfaLaufend = Linear.GetAbschreibung(neueBuchung,
                        buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                        ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (this.hgb.Folgejahre == ArtenAfa.AfaIaWirtschaftsgutDegressivLinXKZ)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(neueBuchung,
                        buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr,
                            ref artAbschreibung, ref abgeschriebeneMonate);
                }
            }

            // The book value drops by AfaLaufend and is floored at zero: 1,500 minus 2,000 ends at
            // 0.
            buchungToChange.BuchwertAktuell = buchungToChange.BuchwertAktuell - buchungToChange.AfaLaufend;
            if (buchungToChange.BuchwertAktuell < 0) { buchungToChange.BuchwertAktuell = 0; }
            buchungToChange.Abschreibungsart = this.artAbschreibung;
            // AfaKum is taken from the source booking without adding this period's AfaLaufend.
            buchungToChange.AfaKum = neueBuchung.AfaKum;
            buchungToChange.IAB = 0;
        }

        #endregion Methods
    }
}
