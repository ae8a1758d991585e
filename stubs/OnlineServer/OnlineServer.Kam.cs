// Stand-in for the online services server, its bank statement manager (see OnlineServer.cs): the WebFibu operations
// of 068's KontoauszugsmanagerDataModel. A client's bank accounts are its ledger accounts with statement-manager
// settings (KAMSachkontoManager, with their bank details and bank); statement lines are kept by the project's KAMBuchungManager,
// the statements themselves (no manager in the tree keeps them) in the plain table online_kam_auszug. An uploaded STA
// (MT940) file is read by the project's own reader (075 KamClearingFile) into the client's bank accounts and saved like
// imported data. No code of the tree matches statement lines to proposals, so the stand-in does it plainly: a line
// whose text or purpose names one of the client's personal or ledger accounts, or holds the IBAN of a personal
// account's bank details, gets that account as a proposal, with the reasons Name and Iban and the score of the
// client's own KamZuordnung.CalcScore on the default weights, and a booking between the bank account and that
// account; the client's scoring then decides. Open items are not matched. Booking (BookKamBuchungen) saves through the
// BuchungBilanzManager and marks the line booked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> KamOperations = new HashSet<string>
        {
            "LoadKamData", "SaveImportedData", "UploadStaFile", "LoadAuszuegeAndOrdneZu", "BookKamBuchungen"
        };

        /// <summary>Runs a statement-manager operation; null for any other operation.</summary>
        private string DispatchKam(string operation, XmlElement call)
        {
            if (!KamOperations.Contains(operation))
                return null;
            long Long(string name) => XmlConvert.ToInt64(Arg(call, name));
            lock (_dataSync)
                switch (operation)
                {
                    case "LoadKamData":
                        return BoxResult(operation, KamKonten(MandantOfJahr(Long("wirtschaftsjahrId")), Long("kontoId")));
                    case "SaveImportedData":
                        SaveKamKonten((IEnumerable)Unbox(call, "data"));
                        return EmptyResult(operation);
                    case "UploadStaFile":
                    {
                        var konten = KamKonten(Long("mandantId"), 0);
                        var read = LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.KamClearingFile").GetMethods()
                            .Single(m => m.Name == "Read" && m.GetParameters()[0].ParameterType == typeof(Stream));
                        var gelesen = (bool)read.Invoke(null, new object[] { new MemoryStream((byte[])Unbox(call, "fileContent")), Arg(call, "fileName"), konten,
                                                                             DateTime.MinValue, DateTime.MinValue, false, false, null });
                        if (gelesen) SaveKamKonten(konten);
                        return Result(operation, gelesen ? "true" : "false");
                    }
                    case "LoadAuszuegeAndOrdneZu":
                        return RawStreamResult(operation, OrdneZu(Long("wirtschaftsjahrId"),
                            XmlConvert.ToDateTime(Arg(call, "stichtag"), XmlDateTimeSerializationMode.Unspecified).Date, Long("kamSachKontoId")));
                    case "BookKamBuchungen":
                        return BookKamBuchungen(operation, (IDictionary)Unbox(call, "buchungen"));
                    default:
                        throw new InvalidOperationException(operation);
                }
        }

        private long MandantOfJahr(long wirtschaftsjahrId)
        {
            var jahr = ((IDictionary)((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadList((IEnumerable<long>)new[] { wirtschaftsjahrId }))[wirtschaftsjahrId]
                       ?? throw new InvalidOperationException("Das Wirtschaftsjahr ist nicht vorhanden.");
            return (long)Property(jahr, "MandantId");
        }

        /// <summary>The client's bank accounts (all, or the one of the ledger account) with their statements and lines.</summary>
        private IList KamKonten(long mandantId, long kontoId)
        {
            var kamSachkonten = (dynamic)Manager("Vallalia.Rechnungswesen.KAMSachkontoManager");
            var auszugType = LibraryType("Vallalia.Rechnungswesen.KAMKontoauszug");
            var buchungType = LibraryType("Vallalia.Rechnungswesen.KAMBuchung");
            var zeilen = ((IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.KAMBuchungManager")).LoadList((IEnumerable<long>)new long[0])).Values.Cast<object>().ToList();
            var result = TypedList(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.KamClearingKonto"), new object[0]);
            foreach (var konto in (IEnumerable)((dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager")).LoadSachkontenMandant(mandantId))
            {
                var kamSachkonto = (object)kamSachkonten.LoadBySachkonto((long)Property(konto, "Id"));
                if (kamSachkonto == null || kontoId != 0 && (long)Property(konto, "Id") != kontoId)
                    continue;
                kamSachkonten.LoadBankverbindung((dynamic)kamSachkonto, false);
                var bankverbindung = Property(kamSachkonto, "Bankverbindung");
                if (bankverbindung != null)
                    ((dynamic)Manager("DrariRia.BankverbindungManager")).LoadBank((dynamic)bankverbindung, false);
                Set(kamSachkonto, "Sachkonto", konto);
                var auszuege = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(auszugType, typeof(IList<>).MakeGenericType(buchungType)));
                foreach (var row in Rows("SELECT data FROM online_kam_auszug WHERE kam_sachkonto_id = @p0 ORDER BY id", (long)Property(kamSachkonto, "Id")))
                {
                    var auszug = Deserialize((byte[])row[0]);
                    auszuege[auszug] = TypedList(buchungType, zeilen.Where(z => (long)Property(z, "KontoauszugId") == (long)Property(auszug, "Id"))
                                                                    .OrderBy(z => (int)Property(z, "ZeilenNummer")));
                }
                result.Add(Activator.CreateInstance(result.GetType().GetGenericArguments()[0], kamSachkonto, (string)Property(konto, "Nummer"), auszuege));
            }
            return result;
        }

        /// <summary>Saves the new statements of the bank accounts and their new lines.</summary>
        private void SaveKamKonten(IEnumerable konten)
        {
            var zeilen = (dynamic)Manager("Vallalia.Rechnungswesen.KAMBuchungManager");
            foreach (var konto in konten)
            {
                var kamSachkontoId = (long)Property(Property(konto, "KamSachkonto"), "Id");
                foreach (var clearingAuszug in (IEnumerable)Property(konto, "Auszuege"))
                {
                    var auszug = Property(clearingAuszug, "Auszug");
                    if ((long)Property(auszug, "Id") == 0)
                    {
                        Set(auszug, "Id", NextId());
                        Set(auszug, "KamSachkontoId", kamSachkontoId);
                        Execute("INSERT INTO online_kam_auszug (id, kam_sachkonto_id, data) VALUES (@p0, @p1, @p2)", (long)Property(auszug, "Id"), kamSachkontoId, Serialize(auszug));
                    }
                    foreach (var umsatz in (IEnumerable)Property(clearingAuszug, "Umsaetze"))
                    {
                        var zeile = Property(umsatz, "KamBuchung");
                        if ((long)Property(zeile, "Id") != 0) continue;
                        Set(zeile, "KontoauszugId", (long)Property(auszug, "Id"));
                        zeilen.InsertNew((dynamic)zeile);
                    }
                }
            }
        }

        /// <summary>
        /// The open lines of the bank account as the record stream the client reads, each with its proposals: the client's
        /// personal and ledger accounts whose name the line's text holds, and a booking to each.
        /// </summary>
        private byte[] OrdneZu(long wirtschaftsjahrId, DateTime stichtag, long kamSachkontoId)
        {
            var mandantId = MandantOfJahr(wirtschaftsjahrId);
            var konto = KamKonten(mandantId, 0).Cast<object>().Single(k => (long)Property(Property(k, "KamSachkonto"), "Id") == kamSachkontoId);
            var bankKontoId = (long)Property(Property(konto, "KamSachkonto"), "SachkontoId");
            var gebucht = Enum.Parse(LibraryType("Vallalia.KAMBuchungStatus"), "Gebucht");
            var umsaetze = ((IEnumerable)Property(konto, "Auszuege")).Cast<object>().SelectMany(a => ((IEnumerable)Property(a, "Umsaetze")).Cast<object>())
                .Where(u => !Property(Property(u, "KamBuchung"), "BuchungStatus").Equals(gebucht)).ToList();
            var kandidaten = Kandidaten(mandantId, bankKontoId, stichtag);

            var stream = new MemoryStream();
            void Typ(string name) => stream.Write(BitConverter.GetBytes((int)Enum.Parse(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.StreamSurprises"), name)), 0, 4);
            void Lang(long value) => stream.Write(BitConverter.GetBytes(value), 0, 8);
            void Zahl(int value) => stream.Write(BitConverter.GetBytes(value), 0, 4);
            void Box(object value)
            {
                var bytes = (byte[])LibraryType("Vallalia.Data.TransportCompressor").GetMethod("Pack").MakeGenericMethod(value.GetType()).Invoke(null, new[] { value });
                Zahl(bytes.Length);
                stream.Write(bytes, 0, bytes.Length);
            }
            Typ("Start");
            Typ("TotalCount");
            Lang(umsaetze.Count);
            var gesendet = new HashSet<long>();
            var reasonType = LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.MatchReason");
            var calcScore = LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.KamZuordnung").GetMethod("CalcScore");
            for (var i = 0; i < umsaetze.Count; i++)
            {
                var zeile = Property(umsaetze[i], "KamBuchung");
                var kamBuchungId = (long)Property(zeile, "Id");
                Typ("Counter");
                Lang(i + 1);
                Typ("KamClearingUmsatz");
                Lang(i);
                Box(umsaetze[i]);
                stream.WriteByte(0);
                var text = (string)Property(umsaetze[i], "Text") ?? "";
                var verwendungszweck = (string)Property(zeile, "Verwendungszweck") ?? "";
                var lfdNr = 0;
                var inhalt = text + " " + verwendungszweck;
                foreach (var kandidat in kandidaten)
                {
                    var iban = kandidat.Ibans.FirstOrDefault(i => Kompakt(inhalt).Contains(i));
                    var reason = (iban != null ? 1 : 0) | (kandidat.Name.Length >= 3 && inhalt.IndexOf(kandidat.Name, StringComparison.OrdinalIgnoreCase) >= 0 ? 4 : 0);
                    if (reason == 0)
                        continue;
                    lfdNr++;
                    if (gesendet.Add(kandidat.Id))
                    {
                        Typ("NamedKonto");
                        Box(Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.NamedKonto"), kandidat.Id, kandidat.Nummer, "", kandidat.Konto));
                    }
                    // MatchReason.Iban (1), MatchReason.Name (4)
                    var args = new object[] { Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.MatchScoreModel"), true), Enum.ToObject(reasonType, reason) };
                    var score = (int)calcScore.Invoke(null, args);
                    Typ("TupleLongKamZuordnungKonto");
                    Lang(kamBuchungId);
                    Box(Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.KamZuordnungKonto"), lfdNr, kandidat.Id, args[1], iban ?? "", score));
                    Typ("TupleLongIntBuchungBilanzModelSaveInfoTypeListErrors");
                    Lang(kamBuchungId);
                    Zahl(lfdNr);
                    Box(Vorschlag(mandantId, wirtschaftsjahrId, bankKontoId, kandidat.Id, zeile, text));
                    Zahl((int)Enum.Parse(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.SaveInfoType"), "Ungebucht"));
                    Box(new List<string>());
                }
            }
            Typ("Finish");
            return stream.ToArray();
        }

        /// <summary>
        /// The client's personal and ledger accounts (not the bank account) with their names on the key date, and the IBANs
        /// of the personal accounts' bank details.
        /// </summary>
        private List<(long Id, string Nummer, string Name, object Konto, List<string> Ibans)> Kandidaten(long mandantId, long bankKontoId, DateTime stichtag)
        {
            var konten = new List<object>();
            konten.AddRange(((IEnumerable)((dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager")).LoadSachkontenMandant(mandantId)).Cast<object>());
            var personenkonten = (dynamic)Manager("Vallalia.Rechnungswesen.PersonenkontenManager");
            foreach (var typ in new[] { "Debitor", "Kreditor" })
                foreach (long id in ((IDictionary)personenkonten.LoadPersonenkontenSimpleMandant(mandantId, (dynamic)Enum.Parse(LibraryType("Vallalia.KontenTypen"), typ), stichtag,
                             default(System.Threading.CancellationToken))).Keys)
                    konten.Add((object)personenkonten.LoadPersonenkonto(id));
            var bankverbindungen = (dynamic)Manager("DrariRia.BankverbindungManager");
            var result = new List<(long, string, string, object, List<string>)>();
            foreach (var konto in konten.Where(k => (long)Property(k, "Id") != bankKontoId))
            {
                konto.GetType().GetProperty("Auswertungsdatum")?.SetValue(konto, stichtag);
                var daten = konto.GetType().GetProperty("CurrentDaten")?.GetValue(konto);
                var ids = daten == null || daten.GetType().GetProperty("Bankverbindung1Id") == null ? new List<long>()
                    : Enumerable.Range(1, 5).Select(i => (long)Property(daten, "Bankverbindung" + i + "Id")).Where(id => id != 0).ToList();
                var ibans = ids.Count == 0 ? new List<string>()
                    : ((IDictionary)bankverbindungen.LoadList((IEnumerable<long>)ids)).Values.Cast<object>().Select(b => Kompakt((string)Property(b, "IBAN"))).Where(i => i.Length > 0).ToList();
                result.Add(((long)Property(konto, "Id"), (string)Property(konto, "Nummer"), ((string)Property(konto, "BezeichnungFibu") ?? "").Trim(), konto, ibans));
            }
            return result;
        }

        private static string Kompakt(string text) => new string((text ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();

        /// <summary>The proposed booking of a statement line to an account: the bank account takes in credits and pays out debits.</summary>
        private object Vorschlag(long mandantId, long wirtschaftsjahrId, long bankKontoId, long kontoId, object zeile, string text)
        {
            dynamic buchung = Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.BuchungBilanzModel"), new object[] { null });
            buchung.MandantId = mandantId;
            buchung.WirtschaftsjahrId = wirtschaftsjahrId;
            buchung.Typ = (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), "Finanzbuchhaltung");
            buchung.BetragTyp = (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungswertKennzeichen"), "JVZ");
            buchung.KontoId = bankKontoId;
            buchung.GKontoId = kontoId;
            buchung.Belegdatum = (DateTime)Property(zeile, "Buchungsdatum");
            buchung.Betrag = Math.Abs((decimal)Property(zeile, "Betrag"));
            var haben = ((string)Property(zeile, "SollHabenKz") ?? "").StartsWith("D", StringComparison.OrdinalIgnoreCase);
            buchung.SollHaben = (dynamic)Enum.Parse(LibraryType("Vallalia.SollHabenKennzeichen"), haben ? "Haben" : "Soll");
            buchung.Zusatztext = text.Length > 60 ? text.Substring(0, 60) : text;
            return buchung;
        }

        /// <summary>Books the chosen proposals through the BuchungBilanzManager and marks their lines booked.</summary>
        private string BookKamBuchungen(string operation, IDictionary buchungen)
        {
            var manager = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
            var zeilen = (dynamic)Manager("Vallalia.Rechnungswesen.KAMBuchungManager");
            var externType = LibraryType("Vallalia.Rechnungswesen.ExternBuchung");
            var gebucht = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), typeof(List<>).MakeGenericType(externType)));
            var fehler = new Dictionary<long, List<string>>();
            foreach (long kamBuchungId in buchungen.Keys)
            {
                try
                {
                    var buchung = buchungen[kamBuchungId];
                    manager.SaveBuchungBilanz((dynamic)buchung);
                    var zeile = ((IDictionary)zeilen.LoadList((IEnumerable<long>)new[] { kamBuchungId }))[kamBuchungId];
                    Set(zeile, "BuchungStatus", Enum.Parse(LibraryType("Vallalia.KAMBuchungStatus"), "Gebucht"));
                    Set(zeile, "BuchungBilanzBaseId", (long)Property(buchung, "Id"));
                    zeilen.UpdateExisting((dynamic)zeile);
                    var extern_ = Activator.CreateInstance(externType);
                    foreach (var name in new[] { "Id", "Nummer", "MandantId", "WirtschaftsjahrId", "KontoId", "GKontoId", "Belegdatum", "Betrag", "Zusatztext" })
                        Set(extern_, name, Property(buchung, name));
                    gebucht[kamBuchungId] = TypedList(externType, new[] { extern_ });
                }
                catch (Exception exc)
                {
                    fehler[kamBuchungId] = new List<string> { (exc.InnerException ?? exc).Message };
                }
            }
            var result = BoxResult(operation, gebucht);
            var fehlerBox = BoxResult("x", fehler);
            var fehlerContent = fehlerBox.Substring(fehlerBox.IndexOf("<xResult", StringComparison.Ordinal) + "<xResult".Length);
            fehlerContent = fehlerContent.Substring(0, fehlerContent.LastIndexOf("</xResult>", StringComparison.Ordinal));
            return result.Replace("</" + operation + "Response>", "<fehler" + fehlerContent + "</fehler></" + operation + "Response>");
        }
    }
}
