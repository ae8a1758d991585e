/*
 * Turns one ledger entry (fibuBuchung) into a new AfaBuchungEStG record and appends it with
 * wg.AddAfaBuchungSb. CreateAfaBuchungSB resolves the first-year and reminder-value settings,
 * makes sure an acquisition booking object exists, then dispatches on the entry's booking kind to
 * one handler per kind. The handlers shown cover extraordinary depreciation, manual depreciation
 * and reclassification. Each handler copies carry-forward values from the preceding booking
 * afaBuchung, recomputes book values and appends the result. The handlers share the fields wg,
 * estg, fibuBuchung, afaMandant and sonderafa, and the depreciation strategies write
 * artAbschreibung and abgeschriebeneMonate by ref before the handlers read them.
 */
using Vallalia.ApplicationServices;
using Vallalia.Rechnungswesen;
using DrariRia.BusinessObjects;
using DrariRia.ObjectModel;
using System;

namespace Vallalia.Anlag.Lib
{
	internal partial class Abschreibung
	{
		#region Monatliche und Jährliche Buchungen
		/// <summary>
		/// Entry point for one ledger entry. Booking kinds that no case lists fall through the
		/// switch, and no booking is created for them.
		/// </summary>
		private void CreateAfaBuchungSB(AfaBuchungEStG afaBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung)
		{
			// Example: if wg.ErstesJahr is Unbekannt, estg.ErstesJahr is used; any other value of
			// wg wins.
			AfaErstesJahr erstesJahr = 
				(wg.ErstesJahr == AfaErstesJahr.Unbekannt)	? estg.ErstesJahr : wg.ErstesJahr;
			// The fallback for the reminder value is estg.LetztesJahr, not a property named after
			// Erinnerungswert.
			AfaErinnerungswert erinnerung = (wg.Erinnerungswert == AfaErinnerungswert.Unbekannt) ? estg.LetztesJahr : wg.Erinnerungswert;
			// Without a supplied acquisition booking, an empty one is built that carries only the
			// period number of zr, so handlers can pass it on without null checks.
			if (afaBuchungAnschaffung == null)
			{
				afaBuchungAnschaffung = new AfaBuchungEStG();
				afaBuchungAnschaffung.ZeitraumNummer = (int)zr.Nummer;
			}
			// The switch reads the field fibuBuchung, and each handler receives that same object
			// as a parameter.
			switch (fibuBuchung.AfaWgBuchungsart)
			{
				case AfaWgBuchungsart.Abschreibung:
					CreateAbschreibungSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.ABSCHREIBUNG_AUF_KALKULATION:
					CreateKalkAbschreibungSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				// These three kinds receive null instead of afaBuchung, so their handlers work
				// without a preceding booking.
				case AfaWgBuchungsart.AnschaffungOhneAfa:
					CreateNeuSB(null, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.Einlage:
					CreateEinlageSB(null, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.NEU_UMBUCHUNG:
					CreateNeuUmbuchungSB(null, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.Teilabgang:
					CreateTeilabgangSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.Zugang:
					CreateZugangSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.Zuschreibung:
				// Both Zuschreibung kinds share one handler.
				case AfaWgBuchungsart.ZUSCHREIBUNG_NEU:
					CreateZuschreibungSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.Abgang:
				// Abgang and AFAVOLLABGANG are both handled as a full disposal.
				case AfaWgBuchungsart.AFAVOLLABGANG:
					CreateVollabgangSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.MINDERUNG_AHK_IAB:
					CreateAHKMinderungIABSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.Sonderabschreibung:
					CreateSonderAfaSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.AHKMinderung:
					CreateAHKMinderungSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.UEBERTRAG_AUF_WG:
					CreateUebertragAufWgSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.Umbuchung:
					CreateUmbuchungSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.ManuelleAbschreibung:
					CreateManuelleAbschreibungSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.AUSSERPLAN_AFA:
					CreateAussplanAfaSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
				case AfaWgBuchungsart.AENDERUNG_BP:
					// This handler gets only the booking, the entry and the period, without the
					// first-year and reminder settings.
					CreateAenderungBpSB(afaBuchung, fibuBuchung, zr);
					break;
				case AfaWgBuchungsart.MANUELLE_AFA_ANPASSUNG:
					CreateManuelleAfaAnpassungSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					break;
			}
		}

	    private void CreateAussplanAfaSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
	    {
	        // An existing depreciation booking at the end of zr decides whether this entry may be
	        // booked at all.
	        var existBuchung = wg.AbschreibungSb(zr.Ende);
            // Proceeds only in two cases: there is no depreciation booking and AfaArtKurzSb is
            // GESAMT, or the existing booking is afaBuchung itself. Example: no booking and a
            // linear method means a silent return.
            if (existBuchung == null && wg.AfaArtKurzSb != ArtenAfa.GESAMT) return;
            if (existBuchung != null && afaBuchung.Id != existBuchung.Id) return;

            // Carry-forward values come from afaBuchung. AHKAlternativ is kept only when wg has
            // alternative AHK and is zero otherwise. The date is zr.Ende for GESAMT and
            // afaBuchung's date in every other case.
            var newAfaBuchung = new AfaBuchungEStG
			{
				Abgang = 0.0M,
				AendBetriebsprueferAHK = 0.0M,
				AendBetriebsprueferRN = 0,
				AfaAbgaengeWj = 0.0M,
				AfaBeginnWj = afaBuchung.AfaBeginnWj,
				AfaBuchungsart = fibuBuchung.AfaWgBuchungsart,
				AfaEndeWj = afaBuchung.AfaEndeWj,
				Jahresleistung = fibuBuchung.Jahresleistung,
				AHK = afaBuchung.AHK,
                AHKAlternativ = wg.HasAlternativeAhkSb ? afaBuchung.AHKAlternativ : default(Decimal),
				Restleistung = afaBuchung.Restleistung,
				Gesamtleistung = afaBuchung.Gesamtleistung,
				BuchwertAktuell = afaBuchung.BuchwertAktuell,
                Buchungsdatum = wg.AfaArtKurzSb == ArtenAfa.GESAMT ? zr.Ende : afaBuchung.Buchungsdatum
			};
            // The period number follows the chosen booking date rather than zr, because that date
            // may come from afaBuchung.
            newAfaBuchung.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(newAfaBuchung.Buchungsdatum);
            newAfaBuchung.ZeitraumEst = zr.Veranlagungsjahr;
            // In ESt mode, a change of assessment year makes afaBuchung.AHK the new original AHK,
            // and the same year keeps afaBuchung.AHKUrspruenglich. Outside ESt mode, the same
            // choice depends on whether both booking dates fall in one period.
            newAfaBuchung.AHKUrspruenglich = wg.StammMandant.IsEStModus && newAfaBuchung.ZeitraumEst != afaBuchung.ZeitraumEst ?
                afaBuchung.AHK :
                wg.StammMandant.IsEStModus ?
                    afaBuchung.AHKUrspruenglich :
                    !AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum) ?
                        afaBuchung.AHK :
                        afaBuchung.AHKUrspruenglich;
            newAfaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            newAfaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
            newAfaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
            newAfaBuchung.Buchungstext = fibuBuchung.ErfText;
            newAfaBuchung.IAB = afaBuchung.IAB;
            // Within the same period (or the same assessment year in Veranlagungsjahr mode), the
            // opening value is kept: it comes from the acquisition booking if the date lies in
            // anschaffungZr, otherwise from afaBuchung. In a new period, afaBuchung's current book
            // value becomes the opening value.
            newAfaBuchung.RestbuchwertBeginnWj = (!zr.IsVeranlagungsjahr && AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum)) ||
                                    (zr.IsVeranlagungsjahr && newAfaBuchung.ZeitraumEst == afaBuchung.ZeitraumEst) ?
                                    (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, newAfaBuchung.Buchungsdatum) ?
                                        wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj :
                                        afaBuchung.RestbuchwertBeginnWj) :
                                    afaBuchung.BuchwertAktuell;
            newAfaBuchung.MonateRestnutzung = afaBuchung.MonateRestnutzung;
            // No scheduled depreciation is booked here, and the entire net amount goes into
            // AusserPlanAfA.
            newAfaBuchung.AfaLaufend = 0.0m;
            newAfaBuchung.AfaGebucht = 0.0m;
            newAfaBuchung.AusserPlanAfA = fibuBuchung.NettoBetrag;
            newAfaBuchung.Abschreibungsart = afaBuchung.Abschreibungsart;
            // Example: AfaKum 3000, BuchwertAktuell 7000 and NettoBetrag 500 give AfaKum 3500 and
            // both BuchwertAktuell and RestbuchwertEndeW 6500.
            newAfaBuchung.AfaKum = afaBuchung.AfaKum + newAfaBuchung.AfaLaufend + newAfaBuchung.AusserPlanAfA;
            newAfaBuchung.BuchwertAktuell = afaBuchung.BuchwertAktuell - newAfaBuchung.AfaLaufend - newAfaBuchung.AusserPlanAfA;
            newAfaBuchung.RestbuchwertEndeW = (afaBuchung.BuchwertAktuell) - newAfaBuchung.AfaLaufend - newAfaBuchung.AusserPlanAfA;

            // The call runs after the book values are final, so it receives the reduced figures.
            if (wg.AktuelleAfaArtSb.GebaeudeAfa)
            {
                SetNeuRestnutzungsdauerSb(newAfaBuchung);
            }

            // Special depreciation figures pass through unchanged.
            newAfaBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;
            newAfaBuchung.SonderafaGesamt = afaBuchung.SonderafaGesamt;
            newAfaBuchung.SonderafaRest = afaBuchung.SonderafaRest;
            newAfaBuchung.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            // Movement fields are zeroed so the record carries only the extraordinary amount.
            newAfaBuchung.Umbuchung = 0.0M;
            newAfaBuchung.Wirtschaftsgut = wg;
            newAfaBuchung.Zugang = 0.0M;
            newAfaBuchung.ZuschreibungenWj = 0.0M;
            newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;

            wg.AddAfaBuchungSb(newAfaBuchung);
        }


