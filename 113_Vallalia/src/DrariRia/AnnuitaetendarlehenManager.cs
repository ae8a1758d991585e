/*
 * Builds the schedule of an annuity loan in two ways and renders it as print documents. The
 * posting path reads the loan account and interest account postings for the loan's term and sorts
 * them by date. It then classifies each posting as payout, discount, instalment, repayment,
 * special repayment, interest or unknown, carrying a running balance through the items it adds.
 * The planning path works without postings: it computes monthly interest and repayment from the
 * loan sum, instalment and interest periods, and CalcComplete extends an existing collection the
 * same way. Either kind of collection is then passed to the month or year overview builders, which
 * share the header, column layout and yearly totals.
 */
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using System.Drawing;

namespace DrariRia
{
    using TableRow = C1.C1Preview.TableRow;
	/// <summary>
	/// Every member is static, and all data travels through the loan object, the manager pool and
	/// the collection passed in.
	/// </summary>
	public static class AnnuitaetendarlehenManager
	{
		// ------------------------------------------------------------------
		#region "ReadOnly"
		// ------------------------------------------------------------------

		/// <summary>
		/// Liefert die Tilgungs- und Zinsbewegungen eines Annuitätendarlehens.
		/// </summary>
		public static AnnuitaetendarlehenCollection LoadAnnuitaetendarlehenCollection(MdBestandDarlehen darlehen, string laufwerk)
		{
			// Null and empty drive strings are both rejected with ArgumentNullException before any
			// pool is built.
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentNullException(nameof(laufwerk));
			}

			// The pool is disposed as soon as the overload below returns, so everything the
			// collection needs has to be loaded through it inside that call.
			using (var pool = new ManagerPool(laufwerk))
			{
				return LoadAnnuitaetendarlehenCollection(darlehen, pool);
			}
		} // LoadAnnuitaetendarlehenCollection

