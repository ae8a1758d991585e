/*
 * Decides whether a client's summary-report (ZM) totals reach a limit taken from the UStVA account
 * assignment, checking either one calendar quarter or that quarter plus the four before it. The
 * month-based entry points turn a month into a quarter and pass it to the period-based check. That
 * check resolves the account assignment through GetKontenzuordnung, collects the ZM account ids
 * and loads each quarter's values through UStVaSecond_LoadZMMeldezeitraumsWerte. The loader reads
 * VA bookings for periods from the client's UStVASecond start year onward, and balance-sheet
 * totals for earlier years. The class keeps no state, and each call loads what it needs through
 * the ManagerPool.
 */
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.UStVA
{

	/// <summary>
	/// Klasse stellt Standard Funktionen für die UStVA zur Verfügung
	/// </summary>
	public static class UStVASecondWerteManager
	{
		/// <summary>
		/// Prüft, ob die monatliche Obergrenze für Zusammenfassende Meldungen erreicht ist
		/// </summary>
		public static bool CheckMonatlicheObergrenzeZMErreicht(ManagerPool pool, Mandant mandant, KontenwertArt art, int jahr, int monat, BuchungSearchDates buchungSearchDates)
		{
            // Stays null for any month outside 0 to 12, because the default branch assigns
            // nothing, and that null is passed on unchanged.
            VaMeldezeitraum meldezeitraum = null;

            switch (monat)
            {
                // Month 0 is grouped with 1 to 3, so it falls into the first quarter; for example,
                // month 5 gives 1 April to 30 June of jahr.
                case 0:
                case       1:
                case       2:
                case       3:
                    meldezeitraum = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 1, 1), new DateTime(jahr, 3, 31), jahr);
                    break;
                case       4:
                case       5:
                case       6:
                    meldezeitraum = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 4, 1), new DateTime(jahr, 6, 30), jahr);
                    break;
                case       7:
                case       8:
                case       9:
                    meldezeitraum = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 7, 1), new DateTime(jahr, 9, 30), jahr);
                    break;
                case       10:
                case       11:
                case       12:
                    meldezeitraum = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 10, 1), new DateTime(jahr, 12, 31), jahr);
                    break;
                default:
                    break;
            }

            // Passing true restricts the check to this single quarter, with no look-back over
            // earlier quarters.
            return CheckMonatlicheObergrenzeZMErreicht(pool,  mandant, art, jahr, meldezeitraum, buchungSearchDates, true);
        }

		/// <summary>
		/// Prüft, ob die monatliche Obergrenze für Zusammenfassende Meldungen erreicht ist
		/// </summary>
		public static bool CheckMonatlicheObergrenzeZMErreicht(ManagerPool pool, Mandant mandant, KontenwertArt art, int jahr, VaMeldezeitraum meldezeitraum, BuchungSearchDates buchungSearchDates, bool chckOnlyAktMeldezeitraum)
		{
			// Holds the values of the quarter being checked, so the threshold test below works on
			// that quarter's own total.
			var werte = new List<(decimal OK, decimal IK, UStVASecondMeldung meld, string kontoname, decimal? verbrauchterbetrag)>();

			// Bestimmen des Meldezeitraumes, in dem die Rechnung liegt
			VaMeldezeitraum meldezeitraumAkt = meldezeitraum.Rhythmus == UStVARhythmus.Quartal ? meldezeitraum : null;
            // A period that is not already a quarter is treated as a month number in Zeitraum and
            // widened to its calendar quarter of jahr, using the same grouping as the month-based
            // overload.
            if (meldezeitraumAkt == null)
            {
                switch (meldezeitraum.Zeitraum)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        meldezeitraumAkt = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 1, 1), new DateTime(jahr, 3, 31), jahr);
                        break;
                    case 4:
                    case 5:
                    case 6:
                        meldezeitraumAkt = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 4, 1), new DateTime(jahr, 6, 30), jahr);
                        break;
                    case 7:
                    case 8:
                    case 9:
                        meldezeitraumAkt = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 7, 1), new DateTime(jahr, 9, 30), jahr);
                        break;
                    case 10:
                    case 11:
                    case 12:
                        meldezeitraumAkt = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 10, 1), new DateTime(jahr, 12, 31), jahr);
                        break;
                    default:
                        break;
                }
            }

            // Holds the quarters whose totals are compared with the limit, in ascending order, so
            // the earliest quarter is tested first.
            var meldezeitraueme = new List<VaMeldezeitraum>();
            if (chckOnlyAktMeldezeitraum)
                meldezeitraueme.Add(meldezeitraumAkt);
            else
            {
                // Steps back 12 months and walks forward in 3-month steps while the start is not
                // past the quarter's end; for the quarter 1 July to 30 September 2023, this yields
                // quarters starting 1 July 2022, 1 October 2022, 1 January, 1 April and 1 July
                // 2023, five in all, each ending the day before the next begins.
                for (DateTime startDate = meldezeitraumAkt.Beginn.AddMonths(-12); startDate <= meldezeitraumAkt.Ende; startDate = startDate.AddMonths(3))
                    meldezeitraueme.Add(new VaMeldezeitraum(UStVARhythmus.Quartal, startDate, startDate.AddMonths(3).AddDays(-1), startDate.Year));
            }

            // An empty list means no quarter was produced, so the limit counts as not reached.
            if (meldezeitraueme.Count == 0)
                return false;

            // The assignment is resolved for jahr alone, even when the look-back quarters reach
            // into the previous year; without an assignment there are no ZM accounts to sum, so
            // the result is false.
            var kontenzuordnung = GetKontenzuordnung(pool, mandant, jahr, out Kontenplan kontenplan);
            if (kontenzuordnung == null)
                return false;
			//Liste der ids für die Bestimmung des Wertes nach § 18.4a UstVag
			var kIds = kontenzuordnung.GetZMKontoIds(ZMArt.OhneMehrwertsteuer).Union(kontenzuordnung.GetZMKontoIds(ZMArt.MitMehrwertsteuer)).ToList();

			// The limit comes from the UStVA line definitions of the resolved assignment, not from
			// a constant in this class.
			decimal grenze = kontenzuordnung.UStVaZeilen.BetragPflichtIntervallwechsel;

			foreach (VaMeldezeitraum m in meldezeitraueme)
			{
				werte.Clear();
				// Each quarter is loaded afresh, and the list is cleared before each load so that
				// only that quarter's entries are summed.
				foreach (var wert in UStVaSecond_LoadZMMeldezeitraumsWerte(pool, mandant.Id, kIds, art, jahr, m, buchungSearchDates))
					werte.Add((wert.OK, wert.IK, wert.usta, wert.kontoname, wert.verbrauchterbetrag));

				// The sum is taken per quarter, so the result becomes true as soon as one quarter's
				// total of IK and OK reaches the limit, and later quarters are never loaded.
				if (werte.Sum(x => x.IK + x.OK) >= grenze)
					return true;
			}
			return false;
		}
		

		/// <summary>
		/// Returns one entry per loaded value with OK, IK, the matching VA report, an account name
		/// and a used amount; the account name is always empty and the used amount always 0 here.
		/// </summary>
		public static List<(decimal OK, decimal IK, UStVASecondMeldung usta, string kontoname, decimal? verbrauchterbetrag)> UStVaSecond_LoadZMMeldezeitraumsWerte(ManagerPool pool, long mandantid, IEnumerable<(bool TaxRelevant, long KontoID)> kontoIds, KontenwertArt art, int jahr, VaMeldezeitraum meldezeitraum, BuchungSearchDates buchungSearchDates)
		{
			var werte = new List<(decimal OK, decimal IK, UStVASecondMeldung usta, string kontoname, decimal? verbrauchterbetrag)>();
            // The two trailing false flags are passed with every account to the VA value query; an
            // empty id list returns an empty result before anything is loaded.
            var tmpKontoIds = kontoIds.Select(x => (x.TaxRelevant, x.KontoID, false, false)).ToList();
            if (tmpKontoIds.Count == 0)
                //Überspringen, da es keine Konten für die Kategorie gibt
                return werte;

			var mngr = pool.GetManager<UStVASecondManager>();
			UStVASecond ustva;
			// The client's UStVASecond setup is required, because its AbJahr decides which booking
			// source applies; a missing setup raises InvalidOperationException instead of
			// returning an empty list.
			ustva = mngr.LoadUStVASecond(mandantid, false, System.Threading.CancellationToken.None);
			if (ustva == null)
			{
				throw new InvalidOperationException($"Für den Mandant mit ID {mandantid} existiert keine gültige UStVASecond");
			}

			if (meldezeitraum.Jahr >= ustva.AbJahr)
			{
				// Es dürfen nur  Buchungen lt. VA einbezogen werden
				var meldungsmanager = pool.GetManager<UStVASecondMeldungManager>();
				// The VA reports for the whole year are loaded once, and the one matching the
				// period is picked inside the loop below.
				var meldungen = meldungsmanager.LoadListMeldungen(mandantid, meldezeitraum.Jahr, UStVAFormularArt.VA);

				var bmanager = pool.GetManager<UStVASecondBuchungManager>();
				// The query uses the period's own year together with the period's number and rhythm.
				var tmpWerte = bmanager.LoadZeitraumswerte(mandantid, tmpKontoIds, meldezeitraum.Jahr, meldezeitraum.Zeitraum, meldezeitraum.Rhythmus, false, false, UStVAFormularArt.VA);
				foreach (var w in tmpWerte)
				{
					decimal tmpOK = w.okWert;
					decimal tmpIK = w.ikWert;
					// The same report is found on every pass, since the match depends only on the
					// period's rhythm and number; it is null when no VA report exists for that
					// period.
					var tmpUsta = meldungen.FirstOrDefault(x => x.VARhythmus == meldezeitraum.Rhythmus && x.VAZeitraum == meldezeitraum.Zeitraum);

					string tmpKontoname = string.Empty;
					
					werte.Add((tmpOK, tmpIK, tmpUsta, tmpKontoname, 0m));
				}
			}
			else
			{
				// Buchungen lt. VA sind nicht aufgesetzt wurden, also sind Buchungen lt. Bilanz zu verwenden
				var buchwerte = new Dictionary<long, Kontowert>();
				// For years before AbJahr, totals are taken from the balance-sheet manager over
				// the period's start and end dates as a sum balance sheet.
				using (var bbmanager = new Vallalia.Rechnungswesen.BuchungBilanzManager(pool))
				{
					// The handler sets the caller's search dates on each value load, so the
					// balance-sheet totals follow the same date filter as the caller.
					EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs> beforeLoad = (object sender, BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs e) =>
					{
						e.BuchungSearchDate = buchungSearchDates;
					};
					bbmanager.BeforeLoadBuchungswerte += beforeLoad;
					try
					{
						var kontowerte = bbmanager.LoadKontenwerte(kontoIds.Select(x => x.KontoID), mandantid, meldezeitraum.Beginn, meldezeitraum.Ende, BuchungBilanzTypen.Summenbilanz);
						foreach (var wert in kontowerte.Values)
						{
							// Only the opening balance and the debit and credit amounts are
							// copied, because Saldo on the copy is all that is read later;
							// Dictionary.Add throws if an account id appears twice.
							buchwerte.Add(wert.KontoId, new Kontowert
							{
								KontoId = wert.KontoId,
								EB = wert.EB,
								JvzHaben = wert.JvzHaben,
								JvzSoll = wert.JvzSoll,
								UmbHaben = wert.UmbHaben,
								UmbSoll = wert.UmbSoll
							});
						}
					}
					finally
					{
						// The handler is detached in finally so it is removed even when
						// LoadKontenwerte throws.
						bbmanager.BeforeLoadBuchungswerte -= beforeLoad;
					}
				}

				foreach (Kontowert wert in buchwerte.Values)
				{
					// When the id is not found, FirstOrDefault on the tuple list returns the
					// default tuple, whose TaxRelevant is false, so the sign stays unchanged.
					bool taxrelevant = kontoIds.FirstOrDefault(x => x.KontoID == wert.KontoId).TaxRelevant;
					// Tax-relevant accounts have their balance negated, so a balance of -500
					// becomes an OK value of 500; IK is zero for every entry taken from the
					// balance sheet.
					werte.Add((wert.Saldo * (taxrelevant ? -1 : 1), decimal.Zero, null, string.Empty, 0m));
				}
			}
			return werte;
		}

		/// <summary>
		/// Prüft, ob eine Quartalsabgabe erlaubt wird
		/// </summary>
		public static bool CheckIsQuartalabgabeAllowed(ManagerPool pool, Mandant mandant, KontenwertArt art, int jahr, int monat, BuchungSearchDates buchungSearchDates)
		{
            VaMeldezeitraum meldezeitraum = null;
            switch (monat)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    meldezeitraum = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 1, 1), new DateTime(jahr, 3, 31), jahr);
                    break;
                case 4:
                case 5:
                case 6:
                    meldezeitraum = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 4, 1), new DateTime(jahr, 6, 30), jahr);
                    break;
                case 7:
                case 8:
                case 9:
                    meldezeitraum = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 7, 1), new DateTime(jahr, 9, 30), jahr);
                    break;
                case 10:
                case 11:
                case 12:
                    meldezeitraum = new VaMeldezeitraum(UStVARhythmus.Quartal, new DateTime(jahr, 10, 1), new DateTime(jahr, 12, 31), jahr);
                    break;
                default:
                    break;
            }

            // Passing false makes the check cover this quarter and the four quarters before it,
            // and the result is true as soon as any of them reaches the limit.
            return CheckMonatlicheObergrenzeZMErreicht(pool, mandant, art, jahr, meldezeitraum, buchungSearchDates, false);
		}

		/// <summary>
		/// Returns null when no chart of accounts is found or when the client has no account
		/// assignments for it; the kontenplan out value is set in both cases.
		/// </summary>
		private static UStVaKontenzuordnungZeilen GetKontenzuordnung(ManagerPool pool, Mandant m, int jahr, out Kontenplan kontenplan)
		{
			if (m == null)
				throw new ArgumentNullException("m");

			UStVaKontenzuordnungZeilen zuordnungen = null;
			// Fiscal years are loaded on demand, before their charts of accounts, because the
			// lookup below searches those years.
			if (!m.WirtschaftsjahreLoaded)
				pool.GetManager<MandantManager>().LoadWirtschaftsjahre(m);

			pool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(m.Wirtschaftsjahre);

			// Prefers the fiscal year containing 31 December of jahr, then the one containing 1
			// January, then the current FiBu year and then the current fiscal year; if none has a
			// chart of accounts, the result is null.
			kontenplan = m.FindWirtschaftsjahr(new DateTime(jahr, 12, 31))?.Kontenplan ??
						 m.FindWirtschaftsjahr(new DateTime(jahr, 1, 1))?.Kontenplan ??
						 m.AktuellesWirtschaftsjahrFiBu?.Kontenplan ??
						 m.AktuellesWirtschaftsjahr?.Kontenplan ??
						 null;

			if (kontenplan != null)
			{
				var kontenzuordnungen = pool.GetManager<Vallalia.Steuern.KontenzuordnungNetManager>().LoadUStVAKontenzuordnungenMandant(m.Id, jahr, kontenplan.Id);

				// Only builds the assignment when at least one inner entry exists across all
				// loaded assignments.
				if (kontenzuordnungen.Values.SelectMany(x => x.Keys).Any())
				{
					// The general-ledger accounts are read as they stand on 31 December of jahr
					// and combined with that year's UStVA lines and the loaded assignments.
					SachkontoSimpleList sachkonten = new SachkontoSimpleList(pool.GetManager<SachkontenManager>().LoadSachkontenSimpleMandant(m.Id, kontenplan.Nummer, new DateTime(jahr, 12, 31)).Values);
					zuordnungen = new UStVaKontenzuordnungZeilen(UStVaZeilen.GetUStVaZeilen(jahr), kontenzuordnungen, sachkonten);
				}
			}

			return zuordnungen;
		}
	}
}
