/*
 * Holds a document record for the DTS/FIBDK portal and a download manager that the Obsolete(…,
 * true) attributes make a compile error to reference. DtsFibdkDokument carries metadata such as
 * id, type, client number, file names, date and status. It also holds file bytes that AppendData
 * grows chunk by chunk. The manager authenticates with an AuthInfo and requests a document by id
 * from the portal. It reads the response in 8 KB chunks and appends each chunk to a
 * DTSDownloadDokument. That runs either on a BackgroundWorker, which reports progress and
 * completion through events, or synchronously.
 */
using System;
using System.Net;
using System.IO;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Portal
{
    /// <summary>
    /// Plain data holder with no validation; every field can also be set through its property after
    /// construction.
    /// </summary>
    public class DtsFibdkDokument
    {
        int _id;
        int _art;
        int _mandNr;
        string _filename;
        string _fullfilename;
        int _filesize;
        DateTime _dateiDatum;
        int _status;


        /// <summary>
        /// Converts the local document type enum to its integer value and delegates to the integer
        /// constructor.
        /// </summary>
        public DtsFibdkDokument(DokumentZuordnung.DokumentenArten localDocType, string filename, DateTime datum, int docId, int status)
            : this ((int) localDocType, filename, datum, docId, status)
        {
        }

        public DtsFibdkDokument(int art, string filename, DateTime datum, int docId, int status)
        {
            Art = art;
            _filename = filename;
            // Both names start as the same string; only the path constructor below derives a short
            // name from a full path.
            _fullfilename = _filename;
            _dateiDatum = datum;
            _id = docId;
            _status = status;
        }

        /// <summary>
        /// Path-based constructor: the id, date, status and client number keep their defaults (0,
        /// DateTime.MinValue, 0, 0).
        /// </summary>
        public DtsFibdkDokument(DokumentZuordnung.DokumentenArten art, string filename)
        {
            _art = (int) art;
            _fullfilename = filename;
            // Path.GetFileName keeps only the part after the last directory separator, so
            // "C:\\Daten\\beleg.pdf" gives "beleg.pdf".
            _filename = System.IO.Path.GetFileName(_fullfilename);
        }

        public DtsFibdkDokument()
        {

        }


        /// <summary>
        /// Starts as an empty array rather than null, so the first AppendData call and reads of
        /// BinaryData work on a new instance.
        /// </summary>
        byte[] filecontent = new byte[0];
        /// <summary>
        /// Builds a new array of the combined length and copies old then new bytes into it. With
        /// 8192 bytes stored and 100 appended, the result is 8292 bytes with the new data at offset
        /// 8192. Each call copies everything held so far.
        /// </summary>
        internal void AppendData(byte[] data)
        {
            int cnt = filecontent.Length;
            int newcnt = data.Length;
            byte[] newcontent = new byte[cnt + newcnt];
            // The copy is skipped while nothing is stored yet; a zero-length copy would also be
            // harmless.
            if (cnt != 0)
                System.Array.Copy(filecontent, 0, newcontent, 0, cnt);
            System.Array.Copy(data, 0, newcontent, cnt, newcnt);
            filecontent = newcontent;
        }

        public byte[] BinaryData
        {
            get { return filecontent; }
            // Replaces the content without copying. A null value here makes a later AppendData
            // throw, because it reads filecontent.Length.
            set { filecontent = value; }
        }

        public int DokumentID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Art
        {
            get { return _art; }
            set { _art = value; }
        }

        public int MandNr
        {
            get { return _mandNr; }
            set { _mandNr = value; }
        }

        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public string FullFilename
        {
            get { return _fullfilename; }
            set { _fullfilename = value; }
        }

        public int Filesize
        {
            get { return _filesize; }
            set { _filesize = value; }
        }

        public DateTime DateiDatum
        {
            get { return _dateiDatum; }
            set { _dateiDatum = value; }
        }

        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }

    /// <summary>
    /// With the error flag set to true, any code that references this type fails to compile; the
    /// members carry the same attribute.
    /// </summary>
    [Obsolete("NICHT MEHR VERWENDEN!", true)]
    public class DtsFibdkDownloadManager
    {
        AuthInfo auth;
        BackgroundWorker bw;

        public event EventHandler<DownloadCompleteEventArgs> DownloadComplete;
        public event EventHandler<StatusEventArgs> StatusChanged;

        [Obsolete("NICHT MEHR VERWENDEN!", true)]
        public DtsFibdkDownloadManager(AuthInfo auth)
        {
            this.auth = auth;

            // Same worker setup as ClearingManager: reporting is needed for the ReportProgress
            // calls in bw_DoWork.
            bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        /// <summary>
        /// Worker-thread body: slot [0] holds the AuthInfo and slot [1] the document whose
        /// DokumentID picks the file; bytes are appended to that same object, which becomes the
        /// result.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Informationen aus Parameter abholen
            Object[] uParams = e.Argument as object[];
            AuthInfo auth = uParams[0] as AuthInfo;
            // A direct cast, so a wrong type in slot [1] throws InvalidCastException, which
            // reaches subscribers as e.Error.
            DTSDownloadDokument dok = (DTSDownloadDokument) uParams[1];

            #region Authentifizieung prüfen
            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            else if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            #endregion


            // URL für Anfrage generieren
            #region URL Generieren
            string url =
                        String.Format("{0}/{1}?portal={2}&sessID={3}&docid={4}",
                            ServerStrings.CondirDtsFibdk(), ServerStrings.dts_delete_script,
                            auth.PortalID, auth.SessionID, dok.DokumentID);
            #endregion

            // Anfrage an Portal senden
            bw.ReportProgress(30, new StatusEventArgs(StatusEnum.RequestSend, "Anfrage wird an Portal gesendet"));
            // Only the request is created here; the call to the portal happens at GetResponse
            // below.
            WebRequest webreq = WebRequest.Create(url);

            // Antwort von Portal empfangen
            bw.ReportProgress(60, new StatusEventArgs(StatusEnum.ResponseReading, "Antwort vom Portal wird gelesen"));

            #region Antwort auswerten
            // totalBytes sums the bytes read so far for the progress text; readedBytes holds the
            // size of the latest chunk.
            int totalBytes = 0, readedBytes = 0;

            using (HttpWebResponse webres = (HttpWebResponse)webreq.GetResponse ())
            {
                using (System.IO.Stream webStream = webres.GetResponseStream ())
                {
                    byte[] buffer = new byte[8192]; // 8 K Buffer
                    // Read returns 0 only at the end of the stream, and a chunk can be shorter
                    // than the buffer even before the end.
                    while ((readedBytes = webStream.Read (buffer, 0, buffer.Length)) > 0)
                    {
                        totalBytes += readedBytes;

                        // Hinzufügen
                        if (buffer.Length == readedBytes)
                        {
                            dok.AppendData (buffer);
                        }
                        else
                        {
                            // For a short read only the first readedBytes bytes are valid, so they
                            // are copied into an array of exactly that size. This keeps stale
                            // bytes from a previous chunk out of the document.
                            byte[] newBuffer = new byte[readedBytes];
                            System.Array.Copy (buffer, 0, newBuffer, 0, readedBytes);

                            dok.AppendData (newBuffer);
                        }

                        // Sent after every chunk, with the running total formatted with group
                        // separators, for example 16384 as "16,384" or "16.384" depending on the
                        // culture.
                        bw.ReportProgress(80, 
                            new StatusEventArgs(StatusEnum.ResponseReading, 
                                String.Format("Übertragen: " + totalBytes.ToString ("#,##0") + " Bytes")));
                    }

                    webStream.Flush ();
                    webStream.Close ();
                }
            }
            #endregion

            // Passed to bw_RunWorkerCompleted, which reads it back with an as-cast.
            e.Result = dok;
        }

        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Type check before forwarding, so a progress report without StatusEventArgs raises no
            // StatusChanged event.
            if (e.UserState is StatusEventArgs)
            {
                OnStatusChanged(e.UserState as StatusEventArgs);
            }
        }

        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DownloadCompleteEventArgs args;

            if (e.Error != null)
            {
                // Failure and cancellation both report ResponseEnum.Error with a null document, so
                // handlers must check the status before using it.
                args = new DownloadCompleteEventArgs(ResponseEnum.Error, e.Error.Message, null);
            }
            else if (e.Cancelled)
            {
                args = new DownloadCompleteEventArgs(ResponseEnum.Error, "Vorgang durch Benutzer Abgebrochen", null);
            }
            else
            {
                args = new DownloadCompleteEventArgs(ResponseEnum.Ok, String.Empty, e.Result as DTSDownloadDokument);
            }

            OnDownloadListComplete(args);
        }

        [Obsolete("NICHT MEHR VERWENDEN!", true)]
        public void DownloadDocument(DTSDownloadDokument doc)
        {
            // The same BackgroundWorker is reused, so a second call while a download is still
            // running throws InvalidOperationException.
            bw.RunWorkerAsync(new object[] { auth, doc });
        }

        /// <summary>
        /// Blocking form of bw_DoWork with the same URL, credential checks and chunk handling, but
        /// without progress reports. The bytes are appended to the passed document, which is also
        /// returned.
        /// </summary>
        [Obsolete("NICHT MEHR VERWENDEN!", true)]
        public DTSDownloadDokument DownloadDocumentSync(DTSDownloadDokument doc)
        {
            #region Authentifizieung prüfen
            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            else if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            #endregion

            #region Antwort auswerten
            // The request is built and sent inline; the HTTP response and its stream are disposed
            // when the using blocks end.
            using (HttpWebResponse webres = (HttpWebResponse)WebRequest.Create(
                String.Format("{0}/{1}?portal={2}&sessID={3}&docid={4}",
                            ServerStrings.CondirDtsFibdk(), ServerStrings.dts_delete_script,
                            auth.PortalID, auth.SessionID, doc.DokumentID)).GetResponse ())
            {
                using (System.IO.Stream webStream = webres.GetResponseStream ())
                {
                    byte[] buffer = new byte[8192]; // 8 K Buffer
                    int totalBytes = 0, readedBytes = 0;
                    while ((readedBytes = webStream.Read (buffer, 0, buffer.Length)) > 0)
                    {
                        totalBytes += readedBytes;

                        // Hinzufügen
                        if (buffer.Length == readedBytes)
                        {
                            doc.AppendData (buffer);
                        }
                        else
                        {
                            byte[] newBuffer = new byte[readedBytes];
                            System.Array.Copy (buffer, 0, newBuffer, 0, readedBytes);

                            doc.AppendData (newBuffer);
                        }
                    }

                    webStream.Flush();
                    webStream.Close();
                }
            }
            #endregion

            return doc;
        }

        /// <summary>
        /// Requests the document list filtered by the given status string, which goes into the
        /// query unencoded. It reads the reply stream to its end, stores no bytes and returns
        /// nothing.
        /// </summary>
        [Obsolete("NICHT MEHR VERWENDEN!", true)]
        public void GetDocumentListSync(string status)
        {
            #region Authentifizieung prüfen
            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            else if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }
            #endregion

            // URL für Anfrage generieren
            #region URL Generieren
            string url =
                        String.Format("{0}/{1}?portal={2}&sessID={3}&status={4}",
                            ServerStrings.CondirDtsFibdk(), ServerStrings.dts_availabledocs_script,
                            auth.PortalID, auth.SessionID, status);
            #endregion

            #region Antwort auswerten
            // Errors from the request or a non-success HTTP status surface as exceptions thrown by
            // GetResponse to the caller.
            using (HttpWebResponse webres = (HttpWebResponse)WebRequest.Create(url).GetResponse ())
            {
                using (System.IO.Stream webStream = webres.GetResponseStream ())
                {
                    byte[] buffer = new byte[8192]; // 8 K Buffer
                    int totalBytes = 0, readedBytes = 0;
                    while ((readedBytes = webStream.Read (buffer, 0, buffer.Length)) > 0)
                    {
                        totalBytes += readedBytes;

                        // Hinzufügen
                        if (buffer.Length != readedBytes)
                        {
                            byte[] newBuffer = new byte[readedBytes];
                            System.Array.Copy (buffer, 0, newBuffer, 0, readedBytes);
                        }
                    }

                    webStream.Flush ();
                    webStream.Close ();
                }
            }
            #endregion
        }

        /// <summary>
        /// The null check skips raising the event when there are no subscribers.
        /// </summary>
        protected void OnStatusChanged(StatusEventArgs e)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, e);
            }
        }

        protected void OnDownloadListComplete(DownloadCompleteEventArgs e)
        {
            if (DownloadComplete != null)
            {
                DownloadComplete(this, e);
            }
        }
    }
}
