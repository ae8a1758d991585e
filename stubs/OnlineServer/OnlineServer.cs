// Stand-in for the online services server (the Kanzlei services WebStamm, WebFibu, WebOpos, WebFaktura and WebDocument
// that the clients of 047 reach at https://<hmdasphost>:<hmdasphostport>/<service>, and WebWorkflow, 108's workflow
// client, OnlineServer.Workflow.cs; WebOpos's own operations in OnlineServer.Opos.cs), which can't be had: a small
// HTTPS server on 127.0.0.1 speaking SOAP 1.1 as the clients' basic HTTP binding does (text messages, MTOM packages
// where the client sends them), with Basic credentials "<berater>\<user>". What the project's own managers hold
// (clients, fiscal years, ledger accounts, ...) it reads and writes through them (OnlineServer.Stamm.cs). The rest it
// keeps in the PostgreSQL database its connection string names, in plain tables it creates when missing: accounts,
// their rights per client, bool settings (and the workflow service's text settings), the cash book
// (OnlineServer.Kasse.cs), the bank statements' heads (OnlineServer.Kam.cs), the invoices, articles (with their groups
// and units), customers' invoicing data and settings the Faktura service saves (as the clients' objects in the binary
// formatter, bytea keyed by id, read back with the types of the loaded client assembly), new ids from one sequence.
// Sessions and file locks are live state of the running server and stay in memory; an account's locks end with its
// logout or its last session. An operation it doesn't offer is answered with a SOAP fault.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using Npgsql;

namespace Vallalia.Stubs.OnlineServer
{
    /// <summary>The online server: listens on 127.0.0.1 with the given certificate (it needs its private key), its data in PostgreSQL.</summary>
    public sealed partial class OnlineServer : IDisposable
    {
        private const string Tempuri = "http://tempuri.org/";
        private const string SoapNs  = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string XsiNs   = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly X509Certificate2 _certificate;
        private readonly string _connectionString;
        private readonly object _sync = new object();
        private readonly Dictionary<Guid, string> _sessions = new Dictionary<Guid, string>();
        private readonly Dictionary<string, (string Account, string Program, DateTime Since)> _locks =
            new Dictionary<string, (string, string, DateTime)>(StringComparer.OrdinalIgnoreCase);
        private TcpListener _listener;
        private volatile bool _stopped;

        /// <summary>A server on the given certificate keeping its data in the PostgreSQL database the connection string names.</summary>
        public OnlineServer(X509Certificate2 certificate, string connectionString)
        {
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _connectionString = connectionString ?? throw new ArgumentNullException(nameof(connectionString));
            Execute("CREATE SEQUENCE IF NOT EXISTS online_id;"
                    + "CREATE TABLE IF NOT EXISTS online_account (name text PRIMARY KEY, password text NOT NULL, id bigint NOT NULL DEFAULT nextval('online_id'));"
                    + "CREATE TABLE IF NOT EXISTS online_setting (key text PRIMARY KEY, value boolean NOT NULL);"
                    + "CREATE TABLE IF NOT EXISTS online_ini (key text PRIMARY KEY, value text NOT NULL);"
                    + "CREATE TABLE IF NOT EXISTS online_privilege (account text, mandant_id bigint, name text, PRIMARY KEY (account, mandant_id, name));"
                    + "CREATE TABLE IF NOT EXISTS online_kasse (id bigint PRIMARY KEY, art text NOT NULL, mandant_id bigint NOT NULL, konto_id bigint NOT NULL, data bytea NOT NULL);"
                    + "CREATE TABLE IF NOT EXISTS kamkontoauszug (id bigint PRIMARY KEY, kamsachkontoid bigint NOT NULL, geloescht boolean NOT NULL DEFAULT FALSE, data bytea NOT NULL);"
                    + "CREATE TABLE IF NOT EXISTS online_rechnung (id bigint PRIMARY KEY, mandant_id bigint NOT NULL, data bytea NOT NULL);"
                    + "CREATE TABLE IF NOT EXISTS online_artikel (id bigint PRIMARY KEY, data bytea NOT NULL);"
                    + "CREATE TABLE IF NOT EXISTS online_kunde (id bigint PRIMARY KEY, mandant_id bigint NOT NULL, interessent_id bigint NOT NULL, data bytea NOT NULL);");
        }

