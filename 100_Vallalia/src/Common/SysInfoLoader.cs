/*
 * Gathers a diagnostic snapshot of the machine on a background thread. It reads the working
 * drive's type and share name or volume label, the OS version string and, only in the application
 * environment, the installed and downloaded application versions and the database server info. It
 * then finds Word and Excel executables through the registry and looks for an OpenOffice
 * installation. worker_DoWork runs the collectors in a fixed order, and each catches its own
 * failures so that one failing step does not stop the rest. Ready is raised from
 * RunWorkerCompleted after all of them finish, so the read-only properties, which only format the
 * stored fields, should be read after Ready.
 */
namespace Vallalia.Common
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using Vallalia.Config;
    using Vallalia.Interop;
    using Vallalia.Win32;
    using Microsoft.Win32;
    using MyOSVersion = Vallalia.Win32.MyOSVersion;

    /// <summary>
    /// Softwareumgebung und Laufwerkseigenschaften ermitteln
    /// </summary>
    /// <remarks>
    /// C1.Util.LongRunningTask darf meines Erachtens nicht auf mehr als einem
    /// Datensatz arbeiten. Anstelle des deshalb noch im letzten Jahr und für diese Anwendung nicht
    /// unbedingt notwendigen C1.Win.C1Zip.2.C1ProcessForm erstelle ich ein
    /// System.ComponentModel.BackgroundWorker, obgleich auch dieser bei kurzlebigen Operationen in
    /// seinem ProgressChanged-Event und beim Cancel-Click Problem macht.
    /// </remarks>    
    internal sealed class SysInfoLoader : IDisposable
    {
        /// <summary>
        /// Arbeitsverzeichnis: das VALLALIA-Laufwerk unter Windows
        /// </summary>
        private readonly string wmDrive;

        /// <summary>
        /// true, falls VALLALIA-Softwareumgebung, sonst false
        /// </summary>
        private readonly bool vallaliaUmgebung;

        /// <summary>
        /// OS als String oder allfällige Exception-Meldung
        /// </summary>
        private string osVersion;

        /// <summary>
        /// Installierte VALLALIA-Version
        /// </summary>
        private Version installedVersion;

        /// <summary>
        /// Heruntergeladene VALLALIA-Version
        /// </summary>
        private Version downloadedVersion;
        
        /// <summary>
        /// Exception beim Ermitteln der installierten VALLALIA-Version
        /// </summary>
        private Exception instVerException;

        /// <summary>
        /// Exception beim Ermitteln der heruntergeladenen VALLALIA-Version
        /// </summary>
        private Exception dlVerException;

        /// <summary>
        /// Laufwerkseigenschaften
        /// </summary>
        private DriveInfo driveInfo;

        /// <summary>
        /// Exception beim Laufwerksinfo-Lesen
        /// </summary>
        private Exception driveException;

        /// <summary>
        /// Laufwerk unter Windows
        /// </summary>
        private string shareName;

        /// <summary>
        /// Highest version among the found components; GetOfficeVersions starts it at 0.0, which
        /// NewestOfficeVersion reports as not found.
        /// </summary>
        private Version newestOfficeVersion;

        /// <summary>
        /// Holds up to two entries (Word, Excel) per Office registry subkey, sorted after the scan;
        /// Dispose disposes and clears them.
        /// </summary>
        private readonly List<OfficeComponent> foundOfficeProducts;

        /// <summary>
        /// First holds the path returned by OfficeHelper, then is replaced by that path's parent
        /// directory; null or empty means no installation was found.
        /// </summary>
        private string ooPath;
        private Version ooVersion;
        private string ooProductName;

        /// <summary>
        /// PostgreSQL-Versionsnummer
        /// </summary>
        private string postgresInfo;

        /// <summary>
        /// Fertigmeldung
        /// </summary>
        public event EventHandler Ready;

        /// <summary>
        /// Initialisiert den Ladeprozess
        /// </summary>
        /// <param name="wmDrive">Das in Windows sichtbare VALLALIA-Laufwerk</param>
        /// <param name="vallaliaUmgebung">True, falls VALLALIA-Umgebung</param>
        internal SysInfoLoader(string wmDrive, bool vallaliaUmgebung)
        {
            // wmDrive must begin with a drive letter, because GetDriveInfo takes its first one and
            // two characters as the drive name.
            this.wmDrive = wmDrive;
            this.vallaliaUmgebung = vallaliaUmgebung;
            this.foundOfficeProducts = new List<OfficeComponent>();
        }

        /// <summary>
        /// Ladevorgang starten
        /// </summary>
        public void StartLoad()
        {
            // RunWorkerAsync returns at once; results reach the caller only through Ready and the
            // properties.
            using (var worker = new BackgroundWorker())
            {
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += this.worker_DoWork;
                worker.RunWorkerCompleted += this.worker_RunWorkerCompleted;
                worker.RunWorkerAsync();
            }
        }

        #region Eigenschaften

        /// <summary>
        /// OS-Version und Servicepack-Nummer
        /// </summary>
        public string OSVersion
        {
            get
            {
                return this.osVersion;
            }
        }

        /// <summary>
        /// Name und Version der installierten VALLALIA-Software
        /// </summary>
        public string InstalledVersion
        {
            get
            {
                // A stored exception takes precedence, so a malformed version.ver is shown as its
                // error message rather than a version.
                if (this.instVerException != null)
                    return this.instVerException.Message;
                // A default Version (0.0) is the marker GetVallaliaVersions stores when
                // version.ver is missing. If GetVallaliaVersions never ran, installedVersion is
                // null; both cases are reported as unknown.
                if (this.installedVersion == null || this.installedVersion == new Version())
                    return "unbekannt";
                return this.installedVersion.ToString();
            }
        }

        /// <summary>
        /// Name und Version der heruntergeladenen VALLALIA-Software
        /// </summary>
        public string DownloadedVersion
        {
            get
            {
                if (this.dlVerException != null)
                    return this.dlVerException.Message;
                // Unlike InstalledVersion, a missing downloaded.ver (stored as 0.0) gives null
                // instead of "unbekannt", so callers can tell "no download" apart from a value.
                if (this.downloadedVersion == new Version())
                    return null;
                return this.downloadedVersion.ToString();
            }
        }

        public DriveInfo DriveInfo
        {
            get
            {
                return this.driveInfo;
            }
        }

        /// <summary>
        /// Ausnahmemeldung beim Auslesen von Laufwerksinformationen
        /// </summary>
        public Exception DriveException
        {
            get
            {
                return this.driveException;
            }
        }

        /// <summary>
        /// Server- oder lokaler Laufwerksname
        /// </summary>
        public string ShareName
        {
            get
            {
                return this.shareName;
            }
        }

        public string NewestOfficeVersion
        {
            get
            {
                // Example: if the newest component has file version 16.0.4266.1001, the text is
                // "Microsoft Office " plus the name OfficeComponent gives that version, then "
                // (16.0.4266.1001)".
                if (this.newestOfficeVersion == new Version())
                    return "nicht gefunden";
                return "Microsoft Office " + OfficeComponent.OfficeVersionName(this.newestOfficeVersion, true) + " (" + this.newestOfficeVersion.ToString() + ")";
            }
        }

        public ReadOnlyCollection<OfficeComponent> FoundOfficeProducts
        {
            get
            {
                // AsReadOnly wraps the live list rather than copying it, so a wrapper taken
                // earlier also shows the list empty after Dispose.
                return this.foundOfficeProducts.AsReadOnly();
            }
        }

        public string OpenOfficeName
        {
            get
            {
                if (String.IsNullOrEmpty(this.ooPath))
                    return "nicht gefunden.";
                // ooVersion stays null when setup.ini, its product code or the installer's version
                // string is missing, and then only the directory is shown.
                if(this.ooVersion != null)
                    return this.ooPath + " Version " + this.ooVersion.ToString();
                return this.ooPath;
            }
        }

        public Version OpenOfficeVersion
        {
            get
            {
                return this.ooVersion;
            }
        }

        public string OpenOfficeProduct
        {
            get
            {
                return this.ooProductName;
            }
        }

        /// <summary>
        /// PostgreSQL-Versionsnummer
        /// </summary>
        public string PostgresInfo
        {
            get
            {
                return this.postgresInfo;
            }
        }

        #endregion

        /// <summary>
        /// Fertigmeldung feuern
        /// </summary>
        /// <param name="e">EventArgs</param>
        private void OnReady(EventArgs e)
        {
            if (this.Ready != null)
                this.Ready(this, e);
        }

        /// <summary>
        /// Diagnoseinformationen ermitteln
        /// </summary>
        /// <param name="sender">DoWorkEventHandler</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The collection runs at lowest priority, so it competes less with the UI for CPU
            // time.
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            this.GetDriveInfo();
            this.GetOsVersion();
            // Outside the application environment these two steps are skipped, and the version,
            // exception and database fields keep their initial null values.
            if (this.vallaliaUmgebung)
            {
                this.GetVallaliaVersions();
                this.GetPSQLInfo();
            }
            this.GetOfficeVersions();
            this.GetOOVersion();
        }

        /// <summary>
        /// Meldung, wenn Diagnoseinformationen ermittelt sind
        /// </summary>
        /// <param name="sender">RunWorkerCompletedEventHandler</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Ready carries no data; handlers read the results from the properties, which are
            // complete by now.
            this.OnReady(EventArgs.Empty);
        }

        private void GetOfficeVersions()
        {
            // Starting at 0.0 gives the comparisons below a floor and leaves "not found" as the
            // result if the key cannot be read or holds no installations.
            this.newestOfficeVersion = new Version();
            try
            {
                using (var miKey = RegistryHelper.OpenX86SubKey(Registry.LocalMachine, @"Software\Microsoft\Office"))
                {
                    // Each subkey name is tried as a version key such as "16.0"; names without a
                    // Word or Excel InstallRoot simply yield null and add nothing.
                    foreach (var kName in miKey.GetSubKeyNames())
                    {
                        var c = GetOfficeComponent(kName, true);
                        if (c != null)
                        {
                            if (c.Version > this.newestOfficeVersion)
                                this.newestOfficeVersion = c.Version;
                            this.foundOfficeProducts.Add(c);
                        }

                        c = GetOfficeComponent(kName, false);
                        if (c != null)
                        {
                            if (c.Version > this.newestOfficeVersion)
                                this.newestOfficeVersion = c.Version;
                            this.foundOfficeProducts.Add(c);
                        }
                    }
                }
            }
            catch
            {
                // nothing
            }
            finally
            {
                // Sorting in finally keeps the list ordered even when the enumeration failed
                // partway through.
                this.foundOfficeProducts.Sort();
            }
        }

        /// <summary>
        /// Ermittelt Name und Version eines Office-Add-Ins
        /// </summary>
        /// <param name="versionKeyName">Teil-Schlüssel</param>
        /// <param name="msWord">True, falls Word, false, falls Excel</param>
        /// <returns>Eigenschaften der Komponente</returns>
        private static OfficeComponent GetOfficeComponent(string versionKeyName, bool msWord)
        {
            OfficeComponent result = null;
            var execFileName = (msWord) ? "winword.exe" : "excel.exe";
            // Example: versionKeyName "16.0" with msWord true gives
            // Software\Microsoft\Office\16.0\Word\InstallRoot.
            var subKeyName = String.Format(@"Software\Microsoft\Office\{0}\{1}\InstallRoot", versionKeyName, (msWord) ? "Word" : "Excel");
            using (var iKey = RegistryHelper.OpenX86SubKey(Registry.LocalMachine, subKeyName))
            {
                if (iKey != null)
                {
                    var path = iKey.GetValue("Path") as string;
                    if(!String.IsNullOrEmpty(path))
                    {
                        try
                        {
                            // Quote characters are removed from the stored path first, because
                            // Path.Combine on .NET Framework rejects them as invalid path
                            // characters.
                            var fPath = Path.Combine(path.Replace("\"", String.Empty), execFileName);
                            if(File.Exists(fPath))
                            {
                                result = new OfficeComponent(fPath,
                                    FileVersionInfo.GetVersionInfo(fPath), msWord);
                            }
                        }
                        catch
                        {
                            // nothing
                        }
                    }
                }
            }
            // Null when the key, its Path value or the executable does not exist.
            return result;
        }

        #region OS

        /// <summary>
        /// OS-Versionsnummer und Servicepack ermitteln
        /// </summary>
        private void GetOsVersion()
        {
            try
            {
                // On failure the exception message takes the version's place, so OSVersion shows
                // the error text instead.
                this.osVersion = MyOSVersion.OSVersion.VersionString;
            }
            catch (Exception ex)
            {
                this.osVersion = ex.Message;
            }
        }

        /// <summary>
        /// Versionsnummer des PostgreSQL-Servers ermitteln
        /// </summary>
        private void GetPSQLInfo()
        {
            try
            {
                // Loaded by name at runtime, so this assembly needs no compile-time reference to
                // Vallalia.DALC; a missing assembly or method throws and gives "unbekannt".
                var type = Type.GetType("Vallalia.MainManager, Vallalia.DALC", true);
                // Invokes the public static GetServerInfo with wmDrive as its only argument; a
                // result that is not a string becomes null through the as cast.
                this.postgresInfo = type.InvokeMember(
                    "GetServerInfo",
                    BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public,
                    null,
                    null,
                    new object[] { this.wmDrive }) as string;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing assembly, type or method, yields "unbekannt",
                // and the full exception goes to the trace log.
                this.postgresInfo = "unbekannt";
                Trace.TraceError(ex.ToString());
            }
        }
        #endregion

        #region VALLALIA
        /// <summary>
        /// Versionsinformationen zu VALLALIA laden
        /// </summary>
        private void GetVallaliaVersions()
        {
            string fullName;
            try
            {
                // The file text is parsed by the Version constructor, for example "3.2.1" becomes
                // 3.2.1; malformed text throws and is kept in instVerException, while a missing
                // file stores 0.0 as the unknown marker.
                fullName = Path.Combine(this.wmDrive, @"winhmd\programm\version.ver");
                if (File.Exists(fullName))
                    this.installedVersion = new Version(File.ReadAllText(fullName));
                else
                    this.installedVersion = new Version();

            }
            catch (Exception ex)
            {
                this.instVerException = ex;
            }

            // A separate try block, so a failure reading the installed version does not keep the
            // downloaded version from being read.
            try
            {
                fullName = Path.Combine(this.wmDrive, @"winhmd\update\downloaded.ver");
                if (File.Exists(fullName))
                    this.downloadedVersion = new Version(File.ReadAllText(fullName));
                else
                    this.downloadedVersion = new Version();
            }
            catch (Exception ex)
            {
                this.dlVerException = ex;
            }
        }
        #endregion

        #region Laufwerkseigenschaften
        /// <summary>
        /// Laufwerkseigenschaften ermitteln
        /// </summary>
        private void GetDriveInfo()
        {
            try
            {
                // Example: wmDrive "H:\" gives DriveInfo("H"); a too-short or invalid string
                // throws and is stored in driveException.
                this.driveInfo = new DriveInfo(this.wmDrive.Substring(0, 1));
                if (this.driveInfo.DriveType == DriveType.Network)
                {
                    // Uses the two-call pattern: the first call with a zero-length buffer is
                    // expected to return ERROR_MORE_DATA and set length to the required size, and
                    // the second call fills the enlarged buffer. Any other result, such as a
                    // disconnected drive, leaves shareName null.
                    int length = 0;
                    StringBuilder networkShare = new StringBuilder(length);
                    // WNetGetConnection takes the local device name in "H:" form, hence the first
                    // two characters.
                    if (NativeMethods.WNetGetConnection(this.wmDrive.Substring(0, 2), networkShare, ref length) == NativeMethods.NetworkResult.ERROR_MORE_DATA)
                    {
                        networkShare.Capacity = length;
                        if (NativeMethods.WNetGetConnection(this.wmDrive.Substring(0, 2), networkShare, ref length) == NativeMethods.NetworkResult.NO_ERROR)
                            this.shareName = networkShare.ToString();
                    }
                }
                else
                {
                    // For non-network drives the volume label stands in for the share name.
                    this.shareName = this.driveInfo.VolumeLabel;
                }
            }
            catch (Exception ex)
            {
                this.driveException = ex;
            }
        }
        #endregion

        private void GetOOVersion()
        {
            try
            {
                this.ooPath = OfficeHelper.GetOpenOfficePath();
                if(!String.IsNullOrEmpty(this.ooPath))
                {
                    // setupIni must be built before the next line replaces ooPath with its parent
                    // directory.
                    var setupIni = Path.Combine(this.ooPath, "setup.ini");
                    this.ooPath = Directory.GetParent(this.ooPath).FullName;
                    if(File.Exists(setupIni))
                    {
                        // The ProductCode from the Bootstrap section is used as the installer
                        // product code to query the version string and the product name.
                        var guid = IniFile.GetValue(setupIni, "Bootstrap", "ProductCode", String.Empty);
                        if (!String.IsNullOrEmpty(guid))
                        {
                            var strVer = MSINativeMethods.GetProductInfo(guid, "VersionString");
                            if (!String.IsNullOrEmpty(strVer))
                            {
                                // An unparseable version string throws and is caught below; ooPath
                                // remains set, but ooProductName is not read in that case.
                                this.ooVersion = new Version(strVer);
                            }
                            this.ooProductName = MSINativeMethods.GetProductInfo(guid, "InstalledProductName");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Installierte OpenOffice Version konnte nicht ermittelt werden: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Each collected component is disposed, and the list is cleared so that no disposed
        /// component stays reachable through FoundOfficeProducts.
        /// </summary>
        public void Dispose()
        {
            foreach (var oc in this.foundOfficeProducts)
            {
                oc.Dispose();
            }
            this.foundOfficeProducts.Clear();
        }
    }
}
