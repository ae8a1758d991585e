/*
 * Builds the Sonderbilanz entries (AfaBuchungEStG) that the asset wg gets when a fibu booking
 * brings a later acquisition (Zugang) or a write-up (Zuschreibung). Both methods first decide
 * whether period zr belongs to the acquisition period. In that period they build on the
 * acquisition booking or on a recent reduction entry. In later periods they may first create the
 * missing prior-year depreciation through CheckCreateAbschreibungVorjahr, then pick a predecessor
 * entry. The new entry inherits AHK, performance and remaining-life values from its predecessor.
 * Sonderafa is recomputed when a sonderafa is configured. The depreciation routine chosen by
 * estg.Folgejahre is then called, which updates the shared fields artAbschreibung and
 * abgeschriebeneMonate through ref. Finally the entry is stored with wg.AddAfaBuchungSb.
 */
namespace Vallalia.Anlag.Lib
{
    using System;
    using Vallalia.Framework;
	using Vallalia.ApplicationServices;
	using Vallalia.BusinessObjects;
	using Vallalia.DALC;
    using Vallalia.Rechnungswesen;

	internal partial class Abschreibung			
	{
        #region Sonderbilanz

        /// <summary>
        /// Adds a Zugang entry for fibuBuchung to the asset. The fibu net amount raises AHK and
        /// BuchwertAktuell on top of a predecessor entry. Afterwards, any AHK reduction booked with
        /// the Zugang is updated or created. Does nothing when afaBuchung is null.
        /// </summary>
        private void CreateZugangSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr,
            AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // A null afaBuchung skips everything, including the AHK reduction handling at the end.
            // CreateZuschreibungSB throws in the same situation.
            if (afaBuchung != null)
            {
                // Looked up once, before either branch. The acquisition-period branch adds its
                // AHKAbzugsbetrag to the Sonderafa deduction. The final step uses it to choose
                // between updating the existing reduction and creating a new one.
                var zgSbab = this.wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.ZugangSbAbMin);
                // Declared outside both branches so that the AHK reduction calls at the end
                // receive whichever entry was actually built. The later-period branch replaces
                // this instance with a fresh one.
                var afaNeu = new AfaBuchungEStG();
                //wenn Buchung im Anschaffungsjahr ist 
                if ((!zr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
                    || (zr.IsVeranlagungsjahr && zr.Veranlagungsjahr == anschaffungZr.Veranlagungsjahr))
                {
                    //Wenn im Zeitraum eine Zuschreibung vorliegt, dann macht dies als letzte Buchung des WJ
                    var letzterAbwAbmEintrag = wg.GetLastZugangSbMinderungAHK(zr.Beginn, fibuBuchung.Datum);

                    // A reduction entry between zr.Beginn and the booking date wins. Only when
                    // none exists is the last asset-transfer entry of zr used as the base instead.
                    if (letzterAbwAbmEintrag == null)
                        letzterAbwAbmEintrag = this.wg.BuchungSbCollection.FindLetztenUebertragWg(zr.Beginn, zr.Ende);

                    // Identifying data comes straight from the fibu booking. Zugang is the net
                    // amount that is added to AHK, AHKAlternativ and BuchwertAktuell below.
                    afaNeu.Wirtschaftsgut = wg;
                    afaNeu.Zugang = fibuBuchung.NettoBetrag;
                    afaNeu.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                    afaNeu.ZeitraumEst = zr.Veranlagungsjahr;

                    afaNeu.Buchungsdatum = fibuBuchung.Datum;

                    // Without a reduction or transfer entry, values build on the acquisition
                    // booking. Example: AnschaffungsbuchungSb.AHK 10,000 plus Zugang 2,000 gives
                    // AHK 12,000. RestbuchwertBeginnWj then comes from afaBuchung, not from the
                    // acquisition booking.
                    if (letzterAbwAbmEintrag == null)
                    {
                        afaNeu.AHK = wg.AnschaffungsbuchungSb.AHK + afaNeu.Zugang;

                        if (wg.HasAlternativeAhkSb)
                        {
                            afaNeu.AHKAlternativ = wg.AnschaffungsbuchungSb.AHKAlternativ + afaNeu.Zugang;
                        }

                        afaNeu.Restleistung = wg.AnschaffungsbuchungSb.Restleistung;
                        afaNeu.Gesamtleistung = wg.AnschaffungsbuchungSb.Gesamtleistung;
                        afaNeu.MonateRestnutzung = wg.AnschaffungsbuchungSb.MonateRestnutzung;
                        afaNeu.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        // With a reduction or transfer entry, that entry's AHK, performance,
                        // remaining months and opening value become the base. Example: 9,000 +
                        // 2,000 gives AHK 11,000.
                        afaNeu.AHK = letzterAbwAbmEintrag.AHK + afaNeu.Zugang;

                        if (wg.HasAlternativeAhkSb) {
                            afaNeu.AHKAlternativ = letzterAbwAbmEintrag.AHKAlternativ + afaNeu.Zugang;
                        }

                        afaNeu.Restleistung = letzterAbwAbmEintrag.Restleistung;
                        afaNeu.Gesamtleistung = letzterAbwAbmEintrag.Gesamtleistung;
                        afaNeu.MonateRestnutzung = letzterAbwAbmEintrag.MonateRestnutzung;
                        afaNeu.RestbuchwertBeginnWj = letzterAbwAbmEintrag.RestbuchwertBeginnWj;
                    }

                    // AHKUrspruenglich carries forward only while the predecessor lies in the same
                    // period. In the non-ESt mode this is tested by booking dates against the
                    // client's period list; in ESt mode it is tested by comparing assessment
                    // years. When the periods differ, the predecessor's current AHK becomes the
                    // new original AHK.
                    if (!wg.StammMandant.IsEStModus)
                    {
                        if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaNeu.Buchungsdatum,
                            afaBuchung.Buchungsdatum))
                        {
                            afaNeu.AHKUrspruenglich = afaBuchung.AHK;
                        }
                        else
                        {
                            afaNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                        }
                    }
                    else
                    {
                        if (afaNeu.ZeitraumEst != afaBuchung.ZeitraumEst)
                        {
                            afaNeu.AHKUrspruenglich = afaBuchung.AHK;
                        }
                        else
                        {
                            afaNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                        }
                    }

