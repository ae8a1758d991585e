/*
 * Downloads one portal document over HTTP and appends its bytes to the DTSDownloadDokument passed
 * in. It can run on a BackgroundWorker, which reports status and completion through events, or it
 * can block the caller. Both paths check the stored AuthInfo and build the same query URL from the
 * server address, the script name, the portal ID, the session ID and the document ID. They then
 * read the response in chunks of up to 8192 bytes. In the asynchronous path, DoWork does the
 * transfer, ProgressChanged forwards status objects as StatusChanged, and RunWorkerCompleted turns
 * the outcome into a single DownloadComplete event.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Data.SqlClient;
using Vallalia.Connector;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Portal
{
    public class DTSDownloadManager
    {
#region Eigenschaften

        private AuthInfo auth;
        /// <summary>
        /// One worker serves every asynchronous download, so a second DownloadDocument call while a
        /// download is still running makes RunWorkerAsync throw InvalidOperationException.
        /// </summary>
        private BackgroundWorker bw;

#endregion

#region Ereignisse
        public event EventHandler<DownloadCompleteEventArgs> DownloadComplete;
        public event EventHandler<StatusEventArgs> StatusChanged;
#endregion

#region Konstruktoren
        /// <summary>
        /// The credentials are stored once, and DownloadDocument hands them to the worker each time
        /// it starts; progress reporting must be enabled or the ReportProgress calls in DoWork
        /// would throw.
        /// </summary>
        public DTSDownloadManager(AuthInfo auth)
        {
            this.auth = auth;
            bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged +=new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }


#endregion

#region Worker-Ereignissen
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the two-element array built by DownloadDocument, so index 0 must
            // stay the AuthInfo and index 1 the document.
            object[] param = (object[])e.Argument;
            AuthInfo auth = param[0] as AuthInfo;
            DTSDownloadDokument doc = (DTSDownloadDokument)param[1];

            // Exceptions thrown inside DoWork are not raised to the caller; the worker stores them
            // in the completed event's Error, which becomes an Error result carrying this message.
            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }

            string url = String.Format("{0}/{1}?portal={2}&sessID={3}&docid={4}", new object[]{ ServerStrings.Condir(), 
                                                                                  ServerStrings.download_script,
                                                                                  auth.PortalID,
                                                                                  auth.SessionID,
                                                                                  doc.DokumentID});

            // The percentages 30, 60 and 80 are fixed stage markers and do not measure how many
            // bytes have arrived.
            bw.ReportProgress(30, new StatusEventArgs(StatusEnum.RequestSend, "Anfrage wird an Portal gesendet"));
            WebRequest r = WebRequest.Create(url);
            bw.ReportProgress(60, new StatusEventArgs(StatusEnum.ResponseReading, "Antwort vom Portal wird gelesen"));
            // HTTP error statuses make GetResponse throw a WebException, which ends the work and
            // is reported as an Error.
            using (HttpWebResponse resp = (HttpWebResponse)r.GetResponse())
            {
                using (Stream respstreaq = resp.GetResponseStream())
                {
                    byte[] buffer = new byte[8192];

                    int totalbytes = 0;
                    int read = 0;
                    while ((read = respstreaq.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        totalbytes += read;
                        // A full read hands over the buffer itself, while a short read is copied
                        // into an array of exactly the bytes read. For example, if 20000 bytes
                        // arrive as reads of 8192, 8192 and 3616 bytes, the last AppendData call
                        // gets a 3616-byte array.
                        if (buffer.Length == read)
                        {
                            doc.AppendData(buffer);
                        }
                        else
                        {
                            byte[] data = new byte[read];
                            Array.Copy(buffer, 0, data, 0, read);
                            doc.AppendData(data);
                        }
                        // The running total is formatted with grouping separators, so 20000 shows
                        // as "20,000" in a culture that uses commas.
                        bw.ReportProgress(80, new StatusEventArgs(StatusEnum.ResponseReading, string.Format("Übertragen: " + totalbytes.ToString("#,##0") + " Bytes")));
                    }
                    respstreaq.Flush();
                    respstreaq.Close();
                }
            }
            // The result is the same document instance the caller passed in, now filled with the
            // downloaded data.
            e.Result = doc;
        }
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is StatusEventArgs)
            {
                OnStatusChanged(e.UserState as StatusEventArgs);
            }
        }
        /// <summary>
        /// Error is checked before Cancelled, so a failed run is reported with its exception
        /// message even if cancellation was also flagged.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DownloadCompleteEventArgs de;
            if (e.Error != null)
            {
                de = new DownloadCompleteEventArgs(ResponseEnum.Error, e.Error.Message, null);
            }
            else
            {
                if (e.Cancelled)
                {
                    de = new DownloadCompleteEventArgs(ResponseEnum.Error, "Vorgang durch Benutzer Abgebrochen", null);
                }
                else
                {
                    // On success the message is empty and the document is taken from the worker's
                    // Result.
                    de = new DownloadCompleteEventArgs(ResponseEnum.Ok, String.Empty, e.Result as DTSDownloadDokument);
                }
            }
            OnDownloadListComplete(de);
        }

#endregion

#region Methoden
        /// <summary>
        /// Returns at once; the filled document or the error arrives later through
        /// DownloadComplete.
        /// </summary>
        public void DownloadDocument(DTSDownloadDokument doc)
        {
            bw.RunWorkerAsync(new object[] { auth , doc});
        }
        /// <summary>
        /// Repeats the asynchronous transfer on the calling thread but raises no status events, and
        /// any exception goes straight to the caller.
        /// </summary>
        public DTSDownloadDokument DownloadDocumentSync(DTSDownloadDokument doc)
        {
            AuthInfo auth = this.auth;
            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }

            string url = String.Format("{0}/{1}?portal={2}&sessID={3}&docid={4}", new object[]{ ServerStrings.Condir(), 
                                                                                  ServerStrings.download_script,
                                                                                  auth.PortalID,
                                                                                  auth.SessionID,
                                                                                  doc.DokumentID});

            WebRequest r = WebRequest.Create(url);
            using (HttpWebResponse resp = (HttpWebResponse)r.GetResponse())
            {
                using (Stream respstreaq = resp.GetResponseStream())
                {
                    byte[] buffer = new byte[8192];

                    int totalbytes = 0;
                    int read = 0;
                    while ((read = respstreaq.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        totalbytes += read;
                        if (buffer.Length == read)
                        {
                            doc.AppendData(buffer);
                        }
                        else
                        {
                            byte[] data = new byte[read];
                            Array.Copy(buffer, 0, data, 0, read);
                            doc.AppendData(data);
                        }
                    }
                    respstreaq.Flush();
                    respstreaq.Close();
                }
            }
            return doc;
        }
#endregion

#region Geschützte Methoden
        /// <summary>
        /// Checking for null lets a status report pass silently when nobody has subscribed.
        /// </summary>
        protected void OnStatusChanged(StatusEventArgs e)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, e);
            }
        }
        /// <summary>
        /// Raises DownloadComplete for the single-document download.
        /// </summary>
        protected void OnDownloadListComplete(DownloadCompleteEventArgs e)
        {
            if (DownloadComplete != null)
            {
                DownloadComplete(this, e);
            }
        }

#endregion
    }


    /// <summary>
    /// Adds a list of documents to the response code and error message stored by the base class.
    /// </summary>
    public class DownloadListCompleteEventArgs : RequestCompleteEventArgs
    {
#region Eigenschaften

        List<DTSDownloadDokument> dtsdocs;
        public List<DTSDownloadDokument> DTSDokumente
        {
            get
            {
                return dtsdocs;
            }
            set
            {
                dtsdocs = value;
            }
        }

#endregion

#region Konstruktoren
        public DownloadListCompleteEventArgs(ResponseEnum response, string error, List<DTSDownloadDokument> docs)
            : base(response, error)
        {
            dtsdocs = docs;
        }
#endregion

#region Methoden
#endregion
    }
}