		/// <summary>
		/// Liefert die Tilgungs- und Zinsbewegungen eines Annuitätendarlehens.
		/// </summary>
		public static AnnuitaetendarlehenCollection LoadAnnuitaetendarlehenCollection(MdBestandDarlehen darlehen, Vallalia.ManagerPool pool)
		{
			// The cast to object compares the reference itself, so any overloaded equality
			// operator on the loan type plays no part in the null test.
			if ((object)darlehen == null)
			{
				throw new ArgumentNullException(nameof(darlehen));
			}
			// Only annuity loans are accepted; every other loan kind stops here with
			// InvalidOperationException.
			if (darlehen.Art != MdBestandDarlehenart.Annuitaet)
			{
				throw new InvalidOperationException("Das Darlehen ist keine Annuität.");
			}

			AnnuitaetendarlehenCollection collection = null;
			MandantManager mmgr = pool.GetManager<MandantManager>();
			// The collection is created before any check, so every early exit below can still
			// return it, empty, with the loan and the client record passed to its constructor.
			collection = new AnnuitaetendarlehenCollection(darlehen, mmgr.FindVbMandant(darlehen.MandantId));
			// Must run before the checks below, which read the client, its current fiscal year and
			// that year's chart of accounts.
			CheckLoadablePropertys(darlehen, pool);

			// Abbruch: kein aktuelles Wirtschaftsjahr
			if (darlehen.Mandant.AktuellesWirtschaftsjahrFiBu == null)
			{
				throw new InvalidOperationException("Der Mandant verfügt über kein aktuelles Wirtschaftsjahr.");
			}

			// Abbruch: keine Darlehens- bzw. Zinsbuchungskontonr. angegeben
			if (((darlehen.KontenbezugAusVp == true) && (darlehen.DarlehenskontoVp <= 0 || darlehen.ZinskontoVp <= 0)) ||
				((darlehen.KontenbezugAusVp == false) && (darlehen.Darlehenskonto == null || darlehen.Zinskonto == null)))
			{
				return collection; // neue leere Annuitätendarlehenklasse
			}

			// The account numbers come from one of two sources. With KontenbezugAusVp the stored
			// numbers are used directly; otherwise they are taken from the linked accounts in the
			// current fiscal year's chart of accounts.
			ulong darlehenskontonr;
			ulong zinskontonr;
			if (darlehen.KontenbezugAusVp == true)
			{
				darlehenskontonr = (ulong)darlehen.DarlehenskontoVp;
				zinskontonr = (ulong)darlehen.ZinskontoVp;
			}
			else
			{
				// If the account number text does not parse, TryParse leaves 0 and the check below
				// returns the empty collection; the interest account is handled the same way.
				ulong.TryParse(darlehen.Darlehenskonto.GetKontonummer(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer), out darlehenskontonr);
				// Abbruch: ungültige(unterschiedliche) Darlehens-/Zinsbuchungskonto
				if (darlehenskontonr <= 0)
				{
					return collection;
				}

				ulong.TryParse(darlehen.Zinskonto.GetKontonummer(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer), out zinskontonr);
				if (zinskontonr <= 0)
				{
					return collection;
				}
			}

			Dictionary<ulong, IErfassungen> erfassungenMap = null; //1.Feld=Buchungkonto,2.Feld=Erfassungen
			DateTime vonDatum = darlehen.Beginndatum.Date;
			DateTime bisDatum = DateTime.MaxValue;
			// Example: a start on 15.03.2020 reads postings up to 15.04.2022, both for a term of
			// 24 months and for a term of 2 years. For any other term kind the range has no upper
			// date.
			if (darlehen.Laufzeitart == MdBestandLaufzeitart.Monate)
			{
				// One month is added to the term, presumably so postings in the month after the
				// last instalment are still read; the year-based term gets the same extra month.
				bisDatum = darlehen.Beginndatum.Date.AddMonths(darlehen.Laufzeit + 1);
			}
			else if (darlehen.Laufzeitart == MdBestandLaufzeitart.Jahre)
			{
				bisDatum = darlehen.Beginndatum.Date.AddYears((int)darlehen.Laufzeit).AddMonths(1);
			}
			using (VallaliaDbConnection myConnection = new VallaliaDbConnection(pool.Laufwerk, VallaliaDbTypEnum.Rechnungswesen, (uint)darlehen.Mandant.Nummer, true))
			{
				// Postings of both accounts are fetched in one call and come back keyed by account
				// number. Every read below uses TryGetValue, so an account absent from the map is
				// treated as having no postings.
				erfassungenMap = ErfassungsManager.GetErfassungen(myConnection, (uint)darlehen.Mandant.Nummer, new List<ulong> { darlehenskontonr, zinskontonr }, vonDatum, bisDatum, false, 1);
			}
			IErfassungen erfassungen;
			// If the loan account has no postings, the collection is returned without items.
			if (erfassungenMap.TryGetValue(darlehenskontonr, out erfassungen) == true) // Kontenbewegungen des Darlehenskontos ermitteln
			{
				// Bewegungen auf dem Darlehenskonto in eine Liste schreiben und der Reihe nach sortieren
				List<Erfassung> datumErfassungen = new List<Erfassung>();
				foreach (Erfassung erf in erfassungen)
				{
					datumErfassungen.Add(erf);
				}

				// Date order matters here: the starting-balance search looks only at the earliest
				// postings, and the running balance is reduced in posting order.
				SortErfassungen(datumErfassungen);

				// Adds the payout item, real or generated, and returns the starting balance. When
				// neither kind of payout is found among the first postings, it returns 0 and adds
				// nothing.
				decimal salto = DarlehenssummeErfassung(darlehen, (long)darlehenskontonr, collection, datumErfassungen);
				// Interest postings already assigned to a repayment are kept here, so two
				// repayments with the same interest amount cannot both claim one interest posting.
				List<Erfassung> verwendeteZinserfassungen = new List<Erfassung>();
				foreach (var erf in datumErfassungen) // enthält Bewegungen aller Darlehenstransaktionen (auch Korrekturen direkt auf dem Darlehenskonto, die als Tilgungen ausgewiesen werden)
				{
					if (erf.Gegenkontenart == VallaliaKontenArt.Eigener)
					{// nur externe Erfassungen
						continue;
					}
					// Postings booked against the interest account are left out of this loop;
					// interest is reached through the amount search further down instead.
					if (erf.Gegenkonto == zinskontonr)
					{//NUR TILGUNGSERFASSUNGEN
						continue;
					}
					decimal betrag = 0; //tatächlichen Erfassungsbetrag bestimmen
					// The amount rule used throughout: a stored correction for this period and
					// posting number wins, then a non-zero credit amount, then the debit amount.
					MdBestandErfassungskorrektur korrektur = darlehen.Erfassungskorrekturen.GetErfassungskorrektur((short)erf.Zeitraumsnummer, (int)erf.Nummer);
					if (korrektur != null)
					{
						betrag = korrektur.Korrekturbetrag;
					}
					else if (erf.BetragHaben != 0)
					{
						betrag = erf.BetragHaben;
					}
					else
					{
						betrag = erf.BetragSoll;
					}

					// The payout amount and zero are skipped, because the payout item was already
					// added by DarlehenssummeErfassung.
					if ((betrag == darlehen.Darlehensumme || betrag == 0))
					{
						//Darlehenssumme-neue Annuitäten
						continue;
					}
					else if (darlehen.Disagio > 0 && betrag == darlehen.Disagio)
					{ //man muss vorher auf dem Disagio-Betrag prüfen
						// A discount posting adds an item but leaves the running balance
						// unchanged.
						collection.Add(AnnuitaetendarlehenItem.CreateDisagio(darlehen, (long)darlehenskontonr, erf, salto));
						continue;
					}

					//Zins berechnen:Ratenbetrag-Tilgungsbetrag=Zinsbetrag
					decimal zinsbetrag = GetZinsbetrag(darlehen, erf, salto);
					//Zins auf Zinskonto ermitteln: Erfassungen mit gleichem Betrag
					bool found = false;
					// zinsitem stays null unless an interest posting is matched below; the
					// instalment branch further down relies on it being set.
					AnnuitaetendarlehenItem zinsitem = null;

					// Interest is matched only by an equal amount on the interest account, with no
					// date check; an interest posting already assigned to an earlier repayment is
					// not matched again.
					if (zinsbetrag > decimal.Zero && erfassungenMap.TryGetValue(zinskontonr, out erfassungen))
					{
						// Gathers every still-unused interest posting whose resolved amount equals
						// the expected interest to the cent. A zero or negative expected interest
						// skips this search, so the posting falls through to the not-found branch.
						List<Erfassung> zinserfassungen = new List<Erfassung>();
						foreach (Erfassung zinserfassung in erfassungen)
						{
							if (verwendeteZinserfassungen.Contains(zinserfassung))
							{
								continue;
							}
							decimal zinserfassungbetrag = 0;
							MdBestandErfassungskorrektur zinskorrektur = darlehen.Erfassungskorrekturen.GetErfassungskorrektur((short)zinserfassung.Zeitraumsnummer, (int)zinserfassung.Nummer);
							if (zinskorrektur != null)
							{
								zinserfassungbetrag = zinskorrektur.Korrekturbetrag;
							}
							else if (zinserfassung.BetragHaben != 0)
							{
								zinserfassungbetrag = zinserfassung.BetragHaben;
							}
							else
							{
								zinserfassungbetrag = zinserfassung.BetragSoll;
							}

							if (zinserfassungbetrag == zinsbetrag)
							{
								zinserfassungen.Add(zinserfassung);
							}
						}
						// Exactly one interest posting with the matching amount counts as found;
						// if there are several, the one whose text mentions the loan number is
						// used, otherwise the first one.
						if (zinserfassungen.Count == 1)
						{
							found = true;
							zinsitem = AnnuitaetendarlehenItem.CreateZins(darlehen, (long)zinskontonr, zinserfassungen[0], salto);
							collection.Add(zinsitem);
							verwendeteZinserfassungen.Add(zinserfassungen[0]);
						}
						else if (zinserfassungen.Count > 1)
						{
							found = true;
							// FindDarlehenserfassung picks the posting whose text contains the
							// loan number.
							Erfassung darlehenserfassung = FindDarlehenserfassung(darlehen.Nummer, zinserfassungen);
							if (darlehenserfassung != null)
							{
								zinsitem = AnnuitaetendarlehenItem.CreateZins(darlehen, (long)zinskontonr, darlehenserfassung, salto);
								collection.Add(zinsitem);//Darlehenserfassung
								verwendeteZinserfassungen.Add(darlehenserfassung);
							}
							else
							{
								zinsitem = AnnuitaetendarlehenItem.CreateZins(darlehen, (long)zinskontonr, zinserfassungen[0], salto);
								collection.Add(zinsitem);
								verwendeteZinserfassungen.Add(zinserfassungen[0]);
							}
						}
					}

					if (found == false)
					{
						// Looks for a non-deleted special repayment with the same amount whose key
						// date lies within one month either side of the posting date. Example: a
						// key date of 15.06.2021 accepts postings from 15.05.2021 to 15.07.2021.
						// If several qualify, the last one in the list is kept.
						MdBestandSondertilgung erfSonder = null;
						foreach (MdBestandSondertilgung sonder in darlehen.Sondertilgung)
						{
							if (sonder.Geloescht == false)
							{
								if (betrag == sonder.Betrag)
								{
									if (erf.Datum >= sonder.Stichtag.Date.AddMonths(-1) && erf.Datum <= sonder.Stichtag.Date.AddMonths(1))
									{
										erfSonder = sonder;
									}
								}
							}
						}
						// An instalment-sized posting without an interest posting is split into a
						// computed interest item and a correction instalment. This happens only
						// when no other posting of that amount falls in the same calendar month.
						// Example: instalment 500 and computed interest 40 on a balance of 10,000
						// give a correction instalment of 460, and the balance drops to 9,540.
						if (erfSonder == null && betrag == darlehen.Ratenbetrag && MultipleErfassungsbetrag(betrag, erf.Datum, datumErfassungen) == false)
						{//nur wenn Anteile
							zinsitem = AnnuitaetendarlehenItem.CreateKorrekturZins(darlehen, erf.Datum, zinsbetrag, salto, "Dieser Zins wurde automatisch berechnet, da zu der Erfassung " + erf.Nummer + " keine Zinserfassung ermittelt werden konnte.");
							collection.Add(zinsitem);
							salto = salto - (betrag - zinsbetrag);
							collection.Add(AnnuitaetendarlehenItem.CreateKorrekturRate(darlehen, erf.Datum, (betrag - zinsbetrag), salto, zinsitem, "Zins konnte nicht ermittelt werden und wurde somit automatisch berechnet."));
						}
						else if (erfSonder != null)
						{
							salto = salto - (betrag);
							collection.Add(AnnuitaetendarlehenItem.CreateSondertilgung(darlehen, (long)darlehenskontonr, erf, salto));
							// The matched special repayment records this posting number, so
							// reading the schedule also changes the loan object passed in.
							erfSonder.ErfassungsnummerVp = (int)erf.Nummer;
						}
						else // unbekannte Erfassung
						{
							// Any other posting lands here and leaves the balance unchanged.
							// Examples are an off-schedule amount with no interest match, or an
							// instalment amount that occurs twice in one month.
							collection.UnbekannteErfassungen.Add(new UnbekannteDarlehenerfassung((long)darlehenskontonr, erf));
						}
					}
					else if (darlehen.Ratenbetrag == betrag && zinsitem != null)
					{
						// For a matched instalment only the principal share lowers the balance:
						// 500 paid with 40 interest reduces it by 460.
						salto = salto - (betrag - zinsbetrag);
						collection.Add(AnnuitaetendarlehenItem.CreateRate(darlehen, (long)darlehenskontonr, erf, salto, zinsitem));
					}
					else
					{
						// Any other matched amount counts as a repayment and lowers the balance by
						// its full value. Example: with instalment 500, a posting of 420 whose
						// expected interest of 80 was found reduces the balance by 420.
						salto = salto - (betrag);
						collection.Add(AnnuitaetendarlehenItem.CreateTilgung(darlehen, (long)darlehenskontonr, erf, salto));
					}
				}
			}

			return collection;
		} // LoadAnnuitaetendarlehenCollection

