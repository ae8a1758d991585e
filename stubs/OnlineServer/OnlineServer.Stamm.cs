// Stand-in for the online services server, its master data and the hand-on to the project's managers (see
// OnlineServer.cs). The server keeps no copy of what the project's own managers hold: clients, fiscal years (with their
// chart of accounts) and ledger accounts are read and written through the managers of the client assembly (MandantManager,
// WirtschaftsjahrManager, SachkontenManager, ...) in one ManagerPool over the server's database. The stubs can't reference
// the library (the library references the stubs), so the managers are found by name in the loaded client assembly, whose
// types the server reads the clients' objects with. One connection serves all requests, one at a time.
// Also here: the licence answer (GetLizenzen: the service's "empty" licence, which grants nothing), the clients the
// signed-in user may open (LoadAllowedMandanten: all clients), the user's rights per client (LoadMandantPrivileges:
// the rights given to the account in the run's data, AddPrivileges) and the check of one client right (CheckPermission:
// a fault unless the account's rights for the client name the MandantPrivilege by its field name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Npgsql;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> ManagerOperations = new HashSet<string>
        {
            "LoadAllowedMandanten", "GetMandant", "LoadMandantAndWirtschaftsjahr", "GetIdByNumber", "GetMandantName", "GetSachkonten",
            "GetSachkonto", "SaveSachkonto"
        };

        private readonly object _dataSync = new object();
        private object _pool;

        /// <summary>Gives the account the named rights (FibuPrivilege flags) for the client.</summary>
        public void AddPrivileges(int berater, string user, long mandantId, params string[] rights)
        {
            foreach (var right in rights)
                Execute("INSERT INTO online_privilege (account, mandant_id, name) VALUES (@p0, @p1, @p2) ON CONFLICT DO NOTHING",
                        (berater + "\\" + user).ToLowerInvariant(), mandantId, right);
        }

        /// <summary>
        /// Adds a client (mandant) with the given id, number and name through the client assembly's MandantManager, and moves
        /// the table's id sequence past it; a client that exists keeps its data. Either is assigned (active, under its number)
        /// to the given firms (MandantFirmenManager).
        /// </summary>
        public void AddMandant(long id, long number, string name, params long[] firmaIds)
        {
            lock (_dataSync)
            {
                var mandant = Activator.CreateInstance(LibraryType("DrariRia.Mandant"));
                Set(mandant, "Id", id);
                Set(mandant, "Nummer", (int)number);
                Set(mandant, "Bezeichnung", name);
                var manager = (dynamic)Manager("DrariRia.MandantManager");
                if (Generic(manager, "LoadMandant", mandant.GetType(), id) == null)
                {
                    manager.InsertNew((dynamic)mandant);
                    Execute("SELECT setval(pg_get_serial_sequence('mandant', 'id'), @p0) WHERE @p0 >= nextval(pg_get_serial_sequence('mandant', 'id'))", id);
                }
                manager.LoadFirmen((dynamic)mandant);
                var assigned = ((IEnumerable)Property(mandant, "Firmen")).Cast<object>().Select(f => (long)Property(f, "FirmaId")).ToList();
                var firmen = (dynamic)Manager("DrariRia.MandantFirmenManager");
                foreach (var firmaId in firmaIds.Except(assigned))
                {
                    var zuordnung = Activator.CreateInstance(LibraryType("DrariRia.MandantFirmen"));
                    Set(zuordnung, "MandantId", id);
                    Set(zuordnung, "FirmaId", firmaId);
                    Set(zuordnung, "MdNrFirma", (int)number);
                    Set(zuordnung, "Aktiv", true);
                    firmen.Save((dynamic)zuordnung);
                }
            }
        }

        /// <summary>Runs a master-data operation through the managers; null for any other operation.</summary>
        private string DispatchStamm(string account, string operation, XmlElement call)
        {
            switch (operation)
            {
                case "GetLizenzen":
                {
                    var lizenzen = Activator.CreateInstance(LibraryType("Vallalia.Lizenzen.UserLizenzCollection"));
                    ((dynamic)lizenzen).LoadXml(0L, "empty");
                    return ContractResult(operation, lizenzen);
                }
                case "LoadMandantPrivileges":
                {
                    var privilege = Activator.CreateInstance(LibraryType("Vallalia.Data.Online.WebFibu.FibuPrivilege"));
                    // The account's rights that are FibuPrivilege flags (the cash-book rights are KassePrivilegeEnum names).
                    foreach (var name in Rights(account, XmlConvert.ToInt64(Arg(call, "mandantId"))))
                        privilege.GetType().GetProperty(name)?.SetValue(privilege, true);
                    return ContractResult(operation, privilege);
                }
                case "CheckPermission":
                {
                    // The client sends the MandantPrivilege object; its own id (not its parent's) names the static field.
                    var sent = call.ChildNodes.OfType<XmlElement>().First(x => x.LocalName == "privilege");
                    var id = sent.ChildNodes.OfType<XmlElement>().First(x => x.LocalName == "id").InnerText;
                    var type = LibraryType("Vallalia.Security.MandantPrivilege");
                    var field = type.GetFields(BindingFlags.Public | BindingFlags.Static)
                                    .FirstOrDefault(f => f.FieldType == type && Property(f.GetValue(null), "Id").ToString() == id);
                    var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
                    if (field == null || !Rights(account, mandantId).Contains(field.Name))
                        throw new UnauthorizedAccessException("Der Benutzer hat das Recht " + (field?.Name ?? id) + " für den Mandanten " + mandantId + " nicht.");
                    return EmptyResult(operation);
                }
            }
            if (!ManagerOperations.Contains(operation))
                return null;
            lock (_dataSync)
            {
                var mandanten = (dynamic)Manager("DrariRia.MandantManager");
                var mandantType = LibraryType("DrariRia.Mandant");
                switch (operation)
                {
                    case "LoadAllowedMandanten":
                    {
                        var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), mandantType));
                        foreach (var mandant in (IEnumerable)Generic(mandanten, "LoadMandanten", mandantType))
                            result[Property(mandant, "Id")] = mandant;
                        return BoxResult(operation, result);
                    }
                    case "GetMandant":
                        return BoxResult(operation, Generic(mandanten, "LoadMandant", mandantType, XmlConvert.ToInt64(Arg(call, "id"))));
                    case "LoadMandantAndWirtschaftsjahr":
                    {
                        var mandant = Generic(mandanten, "LoadMandant", mandantType, XmlConvert.ToInt64(Arg(call, "mandantId")))
                                      ?? throw new InvalidOperationException("Der Mandant ist nicht vorhanden.");
                        mandanten.LoadWirtschaftsjahre((dynamic)mandant);
                        var jahre = TypedList(LibraryType("DrariRia.Wirtschaftsjahr"), (IEnumerable)Property(mandant, "Wirtschaftsjahre"));
                        ((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadKontenplaene((dynamic)jahre);
                        return StreamResult(operation, new object[] { mandant, jahre });
                    }
                    case "GetIdByNumber":
                        return Result(operation, XmlConvert.ToString((long)mandanten.FindMandant(XmlConvert.ToInt32(Arg(call, "number")))));
                    case "GetMandantName":
                    {
                        var mandant = Generic(mandanten, "LoadMandant", mandantType, XmlConvert.ToInt64(Arg(call, "id")))
                                      ?? throw new InvalidOperationException("Der Mandant ist nicht vorhanden.");
                        var name = (string)Property(mandant, "Bezeichnung");
                        return Result(operation, Escape(XmlConvert.ToBoolean(Arg(call, "includeNumber")) ? Property(mandant, "Nummer") + " " + name : name));
                    }
                    case "GetSachkonten":
                    {
                        var konten = ((dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager")).LoadSachkontenMandant(XmlConvert.ToInt64(Arg(call, "mandantId")));
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.Sachkonto"), (IEnumerable)konten));
                    }
                    case "GetSachkonto":
                        return BoxResult(operation, ((dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager")).LoadSachkonto(XmlConvert.ToInt64(Arg(call, "id"))));
                    case "SaveSachkonto":
                    {
                        var konto = Unbox(call, "konto");
                        SaveEntity("Vallalia.Rechnungswesen.SachkontenManager", konto);
                        return BoxResult(operation, konto);
                    }
                    default:
                        throw new InvalidOperationException(operation);
                }
            }
        }

        /// <summary>Saves an entity through its manager: a new one (id 0) is inserted and gets its id, else it is written back.</summary>
        private void SaveEntity(string managerType, object entity)
        {
            var manager = (dynamic)Manager(managerType);
            if ((long)Property(entity, "Id") == 0)
                manager.InsertNew((dynamic)entity);
            else
                manager.UpdateExisting((dynamic)entity);
        }

        /// <summary>The fiscal year of that id, from the project's WirtschaftsjahrManager; a fault when there is none.</summary>
        private dynamic Wirtschaftsjahr(long id) => FindWirtschaftsjahr(id) ?? throw new InvalidOperationException("Das Wirtschaftsjahr ist nicht vorhanden.");

        /// <summary>The fiscal year of that id, or null.</summary>
        private object FindWirtschaftsjahr(long id)
        {
            lock (_dataSync)
                return ((IDictionary)((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadList((IEnumerable<long>)new[] { id }))[id];
        }

        /// <summary>The manager of that type (full name in the client assembly) from the server's pool, made on first use.</summary>
        private object Manager(string managerType)
        {
            return Pool().GetType().GetMethod("GetManager", Type.EmptyTypes).MakeGenericMethod(LibraryType(managerType)).Invoke(_pool, null);
        }

        /// <summary>The server's ManagerPool over its database, made on first use.</summary>
        private object Pool()
        {
            if (_pool == null)
            {
                var server = new NpgsqlConnectionStringBuilder(_connectionString);
                var connection = Activator.CreateInstance(LibraryType("Vallalia.Data.VallaliaDbConnection"),
                                                          server.Host, server.Port, server.Username, server.Password ?? "", server.Database, "Disable", true, false);
                _pool = Activator.CreateInstance(LibraryType("Vallalia.ManagerPool"), "Online", connection);
            }
            return _pool;
        }

        /// <summary>Calls the generic method of that name with the type argument.</summary>
        private static object Generic(object target, string name, Type typeArgument, params object[] args)
        {
            var method = target.GetType().GetMethods().First(m => m.Name == name && m.IsGenericMethodDefinition && m.GetParameters().Length == args.Length);
            return method.MakeGenericMethod(typeArgument).Invoke(target, args);
        }

        /// <summary>A List of the item type holding the items.</summary>
        private static IList TypedList(Type itemType, IEnumerable items)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            foreach (var item in items)
                list.Add(item);
            return list;
        }

        /// <summary>A data-contract answer: the value written by the DataContractSerializer as the operation's result.</summary>
        private static string ContractResult(string operation, object value)
        {
            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new DataContractSerializer(value.GetType(), operation + "Result", Tempuri).WriteObject(writer, value);
            return "<" + operation + "Response xmlns=\"" + Tempuri + "\">" + text + "</" + operation + "Response>";
        }

        /// <summary>A stream answer: the value in the binary formatter, as the clients read such streams.</summary>
        private static string StreamResult(string operation, object value) => RawStreamResult(operation, Serialize(value));

        /// <summary>A stream answer of the given bytes.</summary>
        private static string RawStreamResult(string operation, byte[] bytes)
        {
            return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + Convert.ToBase64String(bytes)
                   + "</" + operation + "Result></" + operation + "Response>";
        }
    }
}
