/*
 * Builds the handelsbilanz (HB) depreciation plan rows for wg. Existing non-deleted bookings are
 * copied into rows first. When a forecast applies, a loop then projects one period at a time from
 * the latest booking. Each pass fills a new AfaBuchung through the Degressiv, Linear or
 * DegressivLinear strategy chosen by hgb.Folgejahre, and that booking becomes the basis for the
 * next pass. The strategies share the fields artAbschreibung, abgeschriebeneMonate,
 * bemessungsgrundlage and bemessungsgrundlageLin by ref, and past the last known period whole
 * years are appended through wg.StammMandant. SetZeitraumsdaten resolves the period and next
 * booking date for a single booking, keeping any periods it invents in a list the caller supplies.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.StammdatenLib;
using Vallalia.Applicationservices;
using Vallalia.TORDEREL;

namespace Vallalia.Anlag.Lib;

internal partial class Abschreibung
{
	/// <summary>
	/// Returns the rows and, as side effects, refills wg.PlanBuchungenHb and leaves
	/// wg.TemporaereBasisbuchungHb on the last projected booking. It reads
	/// AnschaffungsbuchungHb.Buchungsdatum directly, so an acquisition booking must exist.
	/// </summary>
	private List<AfaAbschreibungsZeile> BerechneHB(bool mitPrognose, bool monatsberechnung)
	{
		// A monthly calculation goes to BerechneHbMonatlich unless Folgejahre is already
		// _Monatliche; only that case follows the yearly path below.
		if (monatsberechnung && hgb.Folgejahre != ArtenAfa._Monatliche)
		{
			return BerechneHbMonatlich(null);
		}
		List<AfaAbschreibungsZeile> list = new List<AfaAbschreibungsZeile>();
		// PlanBuchungenHb is cleared so that repeated calls rebuild it rather than append
		// duplicates; it later receives both copied and forecast rows.
		wg.PlanBuchungenHb.Clear();
		AfaAbschreibungsZeile afaAbschreibungsZeile = null;
		// Holds the latest booking date among the kinds that may serve as the forecast basis; it
		// is passed to LetzteBuchungHb after the loop.
		DateTime dateTime = DateTime.MinValue;
		AfaBuchung afaBuchung2 = null;
		AfaBuchung anschaffungsbuchungHb = wg.AnschaffungsbuchungHb;
		AfaBuchung afaBuchung3 = null;
		// This is the acquisition period, handed unchanged to every strategy call in the loop.
		AfaZeitraum zeitraumByDate = afaMandant.ZeitraumCollection.GetZeitraumByDate(wg.AnschaffungsbuchungHb.Buchungsdatum);
		// Counts the periods appended beyond the last existing one, so each new period is shifted
		// by one more year and numbered one higher.
		int angehaengteJahre = 0;
		bool changed = false;
		decimal planJahresabschreibungDeg = default(decimal);
		foreach (AfaBuchung buchungenHb in wg.BuchungenHb)
		{
			if (buchungenHb.Geloescht)
			{
				continue;
			}
			// Changed is saved and restored so that assigning Wirtschaftsgut leaves the booking's
			// Changed state as it was before.
			changed = buchungenHb.Changed;
			buchungenHb.Wirtschaftsgut = wg;
			buchungenHb.Changed = changed;
			AfaAbschreibungsZeile afaAbschreibungsZeile2 = new AfaAbschreibungsZeile(buchungenHb, wg);
			wg.PlanBuchungenHb.Add(afaAbschreibungsZeile2);
			list.Add(afaAbschreibungsZeile2);
			// Planned bookings and AfaUnterjaehrigeVollUmbuchungNutzungsdauerVollAbschreibung
			// bookings never advance the basis date. A later planned booking therefore cannot
			// become the starting point of the forecast.
			if (dateTime < buchungenHb.Buchungsdatum && buchungenHb.AfaBuchungsart != AfaWgBuchungsart.AfaUnterjaehrigeVollUmbuchungNutzungsdauerVollAbschreibung && buchungenHb.AfaBuchungsart != AfaWgBuchungsart.AfaPlanmaessig)
			{
				dateTime = buchungenHb.Buchungsdatum;
			}
		}
		// Children of a pool using Methode2 get only their recorded rows, with no forecast.
		if (wg.HasParent && wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
		{
			return list;
		}
		// With no basis booking there is nothing to project from.
		afaBuchung2 = wg.LetzteBuchungHb(dateTime);
		if (afaBuchung2 == null)
		{
			return list;
		}
		// Without recorded changes, no forecast is made when it was not requested, no months
		// remain, the asset is written off at once, or the method is monthly.
		if ((wg.ChangesCollection == null || (wg.ChangesCollection != null && wg.ChangesCollection.Count == 0)) && (!mitPrognose || afaBuchung2.MonateRestnutzung == 0 || anschaffungsbuchungHb.Abschreibungsart == ArtenAfa.Sofortabschreibung || hgb.Folgejahre == ArtenAfa._Monatliche))
		{
			return list;
		}
		// Monthly plans with months left also stop here, even when changes exist.
		if (hgb.Folgejahre == ArtenAfa._Monatliche && afaBuchung2.MonateRestnutzung > 0)
		{
			return list;
		}
		// Reset so that a run that stops before its first pass leaves no stale projected booking
		// behind.
		wg.TemporaereBasisbuchungHb = null;
		DateTime dateTime2 = DateTime.MinValue;
		AfaWirtschaftsgutChanges afaWirtschaftsgutChanges = null;
		if (wg.ChangesCollection != null && wg.ChangesCollection.Count > 0)
		{
			// A HB remaining-life change in effect at or before the basis date and not yet linked
			// to it is applied to the basis now, so the first pass already uses the new months.
			afaWirtschaftsgutChanges = wg.GetChangeAtZeitpunkt(afaBuchung2.Buchungsdatum, DateTime.MaxValue);
			if (afaWirtschaftsgutChanges != null && (afaWirtschaftsgutChanges.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb && afaBuchung2.WirtschaftsgutChangeId != ((BaseObject)afaWirtschaftsgutChanges).Id && afaWirtschaftsgutChanges.GeaendertAb <= afaBuchung2.Buchungsdatum)
			{
				afaBuchung2.WirtschaftsgutChange = afaWirtschaftsgutChanges;
				afaBuchung2.MonateRestnutzung = afaWirtschaftsgutChanges.ChangedRndHb;
			}
		}
		int monateImWj = 0;
		// Read once before the loop. With a maximum of 10, the appended periods get 11, 12 and so
		// on.
		uint maxZeitraumnummer = afaMandant.ZeitraumCollection.MaxZeitraumnummer;
		// Runs while months and a positive book value remain. It also runs when a pending RndHb
		// change dated on or after the basis exists while the months are zero, so a later
		// extension can restart depreciation. Each pass adds at most one row.
		while ((afaBuchung2.MonateRestnutzung > 0 && afaBuchung2.BuchwertAktuell > decimal.Zero) || (afaWirtschaftsgutChanges != null && ((afaWirtschaftsgutChanges.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb && afaWirtschaftsgutChanges.GeaendertAb >= afaBuchung2.Buchungsdatum && afaBuchung2.MonateRestnutzung == 0)))
		{
			// By default the row is dated at the end of the basis booking's own period.
			AfaZeitraum aktPrognoseZr = afaMandant.ZeitraumCollection.GetZeitraumByDate(afaBuchung2.Buchungsdatum);
			if (aktPrognoseZr != null)
			{
				dateTime2 = aktPrognoseZr.Ende;
				monateImWj = aktPrognoseZr.MonateImWirtschaftsjahr;
			}
			// Only these kinds move the forecast into a following period; other kinds, such as an
			// acquisition, are projected within their own period.
			if (afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaSonderAfaWertaufholungBeginndatumVollAbschreibung || afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaZeitraumumstellungVollAbschreibung || afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaNachtraeglicheAnschaffungskostenVollAbschreibung || afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaPlanmaessig)
			{
				// Past the last period, only a full 12-month, non-short last period is rolled
				// forward by whole years. For example, 2030-01-01..2030-12-31 with
				// angehaengteJahre 1 gives 2031-01-01..2031-12-31; a short last period ends the
				// forecast.
				if (aktPrognoseZr == null)
				{
					AfaZeitraum letzterZeitraum = afaMandant.ZeitraumCollection.GetLetztenZeitraum();
					monateImWj = letzterZeitraum.MonateImWirtschaftsjahr;
					if (letzterZeitraum.IsRumpfWirtschaftsgjahr || monateImWj < 12)
					{
						return list;
					}
					angehaengteJahre++;
					int zeitraumNummer = (int)(maxZeitraumnummer + angehaengteJahre);
					DateTime dateTime5 = letzterZeitraum.Beginn.AddYears(angehaengteJahre);
					DateTime dateTime6 = letzterZeitraum.Ende;
					aktPrognoseZr = new AfaZeitraum((uint)zeitraumNummer, dateTime5, dateTime6.AddYears(angehaengteJahre));
					wg.StammMandant.AddAfaZeitraum(aktPrognoseZr, true);
					dateTime2 = aktPrognoseZr.Ende;
				}
				else
				{
					// A basis on the last day of its period means that period is finished, so the
					// period starting the next day is used.
					if (afaBuchung2.Buchungsdatum == aktPrognoseZr.Ende)
					{
						aktPrognoseZr = afaMandant.ZeitraumCollection.GetZeitraumByDate(afaBuchung2.Buchungsdatum.AddDays(1.0));
					}
					else
					{
						dateTime2 = afaBuchung2.Buchungsdatum.AddMonths(1);
					}
					// Same roll-forward rule as above when no later period exists.
					if (aktPrognoseZr == null)
					{
						AfaZeitraum letztenZeitraum = afaMandant.ZeitraumCollection.GetLetztenZeitraum();
						monateImWj = letztenZeitraum.MonateImWirtschaftsjahr;
						if (letztenZeitraum.IsRumpfWirtschaftsgjahr)
						{
							return list;
						}
						if (monateImWj < 12)
						{
							return list;
						}
						angehaengteJahre++;
						int zeitraumNummer = (int)(maxZeitraumnummer + angehaengteJahre);
						DateTime dateTime3 = letztenZeitraum.Beginn.AddYears(angehaengteJahre);
						DateTime dateTime4 = letztenZeitraum.Ende;
						aktPrognoseZr = new AfaZeitraum((uint)zeitraumNummer, dateTime3, dateTime4.AddYears(angehaengteJahre));
						wg.StammMandant.AddAfaZeitraum(aktPrognoseZr, true);
					}
					dateTime2 = aktPrognoseZr.Ende;
				}
			}
			// Reached for the non-advancing kinds whose date lies in no period; the forecast ends.
			if (aktPrognoseZr == null)
			{
				return list;
			}
			// The strategies fill this fresh booking, the row wraps it, and it becomes the basis
			// for the next pass.
			afaBuchung3 = new AfaBuchung();
			afaAbschreibungsZeile = new AfaAbschreibungsZeile(afaBuchung3, wg);
			afaAbschreibungsZeile.AHKAbzugsbetrag = wg.AnschaffungsbuchungHb.AHKAbzugsbetrag;
			afaAbschreibungsZeile.AbgangWj = decimal.Zero;
			afaAbschreibungsZeile.AenderungBpAHK = decimal.Zero;
			afaAbschreibungsZeile.AenderungBpRN = 0;
			afaAbschreibungsZeile.AfaAbgaengeWj = decimal.Zero;
			afaAbschreibungsZeile.AfaBeginnWj = afaBuchung2.AfaBeginnWj;
			afaAbschreibungsZeile.AfaBuchungsart = AfaWgBuchungsart.Abschreibung;
			afaAbschreibungsZeile.AfaEndeWj = afaBuchung2.AfaEndeWj;
			// Takes the months before this pass; abgeschriebeneMonate is subtracted further down.
			afaAbschreibungsZeile.MonateRestnutzung = afaBuchung2.MonateRestnutzung;
			afaAbschreibungsZeile.RestbuchwertAktuell = afaBuchung2.BuchwertAktuell;
			afaAbschreibungsZeile.AHKAlternativ = afaBuchung2.AHKAlternativ;
			afaAbschreibungsZeile.ZrNr = (int)aktPrognoseZr.Nummer;
			// When the basis has run out but a remaining-life change takes effect by the period
			// end, the row is dated at the period end and the basis takes the change's months.
			if (afaWirtschaftsgutChanges != null && (afaWirtschaftsgutChanges.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb && afaWirtschaftsgutChanges.GeaendertAb <= dateTime2 && afaBuchung2.MonateRestnutzung == 0)
			{
				afaAbschreibungsZeile.Buchungsdatum = dateTime2;
				afaBuchung2.WirtschaftsgutChange = afaWirtschaftsgutChanges;
				afaBuchung2.MonateRestnutzung = afaWirtschaftsgutChanges.ChangedRndHb;
			}
			// With 1 to 11 months left on a non-GWG, non-pool asset, the row is dated where the
			// useful life ends, capped at the period end.
			if (afaAbschreibungsZeile.MonateRestnutzung < 12 && afaAbschreibungsZeile.MonateRestnutzung > 0 && !wg.AktuelleAfaArtHb.IsGWG && !wg.AktuelleAfaArtHb.IsPoolGwg)
			{
				if (afaBuchung2.Id == wg.AnschaffungsbuchungHb.Id)
				{
					// One month left: the row falls at the end of that month. For example, a basis
					// of 2024-03-15 gives 2024-03-31, taken from the basis date for the two
					// full-booking kinds and from BeginnAbschreibung otherwise.
					if (afaAbschreibungsZeile.MonateRestnutzung == 1)
					{
						if (afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaNutzungsdauerVollUmbuchung || afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaBilanzverkuerzungVollAbschreibung)
						{
							afaAbschreibungsZeile.Buchungsdatum = new DateTime(afaBuchung2.Buchungsdatum.Year, afaBuchung2.Buchungsdatum.Month, DateTime.DaysInMonth(afaBuchung2.Buchungsdatum.Year, afaBuchung2.Buchungsdatum.Month));
						}
						else
						{
							afaAbschreibungsZeile.Buchungsdatum = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
						}
						if (afaAbschreibungsZeile.Buchungsdatum > aktPrognoseZr.Ende)
						{
							afaAbschreibungsZeile.Buchungsdatum = aktPrognoseZr.Ende;
						}
					}
					else
					{
						// The remaining months are added to the basis date and the result moved to
						// the month end. For example, 2024-03-10 plus 5 months gives 2024-08-31,
						// or 2024-07-31 when a NutzungsdauerVollUmbuchung inside this period takes
						// one month off.
						int monateRestnutzung = afaAbschreibungsZeile.MonateRestnutzung;
						if (afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaNutzungsdauerVollUmbuchung && AfaZeitraum.IsDatuminZeitraum(aktPrognoseZr, afaBuchung2.Buchungsdatum))
						{
							monateRestnutzung--;
						}
						if (monateRestnutzung < 0)
						{
							monateRestnutzung = 0;
						}
						afaAbschreibungsZeile.Buchungsdatum = afaBuchung2.Buchungsdatum.AddMonths(monateRestnutzung);
						afaAbschreibungsZeile.Buchungsdatum = new DateTime(afaAbschreibungsZeile.Buchungsdatum.Year, afaAbschreibungsZeile.Buchungsdatum.Month, DateTime.DaysInMonth(afaAbschreibungsZeile.Buchungsdatum.Year, afaAbschreibungsZeile.Buchungsdatum.Month));
						if (afaAbschreibungsZeile.Buchungsdatum > aktPrognoseZr.Ende)
						{
							afaAbschreibungsZeile.Buchungsdatum = aktPrognoseZr.Ende;
						}
					}
				}
				else if (afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaAnschaffung || afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaUnterjaehrigeUmbuchungNutzungsdauerVollAbschreibung || afaBuchung2.AfaBuchungsart == AfaWgBuchungsart.AfaSonderAfaBeginndatum)
				{
					// Inside the acquisition period the row is dated at a month end, chosen by the
					// acquisition booking's kind as in the one-month case.
					if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, afaBuchung2.Buchungsdatum))
					{
						if (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AfaNutzungsdauerVollUmbuchung || wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AfaBilanzverkuerzungVollAbschreibung)
						{
							afaAbschreibungsZeile.Buchungsdatum = new DateTime(afaBuchung2.Buchungsdatum.Year, afaBuchung2.Buchungsdatum.Month, DateTime.DaysInMonth(afaBuchung2.Buchungsdatum.Year, afaBuchung2.Buchungsdatum.Month));
						}
						else
						{
							afaAbschreibungsZeile.Buchungsdatum = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
						}
						if (afaAbschreibungsZeile.Buchungsdatum > aktPrognoseZr.Ende)
						{
							afaAbschreibungsZeile.Buchungsdatum = aktPrognoseZr.Ende;
						}
					}
					else
					{
						// Outside it, the row is dated from the period start. For example, a start
						// of 2025-01-01 with 4 months gives 2025-04-30.
						afaAbschreibungsZeile.Buchungsdatum = aktPrognoseZr.Beginn.AddMonths(afaAbschreibungsZeile.MonateRestnutzung).AddDays(-1.0);
					}
				}
				else
				{
					// Other basis kinds add the remaining months to the basis date without moving
					// it to a month end, capped at the period end.
					afaAbschreibungsZeile.Buchungsdatum = afaBuchung2.Buchungsdatum.AddMonths(afaAbschreibungsZeile.MonateRestnutzung);
					if (afaAbschreibungsZeile.Buchungsdatum > aktPrognoseZr.Ende)
					{
						afaAbschreibungsZeile.Buchungsdatum = aktPrognoseZr.Ende;
					}
				}
			}
			else if (afaAbschreibungsZeile.MonateRestnutzung < 12 && wg.AktuelleAfaArtHb.IsGWG && hgb.Abschreibungsdauer == 1)
			{
				// A GWG written off over one period is dated at the end of the month in which
				// depreciation began.
				afaAbschreibungsZeile.Buchungsdatum = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));
				if (afaAbschreibungsZeile.Buchungsdatum > aktPrognoseZr.Ende)
				{
					afaAbschreibungsZeile.Buchungsdatum = aktPrognoseZr.Ende;
				}
			}
			else
			{
				// The usual case: with a year or more left, the row falls on the period end.
				afaAbschreibungsZeile.Buchungsdatum = dateTime2;
			}
			// A row in the basis booking's own period continues that period's opening values; a
			// row in a later period opens with the basis's current book value and AHK.
			if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaAbschreibungsZeile.Buchungsdatum, afaBuchung2.Buchungsdatum))
			{
				// The basis has no opening value, so one is derived.
				if (afaBuchung2.RestbuchwertBeginnWj == decimal.Zero)
				{
					// When acquisition falls in this same period, only the two full-booking kinds
					// open with the acquisition's book value; all others open at zero.
					if (wg.AnschaffungsbuchungHb != null && AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, wg.AnschaffungsbuchungHb.Buchungsdatum, afaBuchung2.Buchungsdatum))
					{
						if ((wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AfaNutzungsdauerVollUmbuchung && !wg.IsUnterjaehrigerAltbestandHb) || wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AfaBilanzverkuerzungVollAbschreibung)
						{
							afaAbschreibungsZeile.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.BuchwertAktuell;
						}
						else
						{
							afaAbschreibungsZeile.RestbuchwertBeginnWj = decimal.Zero;
						}
					}
					else
					{
						// Otherwise the previous period's planned booking is used when one exists,
						// else AbschreibungHb for that period, and failing both the basis book
						// value.
						AfaZeitraum previousZeitraum = afaMandant.ZeitraumCollection.GetPreviousZeitraum(aktPrognoseZr);
						if (previousZeitraum != null)
						{
							AfaBuchung afaBuchung4 = null;
							afaBuchung4 = ((!wg.CheckHasBuchung(previousZeitraum.Beginn, previousZeitraum.Ende, AfaWgBuchungsart.AfaPlanmaessig, BetrachtungBilanz.Handelsbilanz)) ? wg.AbschreibungHb(previousZeitraum) : wg.FindBuchungHb(previousZeitraum.Beginn, previousZeitraum.Ende, AfaWgBuchungsart.AfaPlanmaessig));
							if (afaBuchung4 != null)
							{
								afaAbschreibungsZeile.RestbuchwertBeginnWj = afaBuchung4.BuchwertAktuell;
							}
							else
							{
								afaAbschreibungsZeile.RestbuchwertBeginnWj = afaBuchung2.BuchwertAktuell;
							}
						}
						else
						{
							afaAbschreibungsZeile.RestbuchwertBeginnWj = afaBuchung2.BuchwertAktuell;
						}
					}
				}
				else
				{
					afaAbschreibungsZeile.RestbuchwertBeginnWj = afaBuchung2.RestbuchwertBeginnWj;
				}
				afaAbschreibungsZeile.AHKUrspruenglich = afaBuchung2.AHKUrspruenglich;
			}
			else
			{
				afaAbschreibungsZeile.RestbuchwertBeginnWj = afaBuchung2.BuchwertAktuell;
				afaAbschreibungsZeile.AHKUrspruenglich = afaBuchung2.AHK;
			}
			// Each strategy fills AfaLaufend and updates the shared ref fields that are read
			// below. If Folgejahre matches none of them, no call runs and those fields keep their
			// values from the previous pass.
			if (hgb.Folgejahre == ArtenAfa.Degressiv)
			{
				afaBuchung3.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung2, afaBuchung3, wg, hgb, aktPrognoseZr.Beginn, aktPrognoseZr.Ende, zeitraumByDate, ref artAbschreibung, ref abgeschriebeneMonate, ref bemessungsgrundlage, ref planJahresabschreibungDeg);
			}
			else if (hgb.Folgejahre == ArtenAfa.Linear)
			{
				if (!wg.AktuelleAfaArtHb.IsPoolGwg)
				{
					afaBuchung3.AfaLaufend = Linear.GetAbschreibung(afaBuchung2, afaBuchung3, wg, hgb, aktPrognoseZr.Beginn, aktPrognoseZr.Ende, zeitraumByDate, ref artAbschreibung, ref abgeschriebeneMonate, ref bemessungsgrundlage);
				}
				else
				{
					afaBuchung3.AfaLaufend = Linear.GetAbschreibungPoolGwg(afaBuchung2, afaBuchung3, wg, hgb, aktPrognoseZr.Beginn, aktPrognoseZr.Ende, zeitraumByDate, ref artAbschreibung, ref abgeschriebeneMonate, null, ref bemessungsgrundlage);
				}
			}
			else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
			{
				afaBuchung3.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung2, afaBuchung3, wg, hgb, aktPrognoseZr.Beginn, aktPrognoseZr.Ende, zeitraumByDate, ref artAbschreibung, ref abgeschriebeneMonate, ref bemessungsgrundlage, ref bemessungsgrundlageLin);
			}
			afaAbschreibungsZeile.ArtAbschreibung = artAbschreibung;
			// The mixed method reports through artAbschreibung which side applied, and the row
			// takes the matching base.
			if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
			{
				if (artAbschreibung == ArtenAfa.Linear)
				{
					afaAbschreibungsZeile.Bemessungsgrundlage = bemessungsgrundlageLin;
				}
				else
				{
					afaAbschreibungsZeile.Bemessungsgrundlage = bemessungsgrundlage;
				}
			}
			else
			{
				afaAbschreibungsZeile.Bemessungsgrundlage = bemessungsgrundlage;
			}
			// In monthly mode the months are set to zero before the subtraction below.
			if (hgb.Folgejahre == ArtenAfa._Monatliche && afaAbschreibungsZeile.MonateRestnutzung > 0)
			{
				afaAbschreibungsZeile.MonateRestnutzung = 0;
			}
			afaAbschreibungsZeile.AbzuschreibendeMonate = abgeschriebeneMonate;
			// For example, 30 months less 12 depreciated leaves 18 for the next pass.
			afaAbschreibungsZeile.MonateRestnutzung -= abgeschriebeneMonate;
			afaAbschreibungsZeile.AfaKumuliert = afaBuchung2.AfaKum + afaBuchung3.AfaLaufend;
			// For example, a basis book value of 10,000 less a current charge of 2,000 leaves
			// 8,000, which also becomes the current value.
			afaAbschreibungsZeile.RestbuchwertEndeWj = afaBuchung2.BuchwertAktuell - afaAbschreibungsZeile.AfaLfd;
			afaAbschreibungsZeile.RestbuchwertAktuell = afaAbschreibungsZeile.RestbuchwertEndeWj;
			afaAbschreibungsZeile.AHK = afaBuchung2.AHK;
			if (wg.HasAlternativeAhkHb)
			{
				afaAbschreibungsZeile.AHKAlternativ = afaBuchung2.AHKAlternativ;
			}
			if (wg.AlternativeAhkRemovedHb)
			{
				afaAbschreibungsZeile.AHKAlternativ = decimal.Zero;
			}
			afaAbschreibungsZeile.AnzahlKorrkturen = afaBuchung2.AnzahlKorrektur;
			afaAbschreibungsZeile.Buchungsherkunft = Buchungsarten.AfaOriginaerbuchung;
			afaAbschreibungsZeile.ErfNr = 0;
			afaAbschreibungsZeile.Iab = afaBuchung2.IAB;
			afaAbschreibungsZeile.IsPrognose = true;
			// Special depreciation data is carried only while the row is dated on or before the
			// basis's special-depreciation cutoff date.
			if (afaAbschreibungsZeile.Buchungsdatum <= afaBuchung2.SonderafaStichtag)
			{
				afaAbschreibungsZeile.SonderAfaGebucht = afaBuchung2.SonderafaGebucht;
				afaAbschreibungsZeile.SonderAfaGesamt = afaBuchung2.SonderafaGesamt;
				afaAbschreibungsZeile.SonderAfaRest = afaBuchung2.SonderafaRest;
				afaAbschreibungsZeile.SonderAfaStichtag = afaBuchung2.SonderafaStichtag;
			}
			afaAbschreibungsZeile.UmbuchungWj = decimal.Zero;
			afaAbschreibungsZeile.Wirtschaftsgut = wg;
			afaAbschreibungsZeile.ZugangWj = decimal.Zero;
			afaAbschreibungsZeile.ZuschreibungWj = decimal.Zero;
			// Set before the checks below, so even a rejected row leaves its booking here.
			wg.TemporaereBasisbuchungHb = afaBuchung3;
			// An AfaLfd of minus one, negative months or a negative book value ends the forecast
			// without adding this row.
			if (afaAbschreibungsZeile.AfaLfd == decimal.MinusOne || afaAbschreibungsZeile.MonateRestnutzung < 0 || afaAbschreibungsZeile.RestbuchwertAktuell < decimal.Zero)
			{
				return list;
			}
			// A zero charge while months and value remain, once more than 600 plan rows exist,
			// also ends the forecast; AfaZugang bases and assets using BeginnAbschreibungHb are
			// exempt.
			if (!wg.AktuelleAfaArtHb.IsPoolGwg && afaAbschreibungsZeile.AfaLfd == decimal.Zero && afaAbschreibungsZeile.MonateRestnutzung > 0 && afaAbschreibungsZeile.RestbuchwertAktuell > decimal.One && hgb.Folgejahre != ArtenAfa._Monatliche && !wg.UseBeginnAbschreibungHb && wg.PlanBuchungenHb.Count > 600 && afaBuchung2.AfaBuchungsart != AfaWgBuchungsart.AfaZugang)
			{
				return list;
			}
			// The projected booking becomes the basis for the next pass unless a planned booking
			// takes over below.
			afaBuchung2 = afaBuchung3;
			wg.PlanBuchungenHb.Add(afaAbschreibungsZeile);
			// When a recorded planned booking sits on this period's end, the forecast row is
			// placed before it and the planned booking's Basisbuchung continues the chain. A match
			// at index 0 is appended instead.
			int planIndex = list.FindIndex((AfaAbschreibungsZeile f) => f.Buchungsdatum == aktPrognoseZr.Ende && f.AfaBuchungsart == AfaWgBuchungsart.AfaPlanmaessig);
			if (planIndex > 0)
			{
				list.Insert(planIndex, afaAbschreibungsZeile);
				afaBuchung2 = list.Find((AfaAbschreibungsZeile f) => f.Buchungsdatum == aktPrognoseZr.Ende && f.AfaBuchungsart == AfaWgBuchungsart.AfaPlanmaessig).Basisbuchung;
			}
			else
			{
				list.Add(afaAbschreibungsZeile);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the period for afaBuchung and sets neueBuchungDatum by ref. Missing periods for the
	/// advancing kinds are found in or added to lstTempZeitraeume, with countTempZr counting them.
	/// A booking on a period's last day is stored in temporaereBasisbuchung.
	/// </summary>
	private AfaZeitraum SetZeitraumsdaten(bool monatsberechnung, List<AfaZeitraum> lstTempZeitraeume, AfaBuchung afaBuchung, AfaBuchung buch, ref AfaBuchung temporaereBasisbuchung, ref int countTempZr, ref DateTime neueBuchungDatum)
	{
		AfaZeitraum afaZeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(afaBuchung.Buchungsdatum);
		if (afaZeitraum != null)
		{
			if (monatsberechnung)
			{
				// Monthly mode dates these kinds at the end of their own month and all other kinds
				// at the end of the next month. For example, 2024-01-15 gives 2024-02-29.
				if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AfaKeine || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AfaNutzungsdauerVollUmbuchung || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AfaBilanzverkuerzungVollAbschreibung || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AfaUmbuchungVollAbschreibung || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AfaSonderAfaAusserplanmaessig)
				{
					neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month));
				}
				else
				{
					neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
				}
			}
			else
			{
				// Yearly mode uses the period end.
				neueBuchungDatum = afaZeitraum.Ende;
			}
		}
		if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AfaSonderAfaWertaufholungBeginndatumVollAbschreibung || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AfaZeitraumumstellungVollAbschreibung)
		{
			if (afaZeitraum == null)
			{
				if (monatsberechnung)
				{
					// A temporary period whose last day is the booking date counts as finished; it
					// is dropped so that a fresh one is created below.
					afaZeitraum = lstTempZeitraeume.Find((AfaZeitraum find) => find.Beginn <= afaBuchung.Buchungsdatum && find.Ende >= afaBuchung.Buchungsdatum);
					if (afaZeitraum != null && afaBuchung.Buchungsdatum == afaZeitraum.Ende)
					{
						afaZeitraum = null;
						temporaereBasisbuchung = afaBuchung;
					}
					else
					{
						neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
					}
				}
				// New temporary periods are offset from the last real period by countTempZr years
				// and numbered one past the booking's period number.
				if (afaZeitraum == null)
				{
					countTempZr++;
					AfaZeitraum letztenZeitraum = afaMandant.ZeitraumCollection.GetLetztenZeitraum();
					int zeitraumNummer = afaBuchung.ZeitraumNummer + 1;
					DateTime dateTime = letztenZeitraum.Beginn.AddYears(countTempZr);
					DateTime dateTime2 = letztenZeitraum.Ende;
					afaZeitraum = new AfaZeitraum((uint)zeitraumNummer, dateTime, dateTime2.AddYears(countTempZr));
					lstTempZeitraeume.Add(afaZeitraum);
					if (monatsberechnung)
					{
						neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
					}
					else
					{
						neueBuchungDatum = afaZeitraum.Ende;
					}
				}
			}
			else
			{
				// A booking on its period's last day moves to the next period and becomes the
				// temporary basis.
				if (afaBuchung.Buchungsdatum == afaZeitraum.Ende)
				{
					afaZeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(afaBuchung.Buchungsdatum.AddDays(1.0));
					temporaereBasisbuchung = afaBuchung;
				}
				else
				{
					neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
				}
				// With no next real period, the same temporary-period handling as above applies.
				if (afaZeitraum == null)
				{
					if (monatsberechnung)
					{
						afaZeitraum = lstTempZeitraeume.Find((AfaZeitraum find) => find.Beginn <= afaBuchung.Buchungsdatum && find.Ende >= afaBuchung.Buchungsdatum);
						if (afaZeitraum != null && afaBuchung.Buchungsdatum == afaZeitraum.Ende)
						{
							afaZeitraum = null;
							temporaereBasisbuchung = afaBuchung;
						}
						else
						{
							neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
						}
					}
					if (afaZeitraum == null)
					{
						countTempZr++;
						AfaZeitraum letztenZeitraum2 = afaMandant.ZeitraumCollection.GetLetztenZeitraum();
						int zeitraumNummer = afaBuchung.ZeitraumNummer + 1;
						DateTime dateTime = letztenZeitraum2.Beginn.AddYears(countTempZr);
						DateTime dateTime2 = letztenZeitraum2.Ende;
						afaZeitraum = new AfaZeitraum((uint)zeitraumNummer, dateTime, dateTime2.AddYears(countTempZr));
						lstTempZeitraeume.Add(afaZeitraum);
						if (monatsberechnung)
						{
							neueBuchungDatum = new DateTime(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.AddMonths(1).Year, afaBuchung.Buchungsdatum.AddMonths(1).Month));
						}
						else
						{
							neueBuchungDatum = afaZeitraum.Ende;
						}
					}
				}
				else if (!monatsberechnung)
				{
					// In yearly mode the row falls on the end of the period that was found.
					neueBuchungDatum = afaZeitraum.Ende;
				}
			}
		}
		return afaZeitraum;
	}
}
