// Stand-in for the online services server, a posting's documents, comments and text blocks (068 BuchungManagement,
// TextbausteineForm, KontoblattDataModel; 090 BuchungDokumenteForm, KommentareForm) (see OnlineServer.cs).
// Documents: 068 BuchungManagement.SaveBuchungBilanzDokument stores the file through DocumentClient
// .CreateDokumentForMandant (the document service's CreateDokumentChecked, OnlineServer.Kasse.cs); a posting's
// documents are linked, listed and unlinked by 088's BuchungBilanzManager (SaveBuchungBilanzDokument, LoadDokumente,
// RemoveBuchungBilanzDokument); LoadDokumentContent (the action of AsyncLoadDokumentContent) and the document service's
// LoadDokumentContentChecked (the previews of 090's document windows, DocumentClient) are the stored content of the
// document (DokumentManager.LoadDokument); LoadTemplate (the account sheet's print) the content of the client's
// newest document of that file name, none when there is none.
// Comments: saved by 033's GliederungKontoKommentarManager; the stand-in keeps the stored version a save replaces in
// the table online_kommentar_history (LoadKommentarHistory: those versions, oldest first); LoadKommentare the client's
// comments (deleted ones too, which the window shows on request) on the asked objects, of the fiscal year when one is
// given; LoadKommentarObject the posting of a posting's comment (BuchungBilanzManager.LoadBuchungBilanz; other objects
// are a fault); the client's comment settings kept in the table online_kommentar_setting.
// Text blocks: the client's blocks and the archive's (those of no client) from 033's BuchungTextbausteinManager, saved
// by it; the block of a short name is the client's block whose Suchname it is (case ignored); a block's text, or the
// typed text, is filled from the posting by 078's BausteinBuchungTextbausteinManager (document date, document number,
// account name), the posting's accounts loaded by the KontoManager at its date; where the caller asks ifNoDataKeepKuerzel, a
// placeholder that finds no value keeps its short code (the engine's AfterBausteinValueLoaded).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> TexteOperations = new HashSet<string>
        {
            "LoadBuchungDokumente", "LoadDokumentContent", "LoadDokumentContentChecked", "SaveBuchungBilanzDokument", "RemoveBuchungBilanzDokument", "LoadTemplate",
            "LoadKommentare", "LoadKommentarHistory", "LoadKommentarObject", "LoadKommentareSettings", "SaveKommentareSettings", "SaveKommentare",
            "LoadTextbausteineMandant", "LoadTextbausteineArchiv", "SaveTextbaustein", "ParseBuchungTextbausteinText",
            "ParseBuchungTextbausteinTextByBausteinId", "ParseBuchungTextbausteinTextBySuchname"
        };

        private bool _texteTables;

        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchTexte(string account, string operation, XmlElement call)
        {
            if (!TexteOperations.Contains(operation))
                return null;
            lock (_dataSync)
            {
                if (!_texteTables)
                {
                    Execute("CREATE TABLE IF NOT EXISTS online_kommentar_history (id bigint PRIMARY KEY DEFAULT nextval('online_id'), kommentar_id bigint NOT NULL, data bytea NOT NULL);"
                            + "CREATE TABLE IF NOT EXISTS online_kommentar_setting (mandant_id bigint PRIMARY KEY, data bytea NOT NULL);");
                    _texteTables = true;
                }
                var buchungen = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
                var dokumente = (dynamic)Manager("Vallalia.Kanzlei.DokumentManager");
                var kommentare = (dynamic)Manager("Vallalia.Rechnungswesen.GliederungKontoKommentarManager");
                var bausteine = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungTextbausteinManager");
                long Long(string name) => XmlConvert.ToInt64(Arg(call, name));
                bool Bool(string name) => XmlConvert.ToBoolean(Arg(call, name));
                switch (operation)
                {
                    case "LoadBuchungDokumente":
                        return BoxResult(operation, buchungen.LoadDokumente(Long("buchungId")));
                    case "LoadDokumentContent":
                    case "LoadDokumentContentChecked":
                    {
                        var dokument = dokumente.LoadDokument(Long("dokumentId")) ?? throw new InvalidOperationException("Das Dokument " + Long("dokumentId") + " gibt es nicht.");
                        return RawStreamResult(operation, (byte[])dokument.Chunks ?? new byte[0]);
                    }
                    case "SaveBuchungBilanzDokument":
                        buchungen.SaveBuchungBilanzDokument((dynamic)Unbox(call, "umb"), Long("dokId"));
                        return EmptyResult(operation);
                    case "RemoveBuchungBilanzDokument":
                        buchungen.RemoveBuchungBilanzDokument(Long("buchungBilanzId"), Long("dokBaseId"), Arg(call, "deleteComment"));
                        return EmptyResult(operation);
                    case "LoadTemplate":
                    {
                        var id = Scalar("SELECT id FROM dokbase WHERE geloescht = FALSE AND mandantid = @p0 AND dateiname = @p1 ORDER BY id DESC", Long("mandantId"), Arg(call, "fileName"));
                        return BoxResult(operation, id == null ? null : (byte[])dokumente.LoadDokument((long)id).Chunks);
                    }
                    case "LoadKommentare":
                        return BoxResult(operation, LoadKommentare(kommentare, call));
                    case "LoadKommentarHistory":
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.GliederungKontoKommentar"),
                            Rows("SELECT data FROM online_kommentar_history WHERE kommentar_id = @p0 ORDER BY id", Long("kommentarId")).Select(r => Deserialize((byte[])r[0]))));
                    case "LoadKommentarObject":
                        if (Arg(call, "zuordnung") != "Buchung")
                            throw new NotSupportedException("Kommentarobjekte der Zuordnung " + Arg(call, "zuordnung") + " bietet dieser Server nicht an.");
                        return BoxResult(operation, buchungen.LoadBuchungBilanz(Long("zuordnungObjektId")));
                    case "LoadKommentareSettings":
                        return BoxResult(operation, KommentareSettings(Long("mandantId")));
                    case "SaveKommentareSettings":
                    {
                        var settings = KommentareSettings(Long("mandantId"));
                        foreach (dynamic pair in (IEnumerable)Unbox(call, "settings"))
                            settings[pair.Key] = pair.Value;
                        Execute("INSERT INTO online_kommentar_setting (mandant_id, data) VALUES (@p0, @p1) ON CONFLICT (mandant_id) DO UPDATE SET data = EXCLUDED.data",
                                Long("mandantId"), Serialize(settings));
                        return EmptyResult(operation);
                    }
                    case "SaveKommentare":
                    {
                        var liste = (Array)Unbox(call, "kommentare");
                        foreach (dynamic kommentar in liste)
                        {
                            // The stored version that this save replaces goes into the history.
                            if (kommentar.Id != 0L && kommentar.Changed)
                                Execute("INSERT INTO online_kommentar_history (kommentar_id, data) VALUES (@p0, @p1)", (long)kommentar.Id,
                                        Serialize(((IDictionary)kommentare.LoadList((IEnumerable<long>)new[] { (long)kommentar.Id }))[(long)kommentar.Id]));
                            kommentare.SaveKommentar(kommentar, null);
                        }
                        return BoxResult(operation, liste);
                    }
                    case "LoadTextbausteineMandant":
                        return BoxResult(operation, bausteine.LoadBausteineMandant(Long("mandantId")));
                    case "LoadTextbausteineArchiv":
                        return BoxResult(operation, bausteine.LoadBausteineMandant(0L));
                    case "SaveTextbaustein":
                    {
                        var baustein = Unbox(call, "baustein");
                        bausteine.SaveBaustein((dynamic)baustein);
                        return BoxResult(operation, baustein);
                    }
                    case "ParseBuchungTextbausteinText":
                        return Result(operation, Escape(TextbausteinText(Unbox(call, "buchung"), Arg(call, "toParseTextbausteinText"), Bool("ifNoDataKeepKuerzel"))));
                    case "ParseBuchungTextbausteinTextByBausteinId":
                    {
                        var baustein = ((IDictionary)bausteine.LoadList((IEnumerable<long>)new[] { Long("textbausteinId") }))[Long("textbausteinId")];
                        var text = baustein == null ? null : TextbausteinText(Unbox(call, "buchung"), (string)Property(baustein, "Bausteintext"), Bool("ifNoDataKeepKuerzel"));
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + (baustein != null ? "true" : "false") + "</" + operation + "Result>"
                            + (text == null ? "<parsedText xmlns:i=\"" + XsiNs + "\" i:nil=\"true\"/>" : "<parsedText>" + Escape(text) + "</parsedText>") + "</" + operation + "Response>";
                    }
                    case "ParseBuchungTextbausteinTextBySuchname":
                    {
                        var buchung = Unbox(call, "buchung");
                        var suchname = Arg(call, "textbausteinSuchname");
                        var baustein = ((IEnumerable)bausteine.LoadBausteineMandant((long)Property(buchung, "MandantId"))).Cast<object>()
                            .FirstOrDefault(b => string.Equals((string)Property(b, "Suchname"), suchname, StringComparison.OrdinalIgnoreCase));
                        var gefunden = baustein == null ? null : new object[]
                        {
                            TextbausteinText(buchung, (string)Property(baustein, "Bausteintext"), Bool("ifNoDataKeepKuerzel")), (long)Property(baustein, "Id")
                        };
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + (baustein != null ? "true" : "false") + "</" + operation + "Result>"
                            + BoxElement("parsedTextAndTextbausteinId", gefunden) + "</" + operation + "Response>";
                    }
                    default:
                        throw new InvalidOperationException(operation);
                }
            }
        }

        /// <summary>
        /// The client's comments (deleted ones too) on the asked objects of the assignment, of the fiscal year when one is
        /// given, in a collection of the year and search dates (of the client without a year).
        /// </summary>
        private object LoadKommentare(dynamic kommentare, XmlElement call)
        {
            var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
            var jahrId = XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId"));
            var kommentarType = LibraryType("Vallalia.Rechnungswesen.GliederungKontoKommentar");
            var collectionType = LibraryType("Vallalia.Rechnungswesen.GliederungKontoKommentarCollection");
            var collection = jahrId > 0
                ? Activator.CreateInstance(collectionType, FindWirtschaftsjahr(jahrId), Enum.Parse(LibraryType("Vallalia.Rechnungswesen.BuchungSearchDates"), Arg(call, "buchungSearchDate")))
                : Activator.CreateInstance(collectionType, mandantId);
            // The assignment names the id column of the comment (Buchung: buchungid, ...).
            var spalte = Arg(call, "zuordnung").ToLowerInvariant() + "id";
            var tabelle = (string)kommentare.GetType().GetProperty("StandardFromList", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
            var ids = Rows("SELECT id FROM " + tabelle + " WHERE mandantid = @p0 AND (@p1 = 0 OR wirtschaftsjahrid = @p1) AND " + spalte + " = ANY(@p2) ORDER BY id",
                           mandantId, jahrId, ((IEnumerable)Unbox(call, "zuordnungObjektIds")).Cast<long>().ToArray()).Select(r => (long)r[0]).ToList();
            var geladen = (IDictionary)kommentare.LoadList((IEnumerable<long>)ids);
            foreach (var id in ids)
                collectionType.GetMethod("AddKommentar", new[] { kommentarType }).Invoke(collection, new[] { geladen[id] });
            return collection;
        }

        /// <summary>The client's comment settings as stored, empty when none are.</summary>
        private IDictionary KommentareSettings(long mandantId)
        {
            var bytes = (byte[])Scalar("SELECT data FROM online_kommentar_setting WHERE mandant_id = @p0", mandantId);
            return (IDictionary)(bytes != null ? Deserialize(bytes) : Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(
                LibraryType("Vallalia.Rechnungswesen.GliederungKontoKommentar+ReweKommentarConfigKey"), typeof(object))));
        }

        /// <summary>
        /// The text with its placeholders filled from the posting by 078's BausteinBuchungTextbausteinManager (its accounts
        /// loaded, of the posting's date); with <paramref name="kuerzelBehalten"/> a placeholder without a value keeps its code.
        /// </summary>
        private string TextbausteinText(object buchung, string text, bool kuerzelBehalten)
        {
            var konten = (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.KontoManager")).LoadKonten(
                (IEnumerable<long>)new[] { (long)Property(buchung, "KontoId"), (long)Property(buchung, "GKontoId") }, false);
            foreach (var name in new[] { "Konto", "GKonto" })
                if (konten.Contains(Property(buchung, name + "Id")))
                {
                    // The account's name of the posting's date.
                    var konto = konten[Property(buchung, name + "Id")];
                    Set(konto, "Auswertungsdatum", Property(buchung, "Belegdatum"));
                    Set(buchung, name, konto);
                }
            var managerType = LibraryType("Vallalia.Beratung.BausteinBuchungTextbausteinManager");
            if (!kuerzelBehalten || string.IsNullOrEmpty(text) || !text.Contains("#"))
                return (string)managerType.GetMethod("ParseTextbausteinText").Invoke(null, new[] { buchung, text });
            // As ParseTextbausteinText, with the engine's AfterBausteinValueLoaded keeping the code of an empty placeholder.
            var datum = (DateTime)Property(buchung, "Belegdatum");
            var leer = managerType.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .First(m => m.Name == "GetBausteinEmpty" && m.GetParameters().Length == 5).MakeGenericMethod(managerType);
            using (var manager = (IDisposable)leer.Invoke(null, new[] { null, datum, datum, false, managerType.GetMethod("GetKuerzelBausteine").Invoke(null, null) }))
            {
                Set(manager, "Buchung", buchung);
                var ereignis = managerType.GetEvent("AfterBausteinValueLoaded");
                ereignis.AddEventHandler(manager, Delegate.CreateDelegate(ereignis.EventHandlerType, typeof(OnlineServer).GetMethod(nameof(KuerzelBehalten), BindingFlags.NonPublic | BindingFlags.Static)));
                return (string)managerType.GetMethod("ParseBausteine").Invoke(manager, new[] { text, Enum.Parse(LibraryType("Vallalia.Beratung.TextTyp"), "Normal") });
            }
        }

        /// <summary>A placeholder whose values are all empty keeps its code.</summary>
        private static void KuerzelBehalten(object sender, EventArgs e)
        {
            dynamic geladen = e;
            if (((IEnumerable<string>)geladen.Values).All(string.IsNullOrEmpty))
            {
                geladen.Values.Clear();
                geladen.Values.Add((string)geladen.Baustein.CompleteText);
            }
        }
    }
}
