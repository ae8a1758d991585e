using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Kanzlei.Scan.Portal.Connection.Properties;
using DTSCategoryEnum = Vallalia.Portal.Connection.DtsCategoryEnum;
using TransferComplete = Vallalia.Portal.Connection.TransferComplete;
using TransferDocumentBM = Vallalia.Portal.Connection.TransferDocumentBM;
using TransferDocumentDTS = Vallalia.Portal.Connection.TransferDocumentDTS;
using TransferDocuments = Vallalia.Portal.Connection.TransferDocuments;
using TransferStatusChanged = Vallalia.Portal.Connection.TransferStatusChanged;


namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    // Inside the namespace, so 104's Vallalia.Kanzlei.Scan.Portal.TransferStatusEnum does not hide it.
    using TransferStatusEnum = Vallalia.Portal.Connection.TransferStatusEnum;
    /// <summary>
    /// Transferiert eine Liste Dokumente ans Portal, die Konstruktoren erzeugen zuerst die Mitglieder, eine der Start-Methoden startet den Uploadthread
    /// </summary>
    public class Transfer
    {
        #region Felder(Delegaten)

        //Diese Member werden vom Konstruktor übergeben
        private TransferDocuments _transDocs;
        /// <summary>
        /// Callbacks are invoked on the transfer thread.
        /// </summary>
        private TransferComplete _transComplete;
        private TransferStatusChanged _transChanged;

        #endregion

        #region Felder (Status)

        //Objekt mit dem Thread, in dem die Verbindung aufgebaut wird und die Daten übertragen werden. Nullable
        private readonly AuthInfo _authInfo;
        private Thread _thread;

        //status-flags
        private bool _finished;
        /// <summary>
        /// Not volatile; IsStopped reads it under a lock, while the worker reads it without one.
        /// </summary>
        private bool _stopped;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Erzeugt ein Transfer Objekt
        /// </summary>
        /// <param name="auth">AuthInformationen</param>
        /// <param name="transfer">Zu übertragene Dokumente</param>
        /// <param name="change">Callback:Änderung</param>
        /// <param name="complete">Callback:Beendet</param>
        public Transfer(AuthInfo auth, TransferDocuments transfer, TransferStatusChanged change,
        TransferComplete complete)
        {
            _transDocs = transfer;
            _transComplete = complete;
            _transChanged = change;
            _authInfo = auth;
        }

        #endregion

        #region Eigenschaften
        #endregion

        #region Methoden

        /// <summary>
        /// Startet den Transferthread
        /// </summary>
        public void Start()
        {
            if (_thread == null)
            {
                _thread = new Thread(working);
                // The UI culture supplies the lang parameter and the Resources texts, so the
                // worker takes over the application's culture.
                _thread.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
                _thread.Priority = ThreadPriority.BelowNormal;
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        /// <summary>
        /// Stoppt den Transferthread
        /// </summary>
        public void Stop()
        {
            _stopped = true;
        }

        /// <summary>
        /// Prüft ob der ThreadWorker gestoppt ist (er ist dann ev. noch nicht fertig)
        /// </summary>
        public bool IsStopped { get { lock (this) return _stopped; } }

        /// <summary>
        /// Prüft ob der ThreadWorker fertig ist
        /// </summary>
        public bool IsFinished { get { return _finished; } }

        /// <summary>
        /// Prüft ob der ThreadWorker im lauf ist
        /// </summary>
        public bool IsRunning { get { return _thread != null && _thread.IsAlive && !_stopped && !_finished; } }

        /// <summary>
        /// blockiert den Thread bis der Worker fertig ist
        /// </summary>
        public void Join()
        {
            if (_thread != null && _thread.IsAlive) _thread.Join();
        }

        /// <summary>
        /// Bricht den Transferthread ab
        /// </summary>
        public void Abort()
        {
            if (_thread != null && _thread.IsAlive)
            {
                _stopped = true;
                _thread.Abort();
            }
        }

        /// <summary>
        /// Methode die im Thread ablaufen wird. Ladet die Dokumente hoch und teilt dies dem Client mit!
        /// </summary>
        private void working()
        {
            // Never set to true, so the complete callback always reports Finished; errors are
            // reported per document.
            var error = false;
            _finished = false;

            //war etwas zu uploaden?
            if( _transDocs != null )
            {
                // Only used when reading the settings throws.
                var uploadTimeout = 120000; //Default-Wert -> 2 Minuten!
                try
                {
                    uploadTimeout = Settings.DtsUploadTimeout();
                }
                catch(Exception e)
                {
                    Trace.TraceError( "DTSDocTransfer -> Error: " + e.Message + " InnerException:" + e.InnerException );
                }
                //DTS-Uploads
                foreach( var dtsDoc in _transDocs.GetDtsDocumente() )
                {
                    _transChanged.Invoke( dtsDoc, TransferStatusEnum.FileUploading,Resources.PrepareTransfer);
                    // Documents go one after another; a stop only ends the current document, and
                    // the loop then starts the next one.
                    uploadDTSBeleg(dtsDoc, uploadTimeout);
                }

                //BM-Uploads
                foreach( var bmDoc in _transDocs.GetByFibuBeleg() )
                {
                    // This only reports the status; no data is sent.
                    uploadBMBeleg( bmDoc, 1, 1 );
                }

            }

            _transComplete(error ? TransferStatusEnum.Error : TransferStatusEnum.Finished);

            _finished = true;
            _thread = null;
        }

        private void uploadDTSBeleg( TransferDocumentDTS doc, int uploadtimeout )
        {
            var transferred = 0;
            var error = false;

            // ReSharper disable AccessToDisposedClosure
            //Verbindung mit Daten erzeugen
            using( var fs = new FileStream( doc.Filename, FileMode.Open, FileAccess.Read, FileShare.Delete ) )
            // ReSharper restore AccessToDisposedClosure
            {
                // The boundary comes from the current ticks in hex, so the file content must not
                // contain this string.
                var boundary = "----------" + DateTime.Now.Ticks.ToString( "x" );

                var header = new StringBuilder();
                var info = new FileInfo( doc.Filename );


                addParameter( header, boundary, "portal", _authInfo.Kanzlei );
                addParameter( header, boundary, "sessID", _authInfo.SessionId );
                addParameter( header, boundary, "filename", doc.Name);
                addParameter( header, boundary, "filesize", fs.Length.ToString() );
                addParameter( header, boundary, "filetype", doc.FileTyp );
                addParameter( header, boundary, "extension", info.Extension );

                // DTAUS documents with an .xml file are sent as type 12; all others send the
                // category's numeric value.
                if( doc.Category == DTSCategoryEnum.Dtaus && Path.GetExtension( doc.Filename ).Equals( ".xml", StringComparison.OrdinalIgnoreCase ) )
                {
                    addParameter( header, boundary, "art", 12.ToString()  );
                }
                else
                {
                    addParameter( header, boundary, "art", ((byte)doc.Category).ToString()  );    
                }

                header.Append( "--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; " );
                header.Append( "filename=\"" + doc.Name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n" );
                var bytes = System.Text.Encoding.UTF8.GetBytes( header.ToString() );

                // The closing boundary line is written after the file.
                var endstring = System.Text.Encoding.UTF8.GetBytes( "\r\n--" + boundary + "--\r\n" );

                var req = WebRequest.Create( String.Format( "{0}/{1}?lang={2}", Properties.Settings.Default.PortalServer,
				ServerInformation.SCRIPT_UPLOAD_DTS, System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag) + "&filename=" + Uri.EscapeDataString(doc.Name) ) ;

                req.Method = "POST";
                req.ContentType = "multipart/form-data; boundary=" + boundary;
                // ContentLength must match exactly the bytes written: header, file and end
                // boundary; the file length is read from the open stream.
                req.ContentLength = bytes.Length + fs.Length + endstring.Length;
                req.Timeout = uploadtimeout;

                //Daten übertragen
                try
                {
                    using(var requestStream = req.GetRequestStream())
                    {
                        requestStream.Write( bytes, 0, bytes.Length );
                        var channel = new byte[8192];

                        int nBytes;
                        while( ( nBytes = fs.Read( channel, 0, channel.Length ) ) > 0 )
						{
                            requestStream.Write( channel, 0, nBytes );
                            transferred += nBytes;
                            // Reported after every 8192-byte block; the callback runs on the
                            // transfer thread.
                            _transChanged.Invoke(doc, TransferStatusEnum.FileUploading, Resources.FileTransfer +" " + transferred.ToString("#,##0") + " Bytes" );

                            if( _stopped )
							{
                                req.Abort();
                                // After the abort the document gets neither FileFinished nor an
                                // error status.
                                return;
                            }
                        }

                        requestStream.Write( endstring, 0, endstring.Length );
                        requestStream.Flush();
                    }
                }
                catch( Exception ex )
				{
                    _transChanged.Invoke( doc, TransferStatusEnum.Error, ex.ToString() );
                    doc.Error.Add( ex.Message );
                    error = true;
                }

                // The stream is already closed here when the upload is aborted; the using block
                // ends it too.
                fs.Flush();
                fs.Close();

                //Rückgabe verarbeiten
                var retMessage = new StringBuilder();
                try
                {
                    using( var temp = (HttpWebResponse)req.GetResponse() )
                    {
                        using( var reader = new StreamReader( temp.GetResponseStream(), System.Text.Encoding.UTF8 ) )
                        {
                            // The lines are joined without separators.
                            while( reader.Peek() != -1 )
                            {
                                retMessage.Append( reader.ReadLine() );
                            }
                        }
                    }
                }
                catch( Exception ex )
                {
                    _transChanged.Invoke( doc, TransferStatusEnum.Error, ex.ToString() );
                    doc.Error.Add( ex.Message );
                    error = true;
                }

                // Any non-empty answer counts as an error; only an empty answer from the script
                // means success.
                if( retMessage.Length > 7 &&  retMessage.ToString( 0, 7 ).Equals( "FEHLER:", StringComparison.CurrentCultureIgnoreCase ) )
                {
                    _transChanged.Invoke( doc, TransferStatusEnum.Error, retMessage.ToString( 7, retMessage.Length - 7 ).TrimStart() );
                    doc.Error.Add( retMessage.ToString( 7, retMessage.Length - 7 ).TrimStart() );
                    error = true;
                }
                else if( retMessage.Length > 0 )
                {
                    _transChanged.Invoke( doc, TransferStatusEnum.Error, retMessage.ToString() );
                    doc.Error.Add( retMessage.ToString() );
                    error = true;
                }
            }

            // Also reached when an exception happened but error was not set; only a caught failure
            // or a non-empty answer suppresses FileFinished.
            if( !error )
            {
                _transChanged.Invoke( doc, TransferStatusEnum.FileFinished, Resources.FileTransferred );
            }
        }

        /// <summary>
        /// Upload eines Fibu-Belegts
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="stapel">Stapel vom Dokument</param>
        /// <param name="beleg">Beleg vom Dokument</param>
        private void uploadBMBeleg( TransferDocumentBM doc, int stapel, int beleg )
        {
            _transChanged.Invoke( doc , TransferStatusEnum.FileUploading, Resources.UploadingFile);
        }

        /// <summary>
        /// Fügt einen Parameter in den MultipartHeader
        /// </summary>
        /// <param name="header">Header in welchen ein neuer Parameter eingefügt werden soll</param>
        /// <param name="boundary">Divider, ist im Header vordefiniert!</param>
        /// <param name="key">Key vom einzufügenden Parameter</param>
        /// <param name="value">Wert vom einzufügenden Parameter</param>
        private static void addParameter( StringBuilder header, string boundary, string key, string value )
        {
            // Same format as RequestHelper.addParameter; both must stay equal so all parts look
            // alike.
            header.Append( "--" + boundary + "\r\n" );
            header.Append( "Content-Disposition: form-data; name=\"" + key + "\"\r\n\r\n" );
            header.Append( value + "\r\n" );
        }

        #endregion
    }
}
