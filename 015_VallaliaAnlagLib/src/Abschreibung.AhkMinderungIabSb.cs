/*
 * Builds tax-balance (SB) bookings of type Umbuchung and IAB for a partial class Abschreibung.
 * CreateUmbuchungQuellWirtschaftsgutSB creates the outgoing booking on the source asset of a fibu
 * transfer and links it with the given target booking. It either moves the whole current book
 * value out or only lowers AHK by the net amount. CreateAHKMinderungIABSB derives an AHK deduction
 * for wg from IAPProzent applied to Zugang amounts, caps it, and runs the configured depreciation
 * strategy to get RestbuchwertEndeW. Both read shared fields (wg, afaMandant, estg, sonderafa,
 * artAbschreibung, abgeschriebeneMonate) and append their result with AddAfaBuchungSb, so later
 * lookups such as LetzteBuchungSb or GetLastZugangSbMinderungAHK return these new bookings.
 */
using System;
using Vallalia.Rechnungswesen;
using Vallalia.Framework;

namespace Vallalia.Anlag.Lib
{
	internal partial class Abschreibung
	{
		#region Private Methods (20)

		/// <summary>
		/// Returns null when the source asset, its Gueltigkeit or its BerechnungEStG is missing.
		/// Otherwise it reuses UmbuchungQuellbuchungSb when that is set and creates a new booking
		/// when it is not.
		/// </summary>
		private AfaBuchungEStG CreateUmbuchungQuellWirtschaftsgutSB(AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaBuchungEStG zielUmbuchung)
		{
			if (fibuBuchung.UmbuchungQuellWirtschaftsgut == null)
			{
				return null;
			}

			AfaArtGueltigkeit gueltigkeit = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetGueltigkeit();

			if (gueltigkeit == null)
			{
				return null;
			}

			AfaBerechnungEStG estGZiel = gueltigkeit.BerechnungEStG;

			if (estGZiel == null)
			{
				return null;
			}

			// An unknown ErstesJahr on the source asset falls back to the EStG calculation's
			// ErstesJahr. KeinErinnerungswert falls back to estGZiel.LetztesJahr. Both resolved
			// values feed the prior-year check further down.
			AfaErstesJahr erstesJahrZiel = fibuBuchung.UmbuchungQuellWirtschaftsgut.ErstesJahr == AfaErstesJahr.Unbekannt ?
				estGZiel.ErstesJahr : fibuBuchung.UmbuchungQuellWirtschaftsgut.ErstesJahr;

			AfaErinnerungswert erinnerungZiel = fibuBuchung.UmbuchungQuellWirtschaftsgut.Erinnerungswert == AfaErinnerungswert.KeinErinnerungswert ?
				estGZiel.LetztesJahr : fibuBuchung.UmbuchungQuellWirtschaftsgut.Erinnerungswert;

			AfaBuchungEStG afaBuchung = fibuBuchung.UmbuchungQuellbuchungSb != null ? fibuBuchung.UmbuchungQuellbuchungSb : new AfaBuchungEStG();

			// A stored booking (Id > 0) is not recalculated. Only the two-way link is set: the
			// target points to it and it points back to the target. It is returned without being
			// added to the asset again.
			if (afaBuchung.Id > 0)
			{
				zielUmbuchung.UmbuchungId = fibuBuchung.UmbuchungQuellbuchungSb;
				afaBuchung.UmbuchungId = zielUmbuchung;
				return afaBuchung;
			}

			// Continuing depreciation or an account transfer moves the full remaining book value
			// off the source. The else branch only lowers the source's AHK by the net amount and
			// books no depreciation.
			if (estGZiel.Folgejahre != ArtenAfa.Keine || fibuBuchung.IsKontoUmbuchung)
			{
				//Restbuchwert im ZR
				DateTime vonDatum = DateTime.MinValue;

				// vonDatum marks the end of the span already depreciated. It is the start of the
				// booking's month when that month is a Beginn month. Otherwise it is the end of
				// the previous month. It stays DateTime.MinValue when neither month is found.
				AfaMonat von = zr.AfaMonate.Find(fibuBuchung.Datum);

				if (von != null && von.IsBeginnMonat)
				{
					vonDatum = von.Start;
				}
				else
				{
					AfaMonat afaMonatPrevious = zr.AfaMonate.FindPrevious(fibuBuchung.Datum);

					if (afaMonatPrevious != null)
					{
						vonDatum = afaMonatPrevious.Ende;
					}
				}

				// The condensed SB value from zr.Beginn to vonDatum. Its BuchwertAktuell becomes
				// the transferred amount and its AfaLaufend the basis of the running depreciation.
				AfaBerichtsBuchung gebucht = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(zr.Beginn, vonDatum, BetrachtungBilanz.Steuerbilanz, true, AuswertungMonatlichEnum.Bis);
				AfaBuchungEStG afaBuchungAnschaffung = fibuBuchung.UmbuchungQuellWirtschaftsgut.LetzteBuchungSb(fibuBuchung.Datum);

				// Opening, Nachtrag and Historienabbildung bookings keep LetzteBuchungSb as base.
				// So do base bookings that are already an Abgang or KontoUmbuchungOut. In all
				// other cases, a Zugang/Minderung-AHK booking inside zr takes precedence when one
				// exists.
				if (fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Eroeffnung 
					&& fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Nachtrag
					&& fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Historienabbildung
					&& afaBuchungAnschaffung != null && afaBuchungAnschaffung.AfaBuchungsart != AfaWgBuchungsart.Abgang
					&& afaBuchungAnschaffung.AfaBuchungsart != AfaWgBuchungsart.KontoUmbuchungOut)
				{
					AfaBuchungEStG afaGecheckt = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetLastZugangSbMinderungAHK(zr.Beginn, zr.Ende);

					if (afaGecheckt != null)
					{
						afaBuchungAnschaffung = afaGecheckt;
					}
				}

				// The date check throws only when all three dates lie after the booking date. If
				// any one of them is on or before it, the booking passes.
				if (fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb == null)
				{
					throw new Exception(String.Format("Wirtschaftsgut {0}: Keine Anschaffungsbuchung", fibuBuchung.UmbuchungQuellWirtschaftsgut.Nummer));
				}
				else
				{
					if (fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.Buchungsdatum > fibuBuchung.Datum
						&& fibuBuchung.UmbuchungQuellWirtschaftsgut.BeginnAbschreibung > fibuBuchung.Datum
						&& fibuBuchung.UmbuchungQuellWirtschaftsgut.Anschaffungsdatum > fibuBuchung.Datum)
					{
						throw new Exception(String.Format("Wirtschaftsgut {0}: Das Buchungsdatum darf nicht vor der Anschaffung liegen!",
							fibuBuchung.UmbuchungQuellWirtschaftsgut.Nummer));
					}
				}

				// Fallback chain for a missing base. BeginnAbschreibungVorverlegt tries
				// LetzteBuchungSb and then the acquisition booking. Umbuchung and KontoUmbuchungIn
				// look at wg. Any other type takes the last source booking up to zr.Ende.
				if (afaBuchungAnschaffung == null)
				{
					if (fibuBuchung.BeginnAbschreibungVorverlegt)
					{
						afaBuchungAnschaffung = fibuBuchung.UmbuchungQuellWirtschaftsgut.LetzteBuchungSb(fibuBuchung.Datum);
						if (afaBuchungAnschaffung == null)
						{
							afaBuchungAnschaffung = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb;
						}
					}
					else if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Umbuchung
						|| fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.KontoUmbuchungIn)
					{
						// This step reads wg, the asset this Abschreibung instance was constructed
						// for, not the source asset.
						afaBuchungAnschaffung = wg.LetzteBuchungSb(fibuBuchung.Datum);

						if (afaBuchungAnschaffung == null && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Umbuchung
							&& AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, fibuBuchung.Datum))
						{
							afaBuchungAnschaffung = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb;
						}

						// If the base is an outgoing booking on the same calendar day, the booking
						// from the day before is used instead. For Umbuchung, the acquisition
						// booking is used when it carries exactly the same Datum, including time.
						if (afaBuchungAnschaffung != null
							&& (afaBuchungAnschaffung.AfaBuchungsart == AfaWgBuchungsart.Abgang
							|| afaBuchungAnschaffung.AfaBuchungsart == AfaWgBuchungsart.KontoUmbuchungOut))
						{
							//nehme die vorhergehende Ausbuchung
							if (afaBuchungAnschaffung.Buchungsdatum.Date == fibuBuchung.Datum.Date)
							{
								afaBuchungAnschaffung = fibuBuchung.UmbuchungQuellWirtschaftsgut.LetzteBuchungSb(fibuBuchung.Datum.AddDays(-1));

								if (afaBuchungAnschaffung == null && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Umbuchung
									&& fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.Buchungsdatum == fibuBuchung.Datum)
								{
									afaBuchungAnschaffung = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb;
								}
							}
						}
					}
					else
					{
						afaBuchungAnschaffung = fibuBuchung.UmbuchungQuellWirtschaftsgut.LetzteBuchungSb(zr.Ende);
					}
				}

