/*
 * Fetches and sets a clearing balance (saldo) on the portal over HTTP, both blocking and on a
 * background worker. Each call builds a query URL from the portal ID and session ID in the
 * AuthInfo passed to the constructor. The reply text is checked for a "FEHLER:" prefix, and for a
 * read it is parsed from the form "amount|dayCount". The async methods pack their inputs into an
 * object array for bw_DoWork. Any exception thrown there comes back through bw_RunWorkerCompleted
 * as a failed SaldoRequestComplete event. Progress steps are raised as StatusChanged events.
 */
using System;
using System.Net;
using System.IO;
using System.ComponentModel;
using RequestHelper = Vallalia.Portal.Connection.RequestHelper;

namespace Vallalia.Kanzlei.Portal
{
    public class ClearingManager
    {
        /// <summary>
        /// Credentials used by the blocking methods and packed into the argument array by the async
        /// ones; the constructor accepts null, and every request path then rejects it with an
        /// exception.
        /// </summary>
        AuthInfo auth;
        /// <summary>
        /// Single background worker shared by SetSaldoAsync and GetSaldoAsync, so only one async
        /// request can run per instance at a time.
        /// </summary>
        BackgroundWorker bw;
        
        /// <summary>
        /// Raised once per async request, success or failure, from bw_RunWorkerCompleted.
        /// </summary>
        public event EventHandler<ClearingSaldoEventArgs> SaldoRequestComplete;
        public event EventHandler<StatusEventArgs> StatusChanged;

        public ClearingManager(AuthInfo auth)
        {
            this.auth = auth;

            // Reporting is enabled because bw_DoWork calls ReportProgress; without it, that call
            // throws InvalidOperationException.
            bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        /// <summary>
        /// BackgroundWorker stores any exception thrown in bw_DoWork in e.Error, so failures such
        /// as "FEHLER:" replies, bad credentials or network errors all reach subscribers as
        /// ResponseEnum.Error with the exception message.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ClearingSaldoEventArgs args;

            // Failed and cancelled requests carry an empty SaldoResponse rather than null, so
            // handlers can read its fields without a null check.
            if (e.Error != null)
            {
                args = new ClearingSaldoEventArgs (
                    ResponseEnum.Error, e.Error.Message, new SaldoResponse ());
            }
            else if (e.Cancelled)
            {
                args = new ClearingSaldoEventArgs(
                    ResponseEnum.Error, "Vorgang durch Benutzer Abgebrochen", new SaldoResponse ());
            }
            else {
                // On the "set" path bw_DoWork never assigns e.Result, so a successful set arrives
                // with a null SaldoResponse; only a get supplies a value.
                args = new ClearingSaldoEventArgs(
                    ResponseEnum.Ok, String.Empty, (SaldoResponse)e.Result );
            }

            OnSaldoComplete(args);
        }

        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every ReportProgress call in this class passes a StatusEventArgs as user state, so
            // the cast yields the object that was sent.
            OnStatusChanged(e.UserState as StatusEventArgs);
        }

        /// <summary>
        /// Runs on a worker thread and reads everything from the argument array, not from the
        /// fields. The auth value is the one captured when the async method was called.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Expected layout: [0] AuthInfo, [1] decimal saldo, [2] DateTime date, [3] "set" or
            // "get"; the unboxing casts throw if a slot holds another type.
            Object[] uParams = e.Argument as object[];
            AuthInfo auth = uParams[0] as AuthInfo;
            Decimal Saldo = (Decimal) uParams[1];
            DateTime SaldoDate = (DateTime) uParams[2];
            string action = (string)uParams[3];

