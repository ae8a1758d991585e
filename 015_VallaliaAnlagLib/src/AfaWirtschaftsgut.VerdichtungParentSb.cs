/*
 * Condenses the tax depreciation lines of a parent asset into one report posting (bu) for the
 * period from start to ende. GetVerdichtungParentSb loads the parent's lines through
 * AfaCalculator, grouped by month or as a whole. It adds up the lines dated inside the period and
 * then sets or clears fields by checking which posting kinds occur in the period. It fills the
 * previous-year values, sometimes by calling itself or GetVerdichtungParentHb for the previous
 * period, and ends with SetBerechnungsgrundlageSb. SetVerdichteteBuchungswerteSb separately
 * corrects an existing report posting from a last depreciation line. Both change bu in place and
 * read instance state such as stammMand, gueltigkeitSb, buchungenSbCol and aktuellerZeitraum.
 */
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
	public partial class AfaWirtschaftsgut : Wirtschaftsgut, INotifyPropertyChanged
	{
		/// <summary>
		/// Changes bu in place and does nothing when letzteZeile is null. One branch handles a line
		/// dated on or before ende, another a non-forecast line dated after ende. A forecast line
		/// dated after ende leaves bu unchanged.
		/// </summary>
		private void SetVerdichteteBuchungswerteSb(DateTime start, DateTime ende, AfaAbschreibungsZeileEStG letzteZeile, AfaBerichtsBuchung bu, bool existInPlanung)
		{
			if (letzteZeile != null)
			{
				if (letzteZeile.Buchungsdatum <= ende)
				{
					if (letzteZeile.IsPrognose)
					{
						// Forecast lines are applied only when existInPlanung is false. Either
						// way, the check on letzteZeile.Buchungsdatum < start further down still
						// runs.
						if (!existInPlanung)
						{
							// A forecast line counts its running depreciation when the posting
							// falls inside the period, bounds included. Otherwise the period shows
							// no movement and opens at the forecast residual value.
							if (start <= bu.Buchungsdatum && bu.Buchungsdatum <= ende)
							{
								bu.AfaLaufend = letzteZeile.AfaLfd;
							}
							else
							{
								bu.AfaLaufend = decimal.Zero;
								bu.EStAnteilBetrag = decimal.Zero;
								bu.RestbuchwertBeginnWj = letzteZeile.RestbuchwertAktuell;
								bu.Zugang = letzteZeile.ZugangWj;
							}
							bu.AfaKum = letzteZeile.AfaKumuliert;
							bu.BuchwertAktuell = letzteZeile.RestbuchwertAktuell;
						}
					}
					else if (gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null && gueltigkeitSb.BerechnungEStG.Folgejahre != ArtenAfa.KeineFolgejahre && gueltigkeitSb.BerechnungEStG.Folgejahre != ArtenAfa.Linear || gueltigkeitSb != null && gueltigkeitSb.BerechnungEStG != null && gueltigkeitSb.BerechnungEStG.Folgejahre == ArtenAfa.KeineFolgejahre && start > letzteZeile.Buchungsdatum)
					{
						// This branch runs for a non-forecast line when either the follow-year
						// method is neither KeineFolgejahre nor Linear, or it is KeineFolgejahre
						// and the period starts after the line. Because && binds tighter than ||,
						// these are two separate alternatives. If the method is not
						// KeineFolgejahre and bu predates the period, the period shows no
						// movement: it opens at the current book value and all in-year amounts are
						// zeroed.
						if (gueltigkeitSb.BerechnungEStG.Folgejahre != ArtenAfa.KeineFolgejahre && start > bu.Buchungsdatum)
						{
							bu.RestbuchwertBeginnWj = bu.BuchwertAktuell;
							bu.AfaLaufend = decimal.Zero;
							bu.EStAnteilBetrag = decimal.Zero;
							bu.SAfaLfd = decimal.Zero;
							bu.Zugang = decimal.Zero;
							bu.ZuschreibungenWj = decimal.Zero;
							bu.Umbuchung = decimal.Zero;
						}
						else if (bu.AfaBuchungsart != AfaWgBuchungsart.Abgang && bu.AfaBuchungsart != AfaWgBuchungsart.WISonderAfa && bu.AfaBuchungsart != AfaWgBuchungsart.Zuschreibung && bu.AfaBuchungsart != AfaWgBuchungsart.Anschaffung && bu.AfaBuchungsart != AfaWgBuchungsart.Zugangsfehler && bu.AfaBuchungsart != AfaWgBuchungsart.NullBuchung && bu.AfaBuchungsart != AfaWgBuchungsart.AbgangsfehlerWiederherstellen && bu.AfaBuchungsart != AfaWgBuchungsart.AusserplanAfa && bu.AfaBuchungsart != AfaWgBuchungsart.WIAfaUp && bu.AfaBuchungsart != AfaWgBuchungsart.WISZusammenfassung && bu.AfaBuchungsart != AfaWgBuchungsart.BuchwertOhneZuordnung && bu.AfaBuchungsart != AfaWgBuchungsart.WIAfAi && bu.AfaBuchungsart != AfaWgBuchungsart.Umbuchung && !AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, start) && bu.AfaBuchungsart != AfaWgBuchungsart.AHKMinderung)
						{
							// Otherwise the same reset applies only when bu is none of the listed
							// posting kinds and start lies outside the acquisition period.
							bu.RestbuchwertBeginnWj = bu.BuchwertAktuell;
							bu.AfaLaufend = decimal.Zero;
							bu.EStAnteilBetrag = decimal.Zero;
							bu.SAfaLfd = decimal.Zero;
							bu.Zugang = decimal.Zero;
							bu.ZuschreibungenWj = decimal.Zero;
							bu.Umbuchung = decimal.Zero;
						}
					}
					// When the last line predates the period, original AHK is set to current AHK
					// once no useful-life months remain. A linear line also sets the opening value
					// to its residual value before returning.
					if (letzteZeile.Buchungsdatum < start)
					{
						if (letzteZeile.MonateRestnutzung == 0)
						{
							bu.AHKUrspruenglich = bu.AHK;
						}
						if (letzteZeile.ArtAbschreibung == ArtenAfa.Linear)
						{
							bu.RestbuchwertBeginnWj = letzteZeile.RestbuchwertAktuell;
							return;
						}
					}
				}
				else if (!letzteZeile.IsPrognose && letzteZeile.Buchungsdatum > ende)
				{
					// For a non-forecast line after the period, the values come from the posting
					// that LetzteBuchungSb returns for ende.
					AfaBuchungEStG aktuelleBuchungSb = LetzteBuchungSb(ende);
					if (aktuelleBuchungSb != null)
					{
						if (aktuelleBuchungSb.Buchungsdatum < start)
						{
							if (aktuelleBuchungSb.AfaBuchungsart == AfaWgBuchungsart.WISonderAfa || aktuelleBuchungSb.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung)
							{
								bu.RestbuchwertBeginnWj = bu.BuchwertAktuell;
							}
						}
						// Running depreciation, special depreciation and write-ups are kept only
						// when that posting is dated on or before ende and is a WISonderAfa,
						// Zuschreibung or AusserplanAfa posting.
						if (!(aktuelleBuchungSb.Buchungsdatum <= ende) || (aktuelleBuchungSb.AfaBuchungsart != AfaWgBuchungsart.WISonderAfa && aktuelleBuchungSb.AfaBuchungsart != AfaWgBuchungsart.Zuschreibung && aktuelleBuchungSb.AfaBuchungsart != AfaWgBuchungsart.AusserplanAfa))
						{
							bu.AfaLaufend = decimal.Zero;
							bu.SAfaLfd = decimal.Zero;
							bu.ZuschreibungenWj = decimal.Zero;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null when grouping yields no lines or depreciation begins after ende. Otherwise
		/// it returns bu, creating it when none is passed.
		/// </summary>
		private AfaBerichtsBuchung GetVerdichtungParentSb(DateTime start, DateTime ende, AfaBerichtsBuchung bu, AuswertungMonatlichEnum typMonatlicheAuswertung, bool reloadChildBuchungen)
		{
			bool monatlich = typMonatlicheAuswertung != AuswertungMonatlichEnum.NichtMonatlich;
			// The monatlich flag and reloadChildBuchungen are forwarded so that the calculator
			// builds lines suitable for the requested grouping.
			AfaAbschreibungsZeileEStGCollection afaParentWgEstG = AfaCalculator.GetAfaParentWgEstG(stammMand, this, true, false, monatlich, reloadChildBuchungen);
			bool isFuerMonat = typMonatlicheAuswertung == AuswertungMonatlichEnum.Fuer;
			List<AfaAbschreibungsZeileEStG> list;
			if (monatlich)
			{
				// Monthly grouping is limited to start..ende. The yearly grouping below covers all
				// lines, so the date test inside the loop does the period filtering there.
				list = new List<AfaAbschreibungsZeileEStG>(afaParentWgEstG.GetGruppiertMonatlich(this, isFuerMonat, start, ende));
			}
			else
			{
				list = new List<AfaAbschreibungsZeileEStG>(afaParentWgEstG.GetGruppiert(this));
			}
			if (list.Count == 0)
			{
				return null;
			}
			AfaAbschreibungsZeileEStG afaAbschreibungsZeileEStG = null;
			// zeitraumByDate is the accounting period containing start. It bounds the additions in
			// the monthly loop and is the base for the previous-period lookups below.
			AfaZeitraum zeitraumByDate = stammMand.ZeitraumCollection.GetZeitraumByDate(start);
			bool zeileImZeitraum = false;
			if (BeginnAbschreibung > ende)
			{
				return null;
			}
			foreach (AfaAbschreibungsZeileEStG item in list)
			{
				if (bu == null)
				{
					// Without a passed posting, bu is built from the first line's base posting.
					// Running depreciation starts at zero when that base is a WISonderAfa or
					// Zuschreibung posting.
					bu = new AfaBerichtsBuchung(null, item.Basisbuchung);
					if (item.Basisbuchung.AfaBuchungsart == AfaWgBuchungsart.WISonderAfa || item.Basisbuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung)
					{
						bu.AfaLaufend = decimal.Zero;
					}
				}
				if (isFuerMonat)
				{
					// In "Fuer" mode the whole list goes to GetFuerMonatBerechungSb on the first
					// iteration, and its result is returned. Nothing below runs in that mode.
					return GetFuerMonatBerechungSb(start, ende, list, bu);
				}
				bool bereinigteAnzeige = true;
				decimal spaetereZugaenge = default(decimal);
				if (stammMand.WerteSpeicherCollection != null)
				{
					AfaWerteSpeicher wertByType = stammMand.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.BereinigteMonatlicheAnzeige);
					// BereinigteMonatlicheAnzeige defaults to true when the value store or the
					// entry is missing.
					bereinigteAnzeige = ((wertByType == null) ? true : wertByType.WertBool);
				}
				if (monatlich)
				{
					// In monthly mode, running depreciation is cleared when bu predates the period
					// or when the period contains a disposal or WISZusammenfassung posting.
					if (start.Date > bu.Buchungsdatum.Date)
					{
						bu.AfaLaufend = decimal.Zero;
					}
					if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang) || CheckHasBuchung(start, ende, AfaWgBuchungsart.WISZusammenfassung))
					{
						bu.AfaLaufend = decimal.Zero;
					}
					if (!bereinigteAnzeige)
					{
						foreach (AfaBuchungEStG item2 in buchungenSbCol)
						{
							// With the cleaned view off, additions and AHK reductions from other
							// postings in the accounting period go straight into bu.Zugang. When
							// the period has a disposal, the running amounts of WISonderAfa and
							// Zuschreibung postings are added.
							if (bu.Id != item2.Id && item2.Buchungsdatum >= zeitraumByDate.Beginn.Date && item2.Buchungsdatum <= zeitraumByDate.Ende.Date && (item2.AfaBuchungsart == AfaWgBuchungsart.Zugang || item2.AfaBuchungsart == AfaWgBuchungsart.AHKMinderung))
							{
								bu.Zugang += item2.Zugang;
							}
							if ((CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang) || CheckHasBuchung(start, ende, AfaWgBuchungsart.WISZusammenfassung)) && (item2.AfaBuchungsart == AfaWgBuchungsart.WISonderAfa || item2.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung))
							{
								bu.AfaLaufend += item2.AfaLaufend;
							}
						}
					}
					else
					{
						foreach (AfaBuchungEStG item3 in buchungenSbCol)
						{
							// This setting is on here. Additions dated on or after the period end
							// are collected in spaetereZugaenge and later taken off the current book value.
							if (bu.Id != item3.Id && item3.Buchungsdatum >= ende && (item3.AfaBuchungsart == AfaWgBuchungsart.Zugang || item3.AfaBuchungsart == AfaWgBuchungsart.AHKMinderung))
							{
								spaetereZugaenge += item3.Zugang;
							}
							if ((CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang) || CheckHasBuchung(start, ende, AfaWgBuchungsart.WISZusammenfassung)) && (item3.AfaBuchungsart == AfaWgBuchungsart.WISonderAfa || item3.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung))
							{
								bu.AfaLaufend += item3.AfaLaufend;
							}
						}
					}
				}
				bu.AhkEndeWj = bu.AHK;
				// Only lines dated inside the period add their amounts. zeileImZeitraum records whether any
				// did.
				if (start <= item.Buchungsdatum && ende >= item.Buchungsdatum)
				{
					zeileImZeitraum = true;
					// For WISonderAfa, Zuschreibung and AbgangsfehlerWiederherstellen lines, book
					// value, cumulative depreciation and months are taken from the line.
					if (item.Buchungsdatum <= ende && (item.AfaBuchungsart == AfaWgBuchungsart.WISonderAfa || item.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung || item.AfaBuchungsart == AfaWgBuchungsart.AbgangsfehlerWiederherstellen))
					{
						bu.BuchwertAktuell = item.RestbuchwertAktuell;
						bu.AfaKum = item.AfaKumuliert;
						bu.AbzuschreibendeMonate = item.AbzuschreibendeMonate;
					}
					bu.MonateRestnutzung = item.MonateRestnutzung;
					bu.Bemessungsgrundlage = item.Bemessungsgrundlage;
					bu.AHKUrspruenglich = item.AHKUrspruenglich;
					// AHKAbzugsbetrag is summed over in-period lines, while the fields assigned
					// above are overwritten, so the last in-period line wins for those.
					bu.AHKAbzugsbetrag += item.AHKAbzugsbetrag;
					// A disposal line's running depreciation is added only if the period has no
					// WISonderAfa or Zuschreibung posting.
					if (item.AfaBuchungsart == AfaWgBuchungsart.Abgang || item.AfaBuchungsart == AfaWgBuchungsart.WISZusammenfassung)
					{
						bu.AbgangRestbuchwert = item.AbgangRBW;
						bu.Abgang = item.AbgangWj;
						bu.AfaAbgaengeWj = item.AfaAbgaengeWj;
						if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.WISonderAfa) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.Zuschreibung))
						{
							bu.AfaLaufend += item.AfaLfd;
						}
					}
					else
					{
						bu.AfaLaufend += item.AfaLfd;
					}
					if (bu.Id != item.Basisbuchung.Id && (item.AfaBuchungsart == AfaWgBuchungsart.Zugang || item.AfaBuchungsart == AfaWgBuchungsart.AHKMinderung))
					{
						bu.Zugang += item.ZugangWj;
					}
					if (start > bu.Buchungsdatum)
					{
						bu.Zugang = decimal.Zero;
					}
					if (monatlich)
					{
						if (!isFuerMonat)
						{
							// isFuerMonat is always false here because that mode returned earlier.
							// If the acquisition posting lies in the current period, the opening
							// value is zero for Anschaffung, NullBuchung and WIAfAi, and the
							// acquisition book value for WIAfa and WIAfAiaV.
							if (AfaZeitraum.IsDatuminZeitraum(aktuellerZeitraum, AnschaffungsbuchungSb.Buchungsdatum))
							{
								if (AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.NullBuchung || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.WIAfAi)
								{
									bu.RestbuchwertBeginnWj = decimal.Zero;
								}
								else if (AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.WIAfa || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.WIAfAiaV)
								{
									bu.RestbuchwertBeginnWj = AnschaffungsbuchungSb.BuchwertAktuell;
								}
							}
							else if (item.Buchungsdatum.Month == aktuellerZeitraum.Beginn.Month)
							{
								// This rebuilds the opening value by adding back the period's
								// movements. Example: residual 800, running depreciation 100,
								// unscheduled 50 and write-up 20 give 800 + 100 + 50 - 20 = 930.
								bu.RestbuchwertBeginnWj = item.RestbuchwertAktuell + item.AfaLfd + item.AusserPlanAfA - item.ZuschreibungWj;
								if (CheckHasBuchung(start, bu.Buchungsdatum, AfaWgBuchungsart.SonderAfa))
								{
									bu.RestbuchwertBeginnWj += item.SonderAfaGebucht;
								}
							}
							// This removes additions dated on or after ende from the book value.
							// spaetereZugaenge is filled only in the cleaned view.
							bu.BuchwertAktuell -= spaetereZugaenge;
						}
					}
					else if (start <= Anschaffungsdatum && ende >= Anschaffungsdatum)
					{
						// In yearly mode, the opening value is zero when the acquisition date lies
						// in the period, and otherwise it is the line's own opening value.
						bu.RestbuchwertBeginnWj = decimal.Zero;
					}
					else
					{
						bu.RestbuchwertBeginnWj = item.RestbuchwertBeginnWj;
					}
				}
				if (afaAbschreibungsZeileEStG == null)
				{
					afaAbschreibungsZeileEStG = item;
				}
				// This tracks the latest-dated line. Because the test is >=, the later line in the
				// list wins when two lines share a date.
				if (afaAbschreibungsZeileEStG != null && item.Buchungsdatum >= afaAbschreibungsZeileEStG.Buchungsdatum)
				{
					afaAbschreibungsZeileEStG = item;
				}
			}
			// When no line falls inside the period, bu takes its closing values from the latest
			// line. Running depreciation is kept only if bu is a disposal or WISZusammenfassung
			// posting dated strictly inside the period.
			if (!zeileImZeitraum && afaAbschreibungsZeileEStG != null)
			{
				if ((bu.AfaBuchungsart == AfaWgBuchungsart.Abgang || bu.AfaBuchungsart == AfaWgBuchungsart.WISZusammenfassung) && start < bu.Buchungsdatum && bu.Buchungsdatum < ende)
				{
					bu.AfaLaufend = afaAbschreibungsZeileEStG.AfaLfd;
				}
				else
				{
					bu.AfaLaufend = decimal.Zero;
				}
				bu.AfaKum = afaAbschreibungsZeileEStG.AfaKumuliert;
				bu.BuchwertAktuell = afaAbschreibungsZeileEStG.RestbuchwertAktuell;
				bu.MonateRestnutzung = afaAbschreibungsZeileEStG.MonateRestnutzung;
			}
			if (start <= Anschaffungsdatum && ende >= Anschaffungsdatum)
			{
				// In the acquisition period there is no prior value, so opening value, AHK and
				// original AHK are zeroed.
				bu.RestbuchwertBeginnWj = decimal.Zero;
				bu.AHK = decimal.Zero;
				bu.AHKUrspruenglich = decimal.Zero;
			}
			if (CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang) || CheckHasBuchung(start, ende, AfaWgBuchungsart.WISZusammenfassung))
			{
				bu.BuchwertAktuell = decimal.Zero;
			}
			if (start <= Anschaffungsdatum && ende >= Anschaffungsdatum)
			{
				bu.AHKUrspruenglich = decimal.Zero;
			}
			// The checks from here on clear the fields whose matching posting kind is absent from
			// the period. The Zugang check is made explicitly for the tax balance view.
			if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.WIAfaUp) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.WISZusammenfassung))
			{
				bu.AbgangRestbuchwert = decimal.Zero;
			}
			if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.AHKMinderung) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.Foerderungsmittel) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.BuchwertOhneZuordnung))
			{
				bu.AHKAbzugsbetrag = decimal.Zero;
				bu.AHKAbzugsbetragZuschuss = decimal.Zero;
			}
			if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.AusserplanAfa))
			{
				bu.AusserPlanAfA = decimal.Zero;
			}
			if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.Zugang, BetrachtungBilanz.Steuerbilanz))
			{
				bu.Zugang = decimal.Zero;
			}
			AfaBuchungEStG afaBuchungEStG = FindBuchungSb(start, ende, AfaWgBuchungsart.Abgang);
			AfaBuchungEStG afaBuchungEStG2 = FindBuchungSb(start, ende, AfaWgBuchungsart.ZusammenfassungStart);
			// A ZusammenfassungStart posting triggers a comparison with the previous period's
			// result from GetVerdichtungParentHb. That result's AhkImAnschaffungsjahr is used when
			// the previous period ends within the acquisition period.
			if (afaBuchungEStG2 != null && zeitraumByDate != null)
			{
				AfaZeitraum previousZeitraum = stammMand.ZeitraumCollection.GetPreviousZeitraum(zeitraumByDate);
				if (previousZeitraum != null)
				{
					AfaBerichtsBuchung verdichtungParentHb = GetVerdichtungParentHb(previousZeitraum.Beginn, previousZeitraum.Ende, null, AuswertungMonatlichEnum.NichtMonatlich, reloadChildBuchungen);
					if (verdichtungParentHb != null)
					{
						if (AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, previousZeitraum.Ende))
						{
							bu.SonstAenderungenAhkZumVorjahr = verdichtungParentHb.AhkImAnschaffungsjahr - bu.AHK;
						}
						else
						{
							bu.SonstAenderungenAhkZumVorjahr = verdichtungParentHb.AHK - bu.AHK;
						}
					}
				}
			}
			// If the period has a WIAfAiaV or WIAfa posting, prior-year cumulative depreciation is
			// summed from the acquisition posting. Otherwise it is derived only once the
			// acquisition period has ended before start.
			if (CheckHasBuchung(start, ende, AfaWgBuchungsart.WIAfAiaV) || CheckHasBuchung(start, ende, AfaWgBuchungsart.WIAfa))
			{
				bu.AfaKumVorjahr = AnschaffungsbuchungSb.AfaKum + AnschaffungsbuchungSb.SonderafaGebucht + AnschaffungsbuchungSb.AusserPlanAfA + AnschaffungsbuchungSb.AHKAbzugsbetrag;
			}
			else if (Anschaffungszeitraum.Ende < start)
			{
				decimal ahkAbzugsbetraege = default(decimal);
				// AHK reductions are collected only for a WIAfAiaV or WIAfa acquisition posting
				// dated before start. They are added at the end only when the period has no
				// disposal.
				if (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.WIAfAiaV || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.WIAfa)
				{
					if (Anschaffungsdatum < start)
					{
						foreach (AfaBuchungEStG aHKMinderung in AHKMinderungen)
						{
							ahkAbzugsbetraege += aHKMinderung.AHKAbzugsbetrag;
						}
					}
				}
				AfaZeitraum previousZeitraum2 = stammMand.ZeitraumCollection.GetPreviousZeitraum(zeitraumByDate);
				if (previousZeitraum2 != null)
				{
					// A ZusammenfassungStart posting supplies the prior-year values directly.
					// Failing that, when the previous period directly precedes aktuellerZeitraum,
					// this method is called for it as a yearly evaluation without a passed
					// posting.
					if (afaBuchungEStG2 != null)
					{
						bu.AfaKumVorjahr = afaBuchungEStG2.AfaKum;
						bu.BuchwertEndeVorjahr = afaBuchungEStG2.BuchwertAktuell;
						bu.AHK = afaBuchungEStG2.AHK;
						bu.AHKUrspruenglich = afaBuchungEStG2.AHKUrspruenglich;
					}
					else if (stammMand.ZeitraumCollection.IsPreviousZeitraum(this.aktuellerZeitraum, previousZeitraum2))
					{
						AfaBerichtsBuchung verdichtungParentSb = GetVerdichtungParentSb(previousZeitraum2.Beginn, previousZeitraum2.Ende, null, AuswertungMonatlichEnum.NichtMonatlich, reloadChildBuchungen);
						if (verdichtungParentSb != null)
						{
							bu.AfaKumVorjahr = verdichtungParentSb.AfaKum + verdichtungParentSb.SonderafaGebucht;
							bu.BuchwertEndeVorjahr = verdichtungParentSb.BuchwertAktuell;
						}
					}
					// In monthly mode, when the previous period is the acquisition period and no
					// opening value has been set, the prior year-end book value is used.
					if (AfaZeitraum.CompareZeitraeume(Anschaffungszeitraum, previousZeitraum2) && monatlich && bu.RestbuchwertBeginnWj == decimal.Zero)
					{
						bu.RestbuchwertBeginnWj = bu.BuchwertEndeVorjahr;
					}
				}
				else
				{
					// Without a previous period, the prior-year amount is worked back from this
					// period's figures. Example: cumulative 500, running 100 and everything else
					// zero give 500 - 100 = 400.
					bu.AfaKumVorjahr = bu.AfaKum + bu.SonderafaGebucht - bu.SAfaLfd - bu.AfaLaufend - bu.AusserPlanAfA + AnschaffungsbuchungHb.AHKAbzugsbetrag + bu.ZuschreibungenWj;
					if (CheckHasBuchung(start, ende, AfaWgBuchungsart.WIAfaUp, BetrachtungBilanz.Handelsbilanz))
					{
						bu.AfaKumVorjahr += bu.AfaAbgaengeWj;
					}
				}
				if (afaBuchungEStG == null)
				{
					bu.AfaKumVorjahr += ahkAbzugsbetraege;
				}
			}
			// This runs last so that the calculation base sees the finished values of bu.
			SetBerechnungsgrundlageSb(bu, start, ende);
			return bu;
		}
	}
}