        /// <summary>
        /// A self-signed certificate with its private key for the given host, made with the openssl program (Mono has
        /// no certificate request API); the clients accept it when its thumbprint is the environment's CertHash.
        /// </summary>
        public static X509Certificate2 CreateCertificate(string host)
        {
            var dir = Path.Combine(Path.GetTempPath(), "vallalia-online-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                OpenSsl(dir, "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 2 -subj /CN=" + host);
                OpenSsl(dir, "pkcs12 -export -in cert.pem -inkey key.pem -out cert.pfx -passout pass:online -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
                return new X509Certificate2(File.ReadAllBytes(Path.Combine(dir, "cert.pfx")), "online", X509KeyStorageFlags.Exportable);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        private static void OpenSsl(string dir, string arguments)
        {
            var start = new System.Diagnostics.ProcessStartInfo("openssl", arguments)
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true
            };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                var error = process.StandardError.ReadToEnd();
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException("openssl " + arguments + ": " + error);
            }
        }

        /// <summary>The port it listens on after <see cref="Start"/>.</summary>
        public int Port { get; private set; }

        /// <summary>Adds an account; the clients sign in as "berater\user". Returns its id (the workflow service's user id).</summary>
        public long AddAccount(int berater, string user, string password)
        {
            return (long)Scalar("INSERT INTO online_account (name, password) VALUES (@p0, @p1) ON CONFLICT (name) DO UPDATE SET password = EXCLUDED.password RETURNING id",
                                (berater + "\\" + user).ToLowerInvariant(), password);
        }

        /// <summary>The session ids registered and not yet destroyed.</summary>
        public IList<Guid> Sessions
        {
            get { lock (_sync) return _sessions.Keys.ToList(); }
        }

        public void Start(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "OnlineServer" }.Start();
        }

        public void Dispose()
        {
            _stopped = true;
            _listener?.Stop();
        }

        private void AcceptLoop()
        {
            while (!_stopped)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (var ssl = new SslStream(client.GetStream(), false))
                {
                    ssl.AuthenticateAsServer(_certificate, false, SslProtocols.Tls12, false);
                    while (!_stopped && HandleRequest(ssl)) { }
                }
            }
            catch (Exception)
            {
                // The client closed the connection or the handshake failed.
            }
        }

