/*
 * Loads, saves and protects the settings of the document indexing service, kept in an XML file
 * that sits next to the service assembly. LoadFile looks up tags anywhere in the document. It
 * reads the network user first, so that install roots and drive mappings are processed while
 * impersonating that user. It then fills the remaining settings and keeps the constructor defaults
 * wherever a value is missing or out of range. SaveLocalConfig writes back the element and
 * attribute names that LoadFile reads. The network password is stored encrypted with a key derived
 * from the account SID, so EncryptPassword and DecryptCredentials must derive key and IV the same
 * way.
 */
using Vallalia;
using Vallalia.IO;
using Vallalia.Kanzlei;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Xml;
using Path = System.IO.Path;

namespace Vallalia.Config {
    /// <summary>
    /// Stellt statische Methoden zum Arbeiten mit den Konfigurations-Objekten des DMS-Indizierungsdienstes zur Verfügung.
    /// </summary>
    public static class IndexingConfigManager {
        /// <summary>
        /// Liefert den Namen der Konfigurationsdatei für dieses Programm.
        /// </summary>
        public static readonly string ConfigFileName = "IndexingService.cfg";
        /// <summary>
        /// Cache for LocalConfigFileName, filled on first access and never reset afterwards.
        /// </summary>
        private static string localConfigFileName;

        /// <summary>
        /// Cache for ProgramPath, computed once from the assembly code base.
        /// </summary>
        private static string startupPath;

        /// <summary>
        /// Prüft, ob eine lokale Konfigurationsdatei vorhanden ist.
        /// </summary>
        /// <returns>True, wenn die Datei gefunden wurde, ansonsten False.</returns>
        public static bool LocalConfigFound()
        {
            // The first call resolves and caches the assembly directory through
            // LocalConfigFileName.
            return File.Exists(LocalConfigFileName);
        }

        /// <summary>
        /// Liest die lokale Konfigurationsdatei ein.
        /// </summary>
        /// <returns>Das Konfigurations-Objekt, das die aus der Datei gelesenen
        /// Einstellungen enthält, oder Null, wenn die Datei nicht gefunden wurde.</returns>
        /// <exception cref="InvalidConfigurationException">Die Daten in der
        /// Konfigurationsdatei waren nicht verwertbar.</exception>
        public static IndexingServiceConfig GetLocalConfig()
        {
            string cfgFile = LocalConfigFileName;
            // A missing file gives null instead of an exception, so callers such as
            // RemoveIndexingSettings can treat "no local config" as a normal case.
            if (!File.Exists(cfgFile))
            {
                return null;
            }

            return LoadFile(cfgFile);
        }

        /// <summary>
        /// Lädt eine Konfigurationsdatei.
        /// </summary>
        /// <param name="cfgFile">Der Pfad der Konfigurationsdatei.</param>
        /// <returns>Das aus der angegebenen Datei erzeugte Konfigurations-Objekt.</returns>
        /// <exception cref="ArgumentException"><paramref name="cfgFile"/> ist Null oder leer.</exception>
        /// <exception cref="FileNotFoundException"><paramref name="cfgFile"/> wurde nicht gefunden.</exception>
        /// <exception cref="InvalidConfigurationException">Die in der angegebenen Datei
        /// enthaltenen Angaben sind fehlerhaft.</exception>
        public static IndexingServiceConfig LoadFile(string cfgFile)
        {
            if (string.IsNullOrEmpty(cfgFile))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "cfgFile");
            }

            if (!File.Exists(cfgFile))
            {
                throw new FileNotFoundException("Die angegebene Konfigurationsdatei wurde nicht gefunden.", cfgFile);
            }

            XmlDocument doc = new XmlDocument();
            // Malformed XML throws an XmlException from Load, which is not wrapped in
            // InvalidConfigurationException.
            doc.Load(cfgFile);

            // GetElementsByTagName finds VallaliaRoot elements at any depth, in document order,
            // regardless of the root element's name.
            XmlNodeList vallaliaNodes = doc.GetElementsByTagName("VallaliaRoot");

