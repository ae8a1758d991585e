/*
 * Fetches the list of downloadable documents from a portal script on a background thread and
 * reports the outcome through the completion delegate. Start runs working on a below-normal
 * background thread. working builds a GET URL from the auth info and the UI culture, reads the
 * UTF-8 response, splits it into newline-separated records of pipe-separated fields and builds a
 * DownloadDocument for each record. Error, warning and exception paths pass a null list to the
 * delegate, and only a fully parsed response passes Finished with the list. Start, Stop, Abort,
 * Join and the status properties share the _thread, _stopped and _finished fields with the worker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace Vallalia.Portal.Connection
{
    public class DownloadList
    {
        /// <summary>
        /// Invoked from the worker thread rather than the caller's thread, so handlers must marshal
        /// any UI work themselves.
        /// </summary>
        private DownloadListComplete _ListDownloadComplete;
        private AuthInfo _authInfo;

        private Thread _thread;
        private bool _finished;
        private bool _stopped;

        public DownloadList(AuthInfo auth, DownloadListComplete DownloadListDelegate)
        {
            _ListDownloadComplete = DownloadListDelegate;
            _authInfo = auth;
        }

        public void Start()
        {
            // A second Start during a run does nothing; because working clears _thread when it
            // ends, Start can begin a new run afterwards.
            if (_thread == null)
            {
                _thread = new Thread(new ThreadStart(working));
                _thread.Priority = ThreadPriority.BelowNormal;
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        public void Stop()
        {
            // Only sets the flag that IsStopped and IsRunning read; working itself does not check
            // it.
            _stopped = true;
        }

        public bool IsStopped
        {
            get {
                lock (this)
                    return _stopped;
            }
        }

        public bool IsFinished
        {
            get { return _finished; }
        }

        public bool IsRunning
        {
            get
            {
                // Reports true only for a live thread that is neither flagged stopped nor
                // finished.
                return _thread != null && _thread.IsAlive && !_stopped && !_finished;
            }
        }

        public void Join()
        {
            // Copies the field first because the worker sets _thread to null when it ends, which
            // could happen between the check and the Join.
            Thread thread = _thread;
            if (thread != null && thread.IsAlive) {
                thread.Join();
            }
        }

        public void Abort()
        {
            if (_thread != null && _thread.IsAlive) {
                _stopped = true;
                _thread.Abort();
            }
        }
                
        private void working()
        {
            _finished = false;

            DownloadDocumentList docs = new DownloadDocumentList();
            bool hasError = false;

            WebRequest request = WebRequest.Create(ServerInformation.ScriptDownloadList +
                "?portal=" + _authInfo.Kanzlei +
                "&sessID=" + _authInfo.SessionId +
                "&lang=" + Thread.CurrentThread.CurrentUICulture.IetfLanguageTag +
                "&version=1"
                );

            string antw = null;

            try
            {
                using (System.Net.HttpWebResponse resp = (System.Net.HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(resp.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    // ReadToEnd consumes everything, so the body runs at most once; an empty
                    // response leaves antw null, which leads to the warning branch below.
                    while (reader.Peek() != -1)
                        antw = reader.ReadToEnd();
                }

                // A response starting with FEHLER is a server-side error; the text after its first
                // seven characters becomes the error message.
                if (antw != null && !antw.StartsWith("FEHLER"))
                {
                    // A record such as "a.pdf|3|1700000000|42|4|7" yields filename a.pdf, category
                    // 3, the epoch-seconds date, id 42, status 4 (so Archiv is true) and mdnr 7.
                    string[] allDocs = antw.Split("\n".ToCharArray());
                    foreach (string doc in allDocs)
                    {
                        // Skips empty lines, such as the one after a trailing newline.
                        if (doc.Length > 0)
                        {
                            string[] list = doc.Split('|');

                            // Fields beyond the sixth are ignored; a record with fewer fields
                            // stops parsing, reports an error, and discards documents already
                            // parsed.
                            if (list.Length >= 6)
                            {
                                string filename = list[0];
                                byte catString;
                                // Non-numeric or out-of-range text leaves catString at 0, which is
                                // then cast to the enum.
                                byte.TryParse(list[1], out catString);

                                DtsCategoryEnum cat = (DtsCategoryEnum)catString;
                                // DtausSepa entries are reported under the Dtaus category.
                                if (cat == DtsCategoryEnum.DtausSepa)
                                    cat = DtsCategoryEnum.Dtaus;

                                string date = list[2];
                                string id = list[3];
                                string status = list[4];
                                string mdnr = list[5];

                                docs.Add(new DownloadDocument(id, filename, cat, date, status, mdnr));
                            }
                            else
                            {
                                _ListDownloadComplete.Invoke(DownloadStatusEnum.Error, null, "Falsche Anzahl an Rückgabe-Elemente.");
                                hasError = true;
                                break;
                            }
                        }
                    }
                }
                else if (antw != null)
                {
                    _ListDownloadComplete.Invoke(DownloadStatusEnum.Error, null, antw.Substring(7, antw.Length - 7));
                    hasError = true;
                }
                else
                {
                    _ListDownloadComplete.Invoke(DownloadStatusEnum.Warning, null, "Keine Dokumente zum Download vorhanden!");
                    hasError = true;
                }
            }
            catch (Exception ex)
            {
                // Failures from the request, the response or parsing are reported with the full
                // exception text.
                _ListDownloadComplete.Invoke(DownloadStatusEnum.Error, null, ex.ToString());
                hasError = true;
            }

            // hasError ensures the delegate is called exactly once per run: either with an error
            // or warning, or with Finished.
            if (!hasError)
            {
                _ListDownloadComplete.Invoke(DownloadStatusEnum.Finished, docs, "");
            }

            // Set only after the delegate returns, so IsFinished is still false inside the
            // callback.
            _finished = true;
            _thread = null;
        }

        static void addParameter(System.Text.StringBuilder header, string boundary, string key, string value)
        {
            header.Append("--" + boundary + "\r\n");
            header.Append("Content-Disposition: form-data; name=\"" + key + "\"\r\n\r\n");
            header.Append(value + "\r\n");
        }
    }

    public class DownloadDocumentList : List<DownloadDocument> { }

    /// <summary>
    /// Holds one list entry's metadata; Document is filled in later by callers, and Dispose just
    /// drops that byte array.
    /// </summary>
    public class DownloadDocument : IDisposable
    {
        private byte[] doc;
        private string filename;
        private DtsCategoryEnum cat;
        private string date;
        private string id;
        private string status;
        private string mdnr;

        public DownloadDocument(string id, string Filename, DtsCategoryEnum Category, string Date, string status, string mdnr)
        {
            cat = Category;
            filename = Filename;
            this.id = id;
            this.status = status;
            this.mdnr = mdnr;

            // Date is read as Unix epoch seconds and stored as local-time text. Unparsable text
            // gives 0, which is the epoch itself; if AddSeconds is out of range, the catch uses
            // the current time instead.
            double d = 0;
            try
            {
                double.TryParse(Date, out d);
                DateTime UTCReferenceDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                DateTime locTime = UTCReferenceDate.AddSeconds(d);
                date = locTime.ToLocalTime().ToString();
            }
            catch
            {
                date = DateTime.Now.ToString();
            }
        }

        public byte[] Document
        {
            get { return doc; }
            set { doc = value; }
        }

        public string Filename
        {
            get { return filename; }
        }

        public DtsCategoryEnum Category
        {
            get { return cat; }
        }

        public string ID
        {
            get { return id; }
        }

        public string Date
        {
            get { return date; }
        }

        public bool Archiv
        {
            // A status of exactly "4" marks the document as archived; any other value, including
            // null, gives false.
            get { return status == "4"; }
        }

        public string MdNr
        {
            get { return mdnr; }
        }

        public void Dispose()
        {
            doc = null;
        }
    }
}