		/// <summary>
		/// Determines the starting balance from at most the first six postings in date order
		/// (counter 0 to 5). The first pass looks for a credit or debit amount equal to the loan
		/// sum; it adds a payout item and returns the loan sum. The second pass takes the first of
		/// those six postings with an Eigener counter-account; it adds a generated payout item and
		/// returns that posting's amount. Corrections are not consulted in either pass.
		/// </summary>
		private static decimal DarlehenssummeErfassung(MdBestandDarlehen darlehen, long kto, AnnuitaetendarlehenCollection collection, List<Erfassung> erfassungen)
		{
			decimal salto = darlehen.Darlehensumme;
			int zaehler = 0;
			foreach (Erfassung erf in erfassungen)
			{
				if (zaehler > 5)
				{
					break;
				}

				decimal betrag = 0; //tatächlichen Erfassungsbetrag bestimmen
				if (erf.BetragHaben != 0)
				{
					betrag = erf.BetragHaben;
				}
				else
				{
					betrag = erf.BetragSoll;
				}
				if (betrag == darlehen.Darlehensumme)
				{
					collection.Add(AnnuitaetendarlehenItem.CreateDarlehen(darlehen, kto, erf, darlehen.Darlehensumme));
					return salto;
				}
				zaehler++;
			}
			// The counter is reset because the second pass again examines only the first six
			// postings.
			zaehler = 0;
			foreach (Erfassung erf in erfassungen)
			{
				if (zaehler > 5)
				{
					break;
				}

				decimal betrag = 0; //tatächlichen Erfassungsbetrag bestimmen
				if (erf.BetragHaben != 0)
				{
					betrag = erf.BetragHaben;
				}
				else
				{
					betrag = erf.BetragSoll;
				}
				if (erf.Gegenkontenart == VallaliaKontenArt.Eigener)
				{
					collection.Add(AnnuitaetendarlehenItem.CreateGeneratedDarlehen(darlehen));
					return betrag;
				}
				zaehler++;
			}
			// No payout found: the balance starts at 0 and no payout item is added.
			return 0;
		}

		/// <summary>
		/// Returns true when at least two postings in the same calendar month and year share this
		/// amount. The posting being checked counts itself, so one other match is enough. Unlike
		/// the other amount checks, a credit amount is used here only when it is greater than zero;
		/// otherwise the debit amount is used.
		/// </summary>
		private static bool MultipleErfassungsbetrag(decimal betrag, DateTime datum, List<Erfassung> erfassungen)
		{
			int counter = 0;
			foreach (Erfassung erf in erfassungen)
			{
				decimal erfbetrag = 0; //tatächlichen Erfassungsbetrag bestimmen
				if (erf.BetragHaben > decimal.Zero)
				{
					erfbetrag = erf.BetragHaben;
				}
				else
				{
					erfbetrag = erf.BetragSoll;
				}
				if (erf.Datum.Month == datum.Month)
				{
					if (erf.Datum.Year == datum.Year)
					{
						if (betrag == erfbetrag)
						{
							counter++;
						}
					}
				}
			}
			return counter > 1;
		}