		/// <summary>
		/// Books a manually entered depreciation amount on the end date of zr. Nothing happens when
		/// afaBuchung is null.
		/// </summary>
		private void CreateManuelleAbschreibungSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
		{
			if(afaBuchung != null)
			{
				// In assessment-year mode, a missing depreciation booking for the previous period
				// is created first, but only outside GESAMT and outside the acquisition year. A
				// null result ends the method without booking.
				if(zr.IsVeranlagungsjahr)
				{
					if(estg.Folgejahre != ArtenAfa.GESAMT && zr.Veranlagungsjahr != wg.AnschaffungsbuchungSb.ZeitraumEst &&
						wg.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
					{
						afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
						if(afaBuchung == null)
						{
							return;
						}
					}
				}
				else
				{
					// Outside assessment-year mode, the previous-period check applies only when zr
					// does not start inside the acquisition period and a previous period exists.
					if(AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn) == false)
					{
						var vorZeitraum = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
						if(vorZeitraum != null && estg.Folgejahre != ArtenAfa.GESAMT && wg.AbschreibungSb(vorZeitraum) == null)
						{
							afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
						}
					}
				}
				// Restleistung is reduced by the entry's Jahresleistung, for example 10000 minus
				// 1500 gives 8500. AHKUrspruenglich and RestbuchwertBeginnWj follow the same rules
				// as in the extraordinary case, measured against zr.Ende.
				var newAfaBuchung = new AfaBuchungEStG
				{
					Abgang = 0.0M,
					AendBetriebsprueferAHK = 0.0M,
					AendBetriebsprueferRN = 0,
					AfaAbgaengeWj = 0.0M,
					AfaBeginnWj = afaBuchung.AfaBeginnWj,
					AfaBuchungsart = AfaWgBuchungsart.ManuelleAbschreibung,
					AfaEndeWj = afaBuchung.AfaEndeWj,
					Restleistung = afaBuchung.Restleistung - fibuBuchung.Jahresleistung,
					Gesamtleistung = afaBuchung.Gesamtleistung,
					Jahresleistung = fibuBuchung.Jahresleistung,
					AHK = afaBuchung.AHK,
					AHKAlternativ = wg.HasAlternativeAhkSb ? afaBuchung.AHKAlternativ : default(Decimal),
					BuchwertAktuell = afaBuchung.BuchwertAktuell,
					Buchungsdatum = zr.Ende,
                    ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(zr.Ende),
					ZeitraumEst = zr.Veranlagungsjahr,
				    AHKUrspruenglich = wg.StammMandant.IsEStModus && zr.Veranlagungsjahr != afaBuchung.ZeitraumEst ?
				        afaBuchung.AHK :
				        wg.StammMandant.IsEStModus ? 
				            afaBuchung.AHKUrspruenglich : 
				            !AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, zr.Ende, afaBuchung.Buchungsdatum) ? 
				                afaBuchung.AHK : 
				                afaBuchung.AHKUrspruenglich,
					AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen,
					Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer,
					Buchungsherkunft = fibuBuchung.BuchungsArt,
					Buchungstext = fibuBuchung.ErfText,
					IAB = afaBuchung.IAB,
					RestbuchwertBeginnWj = ((!zr.IsVeranlagungsjahr && AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, zr.Ende, afaBuchung.Buchungsdatum)) || 
                        (zr.IsVeranlagungsjahr && zr.Veranlagungsjahr == afaBuchung.ZeitraumEst)) ?
                        AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Ende) ?
                        wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj : 
                        afaBuchung.RestbuchwertBeginnWj : 
                        afaBuchung.BuchwertAktuell,
					MonateRestnutzung = afaBuchung.MonateRestnutzung
				};

