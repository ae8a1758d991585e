/*
 * Loads connection settings for the scan client. The constructor stores the office flag and client
 * number. Only for an office installation does it look up the central drive in the current user's
 * registry, read vallalia.cfg on that drive to choose the server URL and office id, and get a
 * customer GUID from the native hmdmenue.dll. Callers may overwrite User, PW, Mandant and
 * Kanzleinummer later; the other values stay as the constructor left them.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan
{
    class Einstellungen
    {
        private const string salt = "SALT_PLACEHOLDER";
        private bool _kanzlei;
        /// <summary>
        /// Holds the cfg "Active" value plus one; it stays 0 when no config was read.
        /// </summary>
        private int _activate;
        private string _server;
        private string _user;
        private string _pw;
        private uint _mandant;
        private uint _kanzleinummer;
        private Guid _guid;

        /// <summary>
        /// Holt die Kundennummer zu der App und der Kanzlei
        /// </summary>
        /// <param name="AppLw">App Laufwerk ohne : und \</param>
        /// <param name="retStr">Ziel</param>
        /// <returns>Anzahl Zeichen in retStr oder -1 wenn Fehler</returns>
        [DllImport("hmdmenue.dll")]
        public static extern int GetKundennummer(string AppLw, StringBuilder retStr);


        public Guid KanzleiGUID { get { return _guid; } }

        public bool Kanzlei { get { return _kanzlei; } }

        public int Activated { get { return _activate; } }

        public string Server { get { return _server; } }

        public string User { get { return _user; } set { _user = value; } }

        public string PW { get { return _pw; } set { _pw = value; } }

        public uint Mandant { get { return _mandant; } set { _mandant = value; } }

        public uint Kanzleinummer { get { return _kanzleinummer; } set { _kanzleinummer = value; } }

        /// <summary>
        /// Set to true only when the config activates the internal server.
        /// </summary>
        public bool InternBM { get; private set; }

        /// <summary>
        /// The boolean result of readFromVallaliaCFG is ignored, so a failed read leaves Server
        /// null, Activated 0 and KanzleiGUID empty, or only some of them set.
        /// </summary>
        public Einstellungen(bool InKanzlei, uint Mandant)
        {
            _kanzlei = InKanzlei;
            _mandant = Mandant;
            if (_kanzlei)
            {
                readFromVallaliaCFG();
            }
        }




        /// <summary>
        /// Returns false if the registry value is missing, the cfg file is absent or "Active" is
        /// not an integer.
        /// </summary>
        private bool readFromVallaliaCFG()
        {
            string zentrLW = "";
            using (Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\vallalia\Allgemein"))
            {
                if (hklm != null)
                {
                    zentrLW = hklm.GetValue("ZentralesLaufwerk", "", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
                }
            }
            if (string.IsNullOrEmpty(zentrLW)) return false;

            // Only the first character of the registered drive is used, so "K:\" and "K" both give
            // K:\winhmd\programm\vallalia.cfg.
            string LWU = System.IO.Path.Combine(zentrLW.Substring(0, 1) + @":\", @"winhmd\programm\vallalia.cfg");

            if (!System.IO.File.Exists(LWU)) return false;

            SimpleIniDocument doc = new SimpleIniDocument(LWU);

            if (!int.TryParse(doc.GetLineCached("BelegmasterII", "Active", "0"), out _activate)) return false;
            // Example: Active=1 gives 2 and selects the internal server; Active=0 gives 1 and
            // selects the fixed public URL.
            _activate++;
            if (_activate == 2)
            {
                InternBM = true;
                _server = doc.GetLineCached("BelegmasterII", "URL", "");
                int p;
                int.TryParse(doc.GetLineCached("BelegmasterII", "Port", "9090"), out p);

                int h;
                int.TryParse(doc.GetLineCached("BelegmasterII", "HTTP", "0"), out h);

                uint.TryParse(doc.GetLineCached("BelegmasterII", "KanzleiId", "0"), out _kanzleinummer);

                if (h == 0)
                {
                    p++;
                    _server = _server.Replace("http:", "https:");
                }
                _server += ":" + p + "/VallaliaSmartFixService";
            }
            else
                _server = "https://www.service.example";


            StringBuilder s = new StringBuilder(256);
            // A count above zero means success; new Guid throws if the returned text is not in a
            // GUID format.
            if (GetKundennummer(zentrLW.Substring(0, 1), s) > 0)
            {
                _guid = new Guid(s.ToString());
            }
            else _guid = Guid.Empty;

            return true;
        }

    }
}
