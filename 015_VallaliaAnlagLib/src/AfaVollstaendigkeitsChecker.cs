/*
 * Decides whether the asset accounting for a client (mandant) is complete for a period, and
 * records the result as a completeness entry in the client's value store. The constructors fix the
 * client, a drive path (laufwerk) for opening pools and connections, and a key date (stichtag).
 * The check first matches Fibu postings on the asset accounts from the access data against the
 * positions or accounts, using an AfaBuchungsChecker per posting type. While still complete, it
 * then checks balance-base postings of the current financial year against the posting sets held by
 * the positions or accounts. The period-level overloads store the outcome via
 * SetVollstaendigkeitStatus unless cancelled, and GetVollstaendigkeitsStatus runs a check when no
 * stored entry exists yet.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Data;
using Vallalia.Exceptions;
using Vallalia.Common;
using Vallalia.Util;
using Vallalia.Core;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Every constructor either sets a non-null mandant or throws, so all check and status methods
    /// can dereference mandant without a guard.
    /// </summary>
    public class AfaVollstaendigkeitsChecker
    {
        private BuchungSearchDates buchungSearchDate;
        /// <summary>
        /// Drive path used to open a ManagerPool or VallaliaConnectionPool whenever a method is not
        /// given one; the constructors reject null or empty values.
        /// </summary>
        private string laufwerk;
        /// <summary>
        /// Client whose periods, financial years, accounts and value store every method reads.
        /// </summary>
        private AfaMandant mandant;
        /// <summary>
        /// Key date used by the account-level checks to pick the financial year and the AfA period,
        /// and used by the first constructor's overloads only when no explicit date is passed.
        /// </summary>
        private DateTime stichtag;
        /// <summary>
        /// Linked postings loaded for the selected period numbers; each check that queries the
        /// access data reloads it, so it always reflects the last such call, and it is handed to
        /// every AfaBuchungsChecker.
        /// </summary>
        private PsqlIdObjects verknuepfteBuchungen;

        /// <summary>
        /// Builds the checker from a client number: loads the access-side client from laufwerk,
        /// resolves the client id through the pool's AfaMandantManager, and loads the AfaMandant
        /// with the access client attached.
        /// </summary>
        public AfaVollstaendigkeitsChecker(string laufwerk, ManagerPool pool, int mandNr)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }

            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            // The access client is loaded before any pool work, so an unknown client number fails
            // with "Access-Mandant ... nicht gefunden" even if the pool has no company.
            AfaAccessMandant accdMand = null;
            accdMand = AccessDataManager.LoadAccessMandant(laufwerk, (uint)mandNr, false);
            if (accdMand.Mand == null)
            {
                throw new Exception(
                    String.Format("Access-Mandant {0} nicht gefunden", mandNr));
            }

            try
            {
                var mm = pool.GetManager<AfaMandantManager>();

                if (pool.CurrentFirma == null)
                {
                    throw new Exception("Firma konnte nicht gefunden werden");
                }

                // FindMandant maps the client number to an id; only a positive id leads to a load,
                // so for a number with no match mandant stays null and the check below throws.
                long mandId = mm.FindMandant(mandNr);

                if ((mandId > 0) && (mandant == null))
                {
                    this.mandant = mm.LoadAfaMandant(mandId, accdMand, 0, Guid.Empty, Guid.Empty);
                }
            }
            catch (Vallalia.Security.AccessDeniedException ax)
            {
                throw ax;
            }

            // Reached when the id was not positive or the load returned null; the constructor
            // never leaves mandant unset.
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            // The key date defaults to the end of the current financial year, and only without one
            // to the end of the current AfA period.
            if (mandant.AktuellesWirtschaftsjahr != null)
            {
                stichtag = mandant.AktuellesWirtschaftsjahr.Ende;
            }
            else
            {
                stichtag = mandant.AktuellerAfaZeitraum.Ende;
            }

            this.laufwerk = laufwerk;

        }

        /// <summary>
        /// Builds the checker for a client id and an explicit key date, opening and disposing its
        /// own ManagerPool, and loads the client without an access client for that key date.
        /// </summary>
        public AfaVollstaendigkeitsChecker(string laufwerk, long mandId, DateTime stichtag)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }

            // Only zero is rejected here; a negative id such as -5 passes, skips the load below
            // and then fails with ArgumentNullException("mandant").
            if (mandId == 0)
            {
                throw new ArgumentException("mandid==0");
            }

            if (stichtag == DateTime.MinValue)
            {
                throw new ArgumentException("kein Stichtag angegeben");
            }

            try
            {
                // The pool exists only for the load; after the using block ends the checker keeps
                // just laufwerk, so later calls without a pool open new ones.
                using (ManagerPool pool = new ManagerPool(laufwerk))
                {
                    // The AfaMandantManager is created directly from laufwerk instead of being
                    // taken from the pool opened above.
                    AfaMandantManager mm = new AfaMandantManager(laufwerk);

                    if (pool.CurrentFirma == null)
                    {
                        throw new Exception("Firma konnte nicht gefunden werden");
                    }

                    if ((mandId > 0) && (mandant == null))
                    {
                        this.mandant = mm.LoadAfaMandant(mandId, (AfaAccessMandant)null, 0, stichtag, Guid.Empty, Guid.Empty);
                    }
                }
            }
            catch (Vallalia.Security.AccessDeniedException ax)
            {
                throw ax;
            }

            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            this.laufwerk = laufwerk;

            this.stichtag = stichtag;

        }

        /// <summary>
        /// Same as the id and key date constructor, but uses the caller's pool and leaves it open;
        /// the pool is asked for the company before any client is loaded.
        /// </summary>
        public AfaVollstaendigkeitsChecker(string laufwerk, ManagerPool pool, long mandId, DateTime stichtag)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }

            if (stichtag == DateTime.MinValue)
            {
                throw new ArgumentException("kein Stichtag angegeben");
            }

            var mm = pool.GetManager<AfaMandantManager>();

            if (pool.CurrentFirma == null)
            {
                throw new Exception("Firma konnte nicht gefunden werden");
            }

            try
            {
                if ((mandId > 0) && (mandant == null))
                {
                    this.mandant = mm.LoadAfaMandant(mandId, (AfaAccessMandant)null, 0, stichtag, Guid.Empty, Guid.Empty);
                }
            }
            catch (Vallalia.Security.AccessDeniedException ax)
            {
                throw ax;
            }

            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            this.laufwerk = laufwerk;

            this.stichtag = stichtag;

        }


        /// <summary>
        /// Passes DateTime.MinValue so the key date is derived from the client's current financial
        /// year or AfA period.
        /// </summary>
        public AfaVollstaendigkeitsChecker(string laufwerk, AfaMandant mandant)
            : this(laufwerk, mandant, DateTime.MinValue)
        {

        }



        /// <summary>
        /// Takes an already loaded client, so no pool or database access happens here.
        /// </summary>
        public AfaVollstaendigkeitsChecker(string laufwerk, AfaMandant mandant, DateTime stichtag)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }

            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            this.laufwerk = laufwerk;
            this.mandant = mandant;

            // DateTime.MinValue stands for no date given; in that case the end of the current
            // financial year is used, and only without one the end of the current AfA period.
            if (stichtag == DateTime.MinValue)
            {
                if (mandant.AktuellesWirtschaftsjahr != null)
                {
                    this.stichtag = mandant.AktuellesWirtschaftsjahr.Ende;
                }
                else
                {
                    this.stichtag = mandant.AktuellerAfaZeitraum.Ende;
                } 
            }
            else
            {
                this.stichtag = stichtag;
            }

        }

        /// <summary>
        /// Resolves the period by its number, throws if none exists, and runs the full period check
        /// with positions loaded inside that check.
        /// </summary>
        public bool CheckVollstaendigkeit(ManagerPool pool, uint zrNr)
        {
            AfaZeitraum zeitraum = mandant.ZeitraumCollection.GetZeitraumPerNummer((int)zrNr);

            if (zeitraum == null)
            {
                throw new Exception("Kein Zeitraum gefunden");
            }

            return CheckVollstaendigkeit(pool, zeitraum, null);
        }


        /// <summary>
        /// When no positions are passed, they are loaded as Wirtschaftsgut structure in a pool that
        /// is disposed right away; a second pool is then opened only for the check itself.
        /// </summary>
        public bool CheckVollstaendigkeit(DateTime stichtag, AfaWgPositionCollection positionen)
        {
            if (positionen == null)
            {
                using (ManagerPool pool = new ManagerPool(laufwerk))
                {
                    positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                }
            }
            
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                return CheckVollstaendigkeit(pool, stichtag, positionen);
            }
        }

        /// <summary>
        /// Convenience overload without progress reporting or cancellation.
        /// </summary>
        public bool CheckVollstaendigkeit(ManagerPool pool, DateTime stichtag, AfaWgPositionCollection positionen)
        {
            return CheckVollstaendigkeit(pool, stichtag, positionen, null, null);
        }

        /// <summary>
        /// Maps the key date to its AfA period and delegates to the period-based check, which does
        /// the actual work and stores the status.
        /// </summary>
        public bool CheckVollstaendigkeit(ManagerPool pool,
            DateTime stichtag, AfaWgPositionCollection positionen,
            ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            bool cancelled = false;
            // Once cancel has returned true, the captured flag keeps every later call returning
            // true without calling cancel again; with no cancel delegate it always returns false.
            CancelDelegate cancellationPending = delegate()
            {
                if (cancelled)
                {
                    return true;
                }

                if (cancel == null)
                {
                    return false;
                }

                cancelled = cancel();
                return cancelled;
            };

            // Positions are loaded from the given pool before the period lookup, so an unknown key
            // date still costs that load.
            if (positionen == null)
            {
                positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
            }

            if (cancellationPending())
            {
                return false;
            }

            // A key date outside every known period throws an ArgumentException that contains the
            // date in short format.
            AfaZeitraum zeitraum = mandant.ZeitraumCollection.GetZeitraumByDate(stichtag);

            if (zeitraum == null)
            {
                throw new ArgumentException(String.Format(
                    "Es konnte keine Zeitraum zum angegebenen Stichtag {0} gefunden werden",
                    stichtag.ToShortDateString()));
            }

            // When no pool is given, one is opened on laufwerk and disposed when the delegated
            // check returns.
            if (pool == null)
            {
                using (pool = new ManagerPool(laufwerk))
                {
                    return CheckVollstaendigkeit(pool, zeitraum, positionen);
                }
            }

            return CheckVollstaendigkeit(pool, zeitraum, positionen);
        }

        /// <summary>
        /// Convenience overload without progress reporting or cancellation.
        /// </summary>
        public bool CheckVollstaendigkeit(ManagerPool pool, AfaZeitraum zeitraum, AfaWgPositionCollection positionen)
        {
            return CheckVollstaendigkeit(pool, zeitraum, positionen, null, null);
        }

        /// <summary>
        /// Core period check. It returns false when an access-side Fibu posting or a balance-base
        /// posting is not covered by the positions, and false on cancellation. Unless cancelled, it
        /// writes the result to the value store for the period.
        /// </summary>
        public bool CheckVollstaendigkeit(ManagerPool pool, AfaZeitraum zeitraum, AfaWgPositionCollection positionen, 
            ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            if (zeitraum == null)
            {
                throw new ArgumentNullException("zeitraum");
            }

            if (pool == null)
            {
                throw new ArgumentNullException("ManagerPool");
            }

            // Wraps the optional progress callback so the helpers can call it without a null
            // check.
            ProgressChangedDelegate progressChangedCheck = delegate(string statusText, int percentComplete)
            {
                if (progressChanged != null)
                {
                    progressChanged(statusText, percentComplete);
                }
            };

            bool cancelled = false;

            // Caches a true result of cancel, so once cancellation is seen every later query,
            // including the one before writing the status, reports it again.
            CancelDelegate cancellationPending = delegate()
            {
                if (cancelled)
                {
                    return true;
                }

                if (cancel == null)
                {
                    return false;
                }

                cancelled = cancel();
                return cancelled;
            };

            // Cancelling before any work returns false and writes no status.
            if (cancellationPending())
            {
                return false;
            }

            if (positionen == null)
            {
                positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
            }

            // Starts as complete; each posting group below runs only while this is still true, so
            // the first failing group ends the Fibu checks.
            bool vollstaendig = true;

            #region Anlagenbuchungen prüfen

            // The Fibu check runs only when the client's access data is loaded and present;
            // otherwise only the balance-base check below can mark the result incomplete.
            if (mandant.AfaAccessMandantLoaded && mandant.AfaAccessMandant != null)
            {
                List<AfaAccessFibuBuchung> buchungen = null;
                List<uint> zrNrs = new List<uint>();

                // The period number is taken from the period itself when positive, else from the
                // selected period of the positions' access client. Example: Nummer 0 and
                // SelectedZrNr 3 give the list [3]; if both are 0 the list stays empty and is
                // passed on empty.
                if (zeitraum.Nummer > 0)
                {
                    zrNrs.Add(zeitraum.Nummer);
                }
                else if (positionen.Mandant != null &&
                    positionen.Mandant.AfaAccessMandant != null &&
                    positionen.Mandant.AfaAccessMandant.SelectedZrNr > 0)
                {
                    zrNrs.Add(positionen.Mandant.AfaAccessMandant.SelectedZrNr);
                }

                using (VallaliaConnectionPool accessConPool = new VallaliaConnectionPool(laufwerk))
                {
                    VallaliaDbConnection conn = accessConPool.GetMand(mandant.AfaAccessMandant.MandNummer, false);
                    // The linked postings are loaded for the same period numbers as the Fibu
                    // postings, so the AfaBuchungsChecker matches against the same period.
                    this.verknuepfteBuchungen = PsqlIdObjectManager.LoadPsqlIds(accessConPool, mandant.AfaAccessMandant.MandNummer, zrNrs);

                    // HB1 postings on all asset account numbers of the access client are always
                    // checked first.
                    buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                            mandant.AfaAccessMandant.AnlageKontenNummern,
                            zrNrs,
                            mandant.AfaAccessMandant,
                            (int)BuchungsartOptions.Hb1Buchungen);

                    if (!CheckExistingAnlagBuchung(buchungen,
                        (int)BuchungsartOptions.Hb1Buchungen, positionen,
                        this.verknuepfteBuchungen, progressChangedCheck, cancellationPending))
                    {
                        vollstaendig = false;
                    }

                    if (vollstaendig)
                    {
                        buchungen.Clear();

                        // For a Bilmog period, HB2 and then tax postings are checked; otherwise
                        // only the tax postings follow the HB1 check.
                        if (mandant.AktuellerAfaZeitraum.IsBilmog)
                        {
                            if (vollstaendig)
                            {
                                buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                                    mandant.AfaAccessMandant.AnlageKontenNummern,
                                    zrNrs,
                                    mandant.AfaAccessMandant,
                                    (int)BuchungsartOptions.Hb2Buchungen);

                                if (!CheckExistingAnlagBuchung(buchungen,
                                    (int)BuchungsartOptions.Hb2Buchungen, positionen,
                                    this.verknuepfteBuchungen, progressChangedCheck, cancellationPending))
                                {
                                    vollstaendig = false;
                                }
                            }

                            // Checked only if the HB2 postings passed, so the tax postings are
                            // never queried after an HB2 failure.
                            if (vollstaendig)
                            {
                                buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                                    mandant.AfaAccessMandant.AnlageKontenNummern,
                                    zrNrs,
                                    mandant.AfaAccessMandant,
                                    (int)BuchungsartOptions.SteuerBuchungen);

                                if (!CheckExistingAnlagBuchung(buchungen,
                                    (int)BuchungsartOptions.SteuerBuchungen, positionen,
                                    this.verknuepfteBuchungen, progressChangedCheck, cancellationPending))
                                {
                                    vollstaendig = false;
                                }
                            }
                        }
                        else
                        {
                            if (vollstaendig)
                            {
                                buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                                    mandant.AfaAccessMandant.AnlageKontenNummern,
                                    zrNrs,
                                    mandant.AfaAccessMandant,
                                    (int)BuchungsartOptions.SteuerBuchungen);

                                if (!CheckExistingAnlagBuchung(buchungen,
                                    (int)BuchungsartOptions.SteuerBuchungen, positionen,
                                    this.verknuepfteBuchungen, progressChangedCheck, cancellationPending))
                                {
                                    vollstaendig = false;
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            // Balance-base postings are checked only when the Fibu checks passed and the current
            // financial year reports existing balance-base postings.
            if (vollstaendig && mandant.AktuellesWirtschaftsjahr != null
                && mandant.AktuellesWirtschaftsjahr.ExistsBilanzBuchungBase)
            {
                Dictionary<long, BuchungBilanzBase> buchungenBilanzBase = null;
                AfaBuchungBilanzBaseManager bbm = pool.GetManager<AfaBuchungBilanzBaseManager>();

                // The manager is asked again for the base financial year; the flag on the
                // financial year alone is not enough to load anything.
                if (bbm.ExistsBilanzBuchungenBase(mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id))
                {
                    // When AbschlussBilanz of the base financial year has length 2, HB1 and then
                    // HB2 balance postings are checked; for any other length only the HB2 balance
                    // postings are.
                    if (mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2)
                    {
                        buchungenBilanzBase = bbm.LoadAnlagValidBuchungen(buchungSearchDate,
                            mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
                            BuchungBilanzTypen.HB1, mandant.Sachkonten);

                        if (!CheckExistingAnlagBuchungBilanz(buchungenBilanzBase,
                            BuchungBilanzTypen.HB1, positionen,
                            progressChangedCheck, cancellationPending))
                        {
                            vollstaendig = false;
                        }

                        if (vollstaendig)
                        {
                            buchungenBilanzBase = bbm.LoadAnlagValidBuchungen(buchungSearchDate,
                                mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
                                BuchungBilanzTypen.HB2, mandant.Sachkonten);

                            if (!CheckExistingAnlagBuchungBilanz(buchungenBilanzBase,
                                BuchungBilanzTypen.HB2, positionen,
                                progressChangedCheck, cancellationPending))
                            {
                                vollstaendig = false;
                            }
                        }
                    }
                    else if (vollstaendig)
                    {
                        buchungenBilanzBase = bbm.LoadAnlagValidBuchungen(buchungSearchDate,
                            mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
                            BuchungBilanzTypen.HB2, mandant.Sachkonten);

                        if (!CheckExistingAnlagBuchungBilanz(buchungenBilanzBase,
                            BuchungBilanzTypen.HB2, positionen,
                            progressChangedCheck, cancellationPending))
                        {
                            vollstaendig = false;
                        }
                    }
                }
            }

            // The status is written only if no cancellation was seen; because the closure caches a
            // true result, an earlier cancellation also suppresses this write.
            if (cancellationPending == null || (cancellationPending != null && !cancellationPending()))
            {
                SetVollstaendigkeitStatus(pool, zeitraum, vollstaendig);
            }

            return vollstaendig;
        }

        /// <summary>
        /// Checks one account with no positions passed; the account is then loaded through
        /// AfaWgKontoManager.
        /// </summary>
        public bool CheckVollstaendigkeit(ManagerPool pool, Sachkonto konto, BetrachtungBilanz betrachtung)
        {
            return CheckVollstaendigkeit(pool, konto, betrachtung, null);
        }


        /// <summary>
        /// Convenience overload without progress reporting or cancellation.
        /// </summary>
        public bool CheckVollstaendigkeit(ManagerPool pool, Sachkonto konto,
            BetrachtungBilanz betrachtung, AfaWgPositionCollection positionen)
        {
            return CheckVollstaendigkeit(pool, konto, betrachtung, positionen, null, null);
        }

        /// <summary>
        /// Account-level check for one balance view (Handelsbilanz or Steuerbilanz). It uses the
        /// financial year and AfA period that contain the key date field. The result is written to
        /// the financial-year period, not to the AfA period.
        /// </summary>
        public bool CheckVollstaendigkeit(ManagerPool pool, Sachkonto konto,
            BetrachtungBilanz betrachtung, AfaWgPositionCollection positionen,
            ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }

            // The combined view is rejected because each posting type below is selected by a
            // single view.
            if (betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
            {
                throw new ArgumentException("Nur eine Bilanzart zur Prüfung zugelassen");
            }

            // The financial year is required and must have a base financial year; the AfA period
            // may be missing, which only skips the Fibu posting part.
            AfaZeitraum wjZeitraum = mandant.ZeitraumCollection.GetWirtschaftsjahrByDate(stichtag);
            AfaZeitraum afaZeitraum = mandant.ZeitraumCollection.GetZeitraumByDate(stichtag);

            if (wjZeitraum == null)
            {
                throw new Exception("Es konnte keine Zeitraum gefunden werden");
            }

            if (wjZeitraum.BasisWirtschaftsjahr == null)
            {
                throw new Exception("Es konnte keine Wirtschaftsjahr (Stammdaten PG-Mandant) gefunden werden");
            }

            AfaWgKontoManager afaWgKontoManager = pool.GetManager<AfaWgKontoManager>();
            AfaWgKonto afaWgKonto = null;

            // With positions given, the account is taken from them so its posting sets match the
            // positions; otherwise it is loaded from the database.
            if (positionen != null)
            {
                afaWgKonto = positionen.FindKonto(konto);
            }
            else
            {
                afaWgKonto = afaWgKontoManager.LoadKonto(konto, mandant);
            }


            // An account without valid assets in the financial year for this view counts as
            // complete; the method returns before querying postings and without writing any
            // status.
            if (!afaWgKonto.HasValidWirtschaftsgueter(wjZeitraum.Beginn, wjZeitraum.Ende, betrachtung))
            {
                return true;
            }

            bool vollstaendig = true;
            List<AfaAccessFibuBuchung> buchungen = null;

            // A missing AfA period skips the Fibu postings entirely; only the balance-base part
            // can then fail.
            if (afaZeitraum != null)
            {
                List<uint> zrNrs = new List<uint>();
                zrNrs.Add(afaZeitraum.Nummer);

                List<long> kontenNrs = new List<long>();
                long konNummer = 0;

                // The account number is stored as text; when it does not parse as a long, no Fibu
                // postings are queried for this account.
                if (long.TryParse(afaWgKonto.KontoNummer, out konNummer))
                {
                    kontenNrs.Add(konNummer);

                    using (VallaliaConnectionPool accessConPool = new VallaliaConnectionPool(laufwerk))
                    {
                        VallaliaDbConnection conn = accessConPool.GetMand(mandant.AfaAccessMandant.MandNummer, false);

                        this.verknuepfteBuchungen = PsqlIdObjectManager.LoadPsqlIds(accessConPool, mandant.AfaAccessMandant.MandNummer, zrNrs);

                        buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                            kontenNrs,
                            zrNrs,
                            mandant.AfaAccessMandant,
                            (int)BuchungsartOptions.Hb1Buchungen);

                        // HB1 postings are checked regardless of the view; progress and cancel are
                        // passed through unwrapped here, unlike the period check.
                        if (!CheckExistingAnlagBuchung(buchungen,
                            (int)BuchungsartOptions.Hb1Buchungen, afaWgKonto,
                            this.verknuepfteBuchungen, progressChanged, cancel))
                        {
                            vollstaendig = false;
                        }

                        if (vollstaendig)
                        {
                            buchungen.Clear();

                            // For a Bilmog period, HB2 postings are checked for Handelsbilanz and
                            // tax postings for Steuerbilanz; otherwise only Steuerbilanz has a
                            // second check.
                            if (mandant.AktuellerAfaZeitraum.IsBilmog)
                            {
                                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                                {
                                    buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                                        kontenNrs,
                                        zrNrs,
                                        mandant.AfaAccessMandant,
                                        (int)BuchungsartOptions.Hb2Buchungen);

                                    if (!CheckExistingAnlagBuchung(buchungen,
                                        (int)BuchungsartOptions.Hb2Buchungen, afaWgKonto,
                                        this.verknuepfteBuchungen, progressChanged, cancel))
                                    {
                                        vollstaendig = false;
                                    }
                                }

                                if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                                {
                                    buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                                        kontenNrs,
                                        zrNrs,
                                        mandant.AfaAccessMandant,
                                        (int)BuchungsartOptions.SteuerBuchungen);

                                    if (!CheckExistingAnlagBuchung(buchungen,
                                        (int)BuchungsartOptions.SteuerBuchungen, afaWgKonto,
                                        this.verknuepfteBuchungen, progressChanged, cancel))
                                    {
                                        vollstaendig = false;
                                    }
                                }
                            }
                            else
                            {
                                if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                                {
                                    buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                                        kontenNrs,
                                        zrNrs,
                                        mandant.AfaAccessMandant,
                                        (int)BuchungsartOptions.SteuerBuchungen);

                                    if (!CheckExistingAnlagBuchung(buchungen,
                                        (int)BuchungsartOptions.SteuerBuchungen, afaWgKonto,
                                        this.verknuepfteBuchungen, progressChanged, cancel))
                                    {
                                        vollstaendig = false;
                                    }
                                }
                            }
                        } 
                    }
                }
            }

            // Balance-base postings are checked only while still complete and when the financial
            // year found by key date reports such postings.
            if (vollstaendig && wjZeitraum.ExistsBilanzBuchungBase)
            {
                Dictionary<long, BuchungBilanzBase> buchungenBilanzBase = null;
                AfaBuchungBilanzBaseManager bbm = pool.GetManager<AfaBuchungBilanzBaseManager>();

                if (bbm.ExistsBilanzBuchungenBase(mandant.Id, wjZeitraum.BasisWirtschaftsjahr.Id))
                {
                    // With AbschlussBilanz length 2, Handelsbilanz checks HB1 and Steuerbilanz
                    // checks HB2 balance postings; for other lengths only Steuerbilanz checks HB2,
                    // and Handelsbilanz skips this part.
                    if (mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2)
                    {
                        if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                        {
                            // This overload of LoadAnlagValidBuchungen takes the account id, so
                            // only balance postings of this account are loaded.
                            buchungenBilanzBase = bbm.LoadAnlagValidBuchungen(buchungSearchDate,
                                mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
                                konto.Id, BuchungBilanzTypen.HB1, mandant.Sachkonten);

                            if (!CheckExistingAnlagBuchungBilanz(buchungenBilanzBase,
                                BuchungBilanzTypen.HB1, afaWgKonto))
                            {
                                vollstaendig = false;
                            }
                        }

                        if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                        {
                            buchungenBilanzBase = bbm.LoadAnlagValidBuchungen(buchungSearchDate,
                                 mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
                                 konto.Id, BuchungBilanzTypen.HB2, mandant.Sachkonten);

                            if (!CheckExistingAnlagBuchungBilanz(buchungenBilanzBase,
                                BuchungBilanzTypen.HB2, afaWgKonto))
                            {
                                vollstaendig = false;
                            }
                        }
                    }
                    else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                    {
                        buchungenBilanzBase = bbm.LoadAnlagValidBuchungen(buchungSearchDate,
                            mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
                            konto.Id, BuchungBilanzTypen.HB2, mandant.Sachkonten);

                        if (!CheckExistingAnlagBuchungBilanz(buchungenBilanzBase,
                            BuchungBilanzTypen.HB2, afaWgKonto))
                        {
                            vollstaendig = false;
                        }
                    }
                }
            }

            // Here cancel is called directly rather than through a cached flag, so the status is
            // written whenever it is null or returns false at this moment.
            if (cancel == null || (cancel != null && !cancel()))
            {
                SetVollstaendigkeitStatus(pool, wjZeitraum, vollstaendig);
            }


            return vollstaendig;
        }


        /// <summary>
        /// Convenience overload without progress reporting or cancellation.
        /// </summary>
        public Dictionary<long, bool> CheckVollstaendigkeit(ManagerPool pool, VallaliaConnectionPool accessConPool, IEnumerable<Sachkonto> konten,
            BetrachtungBilanz betrachtung, AfaWgPositionCollection positionen)
        {
            return CheckVollstaendigkeit(pool, accessConPool, konten, betrachtung, positionen, null, null);
        }


        /// <summary>
        /// Checks several accounts for one balance view and returns a completeness flag per
        /// Sachkonto id. Postings are queried once for all accounts and then filtered per account.
        /// Unlike the other checks, no status is written to the value store.
        /// </summary>
        public Dictionary<long, bool> CheckVollstaendigkeit(ManagerPool pool, VallaliaConnectionPool accessConPool, IEnumerable<Sachkonto> konten,
            BetrachtungBilanz betrachtung, AfaWgPositionCollection positionen, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
        {
            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            if (konten == null)
            {
                throw new ArgumentNullException("konten");
            }

            if (betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
            {
                throw new ArgumentException("Nur eine Bilanzart zur Prüfung zugelassen");
            }

            // The accounts are wrapped in a Sachkonten collection so the balance-base loads below
            // are limited to exactly these accounts.
            Sachkonten skonten = new Sachkonten();
            skonten.AddRange(konten);
            Dictionary<long, bool> konteStatus = new Dictionary<long, bool>();
            AfaZeitraum wjZeitraum = mandant.ZeitraumCollection.GetWirtschaftsjahrByDate(stichtag);
            AfaZeitraum afaZeitraum = mandant.ZeitraumCollection.GetZeitraumByDate(stichtag);

            if (wjZeitraum == null)
            {
                throw new Exception("Es konnte keine Zeitraum gefunden werden");
            }

            if (wjZeitraum.BasisWirtschaftsjahr == null)
            {
                throw new Exception("Es konnte keine Wirtschaftsjahr (Stammdaten PG-Mandant) gefunden werden");
            }

            AfaWgKontoManager afaWgKontoManager = pool.GetManager<AfaWgKontoManager>();
            AfaWgKonto afaWgKonto = null;
            List<AfaWgKonto> kto = new List<AfaWgKonto>();
            List<long> kontoNummern = new List<long>();


            // Sorts the accounts: those without an asset account are marked false, those without
            // valid assets in the financial year are marked true, and only the rest are queued for
            // posting checks.
            foreach (Sachkonto skto in konten)
            {

                if (positionen != null)
                {
                    afaWgKonto = positionen.FindKonto(skto);
                }
                else
                {
                    afaWgKonto = afaWgKontoManager.LoadKonto(skto, mandant);
                }

                // A missing asset account marks the Sachkonto incomplete; ContainsKey keeps the
                // first entry when the same account is passed twice.
                if (afaWgKonto == null)
                {
                    if (!konteStatus.ContainsKey(skto.Id))
                    {
                        konteStatus.Add(skto.Id, false);
                    }
                    continue;
                }

                if (!afaWgKonto.HasValidWirtschaftsgueter(wjZeitraum.Beginn, wjZeitraum.Ende, betrachtung))
                {
                    if (!konteStatus.ContainsKey(skto.Id))
                    {
                        konteStatus.Add(skto.Id, true);
                    }
                    continue;
                }

                // Queued accounts and their numbers stay in the same order; the numbers select the
                // Fibu postings fetched below.
                kto.Add(afaWgKonto);
                kontoNummern.Add(afaWgKonto.Kontonummer);
            }



            List<AfaAccessFibuBuchung> hb1Buchungen = null;
            List<AfaAccessFibuBuchung> hb2Buchungen = null;
            List<AfaAccessFibuBuchung> stBuchungen = null;
            Dictionary<long, BuchungBilanzBase> hbBuchungenBilanzBase = null;
            Dictionary<long, BuchungBilanzBase> sbBuchungenBilanzBase = null;

            // Fibu postings are fetched only when an AfA period exists for the key date and the
            // client has an access client; otherwise the lists stay null and their checks are
            // skipped.
            if (afaZeitraum != null && mandant.AfaAccessMandant != null)
            {
                List<uint> zrNrs = new List<uint>();
                zrNrs.Add(afaZeitraum.Nummer);

                // The caller's connection pool is used and is not disposed here, unlike the
                // single-account check, which opens its own.
                VallaliaDbConnection conn = accessConPool.GetMand(mandant.AfaAccessMandant.MandNummer, false);
                this.verknuepfteBuchungen = PsqlIdObjectManager.LoadPsqlIds(accessConPool, mandant.AfaAccessMandant.MandNummer, zrNrs);

                hb1Buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                    kontoNummern,
                    zrNrs,
                    mandant.AfaAccessMandant,
                    (int)BuchungsartOptions.Hb1Buchungen);

                // HB1 postings are always fetched. For a Bilmog period, HB2 is fetched for
                // Handelsbilanz and tax postings for Steuerbilanz; for other periods tax postings
                // are fetched regardless of the view.
                if (mandant.AktuellerAfaZeitraum.IsBilmog)
                {
                    if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                    {
                        hb2Buchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                            kontoNummern,
                            zrNrs,
                            mandant.AfaAccessMandant,
                            (int)BuchungsartOptions.Hb2Buchungen);
                    }

                    if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                    {
                        stBuchungen = AccessDataManager.GetAfaFibuBuchungen(conn,
                                kontoNummern,
                                zrNrs,
                                mandant.AfaAccessMandant,
                                (int)BuchungsartOptions.SteuerBuchungen);
                    }
                }
                else
                {
                    stBuchungen = AccessDataManager.GetAfaFibuBuchungen(conn, 
                         kontoNummern, 
                         zrNrs,
                         mandant.AfaAccessMandant, 
                         (int)BuchungsartOptions.SteuerBuchungen);
                }
            }

            AfaBuchungBilanzBaseManager bbm = pool.GetManager<AfaBuchungBilanzBaseManager>();
            // The existence check uses the financial year found by key date, while the loads below
            // use the client's current financial year.
            if (bbm.ExistsBilanzBuchungenBase(mandant.Id, wjZeitraum.BasisWirtschaftsjahr.Id))
            {
                // Only the list matching the view is loaded; with a length other than 2,
                // Handelsbilanz loads none and its balance check is skipped.
                if (mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2)
                {
                    if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                    {
                        hbBuchungenBilanzBase = bbm.LoadAnlagValidBuchungen(buchungSearchDate,
                            mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
                            BuchungBilanzTypen.HB1, skonten);
                    }

                    if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                    {
                        sbBuchungenBilanzBase = bbm.LoadAnlagValidBuchungen(buchungSearchDate,
                             mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
                             BuchungBilanzTypen.HB2, skonten);
                    }
                }
                else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    sbBuchungenBilanzBase = bbm.LoadAnlagValidBuchungen(buchungSearchDate,
                        mandant.Id, mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
                        BuchungBilanzTypen.HB2, skonten);
                }
            }

            // Each queued account runs through up to five checks in order, and the first failing
            // one sets it to false and skips the rest.
            foreach (AfaWgKonto afaKonto in kto)
            {
                bool checkStatus = true;

                // Keeps only postings where this account is the account or the contra account.
                // Example: with account 0480, a posting 0480 against 1200 and one 1200 against
                // 0480 are both checked, one 1200 against 1800 is not.
                if (hb1Buchungen != null &&
                    !CheckExistingAnlagBuchung(hb1Buchungen.FindAll(b => b.KontoNummer == afaKonto.Kontonummer || b.GegenKontoNummer == afaKonto.Kontonummer), (int)BuchungsartOptions.Hb1Buchungen, afaKonto,
                        this.verknuepfteBuchungen, progressChanged, cancel))
                {
                    checkStatus = false;
                }

                // The non-Bilmog path fetched tax postings even for Handelsbilanz, so the view
                // test below is what keeps them out of a Handelsbilanz check.
                if (checkStatus &&
                    hb2Buchungen != null &&
                    mandant.AktuellerAfaZeitraum.IsBilmog &&
                    betrachtung == BetrachtungBilanz.Handelsbilanz &&
                    !CheckExistingAnlagBuchung(hb2Buchungen.FindAll(b => b.KontoNummer == afaKonto.Kontonummer || b.GegenKontoNummer == afaKonto.Kontonummer), (int)BuchungsartOptions.Hb2Buchungen, afaKonto,
                        this.verknuepfteBuchungen, progressChanged, cancel))
                {
                    checkStatus = false;
                }

                if (checkStatus &&
                    stBuchungen != null &&
                    betrachtung == BetrachtungBilanz.Steuerbilanz &&
                    !CheckExistingAnlagBuchung(stBuchungen.FindAll(b => b.KontoNummer == afaKonto.Kontonummer || b.GegenKontoNummer == afaKonto.Kontonummer), (int)BuchungsartOptions.SteuerBuchungen, afaKonto,
                        this.verknuepfteBuchungen, progressChanged, cancel))
                {
                    checkStatus = false;
                }
               

                if (checkStatus &&
                    sbBuchungenBilanzBase != null &&
                    betrachtung == BetrachtungBilanz.Steuerbilanz &&
                   !CheckExistingAnlagBuchungBilanz(sbBuchungenBilanzBase,
                       BuchungBilanzTypen.HB2, afaKonto))
                {
                    checkStatus = false;
                }

                if (checkStatus &&
                    hbBuchungenBilanzBase != null &&
                    betrachtung == BetrachtungBilanz.Handelsbilanz &&
                     !CheckExistingAnlagBuchungBilanz(hbBuchungenBilanzBase,
                        BuchungBilanzTypen.HB1, afaKonto))
                {
                    checkStatus = false;
                }


                // Several asset accounts can share one Sachkonto; a later result can only turn
                // true into false. Example: true then false gives false, false then true stays
                // false.
                if (!konteStatus.ContainsKey(afaKonto.SachkontoId))
                {
                    konteStatus.Add(afaKonto.SachkontoId, checkStatus);
                }
                else
                {
                    bool status = false;
                    
                    konteStatus.TryGetValue(afaKonto.SachkontoId, out status);

                    if (status && !checkStatus)
                    {
                        konteStatus[afaKonto.SachkontoId] = checkStatus;
                    }
                }

            }

            return konteStatus;


        }

        /// <summary>
        /// Resolves a period by number and returns its stored completeness entry, running a check
        /// first if none exists.
        /// </summary>
        public AfaWerteSpeicher GetVollstaendigkeitsStatus(ManagerPool pool, uint zrNr)
        {
            AfaZeitraum zeitraum = mandant.ZeitraumCollection.GetZeitraumPerNummer((int)zrNr);

            if (zeitraum == null)
            {
                throw new Exception("Kein Zeitraum gefunden");
            }
            return GetVollstaendigkeitsStatus(pool, zeitraum.Beginn, zeitraum.Ende);
        }


        /// <summary>
        /// Reloads the client's value store before the lookup, so entries written by other calls or
        /// pools are seen.
        /// </summary>
        public AfaWerteSpeicher GetVollstaendigkeitsStatus(ManagerPool pool, DateTime start, DateTime ende)
        {
            AfaAfaWerteSpeicherManager werteSpeicherManager = pool.GetManager<AfaAfaWerteSpeicherManager>();
            mandant.WerteSpeicherCollection.RefreshWerteSpeicher(werteSpeicherManager.LoadMandantenWerteSpeicher<AfaWerteSpeicher>(mandant.Id, false));

            AfaWerteSpeicher ws = mandant.WerteSpeicherCollection.GetVollstaendigkeit(start, ende);

            // With no stored entry, the full check for the period end runs and writes one, then
            // the store is reloaded and searched again.
            if (ws == null)
            {
                // The key date is the period end, so the AfA period containing that date is
                // checked; with its own pool argument this call uses the caller's pool.
                CheckVollstaendigkeit(pool, ende, null);
                mandant.WerteSpeicherCollection.RefreshWerteSpeicher(werteSpeicherManager.LoadMandantenWerteSpeicher<AfaWerteSpeicher>(mandant.Id, false));
                ws = mandant.WerteSpeicherCollection.GetVollstaendigkeit(start, ende);
            }

            // Still missing means the check did not write an entry, for example because it was
            // cancelled.
            if (ws == null)
            {
                throw new Exception("Der Status konnte nicht geladen werden");
            }

            return ws;
        }

        /// <summary>
        /// Sets the stored completeness flag for a period given by number; a null pool or unknown
        /// number throws before anything is written.
        /// </summary>
        public void SetVollstaendigkeitStatus(ManagerPool pool, int zrNr, bool status)
        {
            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            AfaZeitraum zeitraum = mandant.ZeitraumCollection.GetZeitraumPerNummer(zrNr);

            if (zeitraum == null)
            {
                throw new Exception("Kein Zeitraum gefunden");
            }

            SetVollstaendigkeitStatus(pool, zeitraum, status);
        }

        /// <summary>
        /// Resolves the period containing the date and writes the flag through a pool opened on
        /// laufwerk and disposed afterwards.
        /// </summary>
        public void SetVollstaendigkeitStatus(DateTime stichtag, bool status)
        {
            AfaZeitraum zeitraum = mandant.ZeitraumCollection.GetZeitraumByDate(stichtag);

            if (zeitraum == null)
            {
                throw new Exception("Kein Zeitraum gefunden");
            }

            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                SetVollstaendigkeitStatus(pool, zeitraum, status);
            }
        }

        /// <summary>
        /// Upserts the completeness entry for the period given by its begin and end. The store is
        /// reloaded first so an existing entry is updated instead of adding a duplicate.
        /// </summary>
        public void SetVollstaendigkeitStatus(ManagerPool pool, AfaZeitraum zr, bool status)
        {
            AfaAfaWerteSpeicherManager werteSpeicherManager = pool.GetManager<AfaAfaWerteSpeicherManager>();
            mandant.WerteSpeicherCollection.RefreshWerteSpeicher(werteSpeicherManager.LoadMandantenWerteSpeicher<AfaWerteSpeicher>(mandant.Id, false));
            AfaWerteSpeicher ws = mandant.WerteSpeicherCollection.GetVollstaendigkeit(zr.Beginn, zr.Ende);

            // A new entry stores the period end as text in WertString and the flag in WertBool; an
            // existing entry has only its flag changed.
            if (ws == null)
            {
                ws = new AfaWerteSpeicher();
                ws.Mandant = mandant;
                ws.WertTyp = (short)AfaWerteSpeicherWerteTyp.AnlagVollstaendig;
                // ToShortDateString follows the current culture, so the stored text depends on the
                // culture the process runs under.
                ws.WertString = zr.Ende.ToShortDateString();
                ws.WertBool = status;
                werteSpeicherManager.InsertNew(ws);
            }
            else
            {
                ws.WertBool = status;
                werteSpeicherManager.UpdateExisting(ws);
            }
        }


        /// <summary>
        /// Runs every Fibu posting through an AfaBuchungsChecker prepared for the positions and
        /// posting type. It returns false as soon as CheckBuchung returns true for a posting or
        /// cancellation is seen, and returns true for an empty list.
        /// </summary>
        private bool CheckExistingAnlagBuchung(IEnumerable<AfaAccessFibuBuchung> buchungen, int buchungsart,
            AfaWgPositionCollection positionen, PsqlIdObjects verknuepfteBuchungen, ProgressChangedDelegate ProgressChanged, CancelDelegate CancellationPending)
        {
            AfaBuchungsChecker bc = new AfaBuchungsChecker(positionen, mandant, buchungsart, verknuepfteBuchungen);
            // InitializeBuchungen must run before the loop, because CheckBuchung works on what it
            // prepared from the positions.
            bc.InitializeBuchungen(positionen, null, ProgressChanged, CancellationPending);

            foreach (AfaAccessFibuBuchung buchung in buchungen)
            {
                if (CancellationPending != null && CancellationPending())
                {
                    return false;
                }

                if (bc.CheckBuchung(buchung))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks balance-base postings by key against the positions' HB or SB posting set; any
        /// other type returns true without looking at the postings.
        /// </summary>
        private bool CheckExistingAnlagBuchungBilanz(Dictionary<long, BuchungBilanzBase> buchungenBilanz,
            BuchungBilanzTypen buchungBilanztyp, AfaWgPositionCollection positionen, 
            ProgressChangedDelegate ProgressChanged, CancelDelegate CancellationPending)
        {
            if (buchungBilanztyp == BuchungBilanzTypen.HB1)
            {
                foreach (KeyValuePair<long, BuchungBilanzBase> b in buchungenBilanz)
                {
                    if (CancellationPending != null && CancellationPending())
                    {
                        return false;
                    }

                    // A null HB posting set fails at the first entry, while an empty dictionary
                    // returns true. Example: keys {10, 11} with only 10 in BuchungenHb return
                    // false at 11.
                    if (positionen.BuchungenHb == null ||
                        (positionen.BuchungenHb != null && !positionen.BuchungenHb.ExistsBuchungBilanz(b.Key)))
                    {
                        return false;
                    }
                }
            }
            else if (buchungBilanztyp == BuchungBilanzTypen.HB2)
            {
                foreach (KeyValuePair<long, BuchungBilanzBase> b in buchungenBilanz)
                {
                    if (CancellationPending != null && CancellationPending())
                    {
                        return false;
                    }

                    // HB2 postings whose account or contra account is a Sachkonto with function
                    // OrdKosten or AoKosten are skipped and never need a match.
                    if ((b.Value.Konto != null && ((b.Value.Konto as Sachkonto)?.Funktion == Kontenfunktionen.OrdKosten ||
                        (b.Value.Konto as Sachkonto)?.Funktion == Kontenfunktionen.AoKosten)) ||
                        (b.Value.GKonto != null && ((b.Value.GKonto as Sachkonto)?.Funktion == Kontenfunktionen.OrdKosten ||
                        (b.Value.GKonto as Sachkonto)?.Funktion == Kontenfunktionen.AoKosten)))
                    {
                        continue;
                    }

                    if (positionen.BuchungenSb == null ||
                        (positionen.BuchungenSb != null && !positionen.BuchungenSb.ExistsBuchungBilanz(b.Key)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same as the positions version, but the AfaBuchungsChecker is built from and initialized
        /// with a single asset account instead of positions.
        /// </summary>
        private bool CheckExistingAnlagBuchung(IEnumerable<AfaAccessFibuBuchung> buchungen, int buchungsart,
            AfaWgKonto konto, PsqlIdObjects verknuepfteBuchungen, ProgressChangedDelegate ProgressChanged, CancelDelegate CancellationPending)
        {
            AfaBuchungsChecker bc = new AfaBuchungsChecker(konto, mandant, buchungsart, verknuepfteBuchungen);
            bc.InitializeBuchungen(null, konto, ProgressChanged, CancellationPending);

            foreach (AfaAccessFibuBuchung buchung in buchungen)
            {
                if (CancellationPending != null && CancellationPending())
                {
                    return false;
                }

                if (bc.CheckBuchung(buchung))
                {
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Account version of the balance-base check, without cancellation. Only postings whose
        /// account or contra account id equals the asset account's Sachkonto id are tested against
        /// the account's own HB or SB set.
        /// </summary>
        private bool CheckExistingAnlagBuchungBilanz(Dictionary<long, BuchungBilanzBase> buchungenBilanz, 
            BuchungBilanzTypen buchungBilanztyp, AfaWgKonto konto) 
        {
            if (buchungBilanztyp == BuchungBilanzTypen.HB1)
            {
                foreach (KeyValuePair<long, BuchungBilanzBase> b in buchungenBilanz)
                {
                    // Postings of other accounts are ignored, so a dictionary loaded for many
                    // accounts can be passed unchanged.
                    if (b.Value.KontoId == konto.SachkontoId || b.Value.GKontoId == konto.SachkontoId)
                    {
                        if (!konto.BuchungenHb.ExistsBuchungBilanz(b.Key))
                        {
                            return false;
                        }
                    }
                }
            }
            else if (buchungBilanztyp == BuchungBilanzTypen.HB2)
            {
                foreach (KeyValuePair<long, BuchungBilanzBase> b in buchungenBilanz)
                {
                    if (b.Value.KontoId == konto.SachkontoId || b.Value.GKontoId == konto.SachkontoId)
                    {
                        // As in the positions version, HB2 postings touching an OrdKosten or
                        // AoKosten Sachkonto are skipped before the lookup.
                        if ((b.Value.Konto != null && ((b.Value.Konto as Sachkonto)?.Funktion == Kontenfunktionen.OrdKosten ||
                            (b.Value.Konto as Sachkonto)?.Funktion == Kontenfunktionen.AoKosten)) ||
                            (b.Value.GKonto != null && ((b.Value.GKonto as Sachkonto)?.Funktion == Kontenfunktionen.OrdKosten ||
                            (b.Value.GKonto as Sachkonto)?.Funktion == Kontenfunktionen.AoKosten)))
                        {
                            continue;
                        }

                        if (!konto.BuchungenSb.ExistsBuchungBilanz(b.Key))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// True only for accounts whose function is Bestandskonto or Verweiskonto; any other
        /// function returns false and a null account throws.
        /// </summary>
        public static bool IsValidVollstaendigkeitscheckkonto(Sachkonto skKto)
        {
            if (skKto == null)
            {
                throw new ArgumentNullException("skKto");
            }

            Kontenfunktionen kontenfunktion = skKto.Funktion;

            if (kontenfunktion == Kontenfunktionen.Bestandskonto || kontenfunktion == Kontenfunktionen.Verweiskonto)
            {
                return true;
            }

            return false;
        }

    }
}
