// Stand-in for the online services server, its cash book (see OnlineServer.cs): the WebFibu operations of the online
// cash book (068 KasseManagement). No code of the tree keeps cash-book entries, settings, period data or cash reports
// (no manager in the tree holds them), so the server keeps them itself in one plain table (online_kasse: kind, client,
// cash account, date and the client's object packed like the invoices) and answers the cash book's reads from it:
// the entries of a date range, receipts and expenses, the last document number and entry date, the days with entries,
// the entry texts. The cash accounts, tax keys and personal accounts come from the project's managers. The user's
// cash-book rights are the KassePrivilegeEnum names among the account's rights; the licence checks always refuse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Runs a cash-book operation; null for any other operation.</summary>
        private string DispatchKasse(string account, string operation, XmlElement call)
        {
            long Long(string name) => XmlConvert.ToInt64(Arg(call, name));
            DateTime Date(string name) => XmlConvert.ToDateTime(Arg(call, name), XmlDateTimeSerializationMode.Unspecified).Date;
            if (operation.StartsWith("GetKasseEndg", StringComparison.Ordinal))
            {
                // The last day with final entries (inFibu: with entries taken into the bookkeeping) in the fiscal year.
                var jahr = Wirtschaftsjahr(Long("wjId"));
                var flag = XmlConvert.ToBoolean(Arg(call, "inFibu")) ? "Fibuerfassung" : "DruckEndgueltig";
                return BoxResult("GetKasseEndgültigFibuBis", KasseBuchungen(Long("mandantId"), Long("kontoId"), (DateTime)jahr.Beginndatum, (DateTime)jahr.Endedatum)
                    .Where(b => flag == "Fibuerfassung" ? Property(b, flag) != null : (bool)Property(b, flag))
                    .Select(b => ((DateTime)Property(b, "Datum")).Date).DefaultIfEmpty(DateTime.MinValue).Max());
            }
            switch (operation)
            {
                case "GetKassePrivilege":
                {
                    var privileges = LibraryType("Vallalia.Rechnungswesen.Kassenbuch.KassePrivilegeEnum");
                    var value = Rows("SELECT name FROM online_privilege WHERE account = @p0 AND mandant_id = @p1", account.ToLowerInvariant(), Long("mandantId"))
                        .Select(r => (string)r[0]).Where(n => Enum.IsDefined(privileges, n)).Sum(n => Convert.ToInt32(Enum.Parse(privileges, n)));
                    return Result(operation, XmlConvert.ToString(value));
                }
                case "GetLizenznehmer":
                    return Result(operation, "");
                case "CheckLicenceNewKassenkonto":
                    // The licence checks always refuse: no web cash-book licence, no licence for new entries.
                    return Result(operation, "LicenseWebKasseNotFound");
                case "CheckLicenceNewErfassung":
                    return Result(operation, "NoLicenses");
                case "LoadKasseEinstellungen":
                    return BoxResult(operation, KasseObjekte("Kasse", Long("mandantId"), Long("kontoId")).FirstOrDefault());
                case "LoadKasseZeitraumdaten":
                    return BoxResult(operation, KasseObjekte("KassenZeitraumdaten", Long("mandantId"), Long("kontoId"))
                        .FirstOrDefault(z => (long)Property(z, "WirtschaftsjahrId") == Long("wId")));
                case "SaveKasseEinstellungen":
                    return BoxResult(operation, StoreKasse("Kasse", Unbox(call, "einstellungen")));
                case "SaveKasseZeitraumdaten":
                    return BoxResult(operation, StoreKasse("KassenZeitraumdaten", Unbox(call, "zrdata")));
                case "LoadKasseBuchungen":
                    return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KassenBuchung"),
                        KasseBuchungen(Long("mandantId"), Long("kontoId"), Date("vonDatum"), Date("bisDatum"))));
                case "SaveKasseBuchungen":
                    return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KassenBuchung"),
                        ((IEnumerable)Unbox(call, "buchungen")).Cast<object>().Select(b => StoreKasse("KassenBuchung", b)).ToList()));
                case "DeleteKasseBuchungen":
                    foreach (var buchung in (IEnumerable)Unbox(call, "buchungen"))
                    {
                        Set(buchung, "Geloescht", true);
                        StoreKasse("KassenBuchung", buchung);
                    }
                    return EmptyResult(operation);
                case "GetKasseEinnahmenAusgaben":
                {
                    var buchungen = KasseBuchungen(Long("mandantId"), Long("kontoId"), Date("vonDatum"), Date("bisDatum")).ToList();
                    decimal Summe(bool einnahme) => buchungen.Where(b => (bool)Property(b, "Einnahme") == einnahme).Sum(b => (decimal)Property(b, "Betrag"));
                    return BoxResult(operation, new[] { Summe(true), Summe(false) });
                }
                case "GetKasseLetzteBelegnummer":
                {
                    var jahr = Wirtschaftsjahr(Long("wirtschaftsjahrId"));
                    return BoxResult(operation, KasseBuchungen(Long("mandantId"), Long("kontoId"), (DateTime)jahr.Beginndatum, Date("datum"))
                        .Select(b => (int)Property(b, "Beleg")).DefaultIfEmpty(0).Max());
                }
                case "GetKasseLetztesBuchungsdatum":
                    return BoxResult(operation, KasseBuchungen(Long("mandantId"), Long("kontoId"), DateTime.MinValue, Date("datum"), XmlConvert.ToBoolean(Arg(call, "geloeschte")))
                        .Select(b => ((DateTime)Property(b, "Datum")).Date).DefaultIfEmpty(DateTime.MinValue).Max());
                case "GetKasseBebuchteTage":
                {
                    var jahr = Wirtschaftsjahr(Long("wjId"));
                    return BoxResult(operation, KasseBuchungen(Long("mandantId"), Long("kontoId"), (DateTime)jahr.Beginndatum, (DateTime)jahr.Endedatum)
                        .GroupBy(b => ((DateTime)Property(b, "Datum")).Date).ToDictionary(g => g.Key, g => g.Count()));
                }
                case "UpdateBelegnummern":
                {
                    // The entries after the date from the document number on move by the value.
                    var bis = Date("bisDatum");
                    foreach (var buchung in KasseBuchungen(Long("mandantId"), Long("kontoId"), bis.AddDays(1), DateTime.MaxValue.Date)
                                 .Where(b => (int)Property(b, "Beleg") >= Long("belegNr")))
                    {
                        Set(buchung, "Beleg", (int)Property(buchung, "Beleg") + XmlConvert.ToInt32(Arg(call, "wert")));
                        StoreKasse("KassenBuchung", buchung);
                    }
                    return EmptyResult(operation);
                }
                case "LoadKasseBuchungstexte":
                    return BoxResult(operation, KasseBuchungen(Long("mandantId"), Long("kontoId"), DateTime.MinValue, Date("bisDatum"))
                        .Where(b => !string.IsNullOrEmpty((string)Property(b, "Buchungstext")))
                        .GroupBy(b => (string)Property(b, "Buchungstext")).Select(g => new KeyValuePair<DateTime, string>(g.Max(b => (DateTime)Property(b, "Datum")), g.Key))
                        .OrderByDescending(p => p.Key).Take(XmlConvert.ToInt32(Arg(call, "limit"))).ToList());
                case "LoadKassenBerichte":
                {
                    var von = Date("vonDatum");
                    var bis = Date("bisDatum");
                    var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(DateTime), LibraryType("Vallalia.Rechnungswesen.KassenBericht")));
                    foreach (var bericht in KasseObjekte("KassenBericht", Long("mandantId"), Long("kontoId")).Where(b => !(bool)Property(b, "Geloescht")))
                    {
                        var datum = ((DateTime)Property(bericht, "Datum")).Date;
                        if (datum >= von && datum <= bis) result[datum] = bericht;
                    }
                    return BoxResult(operation, result);
                }
                case "SaveKassenBerichte":
                    return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KassenBericht"),
                        ((IEnumerable)Unbox(call, "kassenberichte")).Cast<object>().Select(b => StoreKasse("KassenBericht", b)).ToList()));
                case "LoadMandantKostenstellenTraegerNrBez":
                    // The online cash book's clients have no cost centres or cost units.
                    return StreamResult(operation, new object[] { new Dictionary<long, KeyValuePair<long, string>>(), new Dictionary<long, KeyValuePair<long, string>>() });
                case "GetSteuerschluessels":
                    lock (_dataSync)
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.Steuerschluessel"),
                            ((IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.SteuerschluesselManager")).LoadSteuerschluessel(
                                (dynamic)Enum.Parse(LibraryType("Vallalia.ArchivKennzeichnen"), Arg(call, "archivKz")))).Values));
                case "LoadSteuerschluessel":
                    lock (_dataSync)
                        return BoxResult(operation, ((dynamic)Manager("Vallalia.Rechnungswesen.SteuerschluesselManager")).LoadSteuerschluessel(
                            (IEnumerable<long>)Items(call, "stsIds").Select(XmlConvert.ToInt64).ToList()));
                case "LoadMandantSachkontenSimple":
                    lock (_dataSync)
                        return StreamResult(operation, Page((IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager")).LoadSachkontenSimpleMandant(
                            Long("mandantId"), Long("kontenplanNr"), Date("stichtag")), "ComparableText", call));
                case "LoadMandantPersonenkontenSimple":
                    lock (_dataSync)
                        return StreamResult(operation, Page((IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.PersonenkontenManager")).LoadPersonenkontenSimpleMandant(
                            Long("mandantId"), (dynamic)Enum.Parse(LibraryType("Vallalia.KontenTypen"), Arg(call, "kontotyp")), Date("stichtag"), default(System.Threading.CancellationToken)), "Nummer", call));
                default:
                    return null;
            }
        }

        /// <summary>
        /// One page of a client's accounts as the clients read them: the next <c>count</c> after <c>searchFromNumber</c>
        /// in the order of the project's TextNumberComparable, by the named text of each account.
        /// </summary>
        private static IDictionary Page(IDictionary all, string text, XmlElement call)
        {
            var comparable = LibraryType("Vallalia.Rechnungswesen.TextNumberComparable");
            IComparable Key(object value) => (IComparable)Activator.CreateInstance(comparable, (string)value ?? "", true, null);
            var start = Key(Arg(call, "searchFromNumber"));
            var page = (IDictionary)Activator.CreateInstance(all.GetType());
            foreach (var entry in all.Keys.Cast<object>().Select(k => (Id: k, Order: Key(Property(all[k], text))))
                         .Where(x => start.CompareTo(x.Order) < 0).OrderBy(x => x.Order).Take(XmlConvert.ToInt32(Arg(call, "count"))))
                page[entry.Id] = all[entry.Id];
            return page;
        }

        /// <summary>The cash-book entries of the cash account in the date range (deleted ones only when asked), by date and document number.</summary>
        private IEnumerable<object> KasseBuchungen(long mandantId, long kontoId, DateTime von, DateTime bis, bool geloeschte = false)
        {
            return KasseObjekte("KassenBuchung", mandantId, kontoId)
                .Where(b => (geloeschte || !(bool)Property(b, "Geloescht")) && ((DateTime)Property(b, "Datum")).Date >= von && ((DateTime)Property(b, "Datum")).Date <= bis.Date)
                .OrderBy(b => (DateTime)Property(b, "Datum")).ThenBy(b => (int)Property(b, "Beleg")).ToList();
        }

        /// <summary>The kept cash-book objects of that kind of the client's cash account.</summary>
        private IEnumerable<object> KasseObjekte(string art, long mandantId, long kontoId)
        {
            return Rows("SELECT data FROM online_kasse WHERE art = @p0 AND mandant_id = @p1 AND konto_id = @p2 ORDER BY id", art, mandantId, kontoId)
                .Select(r => Deserialize((byte[])r[0])).ToList();
        }

        /// <summary>Keeps a cash-book object under its id (the next id when it has none); returns the kept object.</summary>
        private object StoreKasse(string art, object objekt)
        {
            if ((long)Property(objekt, "Id") == 0)
                Set(objekt, "Id", NextId());
            var bytes = Serialize(objekt);
            Execute("INSERT INTO online_kasse (id, art, mandant_id, konto_id, data) VALUES (@p0, @p1, @p2, @p3, @p4) "
                    + "ON CONFLICT (id) DO UPDATE SET mandant_id = EXCLUDED.mandant_id, konto_id = EXCLUDED.konto_id, data = EXCLUDED.data",
                    (long)Property(objekt, "Id"), art, (long)Property(objekt, "MandantId"), (long)Property(objekt, "KontoId"), bytes);
            return Deserialize(bytes);
        }
    }
}
