using System;
using System.Collections.Specialized;

namespace Vallalia.Rechnungswesen.DiFin
{
    /// <summary>
    /// Beinhaltet alle Informationen zum Laufwerk und Passwort für den zukünftigen Versand.
    /// </summary>
    [Serializable]
    public sealed class DiFinVersandEnvironment
    {
        #region Konstruktoren

        /// <summary>
        /// Initialisiert eine neue Instanz der DiFinVersandEnvironment Klasse.
        /// </summary>
        private DiFinVersandEnvironment()
        { }

        /// <summary>
        /// Initialisiert eine neue Instanz der DiFinVersandEnvironment Klasse.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk.</param>
        /// <param name="pw">Das Passwort.</param>
        /// <param name="zipFile">Die Zipdatei.</param>
        /// <param name="vbMandantNr">Die Vorbereitungsmandant Mandantennummer.</param>
        /// <param name="vbMandantAdresscode">Die Vorbereitungsmandant Adresscode.</param>
        public DiFinVersandEnvironment(string laufwerk, string pw, string zipFile,
            uint vbMandantNr, string vbMandantAdresscode)
        {
            Laufwerk = laufwerk;
            Pw = pw;
            ZipFile = zipFile;
            VbMandantNr = vbMandantNr;
            VbMandantAdresscode = vbMandantAdresscode;
        }

        #endregion

        #region Propertys

        /// <summary>
        /// Holt das Laufwerk.
        /// </summary>
        public string Laufwerk { get; private set; }

        /// <summary>
        /// Holt das Passwort.
        /// </summary>
        public string Pw { get; private set; }

        /// <summary>
        /// Holt die Zip Datei die in Di-Fin übertragen wird.
        /// </summary>
        public string ZipFile { get; private set; }

        /// <summary>
        /// Holt den Zipentry in der die übergebenen Informationen stehen.
        /// </summary>
        public string ZipEntry { get { return "Versandinformationen"; } }

        /// <summary>
        /// Holt die Vorbereitungsmandant Mandantennummer.
        /// </summary>
        public uint VbMandantNr { get; private set; }

        /// <summary>
        /// Holt die Vorbereitungsmandant Adresscode.
        /// </summary>
        public string VbMandantAdresscode { get; private set; }

        /// <summary>
        /// Holt die Info ob die Werte enthalten sind.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                // VbMandantNr and VbMandantAdresscode are not part of the completeness check.
                if (string.IsNullOrEmpty(Laufwerk) 
                    || string.IsNullOrEmpty(Pw)
                    || string.IsNullOrEmpty(ZipFile))
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Erstellt eine Instanz von DiFinVersandEnvironment aus den bereitgestellten Environmentinformationen.
        /// </summary>
        public static DiFinVersandEnvironment FromEnvironment()
        {
            // The private constructor leaves every field empty, so missing variables simply stay
            // null, or 0 for VbMandantNr.
            var result = new DiFinVersandEnvironment();
            // The snapshot is taken before the variables are cleared below, so the values survive
            // in env.
            var env = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Process);

            // und wieder leeren
            Environment.SetEnvironmentVariable("hmddifinlw", null, EnvironmentVariableTarget.Process);
            // The password and the other values are removed from the process environment right
            // after reading, so child processes started later do not inherit them.
            Environment.SetEnvironmentVariable("hmddifinpw", null, EnvironmentVariableTarget.Process);
            Environment.SetEnvironmentVariable("hmddifinzipfile", null, EnvironmentVariableTarget.Process);
            Environment.SetEnvironmentVariable("hmddifinvbmnr", null, EnvironmentVariableTarget.Process);
            Environment.SetEnvironmentVariable("hmddifinvbmadrc", null, EnvironmentVariableTarget.Process);

            // Missing keys give null, which IsComplete reports as incomplete.
            result.Laufwerk = env["hmddifinlw"] as string;
            result.Pw = env["hmddifinpw"] as string;
            result.ZipFile = env["hmddifinzipfile"] as string;
            
            var vbMNr = env["hmddifinvbmnr"] as string;
            // A value that does not parse as uint, such as "-1" or "abc", leaves VbMandantNr at 0
            // without an error.
            if(vbMNr != null && !string.IsNullOrEmpty(vbMNr) && uint.TryParse(vbMNr, out uint u))
            {
                result.VbMandantNr = u;
            }
            
            result.VbMandantAdresscode = env["hmddifinvbmadrc"] as string;
 
            return result;
        }

        /// <summary>
        /// Kopiert die Werte in das Stringdictionary.
        /// </summary>
        /// <param name="variables">Das StringDictionary.</param>
        public void CopyTo(StringDictionary variables)
        {
            if (variables == null)
            {
                throw new ArgumentNullException(nameof(variables));
            }

            // StringDictionary.Add throws ArgumentException when a key already exists, so call
            // this only on a dictionary that does not yet hold these keys.
            variables.Add("hmddifinlw", Laufwerk);
            variables.Add("hmddifinpw", Pw);
            variables.Add("hmddifinzipfile", ZipFile);
            // Written as a decimal string so FromEnvironment can read it back with uint.TryParse.
            variables.Add("hmddifinvbmnr", VbMandantNr.ToString());
            variables.Add("hmddifinvbmadrc", VbMandantAdresscode);
        }

        #endregion
    }
}
