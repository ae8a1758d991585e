/*
 * Builds a new HB depreciation booking from a Fibu booking and the booking history held by wg, and
 * adds it through wg.AddAfaBuchungHb when the final condition allows. Both methods take the same
 * path: pick the base booking whose values carry forward, optionally find a booking in the period
 * that changed the AHK (lastChange), derive AHK, book values and dates, get the running
 * depreciation from the strategy selected by hgb.Folgejahre, then adjust the cumulative values.
 * The strategies receive the fields artAbschreibung and abgeschriebeneMonate by ref, and the later
 * steps read both fields back. CreateKalkAbschreibungHB is a shorter variant that writes bookings
 * of type BuchungOhneAfA.
 */
using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
	internal partial class Abschreibung
	{
		/// <summary>
		/// Creates an Abschreibung booking for the Fibu booking fibuBuchung, with afaBuchung as the
		/// starting point; a null afaBuchung does nothing. afaBuchung may be replaced several times
		/// before values are copied, so every later reference means the final base booking, not the
		/// argument.
		/// </summary>
		private void CreateAbschreibungHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
		{
			if (afaBuchung != null)
			{
				// The previous-year catch-up below runs only if a previous period exists, the
				// method is not Sofortabschreibung, the acquisition lies before zr, and wg has no
				// HB depreciation for that previous period.
				AfaZeitraum previousZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
				if (previousZr != null && hgb.Folgejahre != ArtenAfa.Sofortabschreibung &&
					!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungHb.Buchungsdatum) &&
					wg.AbschreibungHb(previousZr) == null)
				{
					// Holds an Umbuchung dated inside zr so that it, and not the booking returned
					// by the catch-up, remains the base once the catch-up has run.
					AfaBuchung afaBuchungUmb = null;
					if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && AfaZeitraum.IsDatuminZeitraum(zr, afaBuchung.Buchungsdatum))
					{
						afaBuchungUmb = afaBuchung;
					}

					// CheckCreateAbschreibungVorjahr returns the base booking to continue with; a
					// null result ends the method and adds no booking.
					afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					if (afaBuchung == null) return;

					if (afaBuchungUmb != null)
					{
						afaBuchung = afaBuchungUmb;
					}
				}

				// A KorrekturZugangAb in the same period as the Fibu date is not used as base; the
				// last HB booking dated the day before it is used instead.
				if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.KorrekturZugangAb && AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, fibuBuchung.Datum))
					afaBuchung = wg.LetzteBuchungHb(afaBuchung.Buchungsdatum.AddDays(-1));

				AfaBuchung lastChange = null;
				bool bUmbAbschr = false;

				if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachholung ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
					(afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangUmbuchung && afaBuchung.Umbuchung < 0))
				{
					// These booking types are dated after the Fibu date, so the base steps back
					// one day at a time to the last earlier booking until it reaches one of
					// another type or one dated no later than the Fibu date. The loop no longer
					// checks ZugangUmbuchung.
					if (fibuBuchung.Datum < afaBuchung.Buchungsdatum)
					{
						afaBuchung = wg.LetzteBuchungHb(afaBuchung.Buchungsdatum.AddDays(-1));
						while ((afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||
							afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
							afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachholung ||
							afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang) && fibuBuchung.Datum < afaBuchung.Buchungsdatum)
						{
							afaBuchung = wg.LetzteBuchungHb(afaBuchung.Buchungsdatum.AddDays(-1));
						}
					}
				}

				// bUmbAbschr marks a base that is an Umbuchung, an Abgang or a negative
				// ZugangUmbuchung dated on or before the Fibu date; such a booking takes its
				// depreciation figures unchanged further down.
				if ((afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
					(afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangUmbuchung && afaBuchung.Umbuchung < 0)) &&
					afaBuchung.Buchungsdatum <= fibuBuchung.Datum)
				{
					bUmbAbschr = true;
				}

				// The last condition is true only when the Fibu date equals the last day of the
				// month in which zr begins, for example zr beginning 2023-01-01 and a Fibu date of
				// 2023-01-31.
				if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zugang ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffungsbuchung ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZAbAfA ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholungsbuchung ||
					(fibuBuchung.Datum.Date == new DateTime(zr.Beginn.Year, zr.Beginn.Month, DateTime.DaysInMonth(zr.Beginn.Year, zr.Beginn.Month))))
				{
					// A negative Umbuchung is not used as lastChange; in that case, or when there
					// is none, the last Zugang in zr that reduces the AHK is searched instead.
					lastChange = wg.GetLastUmbuchungHb(zr.Beginn, zr.Ende);
					if (lastChange != null && lastChange.Umbuchung < 0)
					{
						lastChange = null;
					}
					if (lastChange == null)
					{
						lastChange = wg.GetLastZugangHbMinderungAHK(zr.Beginn, zr.Ende);
					}
				}

				// Fields not set here keep the defaults of AfaBuchung, so the Zugang added to AHK
				// below is whatever the new object holds at that moment.
				AfaBuchung afaBuchungNeu = new AfaBuchung
				{
					Abgang = 0,
					AendBetriebsprueferAHK = 0,
					AendBetriebsprueferRN = 0,
					AfaAbgaengeWj = 0,
					AfaBeginnWj = afaBuchung.AfaBeginnWj,
					AfaBuchungsart = AfaWgBuchungsart.Abschreibung,
					AfaEndeWj = afaBuchung.AfaEndeWj,
					Jahresleistung = fibuBuchung.Jahresleistung
				};

				// Without lastChange, or for a ZugangUmbuchung base, AHK, performance and book
				// value come from the base; otherwise they come from lastChange.
				if (lastChange == null || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangUmbuchung)
				{
					afaBuchungNeu.AHK = afaBuchung.AHK + afaBuchungNeu.Zugang;
					if (wg.HasAlternativeAhkHb)
					{
						// The chained assignment also writes the sum back into
						// afaBuchung.AHKAlternativ, so the base booking is changed as well.
						afaBuchungNeu.AHKAlternativ = afaBuchung.AHKAlternativ = afaBuchung.AHKAlternativ + afaBuchungNeu.Zugang;
					}

					// The remaining performance drops by this booking's Jahresleistung only in
					// this branch; the lastChange branch copies Restleistung unchanged.
					afaBuchungNeu.Restleistung = afaBuchung.Restleistung - afaBuchungNeu.Jahresleistung;
					afaBuchungNeu.Gesamtleistung = afaBuchung.Gesamtleistung;
					afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell;
				}
				else
				{
					afaBuchungNeu.AHK = lastChange.AHK + afaBuchungNeu.Zugang;
					if (wg.HasAlternativeAhkHb)
					{
						afaBuchungNeu.AHKAlternativ = lastChange.AHKAlternativ = lastChange.AHKAlternativ + afaBuchungNeu.Zugang;
					}

					afaBuchungNeu.Restleistung = lastChange.Restleistung;
					afaBuchungNeu.Gesamtleistung = lastChange.Gesamtleistung;
					afaBuchungNeu.BuchwertAktuell = lastChange.BuchwertAktuell;
				}

				// Provisional value only; the block after IAB always overwrites
				// RestbuchwertBeginnWj.
				afaBuchungNeu.RestbuchwertBeginnWj = afaBuchungNeu.BuchwertAktuell;
				afaBuchungNeu.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(fibuBuchung.Datum);
				// In a short fiscal year the booking in its last month is dated at zr.Ende.
				// Otherwise it takes the end of the AfaMonat containing the Fibu date, or the
				// calendar month end if zr has none, e.g. 2023-03-14 gives 2023-03-31.
				if (zr.IsRumpfWirtschaftsgjahr && fibuBuchung.Datum.Month == zr.Ende.Month)
					afaBuchungNeu.Buchungsdatum = zr.Ende;
				else
				{
					AfaMonat fibuMonat = zr.AfaMonate.Find(fibuBuchung.Datum);
					if (fibuMonat == null)
						afaBuchungNeu.Buchungsdatum = new DateTime(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month, DateTime.DaysInMonth(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month));
					else
						afaBuchungNeu.Buchungsdatum = fibuMonat.Ende;
				}
				// When the new booking falls in a different period than the base, the base's
				// current AHK becomes the original AHK; within the same period the stored value is
				// passed on.
				if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaBuchungNeu.Buchungsdatum, afaBuchung.Buchungsdatum))
					afaBuchungNeu.AHKUrspruenglich = afaBuchung.AHK;
				else
					afaBuchungNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
				afaBuchungNeu.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
				afaBuchungNeu.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
				afaBuchungNeu.Buchungsherkunft = fibuBuchung.BuchungsArt;
				afaBuchungNeu.Buchungstext = fibuBuchung.ErfText;
				afaBuchungNeu.IAB = afaBuchung.IAB;
				// Within the base's period the year-start book value is kept, taken from the
				// acquisition booking if the date lies in the acquisition period; in a new period
				// the base's current book value becomes the year-start value.
				if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchungNeu.Buchungsdatum, afaBuchung.Buchungsdatum))
				{
					if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, afaBuchungNeu.Buchungsdatum))
						afaBuchungNeu.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
					else
						afaBuchungNeu.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
				}
				else
				{
					afaBuchungNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
				}
				afaBuchungNeu.MonateRestnutzung = afaBuchung.MonateRestnutzung;
				// A transfer or disposal base passes its running and cumulative depreciation on
				// unchanged and sets the book value to 0; abgeschriebeneMonate is not set in this
				// branch.
				if (bUmbAbschr)
				{
					afaBuchungNeu.AfaGebucht = afaBuchung.AfaLaufend;
					afaBuchungNeu.AfaLaufend = afaBuchung.AfaLaufend;
					afaBuchungNeu.AfaKum = afaBuchung.AfaKum;
					afaBuchungNeu.Abschreibungsart = afaBuchung.Abschreibungsart;
					afaBuchungNeu.BuchwertAktuell = 0;
				}
				else
				{
					// Each strategy returns AfaLaufend and sets artAbschreibung and
					// abgeschriebeneMonate. For Folgejahre values not listed, including
					// Sofortabschreibung, AfaLaufend keeps its default and both fields keep their
					// earlier values.
					if (hgb.Folgejahre == ArtenAfa.Degressiv)
						afaBuchungNeu.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
					else if (hgb.Folgejahre == ArtenAfa.Linear)
					{
						// Linear assets marked IsPoolGwg use the separate pool calculation.
						if (!wg.AktuelleAfaArtHb.IsPoolGwg)
							afaBuchungNeu.AfaLaufend = Linear.GetAbschreibung(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
						else
							afaBuchungNeu.AfaLaufend = Linear.GetAbschreibungPoolGwg(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
					}
					else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
						afaBuchungNeu.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
					else if (hgb.Folgejahre == ArtenAfa.Leistung)
						afaBuchungNeu.AfaLaufend = Leistung.GetAbschreibung(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

					// Prüfung neben der Umbuchung gibt es noch MonateRestnutzung==0
					// Rest aus Zugang im alten WJ wird 2011 und folgend wieder normal abgeschrieben, wenn der Besitzübergang erst im neuen WJ ist
					if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang && abgeschriebeneMonate == 0 && afaBuchung.MonateRestnutzung > 0)
					{
						// When the strategy wrote off no months for a Zugang that still has
						// remaining life, AfaLaufend is rebuilt as the sum of AfaLaufend over all
						// Zugang bookings in the calendar month of the base date, and the same
						// amounts are added to AfaGebucht.
						afaBuchungNeu.AfaLaufend = 0;
						foreach (AfaBuchung buchung in wg.BuchungHbCollection.GetZeitraumsBuchungen(new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month, 1),
							new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month))))
						{
							if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
							{
								afaBuchungNeu.AfaLaufend += buchung.AfaLaufend;
								afaBuchungNeu.AfaGebucht += buchung.AfaLaufend;
							}
						}
					}
					else if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Buchung7202Korrektur && fibuBuchung.IsKorrektur && fibuBuchung.AfaGebucht > 0)
					{
						// When the acquisition booking in the Sb set is a 7202 correction and the
						// Fibu correction carries a positive AfaGebucht, that amount is taken as
						// booked depreciation instead of AfaLaufend.
						afaBuchungNeu.AfaGebucht = fibuBuchung.AfaGebucht;
					}
					else
					{
						afaBuchungNeu.AfaGebucht = afaBuchungNeu.AfaLaufend;
					}
					afaBuchungNeu.Abschreibungsart = artAbschreibung;
				}

				// For an Aufholung booking the catch-up amount recorded in zr is added on top of
				// the booked depreciation.
				if (afaBuchungNeu.Buchungsherkunft == Buchungsarten.Aufholung)
					afaBuchungNeu.AfaGebucht += wg.GetBuchungHbAufholbetrag(zr.Beginn, zr.Ende);
				// Reduces the remaining life by the months the strategy reported; a negative
				// result is raised to 0 further down.
				afaBuchungNeu.MonateRestnutzung -= abgeschriebeneMonate;
				// For Leistung the net amount of the Fibu booking is not taken as außerplanmäßige
				// AfA.
				if (hgb.Folgejahre != ArtenAfa.Leistung)
					afaBuchungNeu.AusserPlanAfA = fibuBuchung.NettoBetrag;

				if (!bUmbAbschr)
				{
					// Cumulative and book values are recalculated for any base other than Zugang,
					// and for a Zugang only when the new booking is dated at zr.Ende; a Zugang
					// dated earlier carries the base values over.
					if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang && afaBuchungNeu.Buchungsdatum == zr.Ende ||
						afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang)
					{
						// Zugang with TeilwertAktMonat dated in the last month of zr: the
						// cumulative depreciation stays and only the außerplanmäßige AfA lowers
						// the book value.
						if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang && afaBuchung.TeilwertAktMonat && afaBuchung.Buchungsdatum >= new DateTime(zr.Ende.Year, zr.Ende.Month, 1) && afaBuchung.Buchungsdatum <= zr.Ende && afaBuchungNeu.Buchungsdatum == zr.Ende)
						{
							afaBuchungNeu.AfaKum = afaBuchung.AfaKum;
							afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell - afaBuchungNeu.AusserPlanAfA;
						}
						else
						{
							// Example: AfaKum 1000, AfaLaufend 200 and AusserPlanAfA 50 give
							// AfaKum 1250; a base book value of 800 then gives 550.
							afaBuchungNeu.AfaKum = afaBuchung.AfaKum + afaBuchungNeu.AfaLaufend + afaBuchungNeu.AusserPlanAfA;
							if (lastChange == null || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangUmbuchung)
							{
								afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell - afaBuchungNeu.AfaLaufend - afaBuchungNeu.AusserPlanAfA;
							}
							else
							{
								afaBuchungNeu.BuchwertAktuell = lastChange.BuchwertAktuell - afaBuchungNeu.AfaLaufend - afaBuchungNeu.AusserPlanAfA + afaBuchungNeu.Zugang;
							}
							// A negative book value is replaced according to hgb.LetztesJahr, not
							// the erinnerung parameter: 0 without a reminder value or with
							// Restwert, 1.00 with a euro reminder value, and the manual residual
							// value of wg for Manuell.
							if (afaBuchungNeu.BuchwertAktuell < 0)
							{
								switch (hgb.LetztesJahr)
								{
									case AfaErinnerungswert.OhneErinnerungswert:
									case AfaErinnerungswert.MitRestwert:
										afaBuchungNeu.BuchwertAktuell = 0.00M;
										break;
									case AfaErinnerungswert.MitErinnerungswertEUR:
										afaBuchungNeu.BuchwertAktuell = 1.00M;
										break;
									case AfaErinnerungswert.Manuell:
										afaBuchungNeu.BuchwertAktuell = wg.ManuellerRestbuchwertHB;
										break;
								}
							}
						}

						afaBuchungNeu.RestbuchwertEndeW = afaBuchungNeu.BuchwertAktuell;
					}
					else
					{
						afaBuchungNeu.AfaKum = afaBuchung.AfaKum;
						afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell;
						afaBuchungNeu.RestbuchwertEndeW = afaBuchung.RestbuchwertEndeW;
					}
				}
				// Special depreciation values pass unchanged from the base; transfer, addition and
				// write-up amounts are reset to 0 only after the earlier sums used Zugang.
				afaBuchungNeu.SonderafaGebucht = afaBuchung.SonderafaGebucht;
				afaBuchungNeu.SonderafaGesamt = afaBuchung.SonderafaGesamt;
				afaBuchungNeu.SonderafaRest = afaBuchung.SonderafaRest;
				afaBuchungNeu.SonderafaStichtag = afaBuchung.SonderafaStichtag;
				afaBuchungNeu.Umbuchung = 0;
				afaBuchungNeu.Wirtschaftsgut = wg;
				afaBuchungNeu.Zugang = 0;
				afaBuchungNeu.ZuschreibungenWj = 0;
				afaBuchungNeu.BilanzBuchung = fibuBuchung.BilanzBuchung;

				if (afaBuchungNeu.MonateRestnutzung < 0)
					afaBuchungNeu.MonateRestnutzung = 0;

				// Nur bei laufender Abschreibung und Umbuchungen buchen
				if (afaBuchungNeu.AfaLaufend > -1 || bUmbAbschr)
					wg.AddAfaBuchungHb(afaBuchungNeu);
			}
		}

		/// <summary>
		/// Same flow as CreateAbschreibungHB for a booking of type BuchungOhneAfA. It differs in
		/// the steps commented below: no Umbuchung is kept through the catch-up, no
		/// KorrekturZugangAb step, a single step back, no Umbuchung lookup for lastChange, no
		/// Jahresleistung deduction, and no floor on the book value.
		/// </summary>
		private void CreateKalkAbschreibungHB(AfaBuchung afaBuchung,
			AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr,
			AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
		{
			if (afaBuchung != null)
			{
				// Besides the conditions of the HB method, the catch-up here also requires that no
				// normal Kalk HB depreciation exists at the end of the previous period.
				if (afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr) != null && hgb.Folgejahre != ArtenAfa.Sofortabschreibung &&
					!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungHb.Buchungsdatum) &&
					wg.AbschreibungHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null &&
					wg.AbschreibungKalkHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr).Ende, Buchungsarten.Normal) == null)
				{
					afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
					if (afaBuchung == null) return;
				}

				AfaBuchung lastChange = null;
				bool bUmbAbschr = false;

				if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachholung ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
				{
					// Only one step back to the last booking before the base date is taken, so the
					// new base may itself still be dated after the Fibu date.
					if (fibuBuchung.Datum < afaBuchung.Buchungsdatum)
						afaBuchung = wg.LetzteBuchungHb(afaBuchung.Buchungsdatum.AddDays(-1));
				}

				// Only Umbuchung and Abgang count as a transfer or disposal here; a negative
				// ZugangUmbuchung does not.
				if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
				{
					if (afaBuchung.Buchungsdatum <= fibuBuchung.Datum)
						bUmbAbschr = true;
				}

				if (
					fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zugang ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffungsbuchung ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZAbAfA ||
					afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholungsbuchung)
				{
					// lastChange is always the last AHK-reducing Zugang in zr; either condition
					// leads to the same lookup.
					lastChange = wg.GetLastZugangHbMinderungAHK(zr.Beginn, zr.Ende);
				}

				if ((fibuBuchung.Datum.Date == new DateTime(zr.Beginn.Year, zr.Beginn.Month, DateTime.DaysInMonth(zr.Beginn.Year, zr.Beginn.Month))))
				{
					lastChange = wg.GetLastZugangHbMinderungAHK(zr.Beginn, zr.Ende);
				}

				AfaBuchung afaBuchungNeu = new AfaBuchung
				{
					Abgang = 0,
					AendBetriebsprueferAHK = 0,
					AendBetriebsprueferRN = 0,
					AfaAbgaengeWj = 0,
					AfaBeginnWj = afaBuchung.AfaBeginnWj,
					AfaBuchungsart = AfaWgBuchungsart.BuchungOhneAfA,
					AfaEndeWj = afaBuchung.AfaEndeWj,
					Jahresleistung = fibuBuchung.Jahresleistung
				};

				if (lastChange == null || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangUmbuchung)
				{
					afaBuchungNeu.AHK = afaBuchung.AHK + afaBuchungNeu.Zugang;
					if (wg.HasAlternativeAhkHb)
					{
						// Unlike the HB method, only the new booking receives the alternative AHK;
						// the base is not changed.
						afaBuchungNeu.AHKAlternativ = afaBuchung.AHKAlternativ + afaBuchungNeu.Zugang;
					}

					// Restleistung is copied without deducting Jahresleistung.
					afaBuchungNeu.Restleistung = afaBuchung.Restleistung;
					afaBuchungNeu.Gesamtleistung = afaBuchung.Gesamtleistung;
					afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell;
				}
				else
				{
					afaBuchungNeu.AHK = lastChange.AHK + afaBuchungNeu.Zugang;
					if (wg.HasAlternativeAhkHb)
					{
						afaBuchungNeu.AHKAlternativ = lastChange.AHKAlternativ + afaBuchungNeu.Zugang;
					}

					afaBuchungNeu.Restleistung = lastChange.Restleistung;
					afaBuchungNeu.Gesamtleistung = lastChange.Gesamtleistung;
					afaBuchungNeu.BuchwertAktuell = lastChange.BuchwertAktuell;
				}

				afaBuchungNeu.RestbuchwertBeginnWj = afaBuchungNeu.BuchwertAktuell;
				afaBuchungNeu.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(fibuBuchung.Datum);
				if (zr.IsRumpfWirtschaftsgjahr && fibuBuchung.Datum.Month == zr.Ende.Month)
					afaBuchungNeu.Buchungsdatum = zr.Ende;
				else
				{
					AfaMonat fibuMonat = zr.AfaMonate.Find(fibuBuchung.Datum);
					if (fibuMonat == null)
						afaBuchungNeu.Buchungsdatum = new DateTime(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month, DateTime.DaysInMonth(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month));
					else
						afaBuchungNeu.Buchungsdatum = fibuMonat.Ende;
				}
				// Same rule as in the HB method: the base's AHK becomes the original AHK only when
				// the new booking falls in a different period.
				if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaBuchungNeu.Buchungsdatum, afaBuchung.Buchungsdatum))
					afaBuchungNeu.AHKUrspruenglich = afaBuchung.AHK;
				else
					afaBuchungNeu.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
				afaBuchungNeu.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
				afaBuchungNeu.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
				afaBuchungNeu.Buchungsherkunft = fibuBuchung.BuchungsArt;
				afaBuchungNeu.Buchungstext = fibuBuchung.ErfText;
				afaBuchungNeu.IAB = afaBuchung.IAB;
				if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchungNeu.Buchungsdatum, afaBuchung.Buchungsdatum))
				{
					if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, afaBuchungNeu.Buchungsdatum))
						afaBuchungNeu.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
					else
						afaBuchungNeu.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
				}
				else
				{
					afaBuchungNeu.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
				}
				afaBuchungNeu.MonateRestnutzung = afaBuchung.MonateRestnutzung;
				// The book value is not set to 0 here; it keeps the value copied from the base or
				// lastChange, and RestbuchwertEndeW is not set because the recalculation below is
				// skipped.
				if (bUmbAbschr)
				{
					afaBuchungNeu.AfaGebucht = afaBuchung.AfaLaufend;
					afaBuchungNeu.AfaLaufend = afaBuchung.AfaLaufend;
					afaBuchungNeu.AfaKum = afaBuchung.AfaKum;
					afaBuchungNeu.Abschreibungsart = afaBuchung.Abschreibungsart;
				}
				else
				{
					if (hgb.Folgejahre == ArtenAfa.Degressiv)
						afaBuchungNeu.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
					else if (hgb.Folgejahre == ArtenAfa.Linear)
					{
						if (!wg.AktuelleAfaArtHb.IsPoolGwg)
							afaBuchungNeu.AfaLaufend = Linear.GetAbschreibung(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
						else
							afaBuchungNeu.AfaLaufend = Linear.GetAbschreibungPoolGwg(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
					}
					else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
						afaBuchungNeu.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
					else if (hgb.Folgejahre == ArtenAfa.Leistung)
						afaBuchungNeu.AfaLaufend = Leistung.GetAbschreibung(afaBuchung, afaBuchungNeu, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

					// Prüfung neben der Umbuchung gibt es noch MonateRestnutzung==0
					// Rest aus Zugang im alten WJ wird 2011 und folgend wieder normal abgeschrieben, wenn der Besitzübergang erst im neuen WJ ist
					if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang && abgeschriebeneMonate == 0)
					{
						afaBuchungNeu.AfaLaufend = 0;
						foreach (AfaBuchung buchung in wg.BuchungHbCollection.GetZeitraumsBuchungen(new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month, 1),
							new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month))))
						{
							if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
							{
								afaBuchungNeu.AfaLaufend += buchung.AfaLaufend;
								afaBuchungNeu.AfaGebucht += buchung.AfaLaufend;
							}
						}
					}
					else if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Buchung7202Korrektur && fibuBuchung.IsKorrektur && fibuBuchung.AfaGebucht > 0)
					{
						afaBuchungNeu.AfaGebucht = fibuBuchung.AfaGebucht;
					}
					else
					{
						afaBuchungNeu.AfaGebucht = afaBuchungNeu.AfaLaufend;
					}
					afaBuchungNeu.Abschreibungsart = artAbschreibung;
				}

				if (afaBuchungNeu.Buchungsherkunft == Buchungsarten.Aufholung)
					afaBuchungNeu.AfaGebucht += wg.GetBuchungHbAufholbetrag(zr.Beginn, zr.Ende);
				afaBuchungNeu.MonateRestnutzung -= abgeschriebeneMonate;
				if (hgb.Folgejahre != ArtenAfa.Leistung)
					afaBuchungNeu.AusserPlanAfA = fibuBuchung.NettoBetrag;

				if (!bUmbAbschr)
				{
					if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang && afaBuchungNeu.Buchungsdatum == zr.Ende ||
						afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang)
					{
						if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang && afaBuchung.TeilwertAktMonat && afaBuchung.Buchungsdatum >= new DateTime(zr.Ende.Year, zr.Ende.Month, 1) && afaBuchung.Buchungsdatum <= zr.Ende && afaBuchungNeu.Buchungsdatum == zr.Ende)
						{
							afaBuchungNeu.AfaKum = afaBuchung.AfaKum;
							afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell - afaBuchungNeu.AusserPlanAfA;
						}
						else
						{
							// Example: AfaKum 1000, AfaLaufend 200 and AusserPlanAfA 50 give
							// AfaKum 1250. A negative book value is stored as is, since this
							// method has no reminder value switch.
							afaBuchungNeu.AfaKum = afaBuchung.AfaKum + afaBuchungNeu.AfaLaufend + afaBuchungNeu.AusserPlanAfA;
							if (lastChange == null || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangUmbuchung)
							{
								afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell - afaBuchungNeu.AfaLaufend - afaBuchungNeu.AusserPlanAfA;
							}
							else
							{
								afaBuchungNeu.BuchwertAktuell = lastChange.BuchwertAktuell - afaBuchungNeu.AfaLaufend - afaBuchungNeu.AusserPlanAfA + afaBuchungNeu.Zugang;
							}
						}

						afaBuchungNeu.RestbuchwertEndeW = afaBuchungNeu.BuchwertAktuell;
					}
					else
					{
						afaBuchungNeu.AfaKum = afaBuchung.AfaKum;
						afaBuchungNeu.BuchwertAktuell = afaBuchung.BuchwertAktuell;
						afaBuchungNeu.RestbuchwertEndeW = afaBuchung.RestbuchwertEndeW;
					}
				}
				afaBuchungNeu.SonderafaGebucht = afaBuchung.SonderafaGebucht;
				afaBuchungNeu.SonderafaGesamt = afaBuchung.SonderafaGesamt;
				afaBuchungNeu.SonderafaRest = afaBuchung.SonderafaRest;
				afaBuchungNeu.SonderafaStichtag = afaBuchung.SonderafaStichtag;
				afaBuchungNeu.Umbuchung = 0;
				afaBuchungNeu.Wirtschaftsgut = wg;
				afaBuchungNeu.Zugang = 0;
				afaBuchungNeu.ZuschreibungenWj = 0;
				afaBuchungNeu.BilanzBuchung = fibuBuchung.BilanzBuchung;

				// The remaining life is kept at 0 or above, matching the HB method.
				if (afaBuchungNeu.MonateRestnutzung < 0)
					afaBuchungNeu.MonateRestnutzung = 0;

				// Nur bei laufender Abschreibung und Umbuchungen buchen
				if (afaBuchungNeu.AfaLaufend > -1 || bUmbAbschr)
					wg.AddAfaBuchungHb(afaBuchungNeu);
			}
		}

	}
}
