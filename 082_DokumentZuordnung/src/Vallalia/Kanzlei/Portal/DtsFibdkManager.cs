/*
 * Exchanges documents with the address from ServerStrings.CondirDtsFibdk(): listing available
 * documents, downloading one, setting its status, uploading and deleting. Every public call runs
 * synchronously, the instance holds no data besides its events, and the data calls take
 * kanzleiGuid and mdnr as parameters, so they can be made in any order. Requests go either as
 * hand-built multipart/form-data through HttpWebRequest or as url-encoded forms through WebClient,
 * and each data call sets istTestBereich from whether the composed URL contains "/v2/". Server
 * errors arrive as text beginning with "FEHLER:" and are turned into exceptions; documents come
 * back as DtsFibdkDokument objects.
 */
namespace Vallalia.Kanzlei.Portal
{
    using Vallalia.Common;
    using RequestHelper = Vallalia.Portal.Connection.RequestHelper;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Schnittstelle für Prüffähige Dokumenten Transfer System
    /// </summary>
    public class DtsFibdkManager
    {
        /// <summary>
        /// Erstellung eines neuen DtsFibdkManager
        /// </summary>
        public DtsFibdkManager()
        {
        }

        /// <summary>
        /// Erstellung eines neuen DtsFibdkManager
        /// </summary>
        [Obsolete("NICHT MEHR VERWENDEN!", true)]
        public DtsFibdkManager(AuthInfo auth)
        {
        }

