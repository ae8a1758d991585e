// Stand-in for the tax office portal server (the discovery script checkPortalUri.php and the client scripts anmeldung.php,
// check_login.php, upload_dts.php, logo.php, getTerminalList.php, killSession.php, passwordchange.php, ... under
// ".../asp.client/<version>"), which can't be had: a small HTTP server on 127.0.0.1 that answers from its own
// store of accounts, sessions and uploaded files. The scan client is pointed at it through its PortalServer setting.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace Vallalia.Stubs.Portal
{
    /// <summary>One portal login: firm portal, user, password and what the portal tells the client about it.</summary>
    public sealed class PortalAccount
    {
        public string Portal { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string Mandant { get; set; }
        public string FullName { get; set; }
        /// <summary>Portal role: Kunde, Gast, Interessent, jeder are clients; every other role is staff.</summary>
        public string UserPerm { get; set; } = "Kunde";
        public string CompanyName { get; set; }
        public bool Multilingual { get; set; }
        /// <summary>The Belegmaster (batch scan) right, carried in the sign-in answer as "bm".</summary>
        public bool Belegmaster { get; set; }
        /// <summary>The document transfer right, carried in the sign-in answer as "dts".</summary>
        public bool Dts { get; set; }
        /// <summary>The batch scan's largest document in pages (0: no limit), carried in the sign-in answer as "max_stack_size".</summary>
        public long MaxStackSize { get; set; }
        /// <summary>Whether the batch scan may scan in colour, carried in the sign-in answer as "color_scan_allowed".</summary>
        public bool ColorScanAllowed { get; set; }
    }

    /// <summary>A file the client uploaded, as the portal stored it.</summary>
    public sealed class PortalUpload
    {
        public string Portal { get; set; }
        public string User { get; set; }
        public string FileName { get; set; }
        public NameValueCollection Fields { get; set; }
        public string StoredPath { get; set; }
    }

    public sealed partial class PortalServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, PortalAccount> _sessions = new Dictionary<string, PortalAccount>();
        private readonly List<PortalAccount> _accounts = new List<PortalAccount>();
        private readonly List<PortalUpload> _uploads = new List<PortalUpload>();
        private readonly string _storeDirectory;
        private readonly Thread _thread;

        /// <param name="storeDirectory">where uploaded files are kept</param>
        /// <param name="port">the port to listen on; 0: a free one</param>
        public PortalServer(string storeDirectory, int port = 0)
        {
            _storeDirectory = storeDirectory;
            Directory.CreateDirectory(storeDirectory);
            Port = port;
            if (Port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "PortalServer" };
            _thread.Start();
        }

        public int Port { get; }

        /// <summary>The address of the client scripts, for the client's PortalServer setting.</summary>
        public string ScriptAddress => "http://127.0.0.1:" + Port + "/asp.client/1.0.0.9.6";

        /// <summary>The address of the portal's discovery script, for the batch scan's PortalDiscovery setting.</summary>
        public string DiscoveryAddress => "http://127.0.0.1:" + Port + "/checkPortalUri.php";

        /// <summary>The online services server the sign-in answer names (its port and certificate hash; 0 and null: none).</summary>
        public int WebservicePort { get; set; }
        public string WebserviceCertHash { get; set; }

        public IList<PortalUpload> Uploads { get { lock (_uploads) return _uploads.ToArray(); } }

        public PortalAccount AddAccount(PortalAccount account)
        {
            lock (_accounts) _accounts.Add(account);
            return account;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    var bytes = Download(Path.GetFileName(context.Request.Url.AbsolutePath), HttpUtility.ParseQueryString(context.Request.Url.Query))
                                ?? Encoding.UTF8.GetBytes(Answer(context.Request));
                    context.Response.ContentType = "text/plain; charset=utf-8";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    var bytes = Encoding.UTF8.GetBytes(ex.Message);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private string Answer(HttpListenerRequest request)
        {
            var script = Path.GetFileName(request.Url.AbsolutePath);
            var query = HttpUtility.ParseQueryString(request.Url.Query);
            var stacks = AnswerStacks(script, query) ?? AnswerDocuments(script, query);
            if (stacks != null)
                return stacks;
            switch (script)
            {
                case "anmeldung.php":
                    return Login(ReadForm(request));
                case "check_login.php":
                    return Session(query["sessionid"]) != null ? "1" : "0";
                case "upload_dts.php":
                    return Upload(request);
                case "logo.php":
                    // No firm logos are kept here: an empty answer means none.
                    return Session(query["sessionid"]) != null ? string.Empty : "FEHLER: session";
                case "getTerminalList.php":
                    // No terminal servers are kept here: an empty list.
                    return Session(query["sessID"]) != null ? string.Empty : "FEHLER: session";
                case "killSession.php":
                    lock (_sessions) _sessions.Remove(query["sessID"] ?? string.Empty);
                    return string.Empty;
                case "checkPortalUri.php":
                    return Discover(ReadForm(request)["portal"]);
                case "passwordchange.php":
                    return ChangePassword(ReadForm(request));
                default:
                    throw new InvalidOperationException("unknown script " + script);
            }
        }

        /// <summary>The server base address for a portal that has accounts here; nothing for another.</summary>
        private string Discover(string portal)
        {
            lock (_accounts)
                foreach (var account in _accounts)
                    if (string.Equals(account.Portal, portal, StringComparison.OrdinalIgnoreCase))
                        return "http://127.0.0.1:" + Port;
            return string.Empty;
        }

        private PortalAccount Session(string sessionId)
        {
            lock (_sessions)
                return sessionId != null && _sessions.TryGetValue(sessionId, out var account) ? account : null;
        }

        private string Login(NameValueCollection form)
        {
            PortalAccount account;
            lock (_accounts)
                account = _accounts.Find(a => string.Equals(a.Portal, form["portal"], StringComparison.OrdinalIgnoreCase)
                                              && string.Equals(a.User, form["userid"], StringComparison.OrdinalIgnoreCase));
            if (account == null || account.Password != form["passwd"])
                return "FEHLER: " + form["portal"] + "/" + form["userid"];

            var sessionId = Guid.NewGuid().ToString("N");
            lock (_sessions) _sessions[sessionId] = account;

            var doc = new XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("globaldata"));
            Add(Add(root, "session"), "sessionid", sessionId);
            var company = Add(root, "kanzlei");
            Add(company, "company_name", account.CompanyName ?? account.Portal);
            Add(company, "bm", account.Belegmaster ? "1" : "0");
            Add(company, "dts", account.Dts ? "1" : "0");
            if (WebservicePort > 0)
            {
                Add(company, "webserviceport", WebservicePort.ToString());
                Add(company, "webservice_cert_hash", WebserviceCertHash);
            }
            var user = Add(root, "user");
            Add(user, "mandant", account.Mandant);
            Add(user, "username", account.FullName ?? account.User);
            Add(user, "userperm", account.UserPerm);
            Add(user, "language", account.Multilingual ? "1" : "0");
            Add(user, "bm", account.Belegmaster ? "1" : "0");
            ((XmlElement)Add(user, "dts")).SetAttribute("allow", account.Dts ? "1" : "0");
            Add(user, "color_scan_allowed", account.ColorScanAllowed ? "1" : "0");
            Add(user, "max_stack_size", account.MaxStackSize.ToString());
            return doc.OuterXml;
        }

        /// <summary>Sets the account's new password (pTwo) when the old one (pOne) is right, for the session's own account.</summary>
        private string ChangePassword(NameValueCollection form)
        {
            var account = Session(form["sessId"]);
            var doc = new XmlDocument();
            var root = (XmlElement)doc.AppendChild(doc.CreateElement("pw_change"));
            string result = "ERROR", message;
            if (account == null || !string.Equals(account.User, form["userid"], StringComparison.OrdinalIgnoreCase)
                || !string.Equals(account.Portal, form["portal"], StringComparison.OrdinalIgnoreCase))
                message = "Die Sitzung ist nicht angemeldet.";
            else if (account.Password != form["pOne"])
                message = "Das alte Passwort ist falsch.";
            else
            {
                account.Password = form["pTwo"];
                result = "OK";
                message = "Das Passwort wurde geändert.";
            }
            root.SetAttribute("result", result);
            Add(root, "message", message);
            return doc.OuterXml;
        }

        private static XmlNode Add(XmlNode parent, string name, string text = null)
        {
            var node = parent.AppendChild(parent.OwnerDocument.CreateElement(name));
            if (text != null)
                node.InnerText = text;
            return node;
        }

        private static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return HttpUtility.ParseQueryString(reader.ReadToEnd(), Encoding.UTF8);
        }

        /// <summary>Stores the "file" part of a multipart upload; the other parts are kept as fields.</summary>
        private string Upload(HttpListenerRequest request)
        {
            var boundary = "--" + request.ContentType.Substring(request.ContentType.IndexOf("boundary=", StringComparison.Ordinal) + 9);
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            var latin = Encoding.GetEncoding(28591).GetString(body);
            var fields = new NameValueCollection();
            string fileName = null;
            byte[] fileBytes = null;
            foreach (var part in latin.Split(new[] { boundary }, StringSplitOptions.None))
            {
                var headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0)
                    continue;
                var header = part.Substring(0, headerEnd);
                var content = part.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n"))
                    content = content.Substring(0, content.Length - 2);
                var name = Between(header, "name=\"", "\"");
                var file = Between(header, "filename=\"", "\"");
                if (file != null)
                {
                    fileName = file;
                    fileBytes = Encoding.GetEncoding(28591).GetBytes(content);
                }
                else if (name != null)
                {
                    fields[name] = Encoding.UTF8.GetString(Encoding.GetEncoding(28591).GetBytes(content));
                }
            }
            var account = Session(fields["sessID"] ?? fields["sessionid"] ?? fields["session"]);
            if (account == null)
                return "FEHLER: session";
            if (fileName == null)
                return "FEHLER: file";
            var stored = Path.Combine(_storeDirectory, Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(fileName));
            File.WriteAllBytes(stored, fileBytes);
            lock (_uploads)
                _uploads.Add(new PortalUpload { Portal = account.Portal, User = account.User, FileName = fileName, Fields = fields, StoredPath = stored });
            return string.Empty;
        }

        private static string Between(string text, string start, string end)
        {
            var i = text.IndexOf(start, StringComparison.Ordinal);
            if (i < 0)
                return null;
            i += start.Length;
            var j = text.IndexOf(end, i, StringComparison.Ordinal);
            return j < 0 ? null : text.Substring(i, j - i);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
