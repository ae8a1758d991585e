/*
 * Builds the planned Sb booking rows for one asset. BerechneSB copies the asset's existing
 * non-deleted Sb bookings into rows. When forecasting applies, it then adds one forecast row per
 * period, chaining each generated booking as the base for the next. It keeps going until remaining
 * months or book value run out, or until an exit check stops it. The Degressiv, Linear and
 * DegressivLinear calculators exchange state through the fields artAbschreibung,
 * abgeschriebeneMonate, bemessungsgrundlage and bemessungsgrundlageLin, which are passed by ref.
 * SetZeitraumsdatenHb finds the period and next booking date for an Hb booking, creating temporary
 * periods when a date lies past the known ones.
 */
using System;
using System.Collections.Generic;
using Vallalia.Basis.Lib.Common;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Rechnungswesen;
using Vallalia.DALC;
using Vallalia.ForAnlag.Rechnungswesen;
using Vallalia.Framework.Extensions;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Lib;

namespace Vallalia.Anlag.Lib
{

    internal partial class Abschreibung
    {

        /// <summary>
        /// Returns the real Sb rows, followed by any forecast rows, in one list. When no changes
        /// are recorded, mitPrognose decides whether a forecast is made at all. When changes exist,
        /// the forecast runs regardless of mitPrognose. showAllGwg2Buchungen turns off the early
        /// return for assets whose parent pool uses method 2. wg.PlanBuchungenSb is rebuilt here
        /// and ends up holding the same rows as the returned list.
        /// </summary>
        private List<AfaAbschreibungsZeileEStG> BerechneSB(
            bool               mitPrognose,
            bool               monatsberechnung,
            bool               showAllGwg2Buchungen)
        {
            // Monthly calculation is handed off, except for BildungGwg, which takes the yearly
            // path below even when monatsberechnung is true.
            if (monatsberechnung && estg.Folgejahre != ArtenAfa.BildungGwg )
                return BerechneSbMonatlich(null);

            // Each exit path returns this list, so a forecast that stops early still yields the
            // real rows plus the rows generated so far.
            List<AfaAbschreibungsZeileEStG> lstTrueZeilen = new List<AfaAbschreibungsZeileEStG>();

            // Clearing first means repeated calls do not pile up rows. The 600-row guard further
            // down counts this list, real rows included.
            wg.PlanBuchungenSb.Clear();

            AfaAbschreibungsZeileEStG Abschreibung;

            // Starts at MinValue, so the latest date among bookings other than the two
            // Zuschreibung kinds wins. If none qualify, MinValue is what LetzteBuchungSb receives.
            DateTime tmpDate = DateTime.MinValue;

            AfaBuchungEStG tmpAfaBuchung = null;

            // Only read by the GWG early-exit test below.
            AfaBuchungEStG tmpAnschBuch = wg.AnschaffungsbuchungSb;

            AfaBuchungEStG TMPBUCH;

            // Zeiträume
            AfaZeitraum zeitraumAbschreibung = this.afaMandant.ZeitraumCollection.GetZeitraumByDate(wg.AnschaffungsbuchungSb.Buchungsdatum);

            // Counts how many periods have been created past the last known one. Each new period
            // is the last known period shifted by this many years. Example: with a last period of
            // 2024-01-01 to 2024-12-31, the first created period covers 2025 and the second covers
            // 2026.
            int l_lngCountRestJahre = 0;

            // Changed is saved and restored around the Wirtschaftsgut assignment, so the booking's
            // flag ends up as it was before this method touched it.
            bool changed = false;
            // Passed by ref only to the Degressiv calculator, so its value carries from one
            // forecast period to the next.
            decimal l_dcAfaDeg = 0;
            foreach (AfaBuchungEStG zeileSb in wg.BuchungenSb)
            {
                // Deleted bookings are left out of the plan, out of the result and out of the
                // last-date search.
                if (zeileSb.Geloescht)
                    continue;
                changed = zeileSb.Changed;
                zeileSb.Wirtschaftsgut = wg;
                zeileSb.Changed = changed;

                // Each real booking gets one row, which is added to both the plan and the result.
                var zeile = new AfaAbschreibungsZeileEStG(zeileSb, wg);
                wg.PlanBuchungenSb.Add(zeile);
                lstTrueZeilen.Add(zeile);

                // letztes Buchungsdatum ermitteln (Realbuchung: außer Zuschreibungen)
                if (tmpDate < zeileSb.Buchungsdatum && zeileSb.AfaBuchungsart != AfaWgBuchungsart.ZuschreibungGem9Abs7 && zeileSb.AfaBuchungsart != AfaWgBuchungsart.Zuschreibungsteuerfrei)
                    tmpDate = zeileSb.Buchungsdatum;
            }

            // hole bestehende Prognose-Zeilen. Expliziet nur bei der Bildung eines Poolgwg2 (bei versch. Methoden)
            if (wg.HasParent && wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2 && !showAllGwg2Buchungen)
                return lstTrueZeilen;

            // letzte vorhandene Buchung holen
            tmpAfaBuchung = wg.LetzteBuchungSb(tmpDate);

            // If the last booking is a manual depreciation dated after tmpDate, the search is
            // repeated with that booking type excluded.
            if (tmpAfaBuchung != null)
                if (tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.ManuelleAbschreibung && tmpDate < tmpAfaBuchung.Buchungsdatum)
                    tmpAfaBuchung = wg.LetzteBuchungSbOhneBa(tmpDate, AfaWgBuchungsart.ManuelleAbschreibung);

            // Prüfen: bereits Prognosebuchungen vorhanden ?
            if (tmpAfaBuchung == null)
                return lstTrueZeilen;

            // With no recorded changes, no forecast is made when mitPrognose is off, when no
            // months remain, when the acquisition is GWG, or when Folgejahre is BildungGwg.
            if (wg.ChangesCollection == null || (wg.ChangesCollection != null && wg.ChangesCollection.Count == 0))
            {
                // Note that tmpAnschBuch is dereferenced here without a null check, so an asset
                // without an Sb acquisition booking would fail at this point.
                if (!mitPrognose || tmpAfaBuchung.MonateRestnutzung == 0 || tmpAnschBuch.Abschreibungsart == ArtenAfa.GWG || estg.Folgejahre == ArtenAfa.BildungGwg)
                    return lstTrueZeilen;
            }

            // Reached only when changes exist. BildungGwg with months still remaining gets no
            // forecast either way.
            if (estg.Folgejahre == ArtenAfa.BildungGwg && tmpAfaBuchung.MonateRestnutzung > 0)
                return lstTrueZeilen;

            AfaWirtschaftsgutChanges tmpChange = null;
            DateTime tmpAb = DateTime.MinValue;
            // Captured once, before the loop adds any periods, so created periods are numbered
            // initialNummer+1, initialNummer+2, and so on, following l_lngCountRestJahre.
            var initialNummer = afaMandant.ZeitraumCollection.MaxZeitraumnummer;

            // An RndSb change is applied to the existing last booking only under three conditions:
            // it applies at that booking's date, it is not already linked to it, and it took
            // effect on or before that date. When applied, it overwrites that booking's remaining
            // months with ChangedRndSb.
            if (wg.ChangesCollection != null && wg.ChangesCollection.Count > 0)
            {
                tmpChange = wg.GetChangeAtZeitpunkt(tmpAfaBuchung.Buchungsdatum, DateTime.MaxValue);
                if (tmpChange != null)
                    if ((tmpChange.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb && tmpAfaBuchung.WirtschaftsgutChangeId != tmpChange.Id && tmpChange.GeaendertAb <= tmpAfaBuchung.Buchungsdatum)
                    {
                        tmpAfaBuchung.WirtschaftsgutChange = tmpChange;
                        tmpAfaBuchung.MonateRestnutzung = tmpChange.ChangedRndSb;
                    }
            }

            // Abschreibung generieren
            while ((tmpAfaBuchung.MonateRestnutzung > 0 && tmpAfaBuchung.BuchwertAktuell > 0)
                || tmpChange != null && (tmpChange.GeaendertAb >= tmpAfaBuchung.Buchungsdatum && ((tmpChange.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb && tmpAfaBuchung.MonateRestnutzung == 0)))
            {
                // Each pass builds one forecast row from tmpAfaBuchung, then makes that row's
                // booking the next base. The loop therefore runs while months and book value stay
                // positive, or while a pending RndSb change dated on or after the base booking
                // meets zero remaining months. aktPrognoseZr starts as the known period containing
                // the base booking's date.
                AfaZeitraum aktPrognoseZr =
                    this.afaMandant.ZeitraumCollection.GetZeitraumByDate(tmpAfaBuchung.Buchungsdatum);
                // Defaults the row date to the end of that period. The branches below may move it.
                if (aktPrognoseZr != null)
                    tmpAb = aktPrognoseZr.Ende;

                // Only these booking types move the forecast into the following period. For any
                // other base type, such as an acquisition, the row stays in the base booking's own
                // period.
                if (tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilAfaZugang
                      || tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilAfaAbgang || tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.AfaGem7g
                      || tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibungsteuerfrei
                    )
                {
                    // The base date lies past every known period, so a new one is created from the
                    // last known period.
                    if (aktPrognoseZr == null)
                    {
                        AfaZeitraum letzterZeitraum =
                            this.afaMandant.ZeitraumCollection.GetLetztenZeitraum();
                        var monateimwj = letzterZeitraum.MonateImWirtschaftsjahr;
                        // Creation stops at a short fiscal year or one with fewer than 12 months,
                        // and the forecast ends with the rows built so far.
                        if (letzterZeitraum.IsRumpfWirtschaftsgjahr || monateimwj < 12)
                            return lstTrueZeilen;

                        l_lngCountRestJahre = l_lngCountRestJahre + 1;
                        // In ESt mode with an assessment-year period, the new period is built from
                        // its year alone. Otherwise it gets the number initialNummer plus the
                        // count, with its bounds shifted by that many years. Example:
                        // initialNummer 5 and count 1 give number 6.
                        if(this.afaMandant.IsEStModus && letzterZeitraum.IsVeranlagungsjahr)
                        {
                            var beginn = letzterZeitraum.Beginn;
                            aktPrognoseZr = new AfaZeitraum(beginn.AddYears(l_lngCountRestJahre).Year, false);
                        }
                        else
                        {
                            var nummer = initialNummer + l_lngCountRestJahre;
                            var beginn = letzterZeitraum.Beginn;
                            var beginn1 = beginn.AddYears(l_lngCountRestJahre);
                            var ende = letzterZeitraum.Ende;
                            aktPrognoseZr = new AfaZeitraum((uint)nummer, beginn1, ende.AddYears(l_lngCountRestJahre));
                        }

                        // The created period is registered on wg.StammMandant. tmpAb then points
                        // to the period's end.
                        this.wg.StammMandant.AddAfaZeitraum(aktPrognoseZr, true);

                        tmpAb = aktPrognoseZr.Ende;
                    }
                    else
                    {
                        // A base booking on the last day of its period closes that period, so the
                        // row belongs to the period that starts the next day. A mid-period base
                        // keeps its own period.
                        if (tmpAfaBuchung.Buchungsdatum == aktPrognoseZr.Ende)
                            aktPrognoseZr = this.afaMandant.ZeitraumCollection.GetZeitraumByDate(tmpAfaBuchung.Buchungsdatum.AddDays(1));
                        else
                            tmpAb = tmpAfaBuchung.Buchungsdatum.AddMonths(1);

                        // The next day lies past the known periods, so a period is created exactly
                        // as in the branch above.
                        if (aktPrognoseZr == null)
                        {
                            AfaZeitraum letzterZeitraum =
                                this.afaMandant.ZeitraumCollection.GetLetztenZeitraum();

                            var monateimwj = letzterZeitraum.MonateImWirtschaftsjahr;
                            if (letzterZeitraum.IsRumpfWirtschaftsgjahr || monateimwj < 12)
                                return lstTrueZeilen;

                            l_lngCountRestJahre = l_lngCountRestJahre + 1;
                            if (this.afaMandant.IsEStModus && letzterZeitraum.IsVeranlagungsjahr)
                            {
                                var beginn = letzterZeitraum.Beginn;
                                aktPrognoseZr = new AfaZeitraum(beginn.AddYears(l_lngCountRestJahre).Year, false);
                            }
                            else
                            {
                                var nummer = initialNummer + l_lngCountRestJahre;
                                var beginn = letzterZeitraum.Beginn;
                                var beginn1 = beginn.AddYears(l_lngCountRestJahre);
                                var ende = letzterZeitraum.Ende;
                                aktPrognoseZr = new AfaZeitraum((uint)nummer, beginn1, ende.AddYears(l_lngCountRestJahre));
                            }

                            this.wg.StammMandant.AddAfaZeitraum(aktPrognoseZr, true);
                        }

                        tmpAb = aktPrognoseZr.Ende;
                    }
                }

                // Still null only for the other base types when their date lies beyond all known
                // periods. The forecast stops there.
                if (aktPrognoseZr == null)
                    return lstTrueZeilen;

                // Buchung erstellen
                TMPBUCH = new AfaBuchungEStG();

                // Abschreibung erstellen
                Abschreibung = new AfaAbschreibungsZeileEStG(TMPBUCH, wg)
                {
                    AHKAbzugsbetrag = wg.AnschaffungsbuchungSb.AHKAbzugsbetrag,
                    AbgangWj = 0,
                    AenderungBpAHK = 0,
                    AenderungBpRN = 0,

                    // nicht EStG
                    AfaAbgaengeWj = 0,

                    AfaBeginnWj = tmpAfaBuchung.AfaBeginnWj,
                    AfaBuchungsart = AfaWgBuchungsart.Abschreibung,

                    //EStG
                    AfaEndeWj   = tmpAfaBuchung.AfaEndeWj,
                    MonateRestnutzung = tmpAfaBuchung.MonateRestnutzung,
                    RestbuchwertAktuell = tmpAfaBuchung.BuchwertAktuell,
                    ZrNr = (int)aktPrognoseZr.Nummer,
                    ZeitraumESt = aktPrognoseZr.Veranlagungsjahr,
                };

                // prüfen ob Tilgungsende vor dem Prognosezeitraum liegt oder innerhalb (Prognose muss dann abgeändert werden)
                if (tmpChange != null && (tmpChange.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb && tmpChange.GeaendertAb <= tmpAb && tmpAfaBuchung.MonateRestnutzung == 0)
                {
                    // The change takes effect by tmpAb after the months reached zero, so the base
                    // booking receives ChangedRndSb. The row itself was initialized with the old
                    // value of zero. Only the base booking, which is handed to the calculators,
                    // carries the new months.
                    Abschreibung.Buchungsdatum = tmpAb;
                    tmpAfaBuchung.WirtschaftsgutChange = tmpChange;
                    tmpAfaBuchung.MonateRestnutzung = tmpChange.ChangedRndSb;
                }

                // wenn Restnutzungsdauer < 1 Jahr, dann wird die Restnutzung auf monatsgenau berechnet
                if (Abschreibung.MonateRestnutzung < 12 && Abschreibung.MonateRestnutzung > 0 && !wg.AktuelleAfaArtSb.IsGWG && !wg.AktuelleAfaArtSb.IsPoolGwg)
                {
                    // With fewer than 12 months left on a non-GWG, non-pool asset, the row is
                    // dated at the month in which use ends rather than at the period end. The
                    // branch depends on whether the base is the acquisition booking itself.
                    if (tmpAfaBuchung.Id == wg.AnschaffungsbuchungSb.Id)
                    {
                        // With one month left, the row falls at the end of the base booking's
                        // month for these two types, or at the end of the month of
                        // BeginnAbschreibung otherwise. Example: a base dated 2024-03-15 gives
                        // 2024-03-31.
                        if (Abschreibung.MonateRestnutzung == 1)
                        {
                            if (tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.DegressivInDirektAfA || tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.WechselInLinearIn)
                            {
                                Abschreibung.Buchungsdatum = new DateTime(tmpAfaBuchung.Buchungsdatum.Year, tmpAfaBuchung.Buchungsdatum.Month, DateTime.DaysInMonth(tmpAfaBuchung.Buchungsdatum.Year, tmpAfaBuchung.Buchungsdatum.Month));
                            }
                            else
                            {
                                Abschreibung.Buchungsdatum = new DateTime(wg.BeginnAbschreibung.Year,
                                    wg.BeginnAbschreibung.Month,
                                    DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
                            }

                            // The date is capped at the forecast period's end.
                            if (Abschreibung.Buchungsdatum>aktPrognoseZr.Ende)
                            {
                                Abschreibung.Buchungsdatum = aktPrognoseZr.Ende;
                            }
                        }
                        else
                        {
                            // Example: a base dated 2024-03-31 with 5 months left gives
                            // 2024-08-31. For DegressivInDirektAfA with the base date inside the
                            // forecast period, it gives 4 months and 2024-07-31.
                            int monate = Abschreibung.MonateRestnutzung;
                            if (tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.DegressivInDirektAfA &&
                                AfaZeitraum.IsDatuminZeitraum(aktPrognoseZr,
                                    tmpAfaBuchung.Buchungsdatum))
                            {
                                monate--;
                            }
                            if (monate < 0)
                                monate = 0;
                            Abschreibung.Buchungsdatum = tmpAfaBuchung.Buchungsdatum.AddMonths(monate);
                            Abschreibung.Buchungsdatum = new DateTime(Abschreibung.Buchungsdatum.Year, Abschreibung.Buchungsdatum.Month, DateTime.DaysInMonth(Abschreibung.Buchungsdatum.Year, Abschreibung.Buchungsdatum.Month)); //Buchung immer letzter Tag im Monat
                            if (Abschreibung.Buchungsdatum >aktPrognoseZr.Ende)
                            {
                                Abschreibung.Buchungsdatum = aktPrognoseZr.Ende;
                            }
                        }
                    }
                    else if (tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.AnschaffungEStG || tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.EingeschraenkterAltbestand ||
                             tmpAfaBuchung.AfaBuchungsart == AfaWgBuchungsart.UebertraegtAnschaffung)
                    {
                        // An acquisition-type base inside the acquisition period uses the
                        // month-end rule above. A base outside it counts the months from the
                        // forecast period's start. Example: a period beginning 2025-01-01 with 7
                        // months left gives 2025-07-31.
                        if (AfaZeitraum.IsDatuminZeitraum(this.wg.Anschaffungszeitraum, tmpAfaBuchung.Buchungsdatum))
                        {
                            if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.DegressivInDirektAfA ||
                                wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.WechselInLinearIn)
                            {
                                Abschreibung.Buchungsdatum = new DateTime(tmpAfaBuchung.Buchungsdatum.Year, tmpAfaBuchung.Buchungsdatum.Month, DateTime.DaysInMonth(tmpAfaBuchung.Buchungsdatum.Year, tmpAfaBuchung.Buchungsdatum.Month));
                            }
                            else
                            {
                                Abschreibung.Buchungsdatum = new DateTime(wg.BeginnAbschreibung.Year,
                                    wg.BeginnAbschreibung.Month,
                                    DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
                            }

                            if (Abschreibung.Buchungsdatum > aktPrognoseZr.Ende)
                            {
                                Abschreibung.Buchungsdatum = aktPrognoseZr.Ende;
                            }
                        }
                        else
                        {
                            Abschreibung.Buchungsdatum = aktPrognoseZr.Beginn.AddMonths(Abschreibung.MonateRestnutzung)
                                .AddDays(-1);
                        }
                    }
                    else
                    {
                        // Other base types add the months to the base date without rounding to
                        // month end. AddMonths clamps the day, so 2024-01-31 plus 1 month is
                        // 2024-02-29.
                        Abschreibung.Buchungsdatum = tmpAfaBuchung.Buchungsdatum.AddMonths(Abschreibung.MonateRestnutzung);
                        if (Abschreibung.Buchungsdatum > aktPrognoseZr.Ende)
                        {
                            Abschreibung.Buchungsdatum = aktPrognoseZr.Ende;
                        }
                    }
                }
                else if (Abschreibung.MonateRestnutzung < 12 && wg.AktuelleAfaArtSb.IsGWG && estg.Abschreibungsdauer == 1)
                {
                    // A single-year GWG is dated at the end of the month of BeginnAbschreibung,
                    // capped at the period end.
                    Abschreibung.Buchungsdatum = new DateTime(
                        wg.BeginnAbschreibung.Year,
                        wg.BeginnAbschreibung.Month,
                        DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
                    if (Abschreibung.Buchungsdatum > aktPrognoseZr.Ende)
                    {
                        Abschreibung.Buchungsdatum = aktPrognoseZr.Ende;
                    }
                }
                else
                {
                    // Every other row is dated at tmpAb, which is normally the forecast period's
                    // end.
                    Abschreibung.Buchungsdatum = tmpAb;
                }

                // RW
                if ((!wg.IsEinkommensteuer && AfaZeitraum.IsSameZeitraum(this.afaMandant.ZeitraumCollection, Abschreibung.Buchungsdatum, tmpAfaBuchung.Buchungsdatum))
                        || (wg.IsEinkommensteuer && Abschreibung.ZeitraumESt == tmpAfaBuchung.ZeitraumEst))
                {
                    // The row is in the same period as its base here (for ESt, the same
                    // ZeitraumESt). A non-zero opening value is carried over. A zero opening value
                    // is reconstructed below.
                    if (tmpAfaBuchung.RestbuchwertBeginnWj == 0)
                    {
                        // The conditions group as (DegressivInDirektAfA and not
                        // IsUnterjaehrigerAltbestandSb) or WechselInLinearIn, because && binds
                        // tighter than ||. In that case the opening value is the acquisition
                        // booking's current value. Otherwise it is zero.
                        if (wg.AnschaffungsbuchungSb != null && AfaZeitraum.IsSameZeitraum(this.afaMandant.ZeitraumCollection, wg.AnschaffungsbuchungSb.Buchungsdatum, tmpAfaBuchung.Buchungsdatum))
                        {
                            if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.DegressivInDirektAfA && !wg.IsUnterjaehrigerAltbestandSb || wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.WechselInLinearIn)
                            {
                                Abschreibung.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.BuchwertAktuell;
                            }
                            else
                            {
                                Abschreibung.RestbuchwertBeginnWj = 0;
                            }
                        }
                        else
                        {
                            // Outside the acquisition period, the opening value is the closing
                            // value of the period before the forecast period. A tax-free
                            // Zuschreibung in that period takes precedence over its depreciation
                            // booking. If neither is found, the base's current value is used.
                            AfaZeitraum tmpZeitraum = this.afaMandant.ZeitraumCollection.GetPreviousZeitraum(aktPrognoseZr);
                            if (tmpZeitraum != null)
                            {
                                AfaBuchungEStG bZeitraum = null;
                                if (wg.CheckHasBuchung(tmpZeitraum.Beginn, tmpZeitraum.Ende, AfaWgBuchungsart.Zuschreibungsteuerfrei, BetrachtungBilanz.Steuerbilanz))
                                {
                                    bZeitraum = wg.FindBuchungSb(tmpZeitraum.Beginn, tmpZeitraum.Ende, AfaWgBuchungsart.Zuschreibungsteuerfrei);
                                }
                                else
                                {
                                    bZeitraum = wg.AbschreibungSb(tmpZeitraum);
                                }

                                if (bZeitraum != null)
                                    Abschreibung.RestbuchwertBeginnWj = bZeitraum.BuchwertAktuell;
                                else
                                    Abschreibung.RestbuchwertBeginnWj = tmpAfaBuchung.BuchwertAktuell;
                            }
                            else
                            {
                                Abschreibung.RestbuchwertBeginnWj = tmpAfaBuchung.BuchwertAktuell;
                            }
                        }
                    }
                    else
                    {
                        // Same period with a known opening value: it is carried over unchanged.
                        Abschreibung.RestbuchwertBeginnWj = tmpAfaBuchung.RestbuchwertBeginnWj;
                    }

                    // AHK übertragen, wenn Buchung und Abschreibung im selben Jahr liegen
                    Abschreibung.AHKUrspruenglich = tmpAfaBuchung.AHKUrspruenglich;
                }
                else
                {
                    // The row is in a later period than its base, so it opens at the base's
                    // current value and takes the base's AHK as AHKUrspruenglich.
                    Abschreibung.RestbuchwertBeginnWj = tmpAfaBuchung.BuchwertAktuell;
                    Abschreibung.AHKUrspruenglich = tmpAfaBuchung.AHK;
                }

                // Abschreibungsbetrag holen
                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    // The calculator is chosen by Folgejahre. Each one sets TMPBUCH.AfaLaufend and
                    // updates the shared ref fields. For any other Folgejahre, such as BildungGwg,
                    // no calculator runs, and the fields keep whatever an earlier call left in
                    // them.
                    TMPBUCH.AfaLaufend = Degressiv.GetAbschreibungSB(tmpAfaBuchung, TMPBUCH, wg, estg, aktPrognoseZr.Beginn, aktPrognoseZr.Ende, zeitraumAbschreibung, ref artAbschreibung,
                        ref abgeschriebeneMonate, ref bemessungsgrundlage, ref l_dcAfaDeg);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    if (!wg.AktuelleAfaArtSb.IsPoolGwg)
                        TMPBUCH.AfaLaufend = Linear.GetAbschreibungSB(tmpAfaBuchung, TMPBUCH, wg, estg, aktPrognoseZr.Beginn, aktPrognoseZr.Ende, zeitraumAbschreibung, ref artAbschreibung,
                            ref abgeschriebeneMonate, ref bemessungsgrundlage);
                    else
                    {
                        TMPBUCH.AfaLaufend = Linear.GetAbschreibungSbPoolGwg(tmpAfaBuchung, TMPBUCH, wg, estg, aktPrognoseZr.Beginn, aktPrognoseZr.Ende, zeitraumAbschreibung, ref artAbschreibung,
                            ref abgeschriebeneMonate, null, ref bemessungsgrundlage);
                    }
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    TMPBUCH.AfaLaufend = DegressivLinear.GetAbschreibungSB(tmpAfaBuchung, TMPBUCH, wg, estg, aktPrognoseZr.Beginn, aktPrognoseZr.Ende, zeitraumAbschreibung, ref artAbschreibung,
                        ref abgeschriebeneMonate, ref bemessungsgrundlage, ref bemessungsgrundlageLin);
                }

                // Read after the calculator, so the row records the method the calculator settled
                // on for this period.
                Abschreibung.ArtAbschreibung = artAbschreibung;

                // For WechselDegLin, the calculator tracks two bases. The row shows the linear
                // base once the method has switched to linear.
                if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    if(artAbschreibung == ArtenAfa.Linear)
                        Abschreibung.Bemessungsgrundlage = bemessungsgrundlageLin;
                    else
                        Abschreibung.Bemessungsgrundlage = bemessungsgrundlage;
                }
                else
                {
                    Abschreibung.Bemessungsgrundlage = bemessungsgrundlage;
                }

                // BildungGwg rows are forced to zero months before the subtraction. Any positive
                // abgeschriebeneMonate then produces a negative value, and the validity check
                // below ends the forecast.
                if (estg.Folgejahre == ArtenAfa.BildungGwg)
                {
                    if (Abschreibung.MonateRestnutzung > 0)
                        Abschreibung.MonateRestnutzung = 0;
                }

                Abschreibung.AbzuschreibendeMonate = abgeschriebeneMonate;
                // Example: 36 remaining months with 12 depreciated in this period leaves 24.
                Abschreibung.MonateRestnutzung = Abschreibung.MonateRestnutzung - abgeschriebeneMonate;

                // RW
                Abschreibung.AfaKumuliert = tmpAfaBuchung.AfaKum + TMPBUCH.AfaLaufend;
                // Closing value equals the base's current value minus this row's AfaLfd. Example:
                // 10,000 minus 2,000 gives 8,000, which also becomes the row's current value.
                Abschreibung.RestbuchwertEndeWj = tmpAfaBuchung.BuchwertAktuell - Abschreibung.AfaLfd;
                Abschreibung.RestbuchwertAktuell = Abschreibung.RestbuchwertEndeWj;

                Abschreibung.AHK = tmpAfaBuchung.AHK;
                Abschreibung.AHKAlternativ = tmpAfaBuchung.AHKAlternativ;
                Abschreibung.AnzahlKorrkturen = tmpAfaBuchung.AnzahlKorrektur;
                Abschreibung.Buchungsherkunft = Buchungsarten.Forecasting;

                Abschreibung.ErfNr = 0;
                Abschreibung.Iab = tmpAfaBuchung.IAB;
                Abschreibung.IsPrognose = true;
                var tmpRestSAFA = tmpAfaBuchung.SonderafaRest;
                var tmpGebSAFA = tmpAfaBuchung.SonderafaGebucht;
                // Special depreciation figures are copied only while the row date is on or before
                // the base's SonderafaStichtag. Later rows leave them unset.
                if (Abschreibung.Buchungsdatum <= tmpAfaBuchung.SonderafaStichtag)
                {
                    Abschreibung.SonderAfaGebucht = tmpGebSAFA;
                    Abschreibung.SonderAfaGesamt = tmpAfaBuchung.SonderafaGesamt;
                    Abschreibung.SonderAfaAbwBmg = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, Abschreibung.Buchungsdatum);
                    Abschreibung.SonderAfaRest = tmpRestSAFA;
                    Abschreibung.SonderAfaStichtag = tmpAfaBuchung.SonderafaStichtag;
                }



        // Forecast rows carry no transfers, additions or write-ups of their own.
        Abschreibung.UmbuchungWj = 0;
                Abschreibung.Wirtschaftsgut = wg;
                Abschreibung.ZugangWj = 0;
                Abschreibung.ZuschreibungWj = 0;

                // TMPBUCH is stored before the checks, so even a rejected row's booking remains
                // set here. After this, the forecast stops on an AfaLfd of -1, on negative months,
                // value or depreciated months, or on a zero amount with months and value still
                // open once the plan exceeds 600 rows. These checks keep the loop from running on
                // without progress.
                wg.TemporaereBasisbuchungSb = TMPBUCH;

                // prüfen ob Abschreibung gültig
                if (Abschreibung.AfaLfd == -1 || Abschreibung.MonateRestnutzung < 0 ||
                    Abschreibung.RestbuchwertAktuell < 0 || abgeschriebeneMonate < 0)
                    return lstTrueZeilen;

                // maximal 600 Monate ermitteln wenn AfaBetrag = 0 und RN <> 0; keine weitere Berechnung
                if (!wg.AktuelleAfaArtSb.IsPoolGwg
                    && Abschreibung.AfaLfd == 0
                    && Abschreibung.MonateRestnutzung > 0
                    && Abschreibung.RestbuchwertAktuell > 1
                    && estg.Folgejahre != ArtenAfa.BildungGwg
                    && !wg.UseBeginnAbschreibungSb
                    && wg.PlanBuchungenSb.Count > 600
                    && tmpAfaBuchung.AfaBuchungsart != AfaWgBuchungsart.Nutzungsdauer
                    )
                    return lstTrueZeilen;

                // The new booking becomes the base. The loop condition and the next row read their
                // months and book value from it.
                tmpAfaBuchung = TMPBUCH;

                // Only accepted rows reach the plan. A row rejected above is in neither list.
                wg.PlanBuchungenSb.Add(Abschreibung);

                // A tax-free Zuschreibung dated exactly at the period end that is not the first
                // entry causes the forecast row to be inserted right before it. In every other
                // case the row is appended.
                int l_indexBA = lstTrueZeilen.FindIndex(f => f.Buchungsdatum == aktPrognoseZr.Ende && f.AfaBuchungsart == AfaWgBuchungsart.Zuschreibungsteuerfrei);

                if (l_indexBA > 0)
                    lstTrueZeilen.Insert(l_indexBA, Abschreibung);
                else
                    lstTrueZeilen.Add(Abschreibung);
            } // end while
            // Normal end: the loop condition failed, so months or book value ran out with no
            // pending RndSb change.
            return lstTrueZeilen;
        }

        /// <summary>
        /// Finds the period of afaBuchung and writes the date of the next generated booking into
        /// neueBuchungDatum. Missing periods are created in lstTempZeitraeume, with countTempZr
        /// counting them. temporaereBasisbuchung is set when afaBuchung sits on a period end. For
        /// the three advancing booking types the result is never null; other types may return null.
        /// </summary>
        private AfaZeitraum SetZeitraumsdatenHb(bool monatsberechnung, List<AfaZeitraum> lstTempZeitraeume, AfaBuchung afaBuchung, AfaBuchung buch, ref AfaBuchung temporaereBasisbuchung,
                                        ref int countTempZr, ref DateTime neueBuchungDatum)
        {
            // Null when the booking date lies outside the known periods.
            AfaZeitraum zeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(afaBuchung.Buchungsdatum);


            if (zeitraum != null)
            {
                // In monthly mode, these four types book at the end of their own month, and all
                // others at the end of the next month. Example: 2024-03-15 gives 2024-03-31 or
                // 2024-04-30. In yearly mode the date is the period end.
                if (monatsberechnung)
                {
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.EinmalAfa
                        || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.WechselInLinearIn
                        || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.DegressivInDirektAfA
                        || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilweiseAusgebucht)
                    {
                        neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month,
                            DateTime.DaysInMonth(afaBuchung.Buchungsdatum.Year,
                                afaBuchung.Buchungsdatum
                                    .Month)); //Abschreibung wird als letzter Tag im Monat gebucht                           
                    }
                    else
                    {
                        // Rounding after AddMonths keeps month ends aligned. Example: 2024-01-31
                        // becomes 2024-02-29, which stays 2024-02-29.
                        neueBuchungDatum = afaBuchung.Buchungsdatum.AddMonths(1);
                        neueBuchungDatum = new DateTime(neueBuchungDatum.Year, neueBuchungDatum.Month,
                            DateTime.DaysInMonth(neueBuchungDatum.Year, neueBuchungDatum.Month));
                    }
                }
                else
                {
                    neueBuchungDatum = zeitraum.Ende;
                }
            }