            // The file-name constructor runs the default constructor first, so every setting not
            // found below keeps its default (port 5435, jobs = CPU count, throttle 20, attachment
            // age 3). The credentials are set here because ImpersonateNetworkUser logs on with
            // them inside the using block that follows.
            IndexingServiceConfig config = new IndexingServiceConfig(cfgFile) {
                NetworkUserName = GetSingleString(doc, "NetworkUserName"),
                NetworkUserEncryptedPassword = GetSingleString(doc, "NetworkUserPassword")
            };

            // ImpersonateNetworkUser returns null when no user is configured or logon fails; a
            // using block accepts null, and the roots are then processed under the service's own
            // identity. Impersonation ends when the block closes, before the scalar settings are
            // read.
            using (config.ImpersonateNetworkUser()) {
                foreach (XmlNode vallaliaNode in vallaliaNodes)
                {
                    string vallaliaPath = GetStringAttribute(vallaliaNode, "Path");
                    // A missing or empty Path aborts the whole load, not just this root.
                    if (string.IsNullOrEmpty(vallaliaPath))
                    {
                        throw new InvalidConfigurationException("Installationsverzeichnis ohne Pfadangabe gefunden.");
                    }
                    // A duplicate root (compared case-insensitively) throws ArgumentException from
                    // AddVallaliaRoot, which is not converted here.
                    VallaliaInstallConfig configItem = config.AddVallaliaRoot(vallaliaPath);

                    foreach (XmlNode driveNode in vallaliaNode.ChildNodes)
                    {
                        // Only direct children named Drive, in any letter case, are used; other
                        // children are ignored.
                        if (string.Equals(driveNode.Name, "Drive", StringComparison.OrdinalIgnoreCase))
                        {
                            string driveLetter = GetStringAttribute(driveNode, "Letter");
                            // The letter must be exactly one character, so "X" passes and "X:" is
                            // rejected.
                            if (string.IsNullOrEmpty(driveLetter) || driveLetter.Length != 1)
                            {
                                throw new Vallalia.InvalidConfigurationException("Keine Laufwerksbuchstabe für das Drive-Mapping angegeben.");
                            }
                            string uncPath = GetStringAttribute(driveNode, "UNC");
                            try
                            {
                                // uncPath may be null when the attribute is missing; an
                                // ArgumentException from AddDriveMapping is rewrapped with the
                                // letter, path and reason.
                                configItem.AddDriveMapping(driveLetter[0], uncPath);
                            }
                            catch (ArgumentException ex)
                            {
                                throw new Vallalia.InvalidConfigurationException(string.Format("Ungültiges Laufwerkmapping '{0}' -> '{1}' : {2}", driveLetter, uncPath, ex.Message));
                            }
                        }
                    }

                    // A missing attribute means false; a value other than "True" or "False" (any
                    // case) makes bool.Parse throw FormatException out of LoadFile.
                    configItem.ProcessMandAtt = GetBoolAttribute(vallaliaNode, "UseMand");
                    configItem.ProcessVorgAtt = GetBoolAttribute(vallaliaNode, "UseVorg");
                    configItem.ProcessPostbuchAtt = GetBoolAttribute(vallaliaNode, "UsePb");
                    configItem.CheckDbDriveMapping(false);
                }
            }

            // GetSingleInt32 returns -1 for a missing, duplicated or unparsable value. For
            // example, "abc" gives -1, fails the range check and only logs a warning, so the
            // default port stays.
            int servicePort = GetSingleInt32(doc, "ServicePort");
            if (servicePort > 0 && servicePort < 65536) {
                config.ServicePort = servicePort;
            }
            else {
                Trace.TraceWarning("Keine oder ungültige ServicePort-Angabe in der Konfigurationsdatei gefunden.");
            }

            int maxConcurrent = GetSingleInt32(doc, "MaxConcurrentJobs");
            // The MaxConcurrentJobs setter clamps further, so 16 on a 4-core machine becomes 4.
            if (maxConcurrent > 0) {
                config.MaxConcurrentJobs = maxConcurrent;
            }

            int throttleSeconds = GetSingleInt32(doc, "ThrottleSeconds");
            // Zero is accepted as "no pause"; only the -1 sentinel keeps the default.
            if (throttleSeconds >= 0) {
                config.ThrottleSeconds = throttleSeconds;
            }

