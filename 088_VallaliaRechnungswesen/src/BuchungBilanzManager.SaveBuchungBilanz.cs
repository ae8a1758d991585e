/*
 * Saves balance-sheet bookings together with their dependent data, and loads and saves the
 * per-user settings of the booking mask. The public SaveBuchungBilanz overloads all lead to one
 * private method. It validates each booking, groups the bookings by Mandant and Wirtschaftsjahr,
 * and normalises their state flags. It also collects account ids and key months for the later
 * recalculation. Inside a single transaction it then inserts or updates every booking with its
 * partial bookings, extra amounts and comments, runs the dependent saves and the multi-booking
 * handling, and registers a change message before committing. After the commit, the in-memory
 * objects get their change and loaded flags reset.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Linq;
	using System.Threading;
	using Vallalia.ComponentModel;
	using Vallalia.Data;
	using Vallalia.Fibu.Voranmeldung.Models;
	using Vallalia.Rechnungswesen.Messaging;
	using Vallalia.Security;
	using DrariRia;
	using DrariRia.Settings;
	using DrariRia.SharedSettings;

	/// <summary>
	/// Verwaltung von Rechnungswesen-Buchungen.
	/// </summary>
  public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
  {
		#region internal classes

		#region Events

		/// <summary>
		/// Declared to satisfy INotifyStatusChanged, which the class implements.
		/// </summary>
		public event StatusChangedEventHandler StatusChanged;

		/// <summary>
		/// Für den Fall, daß ein OPOS zwar gespeichert ist, der Positionsrest jedoch Null geworden ist, zurückgemeldet wird, dann wird der OPOS-Datensatz gelöscht.
		/// </summary>
		public event EventHandler<OposDeleteIfNoValuesEventArgs> OposDeleteIfNoValues;

		#endregion

		#region underlaying class BuchungBilanzCache

		/// <summary>
		/// Readonly only fixes the dictionary references; their contents live as long as this
		/// manager instance.
		/// </summary>
		private readonly Dictionary<Int64, Boolean> validateWjHasFibu = new Dictionary<Int64, Boolean>();
		private readonly Dictionary<Int64, Boolean> validateMandHasSolmeRex = new Dictionary<Int64, Boolean>();
		private readonly Dictionary<Int64, (Boolean valid, String txtInvalid)> validateUStVASecondActivation = new Dictionary<Int64, (bool valid, String txtInvalid)>();
		private readonly Dictionary<Int64, Dictionary<Int64, Sachkonto>> cacheMandSteuerKonten = new Dictionary<Int64, Dictionary<Int64, Sachkonto>>();

		#region Constructors

		/// <summary>
		/// Both constructors only pass their argument on to the base manager.
		/// </summary>
		public BuchungBilanzManager(String laufwerk)
			: base(laufwerk)
		{
		}

		public BuchungBilanzManager(ManagerPool managerPool)
			: base(managerPool)
		{
		}

		#endregion

		#endregion

		#endregion

		#region methods

		#region Configs

		/// <summary>
		/// Lädt die Konfiguration für das Masken-Arbeitsset des aktuellen Benutzers.
		/// </summary>
		/// <param name="mandantId">Datenbank-Id des Mandanten.</param>
		/// <returns>Gefundene Konfigurationen.</returns>
		public BuchungMaskeSettings LoadMaskeSettings(Int64 mandantId)
		{
			IAccount accountUser;

			// In ASP.NET mode the authenticated user comes without further arguments; otherwise it
			// is resolved for this manager's Laufwerk with the flag false.
			if (AuthContext.Mode == AuthenticationMode.AspNet)
				accountUser = AuthContext.GetAuthenticatedUser();
			else
				accountUser = AuthContext.GetAuthenticatedUser(this.Laufwerk, false);

			IDbUser dbUser;
			// Prefers the Sachbearbeiter, then the ASPUser, then the account itself; each `as`
			// cast yields null when the object is not an IDbUser.
			if (accountUser?.Sachbearbeiter != null)
				dbUser = accountUser.Sachbearbeiter as IDbUser;
			else if (accountUser?.ASPUser != null)
				dbUser = accountUser.ASPUser as IDbUser;
			else
				dbUser = accountUser as IDbUser;
			// Falls back from the token to the account name and then to the literal "AuthFailure",
			// so the overload never gets null from here; unauthenticated callers read settings
			// stored under that literal.
			String anwender = dbUser?.CreatedByToken ?? accountUser?.Name ?? "AuthFailure";
			return LoadMaskeSettings(mandantId, anwender);
		}

		/// <summary>
		/// Lädt die Konfiguration für das Masken-Arbeitsset des angegebenen Mandanten und Benutzers.
		/// </summary>
		/// <param name="mandantId">Datenbank-Id des Mandanten.</param>
		/// <param name="anwender">Kürzel des Anwenders.</param>
		/// <returns>Gefundene Konfigurationen.</returns>
		public BuchungMaskeSettings LoadMaskeSettings(Int64 mandantId, String anwender)
		{
			// Zero and negative ids are rejected before any database access.
			if (mandantId <= 0L)
				throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));

			Dictionary<long, Config> dict2 = this.GetManager<ConfigManager>().LoadConfigs<Config>(mandantId, anwender, BuchungMaskeSettings.ConfigProgramm, BuchungMaskeSettings.ConfigAbschnitt);
			Dictionary<String, Config> configs = new Dictionary<String, Config>();

			// The loaded dictionary is keyed by database id; re-keying by Schluessel keeps only
			// the first config met for each key and ignores later duplicates.
			foreach (Config config in dict2.Values)
			{
				if (!configs.ContainsKey(config.Schluessel))
					configs.Add(config.Schluessel, config);
			}
			// Built even when no configs were found, so callers always receive a settings object
			// bound to the requested user.
			BuchungMaskeSettings maskeSettings = new BuchungMaskeSettings(mandantId, anwender, configs);

			// When the user has no stored configs, the defaults of the empty user are loaded and
			// their values copied into the user's settings under the same keys; the settings
			// object keeps the requested user, not the default one.
			if (configs.Count == 0 && anwender != BuchungMaskeSettings.ConfigAnwenderEmpty)
			{
				Dictionary<long, Config> dict = this.GetManager<ConfigManager>().LoadConfigs<Config>(mandantId, BuchungMaskeSettings.ConfigAnwenderEmpty, BuchungMaskeSettings.ConfigProgramm, BuchungMaskeSettings.ConfigAbschnitt);

				// This fresh dictionary only serves to skip duplicate keys among the default rows.
				configs = new Dictionary<String, Config>();
				foreach (Config config in dict.Values)
				{
					if (!configs.ContainsKey(config.Schluessel))
					{
						configs.Add(config.Schluessel, config);
						maskeSettings.GetConfig(config.Schluessel, true).Wert = config.Wert;
					}
				}
			}
			return (maskeSettings);
		}

		/// <summary>
		/// Speichert die Konfiguration für das Masken-Arbeitsset des Benutzers (GeMa_Buchung).
		/// </summary>
		/// <param name="settings">Zu speichernde Konfigurationen für einen angegebenen Anwender des Mandanten.</param>
		public void SaveMaskeSettings(BuchungMaskeSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));

			// Loaded lazily, at most once per call, and only if some config still has no id; if
			// every config already carries an id, no lookup query runs.
			Dictionary<String, Config> configs = null;
			ConfigManager conMgr = this.GetManager<ConfigManager>();
			// All inserts and updates share one transaction; the null-conditional Commit allows
			// StartTransaction to return null.
			using (VallaliaDbTransaction transaction = this.StartTransaction())
			{
				foreach (Config config in settings.GetConfigs())
				{
					if (config.Id == 0L)
					{
						if (configs == null)
						{
							configs = new Dictionary<String, Config>();
							Dictionary<long, Config> dict = this.GetManager<ConfigManager>().LoadConfigs<Config>(settings.MandantId, settings.Anwender, BuchungMaskeSettings.ConfigProgramm, BuchungMaskeSettings.ConfigAbschnitt);

							foreach (Config c in dict.Values)
							{
								if (!configs.ContainsKey(c.Schluessel))
									configs.Add(c.Schluessel, c);
							}
						}
						// An unsaved config whose key already exists in storage adopts the stored
						// id; it counts as changed only if the stored row is marked deleted or
						// differs from it, so identical values are not rewritten.
						if (configs.TryGetValue(config.Schluessel, out Config configSaved))
						{
							config.Id = configSaved.Id;
							config.Changed = configSaved.Geloescht || !Config.BaseObjectEquals(config, configSaved);
						}
					}
					// A config still without an id after the lookup is inserted; otherwise it is
					// updated only when changed, and the flag is cleared either way so a repeated
					// save writes nothing.
					if (config.Id == 0L)
						conMgr.InsertNew(config);
					else if (config.Changed)
						conMgr.UpdateExisting(config);
					config.Changed = false;
				}
				transaction?.Commit();
			}
		}

		#endregion

		#region Wrapper Default für BuchungBilanzKontext

		/// <summary>
		/// Gibt eine Information darüber, ob die Buchung im Bilanzanlagevermögen (also "Anlagenbuchung") gebucht werden darf, frei.<br></br>
		/// WICHTIG: das Kontoobjekt der Buchung muss mit ladungen sein.
		/// </summary>
		/// <param name="buchung">Buchung, die überprüft werden soll.</param>
		/// <returns>Ein Wert, der auch 'true' ist, wenn die Buchung in der Bilanz kein Anlagevermögen betrifft. Nur wenn sich jedoch ein Konto (L3) im Bilanznummernkreis 'AV' befindet, dann wird dieser Wert 'true', wenn die Buchung im Zielkonto ein BHW - Ziel und im Gegenkonto ein KA - Ziel hat oder wenn die Buchung selbst ein Abschreibungsziel hat.</returns>
		public Boolean IsAnlagValidBuchung(BuchungBilanz buchung)
		{
			// Both overloads only forward to the base implementation.
			return (base.IsAnlagValidBuchung(buchung));
		}

		/// <summary>
		/// Gibt eine Information darüber, ob die Buchung im Bilanzanlagevermögen (also "Anlagenbuchung") gebucht werden darf, frei.
		/// </summary>
		/// <param name="buchung">Buchung, die überprüft werden soll.</param>
		/// <param name="sachkonten">Alternative Lookup für das Prüfen von Sachkonten anstatt der Buchung.</param>
		/// <returns>Ein Wert, der auch 'true' ist, wenn die Buchung in der Bilanz kein Anlagevermögen betrifft. Nur wenn sich jedoch ein Konto (L3) im Bilanznummernkreis 'AV' befindet, dann wird dieser Wert 'true', wenn die Buchung im Zielkonto ein BHW - Ziel und im Gegenkonto ein KA - Ziel hat oder wenn die Buchung selbst ein Abschreibungsziel hat.</returns>
		public Boolean IsAnlagValidBuchung(BuchungBilanz buchung, Sachkonten sachkonten)
		{
			return (base.IsAnlagValidBuchung(buchung, sachkonten));
		}

		#endregion

		#region Convenience Services

		/// <summary>
		/// Speichert die angegebene Bilanz-Buchung.
		/// </summary>
		/// <param name="umb">Die zu speichernde Bilanzbuchung.</param>
		/// <exception cref="ArgumentException">Eine interne Prüfung, ob der Buchungstyp, Buchungsart oder der Mandant der Buchung nicht korrekt ist, ist fehlgeschlagen.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="umb"/> ist <c>null</c>.</exception>
		/// <exception cref="System.Data.DataException"><paramref name="umb" /> hat einen Typ, der aktuell nicht unterstützt ist.</exception>
		public void SaveBuchungBilanz(BuchungBilanz umb)
		{
			// Checked here so the exception names the single booking rather than the wrapping
			// array.
			if (umb == null)
				throw new ArgumentNullException(nameof(umb));

			this.SaveBuchungBilanz(new BuchungBilanz[] { umb });

		}

		/// <summary>
		/// Speichert die angegebenen Bilanzbuchungen.
		/// </summary>
		/// <param name="umbs">Die zu speichernden Bilanzbuchung.</param>	
		/// <exception cref="ArgumentException">Eine interne Prüfung, ob der Buchungstyp, Buchungsart oder der Mandant der Buchung nicht korrekt ist, ist fehlgeschlagen.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="umbs"/> ist <c>null</c>.</exception>
		/// <exception cref="System.Data.DataException"><paramref name="umbs" /> hat einen Typ, der aktuell nicht unterstützt ist.</exception>
		public void SaveBuchungBilanz(IEnumerable<BuchungBilanz> umbs)
		{
			if (umbs == null)
				throw new ArgumentNullException(nameof(umbs));

			// The default runs all four calculations after saving.
			this.SaveBuchungBilanz(umbs, CalculationActions.CalcAutoGewinn | CalculationActions.CalcKontenwerte | CalculationActions.CalcUmbuchungen | CalculationActions.ReOrderHbSb);
		}

		/// <summary>
		/// Speichert die angegebenen Bilanzbuchungen.
		/// </summary>
		/// <param name="umbs">Die zu speichernden Bilanzbuchung.</param>
		/// <param name="calcAction">Flags, welche Berechnungen nach dem Speichern ausgeführt werden sollen.</param>
		/// <exception cref="ArgumentException">Eine interne Prüfung, ob der Buchungstyp, Buchungsart oder der Mandant der Buchung nicht korrekt ist, ist fehlgeschlagen.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="umbs"/> ist <c>null</c>.</exception>
		/// <exception cref="System.Data.DataException"><paramref name="umbs" /> hat einen Typ, der aktuell nicht unterstützt ist.</exception>
		public void SaveBuchungBilanz(IEnumerable<BuchungBilanz> umbs, CalculationActions calcAction)
		{
			// Public callers always get multi-booking handling and cannot cancel the save.
			this.SaveBuchungBilanz(umbs, calcAction, true, CancellationToken.None);
		}

		private void SaveBuchungBilanz(IEnumerable<BuchungBilanz> umbs, CalculationActions calcAction, Boolean checkSaveMultis, CancellationToken cancellationToken)
		{
			// Shared across the whole batch: GetNextBuchungNumber reports through the ref flag
			// whether an object counter issued the number, and ObjectCounterIsUseable keeps the
			// counter type and id in the two variables across iterations.
			Boolean objCountUsed = false;

			ObjectCounterType objCountType = default(ObjectCounterType);
			Int64 objCountCounterId = 0L;
			// The private method checks again because it does not rely on the public overloads.
			if (umbs == null)
				throw new ArgumentNullException(nameof(umbs));

			// Multi-bookings are only collected during validation; they are written after all
			// bookings, inside the same transaction.
			List<BuchungMulti> saveMultis = new List<BuchungMulti>();
			List<BuchungMulti> removeMultis = new List<BuchungMulti>();

			Dictionary<(Int64, Int16), Boolean> isActiveUStVASecond = new Dictionary<(Int64, Int16), Boolean>();
			// Memoises the UStVA2 activation per (Mandant, value) pair for this call only; an
			// unknown Mandant is cached as inactive.
			Boolean isActiveUStVASecondCallback(Int64 mandId, Int16 ums)
			{
				if (isActiveUStVASecond.TryGetValue((mandId, ums), out Boolean isActive) == false)
				{
					Mandant mand = base.CacheLoadMandant(mandId);

					if (mand != null)
						isActive = GetManager<UStVASecondManager>().IsActiveUStVASecond(mand.Id, ums);
					isActiveUStVASecond[(mandId, ums)] = isActive;
				}
				return (isActive);
			}

			// Ids of already stored bookings, used to load their existing extra amounts in one
			// query.
			List<Int64> existingBuchNr = new List<Int64>();
			Dictionary<Int64, Dictionary<Int64, List<BuchungBilanz>>> dictMandantWjGruppe = new Dictionary<Int64, Dictionary<Int64, List<BuchungBilanz>>>();
			foreach (BuchungBilanz umb in umbs)
			{
				if (umb == null)
					throw new ArgumentNullException(nameof(umb));

				// Numbers are assigned only at insertion, so a new booking that already carries
				// one is rejected.
				if (umb.Id == 0L && umb.Nummer != 0L)
					throw new ArgumentException("Eine neue Bilanzbuchung kann noch keine Nummer haben.", nameof(umb));

				if (umb.Typ == BuchungBilanzTypen.Undefiniert)
					throw new ArgumentException("Keinen Buchungstypen angegeben.", nameof(umb));

				if (umb.BetragTyp == BuchungswertKennzeichen.Unbekannt)
					throw new ArgumentException("Keine Buchungsart angegeben.", nameof(umb));

				// Only one level of partial bookings is allowed: a booking that belongs to a main
				// booking may not have partial bookings of its own.
				if (umb.HauptBuchung != null || umb.HauptBuchungId > 0L)
				{
					if (umb.Teilbuchungen.Count > 0)
						throw new ArgumentException("Eine Teilbuchung kann keine Teilbuchungen haben.", nameof(umb));
				}

				// Bookings are grouped by Mandant and then by Wirtschaftsjahr, and the write loop
				// walks group by group, so input order across groups is not kept; e.g. A(m1),
				// B(m2), C(m1) would typically be stored A, C, B.
				if (!dictMandantWjGruppe.TryGetValue(umb.MandantId, out Dictionary<Int64, List<BuchungBilanz>> dictWjListUmbs))
				{
					dictWjListUmbs = new Dictionary<Int64, List<BuchungBilanz>>();
					dictMandantWjGruppe.Add(umb.MandantId, dictWjListUmbs);
				}

				if (!dictWjListUmbs.TryGetValue(umb.WirtschaftsjahrId, out List<BuchungBilanz> listUmbs))
				{
					listUmbs = new List<BuchungBilanz>();
					dictWjListUmbs.Add(umb.WirtschaftsjahrId, listUmbs);
				}
				listUmbs.Add(umb);

				// A multi-booking is saved when its linked booking changed and is not deleted, and
				// removed when the linked booking is deleted and already stored; a deleted,
				// never-stored link causes neither.
				if (checkSaveMultis && umb.MultiBuchungVerrechnung != null)
				{
					BuchungBilanz linkedBuchung = umb.MultiBuchungVerrechnung.GetLinkedBuchung(umb);
					if (linkedBuchung != null && linkedBuchung.Changed)
					{
						if (!linkedBuchung.Geloescht)
							saveMultis.Add(umb.MultiBuchungVerrechnung);
						else if (linkedBuchung.Geloescht && linkedBuchung.Id > 0L)
							removeMultis.Add(umb.MultiBuchungVerrechnung);
					}
				}

				// State flags are normalised before anything is written, so an invalid booking
				// later in the list fails the call before the transaction starts.
				this.SaveBuchungBilanzCheckStates(umb, isActiveUStVASecondCallback, cancellationToken);

				if (umb.Id > 0L)
					existingBuchNr.Add(umb.Id);
			}

			Dictionary<Int64, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>> dictExistZusatzBetrs = new Dictionary<Int64, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>>();
			// Without stored bookings the empty dictionary stays, and no query is made.
			if (existingBuchNr.Count > 0)
				dictExistZusatzBetrs = this.LoadBilanzZusatzbetraege(existingBuchNr, cancellationToken);

			List<Int64> listSachkontoIds = new List<Int64>();
			HashSet<KontenwertManager.WjYearMonth> hashStichMonate = new HashSet<KontenwertManager.WjYearMonth>();
			List<BuchungBilanz> allSaveUmbs = new List<BuchungBilanz>();

			// Flattens the groups in the same order the write loop uses.
			foreach (Int64 id in dictMandantWjGruppe.Keys)
			{
				foreach (Int64 jado in dictMandantWjGruppe[id].Keys)
					allSaveUmbs.AddRange(dictMandantWjGruppe[id][jado]);
			}

			List<BuchungBilanz> listCacheAllBilKontoStichmonate;

			BuchungBilanz[] umblist;
			// With 200 or more bookings both lists stay empty, so no account ids or key months are
			// collected for CheckDoCalculation.
			if (allSaveUmbs.Count >= 200) // Im Falle der Stapelbuchung werden Daten u.U. zu groß.
				listCacheAllBilKontoStichmonate = new List<BuchungBilanz>();
			else
				listCacheAllBilKontoStichmonate = allSaveUmbs.FindAll(x => x.Id == 0L);

			List<BuchungBilanz> existingBuchungen;
			if (allSaveUmbs.Count < 200) // Im Falle der Stapelbuchung werden Daten u.U. zu groß.
				existingBuchungen = allSaveUmbs.FindAll(x => x.Id != 0L && x.ChangedDatas);
			else
				existingBuchungen = new List<BuchungBilanz>();

			// New bookings contribute their current accounts and key months.
			foreach (BuchungBilanz umb in listCacheAllBilKontoStichmonate)
			{
				foreach (Int64 kontoId in umb.GetAllKontenIds())
				{
					if (!listSachkontoIds.Contains(kontoId))
						listSachkontoIds.Add(kontoId);
				}

				foreach (var ymd in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(umb, true))
				{
					if (!hashStichMonate.Contains(ymd))
						hashStichMonate.Add(ymd);
				}
			}

			// Changed stored bookings contribute both their stored version and their in-memory
			// version, so accounts and months a change moves away from are included as well as the
			// new ones.
			if (existingBuchungen.Count > 0)
			{
				// Switches off loading of documents, comments, multi-booking ids and
				// Wirtschaftsgut ids for this lookup; it is attached only around the load and
				// detached in finally, even when loading throws.
				void beforeLoad(Object osender, BeforeLoadBuchungswerteEventArgs eargs)
				{
					eargs.LoadHasDokumente = false;
					eargs.LoadHasKommentare = false;
					eargs.LoadMultiBuchungVerrechnungIds = false;
					eargs.LoadWirtschaftsgutIds = false;
				}

				try
				{
					this.BeforeLoadBuchungswerte += beforeLoad;
					umblist = this.LoadBuchungenBilanz<BuchungBilanz>(Array.ConvertAll(existingBuchungen.ToArray(), x => x.Id)).Values.ToArray();
				}
				finally
				{
					this.BeforeLoadBuchungswerte -= beforeLoad;
				}
				foreach (BuchungBilanz umb in umblist)
				{
					foreach (Int64 kontoId in umb.GetAllKontenIds())
					{
						if (!listSachkontoIds.Contains(kontoId))
							listSachkontoIds.Add(kontoId);
					}

					foreach (var ymd in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(umb, true))
					{
						if (!hashStichMonate.Contains(ymd))
							hashStichMonate.Add(ymd);
					}
				}

				foreach (BuchungBilanz umb in existingBuchungen)
				{
					foreach (Int64 kontoId in umb.GetAllKontenIds())
					{
						if (!listSachkontoIds.Contains(kontoId))
							listSachkontoIds.Add(kontoId);
					}

					foreach (var ymd in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(umb, true))
					{
						if (!hashStichMonate.Contains(ymd))
							hashStichMonate.Add(ymd);
					}
				}
			}

			// Above 200 accounts or 20 key months the collections are emptied, the same outcome as
			// the batch case; e.g. 25 distinct months pass an empty set.
			if (listSachkontoIds.Count > 200)
				listSachkontoIds.Clear();

			if (hashStichMonate.Count > 20)
				hashStichMonate.Clear();

			cancellationToken.ThrowIfCancellationRequested();

			// These sets are filled while writing and drive the dependent saves and the flag reset
			// after the commit.
			HashSet<BuchungBilanz> changedMinderung = new HashSet<BuchungBilanz>();
			HashSet<BuchungBilanzTeil> changedMinderungTeil = new HashSet<BuchungBilanzTeil>();
			HashSet<BuchungBilanzTeil> changedRemovedUStVA2Teil = new HashSet<BuchungBilanzTeil>();
			HashSet<BuchungBilanz> changedUmbs = new HashSet<BuchungBilanz>();
			// Bookings and all dependent data are written in one transaction; an exception or
			// cancellation before Commit leaves it uncommitted when it is disposed.
			using (DbTransaction currentTransaction = base.StartTransaction())
			{
				foreach (Int64 mId in dictMandantWjGruppe.Keys)
				{
					foreach (Int64 wId in dictMandantWjGruppe[mId].Keys)
					{
						foreach (BuchungBilanz buchung in dictMandantWjGruppe[mId][wId])
						{
							cancellationToken.ThrowIfCancellationRequested();
							// Captured before InsertNew so later steps still know the booking was
							// new.
							Boolean isNew = buchung.Id == 0L;
							// Run again here because the placeholder is only replaced once the
							// referenced booking has a number, which may have been assigned
							// earlier in this loop.
							BuchungBilanzManager.SaveBuchungBilanzCheckStatesErfassungsText(buchung);
							if (buchung.Id == 0L)
							{
								if (!changedMinderung.Contains(buchung))
									changedMinderung.Add(buchung);

								if (!changedUmbs.Contains(buchung))
									changedUmbs.Add(buchung);

								// The number is drawn right before insertion; when an object
								// counter produced it and is usable, the counter is set to this
								// number afterwards.
								buchung.Nummer = this.GetNextBuchungNumber(buchung, ref objCountUsed);

								base.InsertNew(buchung);

								if (objCountUsed && this.ObjectCounterIsUseable(buchung, ref objCountType, ref objCountCounterId))
									this.GetManager<ObjectCounterManager>().SetCurrentValue(objCountType, objCountCounterId, buchung.Nummer);
							}
							else if (buchung.ChangedDatas)
							{
								if (!changedUmbs.Contains(buchung))
									changedUmbs.Add(buchung);

								// Every update of an existing booking raises its correction
								// counter by one.
								buchung.KorrekturZaehler++;
								this.Update(buchung);
							}

							// Partial bookings are saved only for new bookings or when they were
							// loaded, so unloaded partial bookings of existing bookings stay
							// untouched; the changed sets each call returns are merged into the
							// batch-wide sets.
							if (isNew || buchung.TeilbuchungenLoaded)
							{
								this.SaveBuchungBilanzTeilbuchungen(buchung, isActiveUStVASecondCallback, out HashSet<BuchungBilanzTeil> changedMinderungGen, out HashSet<BuchungBilanzTeil> changedRemovedUStVA2Gen, cancellationToken);

								foreach (BuchungBilanzTeil item in changedMinderungGen)
									changedMinderungTeil.Add(item);

								foreach (BuchungBilanzTeil item in changedRemovedUStVA2Gen)
									changedRemovedUStVA2Teil.Add(item);
							}

							// Extra amounts are written only for inserted or updated bookings; the
							// preloaded stored values let the save compare against existing rows.
							if (changedUmbs.Contains(buchung))
								this.SaveBuchungBilanzZusatzbetraege(buchung.ZusatzBetraege, isNew, dictExistZusatzBetrs, cancellationToken);

							// Comments are saved for every booking in the batch that has any,
							// changed or not, each linked to the booking's Mandant,
							// Wirtschaftsjahr, Wirtschaftsjahr end date and id.
							if (buchung.ZusatzInfo.Kommentare.Count > 0)
							{
								Wirtschaftsjahr wj = buchung.Wirtschaftsjahr ?? this.CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
								GliederungKontoKommentarManager kommMgr = GetManager<GliederungKontoKommentarManager>();

								foreach (GliederungKontoKommentar kommentar in buchung.ZusatzInfo.Kommentare)
								{
									kommentar.MandantId = buchung.MandantId;
									kommentar.WirtschaftsjahrId = buchung.WirtschaftsjahrId;
									kommentar.Stichtag = wj.Endedatum;
									kommentar.BuchungId = buchung.Id;

									kommMgr.SaveKommentar(kommentar, null);
								}

							}
						}
					}
				}

				// Dependent saves run only if something was inserted or updated, in a fixed order
				// with a cancellation check between steps; the calculation comes last, using the
				// account ids and months collected before.
				if (changedUmbs.Count > 0)
				{
					// New main bookings plus the partial bookings whose Minderung changed, passed
					// to the UStVA2, OSS and OPOS saves.
					HashSet<BuchungBilanzBase> changedUmbsAndTeils = changedMinderung.OfType<BuchungBilanzBase>().Union(changedMinderungTeil).ToHashSet();

					this.RemoveBuchungAbstimmkennzeichen(changedUmbs, false);
					cancellationToken.ThrowIfCancellationRequested();
					this.UStVAFirst_SaveBuchungUStVAMinderungen(changedUmbs, false);
					cancellationToken.ThrowIfCancellationRequested();
					this.UStVAFirst_SaveBuchungUStVAKorrekturn(changedUmbs, false);
					cancellationToken.ThrowIfCancellationRequested();
					this.UStVASecond_SaveBuchungUStVASecond(changedUmbs, false, changedUmbsAndTeils);
					cancellationToken.ThrowIfCancellationRequested();
					this.SaveBuchungSondermeldungenOSS(changedUmbs, false, changedUmbsAndTeils);
					cancellationToken.ThrowIfCancellationRequested();
					this.SaveBuchungOpos(changedUmbs, false, changedUmbsAndTeils, cancellationToken);
					cancellationToken.ThrowIfCancellationRequested();
					this.SaveBuchungSteuerabgrenzungsbuchungverbund(changedUmbs, false, cancellationToken);
					cancellationToken.ThrowIfCancellationRequested();
					this.SaveBuchungDokumente(changedUmbs, cancellationToken);
					cancellationToken.ThrowIfCancellationRequested();
					this.RemoveBuchungUStVASecond(changedRemovedUStVA2Teil, cancellationToken);
					cancellationToken.ThrowIfCancellationRequested();

					if (calcAction != CalculationActions.None)
						this.CheckDoCalculation(changedUmbs, calcAction, listSachkontoIds, hashStichMonate);
				}

				cancellationToken.ThrowIfCancellationRequested();

				// Clears the change flag on all input bookings before the multi-bookings and the
				// change message are handled.
				foreach (BuchungBilanz umb in umbs)
					umb.Changed = false;

				// Multi-bookings to save and multi-bookings to remove are both handled.
				if (saveMultis.Count > 0)
					this.SaveMultiBuchungen(saveMultis, cancellationToken);
				if (removeMultis.Count > 0)
					this.RemoveMultiBuchungen(removeMultis, true, cancellationToken);

				// The message lists only inserted or updated bookings and is registered before the
				// commit.
				ReweMessageController.RegisterMessageBuchungen(this.Pool, ReweMessageType.BuchungenAddedOrChanged, changedUmbs);

				if (currentTransaction != null)
					currentTransaction.Commit();
			}

			// After the commit, new bookings and loaded partial bookings are marked as having
			// their UStVA Minderung loaded, since it was just written, and partial change flags
			// are cleared before the list is reassigned.
			foreach (BuchungBilanz umb in umbs)
			{
				umb.Changed = false;

				if (changedMinderung.Contains(umb) || umb.TeilbuchungenLoaded)
				{
					if (changedMinderung.Contains(umb))
						umb.UStVAMinderungLoaded = true;

					foreach (BuchungBilanzTeil teil in umb.Teilbuchungen)
					{
						if (changedMinderung.Contains(umb) || changedMinderungTeil.Contains(teil))
							teil.UStVAMinderungLoaded = true;

						teil.Changed = false;
					}

					umb.SetTeilbuchungen(umb.Teilbuchungen);
				}
			}
		}

		#region protected virtual Helpers

		/// <summary>
		/// Prüft die Zustände (flags) einer Buchung, die vor dem Save ermittelt wurden.
		/// </summary>
		/// <param name="umb">Die zu prüfende Bilanzbuchung.</param>
		/// <param name="optionalIsActiveUStVASecondCallback">Callback, um faktisch prüfen zu können, ob die UStVA2, auf dem jeweiligen Mandanten, aktiviert ist.</param> 
		/// <exception cref="ArgumentNullException"><paramref name="umb"/> ist <c>null</c>.</exception>
		protected virtual void SaveBuchungBilanzCheckStates(BuchungBilanzBase umb, Func<Int64, Int16, Boolean> optionalIsActiveUStVASecondCallback, CancellationToken cancellationToken)
		{
			if (umb == null)
				throw new ArgumentNullException(nameof(umb));

			// Placeholders are replaced as far as possible here; the write loop repeats this once
			// numbers exist.
			BuchungBilanzManager.SaveBuchungBilanzCheckStatesErfassungsText(umb);

			// Only new or changed bookings are normalised; unchanged stored ones keep their flags.
			if (umb.Id == 0L || umb.Changed)
			{
				// For balance bookings the Manuell flag follows the Zusatztext: "#Korrektur" sets
				// it, while "Korrektur" or an empty text clears it.
				if (umb.Typ == BuchungBilanzTypen.Bilanz)
				{
					if ((umb.Status & Buchungsstatus.Manuell) == 0 &&
							!String.IsNullOrEmpty(umb.Zusatztext) &&
							umb.Zusatztext.StartsWith("#") == true)
						umb.Status |= Buchungsstatus.Manuell;
					else if ((umb.Status & Buchungsstatus.Manuell) != 0)
					{
						if (String.IsNullOrEmpty(umb.Zusatztext) ||
							umb.Zusatztext.StartsWith("#") == false)
							umb.Status &= ~Buchungsstatus.Manuell;
					}
				}

				// Kostenstelle marker first, then the 13b value, then the preferred UStVA date.
				this.BuchungCheckStateKostenstelle(umb, false, cancellationToken);
				this.BuchungCheckStateKz13B(umb, optionalIsActiveUStVASecondCallback);
				this.BuchungCheckStateUStVAPreferredDate(umb);
			}
		}

		/// <summary>
		/// Replaces [HbSplittNr] with the split main booking's number, or "main / partial" such as
		/// "120 / 3" for a partial booking; otherwise [HbSteuerAbgrNr] is replaced from the
		/// Steuerabgrenzung target. Only one placeholder kind is handled per call, and only when
		/// the referenced number is above zero, so repeated calls are harmless.
		/// </summary>
		private static void SaveBuchungBilanzCheckStatesErfassungsText(BuchungBilanzBase umb)
		{
			String nrTeil;
			if (umb.HauptbuchungSplitt != null && umb.HauptbuchungSplitt.Nummer > 0L && !String.IsNullOrEmpty(umb.Zusatztext))
			{
				nrTeil = umb.HauptbuchungSplitt.Nummer.ToString();

				if (umb.HauptbuchungSplitt is BuchungBilanzTeil tbHbSplitt && tbHbSplitt.HauptBuchung != null)
				{
					nrTeil = $"{tbHbSplitt.HauptBuchung.Nummer} / {tbHbSplitt.Nummer}";
				}
				umb.Zusatztext = umb.Zusatztext.Replace("[HbSplittNr]", nrTeil);
			}
			else if (umb is IBuchung buchung && buchung.ZusatzInfo.IsSteuerabgrenzungFor != null && buchung.ZusatzInfo.IsSteuerabgrenzungFor.Nummer > 0L && !String.IsNullOrEmpty(umb.Zusatztext))
			{
				nrTeil = buchung.ZusatzInfo.IsSteuerabgrenzungFor.Nummer.ToString();

				if (buchung.ZusatzInfo.IsSteuerabgrenzungFor is BuchungBilanzTeil tbIsAbgr && tbIsAbgr.HauptBuchung != null)
				{
					nrTeil = $"{tbIsAbgr.HauptBuchung.Nummer} / {tbIsAbgr.Nummer}";
				}
				umb.Zusatztext = umb.Zusatztext.Replace("[HbSteuerAbgrNr]", nrTeil);
			}
		}

		/// <summary>
		/// Ermittelt das Kostenstellen-Kennzeichen einer Buchung, die eine Kostenstelle oder einen Kostenträger hat.
		/// </summary>
		/// <param name="umb">Die zu prüfende Bilanzbuchung.</param>
		/// <param name="checkIsForImportCleaning">Kennzeichen, ob die Prüfung für eine Import-Bereinigung erfolgt.</param>
		protected void BuchungCheckStateKostenstelle(BuchungBilanzBase umb, Boolean checkIsForImportCleaning, CancellationToken cancellationToken)
		{
			// Returns kzFor1 when k1 is a Sachkonto and k2 a Personenkonto, or when both are
			// Sachkonten and k1 is not a Geldkonto, whatever k2 is; otherwise None.
			BuchungKzKostenstelle checkKonten(Konto k1, Konto k2, BuchungKzKostenstelle kzFor1)
			{
				if (k1 is Sachkonto && k2 is Personenkonto)
					return kzFor1;

				if (k1 is Sachkonto sk1 && k2 is Sachkonto sk2)
				{
					if (sk1.IsGeldkonto == false && sk2.IsGeldkonto == true)
						return kzFor1;
					else if (sk1.IsGeldkonto == false && sk2.IsGeldkonto == false)
						return kzFor1;
				}
				return BuchungKzKostenstelle.None;
			}

			// Without a Kostenstelle or Kostenträger the existing marker is left unchanged.
			if (umb.KostenstelleId > 0L || umb.KostentraegerId > 0L)
			{
				BuchungKzKostenstelle kz = BuchungKzKostenstelle.None;

				Wirtschaftsjahr wj = umb.Wirtschaftsjahr ?? this.CacheLoadWirtschaftsjahr(umb.WirtschaftsjahrId);
				Konto konto = umb.Konto ?? this.CacheLoadKonto(umb.KontoId);

				// The account's data for the document date decides: a GuV account, read from
				// BilanzGuv in a normal closing or BilanzGuv43 in a Stichtag closing, gives Soll;
				// Auswertungsdatum is set to the Belegdatum temporarily and then restored.
				if (konto is Sachkonto sk && wj != null)
				{
					if (sk.DatenLoaded == false)
						this.GetManager<SachkontenManager>().LoadSachkontodaten(new Sachkonto[] { sk }, cancellationToken);

					DateTime oldAusDatum = sk.Auswertungsdatum;
					sk.Auswertungsdatum = umb.Belegdatum;
					if (wj.Abschlussart == Abschlussarten.Normal && sk.CurrentDaten.BilanzGuv == Kontenzuordnung.GuV)
						kz = BuchungKzKostenstelle.Soll;
					else if (wj.Abschlussart == Abschlussarten.Stichtag && sk.CurrentDaten.BilanzGuv43 == Kontenzuordnung.GuV)
						kz = BuchungKzKostenstelle.Soll;
					sk.Auswertungsdatum = oldAusDatum;
				}
				// Only if the account did not qualify is the Gegenkonto checked the same way,
				// giving HabenOrGegenkonto.
				if (kz == BuchungKzKostenstelle.None && umb.GKontoId > 0L)
				{
					konto = umb.GKonto ?? this.CacheLoadKonto(umb.GKontoId);
					if (konto is Sachkonto skg && wj != null)
					{
						if (skg.DatenLoaded == false)
							this.GetManager<SachkontenManager>().LoadSachkontodaten(new Sachkonto[] { skg }, cancellationToken);

						DateTime oldAusDatum = skg.Auswertungsdatum;
						skg.Auswertungsdatum = umb.Belegdatum;
						if (wj.Abschlussart == Abschlussarten.Normal && skg.CurrentDaten.BilanzGuv == Kontenzuordnung.GuV)
							kz = BuchungKzKostenstelle.HabenOrGegenkonto;
						else if (wj.Abschlussart == Abschlussarten.Stichtag && skg.CurrentDaten.BilanzGuv43 == Kontenzuordnung.GuV)
							kz = BuchungKzKostenstelle.HabenOrGegenkonto;
						skg.Auswertungsdatum = oldAusDatum;
					}
				}
				// Falls back to the account kinds, Gegenkonto first; e.g. a non-Geldkonto Konto
				// with a Geldkonto GKonto gives None in the first check, then Soll in the second.
				if (kz == BuchungKzKostenstelle.None)
				{
					Konto konVal = umb.Konto ?? this.CacheLoadKonto(umb.KontoId);
					Konto konGVal = umb.GKonto ?? this.CacheLoadKonto(umb.GKontoId);

					if (konVal != null && konGVal != null)
					{
						kz = checkKonten(konGVal, konVal, BuchungKzKostenstelle.HabenOrGegenkonto);
						if (kz == BuchungKzKostenstelle.None)
							kz = checkKonten(konVal, konGVal, BuchungKzKostenstelle.Soll);
					}
				}

				// Always written, so a None result overwrites any earlier marker.
				umb.KzKostenstelle = kz;
			}
		}

		/// <summary>
		/// Fills the 13b value from the Wirtschaftsjahr default only when both accounts are set,
		/// the booking is an IBuchung, no value is set yet and 13b is not ignored; a default of
		/// zero or a missing Wirtschaftsjahr leaves it at zero.
		/// </summary>
		private void BuchungCheckStateKz13B(BuchungBilanzBase umb, Func<Int64, Int16, Boolean> optionalIsActiveUStVASecondCallback)
		{
			if (umb == null)
				throw new ArgumentNullException(nameof(umb));

			if (umb.KontoId == 0L || umb.GKontoId == 0L)
				return;

			if ((umb is IBuchung buchung) == false)
				return;

			if (umb.UStVA13B == 0 && !buchung.ZusatzInfo.IgnoreKz13b)
			{
				Wirtschaftsjahr wj = umb.Wirtschaftsjahr ?? this.CacheLoadWirtschaftsjahr(umb.WirtschaftsjahrId);

				if (wj == null || wj.Kz13BStandard == 0)
					return;

				if (UStVAFirstSecondHelper.CheckUStVADialoge13b(this.Pool, umb, optionalIsActiveUStVASecondCallback))
					umb.UStVA13B = wj.Kz13BStandard;
			}
		}
		#endregion

		#endregion
		#endregion

	}
}
