/*
 * Uploads a local file to the portal's upload script as a multipart/form-data POST, either on a
 * BackgroundWorker (UploadKanzleiDocument, UploadMandantDocument) or on the caller's thread (the
 * Sync variants). Both paths build the same body: seven text fields, then a file part streamed
 * from disk in 8192-byte chunks, then a closing boundary, with Content-Length fixed beforehand
 * from the file size. The server reply is read as text; an empty reply means success and any other
 * text becomes an exception. On the background path, progress and outcome reach subscribers
 * through StatusChanged and UploadComplete, and DTSUploadDokument supplies path, name, extension
 * and category.
 */
namespace Vallalia.Kanzlei.Portal
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Text;
    using Vallalia.Common;
    using RequestHelper = Vallalia.Portal.Connection.RequestHelper;

    /// <summary>
    /// Schnittstelle für Prüffähige Dokumenten Transfer System
    /// </summary>
    public class DTSUploadManager
    {
        /// <summary>
        /// Event UploadComplete
        /// </summary>
        public event EventHandler<RequestCompleteEventArgs> UploadComplete;

        /// <summary>
        /// Anmeldung
        /// </summary>
        private AuthInfo auth;

        /// <summary>
        /// Hintergrundarbeit um die HTTP Kommunikation zu übertragen
        /// </summary>
        private BackgroundWorker bw;

        /// <summary>
        /// Erstellung eines neuen DTSUploadManager
        /// </summary>
        public DTSUploadManager(AuthInfo auth)
        {
            // One worker is created and reused, so starting a second background upload while one
            // is running makes RunWorkerAsync throw InvalidOperationException.
            this.auth = auth;
            this.bw = new BackgroundWorker();
            this.bw.WorkerReportsProgress = true;
            this.bw.WorkerSupportsCancellation = true;
            // DoWork runs on a thread-pool thread; ProgressChanged and RunWorkerCompleted are
            // raised through the synchronization context current at RunWorkerAsync, so a UI caller
            // gets StatusChanged and UploadComplete on its own thread.
            this.bw.DoWork += new DoWorkEventHandler(this.bw_DoWork);
            this.bw.ProgressChanged += new ProgressChangedEventHandler(this.bw_ProgressChanged);
            this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bw_RunWorkerCompleted);
        }

        /// <summary>
        /// Hintergrundarbeit
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The array is built by the background Upload methods in a fixed order (AuthInfo,
            // document, status string); the casts depend on that order.
            object[] args = e.Argument as object[];
            AuthInfo auth = args[0] as AuthInfo;
            DTSUploadDokument doc = (DTSUploadDokument)args[1];
            string status = args[2].ToString();
            // Read before the credential checks, so a missing file fails with
            // FileNotFoundException first; the length also feeds "filesize" and Content-Length, so
            // the file must not change size before it is streamed.
            long clientFileSize = new FileInfo(doc.Pfad).Length;

            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }

            if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }

            // The percentage is always 20; only the StatusEventArgs in UserState carries meaning
            // for subscribers.
            bw.ReportProgress(20, new StatusEventArgs(StatusEnum.RequestSend, "Datei wird für die Übertragung vorbereitet"));

            // Ten dashes plus the current tick count in hex, renewed per call; the multipart body
            // is split at this text, so it must not occur in field values or file content.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            StringBuilder requestBuilder = new StringBuilder();
            // Field names and order form the server contract: "art" is the category's integer
            // value, "status" is the string chosen by the calling public method.
            RequestHelper.addParameter(requestBuilder, boundary, "sessID", auth.SessionID);
            RequestHelper.addParameter(requestBuilder, boundary, "portal", auth.PortalID);
            RequestHelper.addParameter(requestBuilder, boundary, "extension", doc.Extension);
            RequestHelper.addParameter(requestBuilder, boundary, "art", ((int)doc.Kategorie).ToString());
            RequestHelper.addParameter(requestBuilder, boundary, "filename", doc.Dateiname);
            RequestHelper.addParameter(requestBuilder, boundary, "status", status);
            RequestHelper.addParameter(requestBuilder, boundary, "filesize", clientFileSize.ToString());
            // The file bytes follow directly after the blank line that ends these headers, so
            // pdata must end with "\r\n\r\n".
            requestBuilder.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; ");
            requestBuilder.Append("filename=\"" + doc.Dateiname + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");

            // Measured in UTF-8 bytes, not characters, because Content-Length counts bytes;
            // umlauts in the file name make pdata longer than the string.
            byte[] pdata = System.Text.Encoding.UTF8.GetBytes(requestBuilder.ToString());
            byte[] bfooter = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

            HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(string.Format("{0}/{1}", ServerStrings.Condir(), ServerStrings.upload_script));

            webReq.Method = "POST";
            webReq.ContentType = "multipart/form-data; boundary=" + boundary;
            // Must equal the bytes actually written below; e.g. a 250-byte prefix, a 20,000-byte
            // file and a 50-byte footer give 20,300, and HttpWebRequest raises an error if more or
            // fewer are written.
            webReq.ContentLength = pdata.Length + clientFileSize + bfooter.Length;
            webReq.ServicePoint.Expect100Continue = false;

            int completeWrite = 0;
            // FileShare.Delete lets others delete or rename the file while it is read, but not
            // open it for writing.
            using (FileStream fileReader = new FileStream(doc.Pfad, FileMode.Open, FileAccess.Read, FileShare.Delete))
            using (Stream stream = webReq.GetRequestStream())
            {
                try
                {
                    stream.Write(pdata, 0, pdata.Length);
                    byte[] buffer = new byte[8192];
                    int actRead = 0;
                    // Writes only actRead bytes per pass; a 20,000-byte file takes reads of 8192,
                    // 8192 and 3616 and reports 8,192, 16,384 and 20,000 bytes, grouped with the
                    // current culture's separator.
                    while ((actRead = fileReader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        stream.Write(buffer, 0, actRead);
                        completeWrite += actRead;
                        bw.ReportProgress(20, new StatusEventArgs(StatusEnum.RequestSend, "Datei wird übertragen: " + completeWrite.ToString("#,##0") + " Bytes"));
                    }
                    stream.Write(bfooter, 0, bfooter.Length);
                    stream.Flush();
                }
                catch (Exception ex)
                {
                    // UploadComplete shows only this wrapper's message; the original cause
                    // survives only as InnerException.
                    throw new Exception("Fehler beim Hochladen der Datei", ex);
                }

                fileReader.Flush();
                fileReader.Close();
            }

            bw.ReportProgress(20, new StatusEventArgs(StatusEnum.ResponseWait, "Übertragung abgeschlossen. Auf Antwort wird gewartet."));

            string response = string.Empty;
            try
            {
                // GetResponse also throws WebException for HTTP error statuses, which the catch
                // below wraps.
                using (HttpWebResponse webRes = (HttpWebResponse)webReq.GetResponse())
                {
                    // The reply is decoded as UTF-8.
                    using (StreamReader reader = new StreamReader(webRes.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        response = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Fehler beim Auslesen der Antwort", ex);
            }

            // A reply starting with "FEHLER:" in any letter case is a server error with the
            // seven-character prefix cut off, so "FEHLER:Sitzung abgelaufen" throws "Sitzung
            // abgelaufen"; exactly "FEHLER:" fails the length test and is thrown whole below.
            if (response.Length > 7 &&
               response.StartsWith("FEHLER:",
               StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception(response.Substring(7, response.Length - 7));
            }
            else
            {
                // Only an empty reply counts as success; any other text is thrown as the message.
                if (response.Length > 0)
                {
                    throw new Exception(response);
                }
            }
        }

        /// <summary>
        /// Hintergrundprogressänderung
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is StatusEventArgs)
            {
                this.OnStatusChanged(e.UserState as StatusEventArgs);
            }
        }

        /// <summary>
        /// Beendung der Hintergrundarbeit
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RequestCompleteEventArgs re;
            // Error is tested before Cancelled, so a failed run reports its exception message;
            // only success carries ResponseEnum.Ok and an empty message.
            if (e.Error != null)
            {
                re = new RequestCompleteEventArgs(ResponseEnum.Error, e.Error.Message);
            }
            else if (e.Cancelled)
            {
                re = new RequestCompleteEventArgs(ResponseEnum.Error, "Vorgang durch Benutzer Abgebrochen");
            }
            else
            {
                re = new RequestCompleteEventArgs(ResponseEnum.Ok, string.Empty);
            }

            // Raises UploadComplete with the mapped result.
            this.OnDownloadListComplete(re);
        }

        /// <summary>
        /// Dokument hochladen
        /// </summary>
        public void UploadKanzleiDocument(DTSUploadDokument doc)
        {
            // Returns at once; the Kanzlei methods send status "0", the Mandant methods "3",
            // otherwise all four build the same request.
            bw.RunWorkerAsync(new object[] { auth, doc, "0" });
        }

        /// <summary>
        /// Dokument hochladen
        /// </summary>
        public void UploadMandantDocument(DTSUploadDokument doc)
        {
            bw.RunWorkerAsync(new object[] { auth, doc, "3" });
        }

        /// <summary>
        /// Dokument hochladen
        /// </summary>
        public void UploadKanzleiDocumentSync(DTSUploadDokument doc)
        {
            // Runs on the calling thread and raises neither StatusChanged nor UploadComplete;
            // failures reach the caller directly as exceptions.
            this.UploadDoc(this.auth, doc, "0");
        }

        /// <summary>
        /// Dokument hochladen
        /// </summary>
        public void UploadMandantDocumentSync(DTSUploadDokument doc)
        {
            this.UploadDoc(this.auth, doc, "3");
        }

        /// <summary>
        /// Dokument hochladen
        /// </summary>
        private void UploadDoc(AuthInfo auth, DTSUploadDokument doc, string status)
        {
            // Same request as bw_DoWork without progress reports; a change to the field list has
            // to be made in both.
            long clientFileSize = new FileInfo(doc.Pfad).Length;

            if (auth == null)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }

            if (auth.SessionID.Length <= 0)
            {
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            }

            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            StringBuilder requestBuilder = new StringBuilder();
            RequestHelper.addParameter(requestBuilder, boundary, "sessID", auth.SessionID);
            RequestHelper.addParameter(requestBuilder, boundary, "portal", auth.PortalID);
            RequestHelper.addParameter(requestBuilder, boundary, "extension", doc.Extension);
            RequestHelper.addParameter(requestBuilder, boundary, "art", ((int)doc.Kategorie).ToString());
            RequestHelper.addParameter(requestBuilder, boundary, "filename", doc.Dateiname);
            RequestHelper.addParameter(requestBuilder, boundary, "status", status);
            RequestHelper.addParameter(requestBuilder, boundary, "filesize", clientFileSize.ToString());
            requestBuilder.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; ");
            requestBuilder.Append("filename=\"" + doc.Dateiname + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");

            byte[] pdata = System.Text.Encoding.UTF8.GetBytes(requestBuilder.ToString());
            byte[] bfooter = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

            HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(string.Format("{0}/{1}", ServerStrings.Condir(), ServerStrings.upload_script));

            webReq.Method = "POST";
            webReq.ContentType = "multipart/form-data; boundary=" + boundary;
            webReq.ContentLength = pdata.Length + clientFileSize + bfooter.Length;
            webReq.ServicePoint.Expect100Continue = false;

            int completeWrite = 0;
            using (FileStream fileReader = new FileStream(doc.Pfad, FileMode.Open, FileAccess.Read, FileShare.Delete))
            using (Stream stream = webReq.GetRequestStream())
            {
                try
                {
                    stream.Write(pdata, 0, pdata.Length);
                    byte[] buffer = new byte[8192];
                    int actRead = 0;
                    while ((actRead = fileReader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        stream.Write(buffer, 0, actRead);
                        completeWrite += actRead;
                    }
                    stream.Write(bfooter, 0, bfooter.Length);
                    stream.Flush();
                }
                catch
                {
                    throw new Exception("Fehler beim Hochladen der Datei");
                }

                fileReader.Flush();
                fileReader.Close();
            }

            string response = string.Empty;
            try
            {
                using (HttpWebResponse webRes = (HttpWebResponse)webReq.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(webRes.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        response = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Fehler beim Auslesen der Antwort", e);
            }

            if (response.Length > 7 &&
               response.StartsWith("FEHLER:",
               StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception(response.Substring(7, response.Length - 7));
            }
            else
            {
                if (response.Length > 0)
                {
                    throw new Exception(response);
                }
            }
        }

        /// <summary>
        /// Statusevent auslösen
        /// </summary>
        /// <param name="e">Argument</param>
        protected void OnStatusChanged(StatusEventArgs e)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, e);
            }
        }

        /// <summary>
        /// Event StatusChanged
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusChanged;

        /// <summary>
        /// Uploadevent auslösen
        /// </summary>
        /// <param name="e">Argument</param>
        protected void OnDownloadListComplete(RequestCompleteEventArgs e)
        {
            if (UploadComplete != null)
            {
                UploadComplete(this, e);
            }
        }
    }

    /// <summary>
    /// Uploadobjekt
    /// </summary>
    public class DTSUploadDokument
    {
        private DTSKategorie cat;
        private string file;

        /// <summary>
        /// Pfad zur Datei
        /// </summary>
        public string Pfad
        {
            get
            {
                return file;
            }
        }

        /// <summary>
        /// Dateiname
        /// </summary>
        public string Dateiname
        {
            get
            {
                // Part after the last directory separator, e.g. "C:\Belege\rechnung.pdf" gives
                // "rechnung.pdf"; sent as both the "filename" field and the file part's name.
                return Path.GetFileName(file);
            }
        }

        /// <summary>
        /// Kategorie
        /// </summary>
        public DTSKategorie Kategorie
        {
            get { return cat; }
            set { cat = value; }
        }

        /// <summary>
        /// Dateierweiterung
        /// </summary>
        public string Extension
        {
            get
            {
                // Includes the leading dot, e.g. ".pdf"; a path without extension yields an empty
                // string.
                return Path.GetExtension(file);
            }
        }

        /// <summary>
        /// Erstellung eines neuen DTSUploadDokument
        /// </summary>
        /// <param name="dateiname">Vollständiger Pfad zur Datei</param>
        public DTSUploadDokument(DTSKategorie kategorie, string dateiname)
        {
            // The path is stored as given; it is first touched when an upload reads the file
            // length.
            cat = kategorie;
            file = dateiname;
        }
    }
}
