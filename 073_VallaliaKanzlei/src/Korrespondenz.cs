using System;
using System.IO;
using System.Windows.Forms;
using Vallalia.Data;
using Vallalia.Kanzlei.Postbuch;
using Vallalia.Stamm.Kanzlei;
using Microsoft.Win32;
using Postbuecher = Vallalia.Kanzlei.Postbuch.Postbuecher;
namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Bietet Methoden zur Verwaltung der Korrespondenz im Auftrag.
    /// </summary>
    /// <remarks>Der Name des Typs ist irreführend. Er bezieht sich auch auf die Korrespondenz im Mandantenstamm.</remarks>
    public static class Korrespondenz
    {
        /// <summary>
        /// Der Name des Registry Schlüssels. Dieser befindet sich unterhalb von HKEY_CURRENT_USER.
        /// </summary>
        /// <value>"Software\vallalia\Serienbrief"</value>
        private const string regKeyName = @"Software\vallalia\Serienbrief";

        /// <summary>
        /// Wert zeigt an, ob OpenOffice für den Serienbrief verwendet werden soll.
        /// </summary>
        /// <value>Standard = false.</value>
        public static bool UseOpenOffice
        {
            // A missing key or value reads as false. Any stored value that converts to the number
            // 1 reads as true, including the string "1".
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(regKeyName))
                {
                    if (key != null)
                    {
                        var val = key.GetValue("UseOpenOffice");
                        if (val != null)
                        {
                            return Convert.ToInt32(val) == 1;
                        }
                    }
                }
                return false;
            }
            set
            {
                // CreateSubKey opens the key, or creates it under HKEY_CURRENT_USER if it is
                // missing, so the setter works on a fresh profile.
                using (var key = Registry.CurrentUser.CreateSubKey(regKeyName))
                {
                    // Stored as a DWord, 1 or 0, so the getter and other readers of the same key
                    // see an integer.
                    key.SetValue("UseOpenOffice", value ? 1 : 0, RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// Hierher zeigt die Vallalia Development DLL, wenn ein Serienbrief erstellt werden soll.
        /// </summary>
        public static string CentralTemplateDirectory
        {
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(regKeyName))
                {
                    // Returns null when the key or the value is missing, or when the value is not
                    // a string.
                    return key?.GetValue("WorkgroupTemplateDir") as string;
                }
            }
            set
            {
                using (var key = Registry.CurrentUser.CreateSubKey(regKeyName))
                {
                    key.SetValue("WorkgroupTemplateDir", value);
                }
            }
        }

        /// <summary>
        /// Liefert den Pfad zum aktuell verwendeten zentralen Korrespondenzvorlagen-Verzeichnis.
        /// </summary>
        /// <param name="laufwerk">Der Name des Datenspeichers (Laufwerksbuchstabe), der als Mandantenverzeichnis dient.</param>
        /// <returns>Der Pfad zum Verzeichnis, das die firmenweiten Standard-Korrespondenzvorlagen enthält.</returns>
        public static string ResolveCentralTemplateDirectory(string laufwerk)
        {
            // A directory set in the registry takes precedence, and the drive is then not checked
            // at all.
            string templateDir = CentralTemplateDirectory;
            if (!string.IsNullOrEmpty(templateDir))
            {
                return templateDir;
            }
            // The drive is only validated when the fallback below the drive is needed.
            ArgChecker.CheckLaufwerk(laufwerk, false);
            return Path.Combine(laufwerk, @"winhmd\vorlagen\korrespondenz");
        }

        /// <summary>
        /// Hierher zeigt die Vallalia Development DLL, wenn ein Serienbrief erstellt werden soll.
        /// </summary>
        public static string UserTemplateDirectory
        {
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(regKeyName))
                {
                    return key?.GetValue("UserTemplateDir") as string;
                }
            }
            set
            {
                using (var key = Registry.CurrentUser.CreateSubKey(regKeyName))
                {
                    key.SetValue("UserTemplateDir", value);
                }
            }
        }

        /// <summary>
        /// Gibt den Wert zurück, der angibt, ob bei der Korrespondenzsuche nur die zusätzlichen Vorlagenverzeichnisse
        /// durchsucht werden, oder legt diesen fest.
        /// </summary>
        /// <value>Standard = false.</value>
        [System.ComponentModel.DefaultValue(false)]
        public static bool SearchOnlyExtraTemplateDirs
        {
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(regKeyName))
                {
                    // The default 0 covers a missing value. Boxed-object equality makes this true
                    // only for an integer 1, such as the DWord written by the setter. A string "1"
                    // reads as false.
                    return object.Equals(key?.GetValue("OnlyLocal", 0), 1);
                }
            }
            set
            {
                using (var key = Registry.CurrentUser.CreateSubKey(regKeyName))
                {
                    key.SetValue("OnlyLocal", value ? 1 : 0, RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// Gibt das aktuelle für die Kanzlei verwendete Postbuch für Korrespodenz zurück.
        /// </summary>
        /// <param name="postbuch">Das geöffnete Postbuch, mit dem die Einstellungen geholt werden sollen.</param>
        /// <returns>Das in den Einstellungen hinterlegt Korrespondenz-Postbuch.</returns>
        public static Postbuecher GetKorrespondenzPostbuch(VallaliaDbConnection postbuch)
        {
            if (postbuch == null)
            {
                throw new ArgumentNullException("postbuch");
            }
            // Only the settings row with PbNr 0 is read.
            object o = VallaliaDataConnector.ExecuteScalar(postbuch, "SELECT AutoKorresp FROM Settings WHERE PbNr = 0");
            if (o == null || o == DBNull.Value)
            {
                // No row, or a NULL column, means no correspondence post book is configured.
                return Postbuecher.Undefined;
            }
            // The stored number is one higher than the enum value. For example, a stored 1 maps to
            // (Postbuecher)0 and a stored 3 maps to (Postbuecher)2.
            return (Postbuecher)(Convert.ToInt32(o) - 1);
        }

        /// <summary>
        /// Gibt das aktuelle für die Kanzlei verwendete Postbuch für Korrespondenz zurück.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk des Mandanten.</param>
        /// <returns>Das in den Einstellungen hinterlegt Korrespondenz-Postbuch.</returns>
        public static Postbuecher GetKorrespondenzPostbuch(string laufwerk)
        {
            try
            {
                // The connection is disposed as soon as the setting has been read.
                using (var pb = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch, true))
                {
                    return GetKorrespondenzPostbuch(pb);
                }
            }
            catch (ArgumentException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The implementation is created by late binding through IKorrespondenz, so this library
        /// has no compile-time reference to the Office assembly. templateName and description can
        /// be changed by the callee.
        /// </summary>
        internal static bool CreateExcel(IWin32Window owner, string laufwerk, int bereichNr, string adresscode,
                                        int vorgId, string auftragscode, MonatJahr vzr, ref string templateName, ref string description)
        {
            return ((Vallalia.Korrespondenz.IKorrespondenz)Activator.CreateInstance(GetKorrespondenzType(), true))
                .CreateExcel(owner, laufwerk, bereichNr, adresscode, vorgId, auftragscode, vzr.ToJahrMonat(), ref templateName, ref description);
        }

        internal static bool CreateWord(IWin32Window owner, string laufwerk, int bereichNr, string adresscode,
                                        int vorgId, string auftragscode, MonatJahr vzr, ref string templateName, ref string description)
        {
            return ((Vallalia.Korrespondenz.IKorrespondenz)Activator.CreateInstance(GetKorrespondenzType(), true))
                .CreateWord(owner, laufwerk, bereichNr, adresscode, vorgId, auftragscode, vzr.ToJahrMonat(), ref templateName, ref description);
        }

        /// <summary>
        /// The second argument true makes a missing assembly or type throw, instead of returning
        /// null and failing later in the cast.
        /// </summary>
        private static Type GetKorrespondenzType()
        {
            return Type.GetType("Vallalia.Korrespondenz.KorrespondenzInvoker, Vallalia.Korrespondenz.Office, Version=1.0.0.0, Culture=neutral, PublicKeyToken=c2a3f16698084010", true);
        }
    }
}