		/// <summary>
		/// Computes the expected interest for a posting. If the posting's resolved amount differs
		/// from the instalment, the difference is the interest: instalment 500 and posting 420 give
		/// 80, while a posting of 600 gives -100. If the amount equals the instalment, interest is
		/// computed on the balance using the interest period valid at the posting date. Example:
		/// 12,000 at 3% gives 30.00 monthly, 90.00 quarterly, 180.00 half-yearly and 360.00 yearly,
		/// rounded to cents with halves away from zero. Without an interest period the result is 0.
		/// </summary>
		private static decimal GetZinsbetrag(MdBestandDarlehen darlehen, Erfassung erfassung, decimal restbetrag)
		{
			decimal zinsbetrag = decimal.Zero;
			decimal tilgungsbetrag = decimal.Zero;
			MdBestandErfassungskorrektur tilgungskorrektur = darlehen.Erfassungskorrekturen.GetErfassungskorrektur((short)erfassung.Zeitraumsnummer, (int)erfassung.Nummer);
			if (tilgungskorrektur != null)
			{
				tilgungsbetrag = tilgungskorrektur.Korrekturbetrag;
			}
			else if (erfassung.BetragHaben != decimal.Zero)
			{
				tilgungsbetrag = erfassung.BetragHaben;
			}
			else
			{
				tilgungsbetrag = erfassung.BetragSoll;
			}
			if (darlehen.Ratenbetrag != tilgungsbetrag)
			{
				zinsbetrag = darlehen.Ratenbetrag - tilgungsbetrag;
			}
			else
			{
				//suche Zinssatz für die Tilgungsbewegung:zunächst immer Monatsweise
				MdBestandZinsintervall intervall = darlehen.Zinsintervall.GetZinsintervall(erfassung.Datum);
				if (intervall != null)
				{
					switch (darlehen.Zahlungsintervall)
					{
						case MdBestandZahlungsintervall.vierteljaehrlich:
							zinsbetrag = Math.Round(restbetrag / 12 * (intervall.Prozentsatz / 100) * 3, 2, MidpointRounding.AwayFromZero);
							break;
						case MdBestandZahlungsintervall.halbjaehrlich:
							zinsbetrag = Math.Round(restbetrag / 12 * (intervall.Prozentsatz / 100) * 6, 2, MidpointRounding.AwayFromZero);
							break;
						case MdBestandZahlungsintervall.jaehrlich:
							zinsbetrag = Math.Round(restbetrag / 12 * (intervall.Prozentsatz / 100) * 12, 2, MidpointRounding.AwayFromZero);
							break;
						default: //Monate1
							zinsbetrag = Math.Round(restbetrag / 12 * (intervall.Prozentsatz / 100), 2, MidpointRounding.AwayFromZero);
							break;
					}
				}
			}
			return zinsbetrag;
		}

		/// <summary>
		/// Suche nach Darlehensnr.+ Darlehen oder Zinsen.
		/// </summary>
		private static Erfassung FindDarlehenserfassung(string searchTxt, List<Erfassung> erfassungen)
		{
			// Returns the first posting whose text contains the loan number as a case-sensitive
			// substring, or null if none does.
			foreach (Erfassung erf in erfassungen)
			{
				if (erf.Text.Contains(searchTxt))
				{
					return erf;
				}
			}
			return null;
		} // FindDarlehenserfassung(searchTxt,erfassungen)

		private static void SortErfassungen(List<Erfassung> erfassungen)
		{
			// List.Sort is not a stable sort, so postings with the same date may end up in any
			// relative order.
			erfassungen.Sort(
				delegate (Erfassung x, Erfassung y)
				{
					return x.Datum.CompareTo(y.Datum);
				});
		} // SortErfassungen(erfassungen)

		/// <summary>
		/// Loads the parts of the loan that later steps read, each only when its Loaded flag is not
		/// yet set. The order follows the dependencies: client, then its person and fiscal years,
		/// then the current fiscal year's chart of accounts, then the account assignments of the
		/// loan and interest accounts.
		/// </summary>
		private static void CheckLoadablePropertys(MdBestandDarlehen darlehen, Vallalia.ManagerPool pool)
		{
			if ((object)pool == null)
			{
				throw new ArgumentNullException(nameof(pool));
			}

			// Mandant prüfen
			if (darlehen.MandantLoaded != true)
			{
				MdBestandDarlehenManager stamm1mgr = pool.GetManager<MdBestandDarlehenManager>();
				stamm1mgr.LoadMandant(darlehen, false);
			}
			// The client-dependent loads are guarded by null checks, so a null client simply skips
			// them.
			if (darlehen.Mandant != null && darlehen.Mandant.PersonLoaded != true)
			{
				MandantManager mmgr = pool.GetManager<MandantManager>();
				mmgr.LoadPerson(darlehen.Mandant, false);
			}
			if (darlehen.Mandant != null && darlehen.Mandant.WirtschaftsjahreLoaded != true)
			{
				MandantManager mmgr = pool.GetManager<MandantManager>();
				mmgr.LoadWirtschaftsjahre(darlehen.Mandant);
			}
			if (darlehen.Mandant != null && darlehen.Mandant.AktuellesWirtschaftsjahrFiBu != null && darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.KontenplanLoaded != true)
			{
				WirtschaftsjahrManager wjmgr = pool.GetManager<WirtschaftsjahrManager>();
				wjmgr.LoadKontenplan(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu, false);
			}

			// Darlehenskonto laden
			if (darlehen.Darlehenskonto != null && darlehen.Darlehenskonto.KontenzuordnungLoaded != true)
			{
				SachkontenManager sachkmgr = pool.GetManager<SachkontenManager>();
				sachkmgr.LoadKontenzuordnungen(new List<Sachkonto>() { darlehen.Darlehenskonto }, false);
			}
			// Zinskonto laden
			if (darlehen.Zinskonto != null && darlehen.Zinskonto.KontenzuordnungLoaded != true)
			{
				SachkontenManager sachkmgr = pool.GetManager<SachkontenManager>();
				sachkmgr.LoadKontenzuordnungen(new List<Sachkonto>() { darlehen.Zinskonto }, false);
			}
		} // CheckLoadablePropertys(darlehen)