				if (afaBuchungAnschaffung == null)
				{
					throw new Exception("Bisher keine Afa-Buchung vorhanden");
				}

				// Subtraction binds before ??, so a null gebucht yields 0. Example:
				// BuchwertAktuell 800 gives Umbuchung -800.
				afaBuchung.Umbuchung = 0 - gebucht?.BuchwertAktuell ?? 0;

				// Creates the missing previous-period SB depreciation on the source asset, using a
				// fresh Abschreibung built with estGZiel. This applies only outside the
				// acquisition period, and only when the base is not already at its memo value (1
				// for man1Eur, 0 for Unbekannt, wg.ManuellerRestbuchwertSB for Manuell).
				if ((!AfaZeitraum.IsDatuminZeitraum(fibuBuchung.UmbuchungQuellWirtschaftsgut.Anschaffungszeitraum, zr.Beginn))
					&& (estGZiel.Folgejahre != ArtenAfa.Keine)
					&& (fibuBuchung.UmbuchungQuellWirtschaftsgut.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null))
				{
					if (!((afaBuchungAnschaffung.BuchwertAktuell == 1 && erinnerungZiel == AfaErinnerungswert.man1Eur)
						|| (afaBuchungAnschaffung.BuchwertAktuell == 0 && erinnerungZiel == AfaErinnerungswert.Unbekannt)
						|| (afaBuchungAnschaffung.BuchwertAktuell == wg.ManuellerRestbuchwertSB && erinnerungZiel == AfaErinnerungswert.Manuell)))
					{
						// Skips bookings with zero remaining months, and bookings with positive
						// months but zero book value. For example, 12 months with value 0 is
						// skipped, while -1 months is handled.
						if ((afaBuchungAnschaffung.MonateRestnutzung != 0)
							&& (afaBuchungAnschaffung.BuchwertAktuell != decimal.Zero || afaBuchungAnschaffung.MonateRestnutzung <= 0))
						{
							var checkCreateAbschreibungVorjahr = new Abschreibung(afaMandant, fibuBuchung.UmbuchungQuellWirtschaftsgut, estGZiel, null, null, fibuBuchung, sts99);

							afaBuchungAnschaffung = checkCreateAbschreibungVorjahr.CheckCreateAbschreibungVorjahr(afaBuchungAnschaffung, zr,
								fibuBuchung.UmbuchungQuellWirtschaftsgut.Anschaffungszeitraum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb,
								erstesJahrZiel, erinnerungZiel);
						}
					}
				}

