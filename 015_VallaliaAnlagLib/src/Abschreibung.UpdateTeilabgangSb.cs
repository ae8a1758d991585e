/*
 * Recomputes the Steuerbilanz values of an existing booking, buchungToChange, from a predecessor
 * booking whose values it carries forward, for four cases. Those cases are a booking that adds
 * Zugang to AHK, one that removes an Abgang share, a regular depreciation booking and one that
 * books only AusserPlanAfA. Each method throws when the predecessor is null. It may then swap the
 * predecessor for one returned by CheckCreateAbschreibungVorjahr, and returns early if that yields
 * null. It then sets AHK, book value and RestbuchwertBeginnWj and calls the calculator chosen by
 * estg.Folgejahre. All four share the class state wg, estg, afaMandant, fibuBuchung and sonderafa,
 * plus the fields artAbschreibung and abgeschriebeneMonate, which the calculators write through
 * ref and the methods read afterwards.
 */
using System;
using vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;
using Vallalia.ApplicationServices;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        #region Steuerbilanz
        /// <summary>
        /// Rebuilds buchungToChange from afaBuchung: AHK and book value each grow by
        /// buchungToChange.Zugang, AfaLaufend ends at zero and AfaKum is carried over unchanged.
        /// Example: afaBuchung.AHK 10,000, BuchwertAktuell 6,000 and Zugang 2,000 give AHK 12,000
        /// and book value 8,000. Special depreciation and the AHKMinderung follow-up booking are
        /// handled last.
        /// </summary>
        private void UpdateZugangSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG afaBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // Every later step reads from the predecessor, so a missing one stops the update
            // before anything is written.
            if (afaBuchung == null)
            {
                throw new System.Exception("Bisher keine Afa-Buchung vorhanden");
            }

            // Looked up before any change is made. It later adds its AHKAbzugsbetrag to the
            // special depreciation deduction and decides between updating and creating the
            // AHKMinderung booking.
            AfaBuchungEStG abnutzungsbuchung = wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.Abschreibung);

            // A replacement predecessor is fetched only when all of these hold: zr has no
            // depreciation booking, a previous period exists, Folgejahre is not Keine, the
            // acquisition date lies outside zr, and the previous period also has no depreciation
            // booking.
            if (wg.AbschreibungSb(zr) == null)
            {
                AfaZeitraum afaZrPrevious = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                if (afaZrPrevious != null && estg.Folgejahre != ArtenAfa.Keine)
                {
                    if (!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum))
                    {
                        if (wg.AbschreibungSb(afaZrPrevious) == null)
                        {
                            // The returned booking becomes the source for all following values. A
                            // null result ends the method with buchungToChange still untouched.
                            afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);

                            if (afaBuchung == null)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            // AHKUrspruenglich keeps the predecessor's original value whenever an Einlage is
            // involved. That means the predecessor is an Einlage, the fibu booking was deleted in
            // the fibu with kind Einlage, or an Einlage booking exists in zr.
            if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Einlage ||
                (fibuBuchung.InFibuGeloescht && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Einlage) ||
                wg.CheckHasBuchung(zr.Beginn, zr.Ende, AfaWgBuchungsart.Einlage))
            {
                buchungToChange.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
            }
            else if (afaBuchung.Buchungsdatum < zr.Beginn)
            {
                // A predecessor dated before the period start passes its current AHK on as the new
                // original. Example: AHK 10,000 with AHKUrspruenglich 9,000 yields 10,000.
                buchungToChange.AHKUrspruenglich = afaBuchung.AHK;
            }
            else
            {
                buchungToChange.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
            }

            buchungToChange.AHK = afaBuchung.AHK + buchungToChange.Zugang;

            // The alternative AHK grows by the same Zugang. Because the removal check runs after
            // this, a removed alternative AHK always ends at zero.
            if (wg.HasAlternativeAhkSb)
            {
                buchungToChange.AHKAlternativ = afaBuchung.AHKAlternativ + buchungToChange.Zugang;
            }

            if (wg.AlternativeAhkRemovedSb)
            {
                buchungToChange.AHKAlternativ = Decimal.Zero;
            }

            // Provisional value only: it may be replaced for a remaining-life change and is always
            // overwritten after the calculator call.
            buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell;

            int monateRestnutzung = afaBuchung.MonateRestnutzung;

            // A linked change record takes effect only if its flags include RndSb (bit mask test)
            // and the booking date is on or after GeaendertAb. It then supplies the remaining
            // months and is attached to the booking.
            if (buchungToChange.WirtschaftsgutChangeId > 0)
            {
                AfaWirtschaftsgutChanges change = wg.GetChangePerId(buchungToChange.WirtschaftsgutChangeId);

                if (change != null
                    && (change.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb
                    && buchungToChange.Buchungsdatum >= change.GeaendertAb)
                {
                    buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell + buchungToChange.Zugang;
                    monateRestnutzung = change.ChangedRndSb;
                    buchungToChange.WirtschaftsgutChange = change;
                }
            }

            buchungToChange.MonateRestnutzung = monateRestnutzung;

            // When both bookings fall in one period and this booking lies outside the acquisition
            // period, a zero start value on the predecessor is rebuilt from the previous period.
            // The value is not touched inside the acquisition period, and across periods the
            // predecessor's book value becomes the start value.
            if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, afaBuchung.Buchungsdatum))
            {
                if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
                {
                    if (afaBuchung.RestbuchwertBeginnWj == Decimal.Zero)
                    {
                        AfaZeitraum afaZrPrevious = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                        if (afaZrPrevious != null)
                        {
                            AfaBuchungEStG abschreibungVorjahr = null;

                            // A Sonderabzug booking of the previous period takes precedence over
                            // its ordinary depreciation booking. If neither exists,
                            // RestbuchwertBeginnWj keeps its earlier value.
                            if (wg.CheckHasBuchung(afaZrPrevious.Beginn, afaZrPrevious.Ende, AfaWgBuchungsart.SonderAbzug, BetrachtungBilanz.Steuerbilanz))
                            {
                                abschreibungVorjahr = wg.FindBuchungSb(afaZrPrevious.Beginn, afaZrPrevious.Ende, AfaWgBuchungsart.SonderAbzug);
                            }
                            else
                            {
                                abschreibungVorjahr = wg.AbschreibungSb(afaZrPrevious);
                            }

                            if (abschreibungVorjahr != null)
                            {
                                buchungToChange.RestbuchwertBeginnWj = abschreibungVorjahr.BuchwertAktuell;
                            }
                        }
                        else
                        {
                            // Without a previous period, the predecessor's current book value
                            // serves as the start value.
                            buchungToChange.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                        }
                    }
                    else
                    {
                        buchungToChange.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                    }
                }
            }
            else
            {
                buchungToChange.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
            }

            // The calculators are still called for their ref outputs. artAbschreibung is stored in
            // Abschreibungsart below. If Folgejahre matches none of the four cases,
            // artAbschreibung keeps whatever the shared field already held.
            if (estg.Folgejahre == ArtenAfa.Degressiv)
            {
                buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg,
                    zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Linear)
            {
                buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg,
                    zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
            {
                buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg,
                    zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Leistung)
            {
                buchungToChange.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg,
                    zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }

            // Geloeschte Zugangs-Buchungen duerfen keine negative laufende Afa erzeugen, daher "Nulls" hier uebergeben.
            buchungToChange.AfaLaufend = decimal.Zero;
            // No running depreciation is added here, so the accumulated total stays at the
            // predecessor's figure.
            buchungToChange.AfaKum = afaBuchung.AfaKum;
            // This is the final book value, replacing both earlier assignments.
            buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell + buchungToChange.Zugang;
            buchungToChange.Abschreibungsart = artAbschreibung;

            if (sonderafa != null)
            {
                // The deduction from the special depreciation base combines wg.GetAbzugsbetrag at
                // the period start with the AHKAbzugsbetrag of the booking found at the top, when
                // one exists.
                decimal abweichendeBmgAbzug = wg.GetAbzugsbetrag(zr.Beginn);

                if (abnutzungsbuchung != null)
                {
                    abweichendeBmgAbzug += abnutzungsbuchung.AHKAbzugsbetrag;
                }

                buchungToChange.SonderafaGebucht = afaBuchung.SonderafaGebucht;

                decimal safaBmg = decimal.Zero;

                if (wg.NeedAbweichendeSAfaBmgSb)
                {
                    safaBmg = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, buchungToChange.Buchungsdatum);
                }
                else
                {
                    safaBmg = buchungToChange.AHK;
                }

                // The base falls back to AHK when it is not positive, the deduction is subtracted,
                // the percentage is applied, and the cast truncates toward zero. Example: base
                // 12,345, deduction 2,000 and 15 percent give 10,345 × 15 / 100 = 1,551.75, stored
                // as 1,551.
                buchungToChange.SonderafaGesamt = (int)
                (
                    ((safaBmg > Decimal.Zero ? safaBmg : buchungToChange.AHK) - abweichendeBmgAbzug) *
                    sonderafa.DegAfaMaxProzent / 100);

                // Not clamped, so the value is negative when more has been booked than the new
                // total allows.
                buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
                buchungToChange.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            }

            // An existing AHKMinderung booking is updated automatically unless the fibu booking is
            // itself an AHKMinderung and zr.Ende lies outside the acquisition period.
            if (abnutzungsbuchung != null)
            {
                bool autoUpdate = true;

                if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.AHKMinderung &&
                    !AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Ende))
                {
                    autoUpdate = false;
                }

                UpdateAHKMinderungIAB(abnutzungsbuchung, buchungToChange, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung, autoUpdate);
            }
            else if (fibuBuchung.BuchenZugangAhkMinderung && AfaZeitraum.IsDatuminZeitraum(zr, fibuBuchung.Datum))
            {
                // A new one is created only when the fibu booking asks for it and its date falls
                // inside zr.
                CreateAHKMinderungIABSB(buchungToChange, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
            }
        }

        /// <summary>
        /// Rebuilds a booking that removes an Abgang share of AHK. It computes running
        /// depreciation, the residual book value of the removed share and the proportional
        /// accumulated depreciation removed with it. The full recalculation runs only when the
        /// predecessor is not dated after buchungToChange; otherwise only the book value is
        /// refreshed.
        /// </summary>
        private void UpdateTeilabgangSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (neueBuchung == null)
            {
                throw new System.Exception("Bisher keine Afa-Buchung vorhanden");
            }

            if (wg.AbschreibungSb(zr) == null)
            {
                AfaZeitraum afaZrPrevious = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                if (afaZrPrevious != null && estg.Folgejahre != ArtenAfa.Keine)
                {
                    if (!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum))
                    {
                        if (wg.AbschreibungSb(afaZrPrevious) == null)
                        {
                            neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);

                            if (neueBuchung == null)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            // AHK is reduced by the removed share; this holds in both branches below.
            buchungToChange.AHK = neueBuchung.AHK - buchungToChange.Abgang;

            if (neueBuchung.Buchungsdatum <= buchungToChange.Buchungsdatum)
            {
                // A disposal carries no addition, so any earlier Zugang is cleared.
                buchungToChange.Zugang = decimal.Zero;
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;

                // Three cases: same period and inside the acquisition period takes the acquisition
                // booking's start value, same period otherwise takes the predecessor's, and a
                // different period starts from the predecessor's current book value.
                if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
                {
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
                    {
                        buchungToChange.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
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

                // Starts from the predecessor's months and is reduced by abgeschriebeneMonate
                // further down.
                buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;

                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                        estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                            estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                            estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Leistung)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                            estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }

                // The book value loses the running depreciation and the unscheduled write-down.
                // The residual value of the disposal is taken off below.
                buchungToChange.BuchwertAktuell = buchungToChange.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;
                // Includes this period's running depreciation before the disposed share is taken
                // out.
                buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AfaLaufend;

                // The disposed share of AHK minus that share of the value already lost. Example:
                // predecessor AHK 10,000, book value after depreciation 6,000, Abgang 2,500 gives
                // 2,500 − 4,000 × 0.25 = 1,500. neueBuchung.AHK must be nonzero, since decimal
                // division by zero throws.
                decimal restWert = System.Math.Round(
                    buchungToChange.Abgang - (neueBuchung.AHK - buchungToChange.BuchwertAktuell) * (buchungToChange.Abgang / neueBuchung.AHK), 2);

                decimal afaAbgBetrag = decimal.Zero;

                // If removing restWert would push the book value below the threshold of the chosen
                // mode, restWert moves into afaAbgBetrag and is zeroed. It then adds to
                // AfaAbgaengeWj instead of lowering the book value. Thresholds are 1 for
                // Erinnerung, 0 for NullBuchtAus and wg.ManuellerRestbuchwertHB for HandRbwHB.
                switch (erinnerung)
                {
                    case AfaErinnerungswert.Erinnerung:
                        // Example: book value 1,500.50 and restWert 1,500 leave 0.50, which is
                        // below 1, so afaAbgBetrag becomes 1,500 and restWert 0.
                        if (buchungToChange.BuchwertAktuell - restWert < decimal.One)
                        {
                            afaAbgBetrag = restWert;
                            restWert = decimal.Zero;
                        }
                        break;

                    case AfaErinnerungswert.NullBuchtAus:
                        if (buchungToChange.BuchwertAktuell - restWert < decimal.Zero)
                        {
                            afaAbgBetrag = restWert;
                            restWert = decimal.Zero;
                        }
                        break;

                    case AfaErinnerungswert.HandRbwHB:
                        if (buchungToChange.BuchwertAktuell - restWert < wg.ManuellerRestbuchwertHB)
                        {
                            afaAbgBetrag = restWert;
                            restWert = decimal.Zero;
                        }
                        break;

                    case AfaErinnerungswert.man1Eur:
                        // Gar nicht anwendbar, da zu sehr vom Normalfall abweichend.
                        break;
                }
                // For man1Eur or any unmatched mode, restWert passes through unchanged.
                buchungToChange.AbgangRestbuchwert = restWert;
                buchungToChange.BuchwertAktuell -= restWert;

                // The cast truncates toward zero, so nachkommaLfdAfa keeps only the fraction.
                // Example: 1,234.56 gives 1,234 and 0.56.
                int monateLfdAfa = (int)buchungToChange.AfaLaufend;
                decimal nachkommaLfdAfa = buchungToChange.AfaLaufend - monateLfdAfa;

                if (sonderafa != null)
                {
                    buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
                    buchungToChange.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;

                    decimal safaBmg = decimal.Zero;

                    if (wg.NeedAbweichendeSAfaBmgSb)
                    {
                        safaBmg = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, buchungToChange.Buchungsdatum);
                    }
                    else
                    {
                        safaBmg = buchungToChange.AHK;
                    }

                    // No deduction and no fallback to AHK here: the base times the percentage is
                    // truncated by the cast. A zero base therefore yields zero.
                    buchungToChange.SonderafaGesamt = (int)(safaBmg * sonderafa.DegAfaMaxProzent / 100);

                    buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
                    buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;

                    // The accumulated special depreciation loses this booking's SAfaLfd.
                    buchungToChange.SAfaKum = neueBuchung.SAfaKum - buchungToChange.SAfaLfd;
                }

                // The accumulated depreciation without the running fraction is scaled by the
                // disposed share and rounded, and a positive afaAbgBetrag is added. Example:
                // AfaKum 4,000.56, fraction 0.56 and ratio 2,500 / 10,000 give 1,000.
                buchungToChange.AfaAbgaengeWj = System.Math.Round((buchungToChange.AfaKum - nachkommaLfdAfa) * (buchungToChange.Abgang / neueBuchung.AHK), 2)
                                                + (afaAbgBetrag > decimal.Zero ? afaAbgBetrag : decimal.Zero);

                // Reads the special depreciation fields even when sonderafa is null, in which case
                // they hold whatever buchungToChange already contained.
                decimal restSAfa = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;

                // Subtracting a negative rest adds the overshoot. Example: Gesamt 500 and Gebucht
                // 600 add 100 to AfaAbgaengeWj.
                if (restSAfa < decimal.Zero)
                {
                    buchungToChange.AfaAbgaengeWj -= restSAfa;
                }

                buchungToChange.AfaKum -= buchungToChange.AfaAbgaengeWj;

                buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
                buchungToChange.Abschreibungsart = artAbschreibung;
                // Months are reduced by the calculator's count and clamped at zero just below.
                buchungToChange.MonateRestnutzung -= abgeschriebeneMonate;

                if (buchungToChange.MonateRestnutzung < 0)
                {
                    buchungToChange.MonateRestnutzung = 0;
                }

                buchungToChange.Wirtschaftsgut = wg;
            }
            else
            {
                // The predecessor is dated after this booking, so only the book value is
                // refreshed. It uses this booking's own stored AfaLaufend, AusserPlanAfA and
                // AbgangRestbuchwert; all other fields keep their values.
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA - buchungToChange.AbgangRestbuchwert;
            }
        }

        /// <summary>
        /// Rebuilds a regular depreciation booking. Unlike the other three methods, the
        /// previous-year check runs even when zr already has a depreciation booking. Recalculation
        /// or plain copying depends on the predecessor's booking kind, and special depreciation
        /// values are always copied from the predecessor.
        /// </summary>
        private void UpdateAbschreibungSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (neueBuchung == null)
            {
                throw new System.Exception("Bisher keine Afa-Buchung vorhanden");
            }

            AfaZeitraum afaZrPrevious = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

            if (afaZrPrevious != null && estg.Folgejahre != ArtenAfa.Keine)
            {
                if (!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum))
                {
                    if (wg.AbschreibungSb(afaZrPrevious) == null)
                    {
                        neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);

                        if (neueBuchung == null)
                        {
                            return;
                        }
                    }
                }
            }

            // AHK, alternative AHK and book value are taken straight from the predecessor, with no
            // addition or disposal applied.
            buchungToChange.AHK = neueBuchung.AHK;

            if (wg.HasAlternativeAhkSb)
            {
                buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ;
            }

            if (wg.AlternativeAhkRemovedSb)
            {
                buchungToChange.AHKAlternativ = Decimal.Zero;
            }

            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;

            // The same rule as for additions: an earlier-dated predecessor passes its current AHK
            // on as the new original.
            if (neueBuchung.Buchungsdatum < zr.Beginn)
            {
                buchungToChange.AHKUrspruenglich = neueBuchung.AHK;
            }
            else
            {
                buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
            }

            buchungToChange.IAB = neueBuchung.IAB;

            // The same three cases as in UpdateTeilabgangSB decide the start-of-year value.
            if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
            {
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
                {
                    buchungToChange.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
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

            // && binds tighter than ||. Recalculation therefore happens when the predecessor is
            // none of the four listed kinds, or when it is an Umbuchung with a positive amount;
            // all other cases copy the values further down.
            if ((neueBuchung.AfaBuchungsart != AfaWgBuchungsart.RestbuchwertKorrektur) &&
                (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.MonatsbezogeneAfA) &&
                (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.MonatsbezogeneAfaVwHB) &&
                (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.Umbuchung) ||
                (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && neueBuchung.Umbuchung > Decimal.Zero))
            {
                buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;

                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                        estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    if (!wg.AktuelleAfaArtSb.IsPoolGwg)
                    {
                        buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                            estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                    else
                    {
                        // Pool GWG assets in linear mode use their own calculator.
                        buchungToChange.AfaLaufend = Linear.GetAbschreibungSbPoolGwg(neueBuchung, buchungToChange, wg,
                            estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                        estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Leistung)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                        estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Keine)
                {
                    // No depreciation method: running depreciation and remaining months are zero,
                    // and no calculator updates the shared ref fields.
                    buchungToChange.AfaLaufend = decimal.Zero;
                    buchungToChange.MonateRestnutzung = 0;
                }

                // Both running and unscheduled depreciation are added. Example: 3,000 + 1,000 +
                // 500 = 4,500.
                buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AfaLaufend + buchungToChange.AusserPlanAfA;

                // After a VfJB predecessor the remaining months are left unreduced.
                if (neueBuchung.AfaBuchungsart != AfaWgBuchungsart.VfJB)
                {
                    buchungToChange.MonateRestnutzung -= abgeschriebeneMonate;
                }

                if (buchungToChange.MonateRestnutzung < 0)
                {
                    buchungToChange.MonateRestnutzung = 0;
                }

                buchungToChange.Abschreibungsart = artAbschreibung;

                // Both values equal the predecessor's book value less both depreciation amounts.
                // Example: 6,000 − 1,000 − 500 = 4,500.
                buchungToChange.RestbuchwertEndeW = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;

                // AfaGebucht follows AfaLaufend in two cases: this booking is the dummy annual
                // booking for the end of the current period, or it is zr's annual
                // Abnutzungsbuchung with BilanzBuchungId above zero. Otherwise AfaGebucht is left
                // as it was.
                AfaBuchungEStG abschreibungDummy = wg.BuchungSbCollection.FindDummyJahresAbschreibungsbuchung(afaMandant.AktuellerAfaZeitraum.Ende);

                if (abschreibungDummy != null && buchungToChange.Id == abschreibungDummy.Id)
                {
                    buchungToChange.AfaGebucht = buchungToChange.AfaLaufend;
                }
                else
                {
                    AfaBuchungEStG abschreibung = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Abnutzungsbuchung);

                    if (abschreibung != null && buchungToChange.Id == abschreibung.Id && buchungToChange.BilanzBuchungId > 0)
                    {
                        buchungToChange.AfaGebucht = buchungToChange.AfaLaufend;
                    }
                }

                if (wg.CheckIsGwgMonatSb(estg))
                {
                    // The cutoff is the last day of the month of wg.BeginnAbschreibung. Any
                    // booking dated after that day is marked Geloescht.
                    if (buchungToChange.Buchungsdatum > new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month)))
                    {
                        buchungToChange.Geloescht = true;
                    }
                }
            }
            else
            {
                // No recalculation: running depreciation, months and AfaKum come from the
                // predecessor. The book value stays at the predecessor's value set above, and
                // RestbuchwertEndeW is not touched.
                buchungToChange.AfaLaufend = neueBuchung.AfaLaufend;
                buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
                buchungToChange.AfaKum = neueBuchung.AfaKum;
            }

            // Special depreciation fields are copied in both branches, with no recalculation.
            buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
            buchungToChange.SonderafaGesamt = neueBuchung.SonderafaGesamt;
            buchungToChange.SonderafaRest = neueBuchung.SonderafaRest;
            buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
        }

        /// <summary>
        /// Rebuilds a booking that carries only unscheduled depreciation. AHK and start values come
        /// from the predecessor, running depreciation is zeroed, and only AusserPlanAfA raises
        /// AfaKum and lowers the book value.
        /// </summary>
        private void UpdateAusserplanAfaSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG neueBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (neueBuchung == null)
            {
                throw new System.Exception("Bisher keine Afa-Buchung vorhanden");
            }

            if (wg.AbschreibungSb(zr) == null)
            {
                AfaZeitraum afaZrPrevious = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                if (afaZrPrevious != null && estg.Folgejahre != ArtenAfa.Keine)
                {
                    if (!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum))
                    {
                        if (wg.AbschreibungSb(afaZrPrevious) == null)
                        {
                            neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);

                            if (neueBuchung == null)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            buchungToChange.AHK = neueBuchung.AHK;

            if (wg.HasAlternativeAhkSb)
            {
                buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ;
            }

            if (wg.AlternativeAhkRemovedSb)
            {
                buchungToChange.AHKAlternativ = Decimal.Zero;
            }

            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;
            // Unlike the addition and depreciation cases, the original AHK is copied
            // unconditionally, whatever the predecessor's date.
            buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
            buchungToChange.IAB = neueBuchung.IAB;

            // Same period: the predecessor's start value, or its current book value when that
            // start value is zero. Different period: its current book value.
            if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
            {
                if (neueBuchung.RestbuchwertBeginnWj == Decimal.Zero)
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

            // Called only for the shared ref fields, because its result is discarded right after.
            // Abschreibungsart is not set in this method.
            if (estg.Folgejahre == ArtenAfa.Degressiv)
            {
                buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                    estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Linear)
            {
                buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                    estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
            {
                buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                    estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Leistung)
            {
                buchungToChange.AfaLaufend = Leistung.GetAbschreibungSB(neueBuchung, buchungToChange, wg,
                    estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }

            // Example: predecessor book value 6,000, AfaKum 4,000 and AusserPlanAfA 1,000 give
            // book value 5,000 and AfaKum 5,000.
            buchungToChange.AfaLaufend = decimal.Zero;
            buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AusserPlanAfA;
            buchungToChange.RestbuchwertEndeW = neueBuchung.BuchwertAktuell - buchungToChange.AusserPlanAfA;
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - buchungToChange.AusserPlanAfA;

            // Special depreciation passes through unchanged from the predecessor.
            buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
            buchungToChange.SonderafaGesamt = neueBuchung.SonderafaGesamt;
            buchungToChange.SonderafaRest = neueBuchung.SonderafaRest;
            buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
        }
        #endregion
    }
}
