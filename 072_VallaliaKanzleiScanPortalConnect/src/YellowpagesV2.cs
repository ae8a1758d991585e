/*
 * Runs the start, disconnect and keep-alive calls against yellowpagesV2.php on a BackgroundWorker
 * and reports each outcome through events. StartRInetd, DisconnectRInetd and KeepAliveRInetd pack
 * the action, terminal server, auth and current connection id into a YellowpageRequestStruct and
 * hand it to the worker. DoWork builds the URL, performs the request and writes any error or new
 * id into the struct, which comes back as the result. RunWorkerCompleted then updates
 * TsConnectionId and raises StartRInetdCompleted, RInetdDisconnected, RInetdKeepAlive or
 * RInetdError. Disconnect and keep-alive need the id a successful start stored;
 * RinetdCloseSynchrone offers a blocking disconnect beside the worker.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using YellowePageAction = Vallalia.Portal.Connection.YellowePageAction;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    public class YellowpagesV2
    {
        /// <summary>
        /// Carries one request into the worker and its outcome back; Error stays null or empty on
        /// success, and Tsconid receives the new id after a start.
        /// </summary>
        private struct YellowpageRequestStruct
        {
            public AuthInfo Auth;
            public TerminalServer Terminalserver;
            public YellowePageAction Action;
            public string Tsconid;
            public string Error;
        }

        private readonly AuthInfo _auth;
        /// <summary>
        /// One worker serves all three actions, so only one request can be in flight;
        /// RunWorkerAsync throws InvalidOperationException while IsBusy is true.
        /// </summary>
        private readonly BackgroundWorker _rInetdBackgroundworker;

        public YellowpagesV2(AuthInfo auth, TerminalServer ts)
        {
            // A null auth or terminal server throws ArgumentException here, so later code does not
            // check them for null.
            _auth = auth ?? throw new ArgumentException("Yellowpage - AuthInfo");
            TerminalServer = ts ?? throw new ArgumentException("Yellowpage - TerminalServer");

            _rInetdBackgroundworker = new BackgroundWorker();
            _rInetdBackgroundworker.DoWork += rInetdBackgroundworker_DoWork;
            _rInetdBackgroundworker.RunWorkerCompleted += rInetdBackgroundworker_RunWorkerCompleted;
        }

        #region Public properties

        /// <summary>
        /// Gets the used AuthInfo.
        /// </summary>
        public AuthInfo Auth => _auth;

        /// <summary>
        /// Gets the used terminal server.
        /// </summary>
        public TerminalServer TerminalServer { get; }

        /// <summary>
        /// Returns true if a asynchrone operation is running.
        /// </summary>
        public bool IsBusy => _rInetdBackgroundworker.IsBusy;

        /// <summary>
        /// Gets the current TSConnectionId.
        /// </summary>
        public string TsConnectionId { get; private set; }

        #endregion

        #region RInetd Methods

        /// <summary>
        /// Starts the starting of a new rinet asynchronously.
        /// </summary>
        public void StartRInetd()
        {
            var request = new YellowpageRequestStruct
            {
                Action = YellowePageAction.Start,
                Terminalserver = TerminalServer,
                Auth = Auth
            };

            // Returns at once; the new id arrives later through StartRInetdCompleted, or a failure
            // through RInetdError.
            _rInetdBackgroundworker.RunWorkerAsync(request);
        }

        /// <summary>
        /// Starts the disconnection of a running rinet asynchronously.
        /// </summary>
        public void DisconnectRInetd()
        {
            // Without an id stored by a completed start, or after a disconnect has cleared it,
            // this throws before any request is queued.
            if (string.IsNullOrEmpty(TsConnectionId))
                throw new NullReferenceException("TSConnectionId");

            var request = new YellowpageRequestStruct
            {
                Action = YellowePageAction.Disconnect,
                Terminalserver = TerminalServer,
                Auth = Auth,
                Tsconid = TsConnectionId
            };

            // TsConnectionId is cleared only when the completed handler sees a reply without
            // error.
            _rInetdBackgroundworker.RunWorkerAsync(request);
        }

        /// <summary>
        /// Tells a running rinet to stay alive asynchronously.
        /// </summary>
        public void KeepAliveRInetd()
        {
            if (string.IsNullOrEmpty(TsConnectionId))
                throw new NullReferenceException("TSConnectionId");

            var request = new YellowpageRequestStruct
            {
                Action = YellowePageAction.KeepAlive,
                Terminalserver = TerminalServer,
                Auth = Auth,
                Tsconid = TsConnectionId
            };

            _rInetdBackgroundworker.RunWorkerAsync(request);
        }

        #region Events

        public event EventHandler<RInetdEventArgs> StartRInetdCompleted;

        private void OnStartRInetdCompleted(object sender, RInetdEventArgs e) => StartRInetdCompleted?.Invoke(this, e);

        #endregion

        #endregion

        #region Backgroundworker

        private void rInetdBackgroundworker_DoWork(object sender, DoWorkEventArgs e)
        {
            var request = (YellowpageRequestStruct)e.Argument;

            // The base query is shared by every action; the switch below appends the one parameter
            // that differs.
            var url = $"https://www.portal.example/asp.client/1.0.0.9.6/yellowpagesV2.php?portal={_auth.Kanzlei}&sessID={_auth.SessionId}&action={request.Action}&lang={Thread.CurrentThread.CurrentUICulture.IetfLanguageTag}";
            switch (request.Action)
            {
                case YellowePageAction.Start:
                    url += $"&tsname={request.Terminalserver.TSName}";
                    break;
                case YellowePageAction.Disconnect:
                case YellowePageAction.KeepAlive:
                    url += $"&tsconid={request.Tsconid}";
                    break;
            }

            var webRequest = WebRequest.Create(url);
            // Reading line by line rebuilds the body with AppendLine, so every line, the last
            // included, ends in Environment.NewLine; a reply "abc" becomes "abc\r\n" on Windows.
            var builder = new StringBuilder();
            // Network failures are traced and reported as an error of the request.
            try
            {
                using (var response = (HttpWebResponse)webRequest.GetResponse())
                {
                    using (var responseStream = response.GetResponseStream())
                    {
                        if (responseStream != null)
                            using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                                while (reader.Peek() != -1)
                                    builder.AppendLine(reader.ReadLine());
                    }
                }
            }
            catch (Exception ex)
            {
                // Catching here means a failed request still reaches e.Result, with the exception
                // message as Error, and so ends in RInetdError.
                Trace.TraceError(ex.ToString());
                request.Error = ex.Message;
            }

            // Replies of every action are examined for errors; only a start reply carries an id.
            if (string.IsNullOrEmpty(request.Error))
            {
                // Only bodies longer than the seven-character prefix are tested, and the
                // comparison uses the current culture while ignoring case.
                if (builder.Length > 7 && builder.ToString(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                {
                    // For "FEHLER: denied\r\n" this keeps "denied\r\n": TrimStart removes the
                    // space after the colon, while the line break from AppendLine stays.
                    var error = builder.ToString(7, builder.Length - 7).TrimStart();
                    request.Error = error;
                }
                else if (request.Action == YellowePageAction.Start)
                {
                    // Every line break is removed, not just trailing ones, so "abc\r\n" yields
                    // "abc" and a two-line reply "ab" / "cd" yields "abcd".
                    var tsConId = builder.ToString().Replace("\n", "").Replace("\r", "");
                    request.Tsconid = tsConId;
                }
            }

            // The struct is a value type, so Error and Tsconid were set on this local copy only;
            // storing it in e.Result is what carries them to RunWorkerCompleted.
            e.Result = request;
        }

        private void rInetdBackgroundworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this on the synchronization context of the thread that
            // called RunWorkerAsync, such as the UI thread in a Windows Forms app, so
            // TsConnectionId and the events change there.
            var result = (YellowpageRequestStruct)e.Result;

            if (string.IsNullOrEmpty(result.Error))
            {
                switch (result.Action)
                {
                    // Get new Rinet Id and save it
                    case YellowePageAction.Start:
                        TsConnectionId = result.Tsconid;
                        // The event carries the same id that is now in TsConnectionId, so handlers
                        // may read either.
                        OnStartRInetdCompleted(this, new RInetdEventArgs(result.Tsconid));
                        break;

                    // Disconnect sucessful - delete ID
                    case YellowePageAction.Disconnect:
                        TsConnectionId = null;
                        OnRInetdDisconnected(this, EventArgs.Empty);
                        break;

                    case YellowePageAction.KeepAlive:
                        OnRInetdKeepAlive(this, EventArgs.Empty);
                        break;
                }
            }
            else
                OnRInetdError(this, new RInetdErrorEventArgs(result.Error));
        }

        public event EventHandler<RInetdErrorEventArgs> RInetdError;

        private void OnRInetdError(object sender, RInetdErrorEventArgs e) => RInetdError?.Invoke(this, e);

        public event EventHandler RInetdDisconnected;

        private void OnRInetdDisconnected(object sender, EventArgs e) => RInetdDisconnected?.Invoke(this, e);

        public event EventHandler RInetdKeepAlive;

        private void OnRInetdKeepAlive(object sender, EventArgs e) => RInetdKeepAlive?.Invoke(this, e);

        #endregion

        #region Synchrone Methods

        /// <summary>
        /// Disconnects TS, Rinet and Remote App synchrone.
        /// </summary>
        public void RinetdCloseSynchrone()
        {
            // Unlike the asynchronous methods, a missing id throws InvalidOperationException here.
            if (string.IsNullOrEmpty(TsConnectionId))
                throw new InvalidOperationException("TSConnectionId");

            var url = $"https://www.portal.example/asp.client/1.0.0.9.6/yellowpagesV2.php?portal={_auth.Kanzlei}&sessID={_auth.SessionId}&action={YellowePageAction.Disconnect}&lang={Thread.CurrentThread.CurrentUICulture.IetfLanguageTag}";
            url += $"&tsconid={TsConnectionId}";
            // The request blocks the caller, raises none of the events and bypasses the worker, so
            // it can run even while IsBusy is true.
            try
            {
                var builder = new StringBuilder();
                var webRequest = WebRequest.Create(url);
                using (var response = (HttpWebResponse)webRequest.GetResponse())
                using (var responseStream = response.GetResponseStream())
                {
                    if (responseStream != null)
                        using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                            while (reader.Peek() != -1)
                                builder.AppendLine(reader.ReadLine());
                }
                // Reached only when the request and the reading raised no exception; on failure
                // the catch below traces it and leaves the id set.
                TsConnectionId = null;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        #endregion
    }
}
