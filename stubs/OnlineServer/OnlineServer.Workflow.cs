// Stand-in for the online services server's workflow service (WebWorkflow, 106 Vallalia.Workflow.Web.IWorkflowService),
// which the workflow client (108 Vallalia.Workflow.WorkflowServiceClient) reaches at the same address with its basic
// HTTP binding in MTOM message form (see OnlineServer.cs): the answers go out as the MTOM package of a SOAP 1.1
// envelope, streams inline, in the binary formatter as the client reads them. It answers the calls of the workflow
// client's start (108 Program.Run, DataModel and the window's settings):
// - LoadMandanten: the signed-in user (a web user of the portal, WorkflowUser.FromWebUser, with the firms of
//   FirmaManager) and the clients of MandantManager, with their firm assignments, for which the account holds the
//   workflow right Start; GetLoginInfo the user alone, GetAllUsers the accounts of the same Berater;
// - LoadMandantPrivileges: the WorkflowPrivilege flags named on the `privilege` lines of the account the user id names,
//   for the client (by the names of WorkflowPrivilege's properties); GetFirmaPrivileges: none, as the lines give rights
//   per client only;
// - CheckLicense: what the service's "empty" licence answers (UserLizenzCollection.CheckLizenz), so nothing is licensed;
// - GetAktuellesFibuWirtschaftsjahr: the client's fiscal year whose Fibu status is current (WirtschaftsjahrManager);
// - ReadIni/WriteIni: text settings in its own table online_ini.
// Any other operation of the service is answered with a SOAP fault that names it. WorkflowUser needs WPF (its IconBrush is
// a PresentationCore brush): where WPF is missing (Mono), the calls that answer users are faults that say so.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private const string WorkflowContract = "IWorkflowService";
        private const string MtomStart = "<http://tempuri.org/0>";

        /// <summary>Adds a firm with the given id, number and name through the client assembly's FirmaManager and moves the table's id sequence past it; a firm that exists keeps its data.</summary>
        public void AddFirma(long id, short number, string name)
        {
            lock (_dataSync)
            {
                var firma = Activator.CreateInstance(LibraryType("DrariRia.Firma"));
                Set(firma, "Id", id);
                Set(firma, "Nummer", number);
                Set(firma, "Bezeichnung", name);
                var manager = (dynamic)Manager("DrariRia.FirmaManager");
                if (((IEnumerable)manager.LoadFirmen(true)).Cast<object>().Any(f => (long)Property(f, "Id") == id))
                    return;
                manager.InsertNew((dynamic)firma);
                Execute("SELECT setval(pg_get_serial_sequence('firma', 'id'), @p0) WHERE @p0 >= nextval(pg_get_serial_sequence('firma', 'id'))", id);
            }
        }

        /// <summary>Runs an operation of the workflow service; a fault for one it doesn't offer.</summary>
        private string DispatchWorkflow(string account, string operation, XmlElement call)
        {
            switch (operation)
            {
                case "LoadMandanten":
                {
                    var mandantType = LibraryType("DrariRia.Mandant");
                    var userType = LibraryType("Vallalia.Workflow.IWorkflowUser");
                    var listType = typeof(List<>).MakeGenericType(mandantType);
                    var mandanten = (IList)Activator.CreateInstance(listType);
                    lock (_dataSync)
                    {
                        var manager = (dynamic)Manager("DrariRia.MandantManager");
                        foreach (var mandant in (IEnumerable)Generic(manager, "LoadMandanten", mandantType))
                            if ((bool)Property(WorkflowPrivilege(account, (long)Property(mandant, "Id")), "Start"))
                            {
                                manager.LoadFirmen((dynamic)mandant);
                                mandanten.Add(mandant);
                            }
                    }
                    var result = Activator.CreateInstance(typeof(Tuple<,>).MakeGenericType(userType, listType), WorkflowUsers(account)[account.ToLowerInvariant()], mandanten);
                    return StreamResult(operation, result);
                }
                case "GetLoginInfo":
                    return StreamResult(operation, WorkflowUsers(account)[account.ToLowerInvariant()]);
                case "GetAllUsers":
                {
                    var dictionary = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(string), LibraryType("Vallalia.Workflow.IWorkflowUser")));
                    foreach (var user in WorkflowUsers(account).Values)
                        dictionary[(string)Property(user, "DbKennung")] = user;
                    return StreamResult(operation, dictionary);
                }
                case "LoadMandantPrivileges":
                {
                    // The rights of the account the user id names (any account: the callers ask for other users too).
                    var user = (string)Scalar("SELECT name FROM online_account WHERE id = @p0", XmlConvert.ToInt64(Arg(call, "userId")));
                    return ContractResult(operation, WorkflowPrivilege(user, user != null ? XmlConvert.ToInt64(Arg(call, "mandantId")) : (long?)null));
                }
                case "GetFirmaPrivileges":
                    return ContractResult(operation, WorkflowPrivilege(account, null));
                case "CheckLicense":
                {
                    var lizenzen = Activator.CreateInstance(LibraryType("Vallalia.Lizenzen.UserLizenzCollection"));
                    ((dynamic)lizenzen).LoadXml(0L, "empty");
                    var feature = Enum.Parse(LibraryType("Vallalia.Lizenzen.WebFeatureId"), Arg(call, "featureId"));
                    var check = lizenzen.GetType().GetMethod("CheckLizenz").Invoke(lizenzen, new[] { feature, XmlConvert.ToInt64(Arg(call, "mandantId")), XmlConvert.ToInt32(Arg(call, "anzahl")) });
                    return ContractResult(operation, check);
                }
                case "GetAktuellesFibuWirtschaftsjahr":
                {
                    object aktuell;
                    lock (_dataSync)
                        aktuell = ((IDictionary)((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadMandantWirtschaftsjahre(XmlConvert.ToInt64(Arg(call, "mandantId")), true))
                            .Values.Cast<object>().FirstOrDefault(j => Property(j, "StatusFiBu").ToString() == "Aktuell");
                    return StreamResult(operation, aktuell ?? throw new InvalidOperationException("Der Mandant hat kein aktuelles Wirtschaftsjahr der Fibu."));
                }
                case "ReadIni":
                {
                    var stored = (string)Scalar("SELECT value FROM online_ini WHERE key = @p0", IniKey(call, "schluessel"));
                    return ContractResult(operation, stored ?? Arg(call, "defaultValue") ?? "");
                }
                case "WriteIni":
                    Execute("INSERT INTO online_ini (key, value) VALUES (@p0, @p1) ON CONFLICT (key) DO UPDATE SET value = EXCLUDED.value",
                            IniKey(call, "schluessel"), Arg(call, "value") ?? "");
                    return EmptyResult(operation);
                default:
                    throw new NotSupportedException("Die Operation " + operation + " des Workflow-Dienstes bietet dieser Server nicht an.");
            }
        }

        /// <summary>A setting of one client (or none), user (or none), program, section and key.</summary>
        private static string IniKey(XmlElement call, string key) =>
            string.Join("\u001f", Arg(call, "mandantId") ?? "0", Arg(call, "anwender") ?? "", Arg(call, "programm"), Arg(call, "abschnitt"), Arg(call, key));

        /// <summary>
        /// The workflow users of the accounts of the signed-in account's Berater, by account name (lower case): web users of
        /// the portal, each with all firms of FirmaManager; the signed-in one is the current user.
        /// </summary>
        private Dictionary<string, object> WorkflowUsers(string account)
        {
            var berater = account.Substring(0, account.IndexOf('\\') + 1).ToLowerInvariant();
            var firmaType = LibraryType("Vallalia.Workflow.WorkflowFirma");
            var firmen = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(firmaType));
            lock (_dataSync)
                foreach (var firma in (IEnumerable)((dynamic)Manager("DrariRia.FirmaManager")).LoadFirmen(false))
                    firmen.Add(Activator.CreateInstance(firmaType, Property(firma, "Id"), (int)(short)Property(firma, "Nummer"), Property(firma, "Bezeichnung"), false));
            MethodInfo fromWebUser;
            try
            {
                fromWebUser = LibraryType("Vallalia.Workflow.WorkflowUser").GetMethod("FromWebUser");
            }
            catch (TypeLoadException exc)
            {
                throw new NotSupportedException("Der Workflow-Benutzer (WorkflowUser) lässt sich hier nicht laden, sein IconBrush ist ein WPF-Pinsel (PresentationCore): " + exc.Message);
            }
            var users = new Dictionary<string, object>();
            foreach (var row in Rows("SELECT name, id FROM online_account WHERE starts_with(name, @p0) ORDER BY id", berater))
            {
                var name = (string)row[0];
                var webUser = Activator.CreateInstance(LibraryType("Vallalia.Web.WebUser"));
                Set(webUser, "Id", (long)row[1]);
                Set(webUser, "Portal", int.Parse(name.Substring(0, name.IndexOf('\\'))));
                Set(webUser, "PortalUserId", name.Substring(name.IndexOf('\\') + 1));
                Set(webUser, "DisplayName", name.Substring(name.IndexOf('\\') + 1));
                users[name] = fromWebUser.Invoke(null, new[] { webUser, name == account.ToLowerInvariant(), firmen });
            }
            return users;
        }

        /// <summary>
        /// The account's workflow rights for the client: the WorkflowPrivilege flags whose property is named on the
        /// account's lines for it (none without a client).
        /// </summary>
        private object WorkflowPrivilege(string account, long? mandantId)
        {
            var type = LibraryType("Vallalia.Workflow.WorkflowPrivilege");
            var field = type.GetField("permissions", BindingFlags.Instance | BindingFlags.NonPublic);
            var names = mandantId.HasValue ? Rights(account, mandantId.Value) : new HashSet<string>();
            ulong granted = 0;
            foreach (var flag in Enum.GetValues(type.GetNestedType("Permissions", BindingFlags.NonPublic)))
            {
                var probe = Activator.CreateInstance(type, true);
                field.SetValue(probe, Convert.ToUInt64(flag));
                if (type.GetProperties().Any(p => p.PropertyType == typeof(bool) && names.Contains(p.Name) && (bool)p.GetValue(probe)))
                    granted |= Convert.ToUInt64(flag);
            }
            var privilege = Activator.CreateInstance(type, true);
            field.SetValue(privilege, granted);
            return privilege;
        }

        /// <summary>The names on the account's `privilege` lines for the client.</summary>
        private HashSet<string> Rights(string account, long mandantId) =>
            new HashSet<string>(Rows("SELECT name FROM online_privilege WHERE account = @p0 AND mandant_id = @p1", account.ToLowerInvariant(), mandantId)
                                    .Select(row => (string)row[0]));

        /// <summary>Whether the request is an MTOM package (multipart/related), as the workflow client sends.</summary>
        private static bool IsMtom(string contentType) =>
            contentType != null && contentType.StartsWith("multipart/related", StringComparison.OrdinalIgnoreCase);

        /// <summary>The SOAP envelope of an MTOM package: the part the start parameter names, else the first.</summary>
        private static string MtomRoot(byte[] body, string contentType)
        {
            var latin = Encoding.GetEncoding("ISO-8859-1");
            var text = latin.GetString(body);
            if (MimeParameter(contentType, "boundary") == null)
            {
                // Mono's client names the boundary in MIME headers at the start of the body.
                var headEnd = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                contentType = text.Substring(0, Math.Max(headEnd, 0)).Split(new[] { "\r\n" }, StringSplitOptions.None)
                                  .Select(line => line.Split(new[] { ':' }, 2))
                                  .Where(pair => pair.Length == 2 && pair[0].Trim().Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                                  .Select(pair => pair[1].Trim()).FirstOrDefault() ?? contentType;
            }
            var start = MimeParameter(contentType, "start");
            string root = null;
            // What stands before the first boundary is no part.
            foreach (var part in text.Split(new[] { "--" + MimeParameter(contentType, "boundary") }, StringSplitOptions.None).Skip(1))
            {
                var split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0) continue;
                var content = part.Substring(split + 4);
                if (content.EndsWith("\r\n", StringComparison.Ordinal)) content = content.Substring(0, content.Length - 2);
                if (start != null && part.Substring(0, split).IndexOf(start, StringComparison.OrdinalIgnoreCase) >= 0)
                    return Encoding.UTF8.GetString(latin.GetBytes(content));
                root = root ?? content;
            }
            return Encoding.UTF8.GetString(latin.GetBytes(root ?? throw new InvalidDataException("Das MTOM-Paket enthält keinen Umschlag.")));
        }

        /// <summary>A parameter of a MIME content type, without quotes, or null.</summary>
        private static string MimeParameter(string contentType, string name)
        {
            foreach (var parameter in contentType.Split(';').Skip(1))
            {
                var pair = parameter.Split(new[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                    return pair[1].Trim().Trim('"');
            }
            return null;
        }

        /// <summary>The envelope as an MTOM package of one part, and the package's content type.</summary>
        private static byte[] MtomPackage(byte[] envelope, out string contentType)
        {
            var boundary = "uuid:" + Guid.NewGuid() + "+id=1";
            contentType = "multipart/related; type=\"application/xop+xml\"; start=\"" + MtomStart + "\"; boundary=\"" + boundary + "\"; start-info=\"text/xml\"";
            var head = Encoding.ASCII.GetBytes("--" + boundary + "\r\nContent-ID: " + MtomStart + "\r\nContent-Transfer-Encoding: 8bit\r\n"
                                               + "Content-Type: application/xop+xml;charset=utf-8;type=\"text/xml\"\r\n\r\n");
            var tail = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
            return head.Concat(envelope).Concat(tail).ToArray();
        }
    }
}
