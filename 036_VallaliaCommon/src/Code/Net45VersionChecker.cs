/*
 * Reads the installed .NET Framework 4.5+ release from the registry and maps it to a Net45Version
 * member, a Version and a display string. NetVersion does the registry read and caches the result.
 * Version and VersionString both derive from NetVersion and cache their own values. IsInstalled
 * compares NetVersion's integer value with a per-version threshold. Dispose only clears the three
 * caches, so the next property access reads the registry again.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace Vallalia.Common.Code
{
    /// <summary>
    /// Derives from DescriptionAttribute so that its text comes back through the inherited
    /// Description property, which VersionString reads from the Net45Version enum fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class DescriptionDeAttribute : DescriptionAttribute
    {
        public DescriptionDeAttribute(string description)
            : base(description)
        {
        }
    }

    public sealed class Net45VersionChecker : IDisposable
    {
        /// <summary>
        /// Chooses which registry subkey NetVersion reads; it is fixed at construction, so a
        /// different choice needs a new instance.
        /// </summary>
        private readonly bool _langPack;
        /// <summary>
        /// Caches the result of Version; it is null until the first access and again after Dispose.
        /// </summary>
        private Version _version;

        public Net45VersionChecker(bool langPack = false)
        {
            _langPack = langPack;
        }

        public Version Version
        {
            get
            {
                // Computed once from NetVersion, so the registry is read at most once per cache
                // lifetime.
                if (_version != null) return _version;
                switch (NetVersion)
                {
                    // No usable release found yields new Version(), which is 0.0.
                    case Net45Version.Nothing:
                        _version = new Version();
                        break;
                    case Net45Version.V4_5:
                        _version = new Version(4, 5);
                        break;
                    // Each pair of enum members maps to the same Version, so callers of Version
                    // cannot tell the two variants apart; use NetVersion for that.
                    case Net45Version.V4_5_1_81:
                    case Net45Version.V4_5_1:
                        _version = new Version(4, 5, 1);
                        break;
                    case Net45Version.V4_5_2:
                        _version = new Version(4, 5, 2);
                        break;
                    case Net45Version.V4_6_W10:
                    case Net45Version.V4_6:
                        _version = new Version(4, 6);
                        break;
                    case Net45Version.V4_6_1_W10:
                    case Net45Version.V4_6_1:
                        _version = new Version(4, 6, 1);
                        break;
                    case Net45Version.V4_6_2_W10:
                    case Net45Version.V4_6_2:
                        _version = new Version(4, 6, 2);
                        break;
                    case Net45Version.V4_7_W10:
                    case Net45Version.V4_7:
                        _version = new Version(4, 7);
                        break;
                    case Net45Version.V4_7_1_W10:
                    case Net45Version.V4_7_1:
                        _version = new Version(4, 7, 1);
                        break;
                    case Net45Version.V4_7_2_W10:
                    case Net45Version.V4_7_2:
                        _version = new Version(4, 7, 2);
                        break;
                    case Net45Version.V4_8_W10:
                    case Net45Version.V4_8:
                        _version = new Version(4, 8);
                        break;
                    // Any enum value not listed here, including a raw number cast to Net45Version,
                    // throws instead of caching a result.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                return _version;
            }
        }

        /// <summary>
        /// Nullable so that null can mean "not read yet"; a cached Nothing is distinct from an
        /// unread value.
        /// </summary>
        private Net45Version? _net45Version;
        public Net45Version NetVersion
        {
            get
            {
                if (_net45Version != null) return _net45Version.Value;
                // When _langPack is set, an extra subkey level is appended and the Release value
                // is read from there instead.
                var registryPath = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\" + (_langPack ? @"1031\" : "");
                RegistryKey regKey;
                using (
                    regKey = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryView.Registry32,
                        RegistryExtensions.RegistryAccessMask.QueryValue | RegistryExtensions.RegistryAccessMask.EnumerateSubKeys).OpenSubKey(registryPath)
                )
                {
                    // A missing subkey or a missing Release value gives 0. Otherwise the value
                    // must box an int, or the cast throws. For example, Release 461810 passes
                    // Get45PlusVersion as V4_7_2_W10.
                    _net45Version = (Net45Version)(regKey?.GetValue("Release") != null
                                                       ? (int)Get45PlusVersion((int)regKey.GetValue("Release"))
                                                       : 0);
                }

                return _net45Version.Value;
            }
        }

        private string _versionString;
        public string VersionString
        {
            get
            {
                // An empty string is cached when no DescriptionDe attribute exists, so later calls
                // skip the reflection lookup as well.
                if (_versionString != null) return _versionString;
                _versionString = "";
                // Looks up the enum field whose name equals NetVersion's name and takes the first
                // DescriptionDe attribute declared directly on it.
                foreach (var attribute in NetVersion.GetType().GetField(NetVersion.ToString())
                    .GetCustomAttributes(typeof(DescriptionDeAttribute), false))
                {
                    var descriptionDeAttribute = attribute as DescriptionDeAttribute;
                    if (descriptionDeAttribute != null)
                    {
                        _versionString = descriptionDeAttribute.Description;
                        break;
                    }
                }

                return _versionString;
            }
        }

        /// <summary>
        /// Frees no resources; it only resets the caches so that a later access computes everything
        /// fresh.
        /// </summary>
        public void Dispose()
        {
            _net45Version = null;
            _version = null;
            _versionString = null;
        }

        public bool IsInstalled(Net45Version net45Version)
        {
            switch (net45Version)
            {
                // Nothing counts as always installed, whatever the registry holds.
                case Net45Version.Nothing:
                    return true;
                case Net45Version.V4_5:
                    // Compares the integer value of the cached NetVersion against a threshold, so
                    // this triggers the registry read on first use. Both members of each pair
                    // share one threshold.
                    return (int)NetVersion >= 378389;
                case Net45Version.V4_5_1_81:
                case Net45Version.V4_5_1:
                    return (int)NetVersion >= 378675;
                case Net45Version.V4_5_2:
                    return (int)NetVersion >= 379893;
                case Net45Version.V4_6_W10:
                case Net45Version.V4_6:
                    return (int)NetVersion >= 393295;
                case Net45Version.V4_6_1_W10:
                case Net45Version.V4_6_1:
                    return (int)NetVersion >= 394254;
                case Net45Version.V4_6_2_W10:
                case Net45Version.V4_6_2:
                    return (int)NetVersion >= 394802;
                case Net45Version.V4_7_W10:
                case Net45Version.V4_7:
                    return (int)NetVersion >= 460798;
                case Net45Version.V4_7_1_W10:
                case Net45Version.V4_7_1:
                    return (int)NetVersion >= 461308;
                case Net45Version.V4_7_2_W10:
                case Net45Version.V4_7_2:
                    return (int)NetVersion >= 461808;
                case Net45Version.V4_8_W10:
                case Net45Version.V4_8:
                    return (int)NetVersion >= 528040;
                default:
                    throw new ArgumentOutOfRangeException(nameof(net45Version), net45Version, null);
            }
        }

        /// <summary>
        /// Tests thresholds from the highest down, so the first match wins. For example, 394260
        /// fails every check down to 394271 and then matches 394254, giving V4_6_1_W10.
        /// </summary>
        private static Net45Version Get45PlusVersion(int releaseKey)
        {
            if (releaseKey >= 528049)
                return Net45Version.V4_8;
            if (releaseKey >= 528040)
                return Net45Version.V4_8_W10;
            if (releaseKey >= 461814)
                return Net45Version.V4_7_2;
            if (releaseKey >= 461808)
                return Net45Version.V4_7_2_W10;
            if (releaseKey >= 461310)
                return Net45Version.V4_7_1;
            if (releaseKey >= 461308)
                return Net45Version.V4_7_1_W10;
            if (releaseKey >= 460805)
                return Net45Version.V4_7;
            if (releaseKey >= 460798)
                return Net45Version.V4_7_W10;
            if (releaseKey >= 394806)
                return Net45Version.V4_6_2;
            if (releaseKey >= 394802)
                return Net45Version.V4_6_2_W10;
            if (releaseKey >= 394271)
                return Net45Version.V4_6_1;
            if (releaseKey >= 394254)
                return Net45Version.V4_6_1_W10;
            if (releaseKey >= 393297)
                return Net45Version.V4_6;
            if (releaseKey >= 393295)
                return Net45Version.V4_6_W10;
            if (releaseKey >= 379893)
                return Net45Version.V4_5_2;
            if (releaseKey >= 378675)
                return Net45Version.V4_5_1_81;
            if (releaseKey >= 378758)
                return Net45Version.V4_5_1;
            if (releaseKey >= 378389)
                return Net45Version.V4_5;
            // Values below every threshold, including 0, map to Nothing.
            return Net45Version.Nothing;
        }
    }
}
