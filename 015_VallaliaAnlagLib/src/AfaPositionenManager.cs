/*
 * Builds the fixed-asset position collection for one client. The client can be given as a database
 * id, a client number, a stamm client record or an already loaded AfaMandant, and each
 * GetPositionen overload ends in the one taking an AfaMandant. That overload fills an
 * AfaWgPositionCollection in a fixed order: laws, positions, accounts with journal bookings,
 * assets, ESt assets, bookings, funding, parent links, IAB links and borrowed-capital interest,
 * writing a Trace line with each step's time. The sachkonten field is state shared across calls:
 * constructors set it, and the loaders replace it whenever an access client brings its own
 * Sachkonten. LoadEbilanzAnlagespiegel runs separately on a filled collection to compute the
 * E-Bilanz asset schedules.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.Rechnungswesen.Xbrl.Definition;
using Vallalia.Stamm;
using DrariRia;
using Vallalia.Ui;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaPositionenManager : WgPositionManager
    {
        /// <summary>
        /// Account master data kept by this manager. The constructors that take it set it, and
        /// GetPositionen overwrites it with the access client's Sachkonten whenever that value is
        /// not null.
        /// </summary>
        private Vallalia.Stamm.Konten sachkonten;

        private AfaVollstaendigkeitsChecker vollstChecker;

        /// <summary>Initialisiert eine neue Instanz der <see cref="T:Vallalia.Anlag.Lib.AfaPositionenManager" />-Klasse.</summary>
        /// <param name="laufwerk">Der Laufwerksbuchstabe.</param>
        public AfaPositionenManager(string laufwerk)
          : base(laufwerk)
        {
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                new AfaPositionenManager(pool);
            }
        }

        /// <summary>Initialisiert eine neue Instanz der <see cref="T:Vallalia.Anlag.Lib.AfaPositionenManager" />-Klasse.</summary>
        /// <param name="laufwerk">Der Laufwerksbuchstabe.</param>
        /// <param name="con">Otütldgbtm Ltrg<see cref="T:Vallalia.Data.VallaliaDbConnection" />-Klasse.</param>
        [Obsolete("Nicht mehr verwenden. Konstruktor mit ManagerPool verwenden", true)]
        public AfaPositionenManager(string laufwerk, VallaliaDbConnection con)
          : base(laufwerk, con)
        {
        }

        /// <summary>Initialisiert eine neue Instanz der <see cref="T:Vallalia.Anlag.Lib.AfaPositionenManager" />-Klasse.</summary>
        /// <param name="laufwerk">Der Laufwerksbuchstabe.</param>
        /// <param name="con">Otütldgbtm Ltrg<see cref="T:Vallalia.Data.VallaliaDbConnection" />-Klasse.</param>
        public AfaPositionenManager(string laufwerk, VallaliaDbConnection con, Vallalia.Stamm.Konten sachkonten)
          : this(laufwerk)
        {
            this.sachkonten = sachkonten;
        }

        /// <summary>Initialisiert eine neue Instanz der <see cref="T:Vallalia.Anlag.Lib.AfaPositionenManager" />-Klasse.</summary>
        /// <param name="pool">Der Manager pool.</param>
        public AfaPositionenManager(ManagerPool pool)
          : this(pool, (Vallalia.Stamm.Konten)null)
        {
        }

        /// <summary>Initialisiert eine neue Instanz der <see cref="T:Vallalia.Anlag.Lib.AfaPositionenManager" />-Klasse.</summary>
        /// <param name="pool">Der Manager pool.</param>
        public AfaPositionenManager(ManagerPool pool, Vallalia.Stamm.Konten sachkonten)
          : base(pool)
        {
            this.sachkonten = sachkonten;
        }

        /// <summary>
        /// This Obsolete attribute raises only a compiler warning. The overload forwards with
        /// konsolidiert false, so no operations are merged.
        /// </summary>
        [Obsolete("Überladung mit konsolidiert verwenden")]
        public AfaWgPositionCollection GetPositionen(
          long mandId,
          GliederungsdatenEnum datenToLoad)
        {
            // A zero id is rejected before any manager is asked for the client.
            if (mandId == 0L)
                throw new ArgumentException("mandId darf nicht 0 sein");
            new AfaWgPositionCollection();
            new List<AfaWirtschaftsgut>();
            this.GetManager<AfaGesetzeManager>();
            DrariRia.MandantManager manager = this.GetManager<DrariRia.MandantManager>();
            // Loads the client record by id and continues through the overload chain with
            // konsolidiert false.
            return this.GetPositionen(manager.LoadMandant<DrariRia.Mandant>(mandId), datenToLoad, false);
        }

        /// <summary>Gets the positions.</summary>
        /// <param name="pgMandant">The pg mandant.</param>
        /// <param name="accessMandant">The access mandant.</param>
        /// <param name="datenToLoad">The daten to load.</param>
        /// <returns></returns>
        [Obsolete("Überladung mit konsolidiert verwenden")]
        public AfaWgPositionCollection GetPositionen(
          DrariRia.Mandant pgMandant,
          AfaAccessMandant accessMandant,
          GliederungsdatenEnum datenToLoad)
        {
            return this.GetPositionen(pgMandant, accessMandant, datenToLoad, false);
        }

        [Obsolete("Überladung mit konsolidiert verwenden")]
        public AfaWgPositionCollection GetPositionen(
          DrariRia.Mandant pgMandant,
          GliederungsdatenEnum datenToLoad)
        {
            return this.GetPositionen(pgMandant, datenToLoad, false);
        }

        [Obsolete("Überladung mit konsolidiert verwenden")]
        public AfaWgPositionCollection GetPositionen(
          int mandNr,
          GliederungsdatenEnum datenToLoad)
        {
            return this.GetPositionen(mandNr, datenToLoad, false);
        }

        [Obsolete("Überladung mit konsolidiert verwenden")]
        public AfaWgPositionCollection GetPositionen(
          Vallalia.Stamm.Mandant vbMandant,
          GliederungsdatenEnum datenToLoad)
        {
            return this.GetPositionen(vbMandant, datenToLoad, false);
        }

        /// <summary>
        /// Virtual, so a derived class can supply a different AfaMandantManager. The overloads that
        /// load an AfaMandant through the manager obtain it here.
        /// </summary>
        protected virtual AfaMandantManager GetAfaMandantManager() => this.GetManager<AfaMandantManager>();

        public AfaWgPositionCollection GetPositionen(
          long mandId,
          GliederungsdatenEnum datenToLoad,
          bool konsolidiert)
        {
            // Same check as the obsolete id overload: zero ends the call with an
            // ArgumentException.
            if (mandId == 0L)
                throw new ArgumentException("mandId darf nicht 0 sein");
            new AfaWgPositionCollection();
            new List<AfaWirtschaftsgut>();
            this.GetManager<AfaGesetzeManager>();
            DrariRia.MandantManager manager = this.GetManager<DrariRia.MandantManager>();
            // Passes the caller's konsolidiert on, which finally decides whether the AfaMandant
            // overload merges the operations' positions.
            return this.GetPositionen(manager.LoadMandant<DrariRia.Mandant>(mandId), datenToLoad, konsolidiert);
        }

        public AfaWgPositionCollection GetPositionen(
          DrariRia.Mandant pgMandant,
          AfaAccessMandant accessMandant,
          GliederungsdatenEnum datenToLoad,
          bool konsolidiert)
        {
            // Supplies null accounts, which LoadAfaMandant then receives unchanged.
            return this.GetPositionen(pgMandant, accessMandant, datenToLoad, konsolidiert, (Sachkonten)null);
        }

        /// <summary>Gets the positions.</summary>
        /// <param name="pgMandant">The pg mandant.</param>
        /// <param name="accessMandant">The access mandant.</param>
        /// <param name="datenToLoad">The daten to load.</param>
        /// <returns></returns>
        public AfaWgPositionCollection GetPositionen(
          DrariRia.Mandant pgMandant,
          AfaAccessMandant accessMandant,
          GliederungsdatenEnum datenToLoad,
          bool konsolidiert,
          Sachkonten pgSachkonten)
        {
            // DateTime.MinValue goes on as the key date that LoadAfaMandant receives.
            return this.GetPositionen(pgMandant, accessMandant, datenToLoad, konsolidiert, pgSachkonten, DateTime.MinValue);
        }

        /// <summary>Gets the positions.</summary>
        /// <param name="pgMandant">The pg mandant.</param>
        /// <param name="accessMandant">The access mandant.</param>
        /// <param name="datenToLoad">The daten to load.</param>
        /// <returns></returns>
        public AfaWgPositionCollection GetPositionen(
          DrariRia.Mandant pgMandant,
          AfaAccessMandant accessMandant,
          GliederungsdatenEnum datenToLoad,
          bool konsolidiert,
          Sachkonten pgSachkonten,
          DateTime stichtag)
        {
            if (pgMandant == null)
                throw new ArgumentNullException(nameof(pgMandant));
            AfaMandantManager afaMandantManager = this.GetAfaMandantManager();
            // Accounts from the access client take precedence over the value held in the field.
            // With no access client, or one without accounts, the earlier value stays.
            if (accessMandant != null && accessMandant.Sachkonten != null)
                this.sachkonten = accessMandant.Sachkonten;
            // Combines the database client, the access client, the given accounts and the key date
            // into one AfaMandant.
            AfaMandant pgmandant = afaMandantManager.LoadAfaMandant(pgMandant, accessMandant, 0U, Guid.Empty, Guid.Empty, pgSachkonten, stichtag);
            // Must be set before the final overload runs, because that overload reads
            // ShowKonsolidiert to decide whether to load and merge the operations.
            pgmandant.ShowKonsolidiert = konsolidiert;
            return this.GetPositionen(pgmandant, datenToLoad);
        }

        public AfaWgPositionCollection GetPositionen(
          DrariRia.Mandant pgMandant,
          GliederungsdatenEnum datenToLoad,
          bool konsolidiert)
        {
            if (pgMandant == null)
                throw new ArgumentNullException(nameof(pgMandant));
            // No access client is available here, so the AfaMandant is loaded without access-side
            // data.
            return this.GetPositionen(pgMandant, (AfaAccessMandant)null, datenToLoad, konsolidiert);
        }

        public AfaWgPositionCollection GetPositionen(
          int mandNr,
          GliederungsdatenEnum datenToLoad,
          bool konsolidiert)
        {
            // Without a key date the number overload uses DateTime.MinValue, as the record-based
            // chain does.
            return this.GetPositionen(mandNr, datenToLoad, konsolidiert, DateTime.MinValue);
        }

        public AfaWgPositionCollection GetPositionen(
          int mandNr,
          GliederungsdatenEnum datenToLoad,
          bool konsolidiert,
          DateTime stichtag)
        {
            // Only zero is rejected. The cast to uint below turns a negative number into a large
            // one; for example, -1 becomes 4294967295.
            if (mandNr == 0)
                throw new ArgumentException("mandNr darf nicht 0 sein");
            // The stamm client is read for the given drive. A null result throws before any
            // database lookup.
            Vallalia.Stamm.Mandant mandant = MandantenManager.GetMandant(this.Laufwerk, (uint)mandNr);
            if (mandant == null)
                throw new Exception(string.Format("Der Mandant mit der Nummer {0} konnte nicht geladen werden", mandNr));
            AfaMandantManager afaMandantManager = this.GetAfaMandantManager();
            // FindMandant maps the client number to the database id. Zero or a negative id counts
            // as not found and throws.
            long mandantId = afaMandantManager.FindMandant(mandNr);
            if (mandantId <= 0L)
                throw new Exception(string.Format("Der Mandant mit der Nummer {0} konnte nicht in den Postgre gefunden werden", mandNr));
            // The access-side view is built from the stamm client and the drive, then passed
            // together with the key date into LoadAfaMandant.
            AfaAccessMandant convertedAccessMandant = AccessDataManager.GetConvertedAccessMandant(mandant, this.Laufwerk, false);
            AfaMandant afaMandant = afaMandantManager.LoadAfaMandant(mandantId, convertedAccessMandant, 0U, stichtag, Guid.Empty, Guid.Empty);
            afaMandant.ShowKonsolidiert = konsolidiert;
            return this.GetPositionen(afaMandant, datenToLoad);
        }

        public AfaWgPositionCollection GetPositionen(
          Vallalia.Stamm.Mandant vbMandant,
          GliederungsdatenEnum datenToLoad,
          bool konsolidiert)
        {
            new AfaWgPositionCollection();
            this.GetManager<AfaGesetzeManager>().LoadGesetze();
            AfaMandantManager afaMandantManager = this.GetAfaMandantManager();
            // The number is cast to int for the lookup. In this overload only an id of exactly
            // zero counts as not found.
            long mandantId = afaMandantManager.FindMandant((int)vbMandant.Nummer);
            if (mandantId == 0L)
                throw new Exception(string.Format("Der Mandant mit der Nummer {0} konnte nicht in den Postgre gefunden werden", vbMandant.Nummer));
            AfaAccessMandant convertedAccessMandant = AccessDataManager.GetConvertedAccessMandant(vbMandant, this.Laufwerk, false);
            // Unlike the number overload, this call passes no key date.
            AfaMandant afaMandant = afaMandantManager.LoadAfaMandant(mandantId, convertedAccessMandant, 0U, Guid.Empty, Guid.Empty);
            afaMandant.ShowKonsolidiert = konsolidiert;
            return this.GetPositionen(afaMandant, datenToLoad);
        }

        public AfaWgPositionCollection GetPositionen(
          AfaMandant afaMandant,
          GliederungsdatenEnum datenToLoad)
        {
            // Each step below restarts the stopwatch, so every Trace line shows that step's own
            // milliseconds and not a running total.
            if (afaMandant == null)
                throw new ArgumentNullException(nameof(afaMandant));
            Stopwatch stopwatch = Stopwatch.StartNew();
            AfaWgPositionCollection res = new AfaWgPositionCollection();
            AfaGesetzeManager manager = this.GetManager<AfaGesetzeManager>();
            // The law collection loaded here is reused for the AfA types of each position and for
            // both asset lists.
            AfaAfaGesetzCollection afaGesetzCol = manager.LoadGesetze();
            Trace.TraceInformation("Gesetze/AfA-Arten geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            res.AddRange(this.LoadAfaWgPositionen<AfaWgPosition>(afaMandant.Id, false));
            Trace.TraceInformation("Positionen geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            // Each position receives the AfA types that LoadPositionAfaArten selects for it from
            // the loaded laws.
            foreach (AfaWgPosition pos in res)
            {
                foreach (AfaAfaArt loadPositionAfaArt in manager.LoadPositionAfaArten(pos, afaGesetzCol))
                    pos.AddAfaArt(loadPositionAfaArt);
            }
            // Loads the allowed special depreciations with an empty id array and the current time,
            // attaches them to res, and then completes the properties of each entry one at a time.
            res.AddErlaubteSonderafas(this.GetManager<AfaArtErlaubteSAfaManager>().LoadList<AfaAfaArtErlaubteSAfa>(new long[0], DateTime.Now));
            foreach (AfaAfaArtErlaubteSAfa erlaubteSonderafa in res.GetErlaubteSonderafas())
                this.GetManager<AfaArtErlaubteSAfaManager>().LoadAllProperties((AfaArtErlaubteSAfa)erlaubteSonderafa, false);
            // Refreshes the shared accounts from the access client before the accounts are loaded,
            // as the record-based overload does.
            if (afaMandant.AfaAccessMandant != null && afaMandant.AfaAccessMandant.Sachkonten != null)
                this.sachkonten = afaMandant.AfaAccessMandant.Sachkonten;
            // The journal bookings are grouped by balance type and then by a long key, and that
            // map is handed to LoadWgKonten.
            this.LoadWgKonten(res, afaMandant, this.LoadJvzBuchungBilanz(this.Pool, afaMandant));
            Trace.TraceInformation("Konten geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            // An access client is expected to carry a non-null JvzBuchungen list. With no bookings
            // the whole nested loop is skipped.
            if (afaMandant.AfaAccessMandant != null && afaMandant.AfaAccessMandant.JvzBuchungen.Count > 0)
            {
                foreach (AfaWgKonto konto in res.Konten)
                {
                    foreach (AfaAccessFibuBuchung jvzBuchung in afaMandant.AfaAccessMandant.JvzBuchungen)
                    {
                        // An account receives each booking where it appears as the account or as
                        // the counter-account. A booking on 0200 against 1200 lands on both
                        // accounts if both exist. A booking that has 0200 on both sides is added
                        // only once, because of the OR.
                        if (konto.Kontonummer == jvzBuchung.KontoNummer || konto.Kontonummer == jvzBuchung.GegenKontoNummer)
                            konto.AddJvzBuchung(jvzBuchung);
                    }
                }
            }
            // Loads the assets in the scope datenToLoad asks for, using the laws loaded above.
            this.LoadWgListe(res, datenToLoad, afaGesetzCol, afaMandant);
            Trace.TraceInformation("Wirtschaftsgüter geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            this.LoadWgEstBereiche(res);
            Trace.TraceInformation("Bereiche geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            this.LoadEStWgListe(res, datenToLoad, afaGesetzCol, afaMandant);
            Trace.TraceInformation("ESt-Wirtschaftsgüter geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            // Bookings are skipped only for WirtschaftsgutOhneBuchungen; the Trace line is still
            // written, with near-zero time.
            if (datenToLoad != GliederungsdatenEnum.WirtschaftsgutOhneBuchungen)
                this.LoadBuchungen(res, afaMandant);
            Trace.TraceInformation("Buchungen geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            // Funding is loaded for every data scope, including the one without bookings.
            this.LoadFoerdermittel(res, afaMandant);
            Trace.TraceInformation("Fördermittel geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            foreach (AfaWirtschaftsgut wirtschaftsgut in res.Wirtschaftsgueter)
            {
                // Each asset is tied back to the client and its access view so that it can be
                // evaluated on its own later.
                wirtschaftsgut.StammMandant = afaMandant;
                wirtschaftsgut.AccessMandant = afaMandant.AfaAccessMandant;
                // An asset with a parent is added as a pool child only if the parent is in the
                // same collection and the asset is not freigestellt. After the link is made, the
                // Changed flags are reset so that building the structure while loading does not
                // leave the asset flagged as modified.
                if (wirtschaftsgut.ParentWgId > 0L)
                {
                    AfaWirtschaftsgut wirtschaftsgut1 = res.FindWirtschaftsgut(wirtschaftsgut.ParentWgId);
                    if (wirtschaftsgut1 != null && !wirtschaftsgut.IsFreigestellt)
                    {
                        IStichtagZuordnung stichtagZuordnung = new StichtagZuordnung<AfaWirtschaftsgut>();
                        stichtagZuordnung.Eigenschaft = (BaseObject)wirtschaftsgut;
                        ((AfaWirtschaftsgut)stichtagZuordnung.Eigenschaft).StammMandant = wirtschaftsgut.StammMandant;
                        stichtagZuordnung.Changed = false;
                        wirtschaftsgut1.AddAfaChildWg((StichtagZuordnung<AfaWirtschaftsgut>)stichtagZuordnung);
                        ((BaseObject)wirtschaftsgut).Changed = false;
                    }
                }
                // Runs for every asset, whether or not it has a parent; the Trace line calls this
                // step the 1:1 calculation.
                wirtschaftsgut.CheckSetSrGleichHr();
            }
            Trace.TraceInformation("1:1 Berechunung und Pool-Kinder geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            // ESt assets are linked to parents from the asset list in the same way, but without
            // the freigestellt check and without CheckSetSrGleichHr.
            foreach (AfaWirtschaftsgut estWirtschaftsguter in res.EStWirtschaftsgueter)
            {
                estWirtschaftsguter.StammMandant = afaMandant;
                estWirtschaftsguter.AccessMandant = afaMandant.AfaAccessMandant;
                if (estWirtschaftsguter.ParentWgId > 0L)
                {
                    AfaWirtschaftsgut wirtschaftsgut = res.FindWirtschaftsgut(estWirtschaftsguter.ParentWgId);
                    if (wirtschaftsgut != null)
                    {
                        IStichtagZuordnung stichtagZuordnung = new StichtagZuordnung<AfaWirtschaftsgut>();
                        stichtagZuordnung.Eigenschaft = (BaseObject)estWirtschaftsguter;
                        ((AfaWirtschaftsgut)stichtagZuordnung.Eigenschaft).StammMandant = estWirtschaftsguter.StammMandant;
                        stichtagZuordnung.Changed = false;
                        wirtschaftsgut.AddAfaChildWg((StichtagZuordnung<AfaWirtschaftsgut>)stichtagZuordnung);
                        ((BaseObject)estWirtschaftsguter).Changed = false;
                    }
                }
            }
            // Sets the client on the collection before the IAB and interest data are attached.
            res.SetMandant(afaMandant);
            this.LoadIabVernuepfungen(res, afaMandant);
            Trace.TraceInformation("IAB-Verknüpfungen geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            this.LoadFremdkapitalzinsen(res, afaMandant);
            Trace.TraceInformation("Fremdkapitalzinsen geladen in {0}", stopwatch.ElapsedMilliseconds);
            stopwatch = Stopwatch.StartNew();
            // Consolidation happens only for a head operation with ShowKonsolidiert set. Each
            // operation is loaded through the full chain with konsolidiert true and merged into
            // res, so an operation that is itself a head operation recurses further.
            if (afaMandant.IsHauptbetrieb && afaMandant.ShowKonsolidiert)
            {
                foreach (DrariRia.Mandant betrieb in afaMandant.Betriebe)
                {
                    AfaWgPositionCollection betriebPositionen = this.GetPositionen(betrieb, datenToLoad, true);
                    res.MergePositions(betriebPositionen);
                }
                Trace.TraceInformation("Konsolidierung geladen in {0}", stopwatch.ElapsedMilliseconds);
            }
            return res;
        }

        private Dictionary<BuchungBilanzTypen, Dictionary<long, List<BuchungBilanz>>> LoadJvzBuchungBilanz(
          ManagerPool pool,
          AfaMandant afaMandant)
        {
            // Delegates to the helper, which returns the journal bookings grouped by balance type
            // and key.
            return AfaBuchungBilanzFibuHelper.CheckLoadJvzBuchungen(pool, afaMandant);
        }

        public void LoadEbilanzAnlagespiegel(AfaWgPositionCollection col, AfaMandant m)
        {
            if (m == null)
                throw new ArgumentNullException(nameof(m));
            // With no current period, only a warning is logged and col stays unchanged. The same
            // holds when the period has no base fiscal year.
            if (m.AktuellerAfaZeitraum == null)
            {
                VallaliaAnlagLogger.LogWarning("LoadEbilanzAnlagespiegel: Kann nicht geladen werden. Kein AktuellerAfaZeitraum vorhanden");
            }
            else
            {
                if (m.AktuellerAfaZeitraum.BasisWirtschaftsjahr == null)
                {
                    VallaliaAnlagLogger.LogWarning("LoadEbilanzAnlagespiegel: Kann nicht geladen werden. Kein BasisWirtschaftsjahr vorhanden");
                }
                else
                {
                    // The E-Bilanz version is raised to at least V4, so a fiscal year stored with
                    // V3 is computed with the V4 names.
                    EBilanzVersionen version = m.AktuellerAfaZeitraum.BasisWirtschaftsjahr.EBilanzVersion;
                    if (version < EBilanzVersionen.V4)
                        version = EBilanzVersionen.V4;
                    XBRLNames xbrlNames = XBRLNames.GetXbrlNames(this.Laufwerk, version);
                    AfaEBilanzAnlagespiegel eBilanzAnlagespiegel = new AfaEBilanzAnlagespiegel();
                    if (m.AktuellerAfaZeitraum == null)
                        return;
                    if (m.AktuellerAfaZeitraum.BasisWirtschaftsjahr == null)
                        return;
                    // Para4Abs1 gets only the tax-balance schedule. Every other method of profit
                    // determination gets both the commercial and the tax schedule, computed from
                    // the same names and collection.
                    if (m.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null && m.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs1)
                    {
                        col.EBilanzAnlagespiegelSb = eBilanzAnlagespiegel.CalculateAnlagespiegel(xbrlNames, m, col, BuchungBilanzTypen.Steuerbilanz);
                    }
                    else
                    {
                        col.EBilanzAnlagespiegelHb = eBilanzAnlagespiegel.CalculateAnlagespiegel(xbrlNames, m, col, BuchungBilanzTypen.Handelsbilanz);
                        col.EBilanzAnlagespiegelSb = eBilanzAnlagespiegel.CalculateAnlagespiegel(xbrlNames, m, col, BuchungBilanzTypen.Steuerbilanz);
                    }
                    // Runs after the schedules are assigned, so it sees the results just computed.
                    col.SetQuerrechnungsFehler();
                }
            }
        }

        private void LoadFoerdermittel(AfaWgPositionCollection col, AfaMandant afamandant)
        {
            // All funding of the client is read in one call, keyed by asset id. Only the main
            // asset list is served, and assets without an entry stay unchanged.
            Dictionary<long, List<AfaAfaWgFoerdermittel>> wirtschaftsgutFoerderMittel = this.GetManager<AfaAfaWgFoerdermittelManager>().LoadMandantenWirtschaftsgutFoerderMittel(afamandant.Id);
            List<AfaAfaWgFoerdermittel> wgFoerdermittels = (List<AfaAfaWgFoerdermittel>)null;
            foreach (AfaWirtschaftsgut wirtschaftsgut in col.Wirtschaftsgueter)
            {
                if (wirtschaftsgutFoerderMittel.TryGetValue(wirtschaftsgut.Id, out wgFoerdermittels))
                    wirtschaftsgut.AddFoerdermittelRange(wgFoerdermittels);
            }
        }

        /// <summary>
        /// The token defaults to none; GetPositionen calls this method without one, so the
        /// cancellation checks never throw on that path.
        /// </summary>
        private void LoadBuchungen(
          AfaWgPositionCollection col,
          AfaMandant afaMandant,
          CancellationToken cancellationToken = default (CancellationToken))
        {
            AfaAfaBuchungManager manager1 = this.GetManager<AfaAfaBuchungManager>();
            AfaAfaBuchungEstManager manager2 = this.GetManager<AfaAfaBuchungEstManager>();
            AfaBuchungBilanzBaseManager bilanzBuchungManager = this.GetManager<AfaBuchungBilanzBaseManager>();
            // The asset ids are copied into a list. If the list is empty nothing is loaded, both
            // maps stay null, and the two booking blocks are skipped.
            List<long> loadIds = new List<long>(col.WirtschaftsgueterIds);
            Dictionary<long, List<AfaBuchung>> dictionary1 = (Dictionary<long, List<AfaBuchung>>)null;
            Dictionary<long, List<AfaBuchungEStG>> dictionary2 = (Dictionary<long, List<AfaBuchungEStG>>)null;
            if (loadIds.Count > 0)
            {
                cancellationToken.ThrowIfCancellationRequested();
                dictionary1 = manager1.LoadBuchungen(loadIds, false, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                dictionary2 = manager2.LoadBuchungen(loadIds, false, cancellationToken);
            }
            // Commercial bookings are keyed by asset id. They are given to both asset lists and
            // also recorded in the collection's overall list through FillAllBuchungenHb.
            if (dictionary1 != null && dictionary1.Count > 0)
            {
                List<AfaBuchung> afaBuchungs;
                foreach (AfaWirtschaftsgut wirtschaftsgut in col.Wirtschaftsgueter)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (dictionary1.TryGetValue(wirtschaftsgut.Id, out afaBuchungs))
                    {
                        wirtschaftsgut.AddRangeAfaBuchungHb(afaBuchungs);
                        col.FillAllBuchungenHb(wirtschaftsgut, afaBuchungs);
                    }
                }
                foreach (AfaWirtschaftsgut estWirtschaftsguter in col.EStWirtschaftsgueter)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (dictionary1.TryGetValue(estWirtschaftsguter.Id, out afaBuchungs))
                    {
                        estWirtschaftsguter.AddRangeAfaBuchungHb(afaBuchungs);
                        col.FillAllBuchungenHb(estWirtschaftsguter, afaBuchungs);
                    }
                }
            }
            // Tax bookings follow the same pattern, going into the Sb side of each asset and of
            // the collection.
            if (dictionary2 != null && dictionary2.Count > 0)
            {
                List<AfaBuchungEStG> afaBuchungEStGs;
                foreach (AfaWirtschaftsgut wirtschaftsgut in col.Wirtschaftsgueter)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (dictionary2.TryGetValue(wirtschaftsgut.Id, out afaBuchungEStGs))
                    {
                        wirtschaftsgut.AddRangeAfaBuchungSb(afaBuchungEStGs);
                        col.FillAllBuchungenSb(wirtschaftsgut, afaBuchungEStGs);
                    }
                }
                foreach (AfaWirtschaftsgut estWirtschaftsguter in col.EStWirtschaftsgueter)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (dictionary2.TryGetValue(estWirtschaftsguter.Id, out afaBuchungEStGs))
                    {
                        estWirtschaftsguter.AddRangeAfaBuchungSb(afaBuchungEStGs);
                        col.FillAllBuchungenSb(estWirtschaftsguter, afaBuchungEStGs);
                    }
                }
            }
            // Documents are fetched with one call per main asset, using the ids of that asset's
            // balance bookings; ESt assets are not included.
            foreach (AfaWirtschaftsgut wirtschaftsgut in col.Wirtschaftsgueter)
            {
                cancellationToken.ThrowIfCancellationRequested();
                wirtschaftsgut.RefreshBilanzBuchungDokumenteRange(bilanzBuchungManager.LoadBuchungDokumente(wirtschaftsgut.GetWirtschaftsgutBilanzBuchungsIds(), cancellationToken));
            }
        }

        /// <summary>Loads the iab vernuepfungen.</summary>
        /// <param name="col">The col.</param>
        private void LoadIabVernuepfungen(
          AfaWgPositionCollection col,
          AfaMandant afaMandant,
          CancellationToken cancellationToken = default (CancellationToken))
        {
            // Loads the IAB entries of the client into the collection, then links them in two
            // passes.
            AfaAfaWirtschaftsgutIabManager manager = this.GetManager<AfaAfaWirtschaftsgutIabManager>();
            col.IabCollection.AddRange(manager.GetWirtschaftsgutIabCollection(afaMandant, false, cancellationToken));
            AfaWirtschaftsgut afaWirtschaftsgut = (AfaWirtschaftsgut)null;
            // Each entry whose asset is in the collection is linked in both directions. IabAdded
            // and Changed are then reset so that the links made while loading do not count as
            // edits. Entries without a matching asset stay unlinked.
            foreach (AfaAfaWirtschaftsgutAfaIab iab in col.IabCollection)
            {
                cancellationToken.ThrowIfCancellationRequested();
                afaWirtschaftsgut = col.FindWirtschaftsgut(iab.WirtschaftsgutId);
                if (afaWirtschaftsgut != null)
                {
                    iab.AfaWirtschaftsgut = afaWirtschaftsgut;
                    afaWirtschaftsgut.IabXwgCollection.Add(iab);
                    afaWirtschaftsgut.IabAdded = false;
                    ((BaseObject)afaWirtschaftsgut).Changed = false;
                }
            }
            // This second pass starts only after the first loop has linked every entry. Each entry
            // then receives all entries of the collection that share its IabId.
            foreach (AfaAfaWirtschaftsgutAfaIab iab in col.IabCollection)
            {
                cancellationToken.ThrowIfCancellationRequested();
                iab.AddSisterWirtschaftsgueter(col.IabCollection.GetIabWgs(iab.IabId));
            }
        }

        /// <summary>Loads the fremdkapitalzinsen.</summary>
        /// <param name="col">The col.</param>
        /// <param name="afaMandant">The afa mandant.</param>
        private void LoadFremdkapitalzinsen(AfaWgPositionCollection col, AfaMandant afaMandant)
        {
            // Interest collections are read once per client and keyed by asset id. Keys with no
            // matching asset in col are skipped, and each matching asset has its collection
            // appended to WgFremdkapitalZinsenCol.
            Dictionary<long, AfaAfaWgFkZinsenCollection> wgFkZinsenCollection = this.GetManager<AfaAfaWgFremdkapitalzinsenManager>().LoadMandantenWgFkZinsenCollection(afaMandant, false);
            AfaWirtschaftsgut wirtschaftsgut = (AfaWirtschaftsgut)null;
            AfaAfaWgFkZinsenCollection fkZinsenCollection = (AfaAfaWgFkZinsenCollection)null;
            foreach (KeyValuePair<long, AfaAfaWgFkZinsenCollection> keyValuePair in wgFkZinsenCollection)
            {
                wirtschaftsgut = col.FindWirtschaftsgut(keyValuePair.Key);
                if (wirtschaftsgut != null && wgFkZinsenCollection.TryGetValue(wirtschaftsgut.Id, out fkZinsenCollection))
                    wirtschaftsgut.WgFremdkapitalZinsenCol.AddRange(fkZinsenCollection);
            }
        }
    }
}
