/*
 * Copies German strings from resources embedded in this assembly into the customizers of loaded
 * Infragistics assemblies, so that their built-in texts are replaced. There are two paths. The
 * public SetCustomStrings walks the LocalizationInfo table and each requested version, resolves
 * each Resources type with GetDelegates, and writes through the private SetCustomStrings.
 * AutoLocalizationEnabled instead hooks AssemblyLoad, and OnAssemblyLoad then applies the strings
 * to each matching assembly as it loads. Both paths read the resource "Vallalia.Infragistics.DE."
 * plus ResourceName for the invariant culture, and write only strings that differ from the current
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Vallalia.Common
{
    /// <summary>
    /// Dynamischer Custom-Resource Setter für Infragistics v10.1.
    /// 
    /// Infragistics lädt die Resourcen (ResourceManager) direkt aus der Assembly und das erst beim ersten
    /// Aufruf einer Resource. Daher müssen wir diese früh genug in die Assembly schreiben.
    ///
    /// Es können mehrere Infragistics-Versionen gleichzeitig übersetzt werden (<see cref="InfragisticsLocalizerVersions"/>).
    /// </summary>
    public static class InfragisticsLocalizer
	{
        /// <summary>
        /// Bound to the static GetString(string) method of an Infragistics Resources type.
        /// </summary>
        private delegate string GetStringDelegate(string name);
        /// <summary>
        /// Bound to the instance method SetCustomizedString(string, string) of the object returned
        /// by the static Customizer property.
        /// </summary>
        private delegate void SetCustomizedStringDelegate(string name, string value);

        #region Autolocalizzation für Anwendung
        /// <summary>
        /// Key of the AppDomain data slot that holds the flag, so the value lives in the AppDomain
        /// rather than in a static field.
        /// </summary>
        private static readonly string autoEnabledName = "{D9AFE340-E0B7-4A88-8D96-3BDDE5A68CAC}";
        /// <summary>
        /// The getter returns false until the flag is first set. The setter always unsubscribes
        /// first, so setting true twice leaves one handler and setting false leaves none. Only
        /// assemblies loaded after enabling raise AssemblyLoad, so ones already loaded are not
        /// translated this way.
        /// </summary>
        public static bool AutoLocalizationEnabled
        {
            get
            {
                object o = AppDomain.CurrentDomain.GetData(autoEnabledName);
                if (o == null) { return false; }
                return (bool)o;
            }
            set
            {
                AppDomain domain = AppDomain.CurrentDomain;
                domain.AssemblyLoad -= OnAssemblyLoad;
                if (value) { domain.AssemblyLoad += OnAssemblyLoad; }
                domain.SetData(autoEnabledName, value);
            }
        }
        #endregion

        /// <summary>
        /// Maps a version-less Infragistics assembly name to the namespace of its Resources type
        /// and to the suffix of the matching embedded resource.
        /// </summary>
        private class LocalizationInfo
        {
            private readonly string customizerNamespace;
            private readonly string resourceName;
            private readonly string assemblyName;

            /// <summary>
            /// Keyed case-insensitively and filled once by the static constructor with six entries.
            /// Both TryGetInfo and the public SetCustomStrings read it.
            /// </summary>
            internal static Dictionary<string, LocalizationInfo> All;

            static LocalizationInfo()
            {
                All = new Dictionary<string, LocalizationInfo>(StringComparer.InvariantCultureIgnoreCase);
                All.Add("Infragistics2.Win.UltraWinGrid", new LocalizationInfo("Infragistics2.Win.UltraWinGrid", "Infragistics.Win.UltraWinGrid", "UltraWinGrid"));
                All.Add("Infragistics2.Win.UltraWinTabbedMdi", new LocalizationInfo("Infragistics2.Win.UltraWinTabbedMdi", "Infragistics.Win.UltraWinTabbedMdi", "UltraWinTabbedMdi"));
                All.Add("Infragistics2.Win", new LocalizationInfo("Infragistics2.Win", "Infragistics.Win", "Win"));
                // Here the namespace (Infragistics.Win.Printing) does not follow the assembly
                // name, so Resources is looked up in that namespace.
                All.Add("Infragistics2.Win.UltraWinPrintPreviewDialog", new LocalizationInfo("Infragistics2.Win.UltraWinPrintPreviewDialog", "Infragistics.Win.Printing", "WinPrintPreviewDialog"));
                All.Add("Infragistics2.Win.Misc", new LocalizationInfo("Infragistics2.Win.Misc", "Infragistics.Win.Misc", "WinMisc"));
                All.Add("Infragistics2.Win.UltraWinDock", new LocalizationInfo("Infragistics2.Win.UltraWinDock", "Infragistics.Win.UltraWinDock", "UltraWinDock"));
            }

            private LocalizationInfo(string assemblyName, string customizerNamespace, string resourceName)
            {
                this.assemblyName = assemblyName;
                this.customizerNamespace = customizerNamespace;
                this.resourceName = resourceName;
            }

            public string AssemblyName
            {
                get { return assemblyName; }
            }

            public string ResourceName
            {
                get { return resourceName; }
            }

            public string CustomizerNamespace
            {
                get { return customizerNamespace; }
            }

            /// <summary>
            /// Strips the version so the table can match. For example,
            /// "Infragistics2.Win.UltraWinGrid.v10.1" becomes "Infragistics2.Win.UltraWinGrid". A
            /// name without ".v" stays as it is, and a match at index 0 is ignored.
            /// </summary>
            internal static bool TryGetInfo(string assemblyName, out LocalizationInfo info)
            {
                // Versionskennung abschneiden, zB Infragistics2.Win.v10.1
                int idxV = assemblyName.LastIndexOf(".v", StringComparison.InvariantCultureIgnoreCase);
                if (idxV > 0) { assemblyName = assemblyName.Substring(0, idxV); }
                return All.TryGetValue(assemblyName, out info);
            }
        }

        /// <summary>
        /// Holds the bound get and set delegates for one Infragistics version of one assembly.
        /// </summary>
        private class LocalizationDelegate
        {
            private readonly InfragisticsLocalizerVersions version;
            private readonly GetStringDelegate getString;
            private readonly SetCustomizedStringDelegate setString;

            internal LocalizationDelegate(InfragisticsLocalizerVersions version, GetStringDelegate getString, SetCustomizedStringDelegate setString)
            {
                this.version = version;
                this.getString = getString;
                this.setString = setString;
            }

            public InfragisticsLocalizerVersions Version
            {
                get { return version; }
            }

            public GetStringDelegate GetString
            {
                get { return getString; }
            }

            public SetCustomizedStringDelegate SetString
            {
                get { return setString; }
            }
        }

        /// <summary>
        /// Lädt den Custom Resource Manager mit individuellen Ressourcen.
        /// </summary>
        [DebuggerNonUserCode]
        public static void SetCustomStrings(InfragisticsLocalizerVersions loadVersions)
        {
            // None does nothing.
            if (loadVersions == InfragisticsLocalizerVersions.None) { return; }
            foreach (var info in LocalizationInfo.All.Values)
            {
                // Each flag is tested on its own, so a combined value such as v8_2 | v10_1 yields
                // both versions. The list is rebuilt for every table entry.
                var versionsToCheck = new List<InfragisticsLocalizerVersions>();
#pragma warning disable 618
                if ((loadVersions & InfragisticsLocalizerVersions.v7_3) != 0) { versionsToCheck.Add(InfragisticsLocalizerVersions.v7_3); }
                if ((loadVersions & InfragisticsLocalizerVersions.v8_1) != 0) { versionsToCheck.Add(InfragisticsLocalizerVersions.v8_1); }
                if ((loadVersions & InfragisticsLocalizerVersions.v8_2) != 0) { versionsToCheck.Add(InfragisticsLocalizerVersions.v8_2); }
#pragma warning restore 618
                if ((loadVersions & InfragisticsLocalizerVersions.v10_1) != 0) { versionsToCheck.Add(InfragisticsLocalizerVersions.v10_1); }
                var delegates = new Dictionary<InfragisticsLocalizerVersions, LocalizationDelegate>();
                foreach (var version in versionsToCheck)
                {
                    LocalizationDelegate del;
                    // A version whose assembly cannot be resolved is skipped without a message.
                    if (GetDelegates(info, version, out del)) { delegates.Add(version, del); }
                }
                // An entry with no resolvable version is skipped, so its resource file is never
                // opened.
                if (delegates.Count > 0)
                {
                    SetCustomStrings(info.ResourceName, delegates);
                }
            }
        }

        /// <summary>
        /// Filters by the full name prefix "Infragistics2.Win.", then looks up the short name.
        /// Version suffixes are stripped by TryGetInfo.
        /// </summary>
        private static void OnAssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            // AssemblyLoad wird für jede einzelne Assembly aufgerufen, die von der aktuellen Appdomain gebraucht wird.
            if (args == null) { return; }
            var assembly = args.LoadedAssembly;
            if (assembly == null) { return; }
            var assemblyName = assembly.FullName;
            if (string.IsNullOrEmpty(assemblyName)) { return; }
            if (!assemblyName.StartsWith("Infragistics2.Win.", StringComparison.OrdinalIgnoreCase)) { return; }
            var aName = assembly.GetName();
            LocalizationInfo info;
            if (!LocalizationInfo.TryGetInfo(aName.Name, out info)) { return; }
            // With throwOnError false, a missing type gives null, and the method only traces a
            // warning.
            var infraType = assembly.GetType(info.CustomizerNamespace + ".Resources", false);
            if (infraType == null)
            {
                Trace.TraceWarning("{0} kann nicht übersetzt werden, {1} nicht gefunden.", aName.Name, info.CustomizerNamespace + ".Resources");
                return;
            }
            Stopwatch timer = Stopwatch.StartNew();
            // These bindings sit outside the try below, so an exception from them is not caught by
            // its catch.
            var getMethod = infraType.GetMethod("GetString", new Type[] { typeof(string) });
            var getDel = (GetStringDelegate)Delegate.CreateDelegate(typeof(GetStringDelegate), getMethod);
            var customizer = infraType.InvokeMember("Customizer", BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Static, null, null, null);
            var setDel = (SetCustomizedStringDelegate)Delegate.CreateDelegate(typeof(SetCustomizedStringDelegate), customizer, "SetCustomizedString");
            // The embedded resource name is "Vallalia.Infragistics.DE." plus ResourceName, e.g.
            // "Vallalia.Infragistics.DE.UltraWinGrid"; renaming a .resx breaks the match.
            ResourceManager manager = new ResourceManager("Vallalia.Infragistics.DE." + info.ResourceName, typeof(InfragisticsLocalizer).Assembly);
            try
            {
                // createIfNotExists is true and tryParents is false, so only the invariant
                // resource set is read.
                var rSet = manager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
                int counter = 0;
                foreach (DictionaryEntry entry in rSet)
                {
                    string key = entry.Key as string;
                    string value = entry.Value as string;
                    // Empty keys or values are skipped with a warning. The private
                    // SetCustomStrings skips only null ones.
                    if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
                    {
                        Trace.TraceWarning("Invalid Resource Name/Value in {0}: '{1}'/'{2}'.", info.ResourceName, key, value);
                        continue;
                    }
                    // String mit gleichen Namen gefunden, ersetzen!!
                    if (!string.Equals(getDel(key), value))
                    {
                        // Writes only when the current string differs, e.g. a key that already
                        // holds the German text is left alone.
                        setDel(key, value);
                        counter++;
                    }
                }
            }
            catch (Exception x)
            {
                // Errors are traced and not rethrown, so a failed translation does not abort the
                // assembly load.
                Trace.TraceError("Fehler beim Übersetzen von {0}: {1}", aName.Name, x.Message);
            }
            finally { manager.ReleaseAllResources(); }
        }

        /// <summary>
        /// Builds an assembly-qualified name such as "Infragistics.Win.UltraWinGrid.Resources,
        /// Infragistics2.Win.UltraWinGrid.v10.1" and binds both delegates. It returns false when
        /// Type.GetType finds no such type. Any value other than a single known flag, including
        /// combined flags, throws NotImplementedException, so callers must pass one version at a
        /// time.
        /// </summary>
        private static bool GetDelegates(LocalizationInfo info, InfragisticsLocalizerVersions version, out LocalizationDelegate localizationDelegate)
        {
            string @namespace = info.CustomizerNamespace + ".Resources";
            string asmName = info.AssemblyName;
            switch (version)
            {
#pragma warning disable 618
                case InfragisticsLocalizerVersions.v7_3: asmName += ".v7.3"; break;
                case InfragisticsLocalizerVersions.v8_1: asmName += ".v8.1"; break;
                case InfragisticsLocalizerVersions.v8_2: asmName += ".v8.2"; break;
#pragma warning restore 618
                case InfragisticsLocalizerVersions.v10_1: asmName += ".v10.1"; break;
                default: throw new NotImplementedException(string.Format("Version {0} unbekannt.", version));
            }
            Type infraType = Type.GetType(string.Format("{0}, {1}", @namespace, asmName));
            if (infraType != null)
            {
                var getMethod = infraType.GetMethod("GetString", new Type[] { typeof(string) });
                var getDel = (GetStringDelegate)Delegate.CreateDelegate(typeof(GetStringDelegate), getMethod);
                var customizer = infraType.InvokeMember("Customizer", BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Static, null, null, null);
                var setDel = (SetCustomizedStringDelegate)Delegate.CreateDelegate(typeof(SetCustomizedStringDelegate), customizer, "SetCustomizedString");
                localizationDelegate = new LocalizationDelegate(version, getDel, setDel);
                return true;
            }
            localizationDelegate = null;
            return false;
        }

        /// <summary>
        /// Applies every string of the resource to each version's customizer. Exceptions are not
        /// caught here and reach the caller, while the finally block still releases the resource
        /// set.
        /// </summary>
        private static void SetCustomStrings(string resourceName, Dictionary<InfragisticsLocalizerVersions, LocalizationDelegate> delegates)
        {
            ResourceManager manager = new ResourceManager("Vallalia.Infragistics.DE." + resourceName, typeof(InfragisticsLocalizer).Assembly);
            try
            {
                var rSet = manager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
                foreach (DictionaryEntry entry in rSet)
                {
                    string key = entry.Key as string;
                    // Only null keys and values are skipped here, so empty strings are still
                    // written.
                    if (key == null) { continue; }
                    string value = entry.Value as string;
                    if (value == null) { continue; }
                    foreach (var del in delegates.Values)
                    {
                        // String mit gleichen Namen gefunden, ersetzen!!
                        if (!string.Equals(del.GetString(key), value))
                        {
                            del.SetString(key, value);
                        }
                    }
                }
            }
            finally { manager.ReleaseAllResources(); }
        }
    }
}
