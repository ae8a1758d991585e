using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Security;
using DrariRia;
using Vallalia.Steuern;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
using System.Threading;
#nullable enable
namespace Vallalia.Rechnungswesen.UStVA
{
    /// <summary>
    /// Verantwortlich für eine UStVA-Migration für mehrere Mandanten, ermittelt alle abhängigen Mandanten und erzeugt die benötigten Buchungen im Hauptmandanten.
    /// </summary>
    public partial class UStVASecondMigrationManager : IDisposable, INotifyStatusChanged
    {
        /// <summary>
        /// Pool der in manchen Fällen von Intern angelegt und verwendet wird, von der Propertie verkapselt.
        /// </summary>
        [Obsolete("Eigenschaft Pool verwenden")]
        private ManagerPool managerPool;
        /// <summary>
        /// True wenn man selbst ein Managerpool angelegt hat und dieses am Ende disposen muss/darf.
        /// </summary>
        private bool ownManagerPool;
        /// <summary>
        /// Für Abbruch von außen.
        /// </summary>
        private CancellationToken cancellationToken;
        /// <summary>
        /// Ersteller für neue Buchungen, von der Propertie U2Creator verkapselt.
        /// </summary>
        [Obsolete("Eigenschaft U2Creator verwenden")]
        private UStVASecondBuchungCreator u2Creator;
        /// <summary>
        /// Hilfsobjekt, um bestimmte Dinge bei der Migration direkt aufzurufen, die in anderen Projekten intern sind.
        /// </summary>
        [Obsolete("Eigenschaft UStVALibRefHelper verwenden")]
        private UStVASecondMigrationUStVALibReflectionHelper ustvaLibRefHelper;
        /// <summary>
        /// Konsolidierungsanpassungen.
        /// </summary>
        [Obsolete("GetKonsolidierung verwenden")]
        private ReadOnlyCollection<UStVAKonslidierung> konsolidierung;
        /// <summary>
        /// Vor allem für den UStVALib-Reflection-Helper.
        /// </summary>
        [Obsolete("GetMandant verwenden")]
        private Dictionary<long, Mandant> mandanten;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann. Für jeden Mandanten wird eine UStVA erstellt.
        /// </summary>
        [Obsolete("GetZeilenUStVA verwenden")]
        private Dictionary<int, UStVaZeilen> zeilenUStVA;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann. Für jeden Mandanten wird eine UStVA erstellt.
        /// </summary>
        [Obsolete("GetZeilenZM verwenden")]
        private Dictionary<int, ZMZeilen> zeilenZM;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann.
        /// </summary>
        [Obsolete("GetKontenzuordnungExtended verwenden")]
        private Dictionary<(long mandantId, int jahrAb), UStVaKontenzuordnungZeilen> kontenzuordnungUStVA;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann.
        /// </summary>
        [Obsolete("GetKontenzuordnungSimple verwenden")]
        private Dictionary<(long mandantId, int jahr, long kontenplanId), Dictionary<long, Dictionary<long, bool>>> kontenzuordnungSimple;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann.
        /// </summary>
        [Obsolete("SetLock/ReleaseLock verwenden")]
        private (int abJahr, List<ObjectLock> locks)? locks = null;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann.
        /// </summary>
        [Obsolete("GetAktuellenUStVARhytmus verwenden")]
        private Dictionary<(long MandantId, UStVAFormularArt UStVAFormularart, short vpCode), SortedDictionary<int, UStVARhythmus>> ustvaRhythmen;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann.
        /// </summary>
        [Obsolete("GetNaechsteMonatUStVA verwenden")]
        private Dictionary<(long mandantId, short vpCode), short>? naechsteMonatUStVA;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann.
        /// </summary>
        [Obsolete("GetSteuerschluessel verwenden")]
        private Dictionary<ArchivKennzeichnen, ReadOnlyDictionary<long, Steuerschluessel>> steuerschluessel;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann.
        /// </summary>
        [Obsolete("GetKonto verwenden")]
        private Dictionary<long, Konto> konten;
        /// <summary>
        /// Um die Migration zu entschlacken und vor doppelten Ladevorgängen zu schützen da UStVA parallel ablaufen kann.
        /// </summary>
        [Obsolete("GetIsSachkonto verwenden")]
        private Dictionary<long, HashSet<long>> isSachkonto;
        /// <summary>
        /// Um wiederkehrende Buchungsausgaben und somit IO zu dezimieren (Vor allem für den ArchivKontenMapper).
        /// </summary>
        [Obsolete("GetMandantenArchivKonten verwenden")]
        private Dictionary<long, Dictionary<long, long>> mandantenArchivKonten;
        /// <summary>
        /// Konstruktor mit Zentrallaufwerk.
        /// </summary>
        /// <param name="laufwerk">Zentrallaufwerk.</param>
        /// <param name="mandantId">Id des Hauptmandanten der an der zukünftig die Buchungen erstellt werden müssen.</param>
        /// <param name="cancellationToken">Abbruchtoken, mit default(CancellationToken) für kein Reagieren auf Abbruch.</param>
        /// <exception cref="ArgumentException">
        /// Wird ausgelöst, wenn kein Zentrallaufwerk angegeben wird.
        /// </exception>
        public UStVASecondMigrationManager(string laufwerk, long mandantId, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }
            // The manager pool is created here, so ownManagerPool marks this instance as the one
            // allowed to dispose it.
            managerPool = new ManagerPool(laufwerk);
            ownManagerPool = true;
            MandantId = mandantId;
            this.cancellationToken = cancellationToken;
            // Both helpers read Pool, and the reflection helper also reads Laufwerk through Pool,
            // so the pool must be assigned before either is initialised.
            InitializeU2Creator();
            InitializeUStVALibRefHelper();
        }
        /// <summary>
        /// Konstruktor mit vollständigen Manager-Pool.
        /// </summary>
        /// <param name="managerPool">Manager-Pool, der Extern angelegt wird.</param>
        /// <param name="mandantId">Id des Hauptmandanten der an der zukünftig die Buchungen erstellt werden müssen.</param>
        /// <param name="cancellationToken">Abbruchtoken, mit default(CancellationToken) für kein Reagieren auf Abbruch.</param>
        public UStVASecondMigrationManager(ManagerPool managerPool, long mandantId, CancellationToken cancellationToken)
        {
            // An external pool is only borrowed. ownManagerPool stays false so this instance never
            // disposes it.
            this.managerPool = managerPool ?? throw new ArgumentNullException(nameof(managerPool));
            ownManagerPool = false;
            MandantId = mandantId;
            this.cancellationToken = cancellationToken;
            // Initialisation order matches the other constructor: the pool first, then the helpers
            // that depend on it.
            InitializeU2Creator();
            InitializeUStVALibRefHelper();
        }
        /// <summary>
        /// Manager-Pool zum Holen der Manager.
        /// </summary>
        public ManagerPool Pool
        {
            get
            {
                return managerPool;
            }
        }
        /// <summary>
        /// Zum erzeugen neuer Buchungen.
        /// </summary>
        protected UStVASecondBuchungCreator U2Creator
        {
            get
            {
                return u2Creator;
            }
        }
        /// <summary>
        /// Um bestimmte Dinge bindend bei der Migration aufzurufen.
        /// </summary>
        private UStVASecondMigrationUStVALibReflectionHelper UStVALibRefHelper
        {
            get
            {
                return ustvaLibRefHelper;
            }
        }
        /// <summary>
        /// Hauptmandant.
        /// </summary>
        public long MandantId { get; }
        /// <summary>
        /// Das ZLW im Manager-Pool.
        /// </summary>
        private string Laufwerk
        {
            get
            {
                return Pool.Laufwerk;
            }
        }
        /// <summary>
        /// Für die Migration die äquivalent ausgelegt ist, wenn eine Konsolidierung die aktuell im Programm angemeldet ist weggelassen/umgangen wird.
        /// </summary>
        private bool IgnoreUStVAKonsolidierung { get; set; }
        /// <summary>
        /// Bei vorhandenen UStVA-Pool-Werte, die weggefiltert werden sollen bei der Prüfung.
        /// </summary>
        public bool IgnoreElsterPool { get; set; }
        /// <summary>
        /// Existierende Buchungen prüfen und alte löschen.
        /// </summary>
        private bool CheckExisting { get; set; }
        /// <summary>
        /// Erstellen der Managerinstanz mit dem man später für den Creator die funktionalität zum anlegen von Buchungen zur Verfügung hat.
        /// </summary>
        private void InitializeU2Creator()
        {
            UStVASecondBuchungCreator u2Creator;
            // The creator asks for account, tax key and account mapping data through events. The
            // handlers below answer from this manager's caches and set Handled so the creator uses
            // that answer.
            this.u2Creator = u2Creator = new UStVASecondBuchungCreator(Pool);
            u2Creator.IsSachkonto += (os, oe) =>
            {
                oe.IsSachkonto = GetIsSachkonto(oe.MandantId, oe.KontoId);
                oe.Handled = true;
            };
            u2Creator.GetKanzleiSteuerschluessel += (os, oe) =>
            {
                // Only the tax keys marked Kanzlei are handed over, as a list copy of the cached
                // dictionary values.
                oe.Steuerschluessel = GetSteuerschluessel(ArchivKennzeichnen.Kanzlei).Values.ToList();
                oe.Handled = true;
            };
            u2Creator.GetUStVAKontenzuordnung += (os, oe) =>
            {
                // Account mappings are keyed by mandant, year and chart of accounts, so each
                // combination is loaded at most once.
                oe.Kontenzuordnung = GetKontenzuordnungSimple(oe.MandantId, oe.Jahr, oe.KontenplanId);
                oe.Handled = true;
            };
        }
        /// <summary>
        /// Erstellen der Referenzhelferinstanz zum Holen von Objekten.
        /// </summary>
        private void InitializeUStVALibRefHelper()
        {
            ustvaLibRefHelper = new UStVASecondMigrationUStVALibReflectionHelper(Laufwerk, Pool, cancellationToken);
            // Status texts from the helper are passed on through this manager's own status event.
            ustvaLibRefHelper.StatusChanged += (os, oe) => SetStatus(oe.StatusText, true);
        }
        /// <summary>
        /// Prüft, ob aktuell Locks auf den Mandanten gesetzt sind.
        /// </summary>
        /// <param name="abJahr">Das abJahr des Locks, wenn false wird default(int)</param>
        /// <returns>True, wenn Locks bereits gesetzt sind, ansonsten False.</returns>
        public bool IsLocked(out int abJahr)
        {
            // Without locks, abJahr becomes 0, so callers must use the return value rather than
            // abJahr to tell whether locks exist.
            abJahr = locks?.abJahr ?? default(int);
            return locks != null;
        }
        /// <summary>
        /// Setzt die UStVA-Locks (Mandantlocks) für die aktuelle Instanz des Managers.
        /// </summary>
        /// <param name="abJahr">Für welches Jahr die locks gesetzt sind.</param>
        /// <param name="whyNot">Begründung warum die Locks nicht angewedet werden können.</param>
        /// <returns>True bei Erfolg.</returns>
        public bool SetLocks(int abJahr,out string? whyNot)
        {
            // A second SetLocks call is refused while locks are held. The existing locks and their
            // year stay unchanged.
            if(IsLocked(out int lockJahr))
            {
                whyNot = $"Es existieren bereits Locks laut Jahr {lockJahr}.";
                return false;
            }
            // rollback is set on every failure path, including exceptions. The finally block then
            // releases every lock taken so far, so a failed call never leaves a partial set of
            // locks.
            bool rollback = false;
            List<ObjectLock> tmpLocks = new List<ObjectLock>();
            try
            {
                // In AppServer mode the user comes from the server context. Otherwise it is
                // resolved against the central drive.
                IAccount? account;
                if (AuthContext.Mode == AuthenticationMode.AppServer)
                {
                    account = AuthContext.GetAuthenticatedUser();
                }
                else
                {
                    account = AuthContext.GetAuthenticatedUser(Pool.Laufwerk);
                }
                // The lock is attributed to the account name, falling back to the Windows user
                // name when there is no account or the name is empty.
                string userIdentification = account != null && !string.IsNullOrEmpty(account.Name) ? account.Name : Environment.UserName;
                foreach (var mId in GetMandantenIds(abJahr))
                {
                    // One lock is taken for every mandant that takes part from abJahr on, the main
                    // mandant and its linked ones alike.
                    ObjectLock? lok = ObjectLockController.GetLock(Pool, mId.id, ObjectLockType.UStVASecondActivate, userIdentification);
                    if (lok == null)
                    {
                        whyNot = $"Lock für den Mandanten {GetMandant(mId.id)?.Nummer} mit der Id {mId.id} konnte nicht erzeugt werden.";
                        rollback = true;
                        return false;
                    }
                    else if (lok != null && !lok.IsActive)
                    {
                        whyNot = $"Die UStVA-Aktivierung wurde am {lok.ErstelltAm:dd.MM.yyyy HH:mm} von {lok.UserName} ({lok.MachineName}) für diesen Mandanten bereits gestartet.";
                        rollback = true;
                        return false;
                    }
                    tmpLocks.Add(lok);
                }
                whyNot = null;
                // Locks are stored only after all of them were obtained, so IsLocked never reports
                // a partial set.
                locks = (abJahr, tmpLocks);
                return true;
            }
            catch (Exception)
            {
                rollback = true;
                throw;
            }
            finally
            {
                if (rollback)
                {
                    // Only locks that are still active are disposed.
                    foreach (var lok in tmpLocks.Where(x=>x.IsActive))
                    {
                        lok.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Löst die aktuellen Locks auf.
        /// </summary>
        public void ReleaseLocks()
        {
            // Calling ReleaseLocks without held locks does nothing, so repeated calls are
            // harmless.
            if (this.locks == null)
            {
                return;
            }
            foreach (var lok in this.locks.Value.locks.Where(x => x.IsActive))
            {
                lok.Dispose();
            }
            locks = null;
        }
        /// <summary>
        /// Prüft, ob eine UStVA-Migration benötigt wird.
        /// false, wenn die UStVA bereits migriert ist oder die fibu nicht aktiv ist.
        /// </summary>
        /// <returns>True, wenn noch eine Migration benötigt wird, ansonsten false.</returns>
        public bool NeedMigration()
        {
            // A mandant whose fibu is not active today never needs a migration.
            if (!VallaliaFibuAktivChecker.IsActive(Pool, MandantId, DateTime.Today))
            {
                return false;
            }
            cancellationToken.ThrowIfCancellationRequested();
            UStVASecond? aktUStVASecond = Pool.GetManager<UStVASecondManager>().LoadUStVASecond(MandantId, false, cancellationToken);
            // Migration counts as needed only when no UStVASecond record exists at all. The
            // record's active flag is not consulted here.
            return aktUStVASecond == null;
        }
        /// <summary>
        /// Validierung der Migration für ein gewisses Jahr ausgehend zu Mandanten dieser Instanz.
        /// </summary>
        /// <param name="abJahr">Jahr für welche Migriert werden soll.</param>
        /// <param name="whyNot">Gründe warum die Migration nicht möglich ist.</param>
        /// <returns>true: kein Grund warum die Migration nicht möglich ist.</returns>
        public bool CanMigrate(int abJahr, out List<string> whyNot)
        {
            // The local function below cannot capture the out parameter, so it adds to this alias
            // of the same list.
            List<string> whyNotLocal = new List<string>();
            whyNot = whyNotLocal;
            string statusPrefixText = "Prüfung Migration möglich";
            SetStatus(statusPrefixText);
            // Years before the allowed minimum and linked mandants end the check at once. All
            // other reasons are collected so the user sees every problem together.
            if (abJahr < UStVASecond.AllowedMinYear)
            {
                whyNot.Add($"Die Migration kann nicht vor {UStVASecond.AllowedMinYear} durchgeführt werden.");
                return false;
            }
            SetStatus($"{statusPrefixText}{Environment.NewLine}Mandanten werden ermittelt");
            // A linked mandant cannot be migrated on its own; the migration has to start from its
            // main mandant.
            if(IsNebenmandant(abJahr,out Mandant? hauptmandant))
            {
                whyNot.Add($"Die Migration des Nebenmandanten {GetMandant(MandantId)?.Nummer} muss über den Hauptmandanten {hauptmandant?.Nummer} erfolgen.");
                return false;
            }
            cancellationToken.ThrowIfCancellationRequested();
            // Receives the first year that still has pool values, for the message below. It is
            // shared across all mandants checked.
            int poolJahr = default;
            void testAccesMandant(string vbtext, Mandant vbmandant)
            {
                SetStatus($"{statusPrefixText}{Environment.NewLine}Mandant {vbmandant.Nummer} wird geprüft");
                if (!AuthContext.CheckPermission(Laufwerk, MandantPrivilege.Access, vbmandant.Id))
                {
                    whyNotLocal.Add($"Sie besitzen nicht die erforderliche Berechtigung für den {vbtext} {vbmandant.Nummer}.");
                    return;
                }
                else if (!VallaliaFibuAktivChecker.IsActive(Pool, vbmandant.Id, DateTime.Today))
                {
                    whyNotLocal.Add($"Die vallalia.fibu ist für den {vbtext} {vbmandant.Nummer} noch nicht aktiv.");
                    return; 
                }
                var aktUStVASecond = Pool.GetManager<UStVASecondManager>().LoadUStVASecond(vbmandant.Id, false, cancellationToken);
                // A record that exists but is not active does not block the migration.
                if (aktUStVASecond != null && aktUStVASecond.UStVASecondIsActive)
                {
                    whyNotLocal.Add($"Der {vbtext} {vbmandant.Nummer} ist bereits für die neue UStVA per {aktUStVASecond.AbJahr} freigeschaltet.");
                }
                if (!IgnoreElsterPool && Pool.GetManager<ElsterPoolManager>().IsVAInPoolAbJahr(vbmandant.Id, abJahr, ref poolJahr))
                {
                    whyNotLocal.Add($"Es befinden sich noch Werte im Pool des {vbtext} {vbmandant.Nummer} ab dem Jahr {poolJahr}.");
                }
                cancellationToken.ThrowIfCancellationRequested();
                SetStatus($"{statusPrefixText}{Environment.NewLine}Manuelle Korrekturen vom Mandanten {vbmandant.Nummer} werden geprüft");
                // The migration routine itself is run here with the flag set to true. A failure
                // only adds its message to the list.
                if (!MigrateMandantManuelleKorrekturen(vbmandant, abJahr, true, out var mpw))
                {
                    whyNotLocal.Add(mpw);
                }
                // Every year from abJahr on that GetZeitraeume returns is checked, so one failing
                // year does not hide the others.
                foreach (var jahr in GetZeitraeume(vbmandant, abJahr).Keys)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (!MigrateMandantJahrMeldungen(vbmandant, jahr, statusPrefixText, true, out var _, out var mps))
                    {
                        whyNotLocal.Add(mps);
                    }
                }
            }
            foreach (var x in GetMandantenIds(abJahr).Select(x=> (vbtext: x.isNebenmandant ?"Nebenmandant" : "Mandant", id:x.id)))
            {
                cancellationToken.ThrowIfCancellationRequested();
                string vbtext = x.vbtext;
                long id = x.id;
                Mandant? mandant = GetMandant(id);
                // A mandant that cannot be loaded is reported, possibly because of missing rights,
                // and the remaining ones are still checked.
                if (mandant == null)
                {
                    whyNot.Add($"{vbtext} mit der Id {id} konnte nicht geladen werden. Eventuell besitzen Sie nicht die erforderliche Berechtigung.");
                    continue;
                }
                cancellationToken.ThrowIfCancellationRequested();
                testAccesMandant(vbtext, mandant);
            }
            cancellationToken.ThrowIfCancellationRequested();
            SetStatus($"{statusPrefixText}{Environment.NewLine}Vorprogramm UStVA Konsolidierung wird geprüft");
            if (!CanMigrateCheckKonsolidierungStatusVorprogramm(out var _whyNot))
            {
                whyNot.AddRange(_whyNot);
            }
            cancellationToken.ThrowIfCancellationRequested();
            SetStatus($"{statusPrefixText}{Environment.NewLine}UStVA Archiv-Kontenzuordnung wird geprüft");
            // Status texts from the helper are prefixed with this check's heading while the
            // account mapping is tested.
            UStVALibRefHelper.StatusTextPrepend = statusPrefixText + Environment.NewLine;
            if (!UStVALibRefHelper.ExistsKanzleiKontenzuordnung())
            {
                whyNot.Add("Für die UStVA ist keine Archiv-Kontenzuordnung vorhanden.");
            }
            // The result depends only on whether any reason was collected.
            SetStatus("Prüfung beendet", false);
            return whyNot.Count == 0;
        }
        private bool CanMigrateCheckKonsolidierungStatusVorprogramm(out List<string> whyNot)
        {
            List<int> multiMdnNr = new List<int>();
            whyNot = new List<string>();
            // Without an Hmdfibu database there is nothing to compare, so this check passes.
            if (!VallaliaDbUtils.DatabaseExists(VallaliaDbTypEnum.Hmdfibu, Laufwerk))
            {
                return true;
            }
            // The queries below work with mandant numbers, not ids. The numbers are integers, so
            // they go into the SQL as plain numeric literals.
            int mandantNr = Pool.GetManager<MandantManager>().FindVbMandant(MandantId);
            using (VallaliaDbConnection conn = new VallaliaDbConnection(Laufwerk, VallaliaDbTypEnum.Hmdfibu))
            {
                var hauptMandantNr = 0;
                using (var connreader = VallaliaDataConnector.ExecuteReader(conn, $"SELECT usthauptbetrieb FROM mandantenrew WHERE mandantennummer = {mandantNr}"))
                {
                    if (connreader.Read())
                    {
                        hauptMandantNr = VallaliaSQLValues.GetInt(connreader, "usthauptbetrieb");
                    }
                }
                // If this mandant points to a main business, that main business and every mandant
                // pointing to it are collected.
                if (hauptMandantNr > 0)
                {
                    multiMdnNr.Add(hauptMandantNr);
                    using (var connreader = VallaliaDataConnector.ExecuteReader(conn, $"SELECT mandantennummer FROM mandantenrew WHERE usthauptbetrieb = {hauptMandantNr}"))
                    {
                        while (connreader.Read())
                        {
                            multiMdnNr.Add(VallaliaSQLValues.GetInt(connreader, "mandantennummer"));
                        }
                    }
                }
                // If nothing was collected, this mandant is treated as a possible main business
                // and the mandants pointing to it are collected.
                if (multiMdnNr.Count == 0)
                {
                    using (var connreader = VallaliaDataConnector.ExecuteReader(conn, $"SELECT mandantennummer FROM mandantenrew WHERE usthauptbetrieb = {mandantNr}"))
                    {
                        while (connreader.Read())
                        {
                            multiMdnNr.Add(VallaliaSQLValues.GetInt(connreader, "mandantennummer"));
                        }
                    }
                }
                if (multiMdnNr.Count > 0)
                {
                    // Zero numbers are skipped and duplicates removed, because the main business
                    // can appear both as the target and among the members.
                    foreach (var tmpMdNr in multiMdnNr.Where(x => x != 0).Distinct())
                    {
                        long mId = VallaliaFibuAktivChecker.LoadMandantId(Pool, tmpMdNr);
                        // A loaded id of 0 means no mandant was found for the number, and this is
                        // reported the same way as an inactive fibu.
                        if (mId == 0 || !VallaliaFibuAktivChecker.IsActive(Pool, mId, DateTime.Today))
                        {
                            whyNot.Add($"Die vallalia.fibu ist für den Mandanten {tmpMdNr} noch nicht aktiv.");
                        }
                    }
                }
                return whyNot.Count == 0;
            }
        }
        /// <summary>
        /// Führt die Migration still/selbstständig durch, wenn dies ohne prüfung möglich ist (Nur einen Mandanten, Konten vorhanden, UStVA-Aktivierungslock prüfen)
        /// </summary>
        /// <param name="abJahr">AbJahr.</param>
        public void MigrateSilently(int abJahr)
        {
            // Every check here ends quietly without a message. Whatever this method does not
            // handle is left to the interactive Migrate.
            if (!NeedMigration())
            {
                return;
            }
            cancellationToken.ThrowIfCancellationRequested();
            if(TryGetMigrationWirtschaftsjahr(abJahr,out Wirtschaftsjahr? migWj))
            {
                return;
            }
            cancellationToken.ThrowIfCancellationRequested();
            // More than one mandant taking part always needs the interactive migration.
            if(GetMandantenIds(abJahr).Count() > 1)
            {
                return;
            }
            cancellationToken.ThrowIfCancellationRequested();
            if (!CanMigrate(abJahr, out var whyNot))
            {
                return;
            }
            cancellationToken.ThrowIfCancellationRequested();
            // The check is repeated after CanMigrate, and its result is also needed for the
            // account mapping check below.
            if (TryGetMigrationWirtschaftsjahr(abJahr, out Wirtschaftsjahr? _migWj))
            {
                return;
            }
            cancellationToken.ThrowIfCancellationRequested();
            ObjectLock? runningLock = default;
            // An activation already running for this mandant, for example on another workplace,
            // stops the silent run.
            if (Pool.GetManager<UStVASecondManager>().IsUStVASecondActivationRunning(MandantId, ref runningLock))
            {
                return;
            }
            cancellationToken.ThrowIfCancellationRequested();
            // The mandant's account mapping is checked against the end date of that fiscal year,
            // and only when such a year was found.
            if (_migWj != null && !UStVALibRefHelper.CheckKontenzuordnungMandant(GetMandant(MandantId)!, _migWj.Endedatum, out string? why))
            {
                return;
            }
            cancellationToken.ThrowIfCancellationRequested();
            if (TryGetMigrationWirtschaftsjahr(abJahr, out Wirtschaftsjahr? migWj2))
            {
                return;
            }
            cancellationToken.ThrowIfCancellationRequested();
            // NeedMigration is checked again right before activating, because the state may have
            // changed during the checks above.
            if (!NeedMigration())
            {
                return;
            }
            // Only activation happens here. No bookings are created and no locks are set on this
            // path.
            Pool.GetManager<UStVASecondManager>().ActivateUStVASecond(MandantId, (short)abJahr);
        }
        /// <summary>
        /// Führt die Migration durch.
        /// </summary>
        /// <param name="abJahr">Jahr für welches die Anmeldung erfolgen soll.</param>
        /// <exception cref="InvalidOperationException">Fehler bei Ausführung der Migration, kein schreiben möglich oder Datensatz nicht im Managerpool vorhanden.</exception>
        public void Migrate(int abJahr)
        {
            // Every reason from CanMigrate goes into the exception text, one per line.
            if (!CanMigrate(abJahr,out var whyNot))
                throw new InvalidOperationException("Migration nicht möglich:\r\n" + string.Join("\r\n", whyNot));
            cancellationToken.ThrowIfCancellationRequested();
            // true means the caller set the locks beforehand. They are then kept after this method
            // and the caller must release them.
            bool pLockUstVaActivationCopyLocked = false;
            if (!IsLocked(out int lockJahr))
            {
                if(!SetLocks(abJahr,out string? why))
                    throw new InvalidOperationException("Migration nicht möglich:\r\n" + why);
            }
            else
            {
                // Locks set for another year do not cover this run, so the migration is refused.
                if (lockJahr != abJahr)
                {
                    throw new InvalidOperationException($"Lock ist für {lockJahr} gesetzt, Migriert wird aber ab {abJahr}.");
                }
                pLockUstVaActivationCopyLocked = true;
            }
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                SetStatus("Mandanten werden ermittelt");
                var mandantenIds = GetMandantenIds(abJahr).Select(x => (vbtext: x.isNebenmandant ? "Nebenmandant" : "Mandant", id: x.id)).ToList();
                cancellationToken.ThrowIfCancellationRequested();
                DbTransaction? pTransaction;
                // All bookings for all mandants go into one transaction. Leaving the using block
                // without reaching Commit discards everything, so a failure in any mandant changes
                // none of them.
                using (pTransaction = Pool.StartTransaction())
                {
                    // The prefix is cleared so that an earlier status heading does not carry over
                    // into this step.
                    UStVALibRefHelper.StatusTextPrepend = null;
                    UStVALibRefHelper.CheckKto2019AndEbKorrs();
                    cancellationToken.ThrowIfCancellationRequested();
                    List<(UStVASecondMeldung um, bool isSecondary)> ustvamelds = new List<(UStVASecondMeldung, bool)>();
                    for (int i = 0; i < mandantenIds.Count; i++)
                    {
                        Mandant? mandant = GetMandant(mandantenIds[i].id);
                        string statustextpraefixLoop = $"Mandant {i + 1} von {mandantenIds.Count} (M:{mandant.Nummer})";
                        SetStatus($"{statustextpraefixLoop}");
                        var zeitraeume = GetZeitraeume(mandant, abJahr);
                        //Prüfung Kontenzuordnung im Mandanten, wenn nicht vorhanden im Kanzleimandant kommt Abbruch mit Fehler-Exception.
                        var lastDate = mandant.Wirtschaftsjahre.OrderByDescending(x => x.Endedatum).Where(x => !x.Geloescht)?.FirstOrDefault()?.Endedatum;
                        if(zeitraeume.Count > 0)
                        {
                            // When periods exist, the end of the first period of the first year is
                            // used instead, for example the end of the first period from abJahr
                            // on.
                            lastDate = zeitraeume.Values.FirstOrDefault()?.Select(x => x.endDatum).FirstOrDefault();
                        }
                        // A missing or default date skips the mapping check for this mandant.
                        if (lastDate.HasValue && lastDate.Value != default)
                        {
                            UStVALibRefHelper.StatusTextPrepend = statustextpraefixLoop + Environment.NewLine;
                            if (!UStVALibRefHelper.CheckKontenzuordnungMandant(mandant, lastDate.Value, out string? why))
                                throw new InvalidOperationException("Migration nicht möglich:\r\n" + why);
                        }
                        foreach (var jahr in zeitraeume.Keys)
                        {
                            var endDate = zeitraeume[jahr].Select(x => x.endDatum).FirstOrDefault();//Reicht die 1. Periode, weil alle die dieselben Buchungen.
                            UStVALibRefHelper.StatusTextPrepend = statustextpraefixLoop + Environment.NewLine;
                            UStVALibRefHelper.CheckUebernehmenAbgabewertAlsKontenwert(mandant, endDate);
                        }
                        // Each mandant's reports are collected so the main report can be set
                        // across all mandants afterwards.
                        MigrateMandant(mandant, abJahr, statustextpraefixLoop, out var _lumSecondaryMandDates);
                        ustvamelds.AddRange(_lumSecondaryMandDates);
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                    SetStatus("Konsolidierungen werden angepasst");
                    // This step runs only after every mandant has been migrated, because it needs
                    // the reports of all of them.
                    MigrateMandantJahrMeldungenSetHauptmeldung(abJahr, ustvamelds);
                    pTransaction?.Commit();
                }
                SetStatus("Migration abgeschlossen", false);
            }
            finally
            {
                // Locks are released only if this call set them, including after an exception.
                // Locks set by the caller stay in place.
                if (!pLockUstVaActivationCopyLocked)
                {
                    ReleaseLocks();
                }
            }
        }
    }
}
