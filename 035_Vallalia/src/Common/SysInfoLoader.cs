using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Reflection;

using Vallalia.Win32;
using Vallalia.Config;
using Vallalia.Interop;
using Microsoft.Win32;

namespace Vallalia.Common
{
    /// <summary>
    /// Ermittelt im Hintergrund alle Informationen und informiert den Aufrufer wenn
    /// alle angeforderten Daten abgerufen sind, oder keine Daten verfügbar sind.
    /// </summary>
    internal sealed class SysInfoLoader : IDisposable
    {
        private readonly string wmDrive;
        private readonly bool vallaliaUmgebung;

        internal SysInfoLoader(string wmDrive, bool vallaliaUmgebung)
        {
            this.wmDrive = wmDrive;
            this.vallaliaUmgebung = vallaliaUmgebung;
            this.foundOfficeProducts = new List<OfficeComponent>();
        }

        internal event EventHandler Ready;

        internal void StartLoad()
        {
            using (var worker = new BackgroundWorker())
            {
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += this.Worker_DoWork;
                worker.RunWorkerCompleted += this.Worker_RunWorkerCompleted;
                worker.RunWorkerAsync();
            }
        }

        private void OnReady(EventArgs e)
        {
            Ready?.Invoke(this, e);
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;
            GetDriveInfo();
            GetOsVersion();
            if (vallaliaUmgebung)
            {
                GetVallaliaVersions();
                GetPSQLInfo();
            }

            GetOfficeVersions();
            GetOOVersion();
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnReady(EventArgs.Empty);
        }

        #region Datei- und Freigabename

        private DriveInfo driveInfo;
        private Exception driveException;
        private string shareName;

        internal DriveInfo DriveInfo
        {
            get
            {
                return this.driveInfo;
            }
        }

        internal Exception DriveException
        {
            get
            {
                return this.driveException;
            }
        }

        internal string ShareName
        {
            get
            {
                return this.shareName;
            }
        }

        #endregion

        #region Versionsinformationen

        internal string InstalledVersion
        {
            get { return this.installedVersion; }
        }

        internal string DownloadedVersion
        {
            get
            {
                if (this.dlVerException != null)
                    return this.dlVerException.Message;
                else if (this.downloadedVersion == new Version())
                    return null;
                else
                    return this.downloadedVersion.ToString();
            }
        }

        internal string OSVersion
        {
            get { return this.osVersion; }
        }

        internal string NewestOfficeVersion
        {
            get {
                if (this.newestOfficeVersion == new Version())
                    return "nicht gefunden";
                return "Microsoft Office " + OfficeComponent.OfficeVersionName(this.newestOfficeVersion, true)
                    + " (" + this.newestOfficeVersion.ToString() + ")";
            }
        }

        private readonly List<OfficeComponent> foundOfficeProducts;
        internal System.Collections.ObjectModel.ReadOnlyCollection<OfficeComponent> FoundOfficeProducts
        {
            get { return foundOfficeProducts.AsReadOnly(); }
        }

        internal string OpenOfficeName
        {
            get {
                if (string.IsNullOrEmpty(ooPath))
                    return "nicht gefunden.";
#if TRACE
                if (this.ooVersion != null)
                    return this.ooPath + " Version " + this.ooVersion.ToString();
#endif
                return this.ooPath;
            }
        }

#if TRACE
        internal Version OpenOfficeVersion
        {
            get { return this.ooVersion; }
        }
#endif

        internal string OpenOfficeProduct
        {
            get { return this.ooProductName; }
        }

        internal static bool IsAceEnabled(string vallaliaLaufwerk)
        {
            try
            {
                // Anpassung für Umgebungen bei denen das Datenlaufwerk nicht k:
                // Derzeit wird dies (mangels fachlicher Notwendigkeit) nur in der Desktop-Variante verwendet
                return !new VallaliaCfg(vallaliaLaufwerk).DisableACE;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("vallalia.cfg konnte nicht eingelesen werden: {0}", ex);
                return true;
            }
        }