            // The mere presence of the element disables the check; its content is ignored.
            vallaliaNodes = doc.GetElementsByTagName("DisableVallaliaUpdIniChecking");
            if (vallaliaNodes.Count > 0)
            {
                config.VallaliaUpdIniCheckingDisabled = true;
            }

            config.WorkingPath = GetSingleString(doc, "WorkingDir");
            config.RemoteAdminPassHash = GetSingleString(doc, "RemoteAdminPass");
            // Remote admin is enabled only when a password hash exists and RemoteAdminAllowed
            // parses as true, so "True" without a hash still yields false.
            config.AllowRemoteAdmin = !string.IsNullOrEmpty(config.RemoteAdminPassHash) && GetSingleBoolean(doc, "RemoteAdminAllowed");
            config.UseExternalMailFilter = GetSingleBoolean(doc, "UseExternalMailFilter");

            int maxEditAge = GetSingleInt32(doc, "AccessAttachmentsMaxAge");
            // Zero is a valid age; only the -1 sentinel keeps the default of 3.
            if (maxEditAge >= 0) {
                config.MaxAccessAttachmentAge = maxEditAge;
            }

            vallaliaNodes = doc.GetElementsByTagName("TimePlan");
            // Zero or several TimePlan elements leave the week plan as the constructor created it.
            if (vallaliaNodes.Count == 1)
            {
                LoadTimePlan(vallaliaNodes[0], config.WeekPlan);
            }