        /// <summary>
        /// Dokument löschen
        /// </summary>
        public void DeleteDoc(DtsFibdkDokument doc, string kanzleiGuid, string mdnr, out bool istTestBereich)
        {
            // Tick count in hex, renewed per call; it must not occur inside any field value.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            StringBuilder requestBuilder = new StringBuilder();
            // The document is picked by guid, mdnr, id and art; this call names the identifier
            // field "id", the download calls name it "docid".
            RequestHelper.addParameter(requestBuilder, boundary, "guid", kanzleiGuid);
            RequestHelper.addParameter(requestBuilder, boundary, "mdnr", mdnr);
            RequestHelper.addParameter(requestBuilder, boundary, "id", doc.DokumentID.ToString());
            RequestHelper.addParameter(requestBuilder, boundary, "art", doc.Art.ToString());

            requestBuilder.Append("--" + boundary + "\r\nContent-Disposition: form-data; ");
            requestBuilder.Append("\r\nContent-Type: application/octet-stream\r\n\r\n");

            // Both parts are encoded as UTF-8 so their byte counts can be summed for
            // Content-Length.
            byte[] pdata = System.Text.Encoding.UTF8.GetBytes(requestBuilder.ToString());
            byte[] bfooter = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

            string request = string.Format("{0}/{1}", ServerStrings.CondirDtsFibdk(), ServerStrings.dts_delete_script);
            // True when the composed URL contains "/v2/"; it depends only on the configured
            // address, not on the server's reply.
            istTestBereich = request.Contains("/v2/");

            HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(request);

            istTestBereich = request.Contains("/v2/");

            webReq.Method = "POST";
            webReq.ContentType = "multipart/form-data; boundary=" + boundary;
            // No file bytes follow, so the length is just prefix plus footer in UTF-8 bytes.
            webReq.ContentLength = pdata.Length + bfooter.Length;
            webReq.ServicePoint.Expect100Continue = false;

            using (Stream stream = webReq.GetRequestStream())
            {
                try
                {
                    stream.Write(pdata, 0, pdata.Length);
                    stream.Write(bfooter, 0, bfooter.Length);
                    stream.Flush();
                }
                catch (Exception ex)
                {
                    throw new Exception("Fehler beim Löschen der Datei", ex);
                }
            }

            string response = string.Empty;
            try
            {
                using (HttpWebResponse webRes = (HttpWebResponse)webReq.GetResponse())
                {
                    // Decoded with StreamReader's default, UTF-8 with byte-order-mark detection.
                    using (StreamReader reader = new StreamReader(webRes.GetResponseStream()))
                    {
                        response = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Fehler beim Auslesen der Antwort (Löschen der Datei)", e);
            }

            // Case-insensitive "FEHLER:" prefix; the text after the seven characters becomes the
            // message, e.g. "FEHLER:Nicht gefunden" throws "Nicht gefunden".
            if (response.Length > 7 &&
               response.StartsWith("FEHLER:",
               StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception(response.Substring(7, response.Length - 7));
            }
            else
            {
                // Success is an empty reply, "1", or any text int.TryParse accepts, such as "0" or
                // "42" with surrounding whitespace; anything else, e.g. "OK", is thrown as the
                // message.
                if (response != "1" && response.Length > 0)
                {
                    int r = 0;
                    if (!int.TryParse(response, out r))
                    {
                        throw new Exception(response);
                    }
                }
            }
        }

        /// <summary>
        /// Dokument herunterladen
        /// </summary>
        public DtsFibdkDokument DownloadDocumentSync(DtsFibdkDokument doc, string kanzleiGuid, string mdnr, out bool istTestBereich)
        {
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            StringBuilder requestBuilder = new StringBuilder();
            RequestHelper.addParameter(requestBuilder, boundary, "guid", kanzleiGuid);
            RequestHelper.addParameter(requestBuilder, boundary, "mdnr", mdnr);
            // The file part that follows carries headers only; the request sends no file content.
            RequestHelper.addParameter(requestBuilder, boundary, "docid", doc.DokumentID.ToString());

            requestBuilder.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; ");
            requestBuilder.Append("filename=\"" + doc.Filename + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");

            byte[] pdata = System.Text.Encoding.UTF8.GetBytes(requestBuilder.ToString());
            byte[] bfooter = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

            // Same base address and "/v2/" test as the other calls, only the script differs.
            string request = string.Format("{0}/{1}", ServerStrings.CondirDtsFibdk(), ServerStrings.dts_download_script);
            istTestBereich = request.Contains("/v2/");

            HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(request);

            webReq.Method = "POST";
            webReq.ContentType = "multipart/form-data; boundary=" + boundary;
            // Covers prefix and footer only, since no file bytes are sent.
            webReq.ContentLength = pdata.Length + bfooter.Length;
            webReq.ServicePoint.Expect100Continue = false;

            using (Stream stream = webReq.GetRequestStream())
            {
                try
                {
                    stream.Write(pdata, 0, pdata.Length);
                    stream.Write(bfooter, 0, bfooter.Length);
                    stream.Flush();
                }
                catch (Exception ex)
                {
                    throw new Exception("Fehler beim Anfordern des Dokuments", ex);
                }
            }

            string response = string.Empty;
            try
            {
                // The body is kept as raw bytes, not text, so binary documents arrive unchanged.
                using (HttpWebResponse webRes = (HttpWebResponse)webReq.GetResponse())
                {
                    using (Stream reader = webRes.GetResponseStream())
                    {
                        byte[] buffer = new byte[8192];
                        int completeRead = 0;
                        int actRead = 0;
                        // Chunks of up to 8192 bytes go to doc.AppendData; a full chunk is passed
                        // as the buffer itself, a short one is copied into an array of exactly
                        // actRead bytes so stale bytes from an earlier read are not added. A
                        // 10,000-byte body gives one full 8192 chunk and a 1808-byte copy.
                        while ((actRead = reader.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            completeRead += actRead;
                            if (buffer.Length == actRead)
                            {
                                doc.AppendData(buffer);
                            }
                            else
                            {
                                byte[] temp = new byte[actRead];
                                Array.Copy(buffer, 0, temp, 0, actRead);
                                doc.AppendData(temp);
                            }
                        }
                        reader.Flush();
                        reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Fehler beim Herunterladen des Dokuments", e);
            }

            // Only the first eight bytes are decoded to test for the error marker, so a large
            // binary download is not decoded whole; bodies of eight bytes or fewer are decoded as
            // they are. The decoding uses Encoding.Default, not UTF-8.
            if (doc.BinaryData.Length > 8)
            {
                byte[] bTemp = new byte[8];
                Array.Copy(doc.BinaryData, bTemp, 8);
                response = System.Text.Encoding.Default.GetString(bTemp);
            }
            else
            {
                response = System.Text.Encoding.Default.GetString(doc.BinaryData);
            }

            if (response.Length > 7 &&
               response.StartsWith("FEHLER:",
               StringComparison.CurrentCultureIgnoreCase))
            {
                // The whole body is decoded again for the message, since the eight bytes hold only
                // the prefix and one more character; "FEHLER:Kein Zugriff" throws "Kein Zugriff".
                response = System.Text.Encoding.Default.GetString(doc.BinaryData);
                throw new Exception(response.Substring(7, response.Length - 7));
            }

            // Returns the object passed in, now holding the downloaded bytes.
            return doc;
        }

        /// <summary>
        /// Dokument herunterladen
        /// </summary>
        public DtsFibdkDokument DownloadDocumentSyncClient(DtsFibdkDokument doc, string kanzleiGuid, string mdnr, out bool istTestBereich)
        {
            // Same download as DownloadDocumentSync but as a url-encoded WebClient POST; the whole
            // reply is held in memory and assigned to doc.BinaryData instead of appended.
            string request = string.Format("{0}/{1}", ServerStrings.CondirDtsFibdk(), ServerStrings.dts_download_script);
            istTestBereich = request.Contains("/v2/");
            using (WebClient client = new WebClient())
            {
                System.Collections.Specialized.NameValueCollection nameValueCollection = new System.Collections.Specialized.NameValueCollection();
                nameValueCollection["guid"] = kanzleiGuid;
                nameValueCollection["mdnr"] = mdnr;
                nameValueCollection["docid"] = doc.DokumentID.ToString();
                // WebClient throws WebException for HTTP error statuses; it is not wrapped here as
                // on the HttpWebRequest paths.
                doc.BinaryData = client.UploadValues(request, "POST", nameValueCollection);
            }

            string response = string.Empty;

            if (doc.BinaryData.Length > 8)
            {
                byte[] bTemp = new byte[8];
                Array.Copy(doc.BinaryData, bTemp, 8);
                response = System.Text.Encoding.Default.GetString(bTemp);
            }
            else
            {
                response = System.Text.Encoding.Default.GetString(doc.BinaryData);
            }

            if (response.Length > 7 &&
               response.StartsWith("FEHLER:",
               StringComparison.CurrentCultureIgnoreCase))
            {
                response = System.Text.Encoding.Default.GetString(doc.BinaryData);
                throw new Exception(response.Substring(7, response.Length - 7));
            }

            return doc;
        }

        /// <summary>
        /// Setze Status auf "Heruntergeladen" (lesend)
        /// </summary>
        public bool SetDocumentDownloaded(int dokumentId, string kanzleiGuid, string mdnr, string status, out bool istTestBereich)
        {
            byte[] responseBytes = null;
            // Posts guid, mdnr, docid and status as a url-encoded form; the reply is checked only
            // for the "FEHLER:" prefix, any other content is ignored.
            string request = string.Format("{0}/{1}", ServerStrings.CondirDtsFibdk(), ServerStrings.dts_download_status_script);
            istTestBereich = request.Contains("/v2/");
            using (WebClient client = new WebClient())
            {
                System.Collections.Specialized.NameValueCollection nameValueCollection = new System.Collections.Specialized.NameValueCollection();
                nameValueCollection["guid"] = kanzleiGuid;
                nameValueCollection["mdnr"] = mdnr;
                nameValueCollection["docid"] = dokumentId.ToString();
                nameValueCollection["status"] = status;
                responseBytes = client.UploadValues(request, "POST", nameValueCollection);
            }

            bool result = true;
            string response = string.Empty;

            if (responseBytes.Length > 8)
            {
                byte[] bTemp = new byte[8];
                Array.Copy(responseBytes, bTemp, 8);
                response = System.Text.Encoding.Default.GetString(bTemp);
            }
            else
            {
                response = System.Text.Encoding.Default.GetString(responseBytes);
            }

            if (response.Length > 7 &&
               response.StartsWith("FEHLER:",
               StringComparison.CurrentCultureIgnoreCase))
            {
                response = System.Text.Encoding.Default.GetString(responseBytes);
                result = false;
                throw new Exception(response.Substring(7, response.Length - 7));
            }

            // Returns true whenever it returns; a server error arrives as an exception, not as
            // false.
            return result;
        }

        /// <summary>
        /// Dokument hochladen
        /// </summary>
        public void UploadDoc(DtsFibdkDokument doc, string status, string kanzleiGuid, string mdnr, out bool istTestBereich)
        {
            // FileInfo.Length throws FileNotFoundException if FullFilename does not exist, before
            // any network work; fileSize also sets Content-Length, so the file must keep its size
            // until sent.
            FileInfo fInfo = new FileInfo(doc.FullFilename);
            long fileSize = fInfo.Length;
            string ext = fInfo.Extension;
            string mimeType = string.Empty;
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            StringBuilder requestBuilder = new StringBuilder();
            RequestHelper.addParameter(requestBuilder, boundary, "guid", kanzleiGuid);
            RequestHelper.addParameter(requestBuilder, boundary, "mdnr", mdnr);
            RequestHelper.addParameter(requestBuilder, boundary, "filesize", fileSize.ToString());
            RequestHelper.addParameter(requestBuilder, boundary, "art", doc.Art.ToString());

            // Results longer than 50 characters are replaced: by the Excel type when the name
            // contains ".xls" in any case (".xlsx" too), otherwise by application/octet-stream.
            // E.g. "Bilanz.XLSX" with a 60-character result sends "application/vnd.ms-excel";
            // results of 50 characters or fewer are sent as they are.
            mimeType = Vallalia.Common.Tools.GetMimeTypeInfo(doc.Filename);
            if (mimeType.Length > 50 && doc.Filename.ToLower().Contains(".xls"))
            {
                mimeType = "application/vnd.ms-excel";
            }

            if (mimeType.Length > 50)
            {
                mimeType = "application/octet-stream";
            }

            RequestHelper.addParameter(requestBuilder, boundary, "filetype", mimeType);
            // ext comes from FileInfo.Extension and includes the dot, e.g. ".pdf"; "filename" and
            // the file part use doc.Filename, while the bytes are read from doc.FullFilename.
            RequestHelper.addParameter(requestBuilder, boundary, "extension", ext);
            RequestHelper.addParameter(requestBuilder, boundary, "filename", doc.Filename);
            RequestHelper.addParameter(requestBuilder, boundary, "status", status);

            requestBuilder.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; ");
            requestBuilder.Append("filename=\"" + doc.Filename + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");

            byte[] pdata = System.Text.Encoding.UTF8.GetBytes(requestBuilder.ToString());
            byte[] bfooter = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

            string request = string.Format("{0}/{1}", ServerStrings.CondirDtsFibdk(), ServerStrings.dts_upload_script);
            istTestBereich = request.Contains("/v2/");

            HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(request);
            webReq.Method = "POST";
            webReq.ContentType = "multipart/form-data; boundary=" + boundary;
            // Must equal the bytes written below; e.g. a 400-byte prefix, a 1,000,000-byte file
            // and a 50-byte footer give 1,000,450.
            webReq.ContentLength = pdata.Length + fileSize + bfooter.Length;
            webReq.ServicePoint.Expect100Continue = false;

            int completeWrite = 0;
            using (FileStream fileReader = new FileStream(doc.FullFilename, FileMode.Open, FileAccess.Read, FileShare.Delete))
            using (Stream stream = webReq.GetRequestStream())
            {
                try
                {
                    stream.Write(pdata, 0, pdata.Length);
                    byte[] buffer = new byte[8192];
                    int actRead = 0;
                    // Writes exactly actRead bytes per pass so the total matches fileSize and with
                    // it Content-Length.
                    while ((actRead = fileReader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        stream.Write(buffer, 0, actRead);
                        completeWrite += actRead;
                    }
                    stream.Write(bfooter, 0, bfooter.Length);
                    stream.Flush();
                }
                catch (Exception ex)
                {
                    throw new Exception("Fehler beim Hochladen der Datei", ex);
                }
                fileReader.Flush();
                fileReader.Close();
            }

            string response = string.Empty;
            try
            {
                using (HttpWebResponse webRes = (HttpWebResponse)webReq.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(webRes.GetResponseStream()))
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
                // An empty or integer reply counts as success; any other text is thrown as the
                // message.
                if (response.Length > 0)
                {
                    int r = 0;
                    if (!int.TryParse(response, out r))
                    {
                        throw new Exception(response);
                    }
                }
            }
        }

        /// <summary>
        /// Dokumentenliste abfragen
        /// </summary>
        public List<DtsFibdkDokument> DocList(string reqstatus, string kanzleiGuid, string mdnr, bool noMessageOnError, string outputPathForXml, out bool istTestBereich)
        {
            List<DtsFibdkDokument> dokumente = new List<DtsFibdkDokument>();

            string response = "";
            string responseRaw = "";

            string request = string.Format("{0}/{1}", ServerStrings.CondirDtsFibdk(), ServerStrings.dts_availabledocs_script);
            istTestBereich = request.Contains("/v2/");

            try
            {
                // First attempt as a url-encoded WebClient POST decoded as UTF-8; if anything in
                // this block throws, the catch repeats the query as multipart/form-data through
                // HttpWebRequest and fills response instead of responseRaw.
                using (WebClient client = new WebClient())
                {
                    System.Collections.Specialized.NameValueCollection nameValueCollection = new System.Collections.Specialized.NameValueCollection();
                    nameValueCollection["guid"] = kanzleiGuid;
                    nameValueCollection["status"] = reqstatus;
                    nameValueCollection["mdnr"] = mdnr;
                    byte[] resProto = client.UploadValues(request, "POST", nameValueCollection);

                    // The request has already been sent, so this setting only affects the
                    // GetString call that follows.
                    client.Encoding = Encoding.UTF8;
                    responseRaw = client.Encoding.GetString(resProto);

                    // Case-sensitive, unlike the later check; with noMessageOnError the text goes
                    // to the console instead of ExceptionHandler.Show. A reply longer than the
                    // prefix is still thrown as InvalidOperationException further down.
                    if (responseRaw.StartsWith("FEHLER:"))
                    {
                        if (!noMessageOnError)
                        {
                            ExceptionHandler.Show(new InvalidOperationException(responseRaw));
                        }
                        else
                        {
                            Console.WriteLine(responseRaw);
                        }
                    }
                }
            }
            catch
            {
                // Fallback sends the same three fields as a multipart body without file content; a
                // failure here is thrown as InvalidOperationException with no further attempt.
                string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
                StringBuilder requestBuilder = new StringBuilder();
                RequestHelper.addParameter(requestBuilder, boundary, "guid", kanzleiGuid);
                RequestHelper.addParameter(requestBuilder, boundary, "mdnr", mdnr);
                RequestHelper.addParameter(requestBuilder, boundary, "status", reqstatus);

                requestBuilder.Append("--" + boundary + "\r\n");
                requestBuilder.Append("\r\nContent-Type: application/octet-stream\r\n\r\n");

                byte[] pdata = System.Text.Encoding.UTF8.GetBytes(requestBuilder.ToString());
                byte[] bfooter = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(request);

                webReq.Method = "POST";
                webReq.ContentType = "multipart/form-data; boundary=" + boundary;
                webReq.ContentLength = pdata.Length + bfooter.Length;
                webReq.ServicePoint.Expect100Continue = false;

                using (Stream stream = webReq.GetRequestStream())
                {
                    try
                    {
                        stream.Write(pdata, 0, pdata.Length);
                        stream.Write(bfooter, 0, bfooter.Length);
                        stream.Flush();
                    }
                    catch (Exception e)
                    {
                        throw new InvalidOperationException("Fehler beim Anfragen der Daten.", e);
                    }
                }

                try
                {
                    using (HttpWebResponse webRes = (HttpWebResponse)webReq.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(webRes.GetResponseStream()))
                        {
                            response = reader.ReadToEnd();
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new InvalidOperationException("Fehler beim Auslesen der Antwort", e);
                }
            }

            // After a WebClient success response is still empty, so responseRaw is taken; after
            // the fallback response already holds the reply. An empty reply either way yields an
            // empty list.
            if (string.IsNullOrEmpty(response) && !string.IsNullOrEmpty(responseRaw))
            {
                response = responseRaw;
            }

            if (response.Length > 7 &&
               response.StartsWith("FEHLER:",
               StringComparison.CurrentCultureIgnoreCase))
            {
                throw new InvalidOperationException(response.Substring(7, response.Length - 7));
            }
            else
            {
                if (response.Length > 0)
                {
                    // The reply is copied to disk only when outputPathForXml is set and
                    // savexmls.txt exists there; the copy is named from the current time to the
                    // second, so two calls in the same second append to one file.
                    if (!string.IsNullOrEmpty(outputPathForXml) && File.Exists(Path.Combine(outputPathForXml, "savexmls.txt")))
                    {
                        File.AppendAllText(Path.Combine(outputPathForXml, DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xml"), response);
                    }

                    System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
                    // A non-empty reply that is not well-formed XML makes LoadXml throw
                    // XmlException, which is not caught here.
                    xdoc.LoadXml(response);
                    // Each DTS_DOCUMENT element anywhere in the reply becomes one entry; DOC_ID,
                    // FILENAME, STATUS, FILESIZE, ART and MDNR must all be present as children,
                    // because a missing one makes SelectSingleNode return null and the InnerText
                    // access throw NullReferenceException.
                    foreach (System.Xml.XmlNode node in xdoc.SelectNodes("//DTS_DOCUMENT"))
                    {
                        var xmlDocId = node.SelectSingleNode("DOC_ID");
                        int docid = 0;
                        // A value TryParse rejects leaves 0, e.g. DOC_ID "abc" or a FILESIZE above
                        // int.MaxValue; the entry is still added.
                        int.TryParse(xmlDocId.InnerText, out docid);

                        var xmlFile = node.SelectSingleNode("FILENAME");
                        string filename = xmlFile.InnerText;

                        var xmlStatus = node.SelectSingleNode("STATUS");
                        int dtsStatus = 0;
                        int.TryParse(xmlStatus.InnerText, out dtsStatus);

                        var xmlFileSize = node.SelectSingleNode("FILESIZE");
                        int filesize = 0;
                        int.TryParse(xmlFileSize.InnerText, out filesize);

                        var xmlArt = node.SelectSingleNode("ART");
                        int art = 0;
                        int.TryParse(xmlArt.InnerText, out art);

                        var xmlMdnr = node.SelectSingleNode("MDNR");
                        int mandantennummer = 0;
                        int.TryParse(xmlMdnr.InnerText, out mandantennummer);

                        // Every "?" becomes "#", e.g. "Rechnung?2.pdf" turns into
                        // "Rechnung#2.pdf".
                        if (filename.Contains("?"))
                        {
                            filename = filename.Replace("?", "#");
                        }

                        // The current time is passed to the constructor; no time value is read
                        // from the reply.
                        DtsFibdkDokument doc = new DtsFibdkDokument(art, filename, DateTime.Now, docid, dtsStatus);
                        doc.Filesize = filesize;
                        doc.MandNr = mandantennummer;
                        dokumente.Add(doc);
                    }
                }
            }

            return dokumente;
        }

        /// <summary>
        /// Sessions abschließen
        /// </summary>
        [Obsolete("NICHT MEHR VERWENDEN!", true)]
        public void KillSession()
        {
        }

        /// <summary>
        /// Hintergrundarbeit
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Hintergrundprogressänderung
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only StatusEventArgs user states are forwarded to StatusChanged; others are dropped.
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
            DownloadListCompleteEventArgs re;
            if (e.Error != null)
            {
                re = new DownloadListCompleteEventArgs(ResponseEnum.Error, e.Error.Message, null);
            }
            else if (e.Cancelled)
            {
                re = new DownloadListCompleteEventArgs(ResponseEnum.Error, "Vorgang durch Benutzer Abgebrochen", null);
            }
            else
            {
                // e.Result is cast with "as", so a result of another type yields a null list
                // together with ResponseEnum.Ok.
                re = new DownloadListCompleteEventArgs(ResponseEnum.Ok, string.Empty, e.Result as List<DTSDownloadDokument>);
            }

            // Raises DownloadListComplete with the mapped result.
            this.OnDownloadListComplete(re);
        }

        /// <summary>
        /// Event StatusChanged
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusChanged;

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
        /// Event Downloadliste vollständig
        /// </summary>
        public event EventHandler<DownloadListCompleteEventArgs> DownloadListComplete;

        /// <summary>
        /// Event Downloadlist vollständig
        /// </summary>
        /// <param name="e">Argument</param>
        protected void OnDownloadListComplete(DownloadListCompleteEventArgs e)
        {
            if (DownloadListComplete != null)
            {
                DownloadListComplete(this, e);
            }
        }
    }
}
