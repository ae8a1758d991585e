/*
 * Asks a remote service by form POST whether the given office identifier should use the new
 * program, and answers from its XML reply. The body "portal=<id>" is sent, the whole reply is read
 * as text, parsed, and checked for a root Server element with a Switched child. An empty
 * identifier returns false without any request; an empty reply or a missing Server root throws
 * AuthenticationException, while network and XML parse errors pass to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Text;
using System.Xml;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Prüft, ob sich eine Kanzlei auf dem neuen Programm befindet und verwendet in diesem Falle das Stapelscan.V2-Programm.
    ///
    /// HINWEIS: Nur eine vorübergehende Lösung, bis die Skymaster-/Belegmasterdienste komplett umgestellt werden.
    /// </summary>
    [Obsolete("Nur eine vorübergehende Lösung, bis die Skymaster-/Belegmasterdienste komplett umgestellt werden.")]
    static class ProgramSwitcher
    {
        internal static bool SwitchToNewProgram(string kanzlei)
        {
            if (string.IsNullOrEmpty(kanzlei))
            {
                Trace.TraceError("Keine Kanzleikennung gefunden.");
                return false;
            }

            WebRequest request = WebRequest.Create("https://www.belegportal.example/beleg.master/serviceSwitcher.php");
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            string postData = String.Format("portal={0}", kanzlei);
            byte[] bytedata = Encoding.ASCII.GetBytes(postData);
            // ContentLength must equal the byte count written to the request stream below.
            request.ContentLength = bytedata.Length;
            
            string responseFromServer;
            // The body has to be written and its stream closed before GetResponse is called.
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytedata, 0, bytedata.Length);
            }
            using (WebResponse response = request.GetResponse())
            {
                using (Stream dataStream = response.GetResponseStream())
                {
                    if (dataStream == null)
                        throw new AuthenticationException("serviceSwitcher-Stream ist ungültig.");
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        responseFromServer = reader.ReadToEnd();
                    }
                }
            }

            if (string.IsNullOrEmpty(responseFromServer))
                throw new AuthenticationException("serviceSwitcher-Response ist ungültig.");

            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external resources named in the reply are not fetched while
            // loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(responseFromServer);
            XmlNode node = xmlDocument.SelectSingleNode("Server");
            if (node == null)
                throw new AuthenticationException("serviceSwitcher-Xml ist ungültig.");

            XmlElement switched = node["Switched"];
            // Only the exact text "1" counts, so "true", " 1" or a missing Switched element all
            // give false.
            return switched != null && (switched.InnerText == "1");
        }
    }
}
