/*
 * Sends start, status-change, disconnect and keep-alive requests for a remote connection to
 * ServerInformation.ScriptYellowpages, each on a background thread. A request method acts only
 * while _thread is null: it fills _req (and, for start, the status callback) and runs working on a
 * new below-normal-priority thread. working builds the URL from _req, reads the reply and, for
 * start only, reports the returned id or the error text through the callback. It then sets
 * _finished and clears _thread, so the next request can begin.
 */
using Vallalia.Portal.Connection.Tacho;
using System;
using System.Web;

namespace Vallalia.Portal.Connection
{
    public class yellowpages
    {
        #region Private Vars

        private AuthInfo _auth;

        private System.Threading.Thread _thread = null;
        /// <summary>
        /// Carries the pending request's action and parameters from the public method to working;
        /// each new request overwrites it.
        /// </summary>
        private ypRequest _req;
        private bool _finished = false;
        private bool _stopped = false;

        // Callback-Methoden
        private rinetdStatus _rinetdDelegate = null;

        #endregion

        #region Constructor

        public yellowpages(AuthInfo auth)
        {
            _auth = auth;
        }

        #endregion

        #region Öffentliche Eigenschaften

        public bool IsFinished
        {
            get
            {
                return _finished;
            }
        }

        public bool IsRunning
        {
            get
            {
                // True only while the request thread is alive and has been neither stopped through
                // Abort nor marked finished by working.
                return ((_thread != null) && (_thread.IsAlive) && (!_stopped) && (!_finished));
            }
        }

        #endregion

        #region Public Methods

        public void Join()
        {
            // Returns at once when no request thread exists; a start run through
            // StartRInetdAsBackgroundWorker is not joined, because it does not use _thread.
            if ((_thread != null) && (_thread.IsAlive))
            {
                _thread.Join();
            }
        }

        public void Abort()
        {
            if ((_thread != null) && (_thread.IsAlive))
            {
                // _stopped is set before aborting so that IsRunning turns false, and clearing
                // _thread lets a new request start.
                _stopped = true;
                _thread.Abort();
                _thread = null;
            }
        }

        public void StartRInetd(TerminalServer ts, rinetdStatus rinetd)
        {
            if (_thread == null)
            {
                _req = new ypRequest();
                _req.action = ActionEnum.start;
                _req.ts = ts;

                // The callback is used only for start requests; the other request methods leave it
                // as the last start set it.
                _rinetdDelegate = rinetd;

                _thread = new System.Threading.Thread(working);
                _thread.Priority = System.Threading.ThreadPriority.BelowNormal;
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        /// <summary>
        /// Like StartRInetd this is ignored while a thread request is in flight; the request
        /// runs on a BackgroundWorker instead of _thread.
        /// </summary>
        public void StartRInetdAsBackgroundWorker(TerminalServer ts, rinetdStatus rinetd)
        {
            if (_thread == null)
            {
                _req = new ypRequest();
                _req.action = ActionEnum.start;
                _req.ts = ts;
                _rinetdDelegate = rinetd;
                System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
                backgroundWorker.DoWork += StartRInetdBW_DoWork;
                backgroundWorker.RunWorkerCompleted += StartRInetdBW_RunWorkerCompleted;
                // Completion raises StartRInetdBWCompleted after working has already invoked the
                // status callback on the worker thread.
                backgroundWorker.RunWorkerAsync();
            }
        }

        private void StartRInetdBW_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            working();
        }

        private void StartRInetdBW_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            OnStartRInetdBWCompleted(this, EventArgs.Empty);
        }

        public event EventHandler StartRInetdBWCompleted;
        private void OnStartRInetdBWCompleted(object sender, EventArgs e)
        {
            StartRInetdBWCompleted?.Invoke(this, e);
        }