                    // Starts at the new AHK and is reduced by AfaLaufend just before the entry is
                    // stored.
                    afaNeu.RestbuchwertEndeW = afaNeu.AHK;

                    afaNeu.Buchungsherkunft = fibuBuchung.BuchungsArt;
                    afaNeu.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                    afaNeu.Buchungstext = fibuBuchung.ErfText;

                    // A Zugang entry carries no IAB and no write-up. ZeitraumNummer is set again
                    // from the same fibu value.
                    afaNeu.IAB = 0;

                    afaNeu.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                    afaNeu.ZuschreibungenWj = 0;

                    afaNeu.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                    afaNeu.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                    afaNeu.BilanzBuchung = fibuBuchung.BilanzBuchung;

                    // Special depreciation is computed only when a sonderafa is configured.
                    // Otherwise all Sonderafa fields keep their defaults.
                    if (this.sonderafa != null)
                    {
                        // The range from DateTime.MinValue to zr.Beginn finds any earlier
                        // special-depreciation entry. If one exists, or if the acquisition booking
                        // is of type AnschaffungSb or UebertragWgSb, the amount already booked is
                        // taken from afaBuchung. In all other cases SonderafaGebucht stays at its
                        // default.
                        if (this.wg.FindBuchungSb(DateTime.MinValue,zr.Beginn, AfaWgBuchungsart.Sonderabschreibung) != null)
                        {
                            afaNeu.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                        }
                        else if (this.wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AnschaffungSb
                                || this.wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.UebertragWgSb)
                        {
                            afaNeu.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                        }                      

                        // The deduction is the asset's Abzugsbetrag at zr.Beginn, plus the
                        // AHKAbzugsbetrag of an existing ZugangSbAbMin entry. Example: 1,000 + 500
                        // = 1,500.
                        decimal ahkAbzugsbetrag = this.wg.GetAbzugsbetrag(zr.Beginn);

                        if (zgSbab  != null)
                        {
                            ahkAbzugsbetrag = ahkAbzugsbetrag + zgSbab.AHKAbzugsbetrag;
                        }

                        afaNeu.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;

                        decimal bmgAfa = 0;

                        // Assets that need a deviating base sum the Safa base up to the booking
                        // date and add the fibu's deviating amount. Otherwise the new AHK is the
                        // base.
                        if (wg.NeedAbweichendeSAfaBmgSb)
                        {
                            bmgAfa = this.wg.GetSafaBemessungsgrundlage(DateTime.MinValue, afaNeu.Buchungsdatum) +
                             afaNeu.SonderAfaBMG;
                        }
                        else
                        {
                            bmgAfa = afaNeu.AHK;
                        }

                        // The integer cast truncates the fraction. Example: base 12,000, deduction
                        // 1,500, DegAfaMaxProzent 20 gives 10,500 × 20 / 100 = 2,100. A result of
                        // 2,100.8 would become 2,100.
                        afaNeu.SonderafaGesamt =
                            (int) ((bmgAfa - ahkAbzugsbetrag) *
                                   this.sonderafa.DegAfaMaxProzent/100);

                        afaNeu.SonderafaRest =
                            afaNeu.SonderafaGesamt - afaNeu.SonderafaGebucht;
                        afaNeu.SonderafaStichtag = afaBuchung.SonderafaStichtag;

                        // The remaining amount never goes below zero. Example: Gesamt 2,100 with
                        // 2,400 already booked gives −300, which is clamped to 0.
                        if (afaNeu.SonderafaRest < Decimal.Zero) afaNeu.SonderafaRest = Decimal.Zero;
                    }
                    
