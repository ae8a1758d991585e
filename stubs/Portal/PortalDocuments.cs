// Part of the portal stand-in (PortalServer.cs): the documents the office put on the portal for a client to download.
// They are the files of a folder per firm portal and client, one subfolder per portal category number
// (1 Rechnungswesen ... 7 Lohn und Gehalt, 15 the dashboard data), read at each request. Answered: the scan client's
// download list getDownloadList.php, count getDownloadCount.php and download getDownload.php, and the portal.con
// list getDTSDownloadList.php and download getDTSDownload.php; a downloaded document goes to the archive. The clearing
// balance getSaldo.php: the portal keeps none, so 0 as of the start of its time count.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Vallalia.Stubs.Portal
{
    public sealed partial class PortalServer
    {
        /// <summary>The documents folder of each firm portal and client ("portal|mandant").</summary>
        private readonly Dictionary<string, string> _documentFolders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> _documentIds = new Dictionary<string, int>(StringComparer.Ordinal);
        private readonly HashSet<int> _archived = new HashSet<int>();

        /// <summary>Serves the files of <paramref name="folder"/> (a subfolder per category number) to the client's sessions.</summary>
        public void AddDocuments(string portal, string mandant, string folder)
        {
            lock (_documentIds) _documentFolders[portal + "|" + mandant] = folder;
        }

        private sealed class PortalDocument
        {
            public int Id;
            public byte Category;
            public string Path;
            public long Date;
            /// <summary>3: new from the office, 4: in the archive (downloaded).</summary>
            public int Status;
        }

        private List<PortalDocument> Documents(PortalAccount account)
        {
            var documents = new List<PortalDocument>();
            lock (_documentIds)
            {
                if (!_documentFolders.TryGetValue(account.Portal + "|" + account.Mandant, out var folder) || !Directory.Exists(folder))
                    return documents;
                foreach (var directory in Directory.GetDirectories(folder))
                {
                    if (!byte.TryParse(Path.GetFileName(directory), out var category))
                        continue;
                    foreach (var file in Directory.GetFiles(directory).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        if (!_documentIds.TryGetValue(file, out var id))
                            _documentIds[file] = id = _documentIds.Count + 1;
                        documents.Add(new PortalDocument
                        {
                            Id = id, Category = category, Path = file, Status = _archived.Contains(id) ? 4 : 3,
                            Date = (long)(File.GetLastWriteTimeUtc(file) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds
                        });
                    }
                }
            }
            return documents;
        }

        /// <summary>The answer to the document scripts; null for another script.</summary>
        private string AnswerDocuments(string script, NameValueCollection query)
        {
            if (Array.IndexOf(new[] { "getDownloadList.php", "getDownloadCount.php", "getDTSDownloadList.php", "getSaldo.php" }, script) < 0)
                return null;
            var account = Session(query["sessID"]);
            if (account == null)
                return "FEHLER: session";
            var documents = Documents(account);
            switch (script)
            {
                case "getDownloadCount.php":
                    return documents.Count(d => d.Status == 3).ToString();
                case "getDownloadList.php":
                    // filename|category|date|id|status|mandant, a line each; nothing when there is none
                    var lines = new StringBuilder();
                    foreach (var d in documents)
                        lines.Append(Path.GetFileName(d.Path) + "|" + d.Category + "|" + d.Date + "|" + d.Id + "|" + d.Status + "|" + account.Mandant + "\n");
                    return lines.ToString();
                case "getSaldo.php":
                    return "0|0";
                default:
                    var categories = (query["art"] ?? string.Empty).Split(',');
                    var states = (query["status"] ?? string.Empty).Split(',');
                    var doc = new XmlDocument();
                    var list = Add(doc.AppendChild(doc.CreateElement("Response")), "Downloads");
                    foreach (var d in documents.Where(d => categories.Contains(d.Category.ToString()) && states.Contains(d.Status.ToString())))
                    {
                        var node = Add(list, "Download");
                        Add(node, "ID", d.Id.ToString());
                        Add(node, "Dateiname", Path.GetFileName(d.Path));
                        Add(node, "Datum", d.Date.ToString());
                        Add(node, "Kategorie", d.Category.ToString());
                        Add(node, "Status", d.Status.ToString());
                    }
                    return doc.OuterXml;
            }
        }

        /// <summary>The file of a download request (getDownload.php, getDTSDownload.php), which goes to the archive; null for another script.</summary>
        private byte[] Download(string script, NameValueCollection query)
        {
            if (script != "getDownload.php" && script != "getDTSDownload.php")
                return null;
            var account = Session(query["sessID"]);
            if (account == null)
                return Encoding.UTF8.GetBytes("FEHLER: session");
            var document = Documents(account).Find(d => d.Id.ToString() == query["docid"]);
            if (document == null)
                throw new InvalidOperationException("Das Dokument " + query["docid"] + " gibt es nicht.");
            var bytes = File.ReadAllBytes(document.Path);
            lock (_documentIds) _archived.Add(document.Id);
            return bytes;
        }
    }
}