        /// <summary>
        /// Reads one HTTP request and answers it; false when the connection ends. Each answer ends its connection
        /// ("Connection: close"): Mono's HttpWebRequest at times never sent a call on a kept-alive connection, and the
        /// caller waited for its send timeout.
        /// </summary>
        private bool HandleRequest(Stream stream)
        {
            var requestLine = ReadLine(stream);
            if (string.IsNullOrEmpty(requestLine)) return false;
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (var line = ReadLine(stream); !string.IsNullOrEmpty(line); line = ReadLine(stream))
            {
                var colon = line.IndexOf(':');
                if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            if (headers.TryGetValue("Expect", out var expect) && expect.StartsWith("100", StringComparison.Ordinal))
                Write(stream, "HTTP/1.1 100 Continue\r\n\r\n", null);
            var length = headers.TryGetValue("Content-Length", out var cl) ? int.Parse(cl, CultureInfo.InvariantCulture) : 0;
            var body = new byte[length];
            for (var read = 0; read < length;)
            {
                var n = Read(stream, body, read, length - read);
                if (n <= 0) return false;
                read += n;
            }

            var account = Authenticate(headers);
            if (account == null)
            {
                Write(stream, "HTTP/1.1 401 Unauthorized\r\nWWW-Authenticate: Basic realm=\"Vallalia\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n", null);
                return false;
            }

            headers.TryGetValue("SOAPAction", out var action);
            action = (action ?? "").Trim('"');
            headers.TryGetValue("Content-Type", out var contentType);
            var mtom = IsMtom(contentType);
            string reply;
            var status = "200 OK";
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(mtom ? MtomRoot(body, contentType) : Encoding.UTF8.GetString(body));
                var ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("s", SoapNs);
                var call = (XmlElement)doc.SelectSingleNode("/s:Envelope/s:Body/*", ns);
                var path = action.Split('/');
                reply = Dispatch(account, path.Length > 1 ? path[path.Length - 2] : "", path[path.Length - 1], call);
                if (reply == null) status = "202 Accepted";
            }
            catch (Exception exc)
            {
                status = "500 Internal Server Error";
                reply = "<s:Fault><faultcode>s:Client</faultcode><faultstring xml:lang=\"de-DE\">" + Escape(Message(exc)) + "</faultstring></s:Fault>";
            }

            if (reply == null)
            {
                Write(stream, "HTTP/1.1 " + status + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n", null);
                return false;
            }
            var envelope = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"" + SoapNs + "\"><s:Body>" + reply + "</s:Body></s:Envelope>");
            var type = "text/xml; charset=utf-8";
            if (mtom) envelope = MtomPackage(envelope, out type);
            Write(stream, "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + envelope.Length + "\r\nConnection: close\r\n\r\n", envelope);
            return false;
        }

        private string Authenticate(IDictionary<string, string> headers)
        {
            if (!headers.TryGetValue("Authorization", out var value) || !value.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return null;
            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(value.Substring(6).Trim()));
            var colon = pair.IndexOf(':');
            if (colon < 0) return null;
            var name = pair.Substring(0, colon);
            var password = (string)Scalar("SELECT password FROM online_account WHERE name = @p0", name.ToLowerInvariant());
            return password != null && password == pair.Substring(colon + 1) ? name : null;
        }

        /// <summary>Runs an operation of the service contract; returns the response element, or null for a one-way operation.</summary>
        private string Dispatch(string account, string contract, string operation, XmlElement call)
        {
            if (contract == WorkflowContract && operation != "Logout")
                return DispatchWorkflow(account, operation, call);
            if (contract == OposContract)
                return DispatchOpos(account, operation, call);
            var data = DispatchStamm(account, operation, call) ?? DispatchKasse(account, operation, call) ?? DispatchBuchungen(account, operation, call)
                       ?? DispatchAuswertungen(operation, call) ?? DispatchKam(account, operation, call)
                       ?? DispatchMaske(account, operation, call) ?? DispatchKontoblatt(account, operation, call) ?? DispatchTexte(account, operation, call)
                       ?? DispatchMenues(account, operation, call) ?? DispatchSuche(account, operation, call)
                       ?? DispatchMaskeBerechnung(operation, call) ?? DispatchOss(operation, call) ?? DispatchOposStamm(operation, call)
                       ?? DispatchFakturaFibu(operation, call) ?? DispatchFakturaKunden(operation, call) ?? DispatchFakturaArtikel(account, contract, operation, call)
                       ?? DispatchFakturaRechnungen(contract, operation, call);
            if (data != null) return data;
            switch (operation)
            {
                case "RegisterSession":
                    lock (_sync) _sessions[Guid.Parse(Arg(call, "sessionId"))] = account;
                    return Result(operation, "true");
                case "KeepAlive":
                    lock (_sync)
                        if (!_sessions.ContainsKey(Guid.Parse(Arg(call, "sessionId"))))
                            throw new InvalidOperationException("Die Sitzung ist nicht angemeldet.");
                    return null;
                case "DestroySession":
                    lock (_sync)
                    {
                        _sessions.Remove(Guid.Parse(Arg(call, "sessionId")));
                        if (!_sessions.ContainsValue(account)) ReleaseLocks(account);
                    }
                    return null;
                case "Logout":
                    lock (_sync)
                    {
                        foreach (var id in _sessions.Where(x => x.Value == account).Select(x => x.Key).ToList())
                            _sessions.Remove(id);
                        ReleaseLocks(account);
                    }
                    return null;
                case "CreateLock":
                    return Result(operation, CreateLock(account, Arg(call, "fileName"), Arg(call, "programName")));
                case "RemoveLock":
                    lock (_sync)
                    {
                        var fileName = Arg(call, "fileName");
                        if (_locks.TryGetValue(fileName, out var held) && held.Account == account)
                            _locks.Remove(fileName);
                    }
                    return null;
                case "LoadConfig":
                case "LoadConfigAuthenticatedUser":
                {
                    var stored = Scalar("SELECT value FROM online_setting WHERE key = @p0", SettingKey(account, operation == "LoadConfig", call));
                    var value = stored != null ? (bool)stored : XmlConvert.ToBoolean(Arg(call, "defaultValue"));
                    return Result(operation, value ? "true" : "false");
                }
                case "SaveConfig":
                case "SaveConfigAuthenticatedUser":
                {
                    Execute("INSERT INTO online_setting (key, value) VALUES (@p0, @p1) ON CONFLICT (key) DO UPDATE SET value = EXCLUDED.value",
                            SettingKey(account, operation == "SaveConfig", call), XmlConvert.ToBoolean(Arg(call, "value")));
                    return EmptyResult(operation);
                }
                case "SaveRechnung":
                    return BoxResult(operation, SaveRechnung(Unbox(call, "rechnungBase")));
                case "LoadRechnungspositionen":
                {
                    var id = (long)Property(Property(Unbox(call, "rechnungBase"), "DbData"), "Id");
                    return BoxResult(operation, Load("online_rechnung", id));
                }
                case "LoadRechnungen":
                {
                    var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
                    var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(
                        LibraryType("Vallalia.Data.Faktura.Models.RechnungBase")));
                    foreach (var row in Rows("SELECT data FROM online_rechnung WHERE mandant_id = @p0 ORDER BY id", mandantId))
                        list.Add(Deserialize((byte[])row[0]));
                    return BoxResult(operation, list);
                }
                case "LoadArtikel":
                    return BoxResult(operation, Load("online_artikel", XmlConvert.ToInt64(Arg(call, "artikelId"))));
                case "LoadArtikelCollection":
                {
                    var firmaId = XmlConvert.ToInt64(Arg(call, "firmaId"));
                    var gruppe = Arg(call, "artikelgruppeId");
                    dynamic collection = Activator.CreateInstance(LibraryType("Vallalia.Data.Faktura.Models.ArtikelCollection"));
                    foreach (var row in Rows("SELECT data FROM online_artikel ORDER BY id"))
                    {
                        var artikel = Deserialize((byte[])row[0]);
                        var artikelData = Property(artikel, "DbData");
                        if ((long)Property(artikelData, "MandantId") == firmaId && (gruppe == null || (long)Property(artikelData, "ArtikelgruppeId") == XmlConvert.ToInt64(gruppe)))
                            collection.Add((dynamic)artikel);
                    }
                    return BoxResult(operation, (object)collection);
                }
                case "CreateNewRechnung":
                    return BoxResult(operation, CreateNewRechnung(XmlConvert.ToInt64(Arg(call, "mandantId")), Unbox(call, "kunde")));
                default:
                    throw new NotSupportedException("Die Operation " + operation + " bietet dieser Server nicht an.");
            }
        }

