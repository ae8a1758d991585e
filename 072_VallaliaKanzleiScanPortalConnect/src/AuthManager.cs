/*
 * Runs the portal login and app-password updates on background threads and reports progress
 * through a status delegate. _authenticate starts Working, which posts the credentials and then
 * does one of three things: it hands an update download path to the callback, it reports a server
 * error or maintenance notice, or it copies the XML reply into AuthenticationData and then starts
 * OsRequest to send machine statistics. UpdateAppPasswordHash starts Working2, which posts to a
 * separate script and reports Error or FinishLogin. Both workers share the one _statusDelegate
 * field, and _thread and _anotherThread each allow one run of their worker at a time.
 * IsAuthenticated is a static check that runs synchronously on the caller's thread, while most
 * status reports are raised on the worker threads.
 */
using System;
using AuthenticationStatusEnum = Vallalia.Portal.Connection.AuthenticationStatusEnum;
using AuthenticationStautsChanged = Vallalia.Portal.Connection.AuthenticationStautsChanged;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Vallalia.Kanzlei.Scan.Portal.Connection.Properties;
using Vallalia.Net;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    internal class AuthManager
    {
        /// <summary>
        /// Non-null from the start of a login until Working reaches its end; while it is set,
        /// _authenticate reports an internal client error instead of starting a second login.
        /// </summary>
        private Thread _thread;

        /// <summary>
        /// Non-null while an app-password update is running; Working2 clears it when the request
        /// ends.
        /// </summary>
        private Thread _anotherThread;
        /// <summary>
        /// Holds the statistics thread that Working starts after a login that ended without error.
        /// </summary>
        private Thread _staticsThread;

        /// <summary>
        /// Shared by both workers and replaced on every _authenticate or UpdateAppPasswordHash
        /// call, so a running worker reports to whichever delegate was passed last.
        /// </summary>
        private AuthenticationStautsChanged _statusDelegate;

        /// <summary>
        /// Receives the download path when the login reply asks for a client update.
        /// </summary>
        private UpdateCallback _updateCallback;

        public AuthManager()
        {
            // Starts with an empty AuthInfo so that AuthenticateMandant can fill it in place;
            // Authenticate replaces it instead.
            AuthenticationData = new AuthInfo();
        }

        /// <summary>
        /// Writes the three values into the existing AuthenticationData through AuthData, then
        /// starts the same background login as Authenticate.
        /// </summary>
        public void AuthenticateMandant(string kanzlei, string mandant, string password, 
            AuthenticationStautsChanged statusChangedDelegate, UpdateCallback updateCallback)
        {
            AuthenticationData.AuthData(kanzlei, mandant, password);
            _authenticate(statusChangedDelegate, updateCallback);
        }

        /// <summary>
        /// Replaces AuthenticationData with the caller's object, which Working then fills from the
        /// reply, so the caller sees the results through its own reference.
        /// </summary>
        public void Authenticate(AuthInfo authenticationInfo, 
            AuthenticationStautsChanged statusChangedDelegate, UpdateCallback updateCallback)
        {
            AuthenticationData = authenticationInfo;
            _authenticate(statusChangedDelegate, updateCallback);
        }

        /// <summary>
        /// Starts a background post of the user's password and session id to setAppPw.php; the
        /// result arrives only through the status delegate.
        /// </summary>
        public void UpdateAppPasswordHash(AuthInfo authInfo,
            AuthenticationStautsChanged statusChangedDelegate)
        {
            _statusDelegate = statusChangedDelegate;

            // Working2 clears this field when the request ends, so a later call can start a new
            // update.
            if (_anotherThread != null)
            {
                // A second call while an update runs only swaps the delegate, so the running
                // update reports to the new one.
                return;
            }

            // Working2 reads CurrentUICulture for its "lang" field, so the caller's UI culture is
            // copied onto the thread; IsBackground keeps the thread from holding the process open.
            _anotherThread = new Thread(Working2)
            {
                CurrentCulture = Application.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                Priority = ThreadPriority.BelowNormal,
                IsBackground = true
            };

            // The AuthInfo is passed as the thread start argument, and Working2 casts it back.
            _anotherThread.Start(authInfo);
        }

        private void _authenticate(AuthenticationStautsChanged statusChangedDelegate, UpdateCallback updateCallback)
        {
            _statusDelegate = statusChangedDelegate;
            _updateCallback = updateCallback;

            // If a login is still running, the new request is refused through the just-stored
            // delegate on the caller's thread, and the running login also reports to that same
            // delegate.
            if (_thread != null)
            {
                _statusDelegate.Invoke(AuthenticationStatusEnum.Error, "Interner Client Fehler");
                return;
            }

            // Unlike the thread in UpdateAppPasswordHash, this one takes its UI culture from
            // Application.CurrentCulture, and Working sends that culture's IetfLanguageTag as
            // "lang", e.g. "de-DE".
            _thread = new Thread(Working)
            {
                CurrentUICulture = Application.CurrentCulture,
                Priority = ThreadPriority.BelowNormal,
                IsBackground = true
            };

            _thread.Start();
        }

        /// <summary>
        /// Checks a session synchronously on the calling thread: it sends a GET to check_login.php
        /// with portal, user, session id and UI language, and returns true only when the whole body
        /// reads "1".
        /// </summary>
        public static bool IsAuthenticated(AuthInfo auth)
        {
            if (auth == null)
            {
                return false;
            }

            try
            {
                // The lang value comes from the calling thread's UI culture, not from the culture
                // that the login thread used.
                var request = HttpWebRequest.Create(
                    $"{Properties.Settings.Default.PortalServer}/check_login.php?portal={auth.Kanzlei}&userid={HttpUtility.UrlEncode(auth.User)}&sessionid={auth.SessionId}&lang={Thread.CurrentThread.CurrentUICulture.IetfLanguageTag}");

                var result = new StringBuilder();

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (var sr = new StreamReader(stream, Encoding.UTF8))
                            {
                                // ReadLine drops line breaks, so a body of "1\r\n" becomes "1" and
                                // passes, while "1\n0" becomes "10" and fails.
                                while (sr.Peek() != -1)
                                {
                                    result.Append(sr.ReadLine());
                                }
                            }
                        }
                    }
                }

                return result.ToString() == "1";
            }
            catch (Exception ex)
            {
                // Any failure is traced and gives false; this includes the WebException that
                // GetResponse raises for a connection problem or an HTTP error status.
                Trace.TraceError(ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// Worker for UpdateAppPasswordHash: posts portal, user, password, versions, language and
        /// session id, then reports Error with the server's text or FinishLogin with "OK".
        /// </summary>
        private void Working2(object state)
        {
            var authInfo = state as AuthInfo;
            if (authInfo == null)
                return;

            try
            {
                // QueryServer is reported before the request so that the listener can show
                // progress while the thread blocks in GetResponse.
                _statusDelegate.Invoke(AuthenticationStatusEnum.QueryServer,
                    Resources.RequestToAppSrv);

                var request = HttpWebRequest.Create(Properties.Settings.Default.PortalServer + "/setAppPw.php");

                var postOptions = new Collection<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("portal", authInfo.Kanzlei),
                    new KeyValuePair<string, string>("userid", authInfo.User),
                    new KeyValuePair<string, string>("passwd", authInfo.Password),
                    new KeyValuePair<string, string>("version", 3.ToString()),
                    new KeyValuePair<string, string>("asp_version", ServerInformation.CURRENT_ASPCLIENT_VERSION.ToString()),
                    new KeyValuePair<string, string>("lang", Thread.CurrentThread.CurrentUICulture.IetfLanguageTag),
                    new KeyValuePair<string, string>("session", authInfo.SessionId)
                };

                PostDataHelper.SetPostData((HttpWebRequest)request, postOptions);

                using (var response = request.GetResponse())
                {
                    using (var dataStream = response.GetResponseStream())
                    {
                        // A null stream clears the thread field and ends the worker without any
                        // status report.
                        if (dataStream == null)
                        {
                            _anotherThread = null;
                            return;
                        }

                        using (var reader = new StreamReader(dataStream, Encoding.UTF8))
                        {
                            var data = reader.ReadToEnd();

                            // The reply counts as an error when it starts with "FEHLER:" in any
                            // letter case; for example, "fehler:  abc" is reported as "abc" once
                            // the prefix is cut and the leading spaces are trimmed.
                            if (data.Length >= "FEHLER:".Length && data.Substring(0, "FEHLER:".Length).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                            {
                                _statusDelegate.Invoke(AuthenticationStatusEnum.Error, data.Substring("FEHLER:".Length, data.Length - "FEHLER:".Length).TrimStart(' '));
                                _anotherThread = null;
                                return;
                            }
                        }
                    }

                }

                // Not reached after the early returns above for a null stream or an error reply.
                _statusDelegate.Invoke(AuthenticationStatusEnum.FinishLogin, "OK");
            }
            catch (WebException ex)
            {
                // GetResponse throws WebException for connection failures and HTTP error statuses;
                // the resource text comes first, with the exception message on its own line after
                // it.
                Trace.TraceError(ex.ToString());
                _statusDelegate.Invoke(AuthenticationStatusEnum.Error, Resources.FailedToUpdateAppPw + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                _statusDelegate.Invoke(AuthenticationStatusEnum.Error, ex.Message);
            }

            // The early returns for the response above clear _anotherThread themselves.
            _anotherThread = null;
        }

        /// <summary>
        /// Worker for a login. It posts the credentials to anmeldung.php and branches on the reply:
        /// text starting with "FEHLER:" is either a maintenance notice or an error, an update root
        /// sends the download path to the callback, and otherwise the globaldata XML is copied into
        /// AuthenticationData. The error flag and the maintenance text then choose the final status
        /// and decide whether statistics are sent.
        /// </summary>
        private void Working()
        {
            // Set by each path that has already reported Error; it selects FinishError at the end.
            bool error = false;
            // Stays empty unless the server returns error 1000; a non-empty value turns the final
            // status into MaintenanceWork.
            string maintenanceWork = String.Empty;

            try
            {
                _statusDelegate.Invoke(AuthenticationStatusEnum.QueryServer, Resources.RequestToAppSrv);

                var request = HttpWebRequest.Create(Properties.Settings.Default.PortalServer + "/anmeldung.php");

                // Same fields as in Working2 but without the session id, which this reply
                // supplies.
                var postOptions = new Collection<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("portal", AuthenticationData.Kanzlei),
                    new KeyValuePair<string, string>("userid", AuthenticationData.User),
                    new KeyValuePair<string, string>("passwd", AuthenticationData.Password),
                    new KeyValuePair<string, string>("version", 3.ToString()),
                    new KeyValuePair<string, string>("asp_version", ServerInformation.CURRENT_ASPCLIENT_VERSION.ToString()),
                    new KeyValuePair<string, string>("lang", Thread.CurrentThread.CurrentUICulture.IetfLanguageTag)
                };

                PostDataHelper.SetPostData((HttpWebRequest)request, postOptions);

                using (var response = request.GetResponse())
                {
                    using (var dataStream = response.GetResponseStream())
                    {
                        if (dataStream == null)
                            return;

                        using (var reader = new StreamReader(dataStream, Encoding.UTF8))
                        {
                            var result = reader.ReadToEnd();

                            if (result.Length >= "FEHLER:".Length && result.Substring(0, "FEHLER:".Length).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Code 1000 is not treated as a failure, because error stays false
                                // and the flow ends in the success branch. For "FEHLER: 1000|abc"
                                // the split gives "FEHLER: 1000" and "abc", so maintenanceWork
                                // becomes "abc"; without a second part the login ends with
                                // FinishLogin.
                                if (result.Contains("FEHLER: 1000"))
                                {
                                    var split = result.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                                    if (split.Length >= 2)
                                    {
                                        maintenanceWork = split[1];
                                    }
                                }
                                else
                                {
                                    _statusDelegate.Invoke(AuthenticationStatusEnum.Error, result.Substring("FEHLER:".Length, result.Length - "FEHLER:".Length).TrimStart(' '));
                                    error = true;
                                }
                            }
                            else
                            {

                                // Any reply without the prefix is parsed as XML; malformed text
                                // raises XmlException, which is reported with the LoginFormError
                                // text in front.
                                var xmlDoc = new XmlDocument();

                                xmlDoc.LoadXml(result);

                                // The path is relative to the document, so it matches only a root
                                // element named update.
                                var updateNode = xmlDoc.SelectSingleNode("update");

                                if (updateNode != null)
                                {
                                    var updateUrlNode = updateNode.SelectSingleNode("downloadpath");
                                    if (!String.IsNullOrEmpty(updateUrlNode?.InnerText))
                                    {
                                        // After this callback, or after the missing-URL error, the
                                        // method returns at once, so no final status and no
                                        // statistics request follow.
                                        _updateCallback.Invoke(updateUrlNode.InnerText);
                                    }
                                    else
                                    {
                                        _statusDelegate.Invoke(AuthenticationStatusEnum.Error,
                                            "Eine Aktualisierung ist notwendig (Missing Url). ");
                                    }

                                    return;
                                }


                                // If the root is neither update nor globaldata, nothing is copied
                                // and the login still ends with FinishLogin.
                                var globalDataNode = xmlDoc.SelectSingleNode("globaldata");
                                if (globalDataNode != null)
                                {
                                    var postgresNode = globalDataNode.SelectSingleNode("postgres");
                                    if (postgresNode != null)
                                    {
                                        var psqlConnectionNode = postgresNode.SelectSingleNode("connection");
                                        if (psqlConnectionNode != null)
                                        {
                                            // Only the text "1" counts here; "0", an empty node or
                                            // "true" give false.
                                            AuthenticationData.IsPsqlDbAvailable =
                                                psqlConnectionNode.InnerText.Equals("1",
                                                    StringComparison.OrdinalIgnoreCase);
                                        }
                                    }

                                    var sessionNode = globalDataNode.SelectSingleNode("session");

                                    if (sessionNode != null)
                                    {
                                        var sessionIdNode = sessionNode.SelectSingleNode("sessionid");
                                        if (sessionIdNode != null)
                                        {
                                            // IsAuthenticated and Working2 later send the session
                                            // id stored here as the session.
                                            AuthenticationData.SessionId = sessionIdNode.InnerText;
                                        }
                                    }

                                    var tcpPortNode = globalDataNode.SelectSingleNode("tcpport");
                                    if (tcpPortNode != null)
                                    {
                                        var urlNode = tcpPortNode.SelectSingleNode("url");
                                        if (urlNode != null)
                                        {
                                            AuthenticationData.CheckPortUrl = urlNode.InnerText;
                                        }
                                    }


                                    // Both module flags default to false and gate the parsing of
                                    // user rights further down, so rights are read only for
                                    // modules present in the kanzlei node.
                                    var dtsOfficeDocsModules = false;
                                    var hasDmsModule = false;

                                    // CompanyInfo holen
                                    var companyNode = globalDataNode.SelectSingleNode("kanzlei");
                                    if (companyNode != null)
                                    {
                                        //Name
                                        var companyNameNode = companyNode.SelectSingleNode("company_name");
                                        if (companyNameNode != null)
                                        {
                                            AuthenticationData.KanzleiName = companyNameNode.InnerText;
                                        }
                                        var companyDomain = companyNode.SelectSingleNode("company_domain");
                                        if (companyDomain != null)
                                        {
                                            AuthenticationData.KanzleiHomepage = companyDomain.InnerText;
                                        }


                                        // Module

                                        var bmNode = companyNode.SelectSingleNode("bm");
                                        if (bmNode != null)
                                        {
                                            // Contains("1") accepts any text with a 1 in it, such
                                            // as "1" or "10"; this flag decides whether RechteBm
                                            // is read from the user node.
                                            dtsOfficeDocsModules = bmNode.InnerText.Contains("1");
                                        }

                                        var dtsNode = companyNode.SelectSingleNode("dts");
                                        if (dtsNode != null)
                                        {
                                            // This flag decides whether the DTS rights and
                                            // categories are read from the user node.
                                            hasDmsModule = dtsNode.InnerText.Contains("1");
                                        }

                                        var dtsModuleNode = companyNode.SelectSingleNode("dts");
                                        if (dtsModuleNode != null)
                                        {
                                            AuthenticationData.DtsOfficeDocsAktiv =
                                                dtsModuleNode.InnerText.Contains("1");
                                        }

                                        var officeDocsModuleNode = companyNode.SelectSingleNode("office_docs");
                                        if (officeDocsModuleNode != null) // kann null sein
                                        {
                                            // Both this block and the dts block write
                                            // DtsOfficeDocsAktiv; when office_docs is present, its
                                            // value replaces the dts one because it is written
                                            // second.
                                            AuthenticationData.DtsOfficeDocsAktiv =
                                                officeDocsModuleNode.InnerText.Contains("1");
                                        }

                                        // Certificate Hash

                                        var certHash = companyNode.SelectSingleNode("webservice_cert_hash");
                                        if (certHash != null)
                                        {
                                            AuthenticationData.WebserviceCertHash = certHash.InnerText;
                                        }

                                        var webservicePort = companyNode.SelectSingleNode("webserviceport");
                                        if (webservicePort != null)
                                        {
                                            // TryParse leaves 0 on failure and the value is
                                            // assigned anyway, so "abc" or an empty node gives
                                            // Webserviceport 0.
                                            int.TryParse(webservicePort.InnerText, out var temp);
                                            AuthenticationData.Webserviceport = temp;
                                        }

                                        var prgVersion = companyNode.SelectSingleNode("programmversion");
                                        if (prgVersion != null)
                                        {
                                            AuthenticationData.Programmversion = prgVersion.InnerText;
                                        }
                                    }

                                    // UserInfo holen

                                    var userNode = globalDataNode.SelectSingleNode("user");

                                    if (userNode != null)
                                    {
                                        // mandant, username, userperm and language are read
                                        // without null checks; a missing one throws
                                        // NullReferenceException, which the general catch reports
                                        // as Error, followed by FinishError.
                                        AuthenticationData.Mandantnummer = userNode.SelectSingleNode("mandant").InnerText;

                                        AuthenticationData.FullName = userNode.SelectSingleNode("username").InnerText;

                                        var perm = userNode.SelectSingleNode("userperm").InnerText;
                                        // Any permission other than the four listed values counts
                                        // as Sachbearbeiter; for example, "Admin" gives true and
                                        // "gast" gives false, since case is ignored.
                                        AuthenticationData.Sachbearbeiter = !perm.Equals("Kunde", StringComparison.OrdinalIgnoreCase)
                                                                            && !perm.Equals("Gast", StringComparison.OrdinalIgnoreCase)
                                                                            && !perm.Equals("Interessent", StringComparison.OrdinalIgnoreCase)
                                                                            && !perm.Equals("jeder", StringComparison.OrdinalIgnoreCase);

                                        AuthenticationData.UserPerm = perm;

                                        // Only Master or Admin grants portal admin rights.
                                        AuthenticationData.HasPortalAdminPerm =
                                            perm.Equals("Master", StringComparison.OrdinalIgnoreCase)
                                            || perm.Equals("Admin", StringComparison.OrdinalIgnoreCase);

                                        AuthenticationData.Multilingual = userNode.SelectSingleNode("language").InnerText.Equals("1", StringComparison.OrdinalIgnoreCase);

                                        // Unlike language, apphash may be absent, and it then
                                        // counts as false.
                                        AuthenticationData.HasAppHash = userNode.SelectSingleNode("apphash")?.InnerText.Equals("1", StringComparison.OrdinalIgnoreCase) ?? false;

                                        // Rights
                                        if (dtsOfficeDocsModules)
                                        {
                                            // Once the bm module flag is set, the user node must
                                            // contain a bm child.
                                            AuthenticationData.RechteBm = userNode.SelectSingleNode("bm").InnerText.Contains("1");
                                        }

                                        if (hasDmsModule)
                                        {
                                            var dtsRightsNode = userNode.SelectSingleNode("dts");

                                            if (dtsRightsNode != null)
                                            {
                                                // The allow attribute must exist whenever the dts
                                                // node does, and the category flags are read only
                                                // when the result is true.
                                                AuthenticationData.RechteDts =
                                                    dtsRightsNode.Attributes["allow"].InnerText
                                                        .Contains("1");

                                                if (AuthenticationData.RechteDts)
                                                {
                                                    var dtsRightsVariant = dtsRightsNode.SelectSingleNode("kategorie");

                                                    if (dtsRightsVariant != null)
                                                    {
                                                        // All seven category children must be present inside
                                                        // kategorie, and each counts as granted when its
                                                        // text contains a 1.
                                                        AuthenticationData.DtsKategorieRechnungswesen =
                                                            dtsRightsVariant.SelectSingleNode("rechnungswesen")
                                                                .InnerText.Contains("1");
                                                        AuthenticationData.DtsKategorieKontoauszug =
                                                            dtsRightsVariant.SelectSingleNode("kontoauszug")
                                                                .InnerText.Contains("1");
                                                        AuthenticationData.DtsKategorieImportdatei =
                                                            dtsRightsVariant.SelectSingleNode("importdatei")
                                                                .InnerText.Contains("1");
                                                        AuthenticationData.DtsKategorieDtaus =
                                                            dtsRightsVariant.SelectSingleNode("dtaus")
                                                                .InnerText.Contains("1");
                                                        AuthenticationData.DtsKategorieSteuerbescheid =
                                                            dtsRightsVariant.SelectSingleNode("steuerbescheid")
                                                                .InnerText.Contains("1");
                                                        AuthenticationData.DtsKategorieKanzleidokument =
                                                            dtsRightsVariant.SelectSingleNode("kanzleidokument")
                                                                .InnerText.Contains("1");
                                                        AuthenticationData.DtsKategorieLohnGehalt =
                                                            dtsRightsVariant.SelectSingleNode("lohngehalt")
                                                                .InnerText.Contains("1");
                                                    }
                                                }
                                            }
                                        }

                                        // UnterMandanten
                                        var untermandantenStrings = new List<string>();
                                        // Selects every mandant under untermandanten; duplicates
                                        // are skipped while the first-seen order is kept, so A, B,
                                        // A gives A, B.
                                        var untermandanten = userNode.SelectNodes("untermandanten/mandant");
                                        if (untermandanten != null)
                                        {
                                            foreach (XmlNode node in untermandanten)
                                            {
                                                var mandant = node.InnerText;
                                                if (!untermandantenStrings.Contains(mandant))
                                                {
                                                    untermandantenStrings.Add(mandant);
                                                }
                                            }
                                        }

                                        // The collected ids are added to the Untermandanten list
                                        // already held by AuthenticationData.
                                        AuthenticationData.Untermandanten.AddRange(untermandantenStrings);

                                        var colorScanAllowed =
                                            userNode.SelectSingleNode("color_scan_allowed");
                                        if (colorScanAllowed != null)
                                        {
                                            // Here only the exact text "1" counts, unlike the
                                            // Contains checks used for modules and rights.
                                            AuthenticationData.ColorScanAllowed = colorScanAllowed.InnerText == "1";
                                        }

                                        var maxStackSize = userNode.SelectSingleNode("max_stack_size");
                                        if (maxStackSize != null)
                                        {
                                            // As with the port, text that cannot be parsed gives
                                            // MaxStackSize 0.
                                            long.TryParse(maxStackSize.InnerText, out var temp);
                                            AuthenticationData.MaxStackSize = temp;
                                        }

                                        var vallaliaNewsNode = userNode.SelectSingleNode("hmdnews");
                                        if (vallaliaNewsNode != null)
                                        {
                                            // Only the exact text "1" turns the news display on.
                                            AuthenticationData.NewsAnzeige = vallaliaNewsNode.InnerText == "1";
                                        }

                                        var torderelNode = userNode.SelectSingleNode("torderel");

                                        // The ?. covers only a missing "torderel" node; if "torderel"
                                        // exists without "datevberater" or "datevmandant",
                                        // InnerText throws.
                                        if (int.TryParse(torderelNode?.SelectSingleNode("datevberater").InnerText, out var temp2))
                                        {
                                            AuthenticationData.TorderelBeraternummer = temp2;
                                        }
                                        if (int.TryParse(torderelNode?.SelectSingleNode("datevmandant").InnerText, out var temp3))
                                        {
                                            AuthenticationData.TorderelMandant = temp3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                Trace.TraceError(ex.ToString());
                _statusDelegate.Invoke(AuthenticationStatusEnum.Error, Resources.FailedToPortalConnect);
                error = true;
            }
            catch (XmlException ex)
            {
                Trace.TraceError(ex.ToString());
                _statusDelegate.Invoke(AuthenticationStatusEnum.Error, Resources.LoginFormError + ex.Message);
                error = true;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                _statusDelegate.Invoke(AuthenticationStatusEnum.Error, ex.Message);
                error = true;
            }

            // Reached both after success and after a maintenance notice; the statistics request
            // runs on its own thread so the final status does not wait for it.
            if (!error)
            {
                // OS  Abfrage
                try
                {
                    _staticsThread = new Thread(OsRequest)
                    {
                        CurrentUICulture = Application.CurrentCulture,
                        Priority = ThreadPriority.BelowNormal,
                        IsBackground = true
                    };

                    _staticsThread.Start();
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                }

                // Without maintenance text, FinishLogin is sent with a null message.
                if (string.IsNullOrEmpty(maintenanceWork))
                {
                    _statusDelegate.Invoke(AuthenticationStatusEnum.FinishLogin, null);
                }
                else
                {
                    _statusDelegate.Invoke(AuthenticationStatusEnum.MaintenanceWork, maintenanceWork);
                }
            }
            else
            {
                // The error paths have already sent an Error with its text, so FinishError follows
                // with no message.
                _statusDelegate.Invoke(AuthenticationStatusEnum.FinishError, null);
            }

            // Clearing the field lets the next _authenticate call start a new login.
            _thread = null;
        }

        // OS Infos senden
        private void OsRequest()
        {
            try
            {
                var url = "https://update.stats-server.example/updates/statistik/anlegenStatistikAspClient.php";

                var request = HttpWebRequest.Create(url);

                request.PreAuthenticate = true;

                var netCred = new NetworkCredential("<user>", "<password>");

                var cache = new CredentialCache { { new Uri(url), "Basic", netCred } };

                request.Credentials = cache;

                var postOptions = new Collection<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("kanzlei", AuthenticationData.Kanzlei),
                    new KeyValuePair<string, string>("userid", AuthenticationData.User),
                    new KeyValuePair<string, string>("mac", Statistics.GetMacAddress()),
                    new KeyValuePair<string, string>("osversionnumber", Environment.OSVersion.Version.ToString(3)),
                    new KeyValuePair<string, string>("osversionstring", Environment.OSVersion.VersionString),
                    new KeyValuePair<string, string>("isTerminalServer", SystemInformation.TerminalServerSession ? "1" : "0"),
                };

                PostDataHelper.SetPostData((HttpWebRequest)request, postOptions);

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (var dataStream = response.GetResponseStream())
                    {

                        // Logged before the null check, so the status code is recorded even when
                        // there is no body.
                        Trace.TraceInformation("OS-Response ends with Statuscode {0}, Description {1}", (int)response.StatusCode, response.StatusDescription);

                        if (dataStream == null)
                            return;

                        using (var reader = new StreamReader(dataStream, Encoding.UTF8))
                        {
                            // The body is read to the end and not used.
                            reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Only the login worker is aborted; the app-password and statistics threads are not
        /// touched.
        /// </summary>
        public void Abort()
        {
            if (_thread != null && _thread.IsAlive)
            {
                _thread.Abort();
            }
        }

        /// <summary>
        /// Blocks the caller until the login worker finishes, and returns at once if none is
        /// running.
        /// </summary>
        public void Join()
        {
            if (_thread != null && _thread.IsAlive)
            {
                _thread.Join();
            }
        }

        /// <summary>
        /// Working writes into this object field by field during a login, and the final status is
        /// sent only after the parsing has finished.
        /// </summary>
        public AuthInfo AuthenticationData { get; private set; }
    }
}