        public void Diconnect(string tsconid)
        {
            if (_thread == null)
            {
                _req = new ypRequest();
                _req.action = ActionEnum.disconnect;
                _req.tsconid = tsconid;

                _thread = new System.Threading.Thread(working);
                _thread.Priority = System.Threading.ThreadPriority.BelowNormal;
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        public void ChangeStatus(string tsconid, ConStatus status, string loguser)
        {
            if (_thread == null)
            {
                _req = new ypRequest();
                _req.action = ActionEnum.changeStatus;
                _req.tsconid = tsconid;
                _req.status = status;

                // The logged-in user is sent only with the login status; for other statuses any
                // loguser value is dropped.
                if (status == ConStatus.login)
                {
                    _req.loguser = loguser;
                }

                _thread = new System.Threading.Thread(working);
                _thread.Priority = System.Threading.ThreadPriority.BelowNormal;
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        public void KeepAlive(string tsconid)
        {
            if (_thread == null)
            {
                _req = new ypRequest();
                _req.action = ActionEnum.alive;
                _req.tsconid = tsconid;

                _thread = new System.Threading.Thread(working);
                _thread.Priority = System.Threading.ThreadPriority.BelowNormal;
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        #endregion

        #region Private Methods

        private void working()
        {
            _finished = false;
            _stopped = false;

            // The action goes into the query by its enum name, and every request carries the
            // portal, the session id and the current UI culture's language tag.
            string sscript = ServerInformation.ScriptYellowpages + "?portal=" + _auth.Kanzlei + "&sessID=" + _auth.SessionId + "&action=" + _req.action.ToString() +
                            "&lang=" + System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;

            switch (_req.action)
            {
                case ActionEnum.start:
                    sscript += string.Format("&tsname={0}", _req.ts.TSName);
                    break;
                case ActionEnum.changeStatus:
                    sscript += string.Format("&tsconid={0}&status={1}", _req.tsconid, _req.status.ToString());
                    if (_req.status == ConStatus.login)
                    {
                        // Only the user name is URL-encoded; the other values are inserted as they
                        // are.
                        sscript += string.Format("&loguser={0}", HttpUtility.UrlEncode(_req.loguser));
                    }
                    break;
                case ActionEnum.disconnect:
                case ActionEnum.alive:
                    sscript += string.Format("&tsconid={0}", _req.tsconid);
                    break;
            }

            System.Net.WebRequest request = System.Net.WebRequest.Create(sscript);
            System.Text.StringBuilder rueckgabe = new System.Text.StringBuilder();

            try
            {
                using (System.Net.HttpWebResponse webResponse = (System.Net.HttpWebResponse)request.GetResponse())
                {
                    // The reply is decoded as UTF-8.
                    using (System.IO.StreamReader strm1 = new System.IO.StreamReader(webResponse.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        while (strm1.Peek() != -1)
                        {
                            rueckgabe.AppendLine(strm1.ReadLine());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // netzwerkfehler?
                rueckgabe.Clear();
                // A failed request is turned into the same prefixed text the server sends for
                // errors, and any partly read reply is discarded, so both cases go through the
                // check below.
                rueckgabe.Append("FEHLER: " + ex.Message);
            }

            // The check needs more than seven characters: a server reply has its line break added,
            // and the exception text adds a space after the prefix.
            if ((rueckgabe.Length > 7) && (rueckgabe.ToString(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase)))
            {
                // Errors in status-change, disconnect and keep-alive requests are not reported
                // anywhere.
                if (_req.action == ActionEnum.start)
                {
                    string fehlerMsg = rueckgabe.ToString(7, rueckgabe.Length - 7).TrimStart();
                    // Network failures end up here too, with the exception message as text.
                    _rinetdDelegate(RequestStatus.error, _req.ts, fehlerMsg);
                }

            }
            else
            {
                if (_req.action == ActionEnum.start)
                {
                    // All line breaks are removed, so the id passed to the callback is the whole
                    // reply joined into one line.
                    string ret = rueckgabe.ToString().Replace("\n", "").Replace("\r", "");
                    _rinetdDelegate(RequestStatus.ok, _req.ts, ret);
                }
            }

            // While a thread request is in progress, a request started from inside its callback is
            // ignored, because _thread is cleared only here.
            _finished = true;
            _thread = null;
        }

        #endregion
    }
}
