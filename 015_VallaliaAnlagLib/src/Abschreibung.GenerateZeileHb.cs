/*
 * Builds forecast depreciation rows for the commercial balance (Hb) and books finance-ledger
 * postings into an asset's tax balance (Sb), including the roll-up of pooled low-value children
 * into their parent. GenerateZeileHb takes a base booking, the current period and the intended
 * booking date. It picks the row's date and opening book value, asks the Degressiv, Linear or
 * DegressivLinear helpers for the running amount, then caps that amount by the period's plan minus
 * what is already booked. The helpers report through the class fields artAbschreibung and
 * abgeschriebeneMonate, which are read afterwards to set the row's method and reduce its remaining
 * months. BuchenSB first removes a corrected booking, derives the base, creates and updates the
 * tax bookings, syncs the ledger, and finally calls KumulierePoolGwgParentSb.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.DataReader;
using Vallalia.Misc;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Hierarchy;
using DrariRia.Models.AbschreibungTables;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {

        /// <summary>
        /// HANDELSBILANZ – Planabschreibung
        /// </summary>
        private AfaAbschreibungsZeile GenerateZeileHb(AfaBuchung berechnungsBasis, AfaZeitraum aktzr, DateTime neueBuchungDatum, IEnumerable<AfaBuchung> existingBuchungszeilen)
        {
            var bom = new AfaBuchungHbCollection(afaMandant, wg);
            bom.AddRange(existingBuchungszeilen);
            var neueBuchungszeile = new AfaBuchung();
            // Period holding the commercial acquisition booking; it decides below whether the row
            // falls in the first year, where the opening value and the plan amount follow
            // first-year rules.
            var anschaffungsZr = afaMandant.ZeitraumCollection.GetZeitraumByDate(wg.AnschaffungsbuchungHb.Buchungsdatum);

            // Planned depreciation for the whole period. It stays zero unless a method branch
            // fills it, and only a positive value triggers the cap near the end of the
            // calculation.
            decimal planAbschreibungOzAk;
            planAbschreibungOzAk = decimal.Zero;
            var neueAbschreibungsZeile = new AfaAbschreibungsZeile(neueBuchungszeile, wg);


            // A forecast row carries no disposals, value changes or movements; these start at zero
            // and only the depreciation fields are derived.
            neueAbschreibungsZeile.AbgangWj = decimal.Zero;
            neueAbschreibungsZeile.AenderungBpAHK = decimal.Zero;
            neueAbschreibungsZeile.AenderungBpRN = 0;
            neueAbschreibungsZeile.AfaAbgaengeWj = decimal.Zero;
            neueAbschreibungsZeile.AfaBeginnWj = berechnungsBasis.AfaBeginnWj;
            neueAbschreibungsZeile.AfaBuchungsart = AfaWgBuchungsart.AbschreibungNormal;
            neueAbschreibungsZeile.AfaEndeWj = berechnungsBasis.AfaEndeWj;
            neueAbschreibungsZeile.MonateRestnutzung = berechnungsBasis.MonateRestnutzung;
            // Provisional value; it is overwritten with the end value once the running
            // depreciation is known.
            neueAbschreibungsZeile.RestbuchwertAktuell = berechnungsBasis.BuchwertAktuell; // Datum vor Afa-Buchungen für die Zeile ermittelt
            neueAbschreibungsZeile.ZrNr = (int)aktzr.Nummer;

            // Monatsgenaue Abschreibung soll nicht über den Zeitraum berechnet werden
            if ((neueAbschreibungsZeile.MonateRestnutzung < 12) && !wg.AktuelleAfaArtHb.IsGWG && !wg.AktuelleAfaArtHb.IsPoolGwg) // Monatsgenaue Berechnung nur bei nicht ganzjährigen Nutzungsdauern.
            {
                // When the base is the acquisition booking itself, the caller's date is kept.
                if (berechnungsBasis.Id == wg.AnschaffungsbuchungHb.Id)
                {
                    neueAbschreibungsZeile.Buchungsdatum = neueBuchungDatum;
                }
                else if (berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.Zugang || berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.Restwert || berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.AbschreibungMitÜbernahmewert50Prozent)
                {
                    // Addition in the acquisition period: the row is dated to the last day of the
                    // month depreciation begins, but never later than the end of the current
                    // period.
                    if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, berechnungsBasis.Buchungsdatum))
                    {
                        neueAbschreibungsZeile.Buchungsdatum = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
                        if (neueAbschreibungsZeile.Buchungsdatum > aktzr.Ende)
                        {
                            neueAbschreibungsZeile.Buchungsdatum = aktzr.Ende;
                        }
                    }
                    else
                    {
                        // Outside the acquisition period the row ends where the remaining life
                        // runs out: period begin plus the remaining months, minus one day. With 5
                        // months left this is the last day of the period's fifth month.
                        neueAbschreibungsZeile.Buchungsdatum = aktzr.Beginn.AddMonths(neueAbschreibungsZeile.MonateRestnutzung).AddDays(-1);
                    }
                }
                else
                {
                    neueAbschreibungsZeile.Buchungsdatum = neueBuchungDatum;
                }
            }
            else if ((neueAbschreibungsZeile.MonateRestnutzung < 12) && wg.AktuelleAfaArtHb.IsGWG && hgb.Abschreibungsdauer == 1)
            {
                // One-year write-off of a low-value asset with under 12 months left: the row is
                // dated to the last day of the month depreciation begins. Unlike the branch above,
                // this date is not clamped to the period end.
                neueAbschreibungsZeile.Buchungsdatum = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
            }
            else
            {
                neueAbschreibungsZeile.Buchungsdatum = neueBuchungDatum;
            }


            // Restbuchwert vor Afa-Buchungen für die Zeile ermittelt
            if (afaMandant.IsDatumImGleichenZeitraum(neueAbschreibungsZeile.Buchungsdatum, berechnungsBasis.Buchungsdatum))
            {
                // Same period as the base and inside the acquisition year: the opening value
                // depends on how the asset entered.
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungsZr, neueAbschreibungsZeile.Buchungsdatum))
                {
                    // An addition after an inventory booking, dated on the period's first day,
                    // opens with the base's current book value.
                    if (berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.ZugangNachBestandsbuchung && berechnungsBasis.Buchungsdatum == aktzr.Beginn)
                    {
                        neueAbschreibungsZeile.RestbuchwertBeginnWj = berechnungsBasis.BuchwertAktuell;
                    }
                    else if (wg.IsUnterjaehrigerAltbestandHb)
                    {
                        // When IsUnterjaehrigerAltbestandHb is set, the opening value is zero.
                        neueAbschreibungsZeile.RestbuchwertBeginnWj = decimal.Zero;
                    }
                    else if (berechnungsBasis.RestbuchwertBeginnWj == decimal.Zero)
                    {
                        // A zero opening value on the base is treated as unset and replaced with
                        // the original acquisition cost.
                        neueAbschreibungsZeile.RestbuchwertBeginnWj = berechnungsBasis.AHKUrspruenglich;
                    }
                    else
                    {
                        neueAbschreibungsZeile.RestbuchwertBeginnWj = berechnungsBasis.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    // Same period but a later year: a zero opening value falls back to the base's
                    // current book value instead.
                    if (berechnungsBasis.RestbuchwertBeginnWj == decimal.Zero)
                    {
                        neueAbschreibungsZeile.RestbuchwertBeginnWj = berechnungsBasis.BuchwertAktuell;
                    }
                    else
                    {
                        neueAbschreibungsZeile.RestbuchwertBeginnWj = berechnungsBasis.RestbuchwertBeginnWj;
                    }
                }

                // Within the base's period the original cost is carried over unchanged.
                neueAbschreibungsZeile.AHKUrspruenglich = berechnungsBasis.AHKUrspruenglich;
            }
            else
            {
                // A new period opens with the base's closing book value, and the base's current
                // AHK becomes this row's original cost.
                neueAbschreibungsZeile.RestbuchwertBeginnWj = berechnungsBasis.BuchwertAktuell;
                neueAbschreibungsZeile.AHKUrspruenglich = berechnungsBasis.AHK;
            }

            // Disposal and IAB release bases get no new calculation. Their running, booked and
            // cumulative amounts and their method are copied, and the end value below is not
            // reduced.
            if (berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.Abgang || berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.IABAuflösung)
            {
                neueBuchungszeile.AfaGebucht = berechnungsBasis.AfaLaufend;
                neueBuchungszeile.AfaLaufend = berechnungsBasis.AfaLaufend;
                neueBuchungszeile.AfaKum = berechnungsBasis.AfaKum;
                neueBuchungszeile.Abschreibungsart = berechnungsBasis.Abschreibungsart;
            }

            else
            {
                var aepValue = decimal.Zero;

                // Berechnung der Abschreibungen, je nach Abschreibungsart und durch welches Modul die Berechnung gestartet wurde.
                if (hgb.Folgejahre == ArtenAfa.Degressiv)
                {
                    // The degressive helper returns the running amount and receives the plan
                    // amount, method and months written off by reference.
                    neueBuchungszeile.AfaLaufend = Degressiv.GetAbschreibung(berechnungsBasis, neueBuchungszeile, wg, hgb, aktzr.Beginn, aktzr.Ende, wg.Anschaffungszeitraum, ref artAbschreibung, ref abgeschriebeneMonate, ref aepValue, ref planAbschreibungOzAk);
                }

                else if (hgb.Folgejahre == ArtenAfa.Linear)
                {
                    if (!wg.AktuelleAfaArtHb.IsPoolGwg)
                    {
                        // Linear case: the running amount comes from the helper, while the plan
                        // amount used for the cap is computed separately below.
                        neueBuchungszeile.AfaLaufend = Linear.GetAbschreibung(berechnungsBasis, neueBuchungszeile, wg, hgb, aktzr.Beginn, aktzr.Ende, anschaffungsZr, ref artAbschreibung, ref abgeschriebeneMonate);
                        if (wg.AfaAusUebernahmeWertHb)
                        {
                            // When the asset takes over depreciation from a prior value, the plan
                            // amount is the acquisition booking's running amount.
                            planAbschreibungOzAk = wg.AnschaffungsbuchungHb.AfaLaufend;
                        }
                        else
                        {
                            planAbschreibungOzAk = Linear.PlanJahresAbschreibungsbetrag(wg, aktzr.Beginn, aktzr.Ende, neueAbschreibungsZeile.MonateRestnutzung, neueBuchungDatum, BetrachtungBilanz.Handelsbilanz, hgb, null);
                        }

                        if (!wg.AktuelleAfaArtHb.GebaeudeAfa)
                        {
                            // Rounds the base's book value to two decimals in place, except for
                            // buildings. The row's end value is later derived from this rounded
                            // figure.
                            berechnungsBasis.BuchwertAktuell = Math.Round(berechnungsBasis.BuchwertAktuell, 2);
                        }
                    }
                    else
                    {
                        // Pool low-value assets use their own helper, which also receives the
                        // existing bookings. No plan amount is set in this branch.
                        neueBuchungszeile.AfaLaufend = Linear.GetAbschreibungPoolGwg(berechnungsBasis, neueBuchungszeile, wg, hgb, aktzr.Beginn, aktzr.Ende, anschaffungsZr, ref artAbschreibung, ref abgeschriebeneMonate, existingBuchungszeilen);
                    }

                    // First-year adjustments apply only when the new booking date falls in the
                    // acquisition period.
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungsZr, neueBuchungDatum.Date))
                    {
                        // Monthly-accurate first year with acquisition outside the period's first
                        // month: the plan amount is scaled to the months remaining.
                        if (wg.AktuelleAfaArtHb.IsGWG == false && wg.AnschaffungsbuchungHb.Buchungsdatum.Month != anschaffungsZr.Beginn.Month && hgb.ErstesJahr == AfaErstesJahr.MonatsGenauerVerteilungszeitraum)
                        {
                            var anschMonate = anschaffungsZr.MonateImWirtschaftsjahr;
                            // Months from the acquisition month to the period end, counted
                            // inclusively. A 12-month period with acquisition in month 4 gives 12
                            // - 4 + 1 = 9.
                            var mapab = anschMonate - wg.AnschaffungsbuchungHb.Buchungsdatum.Month + 1;
                            // A write-up in the current period changes the approach: instead of
                            // scaling, the plan bookings up to the end of the write-up's month are
                            // added.
                            var zuschreibung = wg.FindBuchungHb(aktzr.Beginn, aktzr.Ende, AfaWgBuchungsart.Zuschreibung);
                            if (zuschreibung == null)
                            {
                                if (wg.AktuelleAfaArtHb != null && !wg.AktuelleAfaArtHb.IsGWG && !(wg.AnschaffungsbuchungHb.Buchungsdatum.Month == wg.Anschaffungszeitraum.Beginn.Month && wg.UseBeginnAbschreibungHb == false || hgb.ErstesJahr != AfaErstesJahr.MonatsGenauerVerteilungszeitraum || wg.IsUnterjaehrigerAltbestandHb))
                                {
                                    if (wg.UseBeginnAbschreibungHb)
                                    {
                                        // The +1 makes the count include the starting month. The
                                        // start is BeginnAbschreibung when UseBeginnAbschreibungHb
                                        // is set, otherwise the acquisition date.
                                        mapab = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, wg.Anschaffungszeitraum.Ende.Date) + 1;
                                    }

                                    else
                                    {
                                        mapab = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, wg.Anschaffungszeitraum.Ende.Date) + 1;
                                    }

                                    // Skipped when the asset arrived by company transfer within
                                    // this period, leaving the plan amount as computed above.
                                    if (!(wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumHb(aktzr.Beginn, aktzr.Ende)))
                                    {
                                        planAbschreibungOzAk = Linear.CheckPlanabschreibungHr(wg, aktzr.Beginn, aktzr.Ende, planAbschreibungOzAk, anschMonate, mapab);
                                    }
                                }
                            }
                            else
                            {
                                // Plan bookings from period begin to the last day of the
                                // write-up's month are added to the plan amount.
                                planAbschreibungOzAk += GetPlanAbschreibungenHb(existingBuchungszeilen, aktzr.Beginn, new DateTime(zuschreibung.Buchungsdatum.Year, zuschreibung.Buchungsdatum.Month, DateTime.DaysInMonth(zuschreibung.Buchungsdatum.Year, zuschreibung.Buchungsdatum.Month)));
                            }
                        }
                        else if (wg.AktuelleAfaArtHb != null && wg.AktuelleAfaArtHb.IsGWG == false && wg.IsManuelleAfaHb && hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig && wg.IsUnterjaehrigerAltbestandHb)
                        {
                            // Manual depreciation of an IsUnterjaehrigerAltbestandHb asset with a
                            // time-proportional first year: months are counted up to the current
                            // period's end. The start is BeginnAbschreibung or the date of
                            // AnschaffungsbuchungSb.
                            var anschMonate = aktzr.MonateImWirtschaftsjahr;
                            var mapab = 0;

                            if (wg.UseBeginnAbschreibungHb)
                            {
                                mapab = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, aktzr.Ende) + 1;
                            }
                            else
                            {
                                mapab = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, aktzr.Ende) + 1;
                            }

                            planAbschreibungOzAk = Linear.CheckPlanabschreibungHr(wg, aktzr.Beginn, aktzr.Ende, planAbschreibungOzAk, anschMonate, mapab);
                        }
                    }
                    else
                    {
                        // In later years only a write-up in the period alters the plan amount.
                        var zuschreibung = wg.FindBuchungHb(aktzr.Beginn, aktzr.Ende, AfaWgBuchungsart.Zuschreibung);
                        if (zuschreibung != null)
                        {
                            planAbschreibungOzAk = planAbschreibungOzAk + GetPlanAbschreibungenHb(existingBuchungszeilen, aktzr.Beginn, new DateTime(zuschreibung.Buchungsdatum.Year, zuschreibung.Buchungsdatum.Month, DateTime.DaysInMonth(zuschreibung.Buchungsdatum.Year, zuschreibung.Buchungsdatum.Month)));
                        }
                    }
                }

                else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    // Switch from degressive to linear: the helper also fills the plan amount by
                    // reference. If Folgejahre matches none of the three methods, no helper runs
                    // and the running amount stays as the new booking holds it.
                    neueBuchungszeile.AfaLaufend = DegressivLinear.GetAbschreibung(berechnungsBasis, neueBuchungszeile, wg, hgb, aktzr.Beginn, aktzr.Ende, anschaffungsZr, ref artAbschreibung, ref abgeschriebeneMonate, ref planAbschreibungOzAk, true);
                }

                // Prüfung des Fortschreibungsdatums mit dem Buchungsdatum des ausgewählten Zeitraum bzw diesen Zeitraum enthält. Prüfung der Abgangsbuchung.

                if (planAbschreibungOzAk > decimal.Zero)
                {
                    // Cap step: the plan amount is raised by the period's smoothing amount,
                    // everything already booked in the period is subtracted, and the running
                    // amount may not exceed the rest.
                    planAbschreibungOzAk += GetMonatlicherGlaettungsbetragHb(wg, aktzr, neueBuchungszeile);
                    // Plan bookings already present from period begin up to the new date count as
                    // booked.
                    decimal gebucht = GetPlanAbschreibungenHb(existingBuchungszeilen, aktzr.Beginn, neueBuchungDatum);

                    if (!aktzr.AfaTaggenau && wg.IsFirmenUebergabeWgTransfer && wg.IsFimenuebergabeWgTransferImZeitraumHb(aktzr.Beginn, aktzr.Ende))
                    {
                        // After a company transfer in this period, the acquisition's running
                        // amount counts as booked, but only for periods that are not day-accurate.
                        gebucht += wg.AnschaffungsbuchungHb.AfaLaufend;
                    }

                    if (wg.IsUnterjaehrigerAltbestandHb &&
                        AfaZeitraum.IsDatuminZeitraum(anschaffungsZr, neueBuchungDatum.Date) && !wg.IsManuelleAfaHb)
                    {
                        // The same applies to an IsUnterjaehrigerAltbestandHb asset without manual
                        // depreciation when booking in the acquisition period.
                        gebucht += wg.AnschaffungsbuchungHb.AfaLaufend;
                    }

                    // A new date after the period end adds nothing further. Within the period,
                    // actual depreciation up to the new date counts as booked, net of a write-up's
                    // running amount.
                    if (neueBuchungDatum.Date <= aktzr.Ende)
                    {
                        // Only on the period's last day is a disposal's running amount at period
                        // end also taken out of the booked total.
                        if (neueBuchungDatum.Date == aktzr.Ende)
                        {
                            gebucht += wg.AbschreibungsBetragHb(aktzr.Beginn, neueBuchungDatum);
                            var zuSchreibung = wg.FindBuchungHb(aktzr.Beginn, aktzr.Ende, AfaWgBuchungsart.Zuschreibung);
                            if (zuSchreibung != null)
                            {
                                gebucht -= zuSchreibung.AfaLaufend;
                            }

                            var abgang = wg.AbschreibungHb(aktzr.Ende);
                            if (abgang != null)
                            {
                                gebucht -= abgang.AfaLaufend;
                            }
                        }
                        else
                        {
                            gebucht += wg.AbschreibungsBetragHb(aktzr.Beginn, neueBuchungDatum);
                            var zuSchreibung = wg.FindBuchungHb(aktzr.Beginn, aktzr.Ende, AfaWgBuchungsart.Zuschreibung);
                            if (zuSchreibung != null)
                            {
                                gebucht -= zuSchreibung.AfaLaufend;
                            }
                        }
                    }

                    // Example: plan 1200 and booked 1100.40 leave 99.60. A computed 150 is cut to
                    // Math.Ceiling(99.60) = 100, so the cap rounds up to whole units; a computed
                    // 80 would stay.
                    var rest = planAbschreibungOzAk - gebucht;
                    if (rest < neueBuchungszeile.AfaLaufend)
                    {
                        neueBuchungszeile.AfaLaufend = Math.Ceiling(rest);
                    }

                    // If more was booked than planned, rest is negative; the running amount is
                    // floored at zero instead.
                    if (neueBuchungszeile.AfaLaufend < decimal.Zero)
                    {
                        neueBuchungszeile.AfaLaufend = decimal.Zero;
                    }
                }
            }

            // artAbschreibung is a class field handed to the method helpers by reference; the row
            // takes whatever value it holds after the calculation.
            neueAbschreibungsZeile.ArtAbschreibung = artAbschreibung;

            // For day-accurate periods, a month flagged both IsEndeMonat and IsRumpfmonat keeps
            // the remaining months unchanged. Every other case subtracts the months the helper
            // reported as written off.
            if (aktzr.AfaTaggenau) //wenn tagesgenaue AfA, nehme Restnutzungsdauer aus AfaMonate
            {
                var afaMonat = aktzr.AfaMonate.Find(neueAbschreibungsZeile.Buchungsdatum);
                aktzr.AfaMonate.FindFirst();
                if (afaMonat != null && afaMonat.IsEndeMonat && afaMonat.IsRumpfmonat)
                {
                    neueAbschreibungsZeile.MonateRestnutzung = neueAbschreibungsZeile.MonateRestnutzung;
                }
                else
                {
                    neueAbschreibungsZeile.MonateRestnutzung = neueAbschreibungsZeile.MonateRestnutzung - abgeschriebeneMonate;
                }
            }
            else
            {
                neueAbschreibungsZeile.MonateRestnutzung = neueAbschreibungsZeile.MonateRestnutzung - abgeschriebeneMonate;
            }

            // Example: 3 months left with 5 written off gives 0, not -2.
            if (neueAbschreibungsZeile.MonateRestnutzung < 0)
            {
                neueAbschreibungsZeile.MonateRestnutzung = 0;
            }

            // Special depreciation is tracked only while the row date is on or before the base's
            // special depreciation cut-off.
            if (wg.AktuelleAfaArtSonder != null && neueAbschreibungsZeile.Buchungsdatum <= berechnungsBasis.SonderafaStichtag)
            {
                var sonderafasGebucht = decimal.Zero;
                var sonderafasGesamt = decimal.Zero;
                var sonderafasRest = decimal.Zero;
                // A special depreciation booking between period begin and the new date adds its
                // booked amount to the base's.
                var sonderafa = wg.FindBuchungHb(aktzr.Beginn, neueBuchungDatum, AfaWgBuchungsart.Sonderafa);
                if (sonderafa != null)
                {
                    sonderafasGebucht = sonderafa.SonderafaGebucht;
                    sonderafasGesamt = sonderafa.SonderafaGesamt;
                    sonderafasRest = sonderafa.SonderafaRest;
                }

                // Sonder AfA Planbuchungen ermitteln
                neueAbschreibungsZeile.SonderAfaGebucht = berechnungsBasis.SonderafaGebucht + sonderafasGebucht;
                neueAbschreibungsZeile.SonderAfaGesamt = berechnungsBasis.SonderafaGesamt;
                // Rest is the total minus everything booked: a total of 1000 with 300 from the
                // base and 200 found leaves 500.
                neueAbschreibungsZeile.SonderAfaRest = berechnungsBasis.SonderafaGesamt - neueAbschreibungsZeile.SonderAfaGebucht;
                neueAbschreibungsZeile.SonderAfaStichtag = berechnungsBasis.SonderafaStichtag;
            }

            // Restbuchwert nach Afa-Buchungen für die Zeile ermitteln (neuer Restbuchwert)
            neueAbschreibungsZeile.RestbuchwertEndeWj = berechnungsBasis.BuchwertAktuell;

            // Disposal and IAB release rows keep that value unreduced, because their depreciation
            // was copied rather than newly calculated.
            if (berechnungsBasis.AfaBuchungsart != AfaWgBuchungsart.Abgang && berechnungsBasis.AfaBuchungsart != AfaWgBuchungsart.IABAuflösung)
            {
                neueAbschreibungsZeile.RestbuchwertEndeWj = neueAbschreibungsZeile.RestbuchwertEndeWj - neueAbschreibungsZeile.AfaLfd;
            }

            // Special depreciation booked on exactly the row date lowers the end value further.
            var sonder = wg.FindBuchungHb(neueAbschreibungsZeile.Buchungsdatum, neueAbschreibungsZeile.Buchungsdatum, AfaWgBuchungsart.Sonderafa);
            if (sonder != null)
            {
                neueAbschreibungsZeile.RestbuchwertEndeWj = neueAbschreibungsZeile.RestbuchwertEndeWj - sonder.SAfaLfd;
            }

            neueAbschreibungsZeile.RestbuchwertAktuell = neueAbschreibungsZeile.RestbuchwertEndeWj;
            neueAbschreibungsZeile.AHK = berechnungsBasis.AHK;

            // Alternative AHK is copied when present and cleared when removed. Removal wins if
            // both flags hold, because it is checked second.
            if (wg.HasAlternativeAhkHb)
            {
                neueAbschreibungsZeile.AHKAlternativ = berechnungsBasis.AHKAlternativ;
            }

            if (wg.AlternativeAhkRemovedHb)
            {
                neueAbschreibungsZeile.AHKAlternativ = decimal.Zero;
            }

            neueAbschreibungsZeile.AnzahlKorrkturen = berechnungsBasis.AnzahlKorrektur;

            // A write-up base with no months written off takes the base's running amount and
            // leaves AfaGebucht untouched. Otherwise the running amount is also recorded as
            // booked.
            if (berechnungsBasis.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung && abgeschriebeneMonate == 0)
            {
                neueBuchungszeile.AfaLaufend = berechnungsBasis.AfaLaufend;
            }
            else
            {
                neueBuchungszeile.AfaGebucht = neueBuchungszeile.AfaLaufend;
            }

            // Cumulative depreciation is the base's total plus this row's final running amount,
            // after the cap and the write-up case.
            neueAbschreibungsZeile.AfaKumuliert = berechnungsBasis.AfaKum + neueBuchungszeile.AfaLaufend;
            // The row is marked as a forecast with entry number zero, and its period movements are
            // set to zero.
            neueAbschreibungsZeile.Buchungsherkunft = Buchungsarten.Prognose;
            neueAbschreibungsZeile.ErfNr = 0;
            neueAbschreibungsZeile.Iab = berechnungsBasis.IAB;
            neueAbschreibungsZeile.IsPrognose = true;
            neueAbschreibungsZeile.UmbuchungWj = decimal.Zero;
            neueAbschreibungsZeile.Wirtschaftsgut = wg;
            neueAbschreibungsZeile.ZugangWj = decimal.Zero;
            neueAbschreibungsZeile.ZuschreibungWj = decimal.Zero;
            return neueAbschreibungsZeile;
        }

        /// <summary>
        /// Smoothing amount for the period. It comes from the plan bookings when the booking's
        /// month is the period's end month, contains the depreciation start, and the acquisition is
        /// still the last commercial booking. Otherwise it comes from the booked entries.
        /// </summary>
        private decimal GetMonatlicherGlaettungsbetragHb(AfaWirtschaftsgut wg, AfaZeitraum zr, AfaBuchung buch)
        {
            decimal glaett = decimal.Zero;
            // If no period month matches the booking date, the lookup falls through to the booked
            // entries.
            var zrMonat = zr.AfaMonate.Find(buch.Buchungsdatum);
            if (zrMonat != null && zrMonat.IsEndeMonat && zrMonat.ContainsDate(wg.BeginnAbschreibung) && wg.BuchungHbCollection.IsLetzteBuchung(wg.AnschaffungsbuchungHb))
            {
                glaett = wg.PlanBuchungenHb.GetGlaettungsbetrag(zr.Beginn, zr.Ende);
            }
            else
            {
                glaett = wg.BuchungHbCollection.GetGlaettungsbetrag(zr.Beginn, zr.Ende);
            }
            return glaett;
        }

        /// <summary>
        /// Tax-balance counterpart of the commercial smoothing lookup, making the same choice
        /// between plan and booked entries.
        /// </summary>
        private decimal GetMonatlicherGlaettungsbetragSb(AfaWirtschaftsgut wg, AfaZeitraum zr, AfaBuchungEStG buch)
        {
            decimal glaett = decimal.Zero;
            var zrMonat = zr.AfaMonate.Find(buch.Buchungsdatum);
            if (zrMonat != null && zrMonat.IsEndeMonat && zrMonat.ContainsDate(wg.BeginnAbschreibung) && wg.BuchungSbCollection.IsLetzteBuchung(wg.AnschaffungsbuchungSb))
            {
                glaett = wg.PlanBuchungenSb.GetGlaettungsbetrag(zr.Beginn, zr.Ende);
            }
            else
            {
                glaett = wg.BuchungSbCollection.GetGlaettungsbetrag(zr.Beginn, zr.Ende);
            }
            return glaett;
        }

        /// <summary>
        /// True only for exactly one time-proportional month with a booking date equal to the
        /// period's last day, ignoring time of day. Every other month count returns false.
        /// </summary>
        private bool CheckIsKaufmaennisch(DateTime neueBuchungDatum, AfaZeitraum aktzr, int monateZeitanteilig)
        {
            //Prüfung auf kaufmännische Abschreibung nur für den Fall wenn der Bestand genau ein Monat vor dem Ende des Wirtschaftsjahres angeschafft wurde.
            if (monateZeitanteilig == 1)
            {
                if (neueBuchungDatum.Date == aktzr.Ende.Date)
                {
                    return true;
                }
            }

            return false;
        }

        

        /// <summary>
        /// Returns null rather than an empty list when no tax depreciation setup exists or its
        /// follow-up method is Undefiniert, so callers must check for null.
        /// </summary>
        public List<AfaAbschreibungsZeileEStG> GetSBAfa(bool mitPrognose, bool monatlich, bool showAllGwg2Buchungen)
        {
            if (estg != null && estg.Folgejahre != ArtenAfa.Undefiniert)
            {
                return BerechneSB(mitPrognose, monatlich, showAllGwg2Buchungen);
            }

            return null;
        }

        /// <summary>
        /// Same guard as GetSBAfa; the bookings to exclude go to the monthly calculation.
        /// </summary>
        public List<AfaAbschreibungsZeileEStG> GetSBAfaExcludingBuchungen(List<AfaBuchungEStG> excludingBuchungen)
        {
            if (estg != null && estg.Folgejahre != ArtenAfa.Undefiniert)
            {
                return BerechneSBExcludingBuchungen(excludingBuchungen);
            }

            return null;
        }

        private List<AfaAbschreibungsZeileEStG> BerechneSBExcludingBuchungen(List<AfaBuchungEStG> excludingBuchungen)
        {
            return BerechneSbMonatlich(excludingBuchungen);
        }

        /// <summary>
        /// Opens a writing connection to this mandant's database for the duration of the booking
        /// and disposes it afterwards.
        /// </summary>
        [ReadWriteDbAccess]
        internal void BuchenSB(ManagerPool pool, AfaWgPositionCollection positionen)
        {

            using (var conWrite = new VallaliaDbConnection(pool.Laufwerk, VallaliaDbTypEnum.Mandant, (uint)afaMandant.Nummer, false))
            {
                BuchenSB(conWrite, pool, positionen);
            }

        }

        /// <summary>
        /// Bucht die Fibu-Buchung in die Steuerbilanz des Wirtschaftsguts, wie <see cref="BuchenHB(VallaliaDbConnection, ManagerPool, AfaWgPositionCollection)"/>
        /// in die Handelsbilanz.
        /// </summary>
        [ReadWriteDbAccess]
        internal void BuchenSB(VallaliaDbConnection conMandWrite, ManagerPool pool, AfaWgPositionCollection positionen)
        {
            // Period of the finance-ledger booking; it also serves as the acquisition period when
            // no tax acquisition booking exists.
            AfaZeitraum zr = afaMandant.ZeitraumCollection.GetZeitraumByDate(fibuBuchung.Datum);
            AfaBuchungEStG anschaffung = wg.AnschaffungsbuchungSb;
            AfaZeitraum anschaffungZr = anschaffung == null ? zr : afaMandant.ZeitraumCollection.GetZeitraumByDate(anschaffung.Buchungsdatum);
            AfaAfaBuchungEstManager buchMgr = pool.GetManager<AfaAfaBuchungEstManager>();

            // Eine Korrektur ersetzt die gebuchte Anlagebuchung ihrer Erfassungsnummer, wie in BuchenHB
            // (der Jahresabschlusslauf übergibt die schon gebuchte AfA des Jahres so).
            AfaBuchungEStG korrigiert = fibuBuchung.IsKorrektur ? wg.BuchungSbCollection.FindAfaBuchung((int)fibuBuchung.Erfassungsnummer, fibuBuchung.BuchungsArt) : null;
            // The corrected booking is flagged as deleted, removed from storage and dropped from
            // the collection before the base is chosen, so later steps see the collection without
            // it.
            if (korrigiert != null)
            {
                korrigiert.Geloescht = true;
                buchMgr.RemoveExisting(korrigiert);
                wg.RefreshAfaBuchungenSb(wg.BuchungSbCollection.Cast<AfaBuchungEStG>().Where(b => b != korrigiert).ToList());
            }

            // Latest tax booking up to the ledger date. Its derived base is held on the asset
            // temporarily, or null when no such booking exists.
            AfaBuchungEStG basis = wg.LetzteBuchungSb(fibuBuchung.Datum);
            wg.TemporaereBasisbuchungSb = basis == null ? null : GetBasisbuchungSb(basis, wg);
            // Der Zugang eines Wirtschaftsguts ohne Buchung ist seine Anschaffung (Neu), wie in BuchenHB.
            if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zugang && wg.BuchungSbCollection.Count == 0)
                fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.AnschaffungOhneAfa;

            // The new booking is created before the asset's tax bookings are updated for the
            // period.
            CreateAfaBuchungSB(basis, zr, anschaffungZr, anschaffung);

            UpdateAnlagBuchungenSb(wg, zr, anschaffungZr, buchMgr);

            // Running number passed by reference to the ledger sync steps, including the pool
            // parent's sync.
            short ba = 1;
            bool fibuMaske = zr.FibuMaskeAktiv;
            // With the fibu mask off, ledger sync goes through the access mandant connection. With
            // the mask on, it needs sts99 and throws without it. Nothing is synced when the mask
            // is off and either the access mandant or the connection is missing.
            if (afaMandant.AfaAccessMandant != null && conMandWrite != null && !fibuMaske)
            {
                CheckUpdateFibuSb(pool, conMandWrite, wg, positionen, zr, ref ba);
            }
            else if (fibuMaske)
            {
                if (sts99 == null)
                    throw new Exception("StS99 konnte nicht gefunden werden.");
                pool.GetManager<AfaBuchungBilanzFibuManager>().CheckUpdateFibuSb(afaMandant, wg, fibuBuchung, positionen, zr, sts99);
            }

            // Runs after the asset's own sync; its return value is not used.
            KumulierePoolGwgParentSb(pool, conMandWrite, positionen, zr, anschaffungZr, buchMgr, ref ba, fibuMaske);
        }

        /// <summary>
        /// Rebuilds a Methode2 pool parent's acquisition booking from its children's tax bookings
        /// and syncs it. Returns false when the asset has no parent, the parent uses another
        /// method, or no sync path applies.
        /// </summary>
        private bool KumulierePoolGwgParentSb(ManagerPool pool, VallaliaDbConnection conMandWrite, AfaWgPositionCollection positionen, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaAfaBuchungEstManager buchMgr, ref short ba, bool fibuMaske)
        {
            if (wg.AfaParentWg != null)
            {
                var wgMgr = pool.GetManager<AfaWirtschaftsgutManager>();
                if (wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                {
                    var parent = wg.AfaParentWg.AnschaffungsbuchungSb;
                    // The sums below are added onto the parent booking as ResetBuchung leaves it.
                    buchMgr.ResetBuchung(parent);
                    foreach (var childWg in wg.AfaParentWg.Wirtschaftsgueter)
                    {
                        childWg.StammMandant = wg.AfaParentWg.StammMandant;
                        // Each child's bookings are reloaded from storage, so the totals reflect
                        // stored data.
                        childWg.RefreshAfaBuchungenSb(buchMgr.LoadBuchungen<AfaBuchungEStG>(new long[] { childWg.Id }, false));
                        foreach (var buch in childWg.BuchungSbCollection)
                        {
                            // Acquisition-like bookings contribute every value field.
                            if (buch.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || buch.AfaBuchungsart == AfaWgBuchungsart.Uebernahme || buch.AfaBuchungsart == AfaWgBuchungsart.ZugangNachBestandsbuchung || buch.AfaBuchungsart == AfaWgBuchungsart.Bestandsbuchung || buch.AfaBuchungsart == AfaWgBuchungsart.BestandsbuchungNachHev)
                            {
                                parent.AfaBeginnWj += buch.AfaBeginnWj;
                                parent.AfaEndeWj += buch.AfaEndeWj;
                                parent.AHK += buch.AHK;
                                parent.AHKAbzugsbetrag += buch.AHKAbzugsbetrag;
                                parent.AHKAlternativ += buch.AHKAlternativ;
                                parent.AHKUrspruenglich += buch.AHKUrspruenglich;
                                parent.AusserPlanAfA += buch.AusserPlanAfA;
                                parent.BuchwertAktuell += buch.BuchwertAktuell;
                                parent.IAB += buch.IAB;
                                parent.IABBetragRGM += buch.IABBetragRGM;
                                parent.KorrekturBilMoG += buch.KorrekturBilMoG;
                                parent.RestbuchwertBeginnWj += buch.RestbuchwertBeginnWj;
                                parent.RestbuchwertEndeW += buch.RestbuchwertEndeW;
                                parent.Restleistung += buch.Restleistung;
                                parent.Zugang += buch.Zugang;
                                parent.ZuschreibungenWj += buch.ZuschreibungenWj;
                                parent.Umbuchung += buch.Umbuchung;
                            }
                            else if (buch.AfaBuchungsart == AfaWgBuchungsart.Zugang || buch.AfaBuchungsart == AfaWgBuchungsart.Restwert)
                            {
                                // Additions and residual-value bookings raise the addition, book
                                // value and AHK by the same Zugang amount.
                                parent.Zugang += buch.Zugang;
                                parent.BuchwertAktuell += buch.Zugang;
                                parent.AHK += buch.Zugang;
                            }
                            else if (buch.AfaBuchungsart == AfaWgBuchungsart.Bestandsbuchungabsetzen || buch.AfaBuchungsart == AfaWgBuchungsart.BestandsbuchungabsetzennachHev)
                            {
                                // Deductions from inventory bookings increase the deduction total
                                // and lower the book value by that amount.
                                parent.AHKAbzugsbetrag += buch.AHKAbzugsbetrag;
                                parent.BuchwertAktuell -= buch.AHKAbzugsbetrag;
                            }
                        }
                    }

                    // The parent booking is stored before the parent's own tax bookings are
                    // updated and synced.
                    buchMgr.UpdateExisting(parent);
                    UpdateAnlagBuchungenSb(wg.AfaParentWg, zr, anschaffungZr, buchMgr);

                    if (afaMandant.AfaAccessMandant != null && conMandWrite != null && !fibuMaske)
                    {
                        // Returns the sync result directly, so the fibu-mask branch is not
                        // reached.
                        return CheckUpdateFibuSb(pool, conMandWrite, wg.AfaParentWg, positionen, zr, ref ba);
                    }

                    if (fibuMaske)
                    {
                        if (sts99 == null)
                        {
                            throw  new Exception("StS99 konnte nicht gefunden werden.");
                        }
                        // With the fibu mask on, the parent is synced through the ledger manager's
                        // CheckUpdateFibuHb call, which also requires sts99.
                        return pool.GetManager<AfaBuchungBilanzFibuManager>().CheckUpdateFibuHb(afaMandant, wg.AfaParentWg, fibuBuchung, positionen, zr, sts99);
                    }
                    
                }
            }
            return false;
        }
    }

}
