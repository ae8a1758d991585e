// Stand-in for the online services server, its cash book (see OnlineServer.cs): the WebFibu operations of the online
// cash book (068 KasseManagement). No code of the tree keeps cash-book entries, settings, period data or cash reports
// (no manager in the tree holds them), so the server keeps them itself in one plain table (online_kasse: kind, client,
// cash account, date and the client's object packed like the invoices) and answers the cash book's reads from it: the
// entries of a date range (a split entry's parts inside it, each with an id of its own and its head's id), receipts and
// expenses, the last document number and entry date, the days with entries, the entry texts. Cash reports keep their
// movements (under the report's id); a save of a kept entry or report moves the replaced version to its history (its
// corrections' count and LoadKasseBuchungHistory/LoadKassenBerichtHistory, newest first); deleted reports are marked.
// The document service's CreateDokumentChecked creates a document through the project's 033 DokumentManager; an entry's
// documents are links to those documents (the entry counts them); the account's documents are those of its entries and
// reports, by month. The Torderel export (ExportKasseBuchungen) is the zip of 054's cash-ledger files and document.xml,
// and stamps the entries as exported; the send's log (Dxso) is kept unchanged with its created and changed date, and the
// sent entries refer to it; both find a part by its id and stamp it inside its head. The cash accounts, tax keys and
// personal accounts come from the project's managers. The user's cash-book rights are the KassePrivilegeEnum names among
// the account's rights; the licence checks always refuse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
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
                        StoreKasse("KassenBuchung", buchung, false);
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
                case "DeleteKassenberichte":
                    foreach (var bericht in (IEnumerable)Unbox(call, "kassenberichte"))
                    {
                        Set(bericht, "Geloescht", true);
                        StoreKasse("KassenBericht", bericht);
                    }
                    return EmptyResult(operation);
                case "LoadKassenBerichtBewegungen":
                    return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KassenBerichtBewegung"),
                        KasseObjekte("KassenBerichtBewegung", Long("mandantId"), Long("kassenberichtId")).OrderBy(b => (short)Property(b, "Zaehler"))));
                case "SaveKassenBerichtBewegungen":
                    // A report's movements are kept under the report (konto_id: the report's id).
                    return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KassenBerichtBewegung"),
                        ((IEnumerable)Unbox(call, "bewegungen")).Cast<object>().Select(b => StoreKasse("KassenBerichtBewegung", b, Long("mandantId"), (long)Property(b, "KassenberichtId"))).ToList()));
                case "LoadKassenBerichtHistory":
                    return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KassenBericht"), KasseHistorie("KassenBericht", Long("mandantId"), Long("kassenberichtId"))));
                case "LoadKasseBuchungHistory":
                    return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KassenBuchung"), KasseHistorie("KassenBuchung", Long("mandantId"), Long("buchungId"))));
                case "CreateDokumentChecked":
                    // The document service (WebDocument): 033 DokumentManager creates the document, its arguments in the service's order.
                    lock (_dataSync)
                        return BoxResult(operation, ((dynamic)Manager("Vallalia.Kanzlei.DokumentManager")).CreateDokument(new System.IO.MemoryStream((byte[])Unbox(call, "dokument")),
                            Arg(call, "fileName"), Guid.Parse(Arg(call, "guid")), XmlConvert.ToDateTime(Arg(call, "lastWriteTime"), XmlDateTimeSerializationMode.Unspecified),
                            (dynamic)Enum.Parse(LibraryType("Vallalia.DokumentHerkunft"), Arg(call, "dokumentHerkunft")), Long("personId"), Long("dokumentMandantId"),
                            Long("wirtschaftsjahrId"), Long("fachbereichId"), Arg(call, "bezeichnung"), XmlConvert.ToBoolean(Arg(call, "readOnly")), null, null));
                case "LoadKasseBuchungDokumente":
                    return BoxResult(operation, TypedList(LibraryType("Vallalia.Kanzlei.Dokument"), Dokumente(KasseDokumentIds(Long("mandantId"), Long("buchungId"))).Values));
                case "SaveKasseBuchungDokument":
                {
                    var buchung = Unbox(call, "buchung");
                    Execute("INSERT INTO online_kasse (id, art, mandant_id, konto_id, data) VALUES (@p0, 'KassenBuchungDokument', @p1, @p2, @p3)",
                            NextId(), (long)Property(buchung, "MandantId"), (long)Property(buchung, "Id"), Serialize(Long("dokumentId")));
                    ZaehleKasseDokumente((long)Property(buchung, "MandantId"), (long)Property(buchung, "Id"));
                    return EmptyResult(operation);
                }
                case "DeleteKasseBuchungDokument":
                {
                    var buchung = Unbox(call, "buchung");
                    foreach (var link in Rows("SELECT id, data FROM online_kasse WHERE art = 'KassenBuchungDokument' AND mandant_id = @p0 AND konto_id = @p1",
                                              (long)Property(buchung, "MandantId"), (long)Property(buchung, "Id")).Where(r => (long)Deserialize((byte[])r[1]) == Long("dokumentId")))
                        Execute("DELETE FROM online_kasse WHERE id = @p0", (long)link[0]);
                    ZaehleKasseDokumente((long)Property(buchung, "MandantId"), (long)Property(buchung, "Id"));
                    return EmptyResult(operation);
                }
                case "LoadKasseDokumente":
                {
                    // The documents of the range's entries (linked ones and the entry's printed document) and reports (their document),
                    // by the month of their date.
                    var von = Date("vonDatum");
                    var bis = Date("bisDatum");
                    var bezuege = KasseBuchungen(Long("mandantId"), Long("kontoId"), von, bis)
                        .SelectMany(b => KasseDokumentIds(Long("mandantId"), (long)Property(b, "Id")).Append((long)Property(b, "AufDokumentId")).Select(id => (Datum: (DateTime)Property(b, "Datum"), Id: id)))
                        .Concat(KasseObjekte("KassenBericht", Long("mandantId"), Long("kontoId"))
                            .Where(k => !(bool)Property(k, "Geloescht") && ((DateTime)Property(k, "Datum")).Date >= von && ((DateTime)Property(k, "Datum")).Date <= bis)
                            .Select(k => (Datum: (DateTime)Property(k, "Datum"), Id: (long)Property(k, "DokumentId"))))
                        .Where(x => x.Id != 0).GroupBy(x => x.Id).Select(g => (Datum: g.Min(x => x.Datum), Id: g.Key)).OrderBy(x => x.Datum).ToList();
                    var dokumente = Dokumente(bezuege.Select(x => x.Id));
                    var dokumentTyp = LibraryType("Vallalia.Kanzlei.Dokument");
                    var monate = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(string), typeof(List<>).MakeGenericType(dokumentTyp)));
                    foreach (var monat in bezuege.Where(x => dokumente.Contains(x.Id)).GroupBy(x => x.Datum.ToString("MMMM yyyy", CultureInfo.GetCultureInfo("de-DE"))))
                        monate[monat.Key] = TypedList(dokumentTyp, monat.Select(x => dokumente[x.Id]));
                    return BoxResult(operation, monate);
                }
                case "ExportKasseBuchungen":
                    return RawStreamResult(operation, ExportKasse(Long("mandantId"), ((IEnumerable<long>)Unbox(call, "buchungIds")).ToList(),
                        XmlConvert.ToInt32(Arg(call, "torderelBerater")), XmlConvert.ToInt32(Arg(call, "torderelMandant"))));
                case "SaveKasseDxsoExport":
                {
                    // The send's log, with the audit fields of its save, kept unchanged; the sent entries refer to it and get the export date.
                    var buchungen = ((IEnumerable)Unbox(call, "buchungen")).Cast<object>().ToList();
                    var dxso = Unbox(call, "dxso");
                    ((dynamic)dxso).Stamp(Environment.UserName, DateTime.Now);
                    if ((long)Property(dxso, "Id") == 0)
                        Set(dxso, "Id", NextId());
                    ((dynamic)dxso).Changed = false;
                    Execute("INSERT INTO online_kasse (id, art, mandant_id, konto_id, data) VALUES (@p0, 'Dxso', @p1, 0, @p2) ON CONFLICT (id) DO UPDATE SET data = EXCLUDED.data",
                            (long)Property(dxso, "Id"), buchungen.Select(b => (long)Property(b, "MandantId")).FirstOrDefault(), Serialize(dxso));
                    foreach (var (haupt, gesendet) in KasseBuchungenUndTeile(buchungen.Select(b => (long)Property(b, "MandantId")).FirstOrDefault(), buchungen.Select(b => (long)Property(b, "Id"))))
                    {
                        foreach (var buchung in gesendet)
                        {
                            Set(buchung, "ExportiertAm", DateTime.Now);
                            Set(buchung, "TorderelOnlineLogId", (long)Property(dxso, "Id"));
                        }
                        StoreKasse("KassenBuchung", haupt, false);
                    }
                    return BoxResult(operation, dxso);
                }
                case "LoadKasseDxso":
                    return BoxResult(operation, Rows("SELECT data FROM online_kasse WHERE art = 'Dxso' AND id = @p0 AND mandant_id = @p1", Long("dxsoId"), Long("mandantId")).Select(r => Deserialize((byte[])r[0])).FirstOrDefault());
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
                    {
                        dynamic steuerschluessel = Manager("Vallalia.Rechnungswesen.SteuerschluesselManager");
                        var stsIds = Items(call, "stsIds").Select(XmlConvert.ToInt64).ToList();
                        // no ids: every key of both archives (068 KontoblattDataModel.LoadSteuerSchluessel, the account sheet's keys)
                        if (stsIds.Count == 0)
                            foreach (var archiv in new[] { "Vallalia", "Kanzlei" })
                                foreach (dynamic sts in ((IDictionary)steuerschluessel.LoadSteuerschluessel((dynamic)Enum.Parse(LibraryType("Vallalia.ArchivKennzeichnen"), archiv))).Values)
                                    stsIds.Add((long)sts.Id);
                        return BoxResult(operation, steuerschluessel.LoadSteuerschluessel((IEnumerable<long>)stsIds));
                    }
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

        /// <summary>
        /// Keeps a cash-book object under its id (the next id when it has none); returns the kept object. A cash entry or report
        /// that replaces a kept version (with history) first moves that version to its history; both get the count of their
        /// corrections and the audit fields of the save (as the project's managers stamp them), a cash entry the count of its documents.
        /// </summary>
        private object StoreKasse(string art, object objekt, bool historie = true)
        {
            return StoreKasse(art, objekt, (long)Property(objekt, "MandantId"), (long)Property(objekt, "KontoId"), historie);
        }

        private object StoreKasse(string art, object objekt, long mandantId, long kontoId, bool historie = true)
        {
            if (art == "KassenBuchung" || art == "KassenBericht")
                ((dynamic)objekt).Stamp(Environment.UserName, DateTime.Now);
            if ((long)Property(objekt, "Id") == 0)
                Set(objekt, "Id", NextId());
            var id = (long)Property(objekt, "Id");
            if (art == "KassenBuchung" || art == "KassenBericht")
            {
                // An object's history rows: konto_id is its id.
                if (historie)
                    Execute("INSERT INTO online_kasse (id, art, mandant_id, konto_id, data) SELECT nextval('online_id'), art || 'Historie', mandant_id, id, data "
                            + "FROM online_kasse WHERE id = @p0 AND art = @p1", id, art);
                Set(objekt, "KorrekturCount", (int)(long)Scalar("SELECT count(*) FROM online_kasse WHERE art = @p0 AND konto_id = @p1", art + "Historie", id));
            }
            if (art == "KassenBuchung")
            {
                Set(objekt, "DokumenteCount", KasseDokumentIds(mandantId, id).Count());
                // A split entry's parts are kept inside it: each gets an id of its own (the next id when it has none) and the
                // entry's id as its head's.
                foreach (var teil in (IEnumerable)Property(objekt, "Teilbuchungen"))
                {
                    if ((long)Property(teil, "Id") == 0)
                        Set(teil, "Id", NextId());
                    Set(teil, "HauptBuchungId", id);
                }
            }
            var bytes = Serialize(objekt);
            Execute("INSERT INTO online_kasse (id, art, mandant_id, konto_id, data) VALUES (@p0, @p1, @p2, @p3, @p4) "
                    + "ON CONFLICT (id) DO UPDATE SET mandant_id = EXCLUDED.mandant_id, konto_id = EXCLUDED.konto_id, data = EXCLUDED.data",
                    id, art, mandantId, kontoId, bytes);
            return Deserialize(bytes);
        }

        /// <summary>The kept cash entry of the client with that id, or null.</summary>
        private object KasseBuchung(long mandantId, long id)
        {
            return Rows("SELECT data FROM online_kasse WHERE art = 'KassenBuchung' AND mandant_id = @p0 AND id = @p1", mandantId, id)
                .Select(r => Deserialize((byte[])r[0])).FirstOrDefault();
        }

        /// <summary>
        /// The client's kept cash entries and parts of split entries with those ids, by the kept entry that holds them (a part is
        /// kept inside its head, an entry holds itself).
        /// </summary>
        private List<(object Haupt, List<object> Buchungen)> KasseBuchungenUndTeile(long mandantId, IEnumerable<long> ids)
        {
            var gesucht = new HashSet<long>(ids);
            return Rows("SELECT data FROM online_kasse WHERE art = 'KassenBuchung' AND mandant_id = @p0 ORDER BY id", mandantId)
                .Select(r => Deserialize((byte[])r[0]))
                .Select(h => (Haupt: h, Buchungen: ((IEnumerable)Property(h, "Teilbuchungen")).Cast<object>().Prepend(h).Where(b => gesucht.Contains((long)Property(b, "Id"))).ToList()))
                .Where(x => x.Buchungen.Count > 0).ToList();
        }

        /// <summary>The kept version of the cash entry or report and the earlier ones its saves replaced, the newest first.</summary>
        private IEnumerable<object> KasseHistorie(string art, long mandantId, long id)
        {
            return Rows("SELECT data FROM online_kasse WHERE mandant_id = @p0 AND (art = @p1 AND id = @p2 OR art = @p3 AND konto_id = @p2) ORDER BY art = @p1 DESC, id DESC",
                        mandantId, art, id, art + "Historie").Select(r => Deserialize((byte[])r[0])).ToList();
        }

        /// <summary>The ids of the documents linked to the cash entry (a link: konto_id is the entry's id, data the document's id).</summary>
        private IEnumerable<long> KasseDokumentIds(long mandantId, long buchungId)
        {
            return Rows("SELECT data FROM online_kasse WHERE art = 'KassenBuchungDokument' AND mandant_id = @p0 AND konto_id = @p1 ORDER BY id", mandantId, buchungId)
                .Select(r => (long)Deserialize((byte[])r[0])).ToList();
        }

        /// <summary>The kept cash entry is kept again with the count of its documents (no correction).</summary>
        private void ZaehleKasseDokumente(long mandantId, long buchungId)
        {
            var buchung = KasseBuchung(mandantId, buchungId);
            if (buchung != null)
                StoreKasse("KassenBuchung", buchung, false);
        }

        /// <summary>The documents of those ids as the project's 033 DokumentManager loads them, by id.</summary>
        private IDictionary Dokumente(IEnumerable<long> ids)
        {
            if (!ids.Any())
                return new Dictionary<long, object>();
            var load = LibraryType("Vallalia.Kanzlei.DokumentManager").GetMethods().First(m => m.Name == "LoadList" && m.IsGenericMethodDefinition
                && m.GetParameters().Select(x => x.ParameterType).SequenceEqual(new[] { typeof(IEnumerable<long>) }));
            lock (_dataSync)
                return (IDictionary)load.MakeGenericMethod(LibraryType("Vallalia.Kanzlei.Dokument")).Invoke(Manager("Vallalia.Kanzlei.DokumentManager"), new object[] { ids.Distinct().ToList() });
        }

        /// <summary>
        /// The Torderel export of the client's chosen cash entries as KasseTorderelManager unpacks and sends it (a cash-ledger
        /// job): a zip of one cash-ledger file per month (054 CashLedgerImport: receipts positive, expenses negative, the counter
        /// account's number, the tax key's rate at the date, the document number: a part's is its head's) and the archive's
        /// document.xml (054 Archive with the Torderel numbers) naming each file with its month and the cash account's name, both
        /// written by 054's XmlWriter. The entries and parts are stamped as exported where they are kept.
        /// </summary>
        private byte[] ExportKasse(long mandantId, List<long> ids, int torderelBerater, int torderelMandant)
        {
            var gefunden = KasseBuchungenUndTeile(mandantId, ids);
            // A part carries the document number of its head.
            int Beleg(object b) => (int)Property(gefunden.First(x => x.Buchungen.Any(y => ReferenceEquals(y, b))).Haupt, "Beleg");
            var buchungen = gefunden.SelectMany(x => x.Buchungen).OrderBy(b => (DateTime)Property(b, "Datum")).ThenBy(Beleg).ToList();
            IDictionary konten, steuerschluessel;
            lock (_dataSync)
            {
                konten = ((dynamic)Manager("Vallalia.Rechnungswesen.KontoManager")).LoadKonten((IEnumerable<long>)buchungen
                    .SelectMany(b => new[] { (long)Property(b, "GegenkontoId"), (long)Property(b, "KontoId") }).Where(id => id != 0).Distinct().ToList(), false);
                steuerschluessel = ((dynamic)Manager("Vallalia.Rechnungswesen.SteuerschluesselManager")).LoadSteuerschluessel(
                    (IEnumerable<long>)buchungen.Select(b => (long)Property(b, "SteuerschluesselId")).ToList());
            }
            Type Torderel(string name) => LibraryType("vallalia.TorderelTransfer." + name);
            var write = Torderel("XmlWriter").GetMethod("Write", new[] { Torderel("TorderelXmlFileBase"), typeof(System.IO.Stream), typeof(string), typeof(string) });
            var dokumente = TypedList(Torderel("Document"), new object[0]);
            using (var stream = new System.IO.MemoryStream())
            {
                using (var zip = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Create, true))
                {
                    void Write(string name, object datei)
                    {
                        using (var entry = zip.CreateEntry(name).Open())
                            write.Invoke(null, new[] { datei, entry, "Vallalia Kassenbuch", null });
                    }
                    foreach (var monat in buchungen.GroupBy(b => ((DateTime)Property(b, "Datum")).ToString("yyyy-MM")))
                    {
                        var ledgers = TypedList(Torderel("CashLedger"), monat.Select(b =>
                        {
                            dynamic sts = steuerschluessel.Contains((long)Property(b, "SteuerschluesselId")) ? steuerschluessel[(long)Property(b, "SteuerschluesselId")] : null;
                            dynamic gegenkonto = konten.Contains((long)Property(b, "GegenkontoId")) ? konten[(long)Property(b, "GegenkontoId")] : null;
                            return Activator.CreateInstance(Torderel("CashLedger"), (DateTime)Property(b, "Datum"),
                                (bool)Property(b, "Einnahme") ? (decimal)Property(b, "Betrag") : -(decimal)Property(b, "Betrag"), (string)gegenkonto?.Nummer ?? "",
                                sts == null ? 0m : (decimal)(sts.FindDaten((DateTime)Property(b, "Datum"))?.Steuersatz ?? 0m), null, "EUR",
                                (string)Property(b, "Buchungstext"), XmlConvert.ToString(Beleg(b)));
                        }));
                        var datei = "Kassenbuch_" + monat.Key + ".xml";
                        Write(datei, Activator.CreateInstance(Torderel("CashLedgerImport"), monat.Max(b => (DateTime)Property(b, "Datum")), ledgers));
                        dynamic kasse = konten[(long)Property(monat.First(), "KontoId")];
                        var extension = Activator.CreateInstance(Torderel("Extension"), datei, Enum.Parse(Torderel("ExtensionType"), "CashLedger"),
                            new Dictionary<string, string> { { "1", monat.Key }, { "3", (string)kasse.BezeichnungFibu } });
                        var extensions = Activator.CreateInstance(typeof(System.Collections.ObjectModel.Collection<>).MakeGenericType(Torderel("Extension")));
                        ((IList)extensions).Add(extension);
                        dokumente.Add(Activator.CreateInstance(Torderel("Document"), Enum.Parse(Torderel("DocumentType"), "OhneBelegtyp"),
                            Enum.Parse(Torderel("Process"), "ZuBuchenOhneStrukturierteDaten"), Guid.Empty, extensions));
                    }
                    Write("document.xml", Activator.CreateInstance(Torderel("Archive"), torderelBerater, torderelMandant,
                        new System.Collections.ObjectModel.Collection<string> { "Vallalia", "Kassenbuch" }, dokumente, "Kassenbuch"));
                }
                foreach (var (haupt, exportiert) in gefunden)
                {
                    foreach (var buchung in exportiert)
                        Set(buchung, "ExportiertAm", DateTime.Now);
                    StoreKasse("KassenBuchung", haupt, false);
                }
                return stream.ToArray();
            }
        }
    }
}
