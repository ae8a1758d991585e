/*
 * Provides the shared base for workflow data access. Subclasses supply the raw loads, and this
 * class caches and shapes the results. It keeps lazy, per-instance caches for banks, countries,
 * tax keys per chart of accounts, cities per country and privileges per user and client; the
 * tax-key and privilege caches are guarded by locks. LoadMandantDetails calls the subclass's
 * LoadMandantDetailsCore, wraps the returned records in KontoModel lookups with their tax keys,
 * and hands them to the client container. It also resolves users from stored identifiers, copies a
 * document to a temp file and picks unique export zip names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Vallalia.Data;
using Vallalia.Interfaces;
using Vallalia.Lizenzen;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using DrariRia;

namespace Vallalia.Workflow
{
    public abstract class CommonDataModel : ICommonDataModel
    {
        /// <summary>
        /// Tax keys per chart-of-accounts id, keyed by tax-key id. This dictionary is also the lock
        /// object for GetSteuerschluessels.
        /// </summary>
        private readonly Dictionary<long, Dictionary<long, SteuerschluesselModel>> stsByKtPlan = new Dictionary<long, Dictionary<long, SteuerschluesselModel>>();
        /// <summary>
        /// Privileges per user DbKennung, then per client id. Keys are compared case-insensitively,
        /// so "SB12" and "sb12" share one entry.
        /// </summary>
        private readonly Dictionary<string, Dictionary<long, WorkflowPrivilege>> privCache;
        private ICollection<Bank> _banken;
        private ICollection<Steuerschluessel> archivSts;
        private Dictionary<string, Dictionary<string, List<string>>> cityCache;
        private ICollection<Land> laender;

        protected abstract WorkflowPrivilege LoadPrivileges(IWorkflowUser user, long mandantId);
        public abstract WorkflowPrivilege FirmaPrivileges { get; }
        public IList<IBereich> Bereiche { get; } = Array.Empty<IBereich>();

        protected CommonDataModel(bool onlineMode)
        {
            OnlineMode = onlineMode;
            privCache = new Dictionary<string, Dictionary<long, WorkflowPrivilege>>(StringComparer.OrdinalIgnoreCase);
        }

        public bool OnlineMode { get; }
        /// <summary>
        /// Keys are "sb" or "web" plus the id, for example "web7". An id that is missing gets a
        /// placeholder user, which is added to the dictionary GetAllusers returned.
        /// </summary>
        public IWorkflowUser GetUser(long id, bool isWebUser)
        {
            var dict = GetAllusers();
            var key = (isWebUser ? "web" : "sb") + id;
            if (dict.TryGetValue(key, out var user))
                return user;
            user = WorkflowUser.GetUnknown(id, isWebUser);
            dict.Add(key, user);
            return user;
        }

        public IWorkflowUser GetUser(string dbKennung)
        {
            if (string.IsNullOrEmpty(dbKennung))
                return WorkflowUser.Unknown;

            // "sb12" gives GetUser(12, false) and "web7" gives GetUser(7, true). Text after the
            // prefix that is not a number, such as "sbx", falls through to Unknown.
            if (dbKennung.StartsWith("sb") && long.TryParse(dbKennung.Substring(2), out var id))
                return GetUser(id, false);

            if (dbKennung.StartsWith("web") && long.TryParse(dbKennung.Substring(3), out id))
                return GetUser(id, true);

            return WorkflowUser.Unknown;
        }

        public IWorkflowUser GetUser(BaseObject baseObject)
        {
            if (baseObject == null)
                throw new ArgumentNullException(nameof(baseObject));

            // The last editor wins. The creator is used only when GeaendertVon is empty.
            var dbKennung = string.IsNullOrEmpty(baseObject.GeaendertVon) ? baseObject.ErstelltVon : baseObject.GeaendertVon;
            return GetUser(dbKennung);
        }

        public abstract IDictionary<string, IWorkflowUser> GetAllusers();
        public abstract IWorkflowUser LoggedInUser { get; }
        public abstract WorkflowFirma CurrentFirma { get; }

        /// <summary>
        /// Loaded on first access and then reused. If the loader returns null, it runs again on the
        /// next access.
        /// </summary>
        public ICollection<Bank> Banken => _banken ?? (_banken = LoadBanken());

        public ICollection<Land> Laender => laender ?? (laender = LoadLaender());

        public abstract bool CanExecVallaliaSearch { get; }

        public void ExecVallaliaSearch()
        {
            if (!CanExecVallaliaSearch)
                throw new NotSupportedException("vallalia.search steht nicht zur Verfügung.");

            var psi = GetVallaliaSearchStartInfo();
            if (!File.Exists(psi.FileName))
                throw new FileNotFoundException("vallalia.search ist nicht installiert.", psi.FileName);

            // Starts the process without waiting for it, and disposes the returned handle at once.
            Process.Start(psi)?.Dispose();
        }

        protected abstract ProcessStartInfo GetVallaliaSearchStartInfo();

        protected abstract ICollection<Land> LoadLaender();

        protected abstract ICollection<Bank> LoadBanken();

        public abstract Dictionary<long, KontoModel> LoadSachkontenMandant(Wirtschaftsjahr wirtschaftsjahr, bool reload);
        public abstract Kreditoren LoadKreditoren(long mandantId, DateTime stichtag);
        public abstract Debitoren LoadDebitoren(long mandantId, DateTime stichtag);
        public abstract Wirtschaftsjahr GetAktuellesFibuWirtschaftsjahr(Mandant mandant);
        protected abstract (Wirtschaftsjahr WirtschaftsJahr, List<Kostenstelle> Kostenstellen, Sachkonten Sachkonten, Dictionary<long, SachkontoSimple> SachkontenSimple, Kreditoren Kreditoren, Debitoren Debitoren) LoadMandantDetailsCore(Mandant mandant, MandantDaten details,
            CancellationToken cancellationToken = default);

        protected abstract Dictionary<string, List<string>> LoadCities(string isoCode2);

        /// <summary>
        /// The first call for a plan builds and stores its dictionary; later calls return that same
        /// instance. The archive is loaded once, inside the lock.
        /// </summary>
        public Dictionary<long, SteuerschluesselModel> GetSteuerschluessels(long kontenplanId)
        {
            lock (stsByKtPlan)
            {
                if (stsByKtPlan.TryGetValue(kontenplanId, out var dict))
                    return dict;

                if (archivSts == null)
                    archivSts = LoadArchivSteuerschluessel();

                // Plan id 0 takes every archived key unfiltered. Any other id keeps only the keys
                // IsAllowedSts accepts at the time of this first build; the cached result is not
                // rebuilt later. Duplicate key ids make ToDictionary throw.
                dict = archivSts.Where(x => kontenplanId == 0 || x.IsAllowedSts(DateTime.Now, kontenplanId)).Select(x => new SteuerschluesselModel(kontenplanId, x)).ToDictionary(x => x.Id);
                stsByKtPlan.Add(kontenplanId, dict);
                return dict;
            }
        }

        public SteuerschluesselModel GetSteuerschluessel(long kontenplanId, long stsId)
        {
            // Returns null when the plan has no key with that id.
            return GetSteuerschluessels(kontenplanId).TryGetValue(stsId, out var sts) ? sts : null;
        }

        protected abstract ICollection<Steuerschluessel> LoadArchivSteuerschluessel();

        /// <summary>
        /// Returns null for an unknown postal code. Neither argument may be null, because both are
        /// dictionary keys. The country cache, unlike the tax-key and privilege caches, is not
        /// locked.
        /// </summary>
        public List<string> GetCities(string isoCode2, string postleitzahl)
        {
            if (cityCache == null)
                cityCache = new Dictionary<string, Dictionary<string, List<string>>>(StringComparer.OrdinalIgnoreCase);

            if (!cityCache.TryGetValue(isoCode2, out var dict))
            {
                dict = LoadCities(isoCode2);
                // Postal-code lookups must ignore case, so a loader whose dictionary uses another
                // comparer is rejected before anything is cached.
                if (!Equals(dict.Comparer, StringComparer.OrdinalIgnoreCase))
                    throw new InvalidOperationException("Der Comparer der PLZ-Dictionary zurückgegeben von " + GetType().FullName + " ist nicht " + nameof(StringComparer) + "." + nameof(StringComparer.OrdinalIgnoreCase) + ".");
                cityCache.Add(isoCode2, dict);
            }

            return dict.TryGetValue(postleitzahl, out var orte) ? orte : null;
        }

        public WorkflowPrivilege GetMandantPrivileges(long mandantId)
        {
            return GetMandantPrivileges(LoggedInUser, mandantId);
        }

        public WorkflowPrivilege GetMandantPrivileges(IWorkflowUser user, long mandantId)
        {
            // Null users and account types other than Sachbearbeiter and WebUser always get Empty. Nothing
            // is cached for them.
            switch (user?.Type)
            {
                case AccountType.Sachbearbeiter:
                case AccountType.WebUser:
                    break;
                default:
                    return WorkflowPrivilege.Empty;
            }

            lock (privCache)
            {
                // On a user's first request an empty inner dictionary is added and control falls
                // through to the load. A hit in an existing inner dictionary returns at once.
                // LoadPrivileges runs while the lock is held.
                if (!privCache.TryGetValue(user.DbKennung, out var dict))
                    privCache.Add(user.DbKennung, dict = new Dictionary<long, WorkflowPrivilege>());
                else if (dict.TryGetValue(mandantId, out var p))
                    return p;

                dict.Add(mandantId, LoadPrivileges(user, mandantId));
                return dict[mandantId];
            }
        }

        /// <summary>
        /// Empties every user's entries, so the next request reloads from LoadPrivileges.
        /// </summary>
        public void ClearPrivilegeCache()
        {
            lock (privCache)
            {
                privCache.Clear();
            }
        }

        public HashSet<IWorkflowUser> GetRechnungPrueferForMandant(long mandantId, IEnumerable<IWorkflowUser> candidates)
        {
            // Each candidate is checked against the cache, which may load its privileges.
            return candidates.Where(x => GetMandantPrivileges(x, mandantId).EigeneRechnungenPruefen).ToHashSet();
        }

        public void LoadMandantDetails(MandantContainer mandant, MandantDaten details, CancellationToken cancellationToken = default)
        {
            var mandantInfo = mandant?.Mandant ?? throw new ArgumentNullException(nameof(mandant));
            // Any part of the returned tuple may be null; the matching lookup passed to SetDetails
            // is then null.
            var (wirtschaftsJahr, kostenstellen, sachkonten, sachkontenSimple, kreditoren, debitoren) = LoadMandantDetailsCore(mandantInfo, details, cancellationToken);

            Dictionary<long, Kostenstelle> ktos;
            Dictionary<long, Kostenstelle> ktrs;
            if (kostenstellen != null)
            {
                ktos = new Dictionary<long, Kostenstelle>();
                ktrs = new Dictionary<long, Kostenstelle>();
                // IstKtr sorts each entry into cost objects (ktrs) or cost centers (ktos). A
                // duplicate id within one group throws.
                foreach (var k in kostenstellen)
                {
                    (k.IstKtr ? ktrs : ktos).Add(k.Id, k);
                }
            }
            else
            {
                ktos = null;
                ktrs = null;
            }

            Dictionary<long, KontoModel> skos;
            // Ledger accounts are built only when all three parts are present, because each needs
            // its display data and the fiscal year's chart of accounts for its tax key.
            if (sachkonten != null && sachkontenSimple != null && wirtschaftsJahr != null)
            {
                skos = new Dictionary<long, KontoModel>();
                foreach (var s in sachkonten)
                {
                    // An account with no simple entry is still included, with its own number and
                    // names.
                    if (sachkontenSimple.TryGetValue(s.Id, out var ko))
                        skos[s.Id] = new KontoModel(s, ko, GetSteuerschluessel(wirtschaftsJahr.KontenplanId, s.CurrentDaten.SteuerschluesselId));
                    else
                        skos[s.Id] = new KontoModel(s, null, GetSteuerschluessel(wirtschaftsJahr.KontenplanId, s.CurrentDaten.SteuerschluesselId));

                    // Checks for cancellation whenever the count reaches a multiple of 50, for
                    // example after accounts 50 and 100. A duplicate id overwrites an entry
                    // without raising the count.
                    if (skos.Count % 50 == 0)
                        cancellationToken.ThrowIfCancellationRequested();
                }
            }
            else
            {
                skos = null;
            }

            var kr = kreditoren?.ToDictionary(x => x.Id, x => new KontoModel(x));
            cancellationToken.ThrowIfCancellationRequested();
            var dt = debitoren?.ToDictionary(x => x.Id, x => new KontoModel(x));

            mandant.SetDetails(wirtschaftsJahr, ktos, ktrs, skos, kr, dt);
        }

        public string ExtractDocument(WorkflowObjekt objekt)
        {
            // Returns null when there is no document. Otherwise it returns the path of a new temp
            // file, which the caller then owns.
            if (objekt.Dokument == null)
                return null;

            var dir = Path.Combine(Path.GetTempPath(), "vallalia.workflow");
            Directory.CreateDirectory(dir);
            // The name comes from the document GUID plus the extension of the original file name.
            string target = Vallalia.IO.Path.CreateTempFileName(dir, objekt.Dokument.DokumentGuid.ToString("D"), Path.GetExtension(objekt.Dokument.Dateiname));

            try
            {
                // Temp documents supply their own stream, and all others are opened by the
                // subclass.
                using (var src = (objekt.Dokument as WorkflowTempDokument)?.GetContentStream() ?? OpenDokument(objekt))
                using (var fs = new FileStream(target, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    src.CopyTo(fs);
                }

                var retVal = target;
                // Clearing target keeps the finally block from deleting the finished file. If the
                // copy fails, the partial file is removed.
                target = null;
                return retVal;
            }
            finally
            {
                if (!string.IsNullOrEmpty(target))
                    Vallalia.IO.Path.TryDeleteFile(target);
            }
        }

        protected abstract Stream OpenDokument(WorkflowObjekt objekt);

        public LicenseCheckResult CheckLicence(WorkflowLicence license)
        {
            // In online mode the result is always Ok and CheckLicenceCore is not called.
            return OnlineMode ? LicenseCheckResult.Ok : CheckLicenceCore(license);
        }

        protected abstract LicenseCheckResult CheckLicenceCore(WorkflowLicence license);

        protected static string GetTorderelExtExportZipName(string destFolder, WorkflowObjekt item)
        {
            // Appends _1, _2 and so on until no file exists. For example, TorderelR1.zip becomes
            // TorderelR1_1.zip. The check and the later creation are separate steps.
            string GetUniqueName(string name)
            {
                string fileName = Vallalia.IO.Path.FilterFileName(name, true);
                string destFile = Path.Combine(destFolder, "Torderel" + fileName + ".zip");
                int i = 1;
                while (File.Exists(destFile))
                {
                    destFile = Path.Combine(destFolder, $"Torderel{fileName}_{i++}.zip");
                }

                return destFile;
            }

            // BelegNummer2 is used when present; otherwise the current time in ddMMyyHHmmss form
            // names the file.
            if (!string.IsNullOrEmpty(item.BelegNummer2))
                return GetUniqueName(item.BelegNummer2);

            return GetUniqueName(DateTime.Now.ToString("ddMMyyHHmmss"));
        }
    }
}
