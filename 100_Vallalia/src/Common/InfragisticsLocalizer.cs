/*
 * Writes German replacement texts into the string tables of the Infragistics2.Win assemblies,
 * using reflection on each assembly's Resources type. There are two ways in. SetCustomStrings with
 * version flags resolves the versioned assemblies at once. Setting AutoLocalizationEnabled to true
 * hooks OnAssemblyLoad, which handles each matching assembly as it loads later. Both read the
 * embedded resource set "Vallalia.Infragistics.DE." plus ResourceName from this assembly and
 * compare each entry with Resources.GetString. Only texts that differ are passed to
 * Customizer.SetCustomizedString. The fixed assembly table lives in LocalizationInfo.All, and the
 * on/off flag lives in an AppDomain data slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace Vallalia.Common
{
  public static class InfragisticsLocalizer
  {
    /// <summary>
    /// Key of the AppDomain data slot that holds the flag. Keeping the flag in the AppDomain makes
    /// it readable from anywhere in the domain, not only through this class's statics.
    /// </summary>
    private const string autoEnabledName = "{D9AFE340-E0B7-4A88-8D96-3BDDE5A68CAC}";

    public static bool AutoLocalizationEnabled
    {
      get
      {
        // An unset slot reads as null, which is reported as disabled.
        object data = System.AppDomain.CurrentDomain.GetData(autoEnabledName);
        if (data == null)
          return false;
        return (bool)data;
      }
      set
      {
        var appDomain = System.AppDomain.CurrentDomain;
        // The handler is always removed first, so setting true twice still leaves exactly one
        // subscription, and setting false just unhooks it. Assemblies loaded before enabling are
        // not processed by the handler.
        appDomain.AssemblyLoad -= OnAssemblyLoad;
        if (value)
          appDomain.AssemblyLoad += OnAssemblyLoad;
        appDomain.SetData(autoEnabledName, value);
      }
    }

    /// <summary>
    /// Marked obsolete with error true, so any call to this overload fails to compile. It maps to
    /// the v7_3 flag.
    /// </summary>
    [Obsolete("Überladung mit InfragisticsLocalizerVersions verwenden.", error: true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void SetCustomStrings()
    {
      SetCustomStrings(InfragisticsLocalizerVersions.v7_3);
    }

    [Obsolete("Überladung mit InfragisticsLocalizerVersions verwenden.", error: true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void SetCustomStrings(bool loadV7, bool loadV8)
    {
      // Maps the two booleans onto the flags enum; with both false the call ends in the early
      // return of the flag overload.
      var versions = InfragisticsLocalizerVersions.None;
      if (loadV7)
        versions |= InfragisticsLocalizerVersions.v7_3;
      if (loadV8)
        versions |= InfragisticsLocalizerVersions.v8_1;
      SetCustomStrings(versions);
    }

    [DebuggerNonUserCode]
    public static void SetCustomStrings(InfragisticsLocalizerVersions loadVersions)
    {
      // With no flag requested, nothing is resolved or written.
      if (loadVersions == InfragisticsLocalizerVersions.None)
        return;

      foreach (var info in LocalizationInfo.All.Values)
      {
        // Splits the flag value into single versions, because GetDelegates only accepts one
        // version at a time. The list is the same for every table entry.
        var versions = new List<InfragisticsLocalizerVersions>();
        if ((loadVersions & InfragisticsLocalizerVersions.v7_3) != 0)
          versions.Add(InfragisticsLocalizerVersions.v7_3);
        if ((loadVersions & InfragisticsLocalizerVersions.v8_1) != 0)
          versions.Add(InfragisticsLocalizerVersions.v8_1);
        if ((loadVersions & InfragisticsLocalizerVersions.v8_2) != 0)
          versions.Add(InfragisticsLocalizerVersions.v8_2);
        if ((loadVersions & InfragisticsLocalizerVersions.v10_1) != 0)
          versions.Add(InfragisticsLocalizerVersions.v10_1);

        var delegates = new Dictionary<InfragisticsLocalizerVersions, LocalizationDelegate>();
        foreach (var version in versions)
        {
          LocalizationDelegate localizationDelegate;
          // Versions whose assembly cannot be resolved are skipped. If none resolve, that table
          // entry is not touched at all.
          if (GetDelegates(info, version, out localizationDelegate))
            delegates.Add(version, localizationDelegate);
        }
        if (delegates.Count > 0)
          SetCustomStrings(info.ResourceName, delegates);
      }
    }

    private static void OnAssemblyLoad(object sender, AssemblyLoadEventArgs args)
    {
      if (args == null)
        return;
      var assembly = args.LoadedAssembly;
      if (assembly == null)
        return;
      string fullName = assembly.FullName;
      if (!string.IsNullOrEmpty(fullName))
      {
        // Cheap prefix filter; the version suffix is stripped later in TryGetInfo.
        if (fullName.StartsWith("Infragistics2.Win.", StringComparison.OrdinalIgnoreCase))
        {
          var name = assembly.GetName();
          LocalizationInfo info;
          if (LocalizationInfo.TryGetInfo(name.Name, out info))
          {
            // throwOnError false yields null for a missing type, which leads to the warning below
            // instead of an exception.
            var resourceType = assembly.GetType(info.CustomizerNamespace + ".Resources", throwOnError: false);
            if (resourceType != null)
            {
              var getString = resourceType.GetMethod("GetString", new Type[] { typeof(string) });
              var getStringDelegate = (GetStringDelegate)Delegate.CreateDelegate(typeof(GetStringDelegate), getString);
              // Reads the public static Customizer property. The next line binds
              // SetCustomizedString as an instance delegate on the returned object.
              var customizer = resourceType.InvokeMember("Customizer", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.Public, null, null, null);
              var setCustomizedString = (SetCustomizedStringDelegate)Delegate.CreateDelegate(typeof(SetCustomizedStringDelegate), customizer, "SetCustomizedString");
              var manager = new ResourceManager("Vallalia.Infragistics.DE." + info.ResourceName, typeof(InfragisticsLocalizer).Assembly);
              try
              {
                // Only the invariant-culture set is read and parent cultures are not tried, so the
                // texts must sit in the neutral resources.
                var set = manager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
                foreach (DictionaryEntry de in set)
                {
                  string key = de.Key as string;
                  string value = de.Value as string;
                  if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                  {
                    // Writes only where the current text differs. For example, if GetString
                    // already returns the stored value, no call is made.
                    if (!string.Equals(getStringDelegate(key), value))
                      setCustomizedString(key, value);
                  }
                  else
                  {
                    // Entries with a non-string or empty key or value are traced and skipped.
                    Trace.TraceWarning("Invalid Resource Name/Value in {0}: '{1}'/'{2}'.", info.ResourceName, key, value);
                  }
                }
              }
              catch (Exception ex)
              {
                // Exceptions from reading or applying the set are traced instead of leaving the
                // event handler.
                Trace.TraceError("Fehler beim Übersetzen von {0}: {1}", name.Name, ex.Message);
              }
              finally
              {
                manager.ReleaseAllResources();
              }
            }
            else
            {
              Trace.TraceWarning("{0} kann nicht übersetzt werden, {1} nicht gefunden.", name.Name, info.CustomizerNamespace + ".Resources");
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds an assembly-qualified type name for one version. For example, the UltraWinGrid entry
    /// with v8_1 gives "Infragistics.Win.UltraWinGrid.Resources,
    /// Infragistics2.Win.UltraWinGrid.v8.1". It returns false with a null delegate when
    /// Type.GetType finds nothing.
    /// </summary>
    private static bool GetDelegates(LocalizationInfo info, InfragisticsLocalizerVersions version, out LocalizationDelegate localizationDelegate)
    {
      string resourcesTypeName = info.CustomizerNamespace + ".Resources";
      string assemblyName = info.AssemblyName;
      switch (version)
      {
        case InfragisticsLocalizerVersions.v7_3:
          assemblyName += ".v7.3";
          break;
        case InfragisticsLocalizerVersions.v8_1:
          assemblyName += ".v8.1";
          break;
        case InfragisticsLocalizerVersions.v8_2:
          assemblyName += ".v8.2";
          break;
        case InfragisticsLocalizerVersions.v10_1:
          assemblyName += ".v10.1";
          break;
        default:
          // Combined or unknown flag values land here; SetCustomStrings passes only single flags.
          throw new NotImplementedException(string.Format("Version {0} unbekannt.", version));
      }
      string resourcesTypeFullName = resourcesTypeName + ", " + assemblyName;
      var resourceTypeV = Type.GetType(resourcesTypeFullName);
      if (resourceTypeV != null)
      {
        var getString = resourceTypeV.GetMethod("GetString", new Type[] { typeof(string) });
        var getStringDelegate = (GetStringDelegate)Delegate.CreateDelegate(typeof(GetStringDelegate), getString);

        var customizer = resourceTypeV.InvokeMember("Customizer", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.Public, null, null, null);
        var setCustomizedString = (SetCustomizedStringDelegate)Delegate.CreateDelegate(typeof(SetCustomizedStringDelegate), customizer, "SetCustomizedString");

        localizationDelegate = new LocalizationDelegate(version, getStringDelegate, setCustomizedString);
        return true;
      }
      localizationDelegate = null;
      return false;
    }

    /// <summary>
    /// Applies one resource set to every resolved version. Unlike OnAssemblyLoad, there is no catch
    /// here, so exceptions reach the caller, while the finally still releases the resources.
    /// </summary>
    private static void SetCustomStrings(string resourceName, Dictionary<InfragisticsLocalizerVersions, LocalizationDelegate> delegates)
    {
      var manager = new ResourceManager("Vallalia.Infragistics.DE." + resourceName, typeof(InfragisticsLocalizer).Assembly);
      try
      {
        var set = manager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
        foreach (DictionaryEntry de in set)
          if (de.Key is string && de.Value is string)
          {
            string key = (string)de.Key;
            string value = (string)de.Value;
            foreach (var localizationDelegate in delegates.Values)
            {
              if (!string.Equals(localizationDelegate.GetString(key), value))
                localizationDelegate.SetString(key, value);
            }
          }
      }
      finally
      {
        manager.ReleaseAllResources();
      }
    }

    /// <summary>
    /// One table row: the assembly name without its version suffix, the namespace of its Resources
    /// type, and the suffix of the embedded resource name.
    /// </summary>
    private class LocalizationInfo
    {
      private readonly string customizerNamespace;
      private readonly string resourceName;
      private readonly string assemblyName;

      internal static Dictionary<string, LocalizationInfo> All;

      static LocalizationInfo()
      {
        // Keys ignore case, so loaded assembly names match whatever their casing. Add throws on a
        // duplicate name during type initialization.
        All = new Dictionary<string, LocalizationInfo>(StringComparer.InvariantCultureIgnoreCase);
        var info = new LocalizationInfo("Infragistics2.Win.UltraWinGrid", "Infragistics.Win.UltraWinGrid", "UltraWinGrid");
        All.Add(info.AssemblyName, info);
        info = new LocalizationInfo("Infragistics2.Win.UltraWinTabbedMdi", "Infragistics.Win.UltraWinTabbedMdi", "UltraWinTabbedMdi");
        All.Add(info.AssemblyName, info);
        info = new LocalizationInfo("Infragistics2.Win", "Infragistics.Win", "Win");
        All.Add(info.AssemblyName, info);
        info = new LocalizationInfo("Infragistics2.Win.UltraWinPrintPreviewDialog", "Infragistics.Win.Printing", "WinPrintPreviewDialog");
        All.Add(info.AssemblyName, info);
        info = new LocalizationInfo("Infragistics2.Win.Misc", "Infragistics.Win.Misc", "WinMisc");
        All.Add(info.AssemblyName, info);
        info = new LocalizationInfo("Infragistics2.Win.UltraWinDock", "Infragistics.Win.UltraWinDock", "UltraWinDock");
        All.Add(info.AssemblyName, info);
      }

      private LocalizationInfo(string assemblyName, string customizerNamespace, string resourceName)
      {
        this.assemblyName = assemblyName;
        this.customizerNamespace = customizerNamespace;
        this.resourceName = resourceName;
      }

      public string AssemblyName { get { return assemblyName; } }

      public string ResourceName { get { return resourceName; } }

      public string CustomizerNamespace { get { return customizerNamespace; } }

      internal static bool TryGetInfo(string assemblyName, out LocalizationInfo info)
      {
        // Cuts at the last ".v", case-insensitively; for example "Infragistics2.Win.Misc.v10.1"
        // becomes "Infragistics2.Win.Misc". Requiring pos > 0 keeps a name that starts with ".v"
        // from being cut to an empty key.
        int pos = assemblyName.LastIndexOf(".v", StringComparison.InvariantCultureIgnoreCase);
        if (pos > 0)
          assemblyName = assemblyName.Substring(0, pos);
        return All.TryGetValue(assemblyName, out info);
      }

    }

    /// <summary>
    /// Bundles one version with its bound read and write delegates for the Resources type of that
    /// version.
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

      public InfragisticsLocalizerVersions Version { get { return version; } }
      public GetStringDelegate GetString { get { return getString; } }
      public SetCustomizedStringDelegate SetString { get { return setString; } }
    }

    /// <summary>
    /// These signatures must match GetString(string) and SetCustomizedString(string, string) so
    /// that Delegate.CreateDelegate can bind to them.
    /// </summary>
    private delegate string GetStringDelegate(string name);
    private delegate void SetCustomizedStringDelegate(string name, string value);
  }
}