        /// <summary>
        /// Stores an invoice: it and its new lines get the next ids. Returns the stored invoice.
        /// </summary>
        private object SaveRechnung(object rechnung)
        {
            var data = Property(rechnung, "DbData");
            if ((long)Property(data, "Id") == 0)
                Set(data, "Id", NextId());
            foreach (var line in (System.Collections.IEnumerable)Property(rechnung, "Positionen"))
            {
                var position = Property(line, "DbData");
                if ((long)Property(position, "Id") == 0)
                    Set(position, "Id", NextId());
            }
            var bytes = Serialize(rechnung);
            Execute("INSERT INTO online_rechnung (id, mandant_id, data) VALUES (@p0, @p1, @p2) ON CONFLICT (id) DO UPDATE SET mandant_id = EXCLUDED.mandant_id, data = EXCLUDED.data",
                    (long)Property(data, "Id"), (long)Property(data, "MandantId"), bytes);
            return Deserialize(bytes);
        }

        /// <summary>
        /// A new invoice of the client to the customer, not yet stored: dated today, due after the customer's net days,
        /// with the next provisional number among the client's invoices.
        /// </summary>
        private object CreateNewRechnung(long mandantId, object kunde)
        {
            var data = Activator.CreateInstance(LibraryType("Vallalia.Warenwirtschaft.FakturaRechnungsBase"));
            dynamic rechnung = Activator.CreateInstance(LibraryType("Vallalia.Data.Faktura.Models.RechnungBase"), data, null);
            var nummer = Rows("SELECT data FROM online_rechnung WHERE mandant_id = @p0", mandantId)
                .Select(row => (int)Property(Property(Deserialize((byte[])row[0]), "DbData"), "Vorlaeufigenummer")).DefaultIfEmpty(0).Max() + 1;
            ((dynamic)data).MandantId = mandantId;
            ((dynamic)data).Vorlaeufigenummer = nummer;
            ((dynamic)data).Datum = DateTime.Today;
            ((dynamic)data).Faelligkeitsdatum = DateTime.Today.AddDays(kunde != null ? (short)Property(kunde, "Nettotage") : 0);
            if (kunde != null) rechnung.SetKunde((dynamic)kunde);
            return rechnung;
        }

