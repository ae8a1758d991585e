/*
 * Builds a server configuration from an installation root and drive-letter mappings. The
 * constructor first resolves the mappings, then reads vallalia.cfg under winhmd\programm. It then
 * finds the data directory through TryResolvePath, reads the default company ID from firma.ini,
 * and obtains the admin password and license ID through VallaliaMenueWrapper. Any missing piece
 * throws. Through IServerConfig it reports itself as fully configured, and TakeSnapshot returns
 * the same instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using Path = System.IO.Path;
using System.Text;
using Vallalia.Config;
using Vallalia.IO;
using Vallalia.Interop;
using Vallalia.Net;

namespace Vallalia.Data
{
    public sealed class ServiceServerConfig : IServerConfig
    {
        private readonly DriveMappingCollection driveMappings;
        private readonly string pass;

        /// <summary>
        /// Each (csvDriveLetter, mappedPath) tuple is added to the collection, and ResolveMappings
        /// runs once before any path is looked up.
        /// </summary>
        public ServiceServerConfig(string installRoot, params (char csvDriveLetter, string mappedPath)[] mappings)
        {
            if (string.IsNullOrEmpty(installRoot)) { throw new ArgumentException("Kein Installationsverzeichnis angegeben.", nameof(installRoot)); }

            this.driveMappings = new DriveMappingCollection(installRoot);
            foreach (var (csvDriveLetter, mappedPath) in mappings)
            {
                driveMappings.Add(csvDriveLetter, mappedPath);
            }

            driveMappings.ResolveMappings();

            WinhmdRoot = Path.Combine(installRoot, "winhmd");

            // CommonData/VALLALIA laden
            var cfg = new VallaliaCfg(Path.Combine(WinhmdRoot, "programm", "vallalia.cfg"), true);
            // Construction stops if the file is missing or unreadable. It also stops if the file
            // has no configured database server or database name.
            if (!cfg.Exists || !cfg.CanRead) { throw new FileNotFoundException("Die Konfigurationsdatei " + cfg.FileName + " existiert nicht oder kann nicht gelesen werden.", cfg.FileName); }
            if (!cfg.DbServerConfigured || string.IsNullOrEmpty(cfg.DatabaseName)) { throw new InvalidOperationException("Für die Installation unter " + driveMappings.InstallRoot + " wurde keine PostgreSQL Datenbank konfiguriert."); }

            // DatenVerzeichnis ermitteln
            if (!this.TryResolvePath(cfg.ZDbRootPath, out string daten_verzeichnis))
            {
                throw new InvalidOperationException("Es wurde kein Mapping für das Datenlaufwerk " + cfg.ZDbRootPath + " angegeben.");
            }
            // The data directory is the resolved ZDbRootPath plus winhmd\daten. For example, "Z:\"
            // with Z mapped to "D:\share" gives "D:\share\winhmd\daten".
            DatenVerzeichnis = Path.Combine(daten_verzeichnis, "winhmd", "daten");

            // StandardFirmaKennung ermitteln
            string firma_ini = Path.Combine(Path.Combine(daten_verzeichnis, "winhmd", "daten"), "firma.ini");
            // Without firma.ini, or without a non-empty ID read from it, the installation is
            // refused.
            if (!File.Exists(firma_ini))
            {
                throw new InvalidOperationException("Für die Installation unter " + WinhmdRoot + " wurde keine Basiseinrichtung durchgeführt.");
            }
            StandardFirmaKennung = VallaliaCfgCache.ReadFirmaIni(firma_ini);
            if (StandardFirmaKennung == Guid.Empty)
            {
                throw new InvalidOperationException("Die Kennung des Datenverzeichnisses " + DatenVerzeichnis + " der Installation unter " + WinhmdRoot + " konnte nicht ermittelt werden.");
            }

            // LizenzKennung ermitteln
            try
            {
                // The wrapper is opened on the winhmd root and used for both the password and the
                // license file. Any ArgumentException raised inside is reported as a wrongly
                // entered admin password.
                using (var dll = new VallaliaMenueWrapper(WinhmdRoot))
                {
                    this.pass = DecodeHex(dll, cfg.AdminUserPassword);
                    this.LizenzKennung = dll.GetKennungFromLicFile(Path.Combine(WinhmdRoot, "winhmd.lic"));
                }
            }
            catch (ArgumentException) { throw new InvalidDataException("Das Kennwort des administrativen Datenbankbenutzers ist in der Konfigurationsdatei " + cfg.FileName + " falsch eingetragen."); }
            catch (Exception ex) { throw ex; }

            // The connection settings are copied from vallalia.cfg.
            Host = cfg.DbServerAddress;
            Port = cfg.DbServerPort;
            Database = cfg.DatabaseName;
            SslMode = cfg.PsqlSslMode;
            UseCompression = cfg.PsqlUseCompression;
            UserNameSuffix = cfg.PsqlUserNameSuffix;
            UsePooling = cfg.PsqlUsePooling;
        }

        public string WinhmdRoot { get; }

        public Guid LizenzKennung { get; }

        public string DatenVerzeichnis { get; }

        public Guid StandardFirmaKennung { get; }

        /// <summary>
        /// Maps a path to its local form. A UNC path to a share on this machine becomes the share's
        /// local folder; a drive path uses the configured mappings. Returns false only for an
        /// unmapped drive letter. Other UNC paths, and UNC paths whose lookup fails, come back
        /// unchanged with true.
        /// </summary>
        public bool TryResolvePath(string path, out string resolved)
        {
            if (string.IsNullOrEmpty(path)) { throw new ArgumentException("Kein Pfad angegeben.", nameof(path)); }
            if (path.StartsWith(@"\\"))
            {
                // Only the bare "\\" is rejected; anything longer is split after the two leading
                // backslashes.
                if (path.Length < 3) { throw new ArgumentException("Ungültiger Pfad " + path + ".", nameof(path)); }
                resolved = path;

                try
                {
                    const int maxParts = 3;
                    // Splits into at most three parts (host, share, rest), so "\\pc\share\a\b"
                    // gives "pc", "share" and "a\b".
                    string[] parts = path.Substring(2).Split(new[] { '\\' }, maxParts);
                    if (parts.Length > 1 && NetworkHelper.SameHost(Environment.MachineName, parts[0]))
                    {
                        // lokaler Remotename
                        string root = NetworkHelper.GetLocalPathFromShareName(parts[0], parts[1]);
                        if (!string.IsNullOrEmpty(root))
                        {
                            // With only host and share, the share's root is the result. Otherwise
                            // the rest is appended, giving root\a\b in the example above.
                            resolved = parts.Length == 2 ? root : Path.Combine(root, parts[2]);
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Lookup errors are only traced. The UNC path is then returned unchanged and
                    // still counts as resolved.
                    Trace.TraceError("Fehler beim Auflösen des UNC-Pfades {0}: {1}", path, ex.Message);
                }
            }
            else if (path.Length > 1 && path[1] != ':')
            {
                // A second character other than ':' means the path is neither UNC nor a drive
                // path. A single character such as "Z" passes on as a bare drive letter.
                throw new ArgumentException("'" + path + "' ist keine gültige Pfadangabe.", nameof(path));
            }
            else
            {
                char drive = char.ToUpperInvariant(path[0]);
                if (!(DriveMapping.IsDriveLetter(drive)))
                {
                    throw new ArgumentException("'" + path + "' ist keine gültige Pfadangabe.", nameof(path));
                }

                resolved = this.driveMappings.GetResolvedPath(drive, out _);
                // An unmapped drive yields false. "Z:" or "Z:\", three characters or fewer,
                // resolve to the mapped root itself.
                if (string.IsNullOrEmpty(resolved)) { return false; }
                if (path.Length <= 3) { return true; }

                // The part after the first three characters is appended, so "Z:\daten\a" becomes
                // the mapped root plus daten\a.
                resolved = Path.Combine(resolved, path.Substring(3));
                return true;
            }

            return true;
        }

        public string Host { get; }

        public int Port { get; }

        public string Database { get; }

        public string SslMode { get; }

        public bool UseCompression { get; }

        public string UserNameSuffix { get; }

        public bool UsePooling { get; }

        /// <summary>
        /// These three flags are constant true. The constructor throws unless a database server is
        /// configured and a non-empty company ID was read.
        /// </summary>
        bool IServerConfig.DbServerConfigured { get => true; }

        bool IServerConfig.HostAndPortConfigured { get => true; }

        bool IServerConfig.HasStandardFirmaKennung { get => true; }

        /// <summary>
        /// Returns the instance itself; its properties are get-only, so a copy would hold the same
        /// values.
        /// </summary>
        IServerConfig IServerConfig.TakeSnapshot()
        {
            return this;
        }

        /// <summary>
        /// Reports the installation root held by the mapping collection.
        /// </summary>
        string IServerConfig.Laufwerk { get => driveMappings.InstallRoot; }

        string IServerConfig.Password { get => this.pass; }

        /// <summary>
        /// Turns each pair of hex digits into a byte XORed with its index modulo 256. The bytes
        /// then go through the wrapper's Decode and are read as UTF-16 text. For example, "0A0B"
        /// gives the bytes 0x0A and 0x0A (0x0B ^ 1) before Decode.
        /// </summary>
        private static string DecodeHex(VallaliaMenueWrapper dll, string encoded)
        {
            // Null or empty input is returned as is. An odd length cannot form whole bytes and
            // raises ArgumentException, which the constructor reports as a wrong password entry.
            if (string.IsNullOrEmpty(encoded)) { return encoded; }
            if ((encoded.Length % 2) != 0) { throw new ArgumentException("Die verschlüsselte Zeichenfolge hat eine ungültige Länge."); }

            var data = new byte[encoded.Length / 2];
            for (int i = 0; i < data.GetLength(0); i++)
            {
                data[i] = (byte)(Convert.ToByte(encoded.Substring(2 * i, 2), 16) ^ (i % 256));
            }
            dll.Decode(data);
            return Encoding.Unicode.GetString(data);
        }
    }
}
