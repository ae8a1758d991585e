/*
 * Prepares and carries out a client's change of fiscal year in financial accounting: it finds or
 * proposes the following Wirtschaftsjahr, offers the balance and carry-forward accounts, and books
 * the opening-balance differences into the new year. LoadJahreswechselInfos resolves both years
 * first and then builds the account sets from the next year's chart. A caller passes the chosen
 * years, accounts and counter accounts in a FibuJahreswechselSettings to DoJahreswechsel, which
 * validates them, saves a new year if needed and posts the bookings through ExternBuchungManager.
 * SaveJahreswechselKontenSelection stores the per-account carry-forward flag. Every data access
 * goes through the one ManagerPool in Pool, and progress goes out through StatusChanged.
 */
using Vallalia.ComponentModel;
using Vallalia.Security;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Implements IDisposable because an instance can own its ManagerPool, and INotifyStatusChanged
	/// so a caller can show progress text during the longer operations.
	/// </summary>
	public class FibuJahreswechselManager : IDisposable, INotifyStatusChanged
	{
		[Obsolete("Eigenschaft Pool verwenden")]
		private ManagerPool managerPool;
		/// <summary>
		/// True only when the string constructor created the pool; Dispose disposes the pool only
		/// in that case.
		/// </summary>
		private bool ownManagerPool = false;
		#region ctor

		/// <summary>
		/// Creates a private ManagerPool for the given drive path, which this instance then owns; a
		/// null or empty path throws ArgumentException before any pool exists.
		/// </summary>
		public FibuJahreswechselManager(string laufwerk)
		{
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}
			managerPool = new ManagerPool(laufwerk);
			ownManagerPool = true;
		}


		/// <summary>
		/// Shares a pool supplied by the caller, who keeps ownership, so Dispose here drops the
		/// reference without disposing it; null throws ArgumentNullException.
		/// </summary>
		public FibuJahreswechselManager(ManagerPool managerPool)
		{
			this.managerPool = managerPool ?? throw new ArgumentNullException("managerPool");
			ownManagerPool = false;
		}

		#endregion ctor

		#region Public Properties

		/// <summary>
		/// Returns the constructor's pool, or null once Dispose has run.
		/// </summary>
		public ManagerPool Pool
		{
			get { return managerPool; }
		}
		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Works in two stages: first it resolves the current year and its successor, then it
		/// derives the account sets from them. It returns false only when the year stage fails,
		/// because the account stage has no false return and its errors surface as exceptions.
		/// </summary>
		public bool LoadJahreswechselInfos(long wirtschaftsjahrId, out Wirtschaftsjahr currentWj, out Wirtschaftsjahr nextWj, out Dictionary<SachkontoSimple, bool> bilanzkonten, out List<SachkontoSimple> sachkontenVortragskonten, out List<SachkontoSimple> debitorenVortragskonten, out List<SachkontoSimple> kreditorenVortragskonten, out bool kontenImported, out string errorText)
		{
			if (!LoadJahreswechselInfosWirtschaftsjahre(wirtschaftsjahrId, out currentWj, out nextWj, out errorText))
			{
				// On failure every collection output is set to an empty instance rather than null,
				// so callers can bind or iterate them without checks; errorText keeps the message
				// from the year stage.
				bilanzkonten = new Dictionary<SachkontoSimple, bool>();
				sachkontenVortragskonten = new List<SachkontoSimple>();
				debitorenVortragskonten = new List<SachkontoSimple>();
				kreditorenVortragskonten = new List<SachkontoSimple>();
				kontenImported = false;
				return false;
			}
			// Both years passed here are non-null and carry a Kontenplan, which the first stage
			// guarantees before it returns true.
			return LoadJahreswechselInfosKonten(currentWj, nextWj, out bilanzkonten, out sachkontenVortragskonten, out debitorenVortragskonten, out kreditorenVortragskonten, out kontenImported, out errorText);
		}

		/// <summary>
		/// Returns false, with both years set to null and a German message, when the current year
		/// is missing or deleted, or when either year ends up without a chart of accounts.
		/// </summary>
		private bool LoadJahreswechselInfosWirtschaftsjahre(long wirtschaftsjahrId, out Wirtschaftsjahr currentWj, out Wirtschaftsjahr nextWj, out string errorText)
		{
            // LoadList returns a dictionary keyed by id; a missing entry and an entry flagged
            // Geloescht are both treated as not found.
            if (!Pool.GetManager<WirtschaftsjahrManager>().LoadList(new long[1] { wirtschaftsjahrId }).TryGetValue(wirtschaftsjahrId, out currentWj) || currentWj.Geloescht)
            {
                currentWj = null;
                nextWj = null;
                errorText = "Aktueller Zeitraum konnte nicht geladen werden.";
                return false;
            }
            // The chart is loaded only when the year references one (KontenplanId > 0) and none is
            // attached yet; a year without a reference and without an attached plan fails the next
            // check.
            if (currentWj.KontenplanId > 0 && currentWj.Kontenplan == null)
            {
                Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(currentWj, true);
            }
            if (currentWj.Kontenplan == null)
            {
                currentWj = null;
                nextWj = null;
                errorText = "Kontenplan des aktuellen Zeitraumes konnte nicht ermittelt werden.";
                return false;
            }
            // The successor must begin exactly on the day after Endedatum, compared by date only;
            // a year ending on 30 June is matched only by a non-deleted year of the same client
            // that begins on 1 July.
            DateTime checkNextDate = currentWj.Endedatum.Date.AddDays(1);
            nextWj = Pool.GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(currentWj.MandantId, false).Values.Where(x => !x.Geloescht && x.Beginndatum.Date == checkNextDate).FirstOrDefault();
            if (nextWj == null)
            {
				DateTime nextStart = currentWj.Endedatum.Date.AddDays(1);
				// When no stored successor exists, a twelve-month year is proposed. Unlike
				// nextStart, nextEnd keeps any time of day in Endedatum unless the month-end
				// branch below rebuilds it.
				DateTime nextEnd = currentWj.Endedatum.AddMonths(12);
                // A current year ending on the last day of its month makes the proposal end on the
                // last day of the target month as well: an end of 28 February in a non-leap year
                // becomes 29 February when the following year is a leap year.
                if (currentWj.Endedatum.Day == DateTime.DaysInMonth(currentWj.Endedatum.Year, currentWj.Endedatum.Month)) 
                {
                    nextEnd = new DateTime(nextEnd.Year, nextEnd.Month, DateTime.DaysInMonth(nextEnd.Year, nextEnd.Month));
                }
                // The proposed year is only held in memory here; DoJahreswechsel later saves a
                // settings year whose Id is 0.
                nextWj = new Wirtschaftsjahr(currentWj) { Beginndatum = nextStart, Endedatum = nextEnd };
                // A proposal copied from a year taxed as Ist is switched to Soll and
                // VersteuerungAb is reset to DateTime.MinValue; any other Versteuerungsart stays
                // as copied.
                if (currentWj.Versteuerungsart == Versteuerungsart.Ist)
                {
                    nextWj.Versteuerungsart = Versteuerungsart.Soll;
                    nextWj.VersteuerungAb = DateTime.MinValue;
                }
            }
            // Only a stored successor (Id > 0) is asked to load its chart; a proposed year must
            // already carry a Kontenplan from construction, or the following check fails.
            if (nextWj.Id > 0 && nextWj.KontenplanId > 0 && nextWj.Kontenplan == null)
            {
                Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(nextWj, true);
            }
            if (nextWj.Kontenplan == null)
            {
                currentWj = null;
                nextWj = null;
                errorText = "Kontenplan des wechsel Zeitraumes konnte nicht ermittelt werden.";
                return false;
            }

            errorText = string.Empty;
            return true;
        }

		/// <summary>
		/// Builds the account sets offered for the change of year, importing missing carry-forward
		/// accounts first. In the only return path it returns true, with errorText empty.
		/// </summary>
		private bool LoadJahreswechselInfosKonten(Wirtschaftsjahr currentWj, Wirtschaftsjahr nextWj, out Dictionary<SachkontoSimple, bool> bilanzkonten, out List<SachkontoSimple> sachkontenVortragskonten, out List<SachkontoSimple> debitorenVortragskonten, out List<SachkontoSimple> kreditorenVortragskonten, out bool kontenImported, out string errorText)
        {
            // Collects the ids of accounts posted in the current year and, when the successor is
            // stored, in the successor; a proposed year (Id 0) cannot have postings, so an empty
            // array replaces the query.
            List<long> bebuchteKontenIds = Pool.GetManager<KontenwertManager>().LoadBebuchteKonten(currentWj.MandantId, currentWj.Id, true, false, false);
            IEnumerable<long> nextBebuchteKontenIds = nextWj.Id == 0
				? Array.Empty<long>()
				: Pool.GetManager<KontenwertManager>().LoadBebuchteKonten(nextWj.MandantId, nextWj.Id, true, false, false);
            // The dictionary serves only as a lookup set for the ContainsKey filters below; each
            // value is null.
            Dictionary<long, object> bebuchteKonten = bebuchteKontenIds.Union(nextBebuchteKontenIds).Distinct().ToDictionary(x => x, x => default(object));

            kontenImported = false;
            // Each of the three opening-value functions needs an account in the client's version
            // of the next year's chart before the lists below can contain it.
            Kontenfunktionen[] kontenModelImports = new[] { Kontenfunktionen.Sachkonten_EBWert, Kontenfunktionen.Debitoren_EBWert, Kontenfunktionen.Kreditoren_EBWert };
            foreach (Kontenfunktionen kontenImport in kontenModelImports)
            {
                List<long> sachkontenById = Pool.GetManager<SachkontenManager>().FindKontoIdWithFunction(nextWj.MandantId, kontenImport, nextWj.Kontenplan.Nummer, ArchivKennzeichnen.None);
                // When the client lacks the function, the Kanzlei archive (client id 0) is
                // searched, and an import happens only for exactly one candidate; zero or several
                // candidates leave the gap.
                if (sachkontenById.Count <= 0)
                {
                    List<long> sachkonten2ById = Pool.GetManager<SachkontenManager>().FindKontoIdWithFunction(0, kontenImport, nextWj.Kontenplan.Nummer, ArchivKennzeichnen.Kanzlei);
                    if (sachkonten2ById.Count == 1)
                    {
                        Pool.GetManager<SachkontenManager>().ImportSachkontenMandant(nextWj.MandantId, sachkonten2ById);
                        // The import is confirmed by a fresh search only until the first success
                        // sets kontenImported, so the flag tells whether at least one import was
                        // verified, not how many.
                        if (!kontenImported)
                        {
                            sachkontenById = Pool.GetManager<SachkontenManager>().FindKontoIdWithFunction(nextWj.MandantId, kontenImport, nextWj.Kontenplan.Nummer, ArchivKennzeichnen.None);
                            kontenImported = (sachkontenById.Count > 0);
                        }
                    }
                }
            }
            // The client accounts are loaded after the imports so that newly imported accounts
            // take part; Auswertungsdatum is set to the next year's end before any CurrentDaten
            // below is read.
            Sachkonten sachkonten = Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(nextWj.MandantId);
            sachkonten.Auswertungsdatum = nextWj.Endedatum;
            // Keeps accounts classified as Bilanz, using BilanzGuv43 when the next year's
            // Abschlussart is IFRS_StChG and BilanzGuv otherwise, together with any account
            // flagged Jahreswechsel and the three opening-value accounts.
            List<Sachkonto> oldSachkonten = sachkonten.Where(
                x => (nextWj.Abschlussart == Abschlussarten.IFRS_StChG ? x.CurrentDaten.BilanzGuv43 : x.CurrentDaten.BilanzGuv) == Kontenzuordnung.Bilanz || x.CurrentDaten.Jahreswechsel || x.Funktion == Kontenfunktionen.Sachkonten_EBWert || x.Funktion == Kontenfunktionen.Debitoren_EBWert || x.Funktion == Kontenfunktionen.Kreditoren_EBWert)
                // This version has no revenue or expense function and one VAT function each side:
                // the other version's Erloskonto, Aufwandskonto and its rate-specific VAT functions
                // stand as ProduktErloese, Umsatzsteuerkonto and Vorsteuerkonto.
                .Where(x => x.Funktion != Kontenfunktionen.ProduktErloese
					&& x.Funktion != Kontenfunktionen.Umsatzsteuerkonto
					&& x.Funktion != Kontenfunktionen.Vorsteuerkonto).ToList();
            if (oldSachkonten.Count > 0)
            {
                // Account assignments are loaded in one batch, and only when there is at least one
                // account.
                Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(oldSachkonten, false);
            }
            // Balance accounts are keyed by their simple form for the current year's chart; the
            // value is the preselection, true for accounts flagged Jahreswechsel and for every
            // Bank or Kasse account even without the flag. An account stays only when it has a
            // number in that chart or was posted to.
            bilanzkonten = oldSachkonten.Where(x => x.Funktion != Kontenfunktionen.Sachkonten_EBWert && x.Funktion != Kontenfunktionen.Debitoren_EBWert && x.Funktion != Kontenfunktionen.Kreditoren_EBWert)
                .Select(x => (konto: SachkontoSimple.CreateSimple(x, currentWj.Kontenplan.Nummer), jahreswechsel: x.CurrentDaten.Jahreswechsel || x.Funktion == Kontenfunktionen.Bank || x.Funktion == Kontenfunktionen.Kasse))
                .Where(x => !string.IsNullOrEmpty(x.konto.Kontonummer) || bebuchteKonten.ContainsKey(x.konto.Id)).ToDictionary(x => x.konto, x => x.jahreswechsel);
            // The three carry-forward lists are built against the next year's chart, unlike
            // bilanzkonten, and use the same number-or-posted filter.
            sachkontenVortragskonten = oldSachkonten.Where(x => x.Funktion == Kontenfunktionen.Sachkonten_EBWert).Select(x => SachkontoSimple.CreateSimple(x, nextWj.Kontenplan.Nummer)).Where(x => !string.IsNullOrEmpty(x.Kontonummer) || bebuchteKonten.ContainsKey(x.Id)).ToList();
            debitorenVortragskonten = oldSachkonten.Where(x => x.Funktion == Kontenfunktionen.Debitoren_EBWert).Select(x => SachkontoSimple.CreateSimple(x, nextWj.Kontenplan.Nummer)).Where(x => !string.IsNullOrEmpty(x.Kontonummer) || bebuchteKonten.ContainsKey(x.Id)).ToList();
            kreditorenVortragskonten = oldSachkonten.Where(x => x.Funktion == Kontenfunktionen.Kreditoren_EBWert).Select(x => SachkontoSimple.CreateSimple(x, nextWj.Kontenplan.Nummer)).Where(x => !string.IsNullOrEmpty(x.Kontonummer) || bebuchteKonten.ContainsKey(x.Id)).ToList();
            errorText = string.Empty;
            return true;
        }

        /// <summary>
        /// Validates the settings in a fixed order and returns false with a German message at the
        /// first failure; a null settings object throws instead. It then saves a new year if
        /// needed, computes one opening booking per account whose balance differs, and posts them.
        /// The finally block sends an empty status with -1 on every exit, including early returns
        /// and exceptions.
        /// </summary>
        public bool DoJahreswechsel(FibuJahreswechselSettings settings, out string errorText)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            try
            {
                // All intermediate messages carry -2 as their second argument; only the closing
                // message in finally carries -1.
                OnStatusChanged(new StatusChangedEventArgs("Einstellungen werden geprüft...", -2));
                // The current year must already be stored, so an unsaved proposal is rejected
                // here.
                if (settings.CurrentWirtschaftsjahr == null || settings.CurrentWirtschaftsjahr.Id == 0)
                {
                    errorText = "Kein aktuelles Wirtschaftsjahr angegeben.";
                    return false;
                }
                if (!VallaliaFibuAktivChecker.IsActive(Pool, settings.CurrentWirtschaftsjahr))
                {
                    errorText = "Die vallalia.fibu wurde für den Mandanten noch nicht freigeschaltet.";
                    return false;
                }
                // Web users are checked without a drive path, and all other modes against
                // Pool.Laufwerk, for the FibuErfassen privilege on the current year's client.
                bool allowFibu =
                    AuthContext.Mode == AuthenticationMode.WebUser
                    ? AuthContext.CheckPermission(null, MandantPrivilege.FibuErfassen, settings.CurrentWirtschaftsjahr.MandantId, false)
                    : AuthContext.CheckPermission(Pool.Laufwerk, MandantPrivilege.FibuErfassen, settings.CurrentWirtschaftsjahr.MandantId, false);
                if (!allowFibu)
                {
                    errorText = "Sie haben keine Berechtigung Fibu Buchungen zu erfassen.";
                    return false;
                }
                if (settings.NextWirtschaftsjahr == null)
                {
                    errorText = "Kein Jahreswechsel Wirtschaftsjahr angegeben.";
                    return false;
                }
                if (settings.CurrentWirtschaftsjahr.MandantId != settings.NextWirtschaftsjahr.MandantId)
                {
                    errorText = string.Format("Das Wirtschaftsjahr '{0:dd.MM.yyyy} - {1:dd.MM.yyyy}' stammt von einem anderen Mandanten.", settings.NextWirtschaftsjahr.Beginndatum, settings.NextWirtschaftsjahr.Endedatum);
                    return false;
                }
                // Only requires the next year to start after the current end; a gap between the
                // two years passes this check.
                if (settings.NextWirtschaftsjahr.Beginndatum <= settings.CurrentWirtschaftsjahr.Endedatum)
                {
                    errorText = string.Format("Das Wirtschaftsjahr '{0:dd.MM.yyyy} - {1:dd.MM.yyyy}' liegt vor dem aktuellen Wirtschaftsjahr.", settings.NextWirtschaftsjahr.Beginndatum, settings.NextWirtschaftsjahr.Endedatum);
                    return false;
                }
                if (settings.NextWirtschaftsjahr.StatusFiBu == WirtschaftsjahrStatus.Gesperrt)
                {
                    errorText = string.Format("Das Wirtschaftsjahr '{0:dd.MM.yyyy} - {1:dd.MM.yyyy}' ist gesperrt, Jahreswechsel nicht möglich.", settings.NextWirtschaftsjahr.Beginndatum, settings.NextWirtschaftsjahr.Endedatum);
                    return false;
                }
                // All three counter accounts must be set, even when one of the account types has
                // nothing to carry forward.
                if (settings.EbKontoSachkonten <= 0)
                {
                    errorText = "Kein Vortragskonto für die Sachkonten angegeben.";
                    return false;
                }
                if (settings.EbKontoDebitoren <= 0)
                {
                    errorText = "Kein Vortragskonto für die Debitoren angegeben.";
                    return false;
                }
                if (settings.EbKontoKreditoren <= 0)
                {
                    errorText = "Kein Vortragskonto für die Kreditoren angegeben.";
                    return false;
                }
                // For an unsaved next year, any non-deleted stored year of the client that
                // overlaps it blocks creation. The four tests cover an existing begin inside the
                // new range, an existing end inside it, the new range inside an existing year, and
                // an existing year inside it. Bounds are inclusive, so sharing a single day
                // already counts as an overlap.
                if (settings.NextWirtschaftsjahr.Id == 0 && Pool.GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(settings.CurrentWirtschaftsjahr.MandantId, false).Any(x =>
                {
                    if (x.Value.Geloescht)
                    {
                        return false;
                    }
                    if (settings.NextWirtschaftsjahr.Beginndatum <= x.Value.Beginndatum && settings.NextWirtschaftsjahr.Endedatum >= x.Value.Beginndatum)
                    {
                        return true;
                    }
                    if (settings.NextWirtschaftsjahr.Beginndatum <= x.Value.Endedatum && settings.NextWirtschaftsjahr.Endedatum >= x.Value.Endedatum)
                    {
                        return true;
                    }
                    if (settings.NextWirtschaftsjahr.Beginndatum >= x.Value.Beginndatum && settings.NextWirtschaftsjahr.Endedatum <= x.Value.Endedatum)
                    {
                        return true;
                    }
                    return (x.Value.Beginndatum >= settings.NextWirtschaftsjahr.Beginndatum && x.Value.Endedatum <= settings.NextWirtschaftsjahr.Endedatum);
                }))
                {
                    errorText = string.Format("Das Wirtschaftsjahr '{0:dd.MM.yyyy} - {1:dd.MM.yyyy}' konnte nicht angelegt werden, es würden Überschneidungen mit bestehenden Wirtschaftsjahren entstehen.", settings.NextWirtschaftsjahr.Beginndatum, settings.NextWirtschaftsjahr.Endedatum);
                    return false;
                }
                if (settings.NextWirtschaftsjahr.Id == 0)
                {
                    OnStatusChanged(new StatusChangedEventArgs("Wirtschaftsjahr wird angelegt...", -2));
                    // The new year takes over the client's account assignments from the current
                    // year, reading them directly when they are already loaded and loading them
                    // first otherwise, before the save.
                    if (settings.CurrentWirtschaftsjahr.Id == 0 || settings.CurrentWirtschaftsjahr.MandantKontenzuordnungenLoaded)
                    {
                        settings.NextWirtschaftsjahr.MandantKontenzuordnungen.AssignFrom(settings.CurrentWirtschaftsjahr.MandantKontenzuordnungen);
                    }
                    else
                    {
                        Pool.GetManager<WirtschaftsjahrManager>().LoadMandantKontenzuordnungen(new[] { settings.CurrentWirtschaftsjahr }, false);
                        MandantKontenzuordnungen mandantKontozuordnungen = settings.CurrentWirtschaftsjahr.MandantKontenzuordnungen;
                        settings.NextWirtschaftsjahr.MandantKontenzuordnungen.AssignFrom(mandantKontozuordnungen);
                    }
                    Pool.GetManager<WirtschaftsjahrManager>().SaveOrRemoveWirtschaftsjahr(settings.NextWirtschaftsjahr);
                    // Marks the just-saved year as unchanged, so later code does not treat the
                    // settings object as modified.
                    settings.NextWirtschaftsjahr.Changed = false;
                }
                List<ExternBuchungArgs> jahreswechselBuchungen = new List<ExternBuchungArgs>();
                OnStatusChanged(new StatusChangedEventArgs("Kontenwerte werden geprüft...", -2));
                Sachkonten curSachkonten = null;
                // The balance manager lives only for the computation and is disposed before the
                // bookings are posted.
                using (BuchungBilanzManager buchungBilanzManager = new BuchungBilanzManager(Pool))
                {
                    // Holds the Fibu difference per account id from the Fibu pass; a Handelsbilanz
                    // pass adds it to its target value, so that pass depends on the Fibu pass
                    // having run first.
                    Dictionary<long, decimal> sachkontenFiBuSaldos = new Dictionary<long, decimal>();
                    foreach (BuchungBilanzTypen typ in new[] { BuchungBilanzTypen.Finanzbuchhaltung })
                    {
                        if (typ == BuchungBilanzTypen.Finanzbuchhaltung || settings.CurrentWirtschaftsjahr.AbschlussBilanz.Any(x => x == typ) || settings.NextWirtschaftsjahr.AbschlussBilanz.Any(x => x == typ))
                        {
                            // A Steuerbilanz pass is skipped when the next year lists exactly one
                            // AbschlussBilanz entry.
                            if (typ != BuchungBilanzTypen.Steuerbilanz || settings.NextWirtschaftsjahr.AbschlussBilanz.Length != 1)
                            {
                                // Each pass handles Sachkonten, Debitoren and Kreditoren in that
                                // order. The Fibu pass relies on account ids being distinct across
                                // the three types, because sachkontenFiBuSaldos.Add throws on a
                                // repeated key.
                                foreach ((KontenTypen dt, string strKontenBez) in new[] {
                                    (dt : KontenTypen.Sachkonto, strKontenBez: "Sachkonten"),
                                    (dt : KontenTypen.Debitor, strKontenBez: "Debitoren"),
                                    (dt : KontenTypen.Kreditor, strKontenBez: "Kreditoren"), })
                                {
                                    switch (typ)
                                    {
                                        case BuchungBilanzTypen.Handelsbilanz:
                                            OnStatusChanged(new StatusChangedEventArgs(strKontenBez + " (HB) werden geprüft...", -2));
                                            break;
                                        case BuchungBilanzTypen.Steuerbilanz:
                                            OnStatusChanged(new StatusChangedEventArgs(strKontenBez + " (SB) werden geprüft...", -2));
                                            break;
                                        case BuchungBilanzTypen.Finanzbuchhaltung:
                                            OnStatusChanged(new StatusChangedEventArgs(strKontenBez + " (Fibu) werden geprüft...", -2));
                                            break;
                                    }
                                    Dictionary<long, BuchungBilanzKontenwert> currentKontenWerte;
                                    Dictionary<long, BuchungBilanzKontenwert> nextKontenWerte;
                                    if (typ == BuchungBilanzTypen.Finanzbuchhaltung)
                                    {
                                        // An empty id array requests the values of all accounts of
                                        // the type. Both calls pass the current year's MandantId,
                                        // which validation has already required to match the next
                                        // year's.
                                        currentKontenWerte = buchungBilanzManager.LoadKontenwerte(Array.Empty<long>(), settings.CurrentWirtschaftsjahr.MandantId, settings.CurrentWirtschaftsjahr.Id, typ, dt);
                                        nextKontenWerte = buchungBilanzManager.LoadKontenwerte(Array.Empty<long>(), settings.CurrentWirtschaftsjahr.MandantId, settings.NextWirtschaftsjahr.Id, typ, dt);
                                    }
                                    else if (typ == BuchungBilanzTypen.Handelsbilanz || typ == BuchungBilanzTypen.Steuerbilanz)
                                    {
                                        // For Handelsbilanz and Steuerbilanz loads, this handler
                                        // adds every Buchungscode except Startwert to the
                                        // requested codes; it is detached in finally so that later
                                        // loads on the same manager are unaffected.
                                        EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs> bbEvent = (sender, bbArgs) =>
                                        {
                                            foreach (Buchungscodes bbCode in Enum.GetValues(typeof(Buchungscodes)))
                                            {
                                                if (bbCode != Buchungscodes.Startwert && !bbArgs.Buchungscodes.Contains(bbCode))
                                                {
                                                    bbArgs.Buchungscodes.Add(bbCode);
                                                }
                                            }
                                        };
                                        try
                                        {
                                            buchungBilanzManager.BeforeLoadBuchungswerte += bbEvent;
                                            currentKontenWerte = buchungBilanzManager.LoadKontenwerte(Array.Empty<long>(), settings.CurrentWirtschaftsjahr.MandantId, settings.CurrentWirtschaftsjahr.Id, typ, false, dt);
                                            nextKontenWerte = buchungBilanzManager.LoadKontenwerte(Array.Empty<long>(), settings.CurrentWirtschaftsjahr.MandantId, settings.NextWirtschaftsjahr.Id, typ, false, dt);
                                        }
                                        finally
                                        {
                                            buchungBilanzManager.BeforeLoadBuchungswerte -= bbEvent;
                                        }
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                    // Sachkonten are carried only for ids in
                                    // settings.SachkontenJahreswechsel, and Debitoren and
                                    // Kreditoren are not filtered. Each selected account adds its
                                    // current values to its EbKontoId when that id names an
                                    // existing account, and to itself otherwise. Two accounts 10
                                    // and 11 that both point to 90 are summed under 90.
                                    if (dt == KontenTypen.Sachkonto)
                                    {
                                        if (curSachkonten == null)
                                        {
                                            // The client's accounts are loaded once per call and
                                            // reused in later passes, with their evaluation date
                                            // set to the next year's end.
                                            curSachkonten = Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(settings.CurrentWirtschaftsjahr.MandantId);
                                            curSachkonten.Auswertungsdatum = settings.NextWirtschaftsjahr.Endedatum;
                                        }
                                        Dictionary<long, BuchungBilanzKontenwert> resultSachkontenWerte = new Dictionary<long, BuchungBilanzKontenwert>();
                                        Dictionary<long, BuchungBilanzKontenwert> resultSachkontenWerteKZ = new Dictionary<long, BuchungBilanzKontenwert>();
                                        foreach (long sachkkontoId in settings.SachkontenJahreswechsel)
                                        {
                                            Sachkonto sachkonto = curSachkonten.FindKontoById(sachkkontoId);
                                            if (sachkonto != null)
                                            {
                                                long bilanzKontoId = sachkonto.CurrentDaten.EbKontoId > 0 && curSachkonten.FindKontoById(sachkonto.CurrentDaten.EbKontoId) != null ? sachkonto.CurrentDaten.EbKontoId : sachkkontoId;
                                                if (currentKontenWerte.TryGetValue(sachkkontoId, out BuchungBilanzKontenwert curKontenwert))
                                                {
                                                    if (!resultSachkontenWerte.TryGetValue(bilanzKontoId, out BuchungBilanzKontenwert bilanzKontenwert))
                                                    {
                                                        // A new target total starts at zero and takes its
                                                        // Typ from the first account that contributes to it.
                                                        resultSachkontenWerte.Add(bilanzKontoId, bilanzKontenwert = new BuchungBilanzKontenwert() { KontoId = bilanzKontoId, Typ = curKontenwert.Typ });
                                                    }
                                                    bilanzKontenwert.EB += curKontenwert.EB;
                                                    bilanzKontenwert.JvzSoll += curKontenwert.JvzSoll;
                                                    bilanzKontenwert.JvzHaben += curKontenwert.JvzHaben;
                                                    bilanzKontenwert.UmbSoll += curKontenwert.UmbSoll;
                                                    bilanzKontenwert.UmbHaben += curKontenwert.UmbHaben;
                                                }
                                                if (nextKontenWerte.TryGetValue(bilanzKontoId, out curKontenwert))
                                                {
                                                    // Several source accounts can share one target, so
                                                    // the target's next-year value is taken only once.
                                                    if (!resultSachkontenWerteKZ.ContainsKey(bilanzKontoId))
                                                    {
                                                        resultSachkontenWerteKZ.Add(bilanzKontoId, curKontenwert);
                                                    }
                                                }
                                            }
                                        }
                                        currentKontenWerte = resultSachkontenWerte;
                                        nextKontenWerte = resultSachkontenWerteKZ;
                                    }
                                    // For every account present in either year, the next year's
                                    // existing opening value is subtracted from the current
                                    // closing Saldo, so only the difference is booked. A Saldo of
                                    // 1500 against an EB of 1000 books 500 Soll, an EB of 2000
                                    // books 500 Haben, and equal values book nothing, so a
                                    // repeated run adds nothing.
                                    foreach (long kontoId in currentKontenWerte.Keys.Union(nextKontenWerte.Keys).Distinct())
                                    {
                                        currentKontenWerte.TryGetValue(kontoId, out var currentKontenWert);
                                        nextKontenWerte.TryGetValue(kontoId, out var nextKontenWert);
                                        decimal soll = nextKontenWert?.EB ?? decimal.Zero;
                                        if (typ == BuchungBilanzTypen.Handelsbilanz && sachkontenFiBuSaldos.TryGetValue(kontoId, out decimal fibuSaldo))
                                        {
                                            soll += fibuSaldo;
                                        }
                                        // An account found only in the next year gets a saldo of
                                        // minus its EB, which reverses that opening value.
                                        decimal saldo = (currentKontenWert?.Saldo ?? decimal.Zero) - soll;
                                        if (typ == BuchungBilanzTypen.Finanzbuchhaltung)
                                        {
                                            sachkontenFiBuSaldos.Add(kontoId, saldo);
                                        }
                                        // A positive difference is booked as Soll and a negative
                                        // one as Haben, each with the absolute amount, as an EB
                                        // value dated on the next year's first day.
                                        if (saldo != decimal.Zero)
                                        {
                                            var buchung = new ExternBuchungArgs
                                            {
                                                KontoId = kontoId,
                                                SollHaben = saldo < decimal.Zero ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll,
                                                Betrag = Math.Abs(saldo),
                                                Typ = typ,
                                                TypBetrag = BuchungswertKennzeichen.EB,
                                                Belegdatum = settings.NextWirtschaftsjahr.Beginndatum,
                                                Text = "Vortrag aus Jahreswechsel"
                                            };
                                            switch (dt)
                                            {
                                                case KontenTypen.Sachkonto:
                                                    buchung.GKontoId = settings.EbKontoSachkonten;
                                                    // KeinSteuerbilanzWert is set only when the next
                                                    // year lists exactly two AbschlussBilanz entries.
                                                    buchung.Enhanced.KeinSteuerbilanzWert = settings.NextWirtschaftsjahr.AbschlussBilanz.Length == 2;
                                                    break;
                                                case KontenTypen.Debitor:
                                                    buchung.GKontoId = settings.EbKontoDebitoren;
                                                    break;
                                                case KontenTypen.Kreditor:
                                                    buchung.GKontoId = settings.EbKontoKreditoren;
                                                    break;
                                            }
                                            // Opening bookings are excluded from the VAT return
                                            // and from open-item handling.
                                            buchung.Enhanced.IgnoreUStVA = true;
                                            buchung.EnhancedOpos.IgnoreOpos = true;
                                            jahreswechselBuchungen.Add(buchung);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // With no differences found, nothing is posted and the method reports success.
                OnStatusChanged(new StatusChangedEventArgs(string.Format("{0} EB-Buchungen werden gespeichert...", jahreswechselBuchungen.Count), -2));
                if (jahreswechselBuchungen.Count > 0)
                {
                    using (ExternBuchungManager externBuchungManager = new ExternBuchungManager(Pool))
                    {
                        // Each status message of the booking manager is forwarded with the booking
                        // count in front of it.
                        externBuchungManager.StatusChanged += new StatusChangedEventHandler((os, oe) =>
                        {
                            OnStatusChanged(new StatusChangedEventArgs(string.Format("{0} EB-Buchungen werden gespeichert...\r\n{1}", jahreswechselBuchungen.Count, oe.StatusText), -2));
                        });
                        // The bookings are posted for the next year's client with the source
                        // Jahreswechsel; any message returned for any booking makes this method
                        // return false.
                        externBuchungManager.Buchen(settings.NextWirtschaftsjahr.MandantId, Buchungsquellen.Jahreswechsel, jahreswechselBuchungen, false, out Dictionary<ExternBuchungArgs, List<string>> buchungsergebnisse);
                        List<string> buchungsergebnisMeldungen = new List<string>();
                        // Gathers distinct messages; once more than ten are collected, "..." is
                        // appended and both loops stop, so fifteen distinct messages yield the
                        // first eleven plus "...".
                        foreach (List<string> value in buchungsergebnisse.Values)
                        {
                            foreach (string buchungsergebnis in value)
                            {
                                if (!buchungsergebnisMeldungen.Contains(buchungsergebnis))
                                {
                                    buchungsergebnisMeldungen.Add(buchungsergebnis);
                                }
                                if (buchungsergebnisMeldungen.Count > 10)
                                {
                                    buchungsergebnisMeldungen.Add("...");
                                    break;
                                }
                            }
                            if (buchungsergebnisMeldungen.Count > 10)
                            {
                                break;
                            }
                        }
                        if (buchungsergebnisMeldungen.Count > 0)
                        {
                            errorText = string.Join(Environment.NewLine, buchungsergebnisMeldungen);
                            return false;
                        }
                    }
                }
                errorText = string.Empty;
                return true;
            }
            finally
            {
                OnStatusChanged(new StatusChangedEventArgs(string.Empty, -1));
            }
        }

		/// <summary>
		/// Stores the Jahreswechsel flag for each account id given, saving only the accounts whose
		/// flag actually changes; ids that match no account are ignored. A null dictionary throws,
		/// while an empty one returns at once and still sends the closing status through finally.
		/// </summary>
		public void SaveJahreswechselKontenSelection(long mandantId, DateTime stichtag, Dictionary<long, bool> kontenIdSelection)
		{
			if (kontenIdSelection == null)
			{
				throw new ArgumentNullException("kontenIdSelection");
			}
			try
			{
				OnStatusChanged(new StatusChangedEventArgs("Jahreswechsel Einstellung der Konten wird gesetzt...", -2));
				if (kontenIdSelection.Count == 0)
				{
					return;
				}
				List<Sachkonto> sachkonten;
				// Fewer than 2000 ids are loaded by id; at 2000 or more, every account of the
				// client is loaded and filtered in memory.
				if (kontenIdSelection.Count < 2000)
				{
					sachkonten = Pool.GetManager<SachkontenManager>().LoadSachkonten(mandantId, ArchivKennzeichnen.None, kontenIdSelection.Keys).Values.ToList();
				}
				else
				{
					sachkonten = Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantId).Where(x => kontenIdSelection.ContainsKey(x.Id)).ToList();
				}
				// DateTime.MinValue leaves each account's Auswertungsdatum as loaded; any later
				// stichtag is set on every loaded account before CurrentDaten is compared and
				// changed.
				if (stichtag > DateTime.MinValue)
				{
					sachkonten.ForEach(x => x.Auswertungsdatum = stichtag);
				}
				List<Sachkonto> saveSachkonten = new List<Sachkonto>();
				foreach (Sachkonto sachkonto in sachkonten)
				{
					if (kontenIdSelection.TryGetValue(sachkonto.Id, out bool jahreswechsel))
					{
						// Accounts whose flag already matches are skipped, so a selection without
						// changes makes no save call.
						if (sachkonto.CurrentDaten.Jahreswechsel != jahreswechsel)
						{
							sachkonto.CurrentDaten.Jahreswechsel = jahreswechsel;
							saveSachkonten.Add(sachkonto);
						}
					}
				}
				if (saveSachkonten.Count > 0)
				{
					Pool.GetManager<SachkontenManager>().SaveSachkonten(saveSachkonten);
				}
			}
			finally
			{
				OnStatusChanged(new StatusChangedEventArgs(string.Empty, -1));
			}
		}
      
        #endregion Public Methods

        #region INotifyStatusChanged Members

        /// <summary>
        /// Raised with progress text during DoJahreswechsel and SaveJahreswechselKontenSelection;
        /// each of these ends with an empty text and -1.
        /// </summary>
        public event StatusChangedEventHandler StatusChanged;

		/// <summary>
		/// The null-conditional call makes raising the event harmless when nobody has subscribed;
		/// subclasses may override it to intercept messages.
		/// </summary>
		protected virtual void OnStatusChanged(StatusChangedEventArgs e)
		{
			StatusChanged?.Invoke(this, e);
		}

		#endregion INotifyStatusChanged Members

		#region IDisposable Members

		/// <summary>
		/// Runs the cleanup and suppresses finalization; the class declares no finalizer of its
		/// own.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the pool only when this instance created it, and clears ownManagerPool so that
		/// a second call does not dispose it again. The reference is dropped in both cases, after
		/// which Pool returns null.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.ownManagerPool)
				{
					if (managerPool != null)
					{
						managerPool.Dispose();
						ownManagerPool = false;
					}
				}
				managerPool = null;
			}
		}

		#endregion IDisposable Members
	}
}