		/// <summary>
		/// Monthly print: one table row per collection item. When inclYearSum is set, a bold yearly
		/// total row is also placed before the first item and before each item where the year
		/// changes.
		/// </summary>
		public static C1PrintDocument CreateMonthsOverviewPrintDocument(bool inclYearSum, AnnuitaetendarlehenCollection collection, string laufwerk)
		{
			if ((object)collection == null)
			{
				throw new ArgumentNullException(nameof(collection));
			}

			C1PrintDocument printDoc = new C1PrintDocument();

			// PageLayout
			C1PageSettings pageSettings = new C1PageSettings();
			pageSettings.Landscape = true;
			pageSettings.TopMargin = new Unit(5.0, UnitTypeEnum.Millimeter);
			pageSettings.BottomMargin = new Unit(5.0, UnitTypeEnum.Millimeter);
			pageSettings.LeftMargin = new Unit(5.0, UnitTypeEnum.Millimeter);
			pageSettings.RightMargin = new Unit(5.0, UnitTypeEnum.Millimeter);
			pageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
			printDoc.PageLayout = new C1.C1Preview.PageLayout(pageSettings);
			// The global default is switched off so the fixed A4 landscape layout is used instead
			// of the printer settings. The previous value is stored and put back once the
			// document is built.
			bool oldValue = C1PrintDocument.UsePrinterForDefaultPageSettings;
			C1PrintDocument.UsePrinterForDefaultPageSettings = false;

			// The header block comes first in the body, followed by the item table.
			printDoc.Body.Children.Add(CreateHeader(collection, laufwerk));

			// Tabelle erzeugen
			RenderTable tableMain = new RenderTable();
			tableMain.CellStyle.Padding = new Offsets(new Unit(1.0, UnitTypeEnum.Millimeter));
			tableMain.Style.Font = new Font("Arial", 8.0f);
			// The row group starting at row 0 with one row is marked as page header, so the column
			// captions repeat on each printed page.
			tableMain.RowGroups[0, 1].PageHeader = true;

			tableMain.Cols[(int)ColIndex.Datum].Style.TextAlignHorz = AlignHorzEnum.Left;
			tableMain.Cols[(int)ColIndex.Darlehen].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Disagio].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Sondertilgung].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Restbetrag1].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Rate].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Zinssatz].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Zins].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Tilgung].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Restbetrag2].Style.TextAlignHorz = AlignHorzEnum.Right;
            // The posting-number column is aligned only for posting-based or mixed collections,
            // matching the cells filled further down.
            if (collection.CollectionTyp == DarlehenCollectionTyp.Erfassung || collection.CollectionTyp == DarlehenCollectionTyp.Mischmasch)
            {
                tableMain.Cols[(int)ColIndex.ErfNr].Style.TextAlignHorz = AlignHorzEnum.Right;
            }

			int rowIndex = 0;
			// Row 0 holds the captions and data rows start at 1. rowIndex counts every row, year
			// rows included, so the grey shading alternates across both kinds of row.
			FillTableHeader(tableMain.Rows[rowIndex], false);

            //Daten
            for (int i = 0; i < collection.Count; i++)
            {
                AnnuitaetendarlehenItem item = collection[i];

                if (inclYearSum == true)
                {
                    // With i == 0 the first item's year always gets a total row; after that,
                    // YearChangedOnPreviousItem decides where the next one goes.
                    if (i == 0 || collection.YearChangedOnPreviousItem(item) == true)
                    {
                        // sum of year
                        TableRow tableRow = tableMain.Rows[++rowIndex];
                        tableRow.Style.FontBold = true;
                        if (rowIndex % 2 == 0)
                        {
                            tableRow.Style.BackColor = Color.WhiteSmoke;//darken rows
                        }
                        FillYearRow(item.Datum.Year, collection, tableRow);
                    }
                }

                TableRow curRow = tableMain.Rows[++rowIndex];
                if (rowIndex % 2 == 0)
                {
                    curRow.Style.BackColor = Color.WhiteSmoke;//darken rows
                }
                curRow[(int)ColIndex.Datum].Text = item.Datum.ToString("dd.MM.yyyy");
                // Each item type fills its own columns. Payout, discount and interest items show
                // their balance in the first balance column; repayments and special repayments
                // show it in the second. An item of type Rate fills only the date and the posting
                // number.
                if (item.Typ == DarlehenItemTyp.Darlehen)
                {
                    curRow[(int)ColIndex.Darlehen].Text = item.Betrag.ToString("N2");
                }
                if (item.Typ == DarlehenItemTyp.Disagio)
                {
                    curRow[(int)ColIndex.Disagio].Text = item.Betrag.ToString("N2");
                }
                if (item.Typ == DarlehenItemTyp.Sondertilgung)
                {
                    curRow[(int)ColIndex.Sondertilgung].Text = item.Betrag.ToString("N2");
                }
                if (item.Typ == DarlehenItemTyp.Darlehen || item.Typ == DarlehenItemTyp.Disagio || item.Typ == DarlehenItemTyp.Zins)
                {
                    curRow[(int)ColIndex.Restbetrag1].Text = item.Restbetrag.ToString("N2");
                }
                if (item.Typ == DarlehenItemTyp.Zins)
                {

                    curRow[(int)ColIndex.Rate].Text = item.Ratenbetrag.ToString("N2");
                    curRow[(int)ColIndex.Zinssatz].Text = item.Zinssatz.ToString("N2");
                    curRow[(int)ColIndex.Zins].Text = item.Betrag.ToString("N2");
                }
                if (item.Typ == DarlehenItemTyp.Tilgung)
                {
                    curRow[(int)ColIndex.Tilgung].Text = item.Betrag.ToString("N2");
                }
                if (item.Typ == DarlehenItemTyp.Tilgung || item.Typ == DarlehenItemTyp.Sondertilgung)
                {
                    curRow[(int)ColIndex.Restbetrag2].Text = item.Restbetrag.ToString("N2");
                }
                if (collection.CollectionTyp == DarlehenCollectionTyp.Erfassung || collection.CollectionTyp == DarlehenCollectionTyp.Mischmasch)
                {
                    // Planning and correction items carry no posting, so their number cell stays
                    // empty.
                    if (!item.IsPlanungsitem && !item.IsKorrekturitem)
                    {
                        curRow[(int)ColIndex.ErfNr].Text = item.Erfassungsnummer.ToString();
                    }
                }
            }

			printDoc.Body.Children.Add(tableMain);
			C1PrintDocument.UsePrinterForDefaultPageSettings = oldValue;

			return printDoc;
		}

		/// <summary>
		/// Yearly print: the same page layout, header and columns as the monthly print, but with
		/// one total row per year from GetYears and no item rows. An empty drive is rejected here
		/// as well.
		/// </summary>
		public static C1PrintDocument CreateYearsOverviewPrintDocument(AnnuitaetendarlehenCollection collection, string laufwerk)
		{
			if ((object)collection == null)
			{
				throw new ArgumentNullException(nameof(collection));
			}
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentNullException(nameof(laufwerk));
			}

			C1PrintDocument printDoc = new C1PrintDocument();

			// PageLayout
			C1PageSettings pageSettings = new C1PageSettings();
			pageSettings.Landscape = true;
			pageSettings.TopMargin = new Unit(5.0, UnitTypeEnum.Millimeter);
			pageSettings.BottomMargin = new Unit(5.0, UnitTypeEnum.Millimeter);
			pageSettings.LeftMargin = new Unit(5.0, UnitTypeEnum.Millimeter);
			pageSettings.RightMargin = new Unit(5.0, UnitTypeEnum.Millimeter);
			pageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
			printDoc.PageLayout = new C1.C1Preview.PageLayout(pageSettings);
			bool oldValue = C1PrintDocument.UsePrinterForDefaultPageSettings;
			C1PrintDocument.UsePrinterForDefaultPageSettings = false;

			printDoc.Body.Children.Add(CreateHeader(collection, laufwerk));

			// Tabelle erzeugen
			RenderTable tableMain = new RenderTable();
			tableMain.CellStyle.Padding = new Offsets(new Unit(1.0, UnitTypeEnum.Millimeter));
			tableMain.Style.Font = new Font("Arial", 8.0f);
			tableMain.RowGroups[0, 1].PageHeader = true;

			tableMain.Cols[(int)ColIndex.Datum].Style.TextAlignHorz = AlignHorzEnum.Left;
			tableMain.Cols[(int)ColIndex.Darlehen].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Disagio].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Sondertilgung].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Restbetrag1].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Rate].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Zinssatz].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Zins].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Tilgung].Style.TextAlignHorz = AlignHorzEnum.Right;
			tableMain.Cols[(int)ColIndex.Restbetrag2].Style.TextAlignHorz = AlignHorzEnum.Right;
            if (collection.CollectionTyp == DarlehenCollectionTyp.Erfassung || collection.CollectionTyp == DarlehenCollectionTyp.Mischmasch)
            {
                tableMain.Cols[(int)ColIndex.ErfNr].Style.TextAlignHorz = AlignHorzEnum.Right;
            }

			int rowIndex = 0;
			// Passing true leaves out the posting-number caption.
			FillTableHeader(tableMain.Rows[rowIndex], true);

			//Daten
			foreach (int year in collection.GetYears())
			{
				TableRow curRow = tableMain.Rows[++rowIndex];
				FillYearRow(year, collection, curRow);
				if (rowIndex % 2 == 0)
				{
					curRow.Style.BackColor = Color.WhiteSmoke;//darken rows
				}
			}

			printDoc.Body.Children.Add(tableMain);
			C1PrintDocument.UsePrinterForDefaultPageSettings = oldValue;

			return printDoc;
		}

		/// <summary>
		/// Writes bold captions for columns 0 to 9 between thin top and bottom lines. The
		/// posting-number caption is added whenever yearOverviewOnly is false, whatever the
		/// collection type.
		/// </summary>
		private static void FillTableHeader(TableRow tableHeaderRow, bool yearOverviewOnly)
		{
			tableHeaderRow.Style.Borders.Top = new LineDef((Unit)0.01, Color.Black);
			tableHeaderRow.Style.Borders.Bottom = new LineDef((Unit)0.01, Color.Black);
			tableHeaderRow.Style.WordWrap = false;
			tableHeaderRow.Style.FontBold = true;
			tableHeaderRow.Style.Font = new Font("Arial", 10f, FontStyle.Bold);
			tableHeaderRow[(int)ColIndex.Datum].Text = "Datum";
			tableHeaderRow[(int)ColIndex.Darlehen].Text = "Darlehen";
			tableHeaderRow[(int)ColIndex.Disagio].Text = "Disagio";
			tableHeaderRow[(int)ColIndex.Sondertilgung].Text = "Sondertilgung";
			tableHeaderRow[(int)ColIndex.Restbetrag1].Text = "Restbetrag";
			tableHeaderRow[(int)ColIndex.Rate].Text = "Rate";
			tableHeaderRow[(int)ColIndex.Zinssatz].Text = "Zinssatz";
			tableHeaderRow[(int)ColIndex.Zins].Text = "Zins";
			tableHeaderRow[(int)ColIndex.Tilgung].Text = "Tilgung";
			tableHeaderRow[(int)ColIndex.Restbetrag2].Text = "Restbetrag";

			if (yearOverviewOnly == false)
			{
				tableHeaderRow[(int)ColIndex.ErfNr].Text = "Erf.Nr.";
			}
		}

		/// <summary>
		/// Adds up interest, instalments, repayments and special repayments for the calendar year.
		/// The balance shown is the remaining amount of the last loan, repayment, instalment or
		/// special repayment item up to the end of the year.
		/// </summary>
		private static void FillYearRow(int year, AnnuitaetendarlehenCollection collection, TableRow row)
		{
			DateTime b = new DateTime(year, 1, 1);
			DateTime e = new DateTime(year, 12, 31);
			decimal sonder = decimal.Zero;
			decimal rate = decimal.Zero;
			decimal zins = decimal.Zero; ;
			decimal tilgung = decimal.Zero; ;
			decimal restbetrag = decimal.Zero;
			// letztesDatum holds the latest balance date seen so far. An item on the same date
			// replaces the current one, so on ties the later item in collection order wins.
			DateTime letztesDatum = DateTime.MinValue;
			foreach (AnnuitaetendarlehenItem item in collection)
			{
				// Balance items are taken from any year up to the end of this one, so a year
				// without such items shows the balance carried from before. If none exists at all,
				// the balance shown is 0.
				if (item.Datum <= e && item.Datum >= letztesDatum && (item.Typ == DarlehenItemTyp.Darlehen || item.Typ == DarlehenItemTyp.Tilgung || item.Typ == DarlehenItemTyp.Rate || item.Typ == DarlehenItemTyp.Sondertilgung))
				{
					letztesDatum = item.Datum;
					restbetrag = item.Restbetrag;
				}
				// The sums count only items dated inside the year. The instalment total is built
				// from the interest items' Ratenbetrag, and items of type Rate are not added to
				// any column.
				if (item.Datum >= b && item.Datum <= e)
				{
					if (item.Typ == DarlehenItemTyp.Zins)
					{
						rate = rate + item.Ratenbetrag;
						zins = zins + item.Betrag;
					}
					else if (item.Typ == DarlehenItemTyp.Tilgung)
					{
						tilgung = tilgung + item.Betrag;
					}
					else if (item.Typ == DarlehenItemTyp.Sondertilgung)
					{
						sonder = sonder + item.Betrag;
					}
				}
			}
			row[(int)ColIndex.Datum].Text = b.Year.ToString();
			// The loan and discount columns show the loan totals in every year row, not amounts
			// booked in that year.
			row[(int)ColIndex.Darlehen].Text = collection.Darlehen.Darlehensumme.ToString("N2");
			row[(int)ColIndex.Disagio].Text = collection.Darlehen.Disagio.ToString("N2");
			row[(int)ColIndex.Sondertilgung].Text = sonder.ToString("N2");
			row[(int)ColIndex.Restbetrag1].Text = ("");
			row[(int)ColIndex.Rate].Text = rate.ToString("N2");
			row[(int)ColIndex.Zinssatz].Text = ("");
			row[(int)ColIndex.Zins].Text = zins.ToString("N2");
			row[(int)ColIndex.Tilgung].Text = tilgung.ToString("N2");
			row[(int)ColIndex.Restbetrag2].Text = restbetrag.ToString("N2");
		}

		/// <summary>
		/// Builds a four-column header table. A centred title spans all columns, followed by label
		/// and value pairs: licence holder and print date, client and page, then loan number. A
		/// blank spanning row at the end separates the header from the table.
		/// </summary>
		private static RenderObject CreateHeader(AnnuitaetendarlehenCollection collection, string laufwerk)
		{
			int counter = 0;
			RenderTable tableHeader = new RenderTable();
			tableHeader.Cols[0].Width = "3.2cm";
			tableHeader.Cols[2].Width = "2cm";
			tableHeader.Cols[3].Width = "2cm";
			TableRow tableHeaderRow;

			tableHeaderRow = tableHeader.Rows[counter];
			tableHeaderRow.Style.TextAlignHorz = AlignHorzEnum.Center;
			if (collection.CollectionTyp == DarlehenCollectionTyp.Planung)
			{
				// Planning collections get their own title; posting-based and mixed collections
				// share the plain one.
				tableHeaderRow[0].Text = "Planung - Annuitätendarlehen" + Environment.NewLine + collection.Darlehen.Bezeichnung;
			}
			else
			{
				tableHeaderRow[0].Text = "Annuitätendarlehen" + Environment.NewLine + collection.Darlehen.Bezeichnung;
			}
			tableHeaderRow[0].SpanCols = 4;
			tableHeaderRow[0].Style.Font = new Font("Arial", 12f, FontStyle.Bold);

			//1.Zeile
			int anzLizenznehmer = VallaliaLizenz.AnzahlLizenznehmer();
			short optNummer = 1;
			// Reads the licence holder name for option number 1 from the drive passed in.
			string lizenz = VallaliaLizenz.Lizenznehmer(laufwerk, optNummer);

			tableHeaderRow = tableHeader.Rows[++counter];
			tableHeaderRow.Style.TextAlignHorz = AlignHorzEnum.Left;
			tableHeaderRow[0].Text = "Erstellt durch:";
			tableHeaderRow[0].Style.Font = new Font("Arial", 10f, FontStyle.Bold);
			tableHeaderRow[1].Text = lizenz;
			tableHeaderRow[1].Style.Font = new Font("Arial", 10f);

			tableHeaderRow[2].Text = "Datum:";
			tableHeaderRow[2].Style.Font = new Font("Arial", 10f, FontStyle.Bold);
			// The print date is the local current date at the time the document is built.
			tableHeaderRow[3].Text = DateTime.Now.ToString("dd.MM.yyyy");
			tableHeaderRow[3].Style.Font = new Font("Arial", 10f);

			//2.Zeile
			tableHeaderRow = tableHeader.Rows[++counter];
			tableHeaderRow.Style.TextAlignHorz = AlignHorzEnum.Left;
			tableHeaderRow[0].Text = "Mandant:";
			tableHeaderRow[0].Style.Font = new Font("Arial", 10f, FontStyle.Bold);
			// Falls back to the client's description when no person is attached.
			tableHeaderRow[1].Text = collection.Darlehen.Mandant.Person != null ? collection.Darlehen.Mandant.Person.GetFullName() : collection.Darlehen.Mandant.Bezeichnung;
			tableHeaderRow[1].Style.Font = new Font("Arial", 10f);

			tableHeaderRow[2].Text = "Seite:";
			tableHeaderRow[2].Style.Font = new Font("Arial", 10f, FontStyle.Bold);
			tableHeaderRow[3].Text = "[PageNo] / [pagecount]";
			tableHeaderRow[3].Style.Font = new Font("Arial", 10f);

			//3.Zeile
			tableHeaderRow = tableHeader.Rows[++counter];
			tableHeaderRow.Style.TextAlignHorz = AlignHorzEnum.Left;
			tableHeaderRow[0].Text = "Darlehensnummer:";
			tableHeaderRow[0].Style.Font = new Font("Arial", 10f, FontStyle.Bold);
			tableHeaderRow[1].Text = collection.Darlehen.Nummer;

			tableHeaderRow = tableHeader.Rows[++counter];
			tableHeaderRow[0].Text = " ";
			tableHeaderRow[0].SpanCols = 4;

			return tableHeader;
		}
		#endregion "ReadOnly"
		// ------------------------------------------------------------------
		#region "Planung"
		// ------------------------------------------------------------------

		public static AnnuitaetendarlehenCollection LoadPlanungAnnuitaetendarlehenCollection(MdBestandDarlehen darlehen, string laufwerk)
		{
			// Builds a computed schedule without reading postings. The pool is used only to load
			// missing loan data and is disposed before the schedule is calculated.
			if (darlehen == null)
			{
				throw new System.ArgumentNullException("darlehen");
			}
			if (darlehen.Art != MdBestandDarlehenart.Annuitaet)
			{
				throw new InvalidOperationException("Das Darlehen ist keine Annuität.");
			}

			//--Darlehenstammdaten
			AnnuitaetendarlehenCollection collection = null;
			using (ManagerPool pool = new ManagerPool(laufwerk))
			{
				MandantManager mmgr = pool.GetManager<MandantManager>();
				collection = new AnnuitaetendarlehenCollection(darlehen);
				CheckLoadablePropertys(darlehen, pool);
			}

			// Abbruch: kein Beginndatum
			if (darlehen.Beginndatum == DateTime.MinValue.Date)
			{
				return collection; // neue leere Annuitätendarlehenklasse
			}

			// Items are added in this order: planned payout, optional discount, then the monthly
			// interest and repayment pairs from AddCalculation.
			collection.Add(AnnuitaetendarlehenItem.CreatePlanungDarlehen(collection.Darlehen));
			//Disagio
			if (collection.Darlehen.Disagio > decimal.Zero)
			{
				collection.Add(AnnuitaetendarlehenItem.CreatePlanungDisagio(collection.Darlehen));
			}

			AddCalculation(collection);

			return collection;
		}

		/// <summary>
		/// Plans monthly from the first day of the start month, or of the following month when the
		/// start is not on the 1st: a start on 15.03.2020 gives 01.04.2020. The number of periods
		/// is the term in months, or the years times 12. Each period adds an interest item on the
		/// balance before repayment, then a repayment item, then any special repayments due that
		/// month if they are allowed.
		/// </summary>
		private static void AddCalculation(AnnuitaetendarlehenCollection collection)
		{
			decimal restbetrag = collection.Darlehen.Darlehensumme;
			//Startdatum
			DateTime sdt = collection.Darlehen.Beginndatum;
			if (collection.Darlehen.Beginndatum.Day != 1)
			{
				//Tag auf 1.wenn 01.1.2017->12.,(02.-01.)
				sdt = new DateTime(collection.Darlehen.Beginndatum.Year, collection.Darlehen.Beginndatum.Month, 1).AddMonths(1); //NÄCHSTER MONATSANFANG NACH STARTDATUM
			}
			int counter = 0;
			if (collection.Darlehen.Laufzeitart == MdBestandLaufzeitart.Jahre)
			{
				counter = collection.Darlehen.Laufzeit * 12;
			}
			else if (collection.Darlehen.Laufzeitart == MdBestandLaufzeitart.Monate)
			{
				counter = collection.Darlehen.Laufzeit;
			}
			bool finalwert = false;
			// und schleife für jede Zahlung von startdatum + laufzeit:
			for (int i = 0; i < counter; i++)
			{
				DateTime d = sdt.AddMonths(i);
				// lastOfMonth is one day before the next period start, e.g. 30.04.2020 for the
				// period starting 01.04.2020.
				DateTime firstOfNextMonth = sdt.AddMonths(i).AddMonths(1);
				DateTime lastOfMonth = firstOfNextMonth.AddDays(-1);

				//hier Zinszahlung schon rein
				decimal zinssatz = decimal.Zero;
				decimal zins = decimal.Zero;
				MdBestandZinsintervall zinsitem = collection.Darlehen.Zinsintervall.FindZinsintervall(d);
				if (zinsitem != null)
				{
					zinssatz = zinsitem.Prozentsatz;
					// Example: a balance of 10,000 at 4% gives 33.33 interest; with instalment 500
					// the repayment is 466.67 and the balance becomes 9,533.33. Without an
					// interest period the interest is 0 and the whole instalment is repayment.
					zins = Math.Round(restbetrag / 12 * (zinssatz / 100), 2, MidpointRounding.AwayFromZero);
				}
				collection.Add(AnnuitaetendarlehenItem.CreatePlanungZins(collection.Darlehen, d, zins, restbetrag));
				decimal tilgung = decimal.Zero;
				//Tilgung=Rate-Zins
				if (restbetrag < collection.Darlehen.Ratenbetrag)
				{
					// Final period: once the balance is below the instalment, it is repaid in full
					// without deducting interest. Example: balance 300 and instalment 500 give a
					// repayment of 300 and a balance of 0, and the plan stops early.
					tilgung = restbetrag;
					finalwert = true;
				}
				else
				{
					tilgung = collection.Darlehen.Ratenbetrag - zins;
				}
				if (finalwert == true)
				{
					restbetrag = 0;
				}
				else
				{
					restbetrag = restbetrag - tilgung;
				}
				collection.Add(AnnuitaetendarlehenItem.CreatePlanungTilgung(collection.Darlehen, d, tilgung, restbetrag));
				//hier Sondertilgungen rein
				if (finalwert == true)
				{
					// Returning here skips the special repayments of the final month.
					return;
				}
				if (collection.Darlehen.SondertilgungMoeglich == true)
				{
					// Special repayments dated between the period's first and last day are
					// deducted in the order returned, each by its full amount, without a floor at
					// zero.
					foreach (MdBestandSondertilgung sonder in collection.Darlehen.Sondertilgung.FindAllSondertilgungen(d, lastOfMonth))
					{
						restbetrag = restbetrag - sonder.Betrag;
						collection.Add(AnnuitaetendarlehenItem.CreatePlanungSondertilgung(collection.Darlehen, sonder.Stichtag, sonder.Betrag, restbetrag));
					}
				}
			}
		}

		/// <summary>
		/// Continues the schedule in the month after the last non-interest item. If no period in
		/// the term matches that month, cnt stays 0, so the schedule starts from the first
		/// period. Special repayments are not planned here.
		/// </summary>
		public static void CalcComplete(AnnuitaetendarlehenCollection collection)
		{
			// GetLastItemNichtZins supplies the balance and the month to resume after. Without
			// such an item, the loan sum is used from the first period on.
			AnnuitaetendarlehenItem item = collection.GetLastItemNichtZins();
			int counter = 0;
			if (collection.Darlehen.Laufzeitart == MdBestandLaufzeitart.Jahre)
			{
				counter = collection.Darlehen.Laufzeit * 12;
			}
			else if (collection.Darlehen.Laufzeitart == MdBestandLaufzeitart.Monate)
			{
				counter = collection.Darlehen.Laufzeit;
			}

			DateTime sdt = collection.Darlehen.Beginndatum;
			if (collection.Darlehen.Beginndatum.Day != 1)
			{
				sdt = new DateTime(collection.Darlehen.Beginndatum.Year, collection.Darlehen.Beginndatum.Month, 1).AddMonths(1);
			}

			decimal restbetrag = decimal.Zero;
			int cnt = 0;
			if (item != null)
			{
				restbetrag = item.Restbetrag;
				DateTime date = item.Datum;
				// Example: start 01.01.2021 and last item dated 15.06.2021. June matches i = 5, so
				// cnt becomes 6 and the calculation resumes with July 2021 at that item's balance.
				for (int i = 0; i < counter; i++)
				{
					DateTime d = sdt.AddMonths(i);
					if (d.Month == date.Month && d.Year == date.Year)
					{
						cnt = i + 1;
						break;
					}
				}
			}
			else
			{
				restbetrag = collection.Darlehen.Darlehensumme;
			}

			bool finalwert;
			finalwert = false;
			for (int i = cnt; i < counter; i++)
			{
				DateTime sumday = sdt.AddMonths(i);
				DateTime firstOfNextMonth = sdt.AddMonths(i).AddMonths(1);
				DateTime lastOfMonth = firstOfNextMonth.AddDays(-1);

				//hier Zinszahlung schon rein
				decimal zinssatz = decimal.Zero;
				decimal zinsbetrag = decimal.Zero;
				MdBestandZinsintervall intervall = collection.Darlehen.Zinsintervall.FindZinsintervall(sumday);
				if (intervall != null)
				{
					zinssatz = intervall.Prozentsatz;
					// Uses the same interest, rounding, repayment and final-period rules as
					// AddCalculation.
					zinsbetrag = Math.Round(restbetrag / 12 * (zinssatz / 100), 2, MidpointRounding.AwayFromZero);
				}
				collection.Add(AnnuitaetendarlehenItem.CreatePlanungZins(collection.Darlehen, sumday, zinsbetrag, restbetrag));

				decimal tilgung = decimal.Zero;
				//Tilgung=Rate-Zins
				if (restbetrag < collection.Darlehen.Ratenbetrag)
				{
					tilgung = restbetrag;
					finalwert = true;
				}
				else
				{
					tilgung = collection.Darlehen.Ratenbetrag - zinsbetrag;
				}
				if (finalwert == true)
				{
					restbetrag = 0;
				}
				else
				{
					restbetrag = restbetrag - tilgung;
				}
				collection.Add(AnnuitaetendarlehenItem.CreatePlanungTilgung(collection.Darlehen, sumday, tilgung, restbetrag));
				if (finalwert == true)
				{
					return;
				}
			}
		}
		#endregion "Planung"
		// ------------------------------------------------------------------

		private enum ColIndex
		{
			/// <summary>
			/// The values are zero-based cell positions in the table rows. Changing one moves that
			/// column in the captions, item rows and year rows together.
			/// </summary>
			Datum = 0,
			Darlehen = 1,
			Disagio = 2,
			Sondertilgung = 3,
			Restbetrag1 = 4,
			Rate = 5,
			Zinssatz = 6,
			Zins = 7,
			Tilgung = 8,
			Restbetrag2 = 9,
			ErfNr = 10,
			Gegenkonto = 11,
			Konto = 12,
			ErfText = 13
        }
	} // AnnuitaetendarlehenManager
}
