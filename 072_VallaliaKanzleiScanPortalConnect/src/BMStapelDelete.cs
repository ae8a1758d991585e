using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Deletes a document stack on the portal (deleteStapel.php). Not in the first commit; written from its
    /// caller StapelVerfolgung: the reply text is returned, empty on success.
    /// </summary>
    public static class BMStapelDelete
    {
        public static string DeleteStapel(AuthInfo auth, uint stapelNr)
        {
            var request = WebRequest.Create(string.Format("{0}/{1}?portal={2}&sessID={3}&stapel={4}&lang={5}",
                Properties.Settings.Default.PortalServer, ServerInformation.SCRIPT_STAPEL_DELETE, auth.Kanzlei, auth.SessionId,
                stapelNr, Thread.CurrentThread.CurrentUICulture.IetfLanguageTag)); // guess: the parameter name "stapel"
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                var answer = reader.ReadToEnd().Trim();
                // A reply "FEHLER: text" is handed on as its text.
                return answer.StartsWith("FEHLER:") ? answer.Substring(7).TrimStart() : answer;
            }
        }
    }
}
