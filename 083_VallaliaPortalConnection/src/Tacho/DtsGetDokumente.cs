/*
 * Fetches the list of documents available for download in one category and turns it into
 * DtsDownloadDokument objects. The public method maps the category and the archive flag onto query
 * values and calls GetList. GetList sends one synchronous GET request and rejects error or empty
 * replies. It then parses the reply as XML and builds one document object per Download entry, with
 * the content still empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Vallalia.Portal.Common;
using Vallalia.Portal.Proxy.Ws.Response;

namespace Vallalia.Portal.Connection.Tacho
{
    public class DtsGetDokumente
    {
        private readonly AuthInfo _auth;

        public DtsGetDokumente(AuthInfo auth)
        {
            this._auth = auth;
        }

        /// <summary>
        /// GetMandantDownloadListSync
        /// </summary>
        /// <param name="cat">DtsKategorie</param>
        /// <param name="archiv"> Archiv</param>
        /// <returns></returns>
        public List<DtsDownloadDokument> GetMandantDownloadListSync(DtsKategorie cat, bool archiv)
        {
            //// direction = "3" -> receiver, "4" -> sender
            var direction = archiv ? "3,4" : "3";
            // The category is sent as its numeric byte value, so a category with value 2 is sent
            // as art=2.
            return GetList(_auth, ((byte)cat).ToString(), direction);
        }

      
        private List<DtsDownloadDokument> GetList(AuthInfo auth, string categories, string direction)
        {
            // Credentials are checked before any request is built; a missing AuthInfo or an empty
            // session id throws.
            if (auth == null)
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");
            if (auth.SessionId.Length <= 0)
                throw new Exception("Keine gültige Anmeldeinformationen übergeben");

            string responseFromServer;

                var request = WebRequest.Create(ServerInformation.ScriptPcDownloadList + "?portal=" + auth.Kanzlei + "&sessID=" + auth.SessionId + "&art=" + categories + "&status=" + direction);


                //Message senden
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var strm1 = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException(), System.Text.Encoding.UTF8))
                {
                    responseFromServer = strm1.ReadToEnd();
                }

                // A reply beginning with the error prefix, in any letter case, becomes an
                // exception carrying the text after the prefix; an empty reply throws its own
                // exception.
                if (responseFromServer.Length >= 7)
                    if (responseFromServer.Substring(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                        throw new Exception(responseFromServer.Substring(7, responseFromServer.Length - 7).TrimStart(' '));
                if (String.IsNullOrEmpty(responseFromServer))
                    throw new Exception("Es wurden keine Rückgabewerte geliefert");

                //Message verarbeiten
                var xmlDoc = new XmlDocument();
                try
                {
                    // Any XML load failure is replaced by a generic exception, so the parser's
                    // detail is not passed on.
                    xmlDoc.LoadXml(responseFromServer);
                }
                catch
                {
                    throw new Exception("Fehlerhaftes XML Dokument");
                }
                var doc = new List<DtsDownloadDokument>();
                try
                {

                    // If the Response/Downloads node is missing, the method returns an empty list
                    // instead of failing.
                    var list = xmlDoc.SelectSingleNode("Response/Downloads");
                    // Datum holds whole seconds since the Unix epoch in UTC, so a value of 86400
                    // becomes midnight UTC one day after the epoch.
                    var converter = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    if (list != null)
                    {
                        var XmlNodes = list.SelectNodes("Download");
                        if (XmlNodes != null)
                            foreach (XmlNode xmlDok in XmlNodes)
                            {
                                // Convert Timestamp
                                var dateiname = xmlDok.SelectSingleNode("Dateiname")?.InnerText;
                                var datum = converter.AddSeconds(int.Parse(xmlDok.SelectSingleNode("Datum")?.InnerText ?? throw new InvalidOperationException()));
                                // ID, Kategorie, Status and Datum must be present and numeric. A
                                // missing node throws InvalidOperationException and a bad value
                                // throws from Parse, and the catch below turns either into one
                                // generic exception for the whole list. Dateiname may be absent
                                // and is then null.
                                var dokumentId = int.Parse(xmlDok.SelectSingleNode("ID")?.InnerText ?? throw new InvalidOperationException());
                                var kategorie = (DtsKategorie)(byte.Parse(xmlDok.SelectSingleNode("Kategorie")?.InnerText ?? throw new InvalidOperationException()));
                                var dokumentStatus = (DtsDocStatus)(byte.Parse(xmlDok.SelectSingleNode("Status")?.InnerText ?? throw new InvalidOperationException()));
                                doc.Add(new DtsDownloadDokument(kategorie, dateiname, datum, dokumentId, dokumentStatus));
                            }
                    }
                }
                catch
                {
                    throw new Exception("Die gelieferte Rückgabe beinhaltet Fehler");
                }
                return doc;
        }
    }
}