				// Umbuchung is negative, so AHK shrinks. Example: base AHK 1000 and Umbuchung -800
				// give 200.
				afaBuchung.AHK = afaBuchungAnschaffung.AHK + afaBuchung.Umbuchung;
				afaBuchung.Buchungsdatum = fibuBuchung.Datum;
				afaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;

				// Within the same period the original AHK is carried forward. Across periods the
				// base's current AHK becomes the new original. This check uses wg.StammMandant's
				// period collection.
				if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, afaBuchungAnschaffung.Buchungsdatum))
				{
					// wenn ausserhalb eines VJ umgebucht wird
					afaBuchung.AHKUrspruenglich = afaBuchungAnschaffung.AHK;
				}
				else
				{
					// wenn in der selben VJ umgebucht wird
					afaBuchung.AHKUrspruenglich = afaBuchungAnschaffung.AHKUrspruenglich;
				}

				afaBuchung.AfaBuchungsart = AfaWgBuchungsart.Umbuchung;
				afaBuchung.MonateRestnutzung = afaBuchungAnschaffung.MonateRestnutzung;
				// Subtracting the negative Umbuchung adds the transferred amount back. Example:
				// 800 - (-800) = 1600. This value only serves the Sonderafa test below and is
				// reset to 0 later.
				afaBuchung.BuchwertAktuell = afaBuchungAnschaffung.BuchwertAktuell - afaBuchung.Umbuchung;

				// Same period: the start-of-year residual value comes from the acquisition booking
				// if the asset was acquired in that period, otherwise from the base. Different
				// period: the base's current book value becomes the start-of-year value.
				if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, afaBuchungAnschaffung.Buchungsdatum))
				{
					// wenn in der selben VJ umgebucht wird
					if (AfaZeitraum.IsDatuminZeitraum(fibuBuchung.UmbuchungQuellWirtschaftsgut.Anschaffungszeitraum, afaBuchung.Buchungsdatum))
					{
						// wenn die Anschaffung im Abschreibungszeitraum war
						afaBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
					}
					else
					{
						afaBuchung.RestbuchwertBeginnWj = afaBuchungAnschaffung.RestbuchwertBeginnWj;
					}
				}
				else
				{
					// wenn ausserhalb eines VJ umgebucht wird
					afaBuchung.RestbuchwertBeginnWj = afaBuchungAnschaffung.BuchwertAktuell;
				}

				// Running depreciation is gebucht.AfaLaufend minus the SB depreciation amount over
				// the same span zr.Beginn..vonDatum. It is 0 when nothing was condensed.
				afaBuchung.AfaLaufend = gebucht != null ? gebucht.AfaLaufend - fibuBuchung.UmbuchungQuellWirtschaftsgut.AbschreibungsBetragSb(zr.Beginn, vonDatum) : 0;

				// Up to the Sonderafa cutoff, depreciation that would use up the book value is
				// limited to leave the memo value: 1 for man1Eur, or wg.ManuellerRestbuchwertSB
				// for Manuell.
				if (afaBuchung.Buchungsdatum <= afaBuchungAnschaffung.SonderafaStichtag
					&& afaBuchung.BuchwertAktuell - afaBuchung.AfaLaufend <= 0)
				{
					if (erinnerungZiel == AfaErinnerungswert.man1Eur)
					{
						afaBuchung.AfaLaufend = afaBuchungAnschaffung.BuchwertAktuell - 1;
					}
					if (erinnerungZiel == AfaErinnerungswert.Manuell)
					{
						afaBuchung.AfaLaufend = afaBuchungAnschaffung.BuchwertAktuell - wg.ManuellerRestbuchwertSB;
					}
				}

				// Negative running depreciation is clamped to zero.
				if (afaBuchung.AfaLaufend < decimal.Zero)
				{
					afaBuchung.AfaLaufend = decimal.Zero;
				}

				// After the transfer the source holds no value, so book value, disposal residual
				// value and remaining months are set to zero.
				afaBuchung.Buchungstext = fibuBuchung.ErfText;
				afaBuchung.BuchwertAktuell = 0;
				afaBuchung.AbgangRestbuchwert = 0;
				afaBuchung.MonateRestnutzung = 0;

				// Sonderafa data is carried only when the sonderafa field is set. What has already
				// been booked stays, and nothing remains open.
				if (sonderafa != null)
				{
					afaBuchung.SonderafaGebucht = afaBuchungAnschaffung.SonderafaGebucht;
					afaBuchung.SonderafaGesamt = 0;
					afaBuchung.SonderafaRest = 0;
					afaBuchung.SonderafaStichtag = afaBuchungAnschaffung.SonderafaStichtag;
				}
				afaBuchung.Wirtschaftsgut = fibuBuchung.UmbuchungQuellWirtschaftsgut;
				afaBuchung.ZuschreibungenWj = 0;
				afaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
				afaBuchung.Abschreibungsart = afaBuchungAnschaffung.Abschreibungsart;
				afaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
				afaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
				// Accumulated depreciation includes this period's running amount, and the transfer
				// column holds its negation. Example: 300 + 50 gives AfaKum 350 and
				// AfaKumUmbuchung -350.
				decimal afaKum = afaBuchungAnschaffung.AfaKum + afaBuchung.AfaLaufend;
				afaBuchung.AfaKumUmbuchung = 0 - afaKum;
				afaBuchung.AfaKum = afaKum;
				afaBuchung.RestbuchwertEndeW = decimal.Zero;
				afaBuchung.UmbuchungId = zielUmbuchung;
				afaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;

				// Adding it to the source asset makes it visible to that asset's later
				// LetzteBuchungSb and GetLastUmbuchungSb lookups.
				fibuBuchung.UmbuchungQuellWirtschaftsgut.AddAfaBuchungSb(afaBuchung);
			}
			else
			{
				// letzteUmbuchung is the last Zugang/Minderung-AHK booking up to zr.Ende.
				// afaBuchungBisher is the last Umbuchung up to the booking date. Together they
				// decide which booking supplies the AHK base below.
				AfaBuchungEStG letzteUmbuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetLastZugangSbMinderungAHK(DateTime.MinValue, zr.Ende);
				AfaBuchungEStG afaBuchungBisher = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetLastUmbuchungSb(DateTime.MinValue, fibuBuchung.Datum);

				// The result is never positive: a negative net amount is kept and any other amount
				// is negated. Both 500 and -500 give -500.
				afaBuchung.Umbuchung = fibuBuchung.NettoBetrag < 0 ? fibuBuchung.NettoBetrag : 0 - fibuBuchung.NettoBetrag;
				afaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
				afaBuchung.Buchungsdatum = fibuBuchung.Datum;

				// Covers all of zr. Its AHKAbzugsbetragZuschuss is subtracted from the new AHK to
				// get RestbuchwertEndeW.
				AfaBerichtsBuchung abzugsbetragZuschuss = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Steuerbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);

				// Base selection. With no letzteUmbuchung: the acquisition booking, or
				// afaBuchungBisher if one exists. Otherwise: afaBuchungBisher when it is dated up
				// to the booking date in letzteUmbuchung's period, or later in a different period;
				// else letzteUmbuchung. Example: AHK 10000, net 2000 and Zuschuss 500 give AHK
				// 8000 and book value 7500.
				if (letzteUmbuchung == null)
				{
					if (afaBuchungBisher == null)
					{
						afaBuchung.AHK = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.AHK - Math.Abs(afaBuchung.Umbuchung);
						afaBuchung.AHKUrspruenglich = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.AHKUrspruenglich;
						afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - abzugsbetragZuschuss.AHKAbzugsbetragZuschuss;
						afaBuchung.BuchwertAktuell = afaBuchung.RestbuchwertEndeW;

						if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.Buchungsdatum))
						{
							afaBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.BuchwertAktuell;
						}
						else
						{
							// Outside the acquisition period, the previous period's
							// AHKAbzugsbetrag and book value replace the Zuschuss figures. Both
							// count as 0 when there is no previous period.
							AfaZeitraum vj = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
							AfaBerichtsBuchung gebuchtVj = vj == null ? null : fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(vj.Beginn, vj.Ende, BetrachtungBilanz.Steuerbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);

							afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - (gebuchtVj == null ? 0 : gebuchtVj.AHKAbzugsbetrag);
							afaBuchung.BuchwertAktuell = afaBuchung.RestbuchwertEndeW;
							afaBuchung.RestbuchwertBeginnWj = gebuchtVj == null ? 0 : gebuchtVj.BuchwertAktuell;
						}
					}
					else
					{
						afaBuchung.AHK = afaBuchungBisher.AHK - Math.Abs(afaBuchung.Umbuchung);
						afaBuchung.AHKUrspruenglich = afaBuchungBisher.AHKUrspruenglich;
						afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - abzugsbetragZuschuss.AHKAbzugsbetragZuschuss;
						afaBuchung.BuchwertAktuell = afaBuchung.RestbuchwertEndeW;

						if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.Buchungsdatum))
						{
							// In this branch, a transfer in the acquisition period starts the year
							// at 0, unlike the other branches.
							afaBuchung.RestbuchwertBeginnWj = 0;
						}
						else if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, afaBuchungBisher.Buchungsdatum))
						{
							afaBuchung.RestbuchwertBeginnWj = afaBuchungBisher.RestbuchwertBeginnWj;
						}
						else
						{
							afaBuchung.RestbuchwertBeginnWj = afaBuchungBisher.BuchwertAktuell;
						}
					}
				}
				else
				{
					if (afaBuchungBisher != null && afaBuchungBisher.Buchungsdatum <= fibuBuchung.Datum
						&& AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, letzteUmbuchung.Buchungsdatum, afaBuchungBisher.Buchungsdatum))
					{
						afaBuchung.AHK = afaBuchungBisher.AHK - Math.Abs(afaBuchung.Umbuchung);
						afaBuchung.AHKUrspruenglich = afaBuchungBisher.AHKUrspruenglich;
						afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - abzugsbetragZuschuss.AHKAbzugsbetragZuschuss;
						afaBuchung.BuchwertAktuell = afaBuchung.RestbuchwertEndeW;

						if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.Buchungsdatum))
						{
							afaBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.BuchwertAktuell;
						}
						else if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, afaBuchungBisher.Buchungsdatum))
						{
							afaBuchung.RestbuchwertBeginnWj = afaBuchungBisher.RestbuchwertBeginnWj;
						}
						else
						{
							afaBuchung.RestbuchwertBeginnWj = afaBuchungBisher.BuchwertAktuell;
						}
					}
					else if (afaBuchungBisher != null && afaBuchungBisher.Buchungsdatum > letzteUmbuchung.Buchungsdatum
						&& AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchungBisher.Buchungsdatum, letzteUmbuchung.Buchungsdatum) == false)
					{
						afaBuchung.AHK = afaBuchungBisher.AHK - Math.Abs(afaBuchung.Umbuchung);
						afaBuchung.AHKUrspruenglich = afaBuchungBisher.AHKUrspruenglich;
						afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - abzugsbetragZuschuss.AHKAbzugsbetragZuschuss;
						afaBuchung.BuchwertAktuell = afaBuchung.RestbuchwertEndeW;

						if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.Buchungsdatum))
						{
							afaBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.BuchwertAktuell;
						}
						else if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, afaBuchungBisher.Buchungsdatum))
						{
							afaBuchung.RestbuchwertBeginnWj = afaBuchungBisher.RestbuchwertBeginnWj;
						}
						else
						{
							afaBuchung.RestbuchwertBeginnWj = afaBuchungBisher.BuchwertAktuell;
						}
					}
					else
					{
						afaBuchung.AHK = letzteUmbuchung.AHK - Math.Abs(afaBuchung.Umbuchung);

						// A letzteUmbuchung before this period resets the original AHK to its AHK.
						// One inside the period passes on its own original AHK.
						if (letzteUmbuchung.Buchungsdatum < zr.Beginn)
						{
							afaBuchung.AHKUrspruenglich = letzteUmbuchung.AHK;
						}
						else
						{
							afaBuchung.AHKUrspruenglich = letzteUmbuchung.AHKUrspruenglich;
						}

						afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - abzugsbetragZuschuss.AHKAbzugsbetragZuschuss;
						afaBuchung.BuchwertAktuell = afaBuchung.RestbuchwertEndeW;

						if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.Buchungsdatum))
						{
							afaBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungSb.BuchwertAktuell;
						}
						else if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, letzteUmbuchung.Buchungsdatum))
						{
							afaBuchung.RestbuchwertBeginnWj = letzteUmbuchung.RestbuchwertBeginnWj;
						}
						else
						{
							afaBuchung.RestbuchwertBeginnWj = letzteUmbuchung.BuchwertAktuell;
						}
					}
				}
				// Remaining months are taken from the fibu booking only while a positive book
				// value remains.
				if (afaBuchung.BuchwertAktuell > 0)
				{
					afaBuchung.MonateRestnutzung = fibuBuchung.UmbuchungQuellWirtschaftsgutMonateRestnutzungSb;
				}
				else
				{
					afaBuchung.MonateRestnutzung = 0;
				}

				afaBuchung.Buchungsdatum = fibuBuchung.Datum;
				afaBuchung.Buchungstext = fibuBuchung.ErfText;
				// This branch books no depreciation, so Abschreibungsart is Keine and AfaLaufend
				// is zero.
				afaBuchung.Abschreibungsart = ArtenAfa.Keine;

				afaBuchung.AfaLaufend = decimal.Zero;
				afaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
				afaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
				afaBuchung.UmbuchungId = zielUmbuchung;
				afaBuchung.Wirtschaftsgut = fibuBuchung.UmbuchungQuellWirtschaftsgut;
				afaBuchung.AfaBuchungsart = AfaWgBuchungsart.Umbuchung;
				afaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
				afaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;

				fibuBuchung.UmbuchungQuellWirtschaftsgut.AddAfaBuchungSb(afaBuchung);

			}

			return afaBuchung;
		}

		/// <summary>
		/// Creates the IAB booking that lowers AHK of wg in zr. Throws when afaBuchung is null.
		/// wg.IsWgXiab assets are handled entirely by CreateAHKMinderungWgXiABSB.
		/// </summary>
		private void CreateAHKMinderungIABSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
		{
			#region Init

			if (afaBuchung == null)
			{
				throw new Exception("Bisher keine Afa-Buchung vorhanden");
			}

			if (wg.IsWgXiab)
			{
				CreateAHKMinderungWgXiABSB(afaBuchung, fibuBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
				return;
			}

			// When present, this booking supplies AHK and book value instead of afaBuchung and
			// switches to the percentage calculation.
			AfaBuchungEStG umbuchung = wg.GetLastZugangSbMinderungAHK(zr.Beginn, zr.Ende); // Umbuchung
			AfaBuchungEStG afaBuchungNeu = new AfaBuchungEStG();

			decimal ahkNeuAbgeschriebeneIAP = 0;

			afaBuchungNeu.IAB = wg.IabHinzurechnungsbetrag;

			// Keeps the manual reduction in step with IabHinzurechnungsbetrag unless it was set
			// manually or explicitly zeroed. This writes to wg and persists beyond this call.
			if (wg.IABMinderungsbetragManuell != wg.IabHinzurechnungsbetrag
				&& wg.IabMinderungManualNull == false && wg.IABMinderungManuellGesetzt == false)
			{
				wg.IABMinderungsbetragManuell = wg.IabHinzurechnungsbetrag;
			}

			afaBuchungNeu.GrundAhkAbzug = AfaGrundAhkAbzug.Anschaffungskosten;
			#endregion
			#region Berechnung IAB / AHK + AbzugsbetragAHK

			// Acquisition period test: ordinary periods compare the acquisition booking's date,
			// and Veranlagungsjahr periods compare the year with anschaffungZr.
			if ((!zr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum))
				|| (zr.IsVeranlagungsjahr && zr.Veranlagungsjahr == anschaffungZr.Veranlagungsjahr))
			{
				// From here on afaBuchung is the acquisition booking. ZeitraumNummer,
				// AHKUrspruenglich, MonateRestnutzung, Sonderafa, AfaKum and the depreciation call
				// all read it.
				afaBuchung = wg.AnschaffungsbuchungSb;

				if (umbuchung != null)
				{
					afaBuchungNeu.AHK = umbuchung.AHK;
					decimal ahkFueIap = 0;

					// For Kontoverbleib the percentage base starts at 0 and the book value is
					// taken unchanged. Otherwise the book value net of GetAbzugsbetrag is both the
					// new book value and the starting base.
					if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Kontoverbleib)
					{
						ahkFueIap = 0;
						afaBuchungNeu.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.BuchwertAktuell;
						afaBuchungNeu.BuchwertAktuell = umbuchung.BuchwertAktuell;
					}
					else
					{
						afaBuchungNeu.BuchwertAktuell = umbuchung.BuchwertAktuell - wg.GetAbzugsbetrag(zr.Beginn);
						ahkFueIap = afaBuchungNeu.BuchwertAktuell;
					}

					// Adds every Zugang amount booked in zr, matched by date or, for
					// Veranlagungsjahr periods, by ZeitraumEst.
					foreach (AfaBuchungEStG aktuelleBuchung in wg.BuchungSbCollection)
					{
						if ((!zr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(zr, aktuelleBuchung.Buchungsdatum))
							|| (zr.IsVeranlagungsjahr && aktuelleBuchung.ZeitraumEst == zr.Veranlagungsjahr))
						{
							if (aktuelleBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
							{
								ahkFueIap += aktuelleBuchung.Zugang;
							}
						}
					}

					// Percentage of the base, rounded to cents, zero when the manual amount is
					// zero and capped at it. Example: base 10000 and IAPProzent 40 give 4000.00,
					// capped to 3000 if the manual amount is 3000.
					ahkNeuAbgeschriebeneIAP = decimal.Round((ahkFueIap / 100) * (wg.IABMinderungsbetragManuell == decimal.Zero ? decimal.Zero : wg.IAPProzent), 2);
					if (wg.IABMinderungsbetragManuell < ahkNeuAbgeschriebeneIAP)
					{
						ahkNeuAbgeschriebeneIAP = wg.IABMinderungsbetragManuell;
					}

					// Limited by BetragVorRgm less the existing deduction. Example: BetragVorRgm
					// 3500, Abzugsbetrag 1000 and 4000 computed give 2500. The
					// IabHinzurechnungsbetrag cap below changes only AHKAbzugsbetrag, not
					// ahkNeuAbgeschriebeneIAP.
					if (wg.BetragVorRgm >= ahkNeuAbgeschriebeneIAP + wg.GetAbzugsbetrag(zr.Beginn))
					{
						afaBuchungNeu.AHKAbzugsbetrag = ahkNeuAbgeschriebeneIAP;
					}
					else
					{
						afaBuchungNeu.AHKAbzugsbetrag = wg.BetragVorRgm - wg.GetAbzugsbetrag(zr.Beginn);
						ahkNeuAbgeschriebeneIAP = afaBuchungNeu.AHKAbzugsbetrag;
					}

					if (afaBuchungNeu.AHKAbzugsbetrag > wg.IabHinzurechnungsbetrag)
					{
						afaBuchungNeu.AHKAbzugsbetrag = wg.IabHinzurechnungsbetrag;
					}
				}
				else
				{
					// Without a Zugang/Minderung booking the full manual amount is deducted at
					// once.
					afaBuchungNeu.AHK = afaBuchung.AHK;
					afaBuchungNeu.AHKAbzugsbetrag = wg.IABMinderungsbetragManuell;
					afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell;
				}
			}
			else
			{
				// In a later period the previous period's depreciation is created first when
				// missing, so afaBuchung reflects the state at the end of that period.
				AfaZeitraum vorzr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
				if (vorzr != null && estg.Folgejahre != ArtenAfa.Keine)
				{
					// Abschreibung im Vorjahr berechnen, falls nicht vorhanden
					if (wg.AbschreibungSb(vorzr) == null)
					{
						afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					}
				}

				if (umbuchung != null)
				{
					afaBuchung = umbuchung;
					afaBuchungNeu.AHK = umbuchung.AHK;
					afaBuchungNeu.BuchwertAktuell = umbuchung.BuchwertAktuell;

					decimal gebucht = 0;
					// Here period membership uses ZeitraumNummer rather than the booking date.
					foreach (AfaBuchungEStG aktuelleBuchungUmb in wg.BuchungSbCollection)
					{
						if ((!zr.IsVeranlagungsjahr && aktuelleBuchungUmb.ZeitraumNummer == zr.Nummer)
							|| (zr.IsVeranlagungsjahr && aktuelleBuchungUmb.ZeitraumEst == zr.Veranlagungsjahr))
						{
							if (aktuelleBuchungUmb.AfaBuchungsart == AfaWgBuchungsart.Zugang)
							{

								gebucht += aktuelleBuchungUmb.Zugang;
							}
						}
					}

					// Not rounded, unlike the acquisition period. Example: 5000 in Zugang at 40
					// percent gives 2000. If that exceeds BetragVorRgm, the manual amount less the
					// existing deduction is used instead.
					ahkNeuAbgeschriebeneIAP = (gebucht / 100) * wg.IAPProzent;
					if (wg.BetragVorRgm >= ahkNeuAbgeschriebeneIAP)
					{
						afaBuchungNeu.AHKAbzugsbetrag = ahkNeuAbgeschriebeneIAP;
					}
					else
					{
						afaBuchungNeu.AHKAbzugsbetrag = wg.IABMinderungsbetragManuell - wg.GetAbzugsbetrag(zr.Beginn);
						ahkNeuAbgeschriebeneIAP = afaBuchungNeu.AHKAbzugsbetrag;
					}

					if (afaBuchungNeu.AHKAbzugsbetrag > wg.IabHinzurechnungsbetrag)
					{
						afaBuchungNeu.AHKAbzugsbetrag = wg.IabHinzurechnungsbetrag;
					}

					afaBuchungNeu.RestbuchwertBeginnWj = umbuchung.RestbuchwertBeginnWj;
				}
				else
				{
					afaBuchungNeu.AHK = afaBuchung.AHK;
					afaBuchungNeu.AHKAbzugsbetrag = wg.IABMinderungsbetragManuell;
					afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell;
					afaBuchungNeu.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
				}
			}

			// A fibu date inside the acquisition period is kept. Otherwise the booking is dated at
			// the start of zr.
			if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, fibuBuchung.Datum))
			{
				afaBuchungNeu.Buchungsdatum = fibuBuchung.Datum;
			}
			else
			{
				afaBuchungNeu.Buchungsdatum = zr.Beginn;
			}

			afaBuchungNeu.ZeitraumNummer = afaBuchung.ZeitraumNummer;

			// Outside EStModus the period is found from the two dates. In EStModus ZeitraumEst is
			// compared. A change of period turns the prior AHK into the new original AHK.
			if (wg.StammMandant.IsEStModus == false)
			{
				if (AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaBuchungNeu.Buchungsdatum, afaBuchung.Buchungsdatum) == false)
				{
					afaBuchungNeu.AHKUrspruenglich = afaBuchung.AHK;
				}
				else
				{
					afaBuchungNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
				}
			}
			else
			{
				if (afaBuchungNeu.ZeitraumEst != afaBuchung.ZeitraumEst)
				{
					afaBuchungNeu.AHKUrspruenglich = afaBuchung.AHK;
				}
				else
				{
					afaBuchungNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
				}
			}

			// Starts at AHK and is reduced by the computed depreciation after the strategy call.
			afaBuchungNeu.RestbuchwertEndeW = afaBuchungNeu.AHK;
			afaBuchungNeu.MonateRestnutzung = afaBuchung.MonateRestnutzung;
			afaBuchungNeu.Wirtschaftsgut = wg;
			afaBuchungNeu.AfaBuchungsart = AfaWgBuchungsart.IAB;
			afaBuchungNeu.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

			// After a Zugang, the book value in the acquisition period restarts from
			// IabGeminderteAHK before the IAB share is taken off. For other bookings both the
			// existing deduction and the new AHKAbzugsbetrag are subtracted.
			if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
			{
				if ((!zr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, afaBuchungNeu.Buchungsdatum))
					|| (zr.IsVeranlagungsjahr && afaBuchungNeu.ZeitraumEst == anschaffungZr.Veranlagungsjahr))
				{
					afaBuchungNeu.BuchwertAktuell = wg.IabGeminderteAHK;
				}

				afaBuchungNeu.BuchwertAktuell -= ahkNeuAbgeschriebeneIAP;
			}
			else
			{
				afaBuchungNeu.BuchwertAktuell -= wg.GetAbzugsbetrag(zr.Beginn) + afaBuchungNeu.AHKAbzugsbetrag;
			}

			if (sonderafa != null)
			{
				afaBuchungNeu.SonderafaGebucht = afaBuchung.SonderafaGebucht;
				// The cast to int truncates toward zero and throws OverflowException outside the
				// int range. Example: (10000 - 0 - 2000) * 20 / 100 = 1600.
				afaBuchungNeu.SonderafaGesamt = (decimal)(int)((afaBuchungNeu.AHK - wg.GetAbzugsbetrag(zr.Beginn) - afaBuchungNeu.AHKAbzugsbetrag)
					* sonderafa.DegAfaMaxProzent / 100);
				afaBuchungNeu.SonderafaRest = afaBuchungNeu.SonderafaGesamt - afaBuchung.SonderafaGebucht;
				afaBuchungNeu.SonderafaStichtag = afaBuchung.SonderafaStichtag;
			}

			// The strategy call also updates the fields artAbschreibung and abgeschriebeneMonate
			// through ref. For a Folgejahre value other than these three, AfaLaufend and
			// artAbschreibung are left as they are.
			if (estg.Folgejahre == ArtenAfa.Degressiv)
			{
				afaBuchungNeu.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung,
					afaBuchungNeu,
					wg,
					estg,
					zr.Beginn,
					zr.Ende,
					anschaffungZr,
					ref artAbschreibung,
					ref abgeschriebeneMonate);
			}
			else if (estg.Folgejahre == ArtenAfa.Linear)
			{
				afaBuchungNeu.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung,
					afaBuchungNeu,
					wg,
					estg,
					zr.Beginn,
					zr.Ende,
					anschaffungZr,
					ref artAbschreibung,
					ref abgeschriebeneMonate);
			}
			else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
			{
				afaBuchungNeu.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung,
					afaBuchungNeu,
					wg,
					estg,
					zr.Beginn,
					zr.Ende,
					anschaffungZr,
					ref artAbschreibung,
					ref abgeschriebeneMonate);
			}
			#endregion
			// The depreciation amount only lowers the residual value at year end.
			afaBuchungNeu.RestbuchwertEndeW -= afaBuchungNeu.AfaLaufend;

			#region IAB-Buchung ausrechnen
			// Reset after use, so the IAB booking itself carries no running depreciation.
			// Accumulated depreciation is copied unchanged from afaBuchung.
			afaBuchungNeu.AfaLaufend = 0;

			afaBuchungNeu.Abschreibungsart = artAbschreibung;
			afaBuchungNeu.Buchungsherkunft = Buchungsarten.Fibu;
			afaBuchungNeu.AfaKum = afaBuchung.AfaKum;

			// Adding it to wg makes it visible to later lookups such as
			// GetLastZugangSbMinderungAHK.
			wg.AddAfaBuchungSb(afaBuchungNeu);
			#endregion
		}

		#endregion Private Methods
	}
}