                    // In the acquisition period the acquisition booking, not afaBuchung, is the
                    // reference passed to the routine. The call also updates artAbschreibung and
                    // abgeschriebeneMonate through ref. If Folgejahre is none of the four methods
                    // listed, AfaLaufend keeps its default and artAbschreibung keeps its previous
                    // value.
                    if (this.estg.Folgejahre == ArtenAfa.Degressiv)
                    {
                        afaNeu.AfaLaufend = Degressiv.GetAbschreibungSB(this.wg.AnschaffungsbuchungSb, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                            ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                    }
                    else
                    {
                        if (this.estg.Folgejahre == ArtenAfa.Linear)
                        {
                            afaNeu.AfaLaufend = Linear.GetAbschreibungSB(this.wg.AnschaffungsbuchungSb, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                                ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                        }
                        else if (this.estg.Folgejahre == ArtenAfa.WechselDegLin)
                        {
                            afaNeu.AfaLaufend = DegressivLinear.GetAbschreibungSB(this.wg.AnschaffungsbuchungSb, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                                ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                        }
                        else if (this.estg.Folgejahre == ArtenAfa.Leistung)
                        {
                            afaNeu.AfaLaufend = Leistung.GetAbschreibungSB(this.wg.AnschaffungsbuchungSb, afaNeu, this.wg, this.estg,
                                zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung,
                                ref this.abgeschriebeneMonate);
                        }
                    }


                    // Accumulated depreciation is taken from the acquisition booking, even when a
                    // reduction entry supplied the other values.
                    afaNeu.AfaKum = wg.AnschaffungsbuchungSb.AfaKum;
                    // Stores the method type that the routine above left in the shared field.
                    afaNeu.Abschreibungsart = this.artAbschreibung;

                    // Follows the same base choice as AHK. Example: the acquisition book value of
                    // 7,000 plus Zugang 2,000 gives 9,000.
                    if (letzterAbwAbmEintrag == null)
                    {
                        afaNeu.BuchwertAktuell = this.wg.AnschaffungsbuchungSb.BuchwertAktuell + afaNeu.Zugang;
                    }
                    else
                    {
                        afaNeu.BuchwertAktuell = letzterAbwAbmEintrag.BuchwertAktuell + afaNeu.Zugang;
                    }

                    // Building depreciation recalculates the remaining useful life from the
                    // completed entry, so this call comes after all values are set.
                    if (this.wg.AktuelleAfaArtSb.GebaeudeAfa)
                    {
                        SetNeuRestnutzungsdauerSb(afaNeu);
                    }

                    // Example: RestbuchwertEndeW 12,000 minus AfaLaufend 800 gives 11,200.
                    afaNeu.RestbuchwertEndeW -= afaNeu.AfaLaufend;
                    this.wg.AddAfaBuchungSb(afaNeu);
                }
                    //wenn Buchung nicht im Anschaffungsjahr ist
                else
                {
                    // Later periods: first make sure the previous period has its depreciation
                    // entry, then pick the predecessor this Zugang builds on.
                    var prevZeitraum = this.afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                    if (prevZeitraum != null)
                    {
                        // Skipped for Gebaeudelinear. Otherwise the previous-year depreciation is
                        // created when missing, and the returned entry replaces afaBuchung.
                        if (this.estg.Folgejahre != ArtenAfa.Gebaeudelinear && this.wg.AbschreibungSb(prevZeitraum) == null)
                        {
                            afaBuchung = this.CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr,
                                afaBuchungAnschaffung, erstesJahr, erinnerung);
                        }
                    }
                   
					//Wenn im Zeitraum eine Zuschreibung/Abwertung vorliegt, dann macht dieser Zugang den letzten Eintrag des laufenden WJ
                    var letzterAbwAbmEintrag = wg.GetLastZugangSbMinderungAHK(zr.Beginn, fibuBuchung.Datum);

                    // When the predecessor is not an AbgangSb, no reduction exists in zr, and a
                    // previous period exists, the predecessor becomes the previous period's
                    // depreciation. An AbwAmSb there overrides it, and a ZuschreibungSb overrides
                    // both, because it is checked last. The result may be null.
                    if (afaBuchung != null)
                    { 
                        if (((afaBuchung.AfaBuchungsart != AfaWgBuchungsart.AbgangSb)
                        &&  (letzterAbwAbmEintrag == null)) && (prevZeitraum != null))
                        {
                            afaBuchung = this.wg.AbschreibungSb(prevZeitraum);

                            if (this.wg.CheckHasBuchung(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.AbwAmSb, BetrachtungBilanz.Steuerbilanz))
                            {
                                afaBuchung = this.wg.FindBuchungSb(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.AbwAmSb);
                            }

                            if (this.wg.CheckHasBuchung(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.ZuschreibungSb, BetrachtungBilanz.Steuerbilanz))
                            {
                                afaBuchung = this.wg.FindBuchungSb(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.ZuschreibungSb);
                            }
                        }
                    }

                    // If still null, the last entry before zr.Beginn is used. The second check
                    // does this regardless of method or depreciation start, so afaBuchung is
                    // dereferenced from here on.
                    if (afaBuchung == null)
                    {
                        if (this.estg.Folgejahre == ArtenAfa.Gebaeudelinear ||
                            this.wg.BeginnAbschreibung >= zr.Beginn)
                        {
                            afaBuchung = wg.LetzteBuchungSb(zr.Beginn);
                        }
                    }

                    if (afaBuchung == null)
                    {
                        afaBuchung = this.wg.LetzteBuchungSb(zr.Beginn);
                    }
                
                    // A new instance is built here, so the AHK reduction calls at the end see this
                    // later-period entry.
                    afaNeu = new AfaBuchungEStG();
                    afaNeu.Wirtschaftsgut = this.wg;
                    afaNeu.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                    afaNeu.ZeitraumEst = zr.Veranlagungsjahr;
                    afaNeu.Zugang = fibuBuchung.NettoBetrag;

                    afaNeu.Buchungsdatum = fibuBuchung.Datum;

                    // Without a reduction entry in zr, AHK and related values build on the chosen
                    // predecessor. Example: 10,000 + 2,000 gives 12,000.
                    if (letzterAbwAbmEintrag == null)
                    {
                        afaNeu.AHK = afaBuchung.AHK + afaNeu.Zugang;

                        if (wg.HasAlternativeAhkSb)
                        {
                            afaNeu.AHKAlternativ = afaBuchung.AHKAlternativ + afaNeu.Zugang;
                        }

                        afaNeu.Restleistung = afaBuchung.Restleistung;
                        afaNeu.Gesamtleistung = afaBuchung.Gesamtleistung;
                        afaNeu.MonateRestnutzung = afaBuchung.MonateRestnutzung;

                        // Opening value for the year. When depreciation starts on or after
                        // zr.Beginn and the predecessor is a Zugang or ZugangSbAb booked inside
                        // zr, its opening value carries over. Otherwise the previous period's
                        // AbwAmSb, then ZuschreibungSb, then depreciation entry supplies
                        // BuchwertAktuell, with the predecessor's BuchwertAktuell as fallback.
                        if (afaBuchung != null && this.wg.BeginnAbschreibung >= zr.Beginn)
                        {
                            if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                                afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangSbAb)
                            {
                                if (AfaZeitraum.IsDatuminZeitraum(zr, afaBuchung.Buchungsdatum)
                                    )
                                {
                                    afaNeu.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                                }
                                else if (prevZeitraum != null)
                                {
                                    // Unlike the predecessor choice above, AbwAmSb has priority
                                    // over ZuschreibungSb here, because of the else-if chain.
                                    AfaBuchungEStG prevZuAb = null;

                                    if (this.wg.CheckHasBuchung(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.AbwAmSb, BetrachtungBilanz.Steuerbilanz))
                                    {
                                        prevZuAb = this.wg.FindBuchungSb(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.AbwAmSb);
                                    }
                                    else if (this.wg.CheckHasBuchung(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.ZuschreibungSb, BetrachtungBilanz.Steuerbilanz))
                                    {
                                        prevZuAb = this.wg.FindBuchungSb(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.ZuschreibungSb);
                                    }
                                    else
                                    {
                                        prevZuAb = this.wg.AbschreibungSb(prevZeitraum);
                                    }

                                    if (prevZuAb != null)
                                    {
                                        afaNeu.RestbuchwertBeginnWj = prevZuAb.BuchwertAktuell;
                                    }
                                    else
                                    {
                                        afaNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                                    }
                                }
                                else
                                {
                                    // With no previous period, the predecessor's current book
                                    // value becomes the opening value.
                                    afaNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                                }
                            }
                            else
                            {
                                // Predecessor of a different type, or not booked inside zr: the
                                // opening value comes from the previous period's entries in the
                                // same priority order.
                                if (prevZeitraum != null)
                                {
                                    AfaBuchungEStG prevZuAb = null;

                                    if (this.wg.CheckHasBuchung(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.AbwAmSb, BetrachtungBilanz.Steuerbilanz))
                                    {
                                        prevZuAb = this.wg.FindBuchungSb(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.AbwAmSb);
                                    }
                                    else if (this.wg.CheckHasBuchung(prevZeitraum.Beginn, prevZeitraum.Ende,
                                        AfaWgBuchungsart.ZuschreibungSb, BetrachtungBilanz.Steuerbilanz))
                                    {
                                        prevZuAb = this.wg.FindBuchungSb(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.ZuschreibungSb);
                                    }
                                    else
                                    {
                                        prevZuAb = this.wg.AbschreibungSb(prevZeitraum);
                                    }

                                    if (prevZuAb != null)
                                    {
                                        afaNeu.RestbuchwertBeginnWj = prevZuAb.BuchwertAktuell;
                                    }
                                    else
                                    {
                                        afaNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                                    }
                                }
                                else
                                {
                                    afaNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                                }
                            }
                        }
                        else
                        {
                            // Depreciation starts before zr.Beginn: the same previous-period
                            // lookup decides the opening value.
                            if (prevZeitraum != null)
                            {
                                AfaBuchungEStG prevZuAb = null;

                                if (this.wg.CheckHasBuchung(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.AbwAmSb, BetrachtungBilanz.Steuerbilanz))
                                {
                                    prevZuAb = this.wg.FindBuchungSb(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.AbwAmSb);
                                }
                                else if (this.wg.CheckHasBuchung(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.ZuschreibungSb, BetrachtungBilanz.Steuerbilanz))
                                {
                                    prevZuAb = this.wg.FindBuchungSb(prevZeitraum.Beginn, prevZeitraum.Ende, AfaWgBuchungsart.ZuschreibungSb);
                                }
                                else
                                {
                                    prevZuAb = this.wg.AbschreibungSb(prevZeitraum);
                                }

                                if (prevZuAb != null)
                                {
                                    afaNeu.RestbuchwertBeginnWj = prevZuAb.BuchwertAktuell;
                                }
                                else
                                {
                                    afaNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                                }
                            }
                            else
                            {
                                afaNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                            }
                        }
                    }
                    else
                    {
                        // A reduction entry in zr supplies the base instead, including its opening
                        // value. Example: AHK 9,000 + 2,000 gives 11,000.
                        afaNeu.AHK = letzterAbwAbmEintrag.AHK + afaNeu.Zugang;

                        if (wg.HasAlternativeAhkSb)
                        {
                            afaNeu.AHKAlternativ = letzterAbwAbmEintrag.AHKAlternativ + afaNeu.Zugang;
                        }

                        afaNeu.Restleistung = letzterAbwAbmEintrag.Restleistung;
                        afaNeu.Gesamtleistung = letzterAbwAbmEintrag.Gesamtleistung;
                        afaNeu.MonateRestnutzung = letzterAbwAbmEintrag.MonateRestnutzung;
                        afaNeu.RestbuchwertBeginnWj = letzterAbwAbmEintrag.RestbuchwertBeginnWj;
                    }

                    // Same rule as in the acquisition branch: a different period or assessment
                    // year turns the predecessor's AHK into the new AHKUrspruenglich.
                    if (!wg.StammMandant.IsEStModus)
                    {
                        if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaNeu.Buchungsdatum,
                            afaBuchung.Buchungsdatum))
                        {
                            afaNeu.AHKUrspruenglich = afaBuchung.AHK;
                        }
                        else
                        {
                            afaNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                        }
                    }
                    else
                    {
                        if (afaNeu.ZeitraumEst != afaBuchung.ZeitraumEst)
                        {
                            afaNeu.AHKUrspruenglich = afaBuchung.AHK;
                        }
                        else
                        {
                            afaNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                        }
                    }

