/*
 * Queries the portal web server for client (Mandant) data. Each request joins the MainURL address,
 * a script name and a query string, and passes the result to Tools.GetTextFromUrl; the text reply
 * is then split into fields. GetUserIDForMd parses a pipe-separated reply into a response code and
 * a user ID. GetLoginData and FillMandantenList first XOR-decode their replies with the GUID and a
 * hex-decoded key. GetLoginDataAndFillMandList runs GetLoginData and then FillMandantenList, and
 * it shows a message instead of throwing when the login data fail.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Vallalia.Diagnostics;
using Vallalia.Kanzlei.Portal;

namespace DokumentZuordnung
{
    internal static class PortalConnection
    {
        private const string mAgentName = "vallalia WebClient";
        private const string ErrorSource = "vallalia WebClient";
        /// <summary>
        /// Fallback address for MainLicenseURL when the INI key is missing.
        /// </summary>
        private const string mMainURL = "https://www.webportal.example";

        public const string QueryScript = "beleg.master/nothing.php";
        public const string QueryMandantenScript = "beleg.master/notfoundyet.php";
        public const string MailScript = "asp_mail.php";

        public const string BMSectionName = "BelegMaster";

        public const string CfgPath = @"winhmd\programm\vallalia.cfg";

        /// <summary>
        /// Values 1 to 5 are codes the server may send. 0 marks a reply that could not be parsed
        /// and -2 a failed request; both are set locally.
        /// </summary>
        public enum ServerResponseCodes
        {
            SRErrorDownloading = -2,
            SRInvalidServerResponse = 0,
            SRMandNotFound = 1,
            SRMandNoDTS = 2,
            SRMandDTSOk = 3,
            SRInternalServerError = 4,
            SRBadPartnerIDForMd = 5
        };

        /// <summary>
        /// Hex-encoded key material; DecodeStringHex turns it into the extra key used to XOR-decode
        /// portal replies.
        /// </summary>
        const string EncodedPassword = "<ENCODED_PASSWORD>";
        public const string BMLocalPassword = "<BM_LOCAL_PASSWORD>";


        // Liefert Url zur DTSWebstation
        [Obsolete("NICHT VERWENDEN!", true)]
        public static string MainLicenseURL(string AppDrv)
        {
            return Tools.GetValueFromIniString("Einstellungen", "LicenseServerURL", System.IO.Path.Combine(AppDrv, CfgPath), mMainURL);
        }


        // Liefert Url zur DTSWebstation
        public static string MainURL(string AppDrv)
        {
            // AppDrv is ignored here. Script names are appended with no separator, so
            // ServerStrings.server must end with a slash.
            return ServerStrings.server;
        }

        public static ServerResponseCodes GetUserIDForMd(string AppDrv, string GUID, int MdNr, ref string UserID, ref string DownloadErrorText, ref LogFile logfile)
        {
            // Null becomes an empty string so callers can read the text without a null check; an
            // existing message is kept.
            if (string.IsNullOrEmpty(DownloadErrorText))
            { DownloadErrorText = ""; }
            ServerResponseCodes val = ServerResponseCodes.SRInvalidServerResponse;
            string[] response = null;
            ServerResponseCodes mdnotfound = ServerResponseCodes.SRInvalidServerResponse;
            try
            {
                string rescode = string.Empty;
                response = Microsoft.VisualBasic.Strings.Split(Tools.GetTextFromUrl(MainURL(AppDrv) + QueryScript + "?guid=" + GUID + "&mdnr=" + MdNr, ref logfile, out rescode), "|");
                // UBound 1 means exactly two fields. A reply of "3|abc" gives SRMandDTSOk and
                // UserID "abc", while "3|abc|x" or a reply without a pipe is rejected as invalid.
                if (Microsoft.VisualBasic.Information.UBound(response, 1) == 1)
                {
                    mdnotfound = (ServerResponseCodes)((int)Microsoft.VisualBasic.Conversion.Val(response[0]));
                    // UserID is set before the code is checked, so a reply such as "9|abc" still
                    // writes "abc" but returns SRInvalidServerResponse.
                    UserID = response[1];
                    switch (mdnotfound)
                    {
                        case ServerResponseCodes.SRMandNotFound:
                        case ServerResponseCodes.SRMandNoDTS:
                        case ServerResponseCodes.SRMandDTSOk:
                        case ServerResponseCodes.SRInternalServerError:
                        case ServerResponseCodes.SRBadPartnerIDForMd:
                            val = mdnotfound;
                            break;
                        default:
                            val = ServerResponseCodes.SRInvalidServerResponse;
                            break;
                    }
                }
                else
                {
                    val = ServerResponseCodes.SRInvalidServerResponse;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a download error, comes back through the return code and
                // DownloadErrorText instead of being thrown.
                val = ServerResponseCodes.SRErrorDownloading;
                DownloadErrorText = ex.Message;
            }
            return val;
        }

        // Datensätze und MD-Liste im Datensatz verlinken
        public static bool GetLoginDataAndFillMandList(string AppDrv, string GUID, System.Windows.Forms.IWin32Window Owner, int MdNr, ref bool HasMdBM, ref int Partner, ref List<int> MandantenList, ref LogFile logFile)
        {
            bool val = false;
            string GUIDPasswd = null;
            string server = null;
            string UserName = null;
            string dbpasswd = null;
            string database = null;
            int servertype = 0;
            try
            {
                // Only Partner and HasMdBM reach the caller; server, user, password and database
                // are read into locals and then dropped.
                GetLoginData(AppDrv, GUID, ref server, ref servertype, ref UserName, ref dbpasswd, ref database, ref Partner, ref GUIDPasswd, MdNr, ref HasMdBM, ref logFile);
                val = true;
                if (MandantenList != null)
                    FillMandantenList(ref MandantenList, AppDrv, GUID, Partner, Owner, ref logFile);
            }
            catch (Exception ex)
            {
                try
                {
                    if (logFile != null)
                    {
                        logFile.LogEntry(Vallalia.Diagnostics.LogEntryType.Error, ex.Message, true);
                    }
                }
                catch { }
                // The failure path also returns true and still fills the client list. The return
                // value therefore does not show whether login data arrived; the user sees the
                // message below instead.
                val = true;
                if (MandantenList != null)
                    FillMandantenList(ref MandantenList, AppDrv, GUID, Partner, Owner, ref logFile);
                // GUIDPasswd holds GetLoginData's ErrorText, which is set only for an unparsable
                // reply. After an empty reply it stays null, so the message shows only its first
                // line.
                Tools.RtfMsg("Verbindung konnte nicht aufgebaut werden.\r\n" + GUIDPasswd, MessageBoxIcon.Exclamation, "Verbindung aufbauen", Owner);
            }
            return val;
        }

        // Mandantenliste beim Portal abrufen
        private static void FillMandantenList(ref List<int> MandantenList, string AppLw, string GUID, int Partner, System.Windows.Forms.IWin32Window Owner, ref LogFile logfile)
        {
            string query = null;
            string Salt = null;
            string[] nummern = null;
            int i = 0;
            try
            {
                if (MandantenList == null)
                    return;

                string rescode = string.Empty;
                // Items are appended without clearing the list first, so entries already in it,
                // and duplicates in the reply, are kept.
                query = Tools.GetTextFromUrl(MainURL(AppLw) + PortalConnection.QueryMandantenScript + "?guid=" + GUID, ref logfile, out rescode);
                if (!string.IsNullOrEmpty(query))
                {
                    try
                    {
                        // A decode error is shown, and parsing still runs with whatever Salt
                        // holds.
                        Salt = Tools.XORDecode(query, GUID, Tools.DecodeStringHex(EncodedPassword), false);
                    }
                    catch (Exception ex)
                    {
                        Vallalia.Common.ExceptionHandler.Show(ex);
                    }
                    try
                    {
                        nummern = Microsoft.VisualBasic.Strings.Split(Salt, ";");
                        for (i = 0; i <= Microsoft.VisualBasic.Information.UBound(nummern, 1); i++)
                        {
                            // Only numbers strictly between 0 and 100000000 are kept. Val reads
                            // the leading number, so "12;0;abc;100000000;345" adds 12 and 345.
                            if (Microsoft.VisualBasic.Conversion.Val(nummern[i]) > 0 & Microsoft.VisualBasic.Conversion.Val(nummern[i]) < 100000000)
                            {
                                MandantenList.Add(System.Convert.ToInt32(Microsoft.VisualBasic.Conversion.Val(nummern[i])));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Vallalia.Common.ExceptionHandler.Show(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Vallalia.Common.ExceptionHandler.Show(ex, "Mandantenliste kann nicht abgerufen werden, unbekannte Serverantwort!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        // Zugangsdaten zum Datenbankserver aus dem Portal holen
        public static bool GetLoginData(string AppDrv, string GUID, ref string Server, ref int ServerType, ref string UserName, ref string Password, ref string Database, ref int Partner, ref string ErrorText, int BMMdNr, ref bool HasBelegMaster, ref LogFile logFile)
        {
            bool val = false;
            string query = null;
            string[] serverStrings = null;
            string rescode = string.Empty;
            // BMMdNr is sent as the bmnr parameter; an empty reply is logged and thrown as
            // ApplicationException below.
            query = Tools.GetTextFromUrl(MainURL(AppDrv) + QueryScript + "?guid=" + GUID + "&bmnr=" + BMMdNr, ref logFile, out rescode);
            if (!string.IsNullOrEmpty(query))
            {
                try
                {
                    serverStrings = Microsoft.VisualBasic.Strings.Split(Tools.XORDecode(query, GUID, Tools.DecodeStringHex(EncodedPassword), false), "\r\n");
                    // UBound 6 means exactly seven lines in the decoded reply, in this order:
                    // server, server type, user, password, database, BelegMaster flag (1 means
                    // yes), partner.
                    if (Microsoft.VisualBasic.Information.UBound(serverStrings, 1) == 6)
                    {
                        Server = serverStrings[0];
                        ServerType = (int)Microsoft.VisualBasic.Conversion.Val(serverStrings[1]);
                        UserName = serverStrings[2];
                        Password = serverStrings[3];
                        Database = serverStrings[4];
                        Partner = (int)Microsoft.VisualBasic.Conversion.Val(serverStrings[6]);
                        HasBelegMaster = (Microsoft.VisualBasic.Conversion.Val(serverStrings[5]) == 1);
                        val = true;
                    }
                    else
                    {
                        ErrorText = "Unbekannte Serverantwort.";
                        throw (new ApplicationException(ErrorText));
                    }
                }
                catch (Exception ex)
                {
                    // The ApplicationException thrown just above is rethrown unchanged. Any other
                    // error, such as a failed decode, is wrapped with the "Unbekannte
                    // Serverantwort." prefix.
                    if (ex is ApplicationException && ex.Message == ErrorText)
                        throw;
                    ErrorText = string.Format("Unbekannte Serverantwort.\r\n{0}", ex.Message);
                    throw (new ApplicationException(ErrorText));
                }
            }
            else
            {
                if (logFile != null)
                {
                    try
                    {
                        logFile.LogEntry(Vallalia.Diagnostics.LogEntryType.Error, "Keine Zugangsdaten verfügbar! Abbruch!", false);
                    }
                    catch { }
                }
                throw (new ApplicationException("Keine Zugangsdaten verfügbar!"));
            }
            // Reached only after a successful parse, so the method returns true or throws and
            // never returns false.
            return val;
        }
    }
}
