/*
 * Talks synchronously to the portal's yellowpagesV2.php endpoint to start, stop and keep alive a
 * rinetd connection for one session. Each method puts the session's Kanzlei and SessionId, an
 * action and the current UI culture's IETF tag (such as "de-DE") into the query string, waits for
 * the reply and reads the whole body as UTF-8. A body that begins with "FEHLER:" in any letter
 * case becomes an HttpException carrying the full text. StartRinet returns the id that the other
 * two methods take as rinetId.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    public static class YellowpagesRequests
    {
        #region Rinetd

        /// <summary>
        /// Starts a rinetd for the given user.
        /// </summary>
        /// <param name="auth">Authentication information.</param>
        /// <returns></returns>
        public static string StartRinet(AuthInfo auth)
        {
            string answer;
            // The terminal server name is built from the Kanzlei as "ws.<Kanzlei>.svc", so the
            // caller passes no server.
            var request = WebRequest.Create(string.Format("{0}/{1}?portal={2}&sessID={3}&action=Start&tsname=ws.{4}.svc&lang={5}", "https://www.portal.example/asp.client/1.0.0.9.6", "yellowpagesV2.php", auth.Kanzlei, auth.SessionId, auth.Kanzlei, Thread.CurrentThread.CurrentUICulture.IetfLanguageTag));
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var responseStream = response.GetResponseStream())
            {
                // A missing stream is treated as an empty reply, which passes the error check and,
                // in StartRinet, yields an empty id.
                if (responseStream != null)
                    using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                        answer = reader.ReadToEnd();
                else
                    answer = string.Empty;
            }
            // A reply such as "fehler: ..." also matches because case is ignored; the exception
            // message is the whole body, prefix included.
            if (answer.StartsWith("FEHLER:", StringComparison.OrdinalIgnoreCase))
                throw new HttpException(answer);
            // The whole body, without any trailing line break, is returned as the connection id.
            return answer.TrimEnd('\r', '\n');
        }

        /// <summary>
        /// Stop a rineted for the given user.
        /// </summary>
        /// <param name="auth">Authentication information.</param>
        /// <param name="rinetId">Rinet id to stop.</param>
        public static void StopRinet(AuthInfo auth, string rinetId)
        {
            string answer;
            // rinetId goes into tsconid as given, so it should be a value StartRinet returned.
            var request = WebRequest.Create(string.Format("{0}/{1}?portal={2}&sessID={3}&action=Disconnect&tsconid={4}&lang={5}", "https://www.portal.example/asp.client/1.0.0.9.6", "yellowpagesV2.php", auth.Kanzlei, auth.SessionId, rinetId, Thread.CurrentThread.CurrentUICulture.IetfLanguageTag));
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var responseStream = response.GetResponseStream())
            {
                if (responseStream != null)
                    using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                        answer = reader.ReadToEnd();
                else
                    answer = string.Empty;
            }
            // Apart from this prefix check the reply is not used; any other body counts as
            // success.
            if (answer.StartsWith("FEHLER:", StringComparison.OrdinalIgnoreCase))
                throw new HttpException(answer);
        }

        /// <summary>
        /// Sends a keep alive to the rinet.
        /// </summary>
        /// <param name="auth">Authentication information.</param>
        /// <param name="rinetId">Rinet ID to keep alive.</param>
        public static void KeepAliveRinet(AuthInfo auth, string rinetId)
        {
            string answer;
            // Same request as StopRinet except for action=KeepAlive; this method itself sends it
            // just once per call.
            var request = WebRequest.Create(string.Format("{0}/{1}?portal={2}&sessID={3}&action=KeepAlive&tsconid={4}&lang={5}", "https://www.portal.example/asp.client/1.0.0.9.6", "yellowpagesV2.php", auth.Kanzlei, auth.SessionId, rinetId, Thread.CurrentThread.CurrentUICulture.IetfLanguageTag));
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var responseStream = response.GetResponseStream())
            {
                if (responseStream != null)
                    using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                        answer = reader.ReadToEnd();
                else
                    answer = string.Empty;
            }
            if (answer.StartsWith("FEHLER:", StringComparison.OrdinalIgnoreCase))
                throw new HttpException(answer);
        }

        #endregion
    }
}