            // Only these three types move on to a following period. Other types return the period
            // found above, with the date already set.
            if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilAfaZugang
                                                                 || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilAfaAbgang)
            {
                // The booking lies past the known periods.
                if (zeitraum == null)
                {
                    if (monatsberechnung)
                    {
                        // In monthly mode, temporary periods already in the list are tried first.
                        // A booking on such a period's end clears the match, so a new period is
                        // created, and the booking is recorded as the basis.
                        zeitraum = lstTempZeitraeume.Find(find =>
                            find.Beginn <= afaBuchung.Buchungsdatum && find.Ende >= afaBuchung.Buchungsdatum);
                        if (zeitraum != null && afaBuchung.Buchungsdatum == zeitraum.Ende)
                        {
                            zeitraum = null;
                            temporaereBasisbuchung = afaBuchung;
                        }
                        else
                        {
                            neueBuchungDatum = afaBuchung.Buchungsdatum.AddMonths(1);
                            neueBuchungDatum = new DateTime(neueBuchungDatum.Year, neueBuchungDatum.Month,
                                DateTime.DaysInMonth(neueBuchungDatum.Year, neueBuchungDatum.Month));
                        }
                    }

                    // The new temporary period is numbered afaBuchung.ZeitraumNummer+1. Its bounds
                    // are the last known period shifted by countTempZr years. Example: with a last
                    // period covering 2024, the first increment gives 2025.
                    if (zeitraum == null)
                    {
                        // anhand BeginnAbschreibung ermitteln
                        countTempZr++;
                        AfaZeitraum lastZeitraum = afaMandant.ZeitraumCollection.GetLetztenZeitraum();
                        zeitraum = new AfaZeitraum((uint)(afaBuchung.ZeitraumNummer + 1),
                            lastZeitraum.Beginn.AddYears(countTempZr), lastZeitraum.Ende.AddYears(countTempZr));
                        lstTempZeitraeume.Add(zeitraum);
                        if (monatsberechnung)
                        {
                            neueBuchungDatum = afaBuchung.Buchungsdatum.AddMonths(1);
                            neueBuchungDatum =
                                new DateTime(neueBuchungDatum.Year, neueBuchungDatum.Month,
                                    DateTime.DaysInMonth(neueBuchungDatum.Year, neueBuchungDatum.Month));
                        }
                        else
                        {
                            neueBuchungDatum = zeitraum.Ende;
                        }
                    }
                }
                else
                {
                    // A booking on its period's end moves to the period that starts the next day
                    // and is recorded as the basis. A mid-period booking keeps its period and
                    // books at the end of the next month.
                    if (afaBuchung.Buchungsdatum == zeitraum.Ende)
                    {
                        // prüfen, ob letzter Tag im Zeitraum
                        zeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(afaBuchung.Buchungsdatum.AddDays(1));
                        temporaereBasisbuchung = afaBuchung;
                    }
                    else
                    {
                        neueBuchungDatum = afaBuchung.Buchungsdatum.AddMonths(1);
                        neueBuchungDatum =
                            new DateTime(neueBuchungDatum.Year, neueBuchungDatum.Month,
                                DateTime.DaysInMonth(neueBuchungDatum.Year, neueBuchungDatum.Month));
                    }

                    // The next period is unknown, so the same temporary-period search and creation
                    // as above applies.
                    if (zeitraum == null)
                    {
                        if (monatsberechnung)
                        {
                            zeitraum = lstTempZeitraeume.Find(find =>
                                find.Beginn <= afaBuchung.Buchungsdatum && find.Ende >= afaBuchung.Buchungsdatum);
                            if (zeitraum != null && afaBuchung.Buchungsdatum == zeitraum.Ende)
                            {
                                zeitraum = null;
                                temporaereBasisbuchung = afaBuchung;
                            }
                            else
                            {
                                neueBuchungDatum = afaBuchung.Buchungsdatum.AddMonths(1);
                                neueBuchungDatum = new DateTime(neueBuchungDatum.Year, neueBuchungDatum.Month,
                                    DateTime.DaysInMonth(neueBuchungDatum.Year, neueBuchungDatum.Month));
                            }
                        }

                        if (zeitraum == null)
                        {
                            // anhand BeginnAbschreibung ermitteln
                            countTempZr++;
                            AfaZeitraum lastZeitraum = afaMandant.ZeitraumCollection.GetLetztenZeitraum();
                            zeitraum = new AfaZeitraum((uint)(afaBuchung.ZeitraumNummer + 1),
                                lastZeitraum.Beginn.AddYears(countTempZr), lastZeitraum.Ende.AddYears(countTempZr));
                            lstTempZeitraeume.Add(zeitraum);
                            if (monatsberechnung)
                            {
                                neueBuchungDatum = afaBuchung.Buchungsdatum.AddMonths(1);
                                neueBuchungDatum =
                                    new DateTime(neueBuchungDatum.Year, neueBuchungDatum.Month,
                                        DateTime.DaysInMonth(neueBuchungDatum.Year, neueBuchungDatum.Month));
                            }
                            else
                            {
                                neueBuchungDatum = zeitraum.Ende;
                            }
                        }
                    }
                    else
                    {
                        // For a known next period, yearly mode books at its end. Monthly mode
                        // keeps the month-end date already chosen.
                        if (!monatsberechnung)
                            neueBuchungDatum = zeitraum.Ende;
                    }
                }
            }

            // For the three advancing types, every null case above ends in a created period, so
            // the result is non-null for them.
            return zeitraum;
        }

    }

}
