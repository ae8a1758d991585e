/*
 * Builds, compares and saves the year-end bookings for deferred taxes (active, passive and
 * provision) of one LatenteSteuern object. CreateBuchungen derives up to six target bookings from
 * the object's amounts through the three CheckBuchung helpers. It then loads the stored bookings
 * through LoadBuchungen, pairs them with the targets by booking code and debit/credit side, and
 * merges each pair with UpdateBuchung, so stored records are reused, updated or flagged as
 * deleted. BuchungenChanged and SaveBuchungen both start from that merged list; SaveBuchungen
 * writes it in one transaction and flags the year's result and closing status. Nothing is
 * persisted until SaveBuchungen or DeleteBuchungen runs.
 */
using System;
using System.Collections.Generic;

using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;


namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Works through the inherited manager pool and fetches the booking, tax key, result and status
    /// managers from it when a method needs them.
    /// </summary>
    public class LatenteSteuernBuchenManager : LatenteSteuernManager
    {
		#region Constructors
		public LatenteSteuernBuchenManager( string laufwerk ) : base( laufwerk ) { }
		public LatenteSteuernBuchenManager(ManagerPool pool) : base(pool) { }
        #endregion

		#region Buchungserzeugung

		/// <summary>
		/// Lädt alle Buchungen zu den latenten Steuern eines Objekts.
		/// </summary>
		/// <param name="ls"></param>
		/// <returns></returns>
		public List<BuchungBilanz> LoadBuchungen(LatenteSteuern ls)
		{
			if (ls == null) throw new ArgumentNullException("ls");

			// The booking manager comes from the shared pool, so the handler is attached only
			// around this one load and removed in finally even if loading throws; if it stayed
			// attached it would also run for later loads on the same manager.
			BuchungBilanzManager bbm = this.Pool.GetManager<BuchungBilanzManager>();
			bbm.BeforeLoadBuchungswerte += new EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs>(BeforLoadBuchungswerte);
			IDictionary<long, BuchungBilanz> buchungen;
			try
			{
				// Loads current end-value bookings for the object's client and fiscal year, while
				// the handler adds the three deferred-tax codes to the request.
				buchungen = bbm.LoadBuchungenBilanz(ls.Wirtschaftsjahr.MandantId, ls.WirtschaftsjahrId, BuchungBilanzTypen.Aktuell, new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Endbuchungswert }, false, false);
			}
			finally
			{
				bbm.BeforeLoadBuchungswerte -= new EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs>(BeforLoadBuchungswerte);
			}
			List<BuchungBilanz> list = new List<BuchungBilanz>();
			// The result is filtered again to the three codes, so only those bookings are returned
			// whatever else the load yields; an empty load gives an empty list.
			foreach (BuchungBilanz buchung in buchungen.Values)
			{
				if (buchung.Buchungscode == Buchungscodes.BilLatenteSteuernAktivBildung
					|| buchung.Buchungscode == Buchungscodes.BilLatenteSteuernPassivBildung
					|| buchung.Buchungscode == Buchungscodes.BilRueckstellungLatenteSteuernBildung)
				{
					list.Add(buchung);
				}
			}
			return list;
		}

		/// <summary>
		/// Erstellt eine Liste von Buchungsobjekten, ohne diese zu persistieren. Die erstellten Objekte haben
		/// die Status 'Changed' und wenn Buchungen gelöscht werden 'Geloescht'.
		/// </summary>
		/// <param name="ls"></param>
		/// <param name="sumExisting"></param>
		/// <returns></returns>
		public List<BuchungBilanz> CreateBuchungen(LatenteSteuern ls, out Decimal sumExisting)
		{
			// Runs in three stages: derive the target bookings from ls, load and classify the
			// stored ones, then merge each target into its stored counterpart. The returned list
			// holds at most six bookings in a fixed order: addition then release for active,
			// passive and provision.
			if (ls == null) throw new ArgumentNullException("ls");

			Vallalia.Rechnungswesen.Steuerschluessel sts;
			// Every booking created here carries the id of the tax key stored under number 99 in
			// the current set; if that key is missing, the method throws before any booking is
			// built.
			if (!this.Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(ArchivKennzeichnen.Aktuell).TryGetValue(99, out sts))
			{
				throw new InvalidOperationException("Steuerschlüssel 99 konnte nicht geladen werden.");
			}

			#region Ermittlung ob neue Buchungen erforderlich, bzw. welche
			// Each slot stays null unless a CheckBuchung call gets an amount that is non-zero
			// after rounding; a null slot later flags the matching stored booking as deleted.
			BuchungBilanz neuAufwandBuchung = null;
			BuchungBilanz neuErtragBuchung = null;

			BuchungBilanz neuPassivBuchung = null;
			BuchungBilanz neuPassivAufloesungBuchung = null;

			BuchungBilanz neuRueckstellungBuchung = null;
			BuchungBilanz neuRueckstellungAufloesungBuchung = null;

			// Under the liability method, the amounts depend on whether the capitalisation option
			// is used or passive taxes exceed active ones. If the method is neither Liability nor
			// IncomeStatement, no target is built and every stored booking is flagged deleted.
			if (ls.Berechnungsmethode == LatenteSteuerBerechnung.Liability)
			{
				if (ls.Aktivierungswahlrecht || ls.SumPassiveLatenteSteuer > ls.SumAktiveLatenteSteuer)
				{
					#region Nettoausweis
					// Net presentation handles only the side with a positive net amount, checking
					// active first; if neither NettoausweisAktiv nor NettoausweisPassiv is
					// positive, no active or passive booking is built here.
					if (ls.Nettoausweis)
					{
						if (ls.NettoausweisAktiv > Decimal.Zero)
						{
							#region Aktive bilden / aktive auflösen
							if (ls.AnfangsbestandAktiv > ls.SumAktiveLatenteSteuer)
							{
								//Betrag soll netto gebildet werden, deshalb Anfangsbestand brutto dazurechnen
								CheckBuchungAktiv(ls, sts, ls.BruttoZufuehrungAtiv + ls.SumPassiveLatenteSteuer, ref neuAufwandBuchung, ref neuErtragBuchung);
							}
							else
							{
								// Two calls fill the same pair of slots. Amounts of opposite sign
								// give one addition and one release, while two of the same sign
								// leave only the second, because each call overwrites the slot's
								// fields. Example: -200 then 50 gives an addition of 200 and a
								// release of 50, but -200 then -50 leaves an addition of 50.
								CheckBuchungAktiv(ls, sts, ls.BruttoZufuehrungAtiv, ref neuAufwandBuchung, ref neuErtragBuchung);
								CheckBuchungAktiv(ls, sts, ls.SumPassiveLatenteSteuer, ref neuAufwandBuchung, ref neuErtragBuchung);
							}
							#endregion

							#region Passive bilden / passive auflösen
							// If the opening passive stock exceeds this year's passive sum, the
							// whole opening stock is passed in one call, so a positive stock
							// becomes a single release.
							if (ls.AnfangsbestandPassiv > ls.SumPassiveLatenteSteuer)
							{
								CheckBuchungPassiv(ls, sts, ls.AnfangsbestandPassiv, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
							}
							else
							{
								CheckBuchungPassiv(ls, sts, ls.BruttoZufuehrungPassiv, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
								CheckBuchungPassiv(ls, sts, ls.SumPassiveLatenteSteuer, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
							}
							#endregion
						}
						else if (ls.NettoausweisPassiv > Decimal.Zero)
						{
							#region Aktive bilden / aktive auflösen
							if (ls.AnfangsbestandAktiv > ls.SumAktiveLatenteSteuer)
							{
								CheckBuchungAktiv(ls, sts, ls.AnfangsbestandAktiv, ref neuAufwandBuchung, ref neuErtragBuchung);
							}
							else
							{
								CheckBuchungAktiv(ls, sts, ls.BruttoZufuehrungAtiv, ref neuAufwandBuchung, ref neuErtragBuchung);
								CheckBuchungAktiv(ls, sts, ls.SumAktiveLatenteSteuer, ref neuAufwandBuchung, ref neuErtragBuchung);
							}
							#endregion

							#region Passive bilden / passive auflösen
							if (ls.AnfangsbestandPassiv > ls.SumPassiveLatenteSteuer)
							{
								// The active sum is added to the gross passive addition and passed
								// in one call, e.g. -400 + 150 = -250 gives a passive addition of
								// 250.
								CheckBuchungPassiv(ls, sts, ls.BruttoZufuehrungPassiv + ls.SumAktiveLatenteSteuer, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
							}
							else
							{
								CheckBuchungPassiv(ls, sts, ls.BruttoZufuehrungPassiv, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
								// The passive sum is reduced by the net passive amount first; e.g.
								// a sum of 300 and a net amount of 120 pass 180, a positive value
								// and so a release of 180.
								CheckBuchungPassiv(ls, sts, ls.SumPassiveLatenteSteuer - ls.NettoausweisPassiv, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
							}
							#endregion
						}
					}
					#endregion
					else
					{
						//Aktive Buchungen
						CheckBuchungAktiv(ls, sts, ls.BruttoZufuehrungAtiv, ref neuAufwandBuchung, ref neuErtragBuchung);

						//Passive buchungen
						CheckBuchungPassiv(ls, sts, ls.BruttoZufuehrungPassiv, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
					}
				}
				else if (!ls.Aktivierungswahlrecht)
				{
					#region Aktive bilden / aktive auflösen
					// Reached when the capitalisation option is not used and passive taxes do not
					// exceed active ones. Both sides are handled gross, with the same
					// opening-stock test as in the net branches.
					if (ls.AnfangsbestandAktiv > ls.SumAktiveLatenteSteuer)
					{
						CheckBuchungAktiv(ls, sts, ls.AnfangsbestandAktiv, ref neuAufwandBuchung, ref neuErtragBuchung);
					}
					else
					{
						CheckBuchungAktiv(ls, sts, ls.BruttoZufuehrungAtiv, ref neuAufwandBuchung, ref neuErtragBuchung);
						CheckBuchungAktiv(ls, sts, ls.SumAktiveLatenteSteuer, ref neuAufwandBuchung, ref neuErtragBuchung);
					}
					#endregion

					#region Passive bilden / passive auflösen
					if (ls.AnfangsbestandPassiv > ls.SumPassiveLatenteSteuer)
					{
						CheckBuchungPassiv(ls, sts, ls.AnfangsbestandPassiv, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
					}
					else
					{
						CheckBuchungPassiv(ls, sts, ls.BruttoZufuehrungPassiv, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
						CheckBuchungPassiv(ls, sts, ls.SumPassiveLatenteSteuer, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
					}
					#endregion
				}

				#region Rückstellung für latente Steuern (deprecated)
				//Rückstellung für latente Steuern kommt bei Nettorückstellungsbildung nicht mehr zum Einsatz
				//(Rückstellungsbildung nur noch bei Saldo-Passivierung => Netto Soll-Haben = passive latente Steuern)
				CheckBuchungRueckstellung(ls, sts, ls.AnfangsbestandRueckstellung, ref neuRueckstellungBuchung, ref neuRueckstellungAufloesungBuchung);
				#endregion
			}
			else if (ls.Berechnungsmethode == LatenteSteuerBerechnung.IncomeStatement)
			{
				#region Aktive bilden / aktive auflösen
				//Aktive latente Steuern werden immer brutto ausgewiesen
				CheckBuchungAktiv(ls, sts, ls.AnfangsbestandAktiv, ref neuAufwandBuchung, ref neuErtragBuchung);
				#endregion

				#region Passive bilden / passive auflösen
				//Passive latente Steuern werden immer brutto ausgewiesen
				CheckBuchungPassiv(ls, sts, ls.AnfangsbestandPassiv, ref neuPassivBuchung, ref neuPassivAufloesungBuchung);
				#endregion

				#region Rückstellung für latente Steuern
				//Die Rückstellung für latente Steuern muss bei der Gewinn- und Verlustrechnung im gleichen Betrag wie die latente Steuer gebildet / aufgelöst werden
				if (ls.SumPassiveLatenteSteuer > ls.SumAktiveLatenteSteuer)
				{
					// The gross provision amount is booked only when passive taxes outweigh active
					// ones. Otherwise the opening provision is passed, so a positive opening stock
					// is fully released and zero books nothing.
					CheckBuchungRueckstellung(ls, sts, ls.BruttoRueckstellung, ref neuRueckstellungBuchung, ref neuRueckstellungAufloesungBuchung);
				}
				else
				{
					CheckBuchungRueckstellung(ls, sts, ls.AnfangsbestandRueckstellung, ref neuRueckstellungBuchung, ref neuRueckstellungAufloesungBuchung);
				}
				#endregion
			}
			#endregion

			// Stored bookings are loaded after the targets are built; sumExisting adds up the
			// amounts of all of them regardless of debit or credit side.
			List<BuchungBilanz> existing = LoadBuchungen(ls);
			BuchungBilanz oldAufwandBuchung = null;
			BuchungBilanz oldErtragBuchung = null;
			BuchungBilanz oldPassivBuchung = null;
			BuchungBilanz oldPassivAufloesungBuchung = null;
			BuchungBilanz oldRueckstellungBuchung = null;
			BuchungBilanz oldRueckstellungAufloesungBuchung = null;
			sumExisting = 0m;
			foreach (BuchungBilanz b in existing)
			{
				sumExisting += b.Betrag;
				// Stored bookings are sorted into the six slots by code and side, mirroring the
				// helpers: for active taxes debit is the addition, for passive and provision taxes
				// credit is. If two stored bookings share a slot, the later one wins and the
				// earlier one is left out of the result, so it is neither updated nor deleted.
				switch (b.Buchungscode)
				{
					case Buchungscodes.BilLatenteSteuernAktivBildung:
						if (b.SollHaben == SollHabenKennzeichen.Soll)
						{
							oldAufwandBuchung = b;
						}
						else if (b.SollHaben == SollHabenKennzeichen.Haben)
						{
							oldErtragBuchung = b;
						}
						break;
					case Buchungscodes.BilLatenteSteuernPassivBildung:
						if (b.SollHaben == SollHabenKennzeichen.Soll)
						{
							oldPassivAufloesungBuchung = b;
						}
						else if (b.SollHaben == SollHabenKennzeichen.Haben)
						{
							oldPassivBuchung = b;
						}
						break;
					case Buchungscodes.BilRueckstellungLatenteSteuernBildung:
						if (b.SollHaben == SollHabenKennzeichen.Soll)
						{
							oldRueckstellungAufloesungBuchung = b;
						}
						else if (b.SollHaben == SollHabenKennzeichen.Haben)
						{
							oldRueckstellungBuchung = b;
						}
						break;
				}
			}

			#region Buchungen gegen die vorhandenen Buchungen abgleichen
			// Merging reuses the stored record wherever the slot has one, so its identity is kept
			// and only account, contra account, side and amount change.
			UpdateBuchung(ref oldAufwandBuchung, neuAufwandBuchung);
			UpdateBuchung(ref oldErtragBuchung, neuErtragBuchung);
			UpdateBuchung(ref oldPassivBuchung, neuPassivBuchung);
			UpdateBuchung(ref oldPassivAufloesungBuchung, neuPassivAufloesungBuchung);
			UpdateBuchung(ref oldRueckstellungBuchung, neuRueckstellungBuchung);
			UpdateBuchung(ref oldRueckstellungAufloesungBuchung, neuRueckstellungAufloesungBuchung);
			#endregion

			// Stored bookings flagged as deleted stay in the list so that SaveBuchungen can remove
			// them; a slot with neither a stored nor a target booking adds nothing.
			List<BuchungBilanz> buchungen = new List<BuchungBilanz>(6);
			if (oldAufwandBuchung != null)
			{
				buchungen.Add(oldAufwandBuchung);
			}
			if (oldErtragBuchung != null)
			{
				buchungen.Add(oldErtragBuchung);
			}
			if (oldPassivBuchung != null)
			{
				buchungen.Add(oldPassivBuchung);
			}
			if (oldPassivAufloesungBuchung != null)
			{
				buchungen.Add(oldPassivAufloesungBuchung);
			}
			if (oldRueckstellungBuchung != null)
			{
				buchungen.Add(oldRueckstellungBuchung);
			}
			if (oldRueckstellungAufloesungBuchung != null)
			{
				buchungen.Add(oldRueckstellungAufloesungBuchung);
			}
			return buchungen;
		}

		#region Buchungen aktualisieren
		/// <summary>
		/// Gibt true wenn sich Buchungen verändert haben
		/// </summary>
		/// <param name="ls"></param>
		/// <param name="oldValue"></param>
		/// <returns></returns>
		public bool BuchungenChanged(LatenteSteuern ls, out decimal oldValue)
		{
			// oldValue receives the sum of the amounts of the stored bookings found by
			// CreateBuchungen.
			if (ls == null) throw new ArgumentNullException("ls");

			List<BuchungBilanz> created = CreateBuchungen(ls, out oldValue);
			return this.BuchungenChanged(created);
		}

		/// <summary>
		/// Gibt true, wenn sich vom übergebenen Bestand auf die echten Buchungen ein Unterschied ergibt
		/// </summary>
		/// <param name="created"></param>
		/// <returns></returns>
		public bool BuchungenChanged(IEnumerable<BuchungBilanz> created)
		{
			// A single booking without account or contra account (id 0) makes the whole set count
			// as unchanged, which also stops SaveBuchungen from writing anything. Otherwise any
			// deleted or changed booking makes the result true, and an empty set gives false.
			if (created == null) throw new ArgumentNullException("created");

			bool changed = false;
			foreach (BuchungBilanz b in created)
			{
				if (b.KontoId == 0 || b.GKontoId == 0) return false;
				if (b.Geloescht || b.Changed) changed = true;
			}
			return changed;
		}

		#endregion

		#region Buchungen speichern
		/// <summary>
		/// Erstellt die Buchungen und persistiert deise
		/// </summary>
		/// <param name="ls"></param>
		public void SaveBuchungen(LatenteSteuern ls)
		{
			if (ls == null) throw new ArgumentNullException("ls");

			// The sum of stored amounts is not needed here and is discarded.
			decimal oldsum;
			List<BuchungBilanz> buchungen = this.CreateBuchungen(ls, out oldsum);
			this.SaveBuchungen(buchungen);
		}

		public void SaveBuchungen(IEnumerable<BuchungBilanz> created)
		{
			if (created == null) throw new ArgumentNullException("created");
			// Sets with a missing account or without any change end here, as decided by
			// BuchungenChanged.
			if (!this.BuchungenChanged(created)) return;

			List<BuchungBilanz> deleted = new List<BuchungBilanz>();
			List<BuchungBilanz> changed = new List<BuchungBilanz>();
			foreach (BuchungBilanz b in created)
			{
				// A booking flagged deleted is only removed, even if it is also marked changed.
				if (b.Geloescht)
				{
					deleted.Add(b);
				}
				else if (b.Changed)
				{
					changed.Add(b);
				}
			}

			if (deleted.Count == 0 && changed.Count == 0) return;

			BuchungBilanzManager bbm = this.Pool.GetManager<BuchungBilanzManager>();

			// Removal, saving and the recalculation check run in one transaction; an exception
			// skips Commit.
			using (VallaliaDbTransaction tr = this.Pool.StartTransaction())
			{
				bbm.RemoveBuchungBilanz(deleted, BuchungBilanzManager.CalculationActions.DoNotCalculate);
				bbm.SaveBuchungBilanz(changed, BuchungBilanzManager.CalculationActions.DoNotCalculate);
				// The deleted list is reused as the combined list of removed and saved bookings
				// for CheckDoCalculation.
				deleted.AddRange(changed);
				bbm.CheckDoCalculation(deleted, BuchungBilanzManager.CalculationActions.DoNotCalculate);

				if (deleted.Count > 0)
				{ 
					// The first booking supplies the client and fiscal year for requesting the
					// overall result and for setting the closing status for deferred taxes, so
					// that year is taken for all bookings in the set.
					BuchungBilanz b = deleted[0];
					#region Bilanzergebnis angefordert setzen
					BilanzergebnisManager bema = Pool.GetManager<BilanzergebnisManager>();
					bema.SetBilanzergebnisAngefordert(b.MandantId, b.WirtschaftsjahrId, BilanzergebnisTyp.EkvGesamtergebnis); 
					#endregion

					#region Bilanzmanager-Status Abschluss-Buchung setzen
					BilanzmanagerStatusManager bsm = Pool.GetManager<BilanzmanagerStatusManager>();
					bsm.SetAbschlussBilanzmanagerBuchung(b.WirtschaftsjahrId, BilanzmgrStatusItem.AbschlussAbgleichUndErgBel__LatenteSteuern);
					#endregion
				}
				if (tr != null) tr.Commit();
			}
		}

		/// <summary>
		/// Löscht die vorhande Buchungen ohne Kriterienprüfung
		/// </summary>
		/// <param name="ls"></param>
		public void DeleteBuchungen(LatenteSteuern ls)
		{
			// Removes every stored booking with the three deferred-tax codes for the year. It
			// builds no targets, checks no accounts, opens no transaction here and leaves the
			// result and status flags untouched.
			if (ls == null) throw new ArgumentNullException("ls");

			List<BuchungBilanz> existing = LoadBuchungen(ls);
			BuchungBilanzManager bbm = this.Pool.GetManager<BuchungBilanzManager>();
			bbm.RemoveBuchungBilanz(existing);
		}
		#endregion

		/// <summary>
		/// A positive rounded amount becomes a release crediting the active account against the
		/// expense account, a negative one an addition debiting it against the income account for
		/// the absolute value, and zero changes nothing. Banker's rounding to two places turns
		/// 10.125 into 10.12 and 10.135 into 10.14. A missing account gives id 0, which later makes
		/// BuchungenChanged report no change.
		/// </summary>
		private void CheckBuchungAktiv(LatenteSteuern ls, Steuerschluessel sts, Decimal betrag, ref BuchungBilanz aktivZu, ref BuchungBilanz aktivAuf)
		{
			betrag = Math.Round(betrag, 2, MidpointRounding.ToEven);
			if (betrag > 0)
			{
				if (aktivAuf == null)
				{
					aktivAuf = CreateNewBuchung(ls, Buchungscodes.BilLatenteSteuernAktivBildung, sts);
				}
				aktivAuf.Zusatztext = "Auflösung aktiver latenter Steuern";
				aktivAuf.KontoId = ls.KontoAktiv != null ? ls.KontoAktiv.Id : 0;
				aktivAuf.GKontoId = ls.KontoAufwand != null ? ls.KontoAufwand.Id : 0;
				aktivAuf.SollHaben = SollHabenKennzeichen.Haben;
				aktivAuf.Betrag = betrag;
			}
			else if (betrag < 0)
			{
				if (aktivZu == null)
				{
					aktivZu = CreateNewBuchung(ls, Buchungscodes.BilLatenteSteuernAktivBildung, sts);
				}
				aktivZu.Zusatztext = "Zuführung aktiver latenter Steuern";
				aktivZu.KontoId = ls.KontoAktiv != null ? ls.KontoAktiv.Id : 0;
				aktivZu.GKontoId = ls.KontoErtrag != null ? ls.KontoErtrag.Id : 0;
				aktivZu.SollHaben = SollHabenKennzeichen.Soll;
				aktivZu.Betrag = Math.Abs(betrag);
			}
		}

		/// <summary>
		/// Mirrors the active side with the sides swapped: a positive amount is a release debiting
		/// the passive account against income, a negative one an addition crediting it against
		/// expense for the absolute value.
		/// </summary>
		private void CheckBuchungPassiv(LatenteSteuern ls, Steuerschluessel sts, Decimal betrag, ref BuchungBilanz passivZu, ref BuchungBilanz passivAuf)
		{
			betrag = Math.Round(betrag, 2, MidpointRounding.ToEven);
			if (betrag > 0)
			{
				if (passivAuf == null)
				{
					passivAuf = CreateNewBuchung(ls, Buchungscodes.BilLatenteSteuernPassivBildung, sts);
				}
				passivAuf.Zusatztext = "Auflösung passiver latenter Steuern";
				passivAuf.KontoId = ls.KontoPassiv != null ? ls.KontoPassiv.Id : 0;
				passivAuf.GKontoId = ls.KontoErtrag != null ? ls.KontoErtrag.Id : 0;
				passivAuf.SollHaben = SollHabenKennzeichen.Soll;
				passivAuf.Betrag = betrag;
			}
			else if (betrag < 0)
			{
				if (passivZu == null)
				{
					passivZu = CreateNewBuchung(ls, Buchungscodes.BilLatenteSteuernPassivBildung, sts);
				}
				passivZu.Zusatztext = "Zuführung passiver latenter Steuern";
				passivZu.KontoId = ls.KontoPassiv != null ? ls.KontoPassiv.Id : 0;
				passivZu.GKontoId = ls.KontoAufwand != null ? ls.KontoAufwand.Id : 0;
				passivZu.SollHaben = SollHabenKennzeichen.Haben;
				passivZu.Betrag = Math.Abs(betrag);
			}
		}

		/// <summary>
		/// Follows the passive pattern on the provision account: a positive amount is a release
		/// (debit, against income) and a negative one an addition (credit, against expense), with
		/// the same rounding and id 0 for a missing account.
		/// </summary>
		private void CheckBuchungRueckstellung(LatenteSteuern ls, Steuerschluessel sts, Decimal betrag, ref BuchungBilanz rueckZu, ref BuchungBilanz rueckAuf)
		{
			betrag = Math.Round(betrag, 2, MidpointRounding.ToEven);
			if (betrag > 0)
			{
				if (rueckAuf == null)
				{
					rueckAuf = CreateNewBuchung(ls, Buchungscodes.BilRueckstellungLatenteSteuernBildung, sts);
				}
				rueckAuf.Zusatztext = "Auflösung Rückstellung latenter Steuern";
				rueckAuf.KontoId = ls.KontoRueckstellung != null ? ls.KontoRueckstellung.Id : 0;
				rueckAuf.GKontoId = ls.KontoErtrag != null ? ls.KontoErtrag.Id : 0;
				rueckAuf.SollHaben = SollHabenKennzeichen.Soll;
				rueckAuf.Betrag = betrag;
			}
			else if (betrag < 0)
			{
				if (rueckZu == null)
				{
					rueckZu = CreateNewBuchung(ls, Buchungscodes.BilRueckstellungLatenteSteuernBildung, sts);
				}
				rueckZu.Zusatztext = "Zuführung Rückstellung latenter Steuern";
				rueckZu.KontoId = ls.KontoRueckstellung != null ? ls.KontoRueckstellung.Id : 0;
				rueckZu.GKontoId = ls.KontoAufwand != null ? ls.KontoAufwand.Id : 0;
				rueckZu.SollHaben = SollHabenKennzeichen.Haben;
				rueckZu.Betrag = Math.Abs(betrag);
			}
        }

        /// <summary>
        /// Aktualisiert das existierende Buchungsobjekt
        /// </summary>
        /// <param name="loadedBuchung"></param>
        /// <param name="createdBuchung"></param>
        private static void UpdateBuchung(ref BuchungBilanz loadedBuchung, BuchungBilanz createdBuchung)
        {
            // No target for the slot: a stored booking is flagged deleted and kept, while an empty
            // slot stays null.
            if (createdBuchung == null)
            {
                if (loadedBuchung != null) loadedBuchung.Geloescht = true;
                return;
            }

            // No stored booking: the target itself takes the slot, so new records enter the result
            // through the ref parameter.
            if (loadedBuchung == null)
            {
                loadedBuchung = createdBuchung;
                return;
            }

            // Both exist: only account, contra account, side and amount are copied, and the stored
            // booking keeps its other fields, including its text.
            loadedBuchung.KontoId = createdBuchung.KontoId;
            loadedBuchung.GKontoId = createdBuchung.GKontoId;
            loadedBuchung.SollHaben = createdBuchung.SollHaben;
            loadedBuchung.Betrag = createdBuchung.Betrag;
        }

        /// <summary>
        /// Erstellt ein neues Buchungsobjekt mit den Basisdaten
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        private static BuchungBilanz CreateNewBuchung(LatenteSteuern ls, Buchungscodes code, Steuerschluessel sts)
        {
            // Sets the fields that all three helpers share: client and year from ls, the year's
            // end date as document date, current end-value type, automatic source and transfer
            // type, the given code and tax key, and SbExport off. Account, side, amount and text
            // are left to the caller.
            return new BuchungBilanz()
            {
                MandantId = ls.Wirtschaftsjahr.MandantId,
                WirtschaftsjahrId = ls.WirtschaftsjahrId,
                Belegdatum = ls.Wirtschaftsjahr.Endedatum,
                Typ = BuchungBilanzTypen.Aktuell,
                BetragTyp = BuchungswertKennzeichen.Endbuchungswert,
                Buchungscode = code,
                Quelle = Buchungsquellen.Automatikbuchung,
                SteuerschluesselId = sts.Id,
                Ueberleitungsart = BuchungUeberleitungsarten.Automatikbuchung,
                SbExport = false
            };
        }

		/// <summary>
		/// Attached only during LoadBuchungen: adds the three deferred-tax codes to the load
		/// request and switches off loading of asset ids, offset-booking ids and document flags.
		/// </summary>
		private static void BeforLoadBuchungswerte(object sender, BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs e)
		{
			e.Buchungscodes.Add(Buchungscodes.BilLatenteSteuernAktivBildung);
			e.Buchungscodes.Add(Buchungscodes.BilLatenteSteuernPassivBildung);
			e.Buchungscodes.Add(Buchungscodes.BilRueckstellungLatenteSteuernBildung);
			e.LoadWirtschaftsgutIds = false;
			e.LoadMultiBuchungVerrechnungIds = false;
			e.LoadHasDokumente = false;
		}
		#endregion
    }
}
