/*
 * Sends synchronous start, disconnect and keep-alive requests for a remote connection to the
 * version-2 yellowpages script. Start returns the connection id from the reply, and disconnect and
 * keep-alive take that id as tsconid. Each request carries the portal, the session id and the
 * current UI culture's language tag, and reads the reply as UTF-8. When the reply starts with the
 * error prefix, it throws an HttpException holding the full reply.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.IO;

namespace Vallalia.Portal.Connection
{
    public static class YellowpagesRequests
    {

        public static string StartRinet(AuthInfo auth)
        {
            // The terminal server name is built from the portal name instead of being passed in:
            // Kanzlei "abc" gives tsname=ws.abc.svc.
            WebRequest request = WebRequest.Create(ServerInformation.ScriptYellowpagesV2 + "?portal=" + auth.Kanzlei + "&sessID=" + auth.SessionId + "&action=Start&tsname=ws." + auth.Kanzlei + ".svc"
                + "&lang=" + System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            string retval = string.Empty;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                using (Stream objStream = response.GetResponseStream())
                {
                    // Without a response stream the reply stays empty, so Start then returns an
                    // empty id.
                    if (objStream != null)
                    {
                        using (StreamReader reader = new StreamReader(objStream, System.Text.Encoding.UTF8))
                        {
                            retval = reader.ReadToEnd();
                        }
                    }
                }
            }
            // The prefix test ignores case, and the exception message keeps the prefix, unlike the
            // Tacho classes, which strip it.
            if (retval.StartsWith("FEHLER:", StringComparison.OrdinalIgnoreCase))
            {
                throw new HttpException(retval);
            }
            // Returned without any trailing line break from the server.
            return retval.TrimEnd('\r', '\n');
        }

        public static void StopRinet(AuthInfo auth, string rinetId)
        {
            // rinetId goes into the query unencoded, exactly as Start returned it.
            WebRequest request = WebRequest.Create(ServerInformation.ScriptYellowpagesV2 + "?portal=" + auth.Kanzlei + "&sessID=" + auth.SessionId + "&action=Disconnect&tsconid=" + rinetId
                  + "&lang=" + System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            string retval = string.Empty;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                using (Stream objStream = response.GetResponseStream())
                {
                    if (objStream != null)
                    {
                        using (StreamReader reader = new StreamReader(objStream, System.Text.Encoding.UTF8))
                        {
                            retval = reader.ReadToEnd();
                        }
                    }
                }
            }
            // Any reply without the error prefix counts as success; its text is not used.
            if (retval.StartsWith("FEHLER:", StringComparison.OrdinalIgnoreCase))
            {
                throw new HttpException(retval);
            }
        }

        public static void KeepAliveRinet(AuthInfo auth, string rinetId)
        {
            WebRequest request = WebRequest.Create(ServerInformation.ScriptYellowpagesV2 + "?portal=" + auth.Kanzlei + "&sessID=" + auth.SessionId + "&action=KeepAlive&tsconid=" + rinetId
               + "&lang=" + System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            string retval = string.Empty;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                using (Stream objStream = response.GetResponseStream())
                {
                    if (objStream != null)
                    {
                        using (StreamReader reader = new StreamReader(objStream, System.Text.Encoding.UTF8))
                        {
                            retval = reader.ReadToEnd();
                        }
                    }
                }
            }
            // As with StopRinet, a reply without the error prefix is discarded and the call simply
            // returns.
            if (retval.StartsWith("FEHLER:", StringComparison.OrdinalIgnoreCase))
            {
                throw new HttpException(retval);
            }
        }
    }
}