				// The strategy matching estg.Folgejahre fills artAbschreibung and
				// abgeschriebeneMonate by ref. For any other Folgejahre value no strategy runs,
				// and both fields keep their current values.
				if(estg.Folgejahre == ArtenAfa.Degressiv)	//degressiv
				{
					newAfaBuchung.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, newAfaBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
                        ref artAbschreibung, ref abgeschriebeneMonate);
				}
				else if(estg.Folgejahre == ArtenAfa.Linear)		//linear
				{
					newAfaBuchung.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, newAfaBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
                        ref artAbschreibung, ref abgeschriebeneMonate);
				}
				else if(estg.Folgejahre == ArtenAfa.WechselDegLin)	// Degressiv-Linear
				{
					newAfaBuchung.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, newAfaBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
                        ref artAbschreibung, ref abgeschriebeneMonate);
				}
                else if (estg.Folgejahre == ArtenAfa.Leistung)	// Lineare Leistung
				{
					newAfaBuchung.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, newAfaBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
                        ref artAbschreibung, ref abgeschriebeneMonate);
				}
				newAfaBuchung.Abschreibungsart = artAbschreibung;
				// The net amount of the entry replaces the strategy's return value. What remains
				// from the strategy call are its two ref outputs.
				newAfaBuchung.AfaLaufend = fibuBuchung.NettoBetrag;
				// Example: 48 remaining months with 12 months depreciated leave 36.
				newAfaBuchung.MonateRestnutzung -= abgeschriebeneMonate;
				// Example: AfaKum 2000 plus a net amount of 800 gives 2800, and a book value of
				// 5000 drops to 4200, less whatever AusserPlanAfA holds.
				newAfaBuchung.AfaKum = afaBuchung.AfaKum + newAfaBuchung.AfaLaufend + newAfaBuchung.AusserPlanAfA;
				newAfaBuchung.RestbuchwertEndeW = (afaBuchung.BuchwertAktuell) - newAfaBuchung.AfaLaufend - newAfaBuchung.AusserPlanAfA;
				newAfaBuchung.BuchwertAktuell = (afaBuchung.BuchwertAktuell) - newAfaBuchung.AfaLaufend - newAfaBuchung.AusserPlanAfA;
				newAfaBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;
				newAfaBuchung.SonderafaGesamt = afaBuchung.SonderafaGesamt;
				newAfaBuchung.SonderafaRest = afaBuchung.SonderafaRest;
				newAfaBuchung.SonderafaStichtag = afaBuchung.SonderafaStichtag;
				// Unlike the extraordinary booking, Umbuchung and Zugang are carried over from
				// afaBuchung instead of zeroed.
				newAfaBuchung.Umbuchung = afaBuchung.Umbuchung;
				newAfaBuchung.Wirtschaftsgut = wg;
				newAfaBuchung.Zugang = afaBuchung.Zugang;
				newAfaBuchung.ZuschreibungenWj = 0.0M;
				newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;

				wg.AddAfaBuchungSb(newAfaBuchung);
			}
		}

		/// <summary>
		/// Books a transfer of value from fibuBuchung.UmbuchungQuellWirtschaftsgut into wg and
		/// raises AHK and book value by the transferred amount.
		/// </summary>
		private void CreateUmbuchungSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
		{
			// Without a preceding booking nothing is booked.
			if(afaBuchung == null)
			{
				return;
			}
			// Missing source data stops the booking with an exception: no source, no validity
			// entry, or no tax calculation.
			if(fibuBuchung.UmbuchungQuellWirtschaftsgut == null)
			{
				throw new Exception("Kein Quellwirtschaftsgut vorhanden");
			}
            var afaArtGueltigkeit = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetGueltigkeit();
			if(afaArtGueltigkeit == null)
			{
				throw new Exception("Keine Gültigkeit der AfA des Quellwirtschaftsguts gefunden");
			}
			AfaBerechnungEStG estgUmbuchung = afaArtGueltigkeit.BerechnungEStG;
		    if (estgUmbuchung == null)
		    {
		        throw new Exception("Keine steuerrechtliche Berechnung der AfA des Quellwirtschaftsguts gefunden");
		    }

			// A missing previous-period depreciation is created first, unless zr starts in the
			// acquisition period or the method is GESAMT.
			if(AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn) == false && estg.Folgejahre != ArtenAfa.GESAMT &&
				wg.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
			{
				afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
			}
			// When afaBuchung is not itself a reclassification, the last Zugang or AHK-reduction
			// booking in zr serves as the base instead.
			AfaBuchungEStG zugangsBuchung = null;
			if(afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Umbuchung)
			{
				zugangsBuchung = wg.GetLastZugangSbMinderungAHK(zr.Beginn, zr.Ende);
			}
			var newAfaBuchung = new AfaBuchungEStG();
			// An IAB AHK-reduction booking in zr is looked up now. It adds to the deduction for
			// special depreciation and is updated after the append.
			var newAfaBuchungMinderungAHK = wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.MINDERUNG_AHK_IAB);
		    // When the source's method is not GESAMT, the amount is the source's condensed
		    // tax-balance book value up to the entry date, or 0 if there is none. With GESAMT, it
		    // is the absolute net amount, so -1200 becomes 1200.
		    if (estgUmbuchung.Folgejahre != ArtenAfa.GESAMT)
		    {
                AfaBerichtsBuchung quellBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(zr.Beginn, fibuBuchung.Datum, BetrachtungBilanz.Steuerbilanz, true, AuswertungMonatlichEnum.Bis);
                newAfaBuchung.Umbuchung = quellBuchung != null ? quellBuchung.BuchwertAktuell : 0;
		    }
		    else
		    {
		        newAfaBuchung.Umbuchung = fibuBuchung.NettoBetrag < 0 ? Math.Abs(fibuBuchung.NettoBetrag) : fibuBuchung.NettoBetrag;
		    }

            // Example: base AHK 10000 and book value 6000 with a transfer of 2000 give AHK 12000
            // and book value 8000.
            if (zugangsBuchung == null)
			{
				newAfaBuchung.AHK = afaBuchung.AHK + newAfaBuchung.Umbuchung;
				newAfaBuchung.BuchwertAktuell = afaBuchung.BuchwertAktuell + newAfaBuchung.Umbuchung;
			}
			else
			{
				newAfaBuchung.AHK = zugangsBuchung.AHK + newAfaBuchung.Umbuchung;
				newAfaBuchung.BuchwertAktuell = zugangsBuchung.BuchwertAktuell+ newAfaBuchung.Umbuchung; 
			}
			// A negative AHK stops the booking, and the message names wg's number and description.
			if (newAfaBuchung.AHK < 0)
				throw new Exception(string.Format("AHK dürfen nicht negativ sein! Wirtschaftsgut: {0}-{1}", wg.Nummer, wg.Bezeichnung));
			
            // Period number and date come from the ledger entry, not from zr.
            newAfaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
			newAfaBuchung.ZeitraumEst = zr.Veranlagungsjahr;
			newAfaBuchung.Buchungsdatum = fibuBuchung.Datum;
            newAfaBuchung.AHKUrspruenglich = wg.StammMandant.IsEStModus && newAfaBuchung.ZeitraumEst != afaBuchung.ZeitraumEst ?
                                                afaBuchung.AHK : wg.StammMandant.IsEStModus ? 
                                                    afaBuchung.AHKUrspruenglich : !AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum) ? 
                                                        afaBuchung.AHK : 
                                                        afaBuchung.AHKUrspruenglich;
			// Closing value starts at the new book value; the running depreciation is deducted from
			// it further down.
			newAfaBuchung.RestbuchwertEndeW = newAfaBuchung.BuchwertAktuell;
			newAfaBuchung.MonateRestnutzung = afaBuchung.MonateRestnutzung;
			// Same opening-value rule as in the other handlers, measured against the entry date.
			newAfaBuchung.RestbuchwertBeginnWj = (!zr.IsVeranlagungsjahr && AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum)) ||
				(zr.IsVeranlagungsjahr && newAfaBuchung.ZeitraumEst == afaBuchung.ZeitraumEst) ?
				AfaZeitraum.IsDatuminZeitraum(anschaffungZr, newAfaBuchung.Buchungsdatum) ? wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj : afaBuchung.RestbuchwertBeginnWj :
				afaBuchung.BuchwertAktuell;
			// Special depreciation is recomputed only when sonderafa is set.
			if(sonderafa != null)
			{
				// SonderafaGebucht is carried over only if a Sonderabschreibung booking exists
				// before zr, or if the acquisition booking is NEU_AUSSERPLAN_AFA or
				// NEU_ABSCHREIBUNG.
				if(wg.FindBuchungSb(DateTime.MinValue, zr.Beginn, AfaWgBuchungsart.Sonderabschreibung) != null)
				{
					newAfaBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;
				}
				else if(wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.NEU_AUSSERPLAN_AFA
					|| wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.NEU_ABSCHREIBUNG)
				{
					newAfaBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;
				}
				// The deduction is wg's amount at the start of zr plus the IAB reduction amount of
				// this period, if any.
				var abzugsAmount = wg.GetAbzugsbetrag(zr.Beginn);
				if(newAfaBuchungMinderungAHK != null)
				{
					abzugsAmount += newAfaBuchungMinderungAHK.AHKAbzugsbetrag;
				}
				newAfaBuchung.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;
				decimal sbAmount;
				// The basis is either the accumulated differing basis plus this entry's differing
				// basis, or the new AHK.
				if (wg.NeedAbweichendeSAfaBmgSb)
				{
					sbAmount = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, newAfaBuchung.Buchungsdatum)
						+ newAfaBuchung.SonderAfaBMG;
				}
				else
				{
					sbAmount = newAfaBuchung.AHK;
				}
				// Example: basis 12000, deduction 2000 and 20 percent give 2000. The int cast
				// truncates, so 2050.75 becomes 2050.
				newAfaBuchung.SonderafaGesamt = (decimal)(int)(((sbAmount) - abzugsAmount) * sonderafa.DegAfaMaxProzent / 100);

				// The remainder is floored at zero. Example: 2000 in total with 2400 booked gives
				// -400, which is set to 0.
				newAfaBuchung.SonderafaRest = newAfaBuchung.SonderafaGesamt - newAfaBuchung.SonderafaGebucht;
				newAfaBuchung.SonderafaStichtag = afaBuchung.SonderafaStichtag;
				if(newAfaBuchung.SonderafaRest < 0) newAfaBuchung.SonderafaRest = 0;
			}

			// The strategies run only for their ref outputs, and only the three methods listed
			// here are consulted.
			if(estg.Folgejahre == ArtenAfa.Degressiv)
			{
				newAfaBuchung.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, newAfaBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
                    ref artAbschreibung, ref abgeschriebeneMonate);
			}
			else if(estg.Folgejahre == ArtenAfa.Linear)
			{
				newAfaBuchung.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, newAfaBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
                    ref artAbschreibung, ref abgeschriebeneMonate);
			}
			else if(estg.Folgejahre == ArtenAfa.WechselDegLin)
			{
				newAfaBuchung.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, newAfaBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
                    ref artAbschreibung, ref abgeschriebeneMonate);
			}
			newAfaBuchung.Abschreibungsart = artAbschreibung;
			// The reclassification books no running depreciation. RestbuchwertEndeW therefore
			// stays at the new book value, and AfaKum is carried over unchanged.
			newAfaBuchung.AfaLaufend = 0.0M;
			newAfaBuchung.AfaKum = afaBuchung.AfaKum;
			newAfaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
			newAfaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
			newAfaBuchung.Buchungstext = fibuBuchung.ErfText;
			newAfaBuchung.IAB = 0M;
			newAfaBuchung.RestbuchwertEndeW = newAfaBuchung.RestbuchwertEndeW - newAfaBuchung.AfaLaufend;
			newAfaBuchung.Wirtschaftsgut = wg;
			newAfaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
			newAfaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
			// The source-side counter booking is created with newAfaBuchung already holding its
			// amounts, and its return value is stored as UmbuchungId.
			newAfaBuchung.UmbuchungId = CreateUmbuchungQuellWirtschaftsgutSB(fibuBuchung, zr, newAfaBuchung);
			newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
			
			wg.AddAfaBuchungSb(newAfaBuchung);
			// After the append, the IAB reduction booking is updated against the new booking,
			// using the entry's BuchenZugangAhkMinderung setting.
			if(newAfaBuchungMinderungAHK != null)
			{
				UpdateAHKMinderungIAB(newAfaBuchungMinderungAHK, newAfaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr,
					erinnerung, fibuBuchung.BuchenZugangAhkMinderung);
			}
		}
		#endregion
	}
}
