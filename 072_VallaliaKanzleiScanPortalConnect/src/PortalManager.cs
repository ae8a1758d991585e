using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using DtsStatFile = Vallalia.Portal.Connection.DtsStatFile;
using Mandant = Vallalia.Portal.Connection.Mandant;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Wraps the portal scripts that need an AuthInfo; every request goes to
    /// Properties.Settings.Default.PortalServer and carries the firm portal, session id and current UI
    /// language.
    /// </summary>
    public class PortalManager :IDisposable
    {
        #region Participants 

        private AuthInfo authInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new  <see cref="PortalManager"/>
        /// </summary>
        /// <param name="authInfo">Authentifizierungsinformationen</param>
        public PortalManager( AuthInfo authInfo ) 
        {
            this.authInfo = authInfo;
        }

        #endregion

        #region Property

        #endregion

        #region Method 

        /// <summary>
        /// Lädt die Details eines Mandanten, vorher abgelegte Detailinformationen sind nicht mehr gültig
        /// </summary>
        /// <param name="mandant">Mandant</param>
        public void LoadMandantDetails( Mandant mandant )
        {
            //Alte Liste löschen.
            mandant.DtsStatistik.Clear();
            // Both lists are cleared before the request, so a failed request leaves the Mandant
            // with empty statistics rather than the old ones.
            mandant.BmStatistik.Clear();
            
            string resp = null;
            // Placeholders are filled in order: portal, session id, user id, language; the values
            // are inserted without URL encoding.
            var req = CreateWebRequest(ServerInformation.SCRIPT_MANDATEN_DETAILS, "portal={0}&sessID={1}&userId={2}&lang={3}&variante=1",
			authInfo.Kanzlei, authInfo.SessionId, mandant.UserID, System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);

            try
            {
                using( var webResponse = (HttpWebResponse)req.GetResponse() )
				{
                    using( var stream = new StreamReader( webResponse.GetResponseStream(), System.Text.Encoding.UTF8 ) )
					{

                        // ReadToEnd consumes the whole stream, so this loop runs at most once;
                        // resp stays null for an empty body.
                        while( stream.Peek() != -1 )
						{
                            resp = stream.ReadToEnd();
                        }
                    }
                }
            }
            catch( Exception ex )
			{
                throw new System.InvalidOperationException( "Fehler bei der Anfrage im Portal!", ex );
            }
            // An empty body and a body starting with "FEHLER:" are both treated as errors; the
            // text after the prefix becomes the exception message.
            if( string.IsNullOrEmpty( resp ) || resp.StartsWith( "FEHLER:" ) )
            {
                var errorMessage = "Ein unbekannter Fehler ist aufgetreten!";
                if( !string.IsNullOrEmpty( resp ) )
                {
                    errorMessage = resp.Replace( "FEHLER:", "" );
                }
                throw new System.InvalidOperationException( errorMessage );
            }
            var xml = new XmlDocument();
            try
            {
                xml.LoadXml( resp );
                // Only DTStat/File nodes are read; BmStatistik stays empty after this call.
                foreach( XmlNode node in xml.SelectNodes( "Response/Mandant/DTStat/File" ) )
                {
                    // Missing child nodes become empty strings through GetString, so a partial
                    // File node still produces an entry.
                    var statFile = new DtsStatFile( GetString( node, "Name" ), GetString( node, "Date" ), GetString( node, "Size" ), GetString( node, "Kategorie" ) );
                    mandant.DtsStatistik.Add( statFile );
                }
            }
            catch( Exception ex )
            {
                throw new System.InvalidOperationException( "Fehler bei der Verarbeitung der Antwort aus dem Portal!", ex );
            }
        }

        /// <summary>
        /// Startet die Funktion am Portal um die Session am Leben zu halten!
        /// </summary>
        public void KeepAlive()
        {
            // The response body is read and thrown away; only a transport or HTTP error counts,
            // and it is rethrown as InvalidOperationException.
            var req = CreateWebRequest( ServerInformation.SCRIPT_ALIVE, "portal={0}&sessID={1}&lang={2}", authInfo.Kanzlei, authInfo.SessionId, System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            try
            {
                using( var webResponse = (HttpWebResponse)req.GetResponse() )
                {
                    using( var stream = new StreamReader( webResponse.GetResponseStream(), System.Text.Encoding.UTF8 ) )
                    {
                        while( stream.Peek() != -1 )
                        {
                            var tmp = stream.ReadToEnd();
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                throw new System.InvalidOperationException( "Fehler bei der Anfrage im Portal!", ex );
            }
        }

        /// <summary>
        /// Anfrage um die Portal-Session zu beenden!
        /// </summary>
        /// <param name="auth"></param>
        public static void KillPortalSession( AuthInfo auth )
        {
            // Unlike the instance requests, the user name is URL encoded here; errors from
            // GetResponse are not caught and reach the caller.
            var req = WebRequest.Create( string.Format( "{0}/{1}?portal={2}&sessID={3}&userid={4}&lang={5}", Properties.Settings.Default.PortalServer, ServerInformation.SCRIPT_KILLSESSION,
			auth.Kanzlei, auth.SessionId, System.Web.HttpUtility.UrlEncode( auth.User ), System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag) );
            using( var resp = (HttpWebResponse)req.GetResponse() )
			{
            	using( var respStream = resp.GetResponseStream() )
				{
					if( respStream != null )
					{
						using( var reader = new StreamReader( respStream, System.Text.Encoding.UTF8 ) )
						{
							var answer = reader.ReadToEnd();
							Trace.TraceInformation( string.Format( "Kill Portal-Session: {0}", answer ) );
						}
					}
				}
			}
        }

        /// <summary>
        /// Lädt das Logo herunter falls notwendig (neues vorhanden oder nicht vorhanden  <remarks>nur aktuelle Anmeldung im Portal notwendig, keine Mandantenanmeldung</remarks> )
        /// </summary>
        /// <param name="auth"></param>
        /// <param name="lastDownloaded"></param>
        public static DateTime GetLogo( AuthInfo auth, DateTime lastDownloaded, string savePath )
        {
            //Sammeln vom Datum vom Logo Server.
            var req = WebRequest.Create( string.Format( "{0}/{1}?portal={2}&sessionid={3}&userid={4}&lang={5}", Properties.Settings.Default.PortalServer, ServerInformation.SCRIPT_LOGO,
			auth.Kanzlei, auth.SessionId, System.Web.HttpUtility.UrlEncode( auth.User ), System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag) );
            string resp = null;
            using( var webResponse = (HttpWebResponse)req.GetResponse() )
			{
                using( var stream = webResponse.GetResponseStream() )
				{
                    if( stream != null )
					{
                        using( var reader = new StreamReader( stream, System.Text.Encoding.GetEncoding( 65001 ) ) )
						{
                            while( reader.Peek() != -1 )
							{
                                resp = reader.ReadToEnd();
                            }
                        }
                    }
                }
            }

            // A missing body or a "FEHLER:" answer keeps the stored date, so the next call asks
            // again.
            if( resp == null || resp.StartsWith("FEHLER:") )
            {
                //Da konnte vermutlich nichts übertragen werden.
                //Es wird ausgegangen, dass es kein Logo gibt, kein neues Datum!
                return lastDownloaded;
            }
            
            // Expected answer is pipe separated with the image URL at index 1 and the date at
            // index 3; fewer than four fields keep the stored date.
            var str = resp.Split(new []{'|'});
            if( str.Length >= 4 )
            {
                DateTime date;
                if( DateTime.TryParse( str[3], out date ) )
                {
                    //Prüfung auf Existenz der Logodatei, oder wenn Datum vom Portal nicht mit gespeichertem Datum übereinstimmt.
                    if( DateTime.Compare( lastDownloaded, date ) != 0 || !File.Exists( savePath ) )
                    {
                        if( !DownloadLogo( str[1], savePath ) )
                        {
                            // MinValue never equals a real portal date, so a failed download is
                            // retried on the next call.
                            return DateTime.MinValue;
                        }
                    }
                    return date;
                }
                else
                {
                    // An unparsable date means the portal has no valid logo: the local file is
                    // removed and MinValue returned; without a local file the stored date is
                    // returned.
                    try
                    {
                        if( File.Exists( savePath ) )
                        {
                            File.Delete( savePath );
                            return DateTime.MinValue;
                        }   
                    }
                    catch( Exception e )
                    {
                        Trace.TraceError( e.ToString() );
                    }
                }
                
            }

            return lastDownloaded;

        }

        /// <summary>
        /// Downloadet das Logo!
        /// </summary>
        private static bool DownloadLogo(string imgUrl, string savePath )
        {
            var success = false;

            var webRequest = (HttpWebRequest)WebRequest.Create( imgUrl );
            HttpWebResponse webResponse;
            try
            {
                webResponse = (HttpWebResponse)webRequest.GetResponse();
            }
            catch( Exception )
            {
                return false;
            }

            // These early returns close the response before leaving.
            if( webResponse.StatusCode != HttpStatusCode.OK && webResponse.StatusCode != HttpStatusCode.MovedPermanently && webResponse.StatusCode != HttpStatusCode.Found ) { webResponse.Close(); return false; }
            if( !webResponse.ContentType.StartsWith( "image", StringComparison.OrdinalIgnoreCase ) ) { webResponse.Close(); return false; }

            using( var stream = webResponse.GetResponseStream() )
            {
                // File.Create truncates an existing logo, so a stream failure from here on can
                // leave a partial file and the exception reaches the caller.
                using( Stream fs = File.Create( savePath ) )
                {
                    var buffer = new byte[4096];

                    // Write response to stream
                    if( stream != null )
                    {
                        int bytesRead;
                        do
                        {
                            bytesRead = stream.Read( buffer, 0, buffer.Length );
                            // The final pass writes zero bytes before the loop ends, which is
                            // harmless.
                            fs.Write( buffer, 0, bytesRead );

                        } while( bytesRead != 0 );
                    }

                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Liefert eine neue HttpWebRequest
        /// </summary>
        /// <param name="script">Zu gewünschendes Script</param>
        /// <param name="format">Anfrageformat die Platzhalter werden in der Reihenfolge des erscheinen mit vals gefüllt!</param>
        /// <param name="vals">Werte die für die Platzhalter eingesetzt werden</param>
        /// <returns>PortalRequest bzw. NULL falls das Script nicht ausgeführt werden kann!</returns>
        private HttpWebRequest CreateWebRequest(string script, string format, params string[] vals)
        {
            return WebRequest.Create( BuildUrl( script, format, vals ) ) as HttpWebRequest;
        }

        /// <summary>
        /// The format string is appended after "?", so it must hold the query without a leading "?"
        /// or "&amp;".
        /// </summary>
        private string BuildUrl(string script, string format, params string[] vals)
        {
            var url = string.Format( "{0}/{1}?", Properties.Settings.Default.PortalServer, script );
            url += string.Format(format, vals);
            return url;
        }

        /// <summary>
        /// Holt den Wert vom Node mit dem Namen "name"
        /// </summary>
        /// <param name="node"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetString( XmlNode node, string name )
        {
            var n = node.SelectSingleNode( name );
            if( n != null )
            {
                return n.InnerText;
            }
            return string.Empty;
        }

        /// <summary>
        /// Holt den Integerwert von dem Node mit dem Namen "name"
        /// </summary>
        /// <param name="node"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private int GetInt( XmlNode node, string name )
        {
            XmlNode n = node.SelectSingleNode( name );
            int ret;
            if( n != null && int.TryParse( n.InnerText, out ret ) )
            {
                return ret;
            }
            return 0;
        }

        /// <summary>
        /// Holt ein Datum anhand der Timestamp aus dem Node "name"  
        /// 
        /// </summary>
        /// <param name="node"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private DateTime GetDateTime( XmlNode node, string name )
        {
            // The node holds Unix seconds; a missing or non-numeric node gives 0, which is
            // 1.1.1970 UTC in local time.
            return RequestHelper.getDateTime( GetInt( node, name ) );
        }

        /// <summary>
        /// Disposed alle Ressourcen
        /// </summary>
        public void Dispose( )
        {
            
        }

        #endregion
    }
}
