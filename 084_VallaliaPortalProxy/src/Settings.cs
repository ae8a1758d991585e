namespace Vallalia.Portal.Proxy
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using Vallalia.Utils.Ini;

    /// <summary>
    /// Class Settings to save and load ini file.
    /// </summary>
    public static class Settings
    {
        private static bool useIESettings;
        private static bool useProxy;
        private static bool usePassword;
        private static int port;
        private static string server;
        private static string user;
        private static string password;

        /// <summary>Gets or sets Password.</summary>
        public static string Password
        {
            get => password;
            set => password = value;
        }

        /// <summary>Gets or sets User.</summary>
        public static string User
        {
            get => user;
            set => user = value;
        }

        /// <summary>Gets or sets Server.</summary>
        public static string Server
        {
            get => server;
            set => server = value;
        }

        /// <summary>Gets or sets Port.</summary>
        public static int Port
        {
            get => port;
            set => port = value;
        }

        /// <summary>Gets or sets a value indicating whether password proxy will be used.</summary>
        public static bool UsePassword
        {
            get => usePassword;
            set => usePassword = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether proxy IE settings will be used.
        /// </summary>
        public static bool UseIESettings
        {
            get => useIESettings;
            set => useIESettings = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a value indicating whether proxy will be used.
        /// </summary>
        public static bool UseProxy
        {
            get => useProxy;
            set => useProxy = value;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        static Settings()
        {
            // Assign default values
            User = string.Empty;
            Password = string.Empty;
            UseProxy = false;
            UsePassword = false;
            UseIESettings = true;
            Server = string.Empty;
            Port = 8080;

            // Try to load parameter from module file
            string userFolder = Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "vallalia");
            userFolder = Path.Combine(userFolder, "ASP.Client");
            if (!Directory.Exists(userFolder))
            {
                Directory.CreateDirectory(userFolder);
            }

            string settingsFile = Path.Combine(userFolder, "Settings.cfg");
            if (!File.Exists(settingsFile))
            {
                Save();
            }

            IniDocument ini = new IniDocument(settingsFile);

            // All settings are in the Proxy section
            IniSection proxy = ini.Sections["Proxy"];
            if (proxy == null)
            {
                return;
            }

            User = proxy.GetValue("User");
            // Files written before hold the password in plain text under "Password".
            Password = proxy.GetValue("Password");
            string protectedPassword = proxy.GetValue("ProtectedPassword");
            if (!string.IsNullOrEmpty(protectedPassword))
            {
                try
                {
                    Password = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(protectedPassword), null, DataProtectionScope.CurrentUser));
                }
                catch (CryptographicException)
                {
                    // Protected for another user or machine: the password has to be entered again.
                    Password = string.Empty;
                }
            }
            Server = proxy.GetValue("Server");
            if (bool.TryParse(proxy.GetValue("UseIESettings"), out bool res))
            {
                UseIESettings = res;
            }

            if (bool.TryParse(proxy.GetValue("UsePassword"), out res))
            {
                UsePassword = res;
            }

            if (bool.TryParse(proxy.GetValue("UseProxy"), out res))
            {
                UseProxy = res;
            }

            if (int.TryParse(proxy.GetValue("Port"), out int port))
            {
                Port = port;
            }
        }

        internal static void Save()
        {
            string userFolder = Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "vallalia");
            userFolder = Path.Combine(userFolder, "ASP.Client");
            if (!Directory.Exists(userFolder))
            {
                Directory.CreateDirectory(userFolder);
            }

            string settingsFile = Path.Combine(userFolder, "Settings.cfg");

            IniDocument doc = new IniDocument();
            if (File.Exists(settingsFile))
            {
                doc.Load(settingsFile);
            }

            IniSection sec = null;
            bool isNew = true;

            sec = doc.Sections["Proxy"];
            if (sec == null)
            {
                isNew = false;
                sec = new IniSection("Proxy");
            }

            // The password is kept for the current Windows user only (DPAPI), never in plain text.
            sec.Remove("Password");
            sec.Set("ProtectedPassword", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(Password ?? string.Empty), null, DataProtectionScope.CurrentUser)));
            sec.Set("Port", Port.ToString());
            sec.Set("Server", Server);
            sec.Set("UseIESettings", UseIESettings.ToString());
            sec.Set("UsePassword", UsePassword.ToString());
            sec.Set("UseProxy", UseProxy.ToString());
            sec.Set("User", User);
            if (!isNew)
            {
                doc.Sections.Add(sec);
            }

            doc.Save(settingsFile);
        }
    }
}
