// Stand-in for the online services server, its Fibu bookings (see OnlineServer.cs): it keeps the bookings of the
// mandants in its database (table online_buchung: the clients' BuchungBilanz objects, packed like the invoices) and answers the account sheet's reads of the
// WebFibu service: LoadBuchungenSeparat (the bookings split into one row per account side by the client assembly's own
// BuchungBilanzSeperated.CreateFrom, kept for the asked accounts, kind and document-date range).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Adds a booking (a BuchungBilanz of the client assembly) to the bookkeeping of its mandant.</summary>
        public void AddBuchung(object buchung)
        {
            Execute("INSERT INTO online_buchung (id, data) VALUES (nextval('online_id'), @p0)", Serialize(buchung));
        }

        /// <summary>Runs a Fibu booking operation; null for any other operation.</summary>
        private string DispatchBuchungen(string operation, XmlElement call)
        {
            switch (operation)
            {
                case "LoadBuchungenSeparat":
                    return BoxResult(operation, LoadBuchungenSeparat(call));
                default:
                    return null;
            }
        }

        /// <summary>The rows of the mandant's bookings, by account id.</summary>
        private object LoadBuchungenSeparat(XmlElement call)
        {
            var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
            var beginn = XmlConvert.ToDateTime(Arg(call, "beginn"), XmlDateTimeSerializationMode.Unspecified).Date;
            var ende = XmlConvert.ToDateTime(Arg(call, "ende"), XmlDateTimeSerializationMode.Unspecified).Date;
            var typ = Arg(call, "typ");
            var konten = new HashSet<long>(Items(call, "kontenIds").Select(XmlConvert.ToInt64));
            var arten = new HashSet<string>(Items(call, "buchungsarten"));
            var mitHauptbuchungen = XmlConvert.ToBoolean(Arg(call, "teilBuchungenMitHauptbuchungen"));

            var zeile = Type.GetType("Vallalia.Rechnungswesen.BuchungBilanzSeperated, Vallalia", true);
            var createFrom = zeile.GetMethod("CreateFrom", new[] { Type.GetType("Vallalia.Rechnungswesen.BuchungBilanz, Vallalia", true), typeof(bool) });
            var listType = typeof(List<>).MakeGenericType(zeile);
            var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), listType));
            foreach (var bytes in Rows("SELECT data FROM online_buchung ORDER BY id").Select(r => (byte[])r[0]))
                foreach (var row in (IEnumerable)createFrom.Invoke(null, new[] { Deserialize(bytes), mitHauptbuchungen }))
                {
                    var kontoId = (long)Property(row, "KontoId");
                    var datum = ((DateTime)Property(row, "Belegdatum")).Date;
                    if ((long)Property(row, "MandantId") != mandantId || !konten.Contains(kontoId) || datum < beginn || datum > ende
                        || Property(row, "Typ").ToString() != typ || arten.Count > 0 && !arten.Contains(Property(row, "BetragTyp").ToString()))
                        continue;
                    if (!result.Contains(kontoId)) result[kontoId] = Activator.CreateInstance(listType);
                    ((IList)result[kontoId]).Add(row);
                }
            return result;
        }

        /// <summary>The texts of the items of an array argument.</summary>
        private static IEnumerable<string> Items(XmlElement call, string name)
        {
            var node = call.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == name);
            return node == null ? Enumerable.Empty<string>() : node.ChildNodes.OfType<XmlElement>().Select(x => x.InnerText).ToList();
        }
    }
}
