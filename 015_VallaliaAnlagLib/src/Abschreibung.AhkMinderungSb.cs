/*
 * Two methods of the partial Abschreibung class build tax-balance (Sb) bookings that lower the AHK
 * of the asset held in the shared field wg. CreateAHKMinderungWgXiABSB builds one MinderungSb
 * booking per period from the reduction amounts in IabXwgCollection; if that booking already
 * exists, it calls UpdateAHKMinderungWgXiABSB instead. CreateAHKMinderungSB turns a fibu posting's
 * net amount into a booking with a negative Zugang. It then either updates the period's
 * MinderungSb booking or creates one through CreateAHKMinderungIABSB. Both methods pick a base
 * booking, copy AHK, book value and Sonderafa figures from it, and run the depreciation calculator
 * chosen by estg.Folgejahre. That calculator writes artAbschreibung and abgeschriebeneMonate
 * through ref, and its result only lowers RestbuchwertEndeW.
 */
using Vallalia.Rechnungswesen;
using System;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        /// <summary>
        /// Builds and adds the MinderungSb booking for period zr, or hands it to the update method
        /// when one already exists. The base booking comes from afaBuchung, the latest reduction in
        /// zr, the acquisition booking, or the prior-period depreciation chain.
        /// </summary>
        private void CreateAHKMinderungWgXiABSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // A base booking is required; a null one throws before any lookup or booking is made.
            if (afaBuchung == null)
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
            // Only one MinderungSb booking exists per period. A booking already found between
            // zr.Beginn and zr.Ende is updated (flag true), and the method returns so that no
            // second one is added.
            AfaBuchungEStG iabBuchung = wg.BuchungSbCollection.FindBuchung(zr.Beginn, zr.Ende, AfaWgBuchungsart.MinderungSb);

            if (iabBuchung != null)
            {
                this.UpdateAHKMinderungWgXiABSB(iabBuchung, afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung, true);
                return;
            }

            AfaBuchungEStG ahkMinderung = null;

            // The passed booking is used as the reduction base directly only when it is the
            // UmbuchungIabXwg posting dated on the fibu date. Otherwise the last
            // Zugang/Minderung/Umbuchung in zr is looked up, and that lookup may return null.
            if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.UmbuchungIabXwg && fibuBuchung.Datum == afaBuchung.Buchungsdatum)
            {
                ahkMinderung = afaBuchung;
            }
            else
            {
                ahkMinderung = wg.GetLastZugangSbMinderungAHKUmbuchung(zr.Beginn, zr.Ende);
            }

            AfaBuchungEStG buchungIAB = new AfaBuchungEStG();
            // The summed reduction amount of the period is stored both as IAB and, in either
            // branch below, as AHKAbzugsbetrag.
            decimal summeSBetrag = wg.IabXwgCollection.GetSummeMinderungssbetragImZeitraum(zr.Beginn, zr.Ende);
            buchungIAB.IAB = summeSBetrag;
            buchungIAB.GrundAhkAbzug = AfaGrundAhkAbzug.IAB;

            // Tests for the acquisition period. Without Veranlagungsjahr mode, zr must contain the
            // acquisition booking's date; in that mode, the assessment years must match.
            if ((!zr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum))
                || (zr.IsVeranlagungsjahr && zr.Veranlagungsjahr == anschaffungZr.Veranlagungsjahr))
            {
                // In the acquisition period, the base is the reduction found above, or the
                // acquisition booking when there is none.
                if (ahkMinderung == null)
                {
                    afaBuchung = wg.AnschaffungsbuchungSb;
                }
                else
                {
                    afaBuchung = ahkMinderung;
                }

                buchungIAB.AHK = afaBuchung.AHK;
                buchungIAB.AHKAbzugsbetrag = summeSBetrag;
                buchungIAB.BuchwertAktuell = afaBuchung.BuchwertAktuell;
            }
            else
            {
                // For a later period, CheckCreateAbschreibungVorjahr supplies the base when there
                // is a previous period, the method is not Sonder and that period has no Sb
                // depreciation booking.
                AfaZeitraum vorjahr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                if (vorjahr != null)
                {
                    if (estg.Folgejahre != ArtenAfa.Sonder && wg.AbschreibungSb(vorjahr) == null)
                    {
                        afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    }
                }

                // Without a base, nothing is created for this period.
                if (afaBuchung == null)
                {
                    return;
                }

                buchungIAB.AHK = afaBuchung.AHK;
                buchungIAB.AHKAbzugsbetrag = summeSBetrag;
                buchungIAB.BuchwertAktuell = afaBuchung.BuchwertAktuell;
                // Only later periods carry the start-of-year residual book value over from the
                // base.
                buchungIAB.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
            }

            buchungIAB.ZeitraumNummer = afaBuchung.ZeitraumNummer;
            buchungIAB.ZeitraumEst = zr.Veranlagungsjahr;

            // The date compared with the base's booking date is the fibu date if it lies in the
            // acquisition period, otherwise zr.Beginn. If the period or the assessment year
            // differs, the base's current AHK becomes the original value. Example: base AHK 10,000
            // booked last year gives AHKUrspruenglich 10,000.
            if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection,
                AfaZeitraum.IsDatuminZeitraum(anschaffungZr, fibuBuchung.Datum) ? fibuBuchung.Datum : zr.Beginn,
                afaBuchung.Buchungsdatum) || buchungIAB.ZeitraumEst != afaBuchung.ZeitraumEst)
            {
                buchungIAB.AHKUrspruenglich = afaBuchung.AHK;
            }
            else
            {
                buchungIAB.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
            }

            // The end residual value starts at the AHK and is lowered by the computed depreciation
            // further down.
            buchungIAB.RestbuchwertEndeW = buchungIAB.AHK;
            buchungIAB.MonateRestnutzung = afaBuchung.MonateRestnutzung;
            buchungIAB.Wirtschaftsgut = wg;
            buchungIAB.AfaBuchungsart = AfaWgBuchungsart.MinderungSb;
            buchungIAB.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

            // The booking is dated on the fibu date only inside the acquisition period; otherwise
            // it is dated at the start of the period.
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, fibuBuchung.Datum))
            {
                buchungIAB.Buchungsdatum = fibuBuchung.Datum;
            }
            else
            {
                buchungIAB.Buchungsdatum = zr.Beginn;
            }

            // With a Zugang base inside the acquisition period, the book value becomes the
            // period's sum of IAB-reduced AHK. With a Zugang base outside it, the copied value
            // stays.
            if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
            {
                if (!zr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungIAB.Buchungsdatum))
                {
                    buchungIAB.BuchwertAktuell = wg.IabXwgCollection.GetSummeIabGeminderteAhkImZeitraum(zr.Beginn, zr.Ende);
                }

                if (zr.IsVeranlagungsjahr && buchungIAB.ZeitraumEst == anschaffungZr.Veranlagungsjahr)
                {
                    buchungIAB.BuchwertAktuell = wg.IabXwgCollection.GetSummeIabGeminderteAhkImZeitraum(zr.Beginn, zr.Ende);
                }
            }
            else
            {
                // For any other base, existing deductions plus this reduction come off the book
                // value. Example: 8,000 - (500 + 1,000) = 6,500.
                buchungIAB.BuchwertAktuell -= wg.GetAbzugsbetrag(zr.Beginn) + buchungIAB.AHKAbzugsbetrag;
            }

            if (this.sonderafa != null)
            {
                // The Sonderafa total is (AHK - earlier deductions - this reduction) *
                // DegAfaMaxProzent / 100, truncated to int. Example: (10,000 - 0 - 2,000) * 20 /
                // 100 = 1,600; with 400 already booked, the rest is 1,200.
                buchungIAB.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                buchungIAB.SonderafaGesamt = (int)((buchungIAB.AHK  - wg.GetAbzugsbetrag(zr.Beginn) - buchungIAB.AHKAbzugsbetrag) * sonderafa.DegAfaMaxProzent / 100);
                buchungIAB.SonderafaRest = buchungIAB.SonderafaGesamt - afaBuchung.SonderafaGebucht;
                buchungIAB.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            }

            // Only these three Folgejahre values compute depreciation. Any other value leaves
            // AfaLaufend and the ref fields untouched.
            if (estg.Folgejahre == ArtenAfa.Degressiv)
            {
                buchungIAB.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, buchungIAB, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Linear)
            {
                buchungIAB.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, buchungIAB, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
            {
                buchungIAB.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, buchungIAB, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }

            // The computed depreciation only lowers RestbuchwertEndeW; AfaLaufend is then cleared
            // so the booking itself carries no running depreciation.
            buchungIAB.RestbuchwertEndeW -= buchungIAB.AfaLaufend;
            buchungIAB.AfaLaufend = 0;
            // artAbschreibung is a shared field that the calculator may have changed through ref.
            buchungIAB.Abschreibungsart = artAbschreibung;
            buchungIAB.Buchungsherkunft = Buchungsarten.System;
            buchungIAB.AfaKum = afaBuchung.AfaKum;

            // The booking is added only after every figure is set.
            wg.AddAfaBuchungSb(buchungIAB);
        }

        /// <summary>
        /// Records a fibu AHK reduction as a Sb booking with a negative Zugang. It uses one path
        /// for the acquisition period and another for later periods, then keeps the period's
        /// MinderungSb booking in step.
        /// </summary>
        private void CreateAHKMinderungSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, 
            AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung,
            AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // The caller must supply a base booking; null throws.
            if (afaBuchung == null)
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }

            // The period's existing MinderungSb booking is read before the new booking is added.
            // It feeds the Sonderafa deduction and decides between update and creation at the end.
            AfaBuchungEStG buchungIAB = wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.MinderungSb);

            // Here the acquisition period is detected by zr.Beginn lying inside anschaffungZr, not
            // by the acquisition date lying inside zr.
            if ((!zr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn)) 
                || (zr.IsVeranlagungsjahr && zr.Veranlagungsjahr == anschaffungZr.Veranlagungsjahr))
            {
                AfaBuchungEStG buchungMinderungAHK = new AfaBuchungEStG();
                // Base lookup order: the last Zugang/Minderung between period start and fibu date,
                // then the last transfer in zr, then (below) the acquisition booking.
                AfaBuchungEStG ahkMinderung = wg.GetLastZugangSbMinderungAHK(zr.Beginn, fibuBuchung.Datum);

                if (ahkMinderung == null)
                {
                    ahkMinderung = ahkMinderung = wg.BuchungSbCollection.FindLetztenUebertragWg(zr.Beginn, zr.Ende);
                }

                buchungMinderungAHK.Wirtschaftsgut = wg;
                // Math.Abs makes the sign of NettoBetrag irrelevant. Example: AHK 12,000 and
                // NettoBetrag -1,500 or 1,500 both give AHK 10,500 and, further down, Zugang
                // -1,500.
                buchungMinderungAHK.Zugang = fibuBuchung.NettoBetrag;

                if (ahkMinderung == null)
                {
                    buchungMinderungAHK.AHK = wg.AnschaffungsbuchungSb.AHK - Math.Abs(fibuBuchung.NettoBetrag);

                    // The alternative AHK is reduced only for assets that keep one.
                    if (wg.HasAlternativeAhkSb)
                    {
                        buchungMinderungAHK.AHKAlternativ = wg.AnschaffungsbuchungSb.AHKAlternativ - Math.Abs(fibuBuchung.NettoBetrag);
                    }

                    buchungMinderungAHK.Restleistung = wg.AnschaffungsbuchungSb.Restleistung;
                    buchungMinderungAHK.Gesamtleistung = wg.AnschaffungsbuchungSb.Gesamtleistung;
                    buchungMinderungAHK.MonateRestnutzung = wg.AnschaffungsbuchungSb.MonateRestnutzung;
                    // Without an earlier reduction, the start-of-year residual value comes from
                    // afaBuchung, while the other figures come from the acquisition booking.
                    buchungMinderungAHK.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                    buchungMinderungAHK.BuchwertAktuell = wg.AnschaffungsbuchungSb.BuchwertAktuell - Math.Abs(fibuBuchung.NettoBetrag);
                }
                else
                {
                    buchungMinderungAHK.AHK = ahkMinderung.AHK - Math.Abs(buchungMinderungAHK.Zugang);

                    if (wg.HasAlternativeAhkSb)
                    {
                        buchungMinderungAHK.AHKAlternativ = ahkMinderung.AHKAlternativ - Math.Abs(buchungMinderungAHK.Zugang);
                    }

                    buchungMinderungAHK.Restleistung = ahkMinderung.Restleistung;
                    buchungMinderungAHK.Gesamtleistung = ahkMinderung.Gesamtleistung;
                    buchungMinderungAHK.MonateRestnutzung = ahkMinderung.MonateRestnutzung;
                    buchungMinderungAHK.RestbuchwertBeginnWj = ahkMinderung.RestbuchwertBeginnWj;
                    buchungMinderungAHK.BuchwertAktuell = ahkMinderung.BuchwertAktuell - Math.Abs(fibuBuchung.NettoBetrag);
                }

                // The period number comes from the fibu posting rather than from zr.
                buchungMinderungAHK.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                buchungMinderungAHK.ZeitraumEst = zr.Veranlagungsjahr;
                buchungMinderungAHK.Buchungsdatum = fibuBuchung.Datum;

                // Outside ESt mode, AHKUrspruenglich depends on whether both dates fall in the
                // same period. In ESt mode it depends on the assessment year. Either way, a change
                // means the base's current AHK becomes the original value.
                if (!wg.StammMandant.IsEStModus)
                {
                    if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, buchungMinderungAHK.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        buchungMinderungAHK.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        buchungMinderungAHK.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }
                }
                else
                {
                    if (buchungMinderungAHK.ZeitraumEst != afaBuchung.ZeitraumEst)
                    {
                        buchungMinderungAHK.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        buchungMinderungAHK.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }
                }

                buchungMinderungAHK.RestbuchwertEndeW = buchungMinderungAHK.AHK;
                // Zugang is stored as a negative amount, whatever the sign of the posting.
                buchungMinderungAHK.Zugang = 0 - Math.Abs(fibuBuchung.NettoBetrag);

                if (sonderafa != null)
                {
                    // Already-booked Sonderafa is carried over only if an AfaSonder booking exists
                    // before this period or the acquisition booking is itself a Sonderafa type;
                    // otherwise the new booking's own value stays.
                    AfaBuchungEStG safa = wg.FindBuchungSb(DateTime.MinValue, zr.Beginn, AfaWgBuchungsart.AfaSonder);

                    if (safa != null)
                    {
                        buchungMinderungAHK.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                    }
                    else if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Sonderafa
                        || wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.ÜbertragsonderafaNeu)
                    {
                        buchungMinderungAHK.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                    }

                    // The deduction is the earlier deductions at period start plus the reduction
                    // already held by the period's MinderungSb booking.
                    decimal abzugsbetragChg = wg.GetAbzugsbetrag(zr.Beginn);

                    if (buchungIAB != null)
                    {
                        abzugsbetragChg += buchungIAB.AHKAbzugsbetrag;
                    }

                    buchungMinderungAHK.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;

                    decimal ahk;

                    // With a differing assessment basis, the Sonderafa basis is the accumulated
                    // basis up to the booking date plus this posting's differing amount; otherwise
                    // it is the reduced AHK.
                    if (wg.NeedAbweichendeSAfaBmgSb)
                    {
                        ahk = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, buchungMinderungAHK.Buchungsdatum) +
                            buchungMinderungAHK.SonderAfaBMG;
                    }
                    else
                    {
                        ahk = buchungMinderungAHK.AHK;
                    }

                    // Truncated to int, with a negative rest clamped to zero. Example: (10,500 -
                    // 500) * 20 / 100 = 2,000; with 2,400 already booked, the rest becomes 0.
                    buchungMinderungAHK.SonderafaGesamt = (int)((ahk - abzugsbetragChg) * sonderafa.DegAfaMaxProzent / 100);
                    buchungMinderungAHK.SonderafaRest = buchungMinderungAHK.SonderafaGesamt - buchungMinderungAHK.SonderafaGebucht;
                    buchungMinderungAHK.SonderafaStichtag = afaBuchung.SonderafaStichtag;

                    if (buchungMinderungAHK.SonderafaRest < 0)
                    {
                        buchungMinderungAHK.SonderafaRest = 0;
                    }
                }

                // The calculator may change the shared artAbschreibung and abgeschriebeneMonate,
                // which are stored on the booking right after.
                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    buchungMinderungAHK.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, buchungMinderungAHK, wg, estg, zr.Beginn,
                       zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    buchungMinderungAHK.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, buchungMinderungAHK, wg, estg, zr.Beginn,
                        zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungMinderungAHK.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, buchungMinderungAHK, wg, estg,
                        zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }

                buchungMinderungAHK.Abschreibungsart = artAbschreibung;
                buchungMinderungAHK.RestbuchwertEndeW -= buchungMinderungAHK.AfaLaufend;
                buchungMinderungAHK.AfaLaufend = 0;
                // In this branch, accumulated depreciation is taken from the acquisition booking,
                // not from the base.
                buchungMinderungAHK.AfaKum = wg.AnschaffungsbuchungSb.AfaKum;
                buchungMinderungAHK.Buchungsdatum = fibuBuchung.Datum;
                buchungMinderungAHK.Buchungsherkunft = fibuBuchung.BuchungsArt;
                buchungMinderungAHK.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                buchungMinderungAHK.IAB = 0;

                // For building depreciation, the remaining useful life is recomputed from the new
                // booking.
                if (wg.AktuelleAfaArtSb.GebaeudeAfa)
                {
                    SetNeuRestnutzungsdauerSb(buchungMinderungAHK);
                }

                buchungMinderungAHK.Buchungstext = fibuBuchung.ErfText;
                buchungMinderungAHK.RestbuchwertEndeW -= buchungMinderungAHK.AfaLaufend;
                buchungMinderungAHK.Wirtschaftsgut = wg;
                buchungMinderungAHK.ZuschreibungenWj = 0;
                // Type and origin come from the fibu posting, so this booking is not a MinderungSb
                // booking itself.
                buchungMinderungAHK.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                buchungMinderungAHK.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                buchungMinderungAHK.BilanzBuchung = fibuBuchung.BilanzBuchung;

                // The booking is added before the MinderungSb update or creation, so that step can
                // work from it.
                wg.AddAfaBuchungSb(buchungMinderungAHK);

                // An existing MinderungSb booking is updated (flag true). Only when none exists
                // and the posting asks for it is a new one created from this booking.
                if (buchungIAB != null)
                {
                    this.UpdateAHKMinderungIAB(buchungIAB, buchungMinderungAHK, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung, true);
                }

                if (fibuBuchung.BuchenZugangAhkMinderung && (buchungIAB == null))
                {
                    CreateAHKMinderungIABSB(buchungMinderungAHK, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                }
            }
            else
            {
                // Later period: the prior-year depreciation is ensured as in the method above,
                // possibly replacing the base.
                AfaZeitraum vorjahr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                if (vorjahr != null)
                {
                    if (estg.Folgejahre != ArtenAfa.Sonder && wg.AbschreibungSb(vorjahr) == null)
                    {
                        afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    }
                }

                // The period's last reduction up to the fibu date is looked up after the
                // prior-year step.
                AfaBuchungEStG ahkMinderung = wg.GetLastZugangSbMinderungAHK(zr.Beginn, fibuBuchung.Datum);

                // With no reduction yet in this period, the base becomes the prior period's
                // depreciation. A transfer booking of that period takes precedence, and
                // Übertragsonderabschreibung, checked last, wins if both kinds exist.
                if (ahkMinderung == null && vorjahr != null)
                {
                    afaBuchung = wg.AbschreibungSb(vorjahr);

                    if (wg.CheckHasBuchung(vorjahr.Beginn, vorjahr.Ende, AfaWgBuchungsart.AnteilUmbuchungSonderabschreibung,
                        BetrachtungBilanz.Steuerbilanz))
                    {
                        afaBuchung = wg.FindBuchungSb(vorjahr.Beginn, vorjahr.Ende,
                            AfaWgBuchungsart.AnteilUmbuchungSonderabschreibung);
                    }

                    if (wg.CheckHasBuchung(vorjahr.Beginn, vorjahr.Ende, AfaWgBuchungsart.Übertragsonderabschreibung,
                        BetrachtungBilanz.Steuerbilanz))
                    {
                        afaBuchung = wg.FindBuchungSb(vorjahr.Beginn, vorjahr.Ende,
                            AfaWgBuchungsart.Übertragsonderabschreibung);
                    }
                }

                // A still-missing base falls back to the last Sb booking up to the fibu date, but
                // only for Sonder or when depreciation starts at or after zr.Beginn. After that,
                // the acquisition booking is used.
                if (afaBuchung == null && (estg.Folgejahre == ArtenAfa.Sonder || wg.BeginnAbschreibung >= zr.Beginn))
                {
                    afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum);
                }

                if (afaBuchung == null)
                {
                    afaBuchung = wg.AnschaffungsbuchungSb;
                }

                AfaBuchungEStG buchungMinderungAHK = new AfaBuchungEStG();
                buchungMinderungAHK.AHK = afaBuchung.AHK - Math.Abs(fibuBuchung.NettoBetrag);
                
                buchungMinderungAHK.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                buchungMinderungAHK.ZeitraumEst = zr.Veranlagungsjahr;
                buchungMinderungAHK.Zugang = 0 - Math.Abs(fibuBuchung.NettoBetrag);
                buchungMinderungAHK.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                buchungMinderungAHK.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                buchungMinderungAHK.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                buchungMinderungAHK.Buchungsherkunft = fibuBuchung.BuchungsArt;

                // AHK is the base AHK plus the negative Zugang. Without an earlier reduction, the
                // start-of-year residual value is the base's current book value.
                if (ahkMinderung == null)
                {
                    buchungMinderungAHK.AHK = afaBuchung.AHK + buchungMinderungAHK.Zugang;

                    if (wg.HasAlternativeAhkSb)
                    {
                        buchungMinderungAHK.AHKAlternativ = afaBuchung.AHKAlternativ + buchungMinderungAHK.Zugang;
                    }

                    buchungMinderungAHK.Restleistung = afaBuchung.Restleistung;
                    buchungMinderungAHK.Gesamtleistung = afaBuchung.Gesamtleistung;
                    buchungMinderungAHK.MonateRestnutzung = afaBuchung.MonateRestnutzung;
                    buchungMinderungAHK.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                }
                else
                {
                    buchungMinderungAHK.AHK = ahkMinderung.AHK + buchungMinderungAHK.Zugang;

                    if (wg.HasAlternativeAhkSb)
                    {
                        buchungMinderungAHK.AHKAlternativ = ahkMinderung.AHKAlternativ + buchungMinderungAHK.Zugang;
                    }

                    buchungMinderungAHK.Restleistung = ahkMinderung.Restleistung;
                    buchungMinderungAHK.Gesamtleistung = ahkMinderung.Gesamtleistung;
                    buchungMinderungAHK.MonateRestnutzung = ahkMinderung.MonateRestnutzung;
                    buchungMinderungAHK.RestbuchwertBeginnWj = ahkMinderung.RestbuchwertBeginnWj;
                }

                buchungMinderungAHK.Buchungsdatum = fibuBuchung.Datum;

                // Same AHKUrspruenglich rule as in the acquisition branch.
                if (!wg.StammMandant.IsEStModus)
                {
                    if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, buchungMinderungAHK.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        buchungMinderungAHK.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        buchungMinderungAHK.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }
                }
                else
                {
                    if (buchungMinderungAHK.ZeitraumEst != afaBuchung.ZeitraumEst)
                    {
                        buchungMinderungAHK.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        buchungMinderungAHK.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }
                }

                // Sonderafa is computed as in the acquisition branch, except that the deduction
                // excludes the MinderungSb amount.
                if (sonderafa != null)
                {
                    buchungMinderungAHK.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;

                    AfaBuchungEStG safa = wg.FindBuchungSb(DateTime.MinValue, zr.Beginn, AfaWgBuchungsart.AfaSonder);

                    if (safa != null)
                    {
                        buchungMinderungAHK.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                    }
                    else if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Sonderafa
                        || wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.ÜbertragsonderafaNeu)
                    {
                        buchungMinderungAHK.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                    }

                    decimal ahk;

                    if (wg.NeedAbweichendeSAfaBmgSb)
                    {
                        ahk = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, buchungMinderungAHK.Buchungsdatum) +
                            buchungMinderungAHK.SonderAfaBMG;
                    }
                    else
                    {
                        ahk = buchungMinderungAHK.AHK;
                    }

                    // Truncated to int; negative rests are clamped to zero just below.
                    buchungMinderungAHK.SonderafaGesamt = (int)((ahk - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100);
                    buchungMinderungAHK.SonderafaRest = buchungMinderungAHK.SonderafaGesamt - buchungMinderungAHK.SonderafaGebucht;
                    buchungMinderungAHK.SonderafaStichtag = afaBuchung.SonderafaStichtag;

                    if (buchungMinderungAHK.SonderafaRest < 0)
                    {
                        buchungMinderungAHK.SonderafaRest = 0;
                    }
                }

                // The calculator may change the shared artAbschreibung and abgeschriebeneMonate,
                // which are stored on the booking right after.
                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    buchungMinderungAHK.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, buchungMinderungAHK, wg, estg, 
                        zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    buchungMinderungAHK.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, buchungMinderungAHK, wg, estg,
                        zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungMinderungAHK.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, buchungMinderungAHK, wg, estg,
                        zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }

                // Running depreciation is cleared and accumulated depreciation comes from the
                // base.
                buchungMinderungAHK.AfaLaufend = 0;
                buchungMinderungAHK.AfaKum = afaBuchung.AfaKum;
                buchungMinderungAHK.Abschreibungsart = artAbschreibung;

                // The book value is the chosen source's value plus the negative Zugang. Example:
                // 7,000 + (-1,000) = 6,000.
                if (ahkMinderung == null)
                {
                    buchungMinderungAHK.BuchwertAktuell = afaBuchung.BuchwertAktuell + buchungMinderungAHK.Zugang;
                }
                else
                {
                    buchungMinderungAHK.BuchwertAktuell = ahkMinderung.BuchwertAktuell + buchungMinderungAHK.Zugang;
                }

                // For building depreciation, the remaining useful life is recomputed from the new
                // booking.
                if (wg.AktuelleAfaArtSb.GebaeudeAfa)
                {
                    SetNeuRestnutzungsdauerSb(buchungMinderungAHK);
                }

                buchungMinderungAHK.RestbuchwertEndeW -= buchungMinderungAHK.AfaLaufend;
                buchungMinderungAHK.AfaLaufend = 0;
                buchungMinderungAHK.Abschreibungsart = artAbschreibung;
                buchungMinderungAHK.IAB = 0;
                buchungMinderungAHK.Wirtschaftsgut = wg;
                buchungMinderungAHK.ZuschreibungenWj = 0;
                buchungMinderungAHK.BilanzBuchung = fibuBuchung.BilanzBuchung;
                buchungMinderungAHK.Buchungstext = fibuBuchung.ErfText;

                // The booking is added before the MinderungSb update, so that step can work from
                // it.
                wg.AddAfaBuchungSb(buchungMinderungAHK);

                // In later periods an existing MinderungSb booking is only updated (flag false);
                // none is created here.
                if (buchungIAB != null)
                {
                    this.UpdateAHKMinderungIAB(buchungIAB, buchungMinderungAHK, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung, false);
                }
            }
        }
    }
}
