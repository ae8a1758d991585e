/*
 * Bridges bookings and account balances between the older program's Access data ("VB") and the PG
 * database, as a partial class on top of BuchungBilanzManager. Its static check compares, for the
 * fiscal year around a date, the VB account balances (minus profit-distribution bookings) with the
 * PG balances and answers whether a VB import is needed, with null when the periods cannot be
 * matched. Another static method starts the external Fibu runs for VB periods whose values are not
 * yet transferred. An instance method re-checks cost-centre flags on imported PG bookings and
 * saves the changed ones per fiscal year in a transaction. Small helpers build Access table names,
 * map VB account numbers to PG ids, forward Access booking loads and take a per-user lock on a
 * mandant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Vallalia.Connector.VallaliaDbConn;
using Vallalia.Data;
using Vallalia.DataContext.OS;
using Vallalia.Fibu;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Security;
using Vallalia.Stamm;
using DrariRia;
using Vallalia.Util;
using Kontenrahmen = Vallalia.Stamm.Kontenrahmen;

namespace Vallalia.Rechnungswesen
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed partial class AccessBuchungManager : BuchungBilanzManager
    {
        /// <summary>
        /// The reference is readonly, so the dictionary is created once per instance and shared by
        /// all calls on it; only its entries can change.
        /// </summary>
        private readonly Dictionary<ImportNextInsertNumberKey, long> importNextNumbers = new Dictionary<ImportNextInsertNumberKey, long>();

        /// <summary>
        /// Passes the drive path to the base class, which builds its own context from it; the other
        /// constructor takes an existing ManagerPool instead.
        /// </summary>
        public AccessBuchungManager(string laufwerk) : base(laufwerk)
        { }

        /// <param name="managerPool">
        /// Der ManagerPool in dem alle weiteren internen Manager(Sachkonten, Debitoren, usw.) auch angelegt werden.
        /// </param>
        public AccessBuchungManager(ManagerPool managerPool) : base(managerPool)
        { }

        /// <summary>
        /// Returns the same fixed text on every call; it is a constant label and is never computed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string OposeBelegNrForEmptyBelege
        {
            get { return "Ü-Vorpr-o-Bel"; }
        }

        /// <summary>
        /// Takes a read-only shared lock on the PG mandant named by settings.PgMandantId, keyed by
        /// the current user's name.
        /// </summary>
        public ObjectLock GetLock(ImportExportBaseSettings settings)
        {
            // A null settings is rejected at once, before any authentication lookup.
            if (settings == null)
                throw new ArgumentNullException("settings");

            // In Debug authentication mode the user is read without the drive; otherwise it is
            // read for this manager's Laufwerk with false as the second argument.
            IAccount account = null;
            if (AuthContext.Mode == AuthenticationMode.Debug)
                account = AuthContext.GetAuthenticatedUser();
            else
                account = AuthContext.GetAuthenticatedUser(Laufwerk, false);

            // Falls back to the Windows user name when no account or no account name is available,
            // so the lock id is never taken from an empty account name.
            string lockId = account != null && !string.IsNullOrEmpty(account.Name) ? account.Name : Environment.UserName;
            // The trailing false and the lock type are passed through unchanged to
            // ObjectLockController, which owns the lock.
            return ObjectLockController.GetLock(Pool, settings.PgMandantId, ObjectLockType.ReadOnlySharedLock, lockId, false);
        }

        /// <summary>
        /// prüft ob ein Vorprogrammimport (Kontenwerte) nötig ist, dann return true, oder nicht, dann return false.
        /// Wenn die Frage nicht sicher beantwortet werden kann oder ein Fehler aufgetreten ist, dann return null.
        /// <para>
        /// der Vergleich ist z.b. nötig, weil es sein kann das nachträglich im VB Manuelle Buchungen vorgenommen,
        /// beim abschluss aber vergessen wurden.
        /// </para>
        /// </summary>
        public static bool? RequiredVbImportKontenwerte(string laufwerk, long mandantPgId, uint mandantVbNr, DateTime stichtag)
        {
            // Empty drive or zero ids are caller errors and throw, unlike the data checks below,
            // which answer null.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

            if (mandantPgId == 0)
                throw new ArgumentException("Keine Mandanten-Id angegeben.", "mandantPgId");

            if (mandantVbNr == 0)
                throw new ArgumentException("Kein VB Mandantennummer angegeben.", "mandantVbNr");

            // All decisions are logged at Information level with their return value, so a trace
            // listener shows why true, false or null was chosen.
            TraceSource traceSourceRet = new TraceSource("RequiredVbImportKontenwerte");
            traceSourceRet.Switch.Level = SourceLevels.Information;

            Dictionary<ulong, long> ktoNrMapping = null;
            Dictionary<long, ulong> pgKtoIdKontoNrMapping = null;

            #region BeforeLoadBuchungswerteEventMethode, für Leserechten im PG vermutlich nicht notwendig aber so wie in der App

            // Handler for the manager's BeforeLoadBuchungswerte event: it adds every booking code
            // except BfuE and Unbekannt, and for Handel and Steuer every value marker except
            // Unbekannt and TTV. Existing entries are left alone, so nothing is added twice.
            void BeforeLoadBuchungswerteEventMethode(object sender, BeforeLoadBuchungswerteEventArgs nr)
            {
                foreach (Buchungscodes code in Enum.GetValues(typeof(Buchungscodes)))
                {
                    switch (code)
                    {
                        case Buchungscodes.BfuE:
                        case Buchungscodes.Unbekannt:
                            break;
                        default:
                            if (!nr.Buchungscodes.Contains(code))
                                nr.Buchungscodes.Add(code);
                            break;
                    }
                }
                foreach (BuchungBilanzTypen art in new[] {BuchungBilanzTypen.Handel, BuchungBilanzTypen.Steuer})
                {
                    if (!nr.BuchungswertKennzeichen.ContainsKey(art))
                        nr.BuchungswertKennzeichen.Add(art, Enum.GetValues(typeof(BuchungswertKennzeichen))
                            .OfType<BuchungswertKennzeichen>()
                            .Where(x => x != BuchungswertKennzeichen.Unbekannt
                                        && x != BuchungswertKennzeichen.TTV)
                            .ToList());
                }
            }

            #endregion

            // The pool, the manager and the connection pool are all in using blocks, so each early
            // return below disposes them.
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                using (BuchungBilanzManager manager = new BuchungBilanzManager(pool))
                {
                    // Subscribed before any load on this manager is made.
                    manager.BeforeLoadBuchungswerte += BeforeLoadBuchungswerteEventMethode;
                    using (VallaliaConnectionPool orgPgMandCon = new VallaliaConnectionPool(laufwerk))
                    {
                        // Picks the first PG fiscal year whose start and end enclose the date,
                        // both bounds inclusive; without one the answer is null.
                        var pgWj = pool.GetManager<WirtschaftsjahrManager>()
                            .LoadMandantWirtschaftsjahre(mandantPgId, false).Values
                            .FirstOrDefault(x => x.Beginndatum <= stichtag && x.Endedatum >= stichtag);
                        if (pgWj == null)
                        {
                            traceSourceRet.TraceInformation("Required-VB-Imp: WJ Pg existiert nicht (ret:null)");
                            return null;
                        }

                        // The VB mandant is looked up by its number on the organisation
                        // connection; if it is missing nothing can be compared.
                        var vbMand = MandantenManager.LoadMandant<Mandant>(orgPgMandCon.GetOrg(), mandantVbNr);
                        if (vbMand == null)
                        {
                            traceSourceRet.TraceInformation("Required-VB-Imp: VB Mandant existiert nicht (ret:null)");
                            return null;
                        }

                        // The VB period containing the date must begin and end on exactly the same
                        // days as the PG year; for example a PG year from 1 Jan to 31 Dec against
                        // a VB period from 1 Jul to 30 Jun gives null.
                        var vbZr = ZeitraumManager.GetZeitraeume(orgPgMandCon.GetMand(mandantVbNr))
                            .GetZeitraumByDate(stichtag);
                        if (vbZr == null || vbZr.Beginn.Date != pgWj.Beginndatum.Date || vbZr.Ende.Date != pgWj.Endedatum.Date)
                        {
                            traceSourceRet.TraceInformation("Required-VB-Imp: VB Zeitraum existieren nicht oder unterschiedlich (ret:null)");
                            return null;
                        }

                        // If the balance values were never taken over in VB, an import is needed
                        // regardless of the balances.
                        if (!vbZr.BilanzUebernommen)
                        {
                            traceSourceRet.TraceInformation("Required-VB-Imp: im Vorprogramm Bilanzwerte noch nicht übernommen (ret:true)");
                            return true;
                        }

                        // Fills the two flags that decide the special case for commercial-law-only
                        // mandants below.
                        IsBilMogAccess(vbMand, vbZr, out bool isHandelsrechtler, out bool isSteuerrechtler);

                        // A mandant that is commercial-law only still needs an import while the
                        // tax-balance takeover flag is not set.
                        if (isHandelsrechtler && !isSteuerrechtler && !vbZr.BilanzUebernommenST)
                        {
                            traceSourceRet.TraceInformation("Required-VB-Imp: Handelsrechtler und Daten wurden im Vorprogramm noch nicht an SB übergeben (ret:true)");
                            return true;
                        }

                        // The VB chart-of-accounts number selects which Kontenzuordnung entry maps
                        // a PG account to a VB number.
                        uint vbKontenplanNr = vbMand.Rechnungswesen.Kontenrahmen;
                        // Handelsbilanz and Steuerbilanz are checked in turn; the first difference
                        // found in either returns true.
                        foreach (var herkunft in new[] {ImportHerkunft.Handelsbilanz, ImportHerkunft.Steuerbilanz})
                        {
                            #region minimale Abfrage für PG, also Imp-Herkunft ermitteln wären hier nicht nötig aber egal, so wie es auch in der App ist, 

                            // When no import data can be determined for this origin it is skipped,
                            // not treated as a difference.
                            if (!GetImportHerkunftsDatas(vbMand, herkunft, new KeyValuePair<Wirtschaftsjahr, Zeitraum>(pgWj, vbZr),
                                out BuchungBilanzTypen pgBilArt, out BuchungswertKennzeichen pgBwKennzeichen,
                                out Buchungsarten vbBuchungsArtImp, out string notMappedImport))
                                continue;

                            VallaliaErfBereich vbKontenwertBereich;
                            // Only Bilanzen and BilanzSt have a VB value area here; any other
                            // booking type skips this origin.
                            switch (vbBuchungsArtImp)
                            {
                                case Buchungsarten.Bilanzen:
                                    vbKontenwertBereich = VallaliaErfBereich.Handelsbilanz;
                                    break;
                                case Buchungsarten.BilanzSt:
                                    vbKontenwertBereich = VallaliaErfBereich.Steuerbilanz;
                                    break;
                                default:
                                    continue;
                            }

                            #endregion

                            // VB KontoWerte, Beginndatum & Endedatum ist unwichtig
                            var vbKontenwerte =
                                KontenManager.GetKontenwerte<KontoWert>(orgPgMandCon.GetMand(mandantVbNr), vbKontenwertBereich,
                                    pgWj.Beginndatum, pgWj.Endedatum, null);

                            // Profit-distribution bookings are subtracted from the matching
                            // account's transfer debit or credit so they are excluded from the
                            // compared balance. Bookings without an account number, with an
                            // account missing from the values, or with neither Soll nor Haben are
                            // ignored.
                            foreach (var accBuch in LoadAccessBuchungen(orgPgMandCon.GetMand(mandantVbNr), vbZr.Nummer, vbBuchungsArtImp, false, 0, true, 0, 0)
                                .Values.Where(xab => xab.IsGewinnverbuchung))
                            {
                                if (accBuch.KontoNr > 0
                                    && vbKontenwerte.TryGetValue((ulong) accBuch.KontoNr, out KontoWert kontenwert))
                                {
                                    if (accBuch.SollHaben == SollHabenKennzeichen.Soll)
                                        kontenwert.UmbuchungSoll -= accBuch.Betrag;
                                    else if (accBuch.SollHaben == SollHabenKennzeichen.Haben)
                                        kontenwert.UmbuchungHaben -= accBuch.Betrag;
                                }
                            }

                            // Rounds all five amounts to two decimals with banker's rounding
                            // before the balances are compared, e.g. 0.125 becomes 0.12 and 0.375
                            // becomes 0.38.
                            vbKontenwerte.Values.ToList().ForEach(kw =>
                            {
                                kw.EBWert = Math.Round(kw.EBWert, 2, MidpointRounding.ToEven);
                                kw.Haben = Math.Round(kw.Haben, 2, MidpointRounding.ToEven);
                                kw.Soll = Math.Round(kw.Soll, 2, MidpointRounding.ToEven);
                                kw.UmbuchungHaben = Math.Round(kw.UmbuchungHaben, 2, MidpointRounding.ToEven);
                                kw.UmbuchungSoll = Math.Round(kw.UmbuchungSoll, 2, MidpointRounding.ToEven);
                            });

                            // Saldo = 0, irrelevant
                            vbKontenwerte = vbKontenwerte.Where(xvb => xvb.Value.Saldo != 0).ToDictionary(xvb => xvb.Key, xvb => xvb.Value);

                            // PG KontenWerte
                            var pgKontenwerte = manager.LoadKontenwerte(new long[0], mandantPgId, pgWj.Id, pgBilArt);

                            // Saldo = 0, irrelevant
                            pgKontenwerte = pgKontenwerte.Where(xpg => xpg.Value.Saldo != 0).ToDictionary(xpg => xpg.Key, xpg => xpg.Value);

                            // When both sides have no non-zero balance this origin matches and the
                            // loop goes on to the next one.
                            if (vbKontenwerte.Count > 0 || pgKontenwerte.Count > 0)
                            {
                                # region Listen vergeichen, => ist VB und PG = dann ret : TRUE, andernfalls geht es erst weiter weil wir wissen noch nicht ob was passt

                                #region Mapping Kontenzuordnung- & Personenkonten (für Kredi & Debi) bilden, 

                                // The mapping is built once, on the first origin that needs it,
                                // and reused for the second.
                                if (ktoNrMapping == null)
                                {
                                    // VB Kontonummer => PG KontoId
                                    ktoNrMapping = new Dictionary<ulong, long>();
                                    pgKtoIdKontoNrMapping = new Dictionary<long, ulong>();

                                    // Kontenzuordnung 
                                    var kontenzuordnungen =
                                        pool.GetManager<SachkontenManager>().LoadKontenzuordnungMandant(mandantPgId);
                                    // For each PG account id the entry for the VB chart number is
                                    // taken; empty, "0" or non-numeric values are skipped, and the
                                    // first account to claim a PG id or VB number wins, so the
                                    // mapping stays one-to-one.
                                    foreach (long kontenzuordnungenRahmenId in kontenzuordnungen.Keys)
                                    {
                                        var vbKtoNrKeyValPair = kontenzuordnungen[kontenzuordnungenRahmenId]
                                            .FirstOrDefault(xnr => xnr.Key == vbKontenplanNr);

                                        // FirstOrDefault yields a default pair when no entry
                                        // matches; the Key > 0 test drops that case.
                                        if (vbKtoNrKeyValPair.Key > 0
                                            && !string.IsNullOrEmpty(vbKtoNrKeyValPair.Value)
                                            && vbKtoNrKeyValPair.Value != "0"
                                            && ulong.TryParse(vbKtoNrKeyValPair.Value, out var vbKtoNr)
                                            && !pgKtoIdKontoNrMapping.ContainsKey(kontenzuordnungenRahmenId)
                                            && !ktoNrMapping.ContainsKey(vbKtoNr))
                                        {
                                            pgKtoIdKontoNrMapping.Add(kontenzuordnungenRahmenId, vbKtoNr);
                                            ktoNrMapping.Add(vbKtoNr, kontenzuordnungenRahmenId);
                                        }
                                    }

                                    // Debtor and creditor numbers follow the same rules after the
                                    // ledger accounts, so a personal account whose number is
                                    // already mapped to a ledger account is not added.
                                    var personenKontenArt = new[]
                                    {
                                        pool.GetManager<PersonenkontenManager>()
                                            .LoadNummernMandant(mandantPgId, KontenTypen.Debitor),
                                        pool.GetManager<PersonenkontenManager>()
                                            .LoadNummernMandant(mandantPgId, KontenTypen.Kreditor)
                                    };
                                    foreach (var personenkonten in personenKontenArt)
                                    {
                                        foreach (long pgKtoId in personenkonten.Keys)
                                        {
                                            if (!string.IsNullOrEmpty(personenkonten[pgKtoId])
                                                && personenkonten[pgKtoId] != "0"
                                                && ulong.TryParse(personenkonten[pgKtoId], out ulong vbKtoNr)
                                                && !pgKtoIdKontoNrMapping.ContainsKey(pgKtoId)
                                                && !ktoNrMapping.ContainsKey(vbKtoNr))
                                            {
                                                pgKtoIdKontoNrMapping.Add(pgKtoId, vbKtoNr);
                                                ktoNrMapping.Add(vbKtoNr, pgKtoId);
                                            }
                                        }
                                    }
                                }

                                #endregion

                                // Iterates over a copy so matched pairs can be removed from both
                                // dictionaries inside the loop. A differing balance returns true
                                // at once; equal balances remove both sides; unmapped or unmatched
                                // accounts stay.
                                foreach (var vbKw in vbKontenwerte.Values.ToList())
                                {
                                    if (ktoNrMapping.TryGetValue(vbKw.Konto, out long pgKtoId)
                                        && pgKontenwerte.TryGetValue(pgKtoId, out BuchungBilanzKontenwert pgKw))
                                    {
                                        if (vbKw.Saldo != pgKw.Saldo)
                                        {
                                            traceSourceRet.TraceInformation(
                                                $"Required-VB-Imp: Saldo VB/PG unterschiedlich (ktoNr:{vbKw.Konto} ktoId:{pgKw.KontoId} VBArt:{vbBuchungsArtImp} PGArt:{pgBilArt}) (ret:true)");
                                            return true;
                                        }
                                        else
                                        {
                                            vbKontenwerte.Remove(vbKw.Konto);
                                            pgKontenwerte.Remove(pgKtoId);
                                        }
                                    }
                                }

                                // war Counts denn nach vergeich nicht 0, => bedeutet irgendwo war etwas zu viel.
                                if (vbKontenwerte.Count > 0 || pgKontenwerte.Count > 0)
                                {
                                    traceSourceRet.TraceInformation(
                                        $"Required-VB-Imp: Listen nicht leer, irgendwo war noch was zu viel (VB Count:{vbKontenwerte.Count} PG Count:{pgKontenwerte.Count} VBArt:{vbBuchungsArtImp} PGArt:{pgBilArt}) (ret:true)");
                                    // At most ten leftover accounts per side are logged, followed
                                    // by one line marking that more exist.
                                    int c = 0;
                                    foreach (var vbKw in vbKontenwerte.Values.ToList())
                                    {
                                        if (++c > 10)
                                        {
                                            traceSourceRet.TraceInformation("Required-VB-Imp: Listen nicht leer (VB ...)");
                                            break;
                                        }
                                        else
                                            traceSourceRet.TraceInformation(
                                                $"Required-VB-Imp: Listen nicht leer (VB-KtoNr:{vbKw.Konto}) (ret:true)");

                                    }

                                    c = 0;
                                    foreach (var pgKw in pgKontenwerte.Values.ToList())
                                    {
                                        if (++c > 10)
                                        {
                                            traceSourceRet.TraceInformation("Required-VB-Imp: Listen nicht leer (PG ...)");
                                            break;
                                        }
                                        else
                                            traceSourceRet.TraceInformation(
                                                $"Required-VB-Imp: Listen nicht leer (PG-KtoId:{pgKw.KontoId}) (ret:true)");
                                    }

                                    return true;
                                }

                                #endregion
                            }
                        }
                    }
                }
            }

            // Reached when both origins matched or were skipped.
            traceSourceRet.TraceInformation("Required-VB-Imp: (ret:false)");
            return false;
        }

        /// <summary>
        /// prüft ob bereits eine Vorprogrammimport gestartet wurde und/oder wird gestartet, also Fibu SBWerte  in den PG,
        /// mit der Funktion kann z.b verhindert werden das 2x Fibu SBWerte oder 2x Fibu SBWertSt Importe (zum gleichen Zeitrune) gestartet werden.
        /// </summary>
        /// <param name="laufwerk">Pflicht.</param>
        /// <param name="settings">Pflicht, hier wird der VB Mand. und der Zeitraum im PG ermittelt der für die Prüfung relevant ist</param>
        /// <param name="nurWennNichtAutomGewinnverb">Wenn true, dann gibt es auch einen Return wenn im VB eine Automatische Gewinnverteilung eingestellt ist.</param>
        public static void CheckStartVorprogrammUebernahmeWerte(string laufwerk, ExportSettings settings,
            bool nurWennNichtAutomGewinnverb)
        {
            // Drive, settings and settings.VbMandant are required; each missing one throws.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException($"Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (settings == null)
                throw new ArgumentNullException($"settings");

            if (settings.VbMandant == null)
                throw new ArgumentException($"VB Mandant nicht angegeben.", "settings");
            // With the flag set, a VB mandant with automatic profit distribution returns without
            // starting anything.
            if (nurWennNichtAutomGewinnverb && settings.VbMandant.Rechnungswesen.AutomatischeGewinnverteilung)
                return;

            Zeitraeume vbZeitRaeume;
            using (var connVbCache = new VallaliaConnectionPool(laufwerk))
            {
                // VB periods are loaded onto the mandant only when not loaded yet, inside the same
                // connection scope used to read them.
                if (!settings.VbMandant.Rechnungswesen.ZeitraeumeGeladen)
                    MandantenManager.LoadZeitraeume(connVbCache.GetMand(settings.VbMandant.Nummer), settings.VbMandant);
                vbZeitRaeume = ZeitraumManager.GetZeitraeume(connVbCache.GetMand(settings.VbMandant.Nummer));
            }

            // The VB periods of the selected fiscal year and its previous years are collected from
            // the year/period pairs; Distinct drops repeated periods so no run is started twice
            // for the same period.
            foreach (var vbZr
                in new List<KeyValuePair<Wirtschaftsjahr, Zeitraum>>(
                    GetWirtschaftsjahre(settings, settings.WirtschaftsjahrId, (int) settings.Vorjahre)).Select(x => x.Value).Distinct())
            {
                var vbStartZeitraum = vbZeitRaeume.GetZeitraum(vbZr.Nummer);
                if (vbStartZeitraum == null) // <= kann nicht vorkommen, nur zur Sicherheit!
                    continue;

                bool startFibuStdImp = false;
                // Periods locked for balance entry are skipped; for the others the balance run
                // starts when the takeover flag is unset.
                if (!vbStartZeitraum.BilanzUebernommen && !vbStartZeitraum.SperrKzBilanz)
                {
                    // Fibu SBWerte, SBWerte holen
                    startFibuStdImp = true;
                    using (Interop.Auswertungen.Fibu fibuStForm = new Interop.Auswertungen.Fibu())
                    {
                        fibuStForm.StartFibu(laufwerk, settings.VbMandant.Nummer,
                            Interop.Auswertungen.Fibu.Buchungsbereiche.Bilanz,
                            false, (int) vbStartZeitraum.Nummer);
                    }
                }

                // The tax-balance run starts when its own flag is unset or when the balance run
                // was just started, so a fresh balance run is always followed by a tax-balance
                // run.
                if ((!vbStartZeitraum.BilanzUebernommenST || startFibuStdImp) && !vbStartZeitraum.SperrKzBilanz)
                {
                    //Fibu steuerliche Ergebnisrechnung, SBWert holen
                    using (Interop.Auswertungen.Fibu fibuStForm = new Interop.Auswertungen.Fibu())
                    {
                        fibuStForm.StartFibu(laufwerk, settings.VbMandant.Nummer,
                            Interop.Auswertungen.Fibu.Buchungsbereiche.BilanzSt,
                            false, (int) vbStartZeitraum.Nummer);
                    }
                }
            }
        }

        /// <summary>
        /// Ich hoffe diese Funktion wird nie wieder benötigt.
        /// Wichtig, beim 2. Import durch ein Plugin kann es zu einen Loop kommen. es wird zwar ein Wert korrigiert aber eine VB Buchung mit den 
        /// "selben" KtoNr nicht.
        /// </summary>
        public void CleaningImportedKostenstellenKennzeichen(long mandantId)
        {
            // Without fiscal years there is nothing to check; accounts are loaded once and shared
            // by all years.
            var wyLst = base.GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(mandantId, false)
                .Values.ToList();
            if (wyLst.Count == 0)
                return;

            var sachKonten = base.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantId);
            base.GetManager<SachkontenManager>().LoadKontenzuordnungen(sachKonten);

            foreach (var wy in wyLst)
            {
                // Selects non-deleted main bookings of one year that came from import and carry a
                // cost centre or cost object; the ids are numeric values.
                var sql = $@"SELECT {BuchungBilanzBaseManager.StandardFieldList} 
FROM {BuchungBilanzBaseManager.StandardFromList} 
WHERE geloescht = FALSE AND hauptbuchungid IS NULL 
AND mandantid = {mandantId} AND wirtschaftsjahrid = {wy.Id} 
AND (kostenstelleid IS NOT NULL OR kostentraegerid IS NOT NULL) 
AND quelle = {(int) Buchungsquellen.Import}";

                List<BuchungBilanzBase> impBuchungen = new List<BuchungBilanzBase>();
                using (var reader = Connection.ExecuteReader(sql))
                {
                    while (reader.Read())
                    {
                        // Filled between BeginInit and EndInit, so setting loaded values and
                        // linked objects happens in initialisation mode.
                        BuchungBilanzBase buchung = new BuchungBilanzBase();
                        ((ISupportInitialize) buchung).BeginInit();
                        BuchungBilanzBaseManager.LoadFromReader(reader, buchung);

                        // The year object and accounts are attached only where ids match; accounts
                        // not in the loaded list stay unset.
                        if (buchung.WirtschaftsjahrId == wy.Id)
                            buchung.Wirtschaftsjahr = wy;

                        if (buchung.KontoId > 0)
                        {
                            Sachkonto kto = sachKonten.FindKontoById(buchung.KontoId);
                            if (kto != null)
                                buchung.Konto = kto;
                        }
                        if (buchung.GKontoId > 0)
                        {
                            Sachkonto gkto = sachKonten.FindKontoById(buchung.GKontoId);
                            if (gkto != null)
                                buchung.GKonto = gkto;
                        }

                        ((ISupportInitialize) buchung).EndInit();
                        impBuchungen.Add(buchung);
                    }
                }

                // Each booking is re-checked as an import booking; the check may change its
                // cost-centre data and mark it as changed.
                impBuchungen.ForEach(item =>
                {
                    // als Import, weil beim Manuellen und Splitbuchungen entstehen keine Probleme, kann es aber schaden.
                    base.BuchungCheckStateKostenstelle(item, true, CancellationToken.None);
                });

                // Unchanged bookings are dropped, so only corrected ones are written.
                impBuchungen.RemoveAll(item => !item.Changed);

                if (impBuchungen.Count > 0)
                {
                    // All changed bookings of one year are updated in one transaction, committed
                    // only when StartTransaction returned one.
                    using (var manager = new BuchungBilanzBaseManager(base.Pool))
                    {
                        using (var trans = base.StartTransaction())
                        {
                            foreach (var imp in impBuchungen)
                            {
                                manager.UpdateExisting(imp);
                            }

                            trans?.Commit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the Access table name for a period number padded to four digits, e.g. period 7
        /// with Bilanzen gives "erfassungenbilanz0007"; 12345 keeps all five digits. Any other
        /// booking type returns an empty string.
        /// </summary>
        public static string GetAccessTableName(uint zeitraum, Buchungsarten buchungsart)
        {
            string tableName = string.Empty;
            switch (buchungsart)
            {
                case Buchungsarten.Fibu: tableName = $"erfassungen{zeitraum:0000}"; break;
                case Buchungsarten.Bilanzen: tableName = $"erfassungenbilanz{zeitraum:0000}"; break;
                case Buchungsarten.BilanzenJVz: tableName = $"erfassungenbilanzjvz{zeitraum:0000}"; break;
                case Buchungsarten.BilanzSt: tableName = $"erfassungenbilanzst{zeitraum:0000}"; break;
            }
            return tableName;
        }

        /// <summary>
        /// Maps a VB account number to a PG account id, or 0 when none is found.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long FindPgKontoId(ImportSettings settings, int kontoNr)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");

            // Zero or negative numbers return 0 without touching the settings' lookups.
            if (kontoNr <= 0)
                return 0;

            // Ledger accounts are checked first, then debtors, then creditors; the first VB list
            // holding the number decides, so a ledger number with no PG account returns 0 even if
            // a debtor has that number.
            if (settings.VbKonten.ContainsKey(kontoNr))
            {
                // Ledger accounts are found by the VB chart number and the number as text;
                // personal accounts by their index number only.
                var sachkonto =
                    settings.PgSachkonten.FindKontoByPlan(settings.VbMandant.Rechnungswesen.Kontenrahmen, kontoNr.ToString());
                return sachkonto != null ? sachkonto.Id : 0;
            }

            if (settings.VbDebitoren.ContainsKey(kontoNr))
            {
                var debitor = settings.PgDebitoren.FindKontoByIdxNr(kontoNr.ToString());
                return debitor != null ? debitor.Id : 0L;
            }

            if (settings.VbKreditoren.ContainsKey(kontoNr))
            {
                var kreditor = settings.PgKreditoren.FindKontoByIdxNr(kontoNr.ToString());
                return kreditor != null ? kreditor.Id : 0L;
            }

            return 0;
        }

        /// <summary>
        /// Lädt Buchungen der Access-DB eines bestimmten Zeitraums, die nochnicht in der nVallalia importiert sind.
        /// </summary>
        /// <param name="mandCon">Die Datenbankverbindung.</param>
        /// <param name="zeitraum">Der zu importierende Zeitraum.</param>
        /// <param name="buchungsart">Hauptbuch, Bilanzen, BilanzenJVz, BilanzSt.</param>
        /// <param name="includeFibuGeloeschte">Gelöschte access Fibu Buchungen mit einbeziehen.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static SortedDictionary<int, AccessBuchung> LoadAccessBuchungen(VallaliaDbConnection mandCon,
            uint zeitraum, Buchungsarten buchungsart, bool includeFibuGeloeschte) =>
            LoadAccessBuchungen(mandCon, zeitraum, buchungsart, includeFibuGeloeschte, 0, false, 0, 0);
    }
}