                    // Equals the new AHK. AfaLaufend is subtracted before storing.
                    afaNeu.RestbuchwertEndeW = afaNeu.AHK;

                    afaNeu.Buchungsherkunft = fibuBuchung.BuchungsArt;
                    afaNeu.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                    afaNeu.Buchungstext = fibuBuchung.ErfText;

                    // Unlike the acquisition branch, BilanzBuchung is set further down, after
                    // AfaKum.
                    afaNeu.IAB = 0;

                    afaNeu.ZuschreibungenWj = 0;

                    afaNeu.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                    afaNeu.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

                    // In later periods the amount already booked always comes from afaBuchung. The
                    // deduction is only GetAbzugsbetrag, without a ZugangSbAbMin amount. Example:
                    // base 12,000, deduction 1,000, 20 percent gives 2,200.
                    if (this.sonderafa != null)
                    {
                        afaNeu.SonderafaGebucht = afaBuchung.SonderafaGebucht;

                        afaNeu.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;

                        decimal bmgAfa = 0;

                        if (wg.NeedAbweichendeSAfaBmgSb)
                        {
                            bmgAfa = this.wg.GetSafaBemessungsgrundlage(DateTime.MinValue,afaNeu.Buchungsdatum) +
                                 afaNeu.SonderAfaBMG;
                        }
                        else
                        {
                            bmgAfa = afaNeu.AHK;
                        }

                        afaNeu.SonderafaGesamt =
                         (int)((bmgAfa -
                                   this.wg.GetAbzugsbetrag(zr.Beginn)) *
                                  this.sonderafa.DegAfaMaxProzent / 100);

                        afaNeu.SonderafaRest =
                            afaNeu.SonderafaGesamt - afaNeu.SonderafaGebucht;
                        afaNeu.SonderafaStichtag = afaBuchung.SonderafaStichtag;

                        // Negative remainders are clamped to zero, as in the acquisition branch.
                        if (afaNeu.SonderafaRest < Decimal.Zero) afaNeu.SonderafaRest = Decimal.Zero;
                    }

