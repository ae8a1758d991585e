/*
 * Runs start, disconnect and keep-alive requests for a remote connection on one BackgroundWorker
 * and reports the outcome through events. A request method packs the action, terminal server,
 * credentials and, where needed, the stored connection id into a YellowpageRequestStruct and
 * starts the worker. DoWork sends the GET request and records the returned id or an error in its
 * copy of the struct. RunWorkerCompleted then updates TsConnectionId and raises the matching
 * event. Disconnect and keep-alive need an id stored by an earlier successful start.
 * RinetdCloseSynchrone disconnects on the calling thread, without the worker or events.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Vallalia.Portal.Proxy;

namespace Vallalia.Portal.Connection
{
    public class YellowpagesV2
    {
        #region Events

        public event EventHandler<RInetdEventArgs> StartRInetdCompleted;
        /// <summary>
        /// Each raiser passes this instance as the sender, whatever sender it is given.
        /// </summary>
        private void OnStartRInetdCompleted(object sender, RInetdEventArgs e)
        {
            StartRInetdCompleted?.Invoke(this, e);
        }

        public event EventHandler<RInetdErrorEventArgs> RInetdError;
        private void OnRInetdError(object sender, RInetdErrorEventArgs e)
        {
            RInetdError?.Invoke(this, e);
        }

        public event EventHandler RInetdDisconnected;
        private void OnRInetdDisconnected(object sender, EventArgs e)
        {
            RInetdDisconnected?.Invoke(this, e);
        }

        public event EventHandler RInetdKeepAlive;
        private void OnRInetdKeepAlive(object sender, EventArgs e)
        {
            RInetdKeepAlive?.Invoke(this, e);
        }
        #endregion

        #region Private Vars

        private readonly AuthInfo _auth;
        private readonly BackgroundWorker _rInetdBackgroundworker;

        #endregion

        #region Constructors

        public YellowpagesV2(AuthInfo auth, TerminalServer ts)
        {
            // Both arguments are required; a null for either one throws ArgumentException naming
            // the missing argument.
            _auth = auth ?? throw new ArgumentException("Yellowpage - AuthInfo");
            TerminalServer = ts ?? throw new ArgumentException("Yellowpage - TerminalServer");

            // The handlers are attached once here and the single worker is reused for every
            // request, so a new request can start only after the previous one has completed.
            _rInetdBackgroundworker = new BackgroundWorker();
            _rInetdBackgroundworker.DoWork += rInetdBackgroundworker_DoWork;
            _rInetdBackgroundworker.RunWorkerCompleted += rInetdBackgroundworker_RunWorkerCompleted;
        }

        #endregion

        #region Properties

        public AuthInfo Auth
        {
            get
            {
                return _auth;
            }
        }

        /// <summary>
        /// Wird in diesem Objekt auf den Wert TerminalServer beim Konstruktor aufgebaut und wird benutz bei den rInetd Methoden zum start einer VPN Connection.
        /// </summary>
        public TerminalServer TerminalServer { get; }

        /// <summary>
        /// TerminalService-Connection-ID To kill the connection if the program will be closed.
        /// </summary>
        public string TsConnectionId { get; private set; }
        #endregion

        #region Public Vars

        public bool IsBusy
        {
            get
            {
                // Callers can check this before calling a request method, because RunWorkerAsync
                // throws InvalidOperationException while the worker is still busy.
                return _rInetdBackgroundworker.IsBusy;
            }
        }

        #endregion

        #region Struct

        /// <summary>
        /// This is a value type. DoWork changes its own unboxed copy and hands that copy back
        /// through e.Result, which is why the completion handler reads the result and not the
        /// original argument.
        /// </summary>
        private struct YellowpageRequestStruct
        {
            public AuthInfo Auth;
            public TerminalServer Terminalserver;
            public YellowePageAction Action;
            public string Tsconid;
            public string Error;
        }
        #endregion

        #region Public Methods

        public void StartRInetd()
        {
            // Start needs no existing connection id; the id comes back in the reply and is stored
            // only when the request completes.
            var request = new YellowpageRequestStruct
            {
                Action = YellowePageAction.Start,
                Terminalserver = TerminalServer,
                Auth = Auth
            };
            _rInetdBackgroundworker.RunWorkerAsync(request);
        }

        public void DisconnectRInetd()
        {
            // Disconnect is refused until a successful start has stored an id. A successful
            // disconnect clears the id, so a second disconnect throws.
            if (string.IsNullOrEmpty(TsConnectionId))
            {
                throw new NullReferenceException("TSConnectionId");
            }
            var request = new YellowpageRequestStruct
            {
                Action = YellowePageAction.Disconnect,
                Terminalserver = TerminalServer,
                Auth = Auth,
                Tsconid = TsConnectionId
            };
            _rInetdBackgroundworker.RunWorkerAsync(request);
        }

        public void KeepAliveRInetd()
        {
            // Keep-alive sends the current id and leaves it unchanged on success.
            if (string.IsNullOrEmpty(TsConnectionId))
            {
                throw new NullReferenceException("TSConnectionId");
            }
            var request = new YellowpageRequestStruct
            {
                Action = YellowePageAction.KeepAlive,
                Terminalserver = TerminalServer,
                Auth = Auth,
                Tsconid = TsConnectionId
            };
            _rInetdBackgroundworker.RunWorkerAsync(request);
        }
        #endregion

        #region Private Methods

        private void rInetdBackgroundworker_DoWork(object sender, DoWorkEventArgs e)
        {
            var request = (YellowpageRequestStruct)e.Argument;
            // The action is sent by its enum name, and every request carries the portal, the
            // session id and the current UI culture's language tag. The switch then adds tsname
            // for start, or tsconid for the other two actions.
            var uri = $"{ServerInformation.ScriptYellowpagesV2}?portal={_auth.Kanzlei}&sessID={_auth.SessionId}&action={request.Action}&lang={Thread.CurrentThread.CurrentUICulture.IetfLanguageTag}";
            switch (request.Action)
            {
                case YellowePageAction.Start:
                    uri += $"&tsname={request.Terminalserver.TSName}";
                    break;
                case YellowePageAction.Disconnect:
                case YellowePageAction.KeepAlive:
                    uri += $"&tsconid={request.Tsconid}";
                    break;
            }
            var webRequest = WebRequest.Create(uri);
            var rueckgabe = new StringBuilder();
            try
            {
                using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    using (var dataStream = webResponse.GetResponseStream())
                    {
                        if (dataStream != null)
                        {
                            using (var sr = new StreamReader(dataStream, System.Text.Encoding.UTF8))
                            {
                                // Each line is re-added with AppendLine, so the collected text
                                // ends in a line break whenever anything was read; the start
                                // branch removes it below.
                                while (sr.Peek() != -1)
                                {
                                    rueckgabe.AppendLine(sr.ReadLine());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are traced and reported as an error of the request.
                Trace.TraceError(ex.ToString());
                request.Error = ex.Message;
            }

            // Replies of every action are examined for errors; only a Start reply carries an id.
            if (string.IsNullOrEmpty(request.Error))
            {
                // The error prefix must be followed by at least one more character, which the line
                // break added above supplies. The text after the prefix, without leading
                // whitespace, becomes the error.
                if ((rueckgabe.Length > 7) && (rueckgabe.ToString(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase)))
                {
                    var fehlerMsg = rueckgabe.ToString(7, rueckgabe.Length - 7).TrimStart();
                    request.Error = fehlerMsg;
                }
                else if (request.Action == YellowePageAction.Start)
                {
                    // All CR and LF characters are removed, including any inside the reply, so a
                    // two-line reply is joined into one id.
                    var ret = rueckgabe.ToString().Replace("\n", "").Replace("\r", "");
                    request.Tsconid = ret;
                }
            }
            e.Result = request;
        }

        private void rInetdBackgroundworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs through BackgroundWorker's completion event, which uses the
            // synchronization context captured when RunWorkerAsync was called. In a UI
            // application, the state change and the events therefore happen on that thread.
            var request = (YellowpageRequestStruct)e.Result;

            if (string.IsNullOrEmpty(request.Error))
            {
                switch (request.Action)
                {
                    case YellowePageAction.Start:
                        TsConnectionId = request.Tsconid;
                        OnStartRInetdCompleted(this, new RInetdEventArgs(request.Tsconid));
                        break;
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
            {
                // On an error the connection id is left as it was, and only RInetdError is raised.
                OnRInetdError(this, new RInetdErrorEventArgs(request.Error));
            }
        }

        /// <summary>
        /// Sync close RInetConnection
        /// </summary>
        public void RinetdCloseSynchrone()
        {
            // Throws if no connection id is stored, the same precondition as DisconnectRInetd but
            // with InvalidOperationException.
            if (string.IsNullOrEmpty(TsConnectionId))
            {
                throw new InvalidOperationException("TSConnectionId");
            }

            var uri = $"{ServerInformation.ScriptYellowpagesV2}?portal={_auth.Kanzlei}&sessID={_auth.SessionId}&action={YellowePageAction.Disconnect}&lang={Thread.CurrentThread.CurrentUICulture.IetfLanguageTag}";
            uri += $"&tsconid={TsConnectionId}";
            try
            {
                var webRequest = WebRequest.Create(uri);
                var rueckgabe = new StringBuilder();
                using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    using (var dataStream = webResponse.GetResponseStream())
                    {
                        if (dataStream != null)
                        {
                            using (var sr = new StreamReader(dataStream, System.Text.Encoding.UTF8))
                            {
                                while (sr.Peek() != -1)
                                {
                                    rueckgabe.AppendLine(sr.ReadLine());
                                }
                            }
                        }
                    }
                }
                // The id is cleared once a response has been read, without checking the reply for
                // the error prefix. If the request throws, the exception is only traced and the id
                // is kept.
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