        /// <summary>The stored entity with that id in the table, or null.</summary>
        private object Load(string table, long id)
        {
            var bytes = (byte[])Scalar("SELECT data FROM " + table + " WHERE id = @p0", id);
            return bytes != null ? Deserialize(bytes) : null;
        }

        /// <summary>The next id for an invoice, an invoice line, an article or a ledger account.</summary>
        private long NextId() => (long)Scalar("SELECT nextval('online_id')");

        private void Execute(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(_connectionString))
            {
                connection.Open();
                using (var command = Command(connection, sql, values))
                    command.ExecuteNonQuery();
            }
        }

        /// <summary>The first column of the first row, or null.</summary>
        private object Scalar(string sql, params object[] values) => Rows(sql, values).FirstOrDefault()?[0];

        /// <summary>The rows the query reads (a database null as null).</summary>
        private List<object[]> Rows(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var connection = new NpgsqlConnection(_connectionString))
            {
                connection.Open();
                using (var command = Command(connection, sql, values))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row.Select(x => x is DBNull ? null : x).ToArray());
                    }
            }
            return rows;
        }

        /// <summary>A command with the values as parameters @p0, @p1, ...</summary>
        private static NpgsqlCommand Command(NpgsqlConnection connection, string sql, object[] values)
        {
            var command = new NpgsqlCommand(sql, connection);
            for (var i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            return command;
        }

        private static object Property(object target, string name) => target.GetType().GetProperty(name).GetValue(target);

        private static void Set(object target, string name, object value) => target.GetType().GetProperty(name).SetValue(target, value);

        /// <summary>The type of that full name in the client assembly.</summary>
        private static Type LibraryType(string name) => Type.GetType(name + ", Vallalia", true);

        /// <summary>The object packed in a TransportBox argument (its Content), or null.</summary>
        private static object Unbox(XmlElement call, string name)
        {
            var box = call.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == name);
            var content = box?.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "Content");
            if (content == null || content.GetAttribute("nil", XsiNs) == "true") return null;
            return Compressor("UnPack").Invoke(null, new object[] { Convert.FromBase64String(content.InnerText) });
        }

        /// <summary>The value packed as the clients pack it.</summary>
        private static byte[] Pack(object value) => (byte[])Compressor("Pack").Invoke(null, new[] { value });

        /// <summary>The packing method of that name of the clients' own TransportCompressor (044), for any object.</summary>
        private static System.Reflection.MethodInfo Compressor(string name) =>
            LibraryType("Vallalia.Data.TransportCompressor").GetMethod(name).MakeGenericMethod(typeof(object));

        private static byte[] Serialize(object content)
        {
            using (var stream = new MemoryStream())
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, content);
                return stream.ToArray();
            }
        }

        private static object Deserialize(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
                return new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream);
        }

        /// <summary>A TransportBox answer: the object packed as the clients pack it (nil for null).</summary>
        private static string BoxResult(string operation, object content) =>
            "<" + operation + "Response xmlns=\"" + Tempuri + "\">" + BoxElement(operation + "Result", content) + "</" + operation + "Response>";

        /// <summary>A TransportBox element of an answer (a result or an out parameter), nil for null.</summary>
        private static string BoxElement(string name, object content) =>
            "<" + name + " xmlns:a=\"http://schemas.datacontract.org/2004/07/Vallalia.Data\" xmlns:i=\"" + XsiNs + "\""
            + (content == null ? " i:nil=\"true\"/>" : "><a:Content>" + Convert.ToBase64String(Pack(content)) + "</a:Content><a:IsError>false</a:IsError></" + name + ">");

        /// <summary>(locked, text) as the clients read it: true while this account holds the lock, else who holds it.</summary>
        private string CreateLock(string account, string fileName, string programName)
        {
            bool locked;
            string text;
            lock (_sync)
            {
                if (!_locks.TryGetValue(fileName, out var held) || held.Account == account)
                {
                    _locks[fileName] = (account, programName, held.Account == account ? held.Since : DateTime.Now);
                    locked = true;
                    text = "";
                }
                else
                {
                    locked = false;
                    text = "Die Sperre wurde von \"" + held.Account + "\" (" + held.Program + ") um " + held.Since.ToString("t", CultureInfo.GetCultureInfo("de-DE")) + " gesetzt.";
                }
            }
            return "<a:m_Item1>" + (locked ? "true" : "false") + "</a:m_Item1><a:m_Item2>" + Escape(text) + "</a:m_Item2>";
        }

        /// <summary>The account's locks end with its last session.</summary>
        private void ReleaseLocks(string account)
        {
            foreach (var fileName in _locks.Where(x => x.Value.Account == account).Select(x => x.Key).ToList())
                _locks.Remove(fileName);
        }

        /// <summary>A setting of one mandant (or none), program, section and key; per user, or shared when no user is named.</summary>
        private static string SettingKey(string account, bool userFromCall, XmlElement call)
        {
            var user = userFromCall ? Arg(call, "userName") ?? "" : account;
            return string.Join("\u001f", Arg(call, "mandantId") ?? "", user, Arg(call, "programName"), Arg(call, "sectionName"), Arg(call, "keyName"));
        }

        private static string Arg(XmlElement call, string name)
        {
            var node = call.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == name);
            if (node == null || node.GetAttribute("nil", XsiNs) == "true") return null;
            return node.InnerText;
        }

        private static string Result(string operation, string content)
        {
            return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result xmlns:a=\"http://schemas.datacontract.org/2004/07/System\" xmlns:i=\"" + XsiNs + "\">"
                   + content + "</" + operation + "Result></" + operation + "Response>";
        }

        /// <summary>The answer of an operation that returns nothing.</summary>
        private static string EmptyResult(string operation) => "<" + operation + "Response xmlns=\"" + Tempuri + "\"/>";

        /// <summary>The message of a failure, of the called method's own where it was called through reflection.</summary>
        private static string Message(Exception exc) =>
            (exc is System.Reflection.TargetInvocationException && exc.InnerException != null ? exc.InnerException : exc).Message;

        private static string Escape(string text) => SecurityElementEscape(text ?? "");

        private static string SecurityElementEscape(string text) =>
            text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

        private static string ReadLine(Stream stream)
        {
            var bytes = new List<byte>();
            var one = new byte[1];
            while (Read(stream, one, 0, 1) > 0)
            {
                if (one[0] == '\n') return Encoding.ASCII.GetString(bytes.ToArray()).TrimEnd('\r');
                bytes.Add(one[0]);
            }
            return bytes.Count == 0 ? null : Encoding.ASCII.GetString(bytes.ToArray());
        }

        /// <summary>
        /// Reads from the connection without holding a thread-pool thread: Mono's SslStream runs a synchronous read as a
        /// blocking socket read on a thread-pool thread, so each connection waiting for its request would
        /// hold one, and calls in the same process waited for the pool to grow.
        /// </summary>
        private static int Read(Stream stream, byte[] buffer, int offset, int count) =>
            stream.ReadAsync(buffer, offset, count).GetAwaiter().GetResult();

        private static void Write(Stream stream, string head, byte[] body)
        {
            var bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            if (body != null) stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }
}