                    if (this.estg.Folgejahre == ArtenAfa.Degressiv)
                    {
                        afaNeu.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                            ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                    }
                    else
                    {
                        if (this.estg.Folgejahre == ArtenAfa.Linear)
                        {
                            afaNeu.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                                ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                        }
                        else if (this.estg.Folgejahre == ArtenAfa.WechselDegLin)
                        {
                            afaNeu.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                                ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                        }
                        else if (this.estg.Folgejahre == ArtenAfa.Leistung)
                        {
                            afaNeu.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg,
                                zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung,
                                ref this.abgeschriebeneMonate);
                        }
                    }
                  
                    // The amount returned above is discarded, so this entry books no current
                    // depreciation. The routine's effect on the ref fields remains.
                    afaNeu.AfaLaufend = 0;

                    // Accumulated depreciation is taken from the chosen predecessor.
                    afaNeu.AfaKum = afaBuchung.AfaKum;
                    afaNeu.Abschreibungsart = this.artAbschreibung;
                    afaNeu.BilanzBuchung = fibuBuchung.BilanzBuchung;

                    // Example: predecessor book value 6,500 plus Zugang 2,000 gives 8,500.
                    if (letzterAbwAbmEintrag == null)
                    {
                        afaNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell + afaNeu.Zugang;
                    }
                    else
                    {
                        afaNeu.BuchwertAktuell = letzterAbwAbmEintrag.BuchwertAktuell + afaNeu.Zugang;
                    }

                    if (this.wg.AktuelleAfaArtSb.GebaeudeAfa)
                    {
                        SetNeuRestnutzungsdauerSb(afaNeu);
                    }
                    // Because AfaLaufend is zero, RestbuchwertEndeW stays equal to the new AHK.
                    afaNeu.RestbuchwertEndeW -= afaNeu.AfaLaufend;
                    this.wg.AddAfaBuchungSb(afaNeu);
                }
                
                // An existing ZugangSbAbMin entry is updated with the new entry. A new reduction
                // is created only when the fibu booking requests one and none exists, so at most
                // one of the two calls runs.
                if (zgSbab != null)
                {
                   this.UpdateAHKMinderungIAB(zgSbab, afaNeu, zr, anschaffungZr, 
                        afaBuchungAnschaffung, erstesJahr, erinnerung, fibuBuchung.BuchenZugangAhkMinderung);
                }

                if ((fibuBuchung.BuchenZugangAhkMinderung) && (zgSbab == null))
                {
                    this.CreateAHKMinderungIABSB(afaNeu, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung,
                        erstesJahr, erinnerung);
                }
            }
        }

        /// <summary>
        /// Adds a write-up entry for fibuBuchung. AHK stays unchanged, the net amount raises
        /// BuchwertAktuell and lowers AfaKum, and the entry books no current depreciation. Throws
        /// when afaBuchung is null.
        /// </summary>
        private void CreateZuschreibungSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr,
            AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (afaBuchung != null)
            {
                //wenn Buchung im Anschaffungsjahr ist 
                if ((!zr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
                    || (zr.IsVeranlagungsjahr && zr.Veranlagungsjahr == anschaffungZr.Veranlagungsjahr))
                {
                    // Acquisition period: the write-up builds directly on afaBuchung.
                    var afaNeu = new AfaBuchungEStG();
                    // Example: BuchwertAktuell 8,000 with a write-up of 500 gives 8,500.
                    afaNeu.ZuschreibungenWj = fibuBuchung.NettoBetrag;
                    afaNeu.AHK = afaBuchung.AHK;
                    afaNeu.AHKAlternativ = afaBuchung.AHKAlternativ;
                    afaNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    afaNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell + afaNeu.ZuschreibungenWj;
                    afaNeu.MonateRestnutzung = afaBuchung.MonateRestnutzung;
                    afaNeu.Buchungsdatum = fibuBuchung.Datum;
                    afaNeu.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                    afaNeu.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                    afaNeu.ZeitraumEst = zr.Veranlagungsjahr;

                    // Same period as the predecessor: a booking date inside the asset's
                    // acquisition period takes the opening value from the acquisition booking,
                    // otherwise from afaBuchung. A different period uses the predecessor's current
                    // book value.
                    if (AfaZeitraum.IsSameZeitraum(this.afaMandant.ZeitraumCollection, afaNeu.Buchungsdatum, afaBuchung.Buchungsdatum ))
                    {
                        if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, afaNeu.Buchungsdatum))
                        {
                            //Bei nachträglichen Zuschreibungen wird die Anschaffungsbuchung ausgewertet
                            afaNeu.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
                        }
                        else
                        {
                            afaNeu.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                        }
                    }
                    else
                    {
                        afaNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                    }

                    // Sonderafa here is based on AHK without any deduction. The remainder is
                    // copied from the predecessor, not recomputed or clamped. Example: AHK 10,000
                    // at 20 percent gives 2,000.
                    if (this.sonderafa != null)
                    {
                        afaNeu.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                        afaNeu.SonderafaGesamt = (int)(afaNeu.AHK * this.sonderafa.DegAfaMaxProzent / 100);
                        afaNeu.SonderafaRest =
                            afaBuchung.SonderafaRest;
                        afaNeu.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                    }

                    // Only the degressive, linear and mixed methods are called here. For Leistung
                    // and other methods, artAbschreibung keeps its previous value.
                    if (this.estg.Folgejahre == ArtenAfa.Degressiv)
                    {
                        afaNeu.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr, 
                            ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                    }
                    else
                    {
                        if (this.estg.Folgejahre == ArtenAfa.Linear)
                        {
                            afaNeu.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                                ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                        }
                        else if (this.estg.Folgejahre == ArtenAfa.WechselDegLin)
                        {
                            afaNeu.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                                ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                        }
                    }

                    afaNeu.Abschreibungsart = this.artAbschreibung;
                    // The computed amount is discarded, so the write-up carries no current
                    // depreciation.
                    afaNeu.AfaLaufend = 0;

                    afaNeu.Buchungsherkunft = fibuBuchung.BuchungsArt;
                    afaNeu.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                    afaNeu.Buchungstext = fibuBuchung.ErfText;

                    afaNeu.IAB = 0;
                    // The write-up leaves the end value equal to the raised book value, minus 0.
                    afaNeu.RestbuchwertEndeW = afaNeu.BuchwertAktuell;
                    afaNeu.RestbuchwertEndeW -= afaNeu.AfaLaufend;
                    afaNeu.Umbuchung = 0;
                    afaNeu.Wirtschaftsgut = wg;
                    // The write-up reverses part of the accumulated depreciation. Example: AfaKum
                    // 2,000 − 500 gives 1,500.
                    afaNeu.AfaKum = afaBuchung.AfaKum - afaNeu.ZuschreibungenWj;
                    afaNeu.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                    afaNeu.BilanzBuchung = fibuBuchung.BilanzBuchung;

                    // Remaining useful life for buildings is recalculated from the finished entry
                    // before storing.
                    if (this.wg.AktuelleAfaArtSb.GebaeudeAfa)
                    {
                        SetNeuRestnutzungsdauerSb(afaNeu);
                    }
                    this.wg.AddAfaBuchungSb(afaNeu);
                }
                    //wenn Buchung nicht im Anschaffungsjahr ist
                else
                {
                    // Later periods: the previous-year depreciation may be created first, and its
                    // result replaces afaBuchung.
                    var prevZeitraum = this.afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                    if (prevZeitraum != null)
                    {
                        if (this.estg.Folgejahre != ArtenAfa.Gebaeudelinear && this.wg.AbschreibungSb(prevZeitraum) == null)
                        {
                            afaBuchung = this.CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr,
                                afaBuchungAnschaffung, erstesJahr, erinnerung);
                        }
                    }

                     // No other predecessor search happens here. afaBuchung is used as passed in
                     // or as returned by CheckCreateAbschreibungVorjahr.
                     var afaNeu = new AfaBuchungEStG();
                    afaNeu.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                    afaNeu.ZuschreibungenWj = fibuBuchung.NettoBetrag;
                    afaNeu.AHK = afaBuchung.AHK;
                    afaNeu.AHKAlternativ = afaBuchung.AHKAlternativ;
                    afaNeu.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                    afaNeu.ZeitraumEst = zr.Veranlagungsjahr;
                    afaNeu.Buchungsdatum = fibuBuchung.Datum;

                    // Here AHKUrspruenglich is decided only by the period comparison, whether or
                    // not the client is in ESt mode.
                    if (!AfaZeitraum.IsSameZeitraum(this.wg.StammMandant.ZeitraumCollection, afaNeu.Buchungsdatum,
                        afaBuchung.Buchungsdatum))
                    {
                        afaNeu.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        afaNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }

                    // Example: 8,000 + 500 gives BuchwertAktuell and RestbuchwertEndeW of 8,500.
                    afaNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell + afaNeu.ZuschreibungenWj;
                    afaNeu.RestbuchwertEndeW = afaNeu.BuchwertAktuell;
                    afaNeu.MonateRestnutzung = afaBuchung.MonateRestnutzung;

                    // In the same period, a predecessor opening value of zero falls back to its
                    // current book value. In a different period the current book value is always
                    // used.
                    if (AfaZeitraum.IsSameZeitraum(this.afaMandant.ZeitraumCollection, afaNeu.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        if (afaBuchung.RestbuchwertBeginnWj == Decimal.Zero)
                        {
                            //Buchung steht nicht am Anfang des Jahres
                            afaNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                        }
                        else
                        {
                            afaNeu.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                        }
                    }
                    else
                    {
                        afaNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                    }

                    // Same Sonderafa handling as in the acquisition period: base AHK, remainder
                    // copied.
                    if (this.sonderafa != null)
                    {
                        afaNeu.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                        afaNeu.SonderafaGesamt = (int)(afaNeu.AHK * this.sonderafa.DegAfaMaxProzent / 100);
                        afaNeu.SonderafaRest =
                            afaBuchung.SonderafaRest;
                        afaNeu.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                    }

                    // Called for its effect on artAbschreibung and abgeschriebeneMonate; the
                    // amount is reset to zero below.
                    if (this.estg.Folgejahre == ArtenAfa.Degressiv)
                    {
                        afaNeu.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                            ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                    }
                    else
                    {
                        if (this.estg.Folgejahre == ArtenAfa.Linear)
                        {
                            afaNeu.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                                ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                        }
                        else if (this.estg.Folgejahre == ArtenAfa.WechselDegLin)
                        {
                            afaNeu.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, afaNeu, this.wg, this.estg, zr.Beginn, zr.Ende, anschaffungZr,
                                ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                        }
                    }

                    afaNeu.Abschreibungsart = this.artAbschreibung;
                    afaNeu.AfaLaufend = 0;
                    // Accumulated depreciation falls by the write-up amount, matching the book
                    // value increase.
                    afaNeu.AfaKum = afaBuchung.AfaKum - afaNeu.ZuschreibungenWj;

                    afaNeu.Buchungsherkunft = fibuBuchung.BuchungsArt;
                    afaNeu.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                    afaNeu.Buchungstext = fibuBuchung.ErfText;

                    afaNeu.IAB = 0;
                    // Set again to BuchwertAktuell. No depreciation is subtracted in this branch.
                    afaNeu.RestbuchwertEndeW = afaNeu.BuchwertAktuell;
                    afaNeu.Umbuchung = 0;
                    afaNeu.Wirtschaftsgut = wg;
                    afaNeu.BilanzBuchung = fibuBuchung.BilanzBuchung;
                    afaNeu.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

                    // Building assets get their remaining useful life recalculated before the
                    // entry is stored.
                    if (this.wg.AktuelleAfaArtSb.GebaeudeAfa)
                    {
                        SetNeuRestnutzungsdauerSb(afaNeu);
                    }

                    // Stores the write-up entry on the asset; AHK reduction handling is not part
                    // of write-ups.
                    this.wg.AddAfaBuchungSb(afaNeu);
                }
            }
            else
            {
                // A write-up needs a predecessor entry, so a missing afaBuchung stops processing
                // with an exception instead of being skipped.
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }
        #endregion
    }
}
