/*
 * Fetches a signed XML status document over HTTP and returns the DisabledUntil date it carries. A
 * 404 answer, a bad signature or any load or verification error yields DateTime.MinValue; other
 * web errors are rethrown to the caller.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Xml;

namespace Vallalia.Lizenzen
{
    public static class LicenseDeactivator
    {
        public static DateTime GetDeactivationDate()
        {
            try
            {
                HttpWebRequest request = WebRequest.Create("https://www.license-host.example/lizenzstatus.txt") as HttpWebRequest;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                using (var reader = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return VerifyDeactivation(reader.ReadToEnd());
                }
            }
            catch (WebException webException)
            {
                var response = webException.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                    return DateTime.MinValue;
                throw;
            }
        }

        /// <summary>
        /// Whitespace is preserved because the XML signature covers the document's exact text. Any
        /// exception here is traced and mapped to MinValue instead of being thrown.
        /// </summary>
        static DateTime VerifyDeactivation(string license)
        {
            try
            {
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.LoadXml(license);
                if (!LicenseEncoder.VerifySignature(doc))
                {
                    Trace.TraceWarning("Die Signatur der Lizenzabschaltung ist ungültig.");
                    return DateTime.MinValue;
                }

                // The date is read only after the signature check passes, through GetDateAttribute
                // on the root element.
                return doc.DocumentElement.GetDateAttribute("DisabledUntil");
            }
            catch (Exception ex)
            {
                Trace.TraceError("Fehler bei der Überprüfung der Lizenzabschaltung: {0}", ex);
                return DateTime.MinValue;
            }
        }
    }
}