            // The null check must come first, because the second branch reads auth.SessionID.
            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            else if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }

            bw.ReportProgress(30, new StatusEventArgs(StatusEnum.RequestSend, "Anfrage wird an Portal gesendet"));

            // Any action string other than exactly "set" takes the read path.
            if (action == "set")
            {
                #region Set Saldo

                // The amount is formatted with two decimals, and a culture's comma becomes a dot.
                // Under a German culture, 1234.5 gives "1234,50", which is sent as "1234.50".
                WebRequest r =
                    WebRequest.Create(
                        String.Format("{0}/{1}?portal={2}&sessID={3}&saldo={4}&date={5}",
                            ServerStrings.Condir(), ServerStrings.setsaldo_script,
                            auth.PortalID, auth.SessionID, 
                            Saldo.ToString("0.00").Replace(',', '.'),
                                RequestHelper.getTimeStamp(SaldoDate)));

                string resp = "";

                // Antwort von Portal empfangen
                bw.ReportProgress(60, new StatusEventArgs(StatusEnum.ResponseReading, "Antwort vom Portal wird gelesen"));
                #region Reading response
                using (HttpWebResponse wres = (HttpWebResponse)r.GetResponse())
                {
                    using (StreamReader s = new StreamReader(wres.GetResponseStream()))
                    {
                        resp = s.ReadToEnd();
                    }
                }
                #endregion

                // Antwort von Portal analysieren
                bw.ReportProgress(10, new StatusEventArgs(StatusEnum.ResponseAnalyze, "Antwort vom Portal wird ausgewertet"));
                #region Response analyzing
                // Antwort auswerten
                if (resp.Length >= 7)
                {
                    // Only replies of at least 7 characters can hold the prefix, which keeps
                    // Substring in range. The match ignores case, so "fehler:" also counts as an
                    // error.
                    if (resp.Substring(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The text after the prefix becomes the exception message, with leading
                        // spaces removed: "FEHLER:  Sitzung ungültig" gives "Sitzung ungültig".
                        throw new Exception(resp.Substring(7, resp.Length - 7).TrimStart(' '));
                    }
                }
                #endregion

                #endregion
            }
            else
            {
                #region Get Saldo

                WebRequest r =
                     WebRequest.Create(
                         String.Format("{0}/{1}?portal={2}&sessID={3}",
                             ServerStrings.Condir(), ServerStrings.getsaldo_script,
                             auth.PortalID, auth.SessionID));

                string resp = "";

                // Antwort von Portal empfangen
                bw.ReportProgress(60, new StatusEventArgs(StatusEnum.ResponseReading, "Antwort vom Portal wird gelesen"));
                #region Reading response
                using (HttpWebResponse wres = (HttpWebResponse)r.GetResponse())
                {
                    using (StreamReader s = new StreamReader(wres.GetResponseStream()))
                    {
                        resp = s.ReadToEnd();
                    }
                }
                #endregion

                // Antwort von Portal analysieren
                bw.ReportProgress(10, new StatusEventArgs(StatusEnum.ResponseAnalyze, "Antwort vom Portal wird ausgewertet"));
                #region Response analyzing
                // Antwort auswerten
                if (resp.Length >= 7)
                {
                    if (resp.Substring(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                    {
                        throw new Exception(resp.Substring(7, resp.Length - 7).TrimStart(' '));
                    }
                }

                // The error-prefix check runs before this one; an empty reply skips it because its
                // length is below 7 and then fails here.
                if (String.IsNullOrEmpty(resp))
                {
                    throw new Exception("Es wurden keine Rückgabewerte geliefert");
                }
                else
                {
                    // A reply like "1234,56|42" splits into exactly two parts; "1234,56" alone or
                    // "1|2|3" are rejected below.
                    string[] parts = resp.Split('|');
                    SaldoResponse salResponse = new SaldoResponse ();
                    if (parts.Length == 2)
                    {
                        try
                        {
                            // The day count is parsed first, so a non-numeric second part fails
                            // before the amount is read.
                            int dayCount = Int32.Parse(parts[1]);
                            // A comma is swapped for a dot and parsed with the invariant culture,
                            // so "12,50" and "12.50" both read as 12.50 under any culture.
                            salResponse.Saldo = Decimal.Parse(parts[0].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                            salResponse.SaldoDate = RequestHelper.getDateTime(dayCount);
                        }
                        catch
                        {
                            // Any parse or conversion failure in the block above is replaced by
                            // this generic message; the original exception is discarded.
                            throw new Exception("Falsche Rückgabewerte");
                        }
                    }
                    else
                    {
                        throw new Exception("Falsche anzahl von Parametern wurden zurück geliefert.");
                    }

                    // Handed to bw_RunWorkerCompleted through e.Result and cast back to
                    // SaldoResponse there.
                    e.Result = salResponse;
                }
                #endregion

                #endregion
            }
        }

        /// <summary>
        /// Blocking version of the "get" path in bw_DoWork, with the same URL, error prefix
        /// handling and "amount|dayCount" parsing. Failures are thrown to the caller instead of
        /// being reported by event.
        /// </summary>
        public SaldoResponse GetSaldo()
        {
            SaldoResponse response = new SaldoResponse ();
            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            else if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }

            WebRequest r =
                 WebRequest.Create(
                     String.Format("{0}/{1}?portal={2}&sessID={3}",
                         ServerStrings.Condir(), ServerStrings.getsaldo_script,
                         auth.PortalID, auth.SessionID));

            string resp = "";

            using (HttpWebResponse wres = (HttpWebResponse)r.GetResponse())
            {
                using (StreamReader s = new StreamReader(wres.GetResponseStream()))
                {
                    resp = s.ReadToEnd();
                }
            }

            if (resp.Length >= 7)
            {
                if (resp.Substring(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new Exception(resp.Substring(7, resp.Length - 7).TrimStart(' '));
                }
            }

            // Reached only when the reply did not start with "FEHLER:".
            if (String.IsNullOrEmpty(resp))
            {
                throw new Exception("Es wurden keine Rückgabewerte geliefert");
            }
            else
            {
                string[] parts = resp.Split('|');
                decimal Saldo = 0;
                DateTime SaldoDate = DateTime.MinValue;
                if (parts.Length == 2)
                {
                    try
                    {
                        int dayCount = Int32.Parse(parts[1]);
                        Saldo = Decimal.Parse(parts[0].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                        SaldoDate = RequestHelper.getDateTime(dayCount);
                    }
                    catch
                    {
                        throw new Exception("Falsche Rückgabewerte");
                    }
                }
                else
                {
                    throw new Exception("Falsche anzahl von Parametern wurden zurück geliefert.");
                }

                // Reached only when both parts parsed, so the MinValue and 0 defaults above never
                // leave this method.
                response = new SaldoResponse { Saldo = Saldo, SaldoDate = SaldoDate };
            }

            return response;
        }

        /// <summary>
        /// Blocking version of the "set" path. Any reply that does not start with "FEHLER:",
        /// including an empty one, counts as success.
        /// </summary>
        public void SetSaldo(Decimal saldo, DateTime date)
        {
            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            else if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }

            WebRequest r =
                WebRequest.Create(
                    String.Format("{0}/{1}?portal={2}&sessID={3}&saldo={4}&date={5}",
                        ServerStrings.Condir(), ServerStrings.setsaldo_script,
                        auth.PortalID, auth.SessionID,
                        saldo.ToString("0.00").Replace(',', '.'),
                            RequestHelper.getTimeStamp(date)));

            string resp = "";

            using (HttpWebResponse wres = (HttpWebResponse)r.GetResponse())
            {
                using (StreamReader s = new StreamReader(wres.GetResponseStream()))
                {
                    resp = s.ReadToEnd();
                }
            }

            if (resp.Length >= 7)
            {
                if (resp.Substring(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new Exception(resp.Substring(7, resp.Length - 7).TrimStart(' '));
                }
            }
        }

        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException if the shared worker is still busy with
        /// an earlier Set or Get call on this instance.
        /// </summary>
        public void SetSaldoAsync(Decimal saldo, DateTime date)
        {
            Object[] uParams = new object[] 
            {
                auth, saldo, date, "set"
            };
            bw.RunWorkerAsync(uParams);
        }

        public void GetSaldoAsync()
        {
            // The saldo and date slots are fillers so that bw_DoWork can unbox every slot; the get
            // path never reads them.
            Object[] uParams = new object[] 
            {
                auth, (decimal)0, new DateTime (), "get"
            };
            bw.RunWorkerAsync(uParams);
        }


        /// <summary>
        /// Called from bw_ProgressChanged, which BackgroundWorker raises on the synchronization
        /// context that started the worker, for example the UI thread.
        /// </summary>
        protected void OnStatusChanged(StatusEventArgs e)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, e);
            }
        }

        protected void OnSaldoComplete(ClearingSaldoEventArgs e)
        {
            if (SaldoRequestComplete != null)
            {
                SaldoRequestComplete(this, e);
            }
        }
    }

    /// <summary>
    /// Completion event data for saldo requests, adding the SaldoResponse to the status and error
    /// text kept by the base class.
    /// </summary>
    public class ClearingSaldoEventArgs : RequestCompleteEventArgs
    {
        SaldoResponse response;
        public SaldoResponse SaldoResponse
        {
            get { return response; }
        }

        public ClearingSaldoEventArgs(ResponseEnum response, string error, SaldoResponse saldo)
            : base(response, error)
        {
            // Stored as passed: a failed request supplies an empty SaldoResponse, and a successful
            // set supplies null.
            this.response = saldo;
        }
    }
}
