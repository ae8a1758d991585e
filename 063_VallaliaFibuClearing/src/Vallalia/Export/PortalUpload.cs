/*
 * Uploads a list of files for one Mandant to the Kanzlei portal: an UploadFiles overload checks or
 * looks up the Mandant, LoginMandant logs in with the Kanzlei GUID from the licence and the
 * Mandant number, and CopyToPortal sends each existing file as a document of the given category.
 * The drive path, file list and login result live in static fields, so every call overwrites the
 * previous call's state, and LoginMandant must run before CopyToPortal, which reads auth.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common;
using Vallalia.Kanzlei.Portal;
using Vallalia.Stamm;

namespace Vallalia.Export
{
    static class PortalUpload
    {
        /// <summary>
        /// Set by each UploadFiles call and read by LoginMandant to get the Kanzlei GUID from the
        /// licence.
        /// </summary>
        static string vallaliaLw = string.Empty;

        /// <summary>
        /// Replaced by the result of StartLoginSync and handed to every DTSUploadManager that
        /// CopyToPortal creates.
        /// </summary>
        private static AuthInfo auth;

        private static LoginRequest login;

        private static DTSUploadManager uploadmanger;

        /// <summary>
        /// Holds the caller's list itself, not a copy, so changes the caller makes to it before
        /// CopyToPortal runs are uploaded too.
        /// </summary>
        private static List<string> outputFiles = new List<string>();

        public static bool UploadFiles(string VallaliaLw, uint MandantNr, List<string> Dateien, DTSKategorie kategorie, out string errorText)
        {
            bool erg = false;
            outputFiles = Dateien;
            vallaliaLw = VallaliaLw;
            errorText = null;

            // A null result means no Mandant with this number exists under the given drive, and
            // the method returns false with the not-found message.
            Mandant M = MandantenManager.GetMandant(vallaliaLw, MandantNr);
            if (M == null)
            {
                errorText = "Portal Upload nicht möglich.\r\nDiese Funktion steht nur für Mandanten zur Verfügung." +
                    "\r\nDer Mandant mit Nummer: " + MandantNr.ToString() + " wurde nicht gefunden!";
                return false;
            }

            // On login failure this overload fills in the same login message as the Mandant overload.
            if (!LoginMandant((int) M.Nummer))
            {
                erg = false;
                errorText = "Der Login ist fehlgeschlagen.\r\nPrüfen Sie Ihre Lizenz oder Anmeldedaten.";
                return erg;
            }

            // When copying fails, this overload returns false with errorText still null;
            // ExceptionHandler has already shown the exception.
            if (CopyToPortal(kategorie))
            {
                erg = true;
            }
            else
            {
                erg = false;
            }
            return erg;
        }

        public static bool UploadFiles(string VallaliaLw, Mandant Mandant, List<string> Dateien, DTSKategorie kategorie, out string errorText)
        {
            bool erg = false;
            outputFiles = Dateien;
            vallaliaLw = VallaliaLw;
            errorText = null;

            if (Mandant == null)
            {
                errorText = "Portal Upload nicht möglich.\r\nDiese Funktion steht nur für Mandanten zur Verfügung." +
                    "\r\nEin gültiger Mandant wurde nicht übergeben!";
                return false;
            }

            if (!LoginMandant((int)Mandant.Nummer))
            {
                erg = false;
                errorText = "Der Login ist fehlgeschlagen.\r\nPrüfen Sie Ihre Lizenz oder Anmeldedaten.";
                return erg;
            }

            // Unlike the number overload, this one sets a message pointing to the log file when
            // copying fails.
            erg = CopyToPortal(kategorie);
            if (!erg)
            {
                errorText = "Portal Upload ist fehlgeschlagen.\r\nPrüfen Sie das Logfile.";
            }
            return erg;
        }

        internal static bool SendMail(string vallaliaLw, uint mandant, out string errorText)
        {
            // Passes the Kanzlei GUID from the licence on this drive to the shared mail helper,
            // which also supplies errorText.
            return Vallalia.Common.Tools.SendMail(VallaliaLizenz.KanzleiGuid(vallaliaLw), mandant, out errorText);
        }

        private static bool LoginMandant(int mandantNummer)
        {
            bool erg = false;
            try
            {
                // The login is built from the Kanzlei GUID and the Mandant number; StartLoginSync
                // blocks and returns the AuthInfo used for later uploads.
                auth = new AuthInfo(VallaliaLizenz.KanzleiGuid(vallaliaLw), mandantNummer);
                login = new LoginRequest(auth);
                auth = login.StartLoginSync();
                erg = true;
            }
            catch (Exception e)
            {
                // Any exception from building or running the login is shown here and reported as a
                // false result.
                ExceptionHandler.Show(e);
                erg = false;
            }
            return erg;
        }

        private static bool CopyToPortal(DTSKategorie kategorie)
        {
            string datei = string.Empty;
            bool erg = false;
            try
            {
                // Files that do not exist are skipped without notice; with three files where the
                // second is missing, the first and third are uploaded and the result is true.
                for (int i = 0; i < outputFiles.Count; i++)
                {
                    datei = outputFiles[i];
                    if (System.IO.File.Exists(datei))
                    {
                        // A new upload manager is created for every file, each using the AuthInfo
                        // from the last login.
                        uploadmanger = new DTSUploadManager(auth);
                        uploadmanger.UploadMandantDocumentSync(new DTSUploadDokument(kategorie, datei));
                    }
                }
                erg = true;
            }
            catch (Exception e)
            {
                // The first exception stops the loop, so later files are not sent, while files
                // already uploaded stay on the portal.
                ExceptionHandler.Show(e);
            }
            return erg;
        }
    }
}