        internal static Version LoadAceVersion()
        {

            try
            {
                var t = Type.GetTypeFromProgID("Microsoft.ACE.OLEDB.12.0");
                if (t == null)
                {
                    Trace.TraceError("Der ACE Treiber ist nicht registriert.");
                    return null;
                }

                using (var key = RegistryHelper.OpenX86SubKey(Registry.LocalMachine, string.Format(@"Software\Classes\CLSID\{0:B}\InProcServer32", t.GUID), false))
                {
                    if (key == null)
                    {
                        Trace.TraceError("Der ACE Treiber wurde nicht in der Registry gefunden.");
                        return null;
                    }

                    var path = key.GetValue((string)null) as string;
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        var info = FileVersionInfo.GetVersionInfo(path);
                        return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
                    }
                    else
                        Trace.TraceError("Der ACE Treiber '{0}' wurde nicht gefunden.", path);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Die Version des ACE Treibers konnte nicht ermittelt werden: {0}", ex.ToString());
            }
            return null;

        }

        #endregion

        #region Die Datenermittlung

        private void GetOfficeVersions()
        {
            this.newestOfficeVersion = new Version();

            try
            {
                using (RegistryKey keyMsOffice = RegistryHelper.OpenX86SubKey(Registry.LocalMachine, @"Software\Microsoft\Office"))
                {
                    // Durch alle Subkeys iterieren
                    foreach(var subKey in keyMsOffice.GetSubKeyNames())
                    {
                        // Word und Excel ermitteln
                        var comp = GetOfficeComponent(subKey, true);
                        if (comp != null)
                        {
                            // Version festhalten? (Auf 64-Bit wird Office nicht als 64-Bit Komponente registriert)
                            if (comp.Version > this.newestOfficeVersion)
                                this.newestOfficeVersion = comp.Version;
                            this.foundOfficeProducts.Add(comp);
                        }
                        comp = GetOfficeComponent(subKey, false);
                        if (comp != null)
                        {
                            // Version festhalten? (Auf 64-Bit wird Office nicht als 64-Bit Komponente registriert)
                            if (comp.Version > this.newestOfficeVersion)
                                this.newestOfficeVersion = comp.Version;
                            this.foundOfficeProducts.Add(comp);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                this.foundOfficeProducts.Sort(); // Sortieren (bzw. so einfügen dass sortiert wird)
            }
        }

        private void GetOsVersion()
        {
            try
            {
                this.osVersion = MyOSVersion.OSVersion.VersionString;
            }
            catch(Exception ex)
            {
                this.osVersion = ex.Message;
            }
        }

        string postgresInfo;
        internal string PostgresInfo { get { return postgresInfo; } }

        private void GetPSQLInfo()
        {
            try
            {
                // Vallalia.DALC referenzieren wäre hier u.U. ungünstig, weil vieles doppelt geladen würde.
                // Vallalia.DALC.MainManager.GetServerInfo verwenden wir jedoch nur, wenn es "automatisch" entlang der Assemblyreferenzen geladen würde.
                // Für Previewzwecke ist diese Methode eine statische Methode damit vom DLL-Loader aus mittels reflection die vom DLL-loader
                // geladene Instanz verwendet wird.
                var mainManager = Type.GetType("Vallalia.MainManager, Vallalia.DALC", true);
                postgresInfo = mainManager.InvokeMember("GetServerInfo", BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, new object[] { this.wmDrive }) as string;
#pragma warning disable 0168
            } catch(Exception ex)
            {
                this.postgresInfo = "unbekannt";
#if TRACE
                Trace.TraceError(ex.ToString());
#endif
            }
#pragma warning restore 0168
        }

        private string installedVersion;
        private Version downloadedVersion;
        private Exception dlVerException;

        private void GetVallaliaVersions()
        {
            this.installedVersion = ProductInfoLoader.GetInstalledVersion(this.wmDrive);
            try
            {
                var fileName = Path.Combine(this.wmDrive, "winhmd\\update\\downloaded.ver");
                if (File.Exists(fileName))
                    this.downloadedVersion = new Version(File.ReadAllText(fileName));
                else
                    this.downloadedVersion = new Version();
            }
            catch (Exception ex)
            {
                this.dlVerException = ex;
            }

            this.ETAXProduct = ProductInfoLoader.GetETAXProductVersion(this.wmDrive);
        }

        private string osVersion;
        private Version newestOfficeVersion;

        internal string ETAXProduct { get; private set; }

        private void GetDriveInfo()
        {
            try
            {
                this.driveInfo = new DriveInfo(wmDrive.Substring(0, 1));
                if (this.driveInfo.DriveType == DriveType.Network)
                {
                    int len = 0;
                    var sb = new StringBuilder(len);
                    if (NativeMethods.WNetGetConnection(wmDrive.Substring(0, 2), sb, ref len) == NetworkResult.ERROR_MORE_DATA)
                    {
                        sb.Capacity = len;
                        if (NativeMethods.WNetGetConnection(wmDrive.Substring(0, 2), sb, ref len) == NetworkResult.NO_ERROR)
                            this.shareName = sb.ToString();
                    }
                }
                else
                    this.shareName = this.driveInfo.VolumeLabel;
            }
            catch(Exception ex)
            {
                this.driveException = ex;
            }
        }

        private string ooPath;
        private Version ooVersion;
        private string ooProductName;

        private void GetOOVersion()
        {
            // Informationen zu OpenOffice laden
            try
            {
                // aktueller Pfad in der Registry
                this.ooPath = OfficeHelper.GetOpenOfficePath();
                if (!string.IsNullOrEmpty(this.ooPath))
                {
                    // Jede OOo Variante beinhaltet aber eine setup.ini mit dem Produktcode des verwendeten Windows Installer Paketes
                    var setupIni = Path.Combine(this.ooPath, "setup.ini");
                    // in welchem Verzeichnis liegt die dll?
                    this.ooPath = Directory.GetParent(ooPath).FullName;
                    if (File.Exists(setupIni))
                    {
                        var productCode = IniFile.GetValue(setupIni, "Bootstrap", "ProductCode", string.Empty);
                        if (!string.IsNullOrEmpty(productCode))
                        {
                            var version = MSINativeMethods.GetProductInfo(productCode, "VersionString");
                            if (!string.IsNullOrEmpty(version))
                                this.ooVersion = new Version(version);
                            this.ooProductName = MSINativeMethods.GetProductInfo(productCode, "InstalledProductName");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Installierte OpenOffice Version konnte nicht ermittelt werden: {0}", ex.ToString());
            }
        }

        private static OfficeComponent GetOfficeComponent(string versionKeyName, bool msWord)
        {
            OfficeComponent result = null;
            string fileToCheck = msWord ? "winword.exe" : "excel.exe";

            var subKeyName = string.Format(@"Software\Microsoft\Office\{0}\{1}\InstallRoot", versionKeyName, msWord ? "Word" : "Excel");
            using (RegistryKey key = RegistryHelper.OpenX86SubKey(Registry.LocalMachine, subKeyName))
            {
                if (key != null)
                {
                    string path = key.GetValue("Path") as string;
                    if (!string.IsNullOrEmpty(path))
                    {
                        try
                        {
                            string fullFilePath = Path.Combine(path.Replace("\"", string.Empty), fileToCheck);
                            if (File.Exists(fullFilePath))
                                result = new OfficeComponent(fullFilePath, FileVersionInfo.GetVersionInfo(fullFilePath), msWord);
                        }
                        catch { }
                    }
                }
            }

            return result;
        }
        #endregion

        #region Dispose

        public void Dispose()
        {
            foreach (var prod in this.foundOfficeProducts)
                ((IDisposable)prod).Dispose();
            this.foundOfficeProducts.Clear();
        }

        #endregion
    }
}
