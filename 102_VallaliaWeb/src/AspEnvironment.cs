using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Vallalia.Web
{
    /// <summary>
    /// Umgebungsdaten für ASP-Dienste bei der Nutzung eines Kanzlei-Service.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{User}@{Berater}")]
    public class AspEnvironment
    {
        /// <summary>
        /// Thread-sicheres Singleton für die Initialisierung.
        /// </summary>
        private static readonly object envLock = new object();

        /// <summary>
        /// Singleton-Instanz.
        /// </summary>
        private static AspEnvironment envData;

        /// <summary>
        /// Generierung unter Verwendung eigener Parameter, nachdem die Umgebungsparameter bereits auf eine unpassende
        /// Instanz zurückgegriffen haben.
        /// </summary>
        /// <param name="berater">Beraternummer</param>
        /// <param name="user">Benutzerkürzel</param>
        /// <param name="pass">Passwort</param>
        /// <param name="servicePort">Host-Portnummer der Kanzleisoftware</param>
        /// <param name="certHash">SHA1-Hash des SSL-Zertifikats bei https-Bindings</param>
        /// <param name="portalServerHost">Hostname des Torderel-Portalservers</param>
        /// <param name="datevbearbeiter">Bearbeiternummer des Bearbeiters beim Mandant.</param>
        /// <param name="datevmandant">Mandantennummer.</param>
        public AspEnvironment(int berater, string user, string pass, int servicePort,
            string certHash, string portalServerHost, int? datevbearbeiter = null, int? datevmandant = null)
        {
            PortalServerHost = portalServerHost;
            Berater = berater;
            User = user;
            Password = pass;
            KanzleiPort = servicePort;
            CertHash = certHash;
            TorderelBerater = datevbearbeiter;
            TorderelMandant = datevmandant;
        }

        /// <summary>
        /// Only used by Current, which fills the properties one at a time from the environment
        /// snapshot.
        /// </summary>
        private AspEnvironment()
        {
        }

        /// <summary>
        /// Holt oder setzt die Anmeldeparameter für den aktuellen Service-Provider-Prozess.
        /// </summary>
        /// <value>Die Anmeldeparameter, immer vollständig.</value>
        public static AspEnvironment Current
        {
            get {
                // The outer null check skips the lock once envData is set. The second check inside
                // the lock makes sure only one thread ever reads and clears the environment.
                if (envData == null) { // double-checked locking
                    lock (envLock) {
                        if (envData == null) {
                            // Die Umgebungsvariablen vom OpenPortal-Client sind der Ausgangszustand.
                            var envDict = System.Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Process);
                            // Each login variable is removed from the process environment right
                            // after the snapshot is taken. Later reads of the environment, and
                            // child processes that inherit it, no longer see the credentials. The
                            // snapshot is the only remaining source for them.
                            System.Environment.SetEnvironmentVariable("hmdaspberater", null, EnvironmentVariableTarget.Process);
                            System.Environment.SetEnvironmentVariable("hmdaspuser", null, EnvironmentVariableTarget.Process);
                            System.Environment.SetEnvironmentVariable("hmdasppass", null, EnvironmentVariableTarget.Process);
                            System.Environment.SetEnvironmentVariable("hmdasphostport", null, EnvironmentVariableTarget.Process);
                            System.Environment.SetEnvironmentVariable("hmdaspcerthash", null, EnvironmentVariableTarget.Process);
                            System.Environment.SetEnvironmentVariable("hmdasphost", null, EnvironmentVariableTarget.Process);
                            System.Environment.SetEnvironmentVariable("datevberater", null, EnvironmentVariableTarget.Process);
                            System.Environment.SetEnvironmentVariable("datevmandant", null, EnvironmentVariableTarget.Process);

                            var data = new AspEnvironment();

                            // Values that are missing, empty or not numeric leave Berater and
                            // KanzleiPort at 0 and the Torderel numbers at null. IsComplete then
                            // reports the missing login data. Nothing here throws.
                            var test = envDict["hmdaspberater"] as string;
                            int i;
                            if (!string.IsNullOrEmpty(test) && int.TryParse(test, out i))
                                data.Berater = i;
                            data.User = envDict["hmdaspuser"] as string;
                            data.Password = envDict["hmdasppass"] as string;
                            test = envDict["hmdasphostport"] as string;
                            if (!string.IsNullOrEmpty(test) && int.TryParse(test, out i))
                                data.KanzleiPort = i;
                            data.CertHash = envDict["hmdaspcerthash"] as string;
                            data.PortalServerHost = envDict["hmdasphost"] as string;

                            test = envDict["datevberater"] as string;
                            if (!string.IsNullOrEmpty(test) && int.TryParse(test, out i))
                                data.TorderelBerater = i;
                            test = envDict["datevmandant"] as string;
                            if (!string.IsNullOrEmpty(test) && int.TryParse(test, out i))
                                data.TorderelMandant = i;

                            // The instance is published only after all fields are filled, so other
                            // threads never see a partial snapshot.
                            envData = data;
                        }
                    }
                }
                return envData;
            }
        }

        /// <summary>
        /// Derzeitige Einstellungen überschreiben.
        /// </summary>
        /// <param name="value">Die dauerhaft gültige Einstellungsinstanz.</param>
        [Conditional("DEBUG"), EditorBrowsable(EditorBrowsableState.Never)]
        public static void SetCurrent(AspEnvironment value)
        {
        }

        /// <summary>
        /// Interessiert niemanden mehr.
        /// </summary>
        [Obsolete("Eigenschaft Current verwenden.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static AspEnvironment FromEnvironment()
        {
            return Current;
        }

        /// <summary>
        /// Hostname oder Hostadresse des Rechners auf dem der TORDEREL Portalserver läuft.
        /// </summary>
        public string PortalServerHost
        {
            get;
            private set;
        }

        /// <summary>
        /// Holt die Num-Nr. des Beraters, der für ASP diente.
        /// </summary>
        public int Berater
        {
            get;
            private set;
        }

        /// <summary>
        /// Holt das Benutzerkürzel, das für die Anmeldung bereit steht.
        /// </summary>
        public string User
        {
            get;
            private set;
        }

        /// <summary>
        /// Holt das Benutzerpasswort, das für die Anmeldung bereit steht.
        /// </summary>
        public string Password
        {
            get;
            private set;
        }

        /// <summary>
        /// Holt die Host-Port-Nummer der Kanzleisoftware.
        /// </summary>
        public int KanzleiPort
        {
            get;
            private set;
        }

        /// <summary>
        /// Holt den Thumbprint, der im Zertifikat des HTTPS-Bindings für die Kanzleisoftware veröffentlicht ist.
        /// </summary>
        public string CertHash
        {
            get;
            private set;
        }

        /// <summary>
        /// Bearbeiternummer des Bearbeiters beim Mandant.
        /// </summary>
        public int? TorderelBerater
        {
            get;
            private set;
        }

        /// <summary>
        /// Holt die Mandantennummer des XML-Dokumentebestandes.
        /// </summary>
        public int? TorderelMandant
        {
            get;
            private set;
        }

        /// <summary>
        /// Prüft, ob genügend Informationen vorhanden sind, um den eigenen Server zu kontaktieren.
        /// </summary>
        /// <value><c>true</c>, wenn vollständig. Sonst <c>false</c>.</value>
        public bool IsComplete
        {
            get {
                // PortalServerHost and the Torderel numbers are not checked here. An instance can be
                // complete while GetServiceUri still builds an address with an empty host.
                if (string.IsNullOrEmpty(User)
                    || string.IsNullOrEmpty(Password)
                    || Berater < 1
                    || KanzleiPort < 1
                    || string.IsNullOrEmpty(CertHash))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Anmeldedaten als Umgebungsvariablen festlegen.
        /// </summary>
        /// <param name="variables">Die Schlüssel-Wert-Liste.</param>
        public void CopyTo(StringDictionary variables)
        {
            if (variables == null)
                throw new ArgumentNullException("variables");

            // StringDictionary.Add throws if a key is already present. The target therefore must
            // not already contain any of these eight keys, for example from an inherited
            // environment.
            variables.Add("hmdaspberater", Berater.ToString());
            variables.Add("hmdaspuser", User);
            variables.Add("hmdasppass", Password);
            variables.Add("hmdasphostport", KanzleiPort.ToString());
            variables.Add("hmdaspcerthash", CertHash);
            variables.Add("hmdasphost", PortalServerHost);
            // A null TorderelBerater or TorderelMandant becomes an empty string here. Current treats an
            // empty value as absent, so a round trip through a child process keeps it null.
            variables.Add("datevberater", TorderelBerater.ToString());
            variables.Add("datevmandant", TorderelMandant.ToString());
        }

        /// <summary>
        /// Bildet einen Verweis auf einen Kanzleidienst.
        /// </summary>
        /// <param name="relativeServiceUri">Servicebezeichnung ohne Protokoll, Host und Port.</param>
        /// <returns>Vollständiger Verweis auf den Kanzleidienst unter Verwendung der bekannten Parameter.</returns>
        public string GetServiceUri(string relativeServiceUri)
        {
            return "https://" + PortalServerHost + ":" + KanzleiPort + "/" + relativeServiceUri;
        }

        /// <summary>
        /// Standardmäßige Callback-Funktion für die Prüfung von SSL-Zertifikaten des OVP P2P Kanzleiservices.
        /// </summary>
        /// <param name="sender">normalerweise ein HttpWebRequest</param>
        /// <param name="certificate">Antwortzertifikat</param>
        /// <param name="chain">Zertifizierungshierarchie wird nicht beachtet, da es sich um ein Self-Signed-Zert handelt.</param>
        /// <param name="sslPolicyErrors">StandardFehlermeldungen werden teils ignoriert, siehe <see href="https://msdn.microsoft.com/en-us/library/X28zhf0x(v=vs.110).aspx"/>.</param>
        /// <returns><c>true</c>, wenn der Thumbprint im OVP P2P Prozessregister stimmt und die SPN gefunden wird.</returns>
        public bool VerifyServiceCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // If the certificate is a valid, signed certificate, return true.
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;
            // A null certificate cannot be compared against the pinned thumbprint, so it is
            // rejected.
            if (certificate == null)
                return false;
            // The host check needs the request's Host value, so any sender that is not an
            // HttpWebRequest is rejected whenever a policy error is present.
            var net = sender as HttpWebRequest;
            if (net == null)
                return false;
            // eigenes Zertifikat immer akzeptieren, egal was Windows für eine Common Name hat
            string hash = certificate.GetCertHashString();
            // A policy error is overridden only when the request's Host value equals "host:port"
            // exactly, for example "portal:4443", and the thumbprint matches CertHash. Both
            // comparisons ignore case, so upper- and lower-case hex hashes are treated as equal.
            if (string.Equals(net.Host, PortalServerHost + ":" + KanzleiPort,
                    StringComparison.OrdinalIgnoreCase)
                && string.Equals(hash, CertHash, StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }
    }
}
