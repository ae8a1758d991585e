using System;
using System.Diagnostics;
using System.Security.AccessControl;
using Microsoft.Win32;
using Vallalia.Win32;

namespace Vallalia.Net.Mime
{
    /// <summary>
    /// Ermöglicht es, die Mime Registrierung einzusehen
    /// </summary>
    public static class MimeRegistry
    {
        /// <summary>
        /// Liest einen eingetragenen Mime Type aus.
        /// </summary>
        /// <param name="contentType">Der Wert eines MIME-Content-Types (entspricht dem Browser-Typ)</param>
        /// <returns>MimeType oder null, wenn der ContentType unbekannt ist</returns>
        public static MimeType GetMimeType(string contentType)
        {
            // Uses the registry view selected by RegWow64Option.Default.
            return GetMimeType(contentType, RegWow64Option.Default);
        }

        /// <summary>
        /// Liest einen eingetragenen Mime Type aus.
        /// </summary>
        /// <param name="contentType">Der Wert eines MIME-Content-Types (entspricht dem Browser-Typ)</param>
        /// <param name="options">Falls diese Methode auf einem x64-System in einem x86-Prozess ausgefuehrt wird, sollte die Registry explizit auf dem 32- oder 64-bittigen Teil gelesen werden. Ermöglicht das Beeinflussen dieses Verhaltens</param>
        /// <returns>MimeType oder null, wenn der ContentType unbekannt ist.</returns>
        public static MimeType GetMimeType(string contentType, RegWow64Option options)
        {
            if (String.IsNullOrEmpty(contentType))
                throw new ArgumentException("Kein Content Type angegeben.", "contentType");

            // The content type is appended verbatim to the key path under HKEY_LOCAL_MACHINE. An
            // unregistered type leaves key null, and the method then returns null.
            using (RegistryKey key = RegistryHelper.OpenSubKey(Registry.LocalMachine, @"Software\Classes\MIME\Database\Content Type\" + contentType, options))
            {                
                if (key != null)
                {
                    // A missing or non-string value yields null rather than an exception.
                    var extension = key.GetValue("Extension") as string;
                    var clsidString = key.GetValue("CLSID") as string;
                    Guid clsid;

                    if (!String.IsNullOrEmpty(clsidString))
                    {
                        // A malformed CLSID is traced and replaced by Guid.Empty, so one bad
                        // registry entry does not stop the lookup.
                        try
                        {
                            clsid = new Guid(clsidString);
                        }
                        catch (Exception exc)
                        {
                            Trace.TraceError("CLSID {0} des Content Type {1} ist keine gültige GUID: {2}", clsidString, contentType, exc.Message);
                            clsid = Guid.Empty;
                        }
                    }
                    else
                    {
                        clsid = Guid.Empty;
                    }

                    return new MimeType(contentType, clsid, extension);
                }
            }

            return null;
        }
    }
}
