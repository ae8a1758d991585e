/*
 * Recalculates and creates depreciation bookings of an asset for three kinds of event: a partial
 * disposal, an addition, a write-up, plus a reduction of acquisition cost. The three Update
 * methods share one pattern. If the period has no HB depreciation and the prior period's is also
 * missing, they first try CheckCreateAbschreibungVorjahr. They then copy values from a predecessor
 * booking and run the strategy chosen by hgb.Folgejahre (Degressiv, Linear, DegressivLinear or
 * Leistung). The method-specific book-value arithmetic comes last. The strategies report back
 * through the fields artAbschreibung and abgeschriebeneMonate, which they receive by ref, so every
 * call overwrites state that the next step reads. Each method throws when its predecessor booking
 * is null.
 */
using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        #region Private Methoden 
        /// <summary>
        /// Recomputes the partial-disposal booking buchungToChange from its predecessor
        /// neueBuchung. A full recalculation runs only when the predecessor is not dated after it;
        /// otherwise only the book value is refreshed.
        /// </summary>
        private void UpdateTeilabgangHB(	
			AfaBuchung buchungToChange, AfaBuchung neueBuchung, 
			AfaZeitraum zr, 
            AfaZeitraum anschaffungZr,
			AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
		{
			if (neueBuchung != null)
            {
                AfaBuchung buchungVorjahr;
                // The prior-year catch-up runs only when all of these hold: this period has no HB
                // depreciation, a previous period exists, the method is not AfaFehlerfrei, and
                // acquisition lies outside zr. A null result from CheckCreateAbschreibungVorjahr
                // ends the method with buchungToChange untouched.
                if(wg.AbschreibungHb(zr) == null)
                {
                    AfaZeitraum vorjahrZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                    if(vorjahrZr != null)
                    {
                        if(hgb.Folgejahre != ArtenAfa.AfaFehlerfrei && !AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungHb.Buchungsdatum))
                        {
                            buchungVorjahr = wg.AbschreibungHb(vorjahrZr);
                            if (buchungVorjahr == null)
                            {
                                neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, 
                                    afaBuchungAnschaffung, erstesJahr, erinnerung);
                                if (neueBuchung == null)
                                    return;
                            }
                        }
                    }
                }

                // Cost after disposal, e.g. predecessor AHK 10000 with Abgang 2000 gives 8000.
                buchungToChange.AHK = neueBuchung.AHK - buchungToChange.Abgang;

				if(neueBuchung.Buchungsdatum <= buchungToChange.Buchungsdatum)
				{
					buchungToChange.Zugang = 0;
					buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell;
					// Start-of-year residual: in the same period it comes from the acquisition
					// booking if inside the acquisition period, else from the predecessor. Across
					// periods it is the predecessor's current book value.
					if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, 
                        buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
					{
						if(AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
						{
                            buchungToChange.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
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
                    // For any other Folgejahre value, AfaLaufend keeps its old value, and
                    // artAbschreibung and abgeschriebeneMonate keep whatever an earlier call left
                    // in them.
                    if (hgb.Folgejahre == ArtenAfa.DegressiveIndividual)
                    {
                        buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.LineareIndividuel)
                        {
                            buchungToChange.AfaLaufend = Linear.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                        }
                        else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                        {
                            buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                        }
                        else if (hgb.Folgejahre == ArtenAfa.Leistung)
                        {
                            buchungToChange.AfaLaufend = Leistung.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                        }
					// Book value after this year's running depreciation and unscheduled
					// depreciation. The residual value of the disposal is taken off below. It
					// starts from the predecessor's value set above.
					buchungToChange.BuchwertAktuell = buchungToChange.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA;
					// Cumulative depreciation still includes the whole asset here; the disposed
					// share is removed after AfaAbgaengeWj is known.
					buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AfaLaufend;
					// Residual value belonging to the disposed part: Abgang minus its share of the
					// depreciation already taken. Example: AHK 10000, Abgang 2000, BuchwertAktuell
					// 6000 gives 2000 - 4000 * 0.2 = 1200. A predecessor AHK of zero throws
					// DivideByZeroException.
					decimal restbuchwert = Math.Round(buchungToChange.Abgang - ((neueBuchung.AHK - buchungToChange.BuchwertAktuell) * (buchungToChange.Abgang / neueBuchung.AHK)), 2);
					decimal difference = 0;
					// WennVollstaendigAbgewertet and Manuell move the residual into difference,
					// which is added to the disposed depreciation, once the remaining value would
					// fall below 1 or ManuellerRestbuchwertHB. Example: BuchwertAktuell 1200.50
					// and residual 1200 leave 0.50 < 1, so difference is 1200 and residual 0.
					// NieUnterNull only drops a residual that would go negative. Any other value
					// leaves it as computed.
					switch (erinnerung)
					{
						case AfaErinnerungswert.WennVollstaendigAbgewertet:
							if(buchungToChange.BuchwertAktuell - restbuchwert < 1)
							{
								difference = restbuchwert;
								restbuchwert = 0;
							}
							break;
						case AfaErinnerungswert.NieUnterNull:
							if (buchungToChange.BuchwertAktuell - restbuchwert < 0)
							{
								restbuchwert = 0;
							}
							break;
                        case AfaErinnerungswert.Manuell:
                            if (buchungToChange.BuchwertAktuell - restbuchwert < wg.ManuellerRestbuchwertHB)
                            {
                                difference = restbuchwert;
                                restbuchwert = 0;
                            }
                            break;
					}
					buchungToChange.AbgangRestbuchwert = restbuchwert;
					buchungToChange.BuchwertAktuell -= restbuchwert;
					// The cast truncates toward zero, so for AfaLaufend 833.33 the fractional part
					// teilabgangAfa is 0.33.
					int ganzeAfa = (int) buchungToChange.AfaLaufend;
					decimal teilabgangAfa = buchungToChange.AfaLaufend - (decimal)ganzeAfa;
					// Depreciation leaving with the disposal, which is the disposal share of
					// AfaKum without the fraction, plus difference. Example: AfaKum 4000.33,
					// fraction 0.33, share 0.2 gives 800.00.
					buchungToChange.AfaAbgaengeWj = Math.Round((buchungToChange.AfaKum - teilabgangAfa) * (buchungToChange.Abgang / neueBuchung.AHK), 2) + (difference > 0 ? difference : 0);
					buchungToChange.AfaKum -= buchungToChange.AfaAbgaengeWj;
					buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
					buchungToChange.Abschreibungsart = artAbschreibung;
					// Remaining months drop by the months depreciated this period and are clamped
					// at zero.
					buchungToChange.MonateRestnutzung -= abgeschriebeneMonate;

					if (buchungToChange.MonateRestnutzung < 0)
						buchungToChange.MonateRestnutzung = 0;

                    buchungToChange.Wirtschaftsgut = (Wirtschaftsgut)wg;
                }
				else
				{
					// Predecessor dated later: only the book value is rebuilt from it, using the
					// running, unscheduled and disposal amounts already stored on this booking.
					buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - buchungToChange.AfaLaufend - buchungToChange.AusserPlanAfA - buchungToChange.AbgangRestbuchwert;
				}
			}
			else
			{
				// A missing predecessor is an error for every method in this class part, never a
				// silent no-op.
				throw new Exception("Bisher keine Afa-Buchung vorhanden");
			}
		}

		/// <summary>
		/// Recomputes the addition booking buchungToChange from predecessor afaBuchung. The
		/// addition raises cost and book value but carries no running depreciation of its own.
		/// </summary>
		private void UpdateZugangHB(AfaBuchung buchungToChange, AfaBuchung afaBuchung, 
			AfaZeitraum zr, 
			AfaZeitraum anschaffungZr,
			AfaBuchung afaBuchungAnschaffung, 
            AfaErstesJahr erstesJahr,
			AfaErinnerungswert erinnerung)
		{
			if (afaBuchung != null)
            {
                if (wg.AbschreibungHb(zr) == null)
                {
                    AfaZeitraum vorjahrZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                    if (vorjahrZr != null)
                    {
                        if (hgb.Folgejahre != ArtenAfa.AfaFehlerfrei && !AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungHb.Buchungsdatum))
                        {
                            var buchungVorjahr = wg.AbschreibungHb(vorjahrZr);
                            if (buchungVorjahr == null)
                            {
                                afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                                if (afaBuchung == null)
                                    return;
                            }
                        }

                    }
                }

				// The original cost is taken from the predecessor's AHKUrspruenglich if a
				// booking-value correction is involved. That is true if the predecessor is one, if
				// the class-level fibuBuchung is a deleted one, or if the asset has one in zr. A
				// predecessor dated before the period contributes its AHK, because that is the
				// cost at period start.
				if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.BuchungswertKorrektur 
                    || (fibuBuchung.InFibuGeloescht && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.BuchungswertKorrektur)
                    || wg.CheckHasBuchung(zr.Beginn, zr.Ende, AfaWgBuchungsart.BuchungswertKorrektur))
				{
					buchungToChange.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
				}
				else if(afaBuchung.Buchungsdatum < zr.Beginn)
				{
                    buchungToChange.AHKUrspruenglich = afaBuchung.AHK;
				}
				else
				{
					buchungToChange.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
				}
                
                // Cost grows by the addition, e.g. 10000 + 1500 = 11500.
                buchungToChange.AHK = afaBuchung.AHK + buchungToChange.Zugang;

                if (wg.HasAlternativeAhkHb)
				buchungToChange.AHKAlternativ = afaBuchung.AHKAlternativ + buchungToChange.Zugang;

                // This check runs after the carry-forward, so a removed alternative cost ends at 0
                // even when HasAlternativeAhkHb is also set.
                if (wg.AlternativeAhkRemovedHb)
                    buchungToChange.AHKAlternativ = 0;

                buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell;
				int restlaufzeit = afaBuchung.MonateRestnutzung;

				// sichestellen das bei Änderung der Nutzungzeit auch nur ab dem turnus der änderung die neue restnutzung angesetzt wird
				
                if(buchungToChange.WirtschaftsgutChangeId > 0)
                {
                    var change = wg.GetChangePerId(buchungToChange.WirtschaftsgutChangeId);
                    if(change != null)
                    {
                        
                        // ChangedTyp is a flag set, so the bitwise test matches changes that
                        // combine RndHb with other kinds. The new remaining life applies only from
                        // GeaendertAb on.
                        if((change.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb && buchungToChange.Buchungsdatum >= change.GeaendertAb)
                        {
                            buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell + buchungToChange.Zugang;
                            restlaufzeit = change.ChangedRndHb;
                            buchungToChange.WirtschaftsgutChange = (WirtschaftsgutChanges)change;
                        }
                    }
                }                
                buchungToChange.MonateRestnutzung = restlaufzeit;

				// Different period: the start value is the predecessor's current book value. Same
				// period inside the acquisition period: the value is left as it is. Otherwise a
				// nonzero predecessor start value is copied. A zero one is looked up in the
				// previous period, preferring an AngleichungGegenAnschaffung booking over its
				// depreciation.
				if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, afaBuchung.Buchungsdatum))
				{
					if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
					{
						if (afaBuchung.RestbuchwertBeginnWj == 0m)
						{
							// überprüfung in dieser Geschäftsjahr, überprüfung im Vorgeschäftsjahr -> dann entsprechende buchung zurückgeben.
							var vorZeitraum = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
							if(vorZeitraum != null)
							{
								AfaBuchung vorBuchung = null;
								
								// liegt eine Angleichung an die Anschaffung vor?
								// dann diese Buchung entscheidend machen für "Restbuchwert" vorjahr

								if (wg.CheckHasBuchung(vorZeitraum.Beginn, vorZeitraum.Ende, AfaWgBuchungsart.AngleichungGegenAnschaffung, BetrachtungBilanz.Handelsbilanz))
								{
									vorBuchung = wg.FindBuchungHb(vorZeitraum.Beginn, vorZeitraum.Ende, AfaWgBuchungsart.AngleichungGegenAnschaffung);
								}
								else
								{
									vorBuchung = wg.AbschreibungHb(vorZeitraum);
								}

								// If neither booking exists, RestbuchwertBeginnWj keeps whatever
								// the booking already held.
								if (vorBuchung != null)
								{
									buchungToChange.RestbuchwertBeginnWj = vorBuchung.BuchwertAktuell;
								}
							}
							else
							{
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

                // The strategy's result is discarded by the zeroing below. What survives is
                // artAbschreibung, stored a few lines later, and abgeschriebeneMonate.
                if (hgb.Folgejahre == ArtenAfa.DegressiveIndividual)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.LineareIndividuel)
                {
                    buchungToChange.AfaLaufend = Linear.GetAbschreibung(afaBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.Leistung)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibung(afaBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                buchungToChange.AfaLaufend = 0m;
                // This overrides both earlier book-value assignments: predecessor value plus
                // addition, e.g. 6000 + 1500 = 7500.
                buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell + buchungToChange.Zugang;
                buchungToChange.AfaKum = afaBuchung.AfaKum;
                buchungToChange.Abschreibungsart = artAbschreibung;

                if(sonderafa != null)
                {
                    buchungToChange.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                    // The int cast truncates. Example: (11500 - 1500) * 20 / 100 = 2000, while
                    // 1999.8 would become 1999. The remaining amount is the total minus what was
                    // already booked.
                    buchungToChange.SonderafaGesamt = (int)((buchungToChange.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100);
                    buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
                    buchungToChange.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                }
            }
            else
			{
				throw new Exception("Bisher keine Afa-Buchung vorhanden");
			}
		}

		/// <summary>
		/// Recomputes the write-up booking buchungToChange from predecessor afaBuchung. Unlike the
		/// addition, it keeps the AfaLaufend the strategy returns.
		/// </summary>
		private void UpdateZuschreibungHB(AfaBuchung buchungToChange, AfaBuchung afaBuchung, 
			AfaZeitraum zr,
			AfaZeitraum anschaffungZr,
			AfaBuchung afaBuchungAnschaffung, 
            AfaErstesJahr erstesJahr,
			AfaErinnerungswert erinnerung)
		{
			if (afaBuchung != null)
            {
                if (wg.AbschreibungHb(zr) == null)
                {
                    AfaZeitraum vorjahrZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                    if (vorjahrZr != null)
                    {
                        if (hgb.Folgejahre != ArtenAfa.AfaFehlerfrei && !AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungHb.Buchungsdatum))
                        {
                            var buchungVorjahr = wg.AbschreibungHb(vorjahrZr);
                            if (buchungVorjahr == null)
                            {
                                afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                                if (afaBuchung == null)
                                    return;
                            }
                        }

                    }
                }

                buchungToChange.AHK = afaBuchung.AHK;
				buchungToChange.AHKAlternativ = afaBuchung.AHKAlternativ;
				buchungToChange.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
				buchungToChange.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
				// The end value is the start-of-year value plus this year's write-ups, e.g. 5000 +
				// 700 = 5700, not the current book value.
				buchungToChange.RestbuchwertEndeW = buchungToChange.RestbuchwertBeginnWj + buchungToChange.ZuschreibungenWj;
				// During the strategy call the booking still shows the predecessor's book value;
				// the write-up is added only afterwards.
				buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell;
				buchungToChange.MonateRestnutzung = afaBuchung.MonateRestnutzung;

				if (hgb.Folgejahre == ArtenAfa.DegressiveIndividual)
				{
					buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);							
				}
				else if (hgb.Folgejahre == ArtenAfa.LineareIndividuel)
				{
					buchungToChange.AfaLaufend = Linear.GetAbschreibung(afaBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
				}
				else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
				{
					buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
				}
				else if (hgb.Folgejahre == ArtenAfa.Leistung)
				{
					buchungToChange.AfaLaufend = Leistung.GetAbschreibung(afaBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
				}

				// The write-up is added to the predecessor's book value without deducting
				// AfaLaufend computed above.
				buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell + buchungToChange.ZuschreibungenWj;
				
				buchungToChange.Abschreibungsart = artAbschreibung;
				buchungToChange.Wirtschaftsgut = (Wirtschaftsgut)wg;			
            }
            else
			{
				throw new Exception("Bisher keine Afa-Buchung vorhanden");
			}
		}

		/// <summary>
		/// Creates and adds a new HB booking that lowers acquisition cost by the absolute net
		/// amount of fibuBuchung. Which booking serves as the base depends on whether zr starts
		/// inside the acquisition period.
		/// </summary>
		private void CreateAHKMinderungHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung, 
			AfaZeitraum zr, 
			AfaZeitraum anschaffungZr,
			AfaBuchung afaBuchungAnschaffung, 
            AfaErstesJahr erstesJahr,
			AfaErinnerungswert erinnerung)
		{ 
            if (afaBuchung != null)
            {
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
                {
                    // msb is the latest addition or cost reduction up to the ledger date; failing
                    // that, the latest transfer in the period is used.
                    var msb = wg.GetLastZugangHbMinderungAHK(zr.Beginn, fibuBuchung.Datum);
					// prüfung, falls gelöschte buchung abgegafragt werden
					if (msb == null)
					{                        
						msb = msb = wg.BuchungHbCollection.FindLetztenUebertragWg(zr.Beginn, zr.Ende);
					}

                    var afaBuchungNew = new AfaBuchung();
                    afaBuchungNew.Zugang = fibuBuchung.NettoBetrag;
                    // Without msb the values come from the acquisition booking, otherwise from
                    // msb. Math.Abs makes the entry a reduction whatever the sign of NettoBetrag:
                    // 500 or -500 both turn cost 10000 into 9500.
                    if (msb == null)
                    {
                        afaBuchungNew.AHK = wg.AnschaffungsbuchungHb.AHK
                                            - Math.Abs(fibuBuchung.NettoBetrag);
                        if (wg.HasAlternativeAhkHb)
                            afaBuchungNew.AHKAlternativ = wg.AnschaffungsbuchungHb.AHKAlternativ
                                                            - Math.Abs(fibuBuchung.NettoBetrag);
                        afaBuchungNew.Restleistung = wg.AnschaffungsbuchungHb.Restleistung;
                        afaBuchungNew.Gesamtleistung = wg.AnschaffungsbuchungHb.Gesamtleistung;
                        afaBuchungNew.BuchwertAktuell = wg.AnschaffungsbuchungHb.BuchwertAktuell
                                                        - Math.Abs(fibuBuchung.NettoBetrag);
                        afaBuchungNew.MonateRestnutzung = wg.AnschaffungsbuchungHb.MonateRestnutzung;
                        afaBuchungNew.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        afaBuchungNew.AHK = msb.AHK - Math.Abs(afaBuchungNew.Zugang);
                        if (wg.HasAlternativeAhkHb)
                            afaBuchungNew.AHKAlternativ = msb.AHKAlternativ - Math.Abs(afaBuchungNew.Zugang);
                        afaBuchungNew.Restleistung = msb.Restleistung;
                        afaBuchungNew.Gesamtleistung = msb.Gesamtleistung;
                        afaBuchungNew.BuchwertAktuell = msb.BuchwertAktuell - Math.Abs(fibuBuchung.NettoBetrag);
                        afaBuchungNew.MonateRestnutzung = msb.MonateRestnutzung;
                        afaBuchungNew.RestbuchwertBeginnWj = msb.RestbuchwertBeginnWj;
                    }
                                        
                    afaBuchungNew.ZeitraumNummer = (int)fibuBuchung.ZrNr;
					afaBuchungNew.Buchungsdatum = fibuBuchung.Datum;
                    // A booking in a later period than afaBuchung takes its cost as the new
                    // original cost; in the same period the original cost is passed on.
                    if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaBuchungNew.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        afaBuchungNew.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        afaBuchungNew.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }
					afaBuchungNew.RestbuchwertEndeW = afaBuchungNew.AHK;
                    afaBuchungNew.Buchungstext = fibuBuchung.ErfText;
                    
                    // Replaces the signed amount set above, so Zugang is always zero or negative.
                    afaBuchungNew.Zugang = decimal.Zero - Math.Abs(fibuBuchung.NettoBetrag);
                    
                    // Only three strategies are called here; for Leistung, artAbschreibung stays
                    // as left by an earlier call. The computed amount is discarded by the zeroing
                    // after it.
                    if (hgb.Folgejahre == ArtenAfa.DegressiveIndividual)
						{
							afaBuchungNew.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);						
						}
                    else if (hgb.Folgejahre == ArtenAfa.LineareIndividuel)
							{
								afaBuchungNew.AfaLaufend = Linear.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
							}
						else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
							{
								afaBuchungNew.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
							}
						
					afaBuchungNew.Abschreibungsart = artAbschreibung;
					afaBuchungNew.AfaLaufend = decimal.Zero;

					if(msb != null)
					{
						afaBuchungNew.AfaKum = msb.AfaKum;
					}
					else
					{
						afaBuchungNew.AfaKum = wg.AnschaffungsbuchungHb.AfaKum;
					}

					afaBuchungNew.Buchungsdatum = fibuBuchung.Datum;
					afaBuchungNew.Buchungsherkunft = fibuBuchung.BuchungsArt;
					afaBuchungNew.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;

					// A cost reduction carries no IAB amount.
					afaBuchungNew.IAB = 0m;

                    if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                        SetNeuRestnutzungsdauerHb(afaBuchungNew);

                    afaBuchungNew.Buchungstext = fibuBuchung.ErfText;
					afaBuchungNew.RestbuchwertEndeW -= afaBuchungNew.AfaLaufend;

					afaBuchungNew.Wirtschaftsgut = (Wirtschaftsgut)wg;
                    afaBuchungNew.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                    afaBuchungNew.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

                    afaBuchungNew.BilanzBuchung = (BuchungBilanzBase)fibuBuchung.BilanzBuchung;

                    // The booking exists on the asset only from this call on.
                    wg.AddAfaBuchungHb(afaBuchungNew);
                }
                else
				{
					#region Berechnung Afa 
					// Later period: the prior-year depreciation is created if missing. Unlike the
					// Update methods this has no acquisition-date test, and a null result is
					// covered by the fallbacks below.
					var tempZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
					if (tempZr != null)
					{
						if (hgb.Folgejahre != ArtenAfa.AfaFehlerfrei)
						{
                            if(wg.AbschreibungHb(tempZr) == null)
                                afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
						}
					}

					var msb = wg.GetLastZugangHbMinderungAHK(zr.Beginn, fibuBuchung.Datum);

					if (msb == null)
					{

						// Without msb the base is the prior period's depreciation. An
						// AngleichungGegenAnschaffung booking replaces it, and a
						// Buchwertangleichung booking replaces both, because it is checked last.
						if(tempZr != null)
						{
							afaBuchung = wg.AbschreibungHb(tempZr);
							if (wg.CheckHasBuchung(tempZr.Beginn, tempZr.Ende, AfaWgBuchungsart.AngleichungGegenAnschaffung, BetrachtungBilanz.Handelsbilanz))
							{
								afaBuchung = wg.FindBuchungHb(tempZr.Beginn, tempZr.Ende, AfaWgBuchungsart.AngleichungGegenAnschaffung);
							}
							if (wg.CheckHasBuchung(tempZr.Beginn, tempZr.Ende, AfaWgBuchungsart.Buchwertangleichung, BetrachtungBilanz.Handelsbilanz))
							{
								afaBuchung = wg.FindBuchungHb(tempZr.Beginn, tempZr.Ende, AfaWgBuchungsart.Buchwertangleichung);
							}
						}
					}

					if (afaBuchung == null)
					{
						// Still no base: the last HB booking up to the ledger date is used, but
						// only for AfaFehlerfrei or when depreciation begins at or after period
						// start. The acquisition booking is the final fallback, so afaBuchung is
						// non-null from here on.
						if(hgb.Folgejahre == ArtenAfa.AfaFehlerfrei || wg.BeginnAbschreibung >= zr.Beginn)
						{
							afaBuchung = wg.LetzteBuchungHb(fibuBuchung.Datum);
						}
					}

					if (afaBuchung == null)
					{
						afaBuchung = wg.AnschaffungsbuchungHb;
					}
					#endregion

					var afaBuchungNew = new AfaBuchung();
					// Provisional value; the branch below recomputes AHK from afaBuchung or from
					// msb.
					afaBuchungNew.AHK = afaBuchung.AHK - Math.Abs(fibuBuchung.NettoBetrag);
					
					#region Berechnung der Abschreibung
					
					afaBuchungNew.ZeitraumNummer = (int)fibuBuchung.ZrNr;
					afaBuchungNew.Zugang = decimal.Zero - Math.Abs(fibuBuchung.NettoBetrag);
					afaBuchungNew.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;

					afaBuchungNew.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                    afaBuchungNew.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
					afaBuchungNew.Buchungsherkunft = fibuBuchung.BuchungsArt;
                    if (msb == null)
					{
						afaBuchungNew.AHK = afaBuchung.AHK + afaBuchungNew.Zugang;
						if(wg.HasAlternativeAhkHb)
							afaBuchungNew.AHKAlternativ = afaBuchung.AHKAlternativ + afaBuchungNew.Zugang;
						afaBuchungNew.AfaKum = afaBuchung.AfaKum;
						afaBuchungNew.Restleistung = afaBuchung.Restleistung;
						afaBuchungNew.Gesamtleistung = afaBuchung.Gesamtleistung;
						afaBuchungNew.MonateRestnutzung = afaBuchung.MonateRestnutzung;
						// Without msb, the start of year is the base booking's current book value;
						// with msb it is msb's stored start value.
						afaBuchungNew.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
					}
                    else
                    {
                        afaBuchungNew.AHK = msb.AHK + afaBuchungNew.Zugang;
                        if (wg.HasAlternativeAhkHb)
                            afaBuchungNew.AHKAlternativ = msb.AHKAlternativ + afaBuchungNew.Zugang;
                        afaBuchungNew.Restleistung = msb.Restleistung;
                        afaBuchungNew.AfaKum = msb.AfaKum;
                        afaBuchungNew.Gesamtleistung = msb.Gesamtleistung;
                        afaBuchungNew.MonateRestnutzung = msb.MonateRestnutzung;
                        afaBuchungNew.RestbuchwertBeginnWj = msb.RestbuchwertBeginnWj;
                    }

					afaBuchungNew.Buchungsdatum = fibuBuchung.Datum;
					if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaBuchungNew.Buchungsdatum, afaBuchung.Buchungsdatum))
					{
						afaBuchungNew.AHKUrspruenglich = afaBuchung.AHK;
					}
					else
					{
						afaBuchungNew.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
					}

					if (sonderafa != null)
					{
						afaBuchungNew.SonderafaGebucht = afaBuchung.SonderafaGebucht;
						// Same truncating formula as for additions, now on the reduced cost.
						afaBuchungNew.SonderafaGesamt = (int)((afaBuchungNew.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100);
						afaBuchungNew.SonderafaRest = afaBuchungNew.SonderafaGesamt - afaBuchungNew.SonderafaGebucht;
						afaBuchungNew.SonderafaStichtag = afaBuchung.SonderafaStichtag;
					}

					if (hgb.Folgejahre == ArtenAfa.DegressiveIndividual)
					{
						afaBuchungNew.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);						
					}
					else if (hgb.Folgejahre == ArtenAfa.LineareIndividuel)
					{
						afaBuchungNew.AfaLaufend = Linear.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);						
					}
					else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
					{
						afaBuchungNew.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);						
					}
                    
					// Running depreciation of the reduction is always zero; the strategy call
					// above only feeds artAbschreibung.
					afaBuchungNew.AfaLaufend = decimal.Zero;
					afaBuchungNew.Abschreibungsart = artAbschreibung;
					
					// Book value drops by the reduction, e.g. 6000 + (-500) = 5500, based on msb
					// when present.
					if(msb == null)
					{
						afaBuchungNew.BuchwertAktuell = afaBuchung.BuchwertAktuell + afaBuchungNew.Zugang;
					}
					else
					{
						afaBuchungNew.BuchwertAktuell = msb.BuchwertAktuell + afaBuchungNew.Zugang;
					}

                    if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                        SetNeuRestnutzungsdauerHb(afaBuchungNew);

					afaBuchungNew.RestbuchwertEndeW -= afaBuchungNew.AfaLaufend;
					afaBuchungNew.AfaLaufend = decimal.Zero;
					afaBuchungNew.Abschreibungsart = artAbschreibung;

					afaBuchungNew.BilanzBuchung = (BuchungBilanzBase)fibuBuchung.BilanzBuchung;

					afaBuchungNew.IAB = 0m;
					afaBuchungNew.Wirtschaftsgut = (Wirtschaftsgut)wg;

					// Write-ups are explicitly zero on a cost reduction.
					afaBuchungNew.ZuschreibungenWj  = 0;
					#endregion

					afaBuchungNew.Buchungstext = fibuBuchung.ErfText;
					wg.AddAfaBuchungHb(afaBuchungNew);
				}
            }
            else
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
        }
        #endregion
    }
}