            return config;
        }

        /// <summary>
        /// Replaces the week plan with the day elements under node. Unknown names and bad time
        /// texts are logged and skipped, so one bad entry does not abort loading.
        /// </summary>
        private static void LoadTimePlan(XmlNode node, WeekTimePlan plan) {
            // Cleared first so that days absent from the file end up empty instead of keeping
            // earlier values.
            plan.Clear();

            foreach (XmlNode childNode in node.ChildNodes) {
                // XML comments are child nodes too and would otherwise be reported as invalid day
                // names.
                if (childNode is XmlComment)
                {
                    continue;
                }
                // With a string argument Enum.IsDefined matches names only and is case-sensitive,
                // so "Monday" is accepted and "monday" or "1" is logged as invalid.
                // SaveLocalConfig writes DayOfWeek.ToString(), which matches.
                if (Enum.IsDefined(typeof(System.DayOfWeek), childNode.Name))
                {
                    System.DayOfWeek weekday = (DayOfWeek) Enum.Parse(typeof(System.DayOfWeek), childNode.Name);
                    DayTimePlan day = plan[weekday];
                    if (day != null) {
                        try {
                            // The TimeText setter throws FormatException for text it cannot parse;
                            // only that day is skipped.
                            day.TimeText = childNode.InnerText;
                        }
                        catch (FormatException) {
                            Trace.TraceWarning("Ungültige Zeitangabe für {0}: '{1}'", childNode.Name, childNode.InnerText);
                        }
                    }
                }
                else {
                    Trace.TraceWarning("Ungültige Wochentagangabe in der Konfigurationsdatei: '{0}'", childNode.Name);
                }
            }
        }

        /// <summary>
        /// Returns -1 as the "not set" sentinel for a missing, repeated, empty or non-numeric
        /// element, so callers cannot tell a literal -1 from a missing value.
        /// </summary>
        private static int GetSingleInt32(XmlDocument doc, string tagName)
        {
            int output;

            XmlNodeList nodes = doc.GetElementsByTagName(tagName);
            if (nodes.Count == 1)
            {
                string textValue = nodes[0].InnerText;
                if (!string.IsNullOrEmpty(textValue))
                {
                    if (Int32.TryParse(textValue, out output))
                    {
                        return output;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Falls back to false unless exactly one element holds text Boolean.TryParse accepts
        /// ("True"/"false" in any case), which matches bool.ToString() written by SaveLocalConfig.
        /// </summary>
        private static bool GetSingleBoolean(XmlDocument doc, string tagName)
        {
            bool output;

            XmlNodeList nodes = doc.GetElementsByTagName(tagName);
            if (nodes.Count == 1)
            {
                string textValue = nodes[0].InnerText;
                if (!string.IsNullOrEmpty(textValue))
                {
                    if (Boolean.TryParse(textValue, out output))
                    {
                        return output;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null for a missing or repeated tag, but an empty string for a single empty
        /// element.
        /// </summary>
        private static string GetSingleString(XmlDocument doc, string tagName)
        {
            XmlNodeList nodes = doc.GetElementsByTagName(tagName);
            if (nodes.Count == 1)
            {
                return nodes[0].InnerText;
            }
            return null;
        }

        /// <summary>
        /// Speichert den Zustand der angegebenen Konfiguration in der lokalen Datei ab.
        /// </summary>
        /// <param name="config">Eine Konfiguration.</param>
        public static void SaveLocalConfig(IndexingServiceConfig config)
        {
            // The parameterless UTF8Encoding writes no byte order mark; Indent keeps the file
            // readable for manual edits.
            XmlWriterSettings settings = new XmlWriterSettings {
                Encoding = new UTF8Encoding(),
                Indent = true
            };

            // XmlWriter.Create overwrites an existing file at the local config path.
            using (XmlWriter writer = XmlWriter.Create(LocalConfigFileName, settings))
            {
                // LoadFile does not check this root name; it only looks up tags.
                writer.WriteStartElement("IndexingServiceConfig");
                foreach (VallaliaInstallConfig vallaliaConfig in config.VallaliaConfigs)
                {
                    writer.WriteStartElement("VallaliaRoot");
                    // WinhmdDirectory is written as Path, which LoadFile feeds back into
                    // AddVallaliaRoot.
                    writer.WriteAttributeString("Path", vallaliaConfig.WinhmdDirectory);
                    // Attribute für die Datenbanktyp-Prüfung
                    writer.WriteAttributeString("UseMand", vallaliaConfig.ProcessMandAtt.ToString());
                    writer.WriteAttributeString("UseVorg", vallaliaConfig.ProcessVorgAtt.ToString());
                    writer.WriteAttributeString("UsePb", vallaliaConfig.ProcessPostbuchAtt.ToString());

                    foreach (DriveMapping mapping in vallaliaConfig.DriveMappings)
                    {
                        writer.WriteStartElement("Drive");
                        // A char gives a one-character string, which satisfies the length check in
                        // LoadFile.
                        writer.WriteAttributeString("Letter", mapping.DriveLetter.ToString());
                        writer.WriteAttributeString("UNC", mapping.UNCPath);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }

                writer.WriteElementString("ServicePort", config.ServicePort.ToString());
                writer.WriteElementString("MaxConcurrentJobs", config.MaxConcurrentJobs.ToString());
                if (config.VallaliaUpdIniCheckingDisabled)
                {
                    // An empty element is enough, because LoadFile only tests whether the tag
                    // exists.
                    writer.WriteElementString("DisableVallaliaUpdIniChecking", string.Empty);
                }

                writer.WriteElementString("WorkingDir", config.WorkingPath);
                // Hash and flag are written only together, matching the rule in LoadFile that
                // remote admin needs a hash.
                if (!string.IsNullOrEmpty(config.RemoteAdminPassHash))
                {
                    writer.WriteElementString("RemoteAdminPass", config.RemoteAdminPassHash);
                    writer.WriteElementString("RemoteAdminAllowed", config.AllowRemoteAdmin.ToString());
                }

                writer.WriteElementString("UseExternalMailFilter", config.UseExternalMailFilter.ToString());
                // Omitted when equal to the default; on load the missing tag gives -1 and the
                // constructor default of 20 stays.
                if (config.ThrottleSeconds != IndexingServiceConfig.DefaultThrottleSeconds) {
                    writer.WriteElementString("ThrottleSeconds", config.ThrottleSeconds.ToString());
                }
                if (config.MaxAccessAttachmentAge != IndexingServiceConfig.DefaultMaxAccessAttachmentAge) {
                    writer.WriteElementString("AccessAttachmentsMaxAge", config.MaxAccessAttachmentAge.ToString());
                }

                writer.WriteElementString("NetworkUserName", config.NetworkUserName);
                // Only the encrypted form produced by EncryptPassword is stored, never the plain
                // password.
                writer.WriteElementString("NetworkUserPassword", config.NetworkUserEncryptedPassword);
                if (!config.WeekPlan.IsEmpty) {
                    writer.WriteStartElement("TimePlan");
                    foreach (DayTimePlan dayPlan in config.WeekPlan) {
                        // Empty days are left out; LoadTimePlan clears the plan first, so they
                        // load back as empty.
                        if (!dayPlan.IsEmpty)
                            writer.WriteElementString(dayPlan.Day.ToString(), dayPlan.TimeText);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// A missing attribute gives false; an unparsable value throws FormatException from
        /// bool.Parse.
        /// </summary>
        private static bool GetBoolAttribute(XmlNode node, string attributeName)
        {
            XmlAttribute attribute = node.Attributes[attributeName];
            if (attribute == null)
            {
                return false;
            }
            return bool.Parse(attribute.Value);
        }

        private static string GetLocalPath(string fileName)
        {
            // Uri.LocalPath unescapes the path, and Fragment is appended so that any part the Uri
            // parsed as a fragment after '#' stays in the result.
            Uri uri = new Uri(fileName);
            return (uri.LocalPath + uri.Fragment);
        }

        /// <summary>
        /// Returns null for a missing attribute and the empty string for one present without a
        /// value.
        /// </summary>
        private static string GetStringAttribute(XmlNode node, string attributeName)
        {
            XmlAttribute attribute = node.Attributes[attributeName];
            if (attribute == null)
            {
                return null;
            }
            return attribute.Value;
        }

        /// <summary>
        /// Liefert den Pfad, in dem sich dieser Dienst befindet.
        /// </summary>
        public static string ProgramPath {
            get {
                // Computed lazily on first access and cached in the static field.
                if (startupPath == null)
                {
                    string assemblyFile = typeof(IndexingConfigManager).Assembly.EscapedCodeBase;
                    Uri programUri = new Uri(assemblyFile);
                    // A file URI becomes a local path (C:\Svc\Vallalia.dll); any other scheme
                    // keeps its URI text.
                    if (programUri.Scheme == Uri.UriSchemeFile)
                    {
                        startupPath = GetLocalPath(assemblyFile);
                    }
                    else
                    {
                        startupPath = programUri.ToString();
                    }

                    // Only the directory is kept, so the example gives C:\Svc.
                    startupPath = Path.GetDirectoryName(startupPath);
                }
                return startupPath;
            }
        }

        /// <summary>
        /// Entfernt die lokalen Angaben des Dokumentenindexierungsdienstes (IP-Adresse und Portnummer)
        /// aus den Datenbankkonfigurationen.
        /// </summary>
        /// <returns>Der Wert True, wenn alle Konfigurationsdateien verarbeitet werden konnten, andernfalls False.</returns>
        public static bool RemoveIndexingSettings()
        {
            // The outer catch turns a failure to load the local config into a false result with a
            // warning.
            try {
                IndexingServiceConfig config = GetLocalConfig();
                if (config == null) {
                    // With no local config there is nothing to remove, which counts as success.
                    return true;
                }

                bool errorOccurred = false;

                foreach (VallaliaInstallConfig vallaliaConfig in config.VallaliaConfigs) {
                    try {
                        // Clears the server name and port in each installation's config; a failure
                        // for one installation is logged and the loop continues with the next.
                        vallaliaConfig.VallaliaCfg.DocIndexingServer = string.Empty;
                        vallaliaConfig.VallaliaCfg.DocIndexingServicePort = 0;
                    }
                    catch (Exception ex) {
                        errorOccurred = true;
                        Trace.TraceWarning("Die Angaben des Dokumentenindizierungsdienstes konnten aus der Datei '{0}' nicht entfernt werden: {1}", vallaliaConfig.CfgFileName, ex.Message);
                    }
                }
                // True only when every installation was updated without an exception.
                return !errorOccurred;
            }
            catch (Exception ex) {
                Trace.TraceWarning("Die Angaben des Dokumentenindizierungsdienstes konnten nicht entfernt werden: {0}", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Liefert den Namen der lokalen Konfigurationsdatei.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static string LocalConfigFileName {
            get {
                // Example: ProgramPath C:\Svc gives C:\Svc\IndexingService.cfg.
                if (localConfigFileName == null) {
                    localConfigFileName = Path.Combine(ProgramPath, ConfigFileName);
                }
                return localConfigFileName;
            }
        }

        /// <summary>
        /// Entschlüsselt die Zugangsdaten des Netzwerk-Benutzers.
        /// </summary>
        /// <param name="username">Der in der Konfigurationsdatei gespeicherte Name des Benutzers.</param>
        /// <param name="encryptedPassword">Das ebenfalls in der Datei enthaltene Kennwort, das mit <see cref="EncryptPassword(SecurityIdentifier, SecureString)"/> verschlüsselt wurde.</param>
        /// <param name="account">Gibt das zum Namen gehörende <see cref="NTAccount"/>-Objekt zurück.</param>
        /// <param name="password">Nach Erfolg: speichert die entschlüsselten Zugangsdaten in einem <see cref="SecureString"/>-Objekt.</param>
        /// <exception cref="ArgumentException"><paramref name="username"/> oder <paramref name="encryptedPassword"/> ist Null oder leer.</exception>
        /// <exception cref="FormatException"><paramref name="username"/> ist kein gültiger im Directory enthaltener Benutzername.
        /// <para>Eine andere Möglichkeit: der Algorithmus zur Entschlüsselung
        /// stimmt mit dem verwendeten nicht überein.</para></exception>
        /// <exception cref="IdentityNotMappedException">Zu <paramref name="username"/> wurde kein Windows-Konto gefunden.</exception>
        /// <exception cref="CryptographicException">Beim Entschlüsseln ist ein Fehler aufgetreten.</exception>
        /// <remarks>Die Methode verwendet den GUID-Wert des Typs <see cref="IndexingServiceConfig"/> als Initialisierungsvektor
        /// und den MD5-Hashwert der Security Identifier-Nummer (SID) des NT-Kontos als Schlüssel.</remarks>
        public static void DecryptCredentials(string username, string encryptedPassword, out NTAccount account, out SecureString password)
        {
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentException("Kein Benutzername angegeben.", "username");
            }
            if (string.IsNullOrEmpty(encryptedPassword))
            {
                throw new ArgumentException("Kein Kennwort angegeben.", "encryptedPassword");
            }

            account = new NTAccount(username);
            // Translate throws IdentityNotMappedException when no Windows account matches the
            // name; the SID has to match the one used when encrypting.
            SecurityIdentifier securityIdentifier = (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
            // The type's GUID gives 16 bytes, the block size Rijndael uses by default; it is fixed
            // by the Guid attribute on IndexingServiceConfig.
            byte[] iv = typeof(IndexingServiceConfig).GUID.ToByteArray();
            byte[] key;

            using (MD5 md5 = MD5.Create()) {
                byte[] sidBytes = new byte[securityIdentifier.BinaryLength];
                securityIdentifier.GetBinaryForm(sidBytes, 0);
                // MD5 yields 16 bytes, used as a 128-bit key; the same SID therefore always gives
                // the same key, and another account's SID gives a different one.
                key = md5.ComputeHash(sidBytes);
            }

            // A wrong key usually surfaces as a CryptographicException while the padding is
            // removed.
            password = DecryptPassword(encryptedPassword, key, iv);
            // Read-only so that callers cannot change the decrypted password.
            password.MakeReadOnly();
        }

        /// <summary>
        /// Verschlüsselt das Kennwort eines NT-Kontos.
        /// </summary>
        /// <param name="user">Der Identifier des Kontos, für das das Kennwort verschlüsselt werden soll.</param>
        /// <param name="password">Das zu verschlüsselnde Kennwort.</param>
        /// <returns>Das verschlüsselte Kennwort.</returns>
        /// <exception cref="CryptographicException">Beim Verschlüsseln ist ein Fehler aufgetreten.</exception>
        public static string EncryptPassword(SecurityIdentifier user, SecureString password)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }

            // Key and IV must be built exactly as in DecryptCredentials, or the stored value
            // cannot be decrypted.
            byte[] iv = typeof(IndexingServiceConfig).GUID.ToByteArray();

            byte[] key;

            using (MD5 md5 = MD5.Create()) {
                byte[] sidBytes = new byte[user.BinaryLength];
                user.GetBinaryForm(sidBytes, 0);
                key = md5.ComputeHash(sidBytes);
            }

            // Returns null for an empty password, which SaveLocalConfig then writes as an empty
            // element.
            return EncryptPassword(password, key, iv);
        }
        #region Verschlüsseln/Entschlüsseln
        private static SecureString DecryptPassword(string encryptedPassword, byte[] key, byte[] iv)
        {
            // DecryptCredentials rejects empty input earlier, so this null result is only reached
            // by other callers.
            if (string.IsNullOrEmpty(encryptedPassword))
            {
                return null;
            }

            // Invalid Base64 throws FormatException, which LogonNetworkUser handles as bad stored
            // credentials.
            byte[] encryptedBytes = Convert.FromBase64String(encryptedPassword);

            // The plaintext length is unknown before decrypting, so the buffer starts at 1024
            // bytes and grows in 1024-byte steps.
            byte[] plainBytes = new byte[1024];
            int dataLength = 0;

            using (Rijndael rijndael = Rijndael.Create()) {
                using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key, iv)) {
                    using (MemoryStream mStream = new MemoryStream(encryptedBytes)) {
                        using (CryptoStream cryptoStream = new CryptoStream(mStream, decryptor, CryptoStreamMode.Read)) {

                            int inByte;
                            while ((inByte = cryptoStream.ReadByte()) != -1) {
                                // Grows when the next index is past the end. For example, with
                                // 2050 decrypted bytes the resize happens at index 1024 (to 2048)
                                // and at 2048 (to 3072).
                                if (dataLength > plainBytes.Length -1) {
                                    Array.Resize<byte>(ref plainBytes, plainBytes.Length + 1024);
                                }
                                plainBytes[dataLength++] = (byte)inByte;
                            }
                        }
                    }
                }
            }

            // Decoded as UTF-16 because EncryptPassword encrypts the SecureString's UTF-16 buffer;
            // 2 bytes make one char.
            char[] chars = Encoding.Unicode.GetChars(plainBytes, 0, dataLength);
            SecureString secPass = new SecureString();
            for (int i = 0; i < chars.Length; i++) {
                secPass.AppendChar(chars[i]);
            }
            // The plaintext bytes and chars are overwritten so that the clear password does not
            // stay in these arrays.
            for (int i = 0; i < dataLength; i++) {
                plainBytes[i] = (byte)0;
            }
            for (int i = 0; i < chars.Length; i++) {
                chars[i] = '\0';
            }
            return secPass;
        }

        private static string EncryptPassword(SecureString password, byte[] key, byte[] iv)
        {
            // Null or empty passwords are not encrypted and yield null.
            if (password == null || password.Length == 0) {
                return null;
            }

            // Copies the SecureString to unmanaged UTF-16 memory; the finally block zeroes and
            // frees it, even when encryption throws.
            IntPtr bytePtr = Marshal.SecureStringToGlobalAllocUnicode(password);
            
            try {
                // Two bytes per UTF-16 char, so a 6-character password gives 12 plaintext bytes.
                byte[] plainBytes = new byte[password.Length * 2];
                Marshal.Copy(bytePtr, plainBytes, 0, password.Length * 2);
                byte[] encryptedBytes;

                using (Rijndael rijndael = Rijndael.Create()) {
                    using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, iv)) {
                        using (MemoryStream mStream = new MemoryStream()) {
                            using (CryptoStream cryptoStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write)) {
                                cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                                // FlushFinalBlock writes the padded last block; without it the
                                // output would lack the final block and decryption would fail.
                                cryptoStream.FlushFinalBlock();
                                encryptedBytes = mStream.ToArray();
                            }
                        }
                    }
                }

                // Clears the managed copy of the plaintext once the ciphertext exists.
                for (int i = 0; i < plainBytes.Length; i++) {
                    plainBytes[i] = (byte) 0;
                }

                return Convert.ToBase64String(encryptedBytes);
            }
            finally {
                Marshal.ZeroFreeGlobalAllocUnicode(bytePtr);
            }
        }
        #endregion Verschlüsseln/Entschlüsseln
    }
}
