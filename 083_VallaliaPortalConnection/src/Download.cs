/*
 * Downloads a list of portal documents on a background thread. Start launches working, which walks
 * the list and calls DownloadDocument for each entry. Progress goes to the status delegate and
 * completion to the completion delegate. Each document is fetched by HTTP GET into memory and
 * stored on its Document property. Stop only sets a flag that is checked between documents, while
 * Abort also aborts the thread. Because working clears _thread at the end, Start can later run the
 * same list again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Vallalia.Portal.Connection;
using Vallalia.Portal.Proxy;

namespace Vallalia.Portal.Connection
{
    public class Download
    {
        private DownloadStatusChanged _statusChanged;

        private DownloadsComplete _downloadComplete;

        private AuthInfo _authInfo;
        private System.Threading.Thread _thread;
        private bool _finished;
        private bool _stopped;
        private DownloadDocumentList _list;

        public Download(AuthInfo auth, DownloadDocumentList List, DownloadStatusChanged StatusChanged,
            DownloadsComplete downloadComplete)
        {
            this._statusChanged = StatusChanged;
            this._downloadComplete = downloadComplete;
            this._authInfo = auth;
            this._list = List;
        }

        public void Start()
        {
            // A second Start while a run is active does nothing.
            if (this._thread == null)
            {
                this._thread = new System.Threading.Thread(working);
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
                // All four conditions must hold, so after Stop this is false even while the
                // current document is still transferring.
                return this._thread != null && this._thread.IsAlive && !this._stopped && !this._finished;
            }
        }

        public void Join()
        {
            // Copies the field first because working sets _thread to null when it ends, and that
            // could happen between the check and the Join.
            System.Threading.Thread thread = _thread;
            if ((thread != null) && thread.IsAlive)
            {
                thread.Join();
            }
        }

        public void Abort()
        {
            if ((_thread != null) && _thread.IsAlive)
            {
                _stopped = true;
                _thread.Abort();
            }
        }

        private void working()
        {
            _finished = false;

            // Stop is checked between documents, so the remaining documents are skipped once Stop
            // is called.
            foreach (DownloadDocument doc in _list)
            {
                if (IsStopped)
                {
                    break;
                }
                _statusChanged(DownloadStatusEnum.FileDownloading, doc, "Download wird vorbereitet...");
                DownloadDocument(doc);
            }

            this._finished = true;
            // Completion is reported as Finished even when the loop ended early through Stop.
            this._downloadComplete(DownloadStatusEnum.Finished);
            this._thread = null;
        }


        private void DownloadDocument(DownloadDocument doc)
        {
            // The language parameter comes from the UI culture of the background thread running
            // this method, not from the thread that called Start.
            System.Net.WebRequest request = System.Net.HttpWebRequest.Create(ServerInformation.ScriptDownload + "?portal=" + _authInfo.Kanzlei + "&sessID=" + _authInfo.SessionId + "&docid=" + doc.ID + "&lang=" + System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);

            try
            {
                using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse())
                {
                    using (System.IO.Stream stream = response.GetResponseStream())
                    {
                        using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
                        {
                            Byte[] buffer = new byte[8192];
                            Int32 readed = 0;
                            Int32 readedAll = 0;

                            // Reads in 8 KB chunks and reports the running total after each chunk.
                            // For example, chunks of 8192, 8192 and 1000 bytes report totals of
                            // 8192, 16384 and 17384, shown with group separators.
                            while (null != stream && (readed = stream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                readedAll += readed;
                                memory.Write(buffer, 0, readed);

                                _statusChanged(DownloadStatusEnum.FileDownloading, doc,
                                    String.Format("Übertragen: " + readedAll.ToString("#,##0") + " Bytes"));
                            }

                            // Document is set only after the whole body has been read, so a failed
                            // transfer leaves it unchanged.
                            doc.Document = memory.ToArray();

                            memory.Flush();
                            memory.Close();

                            _statusChanged(DownloadStatusEnum.FileFinished, doc, "Datei wurde übertragen...");
                        }

                        if (null != stream)
                        {
                            stream.Flush();
                            stream.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported with a null document and the exception text. working then
                // carries on with the next document.
                _statusChanged(DownloadStatusEnum.Error, null, ex.ToString());
            }
        }

        /// <summary>
        /// Appends one multipart form-data field: the boundary line, a Content-Disposition header
        /// naming the field, an empty line, and then the value followed by a line break.
        /// </summary>
        private static void addParameter(StringBuilder header, string boundary, string key, string value)
        {
            header.Append("--" + boundary + "\r\n");
            header.Append("Content-Disposition: form-data; name=\"" + key + "\"" + "\r\n\r\n");
            header.Append(value + "\r\n");
        }
    }
}
