/*
 * Holds a background job that asks the portal for a document count, plus a plain record for file
 * statistics. getDownloadCount uses the same Start/Stop/Join/Abort lifecycle as the other portal
 * jobs. Its working method sends one HTTP GET with portal, session and language parameters, reads
 * the whole response as UTF-8 text, and reports the result through the CountComplete delegate.
 * DtsStatFile stores name, date, size and category strings exactly as given, without parsing them.
 */
using System;
using System.Text;
using Vallalia.Portal.Proxy;

namespace Vallalia.Portal.Connection
{
    public class getDownloadCount
    {
        private CountComplete _CountComplete;

        private AuthInfo _authInfo;
        private System.Threading.Thread _thread;
        private bool _finished;
        private bool _stopped;

        public getDownloadCount(AuthInfo auth, CountComplete CountComplete)
        {
            this._CountComplete = CountComplete;
            this._authInfo = auth;
        }


        public void Start()
        {
            // A second Start while a run is active does nothing.
            if (_thread == null)
            {
                _thread = new System.Threading.Thread(working);
                _thread.Priority = System.Threading.ThreadPriority.BelowNormal;
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        public void Stop()
        {
            _stopped = true;
        }

        public bool IsStopped
        {
            get
            {
                lock (this)
                {
                    return _stopped;
                }
            }
        }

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
                return _thread != null && _thread.IsAlive && !_stopped && !_finished;
            }
        }

        public void Join()
        {
            if (_thread != null && _thread.IsAlive)
            {
                _thread.Join();
            }
        }

        public void Abort()
        {
            if (_thread != null && _thread.IsAlive)
            {
                _stopped = true;
                _thread.Abort();
            }
        }

        private void working()
        {
            _finished = false;
            DownloadDocumentList erg = new DownloadDocumentList();
            System.Net.WebRequest request = System.Net.HttpWebRequest.Create(ServerInformation.ScriptDocCount + "?portal=" + _authInfo.Kanzlei + "&sessID=" + _authInfo.SessionId + "&lang=" + System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            string erge = null;

            try
            {
                using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse())
                {
                    using (System.IO.StreamReader stream = new System.IO.StreamReader(response.GetResponseStream() ?? throw new System.InvalidOperationException(), System.Text.Encoding.UTF8))
                    {
                        // ReadToEnd consumes everything, so this loop body runs at most once. An
                        // empty body leaves erge null.
                        while (-1 != stream.Peek())
                        {
                            erge = stream.ReadToEnd();
                        }
                    }
                }

                // When erge is null neither branch runs, so an empty response produces no callback
                // at all.
                if ((erge != null) && !erge.StartsWith("FEHLER"))
                {
                    int count;

                    // The TryParse result is ignored. A body of "12" reports 12, while non-numeric
                    // text such as "abc" still reports Finished with a count of 0.
                    int.TryParse(erge, out count);
                    _CountComplete(DownloadStatusEnum.Finished, count, "");
                }
                else if (erge != null)
                {
                    // Skips the first seven characters, which are the six letters of FEHLER plus
                    // one following character, and passes the rest on as the message. A body
                    // shorter than seven characters throws here and is reported by the catch below
                    // instead.
                    _CountComplete(DownloadStatusEnum.Error, 0, erge.Substring(7, erge.Length - 7));
                }
            }
            catch (Exception ex)
            {
                _CountComplete(DownloadStatusEnum.Error, 0, ex.ToString());
            }

            // Clearing _thread lets Start launch a new query later. _finished is set even when an
            // error was reported.
            _finished = true;
            _thread = null;
        }
    }

    /// <summary>
    /// Row type for file statistics, filled from DTStat entries in Mandatenlist, with all four
    /// values kept as strings.
    /// </summary>
    public class DtsStatFile
    {
        private string _name;

        private string _date;

        private string _size;

        private string _cat;

        public DtsStatFile(string Name, string Date, string size, string cat)
        {
            _name = Name;
            _date = Date;
            _size = size;
            _cat = cat;
        }

        public string Name

        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Date

        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }

        public string Size

        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        public string Kategorie

        {
            get
            {
                return _cat;
            }
            set
            {
                _cat = value;
            }
        }
    }
}
