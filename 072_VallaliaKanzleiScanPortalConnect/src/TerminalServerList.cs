/*
 * Fetches the session's terminal server list on a background thread and hands the result to
 * delegates. The worker sends one GET with the firm portal, session id and language, then splits
 * the answer into lines and builds TerminalServer entries. A full parse goes to the completion
 * delegate. A FEHLER line, a malformed line or an exception goes to the error delegate instead,
 * and all of these calls run on the worker thread. At the end the worker sets IsFinished and
 * clears the thread, so Start can run again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using ListError = Vallalia.Portal.Connection.ListError;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Fragt die Terminalserver am Portal nach erreichbaren Terminalservern ab!
    /// </summary>
    public class TerminalServerList
    {
        #region Felder
        private readonly ServerListComplete _listComplete;
        private readonly ListError _listError;
        private readonly AuthInfo _authInfo;

        /// <summary>
        /// Null while no worker is running; working clears it when it ends.
        /// </summary>
        private Thread _thread;
        private bool _finished;
        /// <summary>
        /// Volatile because Stop and Abort set it from another thread while IsRunning reads it.
        /// </summary>
        private volatile bool _stopped;

        #endregion


        #region Konstruktor

        /// <summary>
        /// Erzeugt eine Serverliste
        /// </summary>
        /// <param name="serverListDelegate">Funktionsaufruf für die Fertigstellung der erstellung der Liste</param>
        public TerminalServerList(AuthInfo auth, ServerListComplete serverListDelegate, ListError error)
        {
            _listComplete = serverListDelegate;
            _authInfo = auth;
            _listError = error;
        }

        #endregion

        #region Eigenschaften



        #endregion



        #region Methoden

        /// <summary>
        /// Startet den Listfetch in einem eigenen Thread
        /// </summary>
        public void Start()
        {
            // Only one worker runs at a time: calling Start again while _thread is set does
            // nothing.
            if (_thread == null)
            {
                _thread = new Thread(working);
                _thread.Priority = ThreadPriority.BelowNormal;
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        /// <summary>
        /// Bricht den Listfetch ab im Thread 
        /// </summary>
        public void Stop()
        {
            _stopped = true;
        }

        /// <summary>
        /// Prüft ob der ThreadWorker fertig ist
        /// </summary>
        public bool IsFinished { get { return _finished; } }

        /// <summary>
        /// Prüft ob der ThreadWorker im lauf ist
        /// </summary>
        public bool IsRunning { get { var t = _thread; return t != null && t.IsAlive && !_stopped && !_finished; } }

        /// <summary>
        /// blockiert den Thread bis der Worker fertig ist
        /// </summary>
        public void Join()
        {
            // Copied to a local because the worker sets _thread to null when it ends, which could
            // happen between the check and the Join.
            var t = _thread;
            if (t != null && t.IsAlive) t.Join();
        }

        public void Abort()
        {
            var t = _thread;
            if (t != null && t.IsAlive)
            {
                _stopped = true;
                t.Abort();
            }
        }

        #endregion

        #region Methoden

        private void working()
        {
            _finished = false;
            var list = new List<TerminalServer>();
            var success = false;

            // The language tag comes from the worker thread's own CurrentUICulture, since Start
            // does not set one.
            string url = string.Format( "{0}/{1}?portal={2}&sessID={3}&lang={4}", Properties.Settings.Default.PortalServer, ServerInformation.SCRIPT_TERMINAL_LIST, _authInfo.Kanzlei, _authInfo.SessionId, System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            var portalreq = WebRequest.Create(url);

            var strResp = "";
            try
            {
                using (var webresp = (HttpWebResponse)portalreq.GetResponse())
                {
                    using (StreamReader response = new StreamReader(webresp.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        // ReadToEnd drains the stream, so the loop body runs at most once. An
                        // empty answer leaves strResp empty, which gives one blank line and an
                        // empty list passed to the completion delegate.
                        while (response.Peek() != -1)
                        {
                            strResp = response.ReadToEnd();
                        }
                    }
                }

                var str = strResp.Split('\n');

                for (int i = 0; i < str.Length; ++i)
                {
                    //prüfen ob Fehler bei der abfrage entstanden ist!
                    if (str[i].StartsWith("FEHLER:"))
                    {
                        // Skips the 7 characters of "FEHLER:" and passes on only the server's
                        // message.
                        _listError.Invoke(str[i].Substring(7, str[i].Length - 7));
                        success = true;
                        break;
                    }

                    if (str[i] == "") continue;
                    var tmp = str[i].Split('|');
                    // Each line reads displayName|ip|port|login|pw, but TerminalServer takes the
                    // fields in the order ip, displayName, pw, port, login.
                    if (tmp.Length == 5)
                    {
                        var displayName = tmp[0];
                        var ip = tmp[1];
                        var port = tmp[2];
                        var login = tmp[3];
                        var pw = tmp[4];

                        list.Add(new TerminalServer(ip, displayName, pw, port, login));
                    }
                    else
                    {
                        // A single malformed line ends the parse, and entries already read are not
                        // delivered.
                        _listError.Invoke("Falsche Anzahl von Elementen");
                        success = true;
                        break;
                    }


                }

                // Here success means an error was already reported, not that the fetch worked.
                if (!success)
                {
                    _listComplete.Invoke(list);
                }

            }
            catch (Exception ex)
            {
                _listError.Invoke(ex.ToString());
                success = true;
            }


            _finished = true;
            _thread = null;
        }

        #endregion
    }
}
