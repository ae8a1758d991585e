// Stand-in for the online services server, its bank statement manager (see OnlineServer.cs): the WebFibu operations
// of 068 KontoauszugsmanagerDataModel. The bank accounts are the client's ledger accounts with statement-manager
// settings (033 KAMSachkontoManager, their bank details from the BankverbindungManager); the statement lines are kept
// by the project's KAMBuchungManager (table kambuchung), the statement heads, which no manager of the tree holds, in
// the table kamkontoauszug that KAMBuchungManager's balance query joins (id, bank account, deleted flag and the
// client's object packed like the invoices). Uploaded statement files are read by the client assembly's own MT940
// reader (075 KamClearingFile); files the client read itself (CSV, camt) come as its data. No code of the tree matches
// statement lines to proposals, so the server does it plainly: open items (their sums from the project's open-items
// list, OposZahlungsplanManager) by document number in the purpose, open amount and the IBAN and name of their account;
// personal accounts (PersonenkontenManager) by IBAN and name; saved searches (KAMSucheManager) by their text. Each
// proposal carries a booking of the line against the found account; the client's own scoring (075
// KamZuordnung.CalcScore) decides. Bookings are saved by 088's BuchungBilanzManager, the line is marked as booked, and
// a booking from an open item pays it (OposBuchungManager). Match scores, text blocks, number patterns, CSV import
// settings and options are the project's Config entries of the program "kammanager" (ConfigManager).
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
            "LoadKamData", "LoadNamedKonten", "LoadAuszuegeAndOrdneZu", "OffeneKamBuchungen", "UploadStaFile", "SaveImportedData",
            "BookKamBuchungen", "FinishKamBuchung", "DeleteKamBuchung", "LoadMatchScore", "SaveMatchScore", "ClearMandantScoreSettings",
            "LoadBausteine", "SaveBausteine", "ClearMandantBausteine", "LoadKamSuchen", "SaveKamSuche", "DeleteKamSuche",
            "LoadGlobalOptions", "SaveGlobalOptions", "LoadMandantSettings", "SaveMandantSettings", "LoadLoadDbtKrdKndNrPattern",
            "SaveDbtKrdKndNrPattern", "ClearDbtKrdKndNrPattern", "LoadCsvImportSettings", "SaveCsvImportSettings"
        };

        /// <summary>Runs an operation of the bank statement manager; null for any other operation.</summary>
        private string DispatchKam(string account, string operation, XmlElement call)
        {
            if (!KamOperations.Contains(operation))
                return null;
            long Long(string name) => XmlConvert.ToInt64(Arg(call, name));
            DateTime Date(string name) => XmlConvert.ToDateTime(Arg(call, name), XmlDateTimeSerializationMode.Unspecified).Date;
            lock (_dataSync)
            {
                switch (operation)
                {
                    case "LoadKamData":
                    {
                        var jahr = Wirtschaftsjahr(Long("wirtschaftsjahrId"));
                        var kontoId = Long("kontoId");
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.KamClearingKonto"),
                            KamKonten((long)jahr.MandantId, false, Date("stichtag")).Where(k => kontoId == 0 || (long)((dynamic)k).KamSachkonto.SachkontoId == kontoId)));
                    }
                    case "LoadNamedKonten":
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.NamedKonto"),
                            ((IEnumerable)Unbox(call, "kontoIds")).Cast<long>().Select(NamedKonto).Where(k => k != null)));
                    case "LoadAuszuegeAndOrdneZu":
                        return RawStreamResult(operation, OrdneZu(Wirtschaftsjahr(Long("wirtschaftsjahrId")), Date("stichtag"), Long("kamSachKontoId"),
                                                                  XmlConvert.ToBoolean(Arg(call, "buchungsStattValutaDatum"))));
                    case "OffeneKamBuchungen":
                    {
                        var jahr = Wirtschaftsjahr(Long("wirtschaftsjahrId"));
                        var offen = KamKonten((long)jahr.MandantId, true, DateTime.MinValue).SelectMany(KamZeilen)
                            .Count(b => (long)b.BuchungBilanzBaseId == 0 && (DateTime)b.Buchungsdatum >= (DateTime)jahr.Beginndatum && (DateTime)b.Buchungsdatum <= Date("stichtag"));
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + offen + "</" + operation + "Result>"
                               + "<invalidKamDts xmlns:i=\"" + XsiNs + "\" i:nil=\"true\"/></" + operation + "Response>";
                    }
                    case "UploadStaFile":
                    {
                        // The file is read into the client's bank accounts with their statements, so a statement read before is not taken twice.
                        var konten = TypedList(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.KamClearingKonto"), KamKonten(Long("mandantId"), true, DateTime.MinValue));
                        var read = LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.KamClearingFile").GetMethods()
                            .Single(m => m.Name == "Read" && m.GetParameters()[0].ParameterType == typeof(Stream));
                        var args = new object[] { new MemoryStream((byte[])Unbox(call, "fileContent")), Arg(call, "fileName"), konten, DateTime.MinValue, DateTime.MinValue, false, false, null };
                        var ok = (bool)read.Invoke(null, args);
                        if (ok)
                            SaveKamKonten(konten);
                        return Result(operation, ok ? "true" : "false");
                    }
                    case "SaveImportedData":
                        SaveKamKonten((IEnumerable)Unbox(call, "data"));
                        return EmptyResult(operation);
                    case "BookKamBuchungen":
                    {
                        var fehler = new Dictionary<long, List<string>>();
                        var gebucht = BookKam((IDictionary)Unbox(call, "buchungen"), fehler);
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\">" + BoxElement(operation + "Result", gebucht) + BoxElement("fehler", fehler) + "</" + operation + "Response>";
                    }
                    case "FinishKamBuchung":
                        MarkGebucht(KamBuchungen.LoadList((IEnumerable<long>)new[] { Long("kamBuchungId") })[Long("kamBuchungId")], Long("buchungBilanzId"));
                        return ContractResult(operation, Enum.Parse(LibraryType("Vallalia.Rechnungswesen.KamBuchungFinished"), "None"));
                    case "DeleteKamBuchung":
                        KamBuchungen.RemoveExisting((long)Property(Unbox(call, "kamBuchung"), "Id"));
                        return EmptyResult(operation);
                    case "LoadMatchScore":
                        return Result(operation, Escape(KamText("Match", "Score", AlleOder(call, "everyOne")) ?? Arg(call, "defaultValue")));
                    case "SaveMatchScore":
                        SetKamText("Match", "Score", AlleOder(call, "everyOne"), Arg(call, "value"));
                        return EmptyResult(operation);
                    case "ClearMandantScoreSettings":
                        SetKamText("Match", "Score", Long("mandantId"), null);
                        return EmptyResult(operation);
                    case "LoadBausteine":
                        return TextResult(operation, KamText("Bausteine", Arg(call, "verwendung"), Long("loadForMandant")));
                    case "SaveBausteine":
                        SetKamText("Bausteine", Arg(call, "verwendung"), Long("loadForMandant"), Arg(call, "bausteine"));
                        return EmptyResult(operation);
                    case "ClearMandantBausteine":
                        SetKamText("Bausteine", Arg(call, "verwendung"), Long("mandantId"), null);
                        return EmptyResult(operation);
                    case "LoadLoadDbtKrdKndNrPattern":
                        return TextResult(operation, KamText("DbtKrdKndNrPattern", "DbtKrdKndNrPattern", Long("loadForMandant")));
                    case "SaveDbtKrdKndNrPattern":
                        SetKamText("DbtKrdKndNrPattern", "DbtKrdKndNrPattern", Long("loadForMandant"), Arg(call, "dbtKrdKndNrPattern"));
                        return EmptyResult(operation);
                    case "ClearDbtKrdKndNrPattern":
                        SetKamText("DbtKrdKndNrPattern", "DbtKrdKndNrPattern", AlleOder(call, "everyOne"), null);
                        return EmptyResult(operation);
                    case "LoadCsvImportSettings":
                    {
                        // The client's own import settings, or with no client those for all clients.
                        var configs = (dynamic)Manager("DrariRia.ConfigManager");
                        var ids = ((IDictionary)Generic(configs, "LoadConfigs", LibraryType("DrariRia.Config"), Arg(call, "mandantId") == null ? 0L : Long("mandantId"), null, "kammanager", "CsvImport")).Keys;
                        var settingsType = LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.KamCsvImportSettings");
                        var loadList = ((object)configs).GetType().GetMethods().First(m => m.Name == "LoadList" && m.IsGenericMethodDefinition
                                                                                  && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(IEnumerable<long>) }));
                        var loaded = (IDictionary)loadList.MakeGenericMethod(settingsType).Invoke(configs, new object[] { ids.Cast<long>().ToList() });
                        return BoxResult(operation, TypedList(settingsType, loaded.Values));
                    }
                    case "SaveCsvImportSettings":
                    {
                        var settings = (Array)Unbox(call, "settings");
                        foreach (dynamic setting in settings)
                        {
                            setting.Programm = "kammanager";
                            setting.Abschnitt = "CsvImport";
                            ((dynamic)Manager("DrariRia.ConfigManager")).Save((dynamic)setting);
                        }
                        return BoxResult(operation, settings);
                    }
                    case "LoadKamSuchen":
                    {
                        var mandantId = (long)Wirtschaftsjahr(Long("wirtschaftsjahrId")).MandantId;
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KAMSuche"), KamSuchen(mandantId)));
                    }
                    case "SaveKamSuche":
                    {
                        var suche = Unbox(call, "kamSuche");
                        SaveEntity("Vallalia.Rechnungswesen.KAMSucheManager", suche);
                        return BoxResult(operation, suche);
                    }
                    case "DeleteKamSuche":
                        ((dynamic)Manager("Vallalia.Rechnungswesen.KAMSucheManager")).RemoveExisting((long)Property(Unbox(call, "kamSuche"), "Id"));
                        return EmptyResult(operation);
                    case "LoadGlobalOptions":
                    {
                        var text = KamText("Optionen", "Global", 0);
                        return BoxResult(operation, text == null ? null : Deserialize(Convert.FromBase64String(text)));
                    }
                    case "SaveGlobalOptions":
                        SetKamText("Optionen", "Global", 0, Convert.ToBase64String(Serialize(Unbox(call, "options"))));
                        return EmptyResult(operation);
                    case "LoadMandantSettings":
                    {
                        var mandantId = (long)Wirtschaftsjahr(Long("wirtschaftsjahrId")).MandantId;
                        var text = KamText("Optionen", "Mandant", mandantId);
                        dynamic settings = text != null ? Deserialize(Convert.FromBase64String(text)) : Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.KAMMandantSettings"));
                        settings.MandantId = mandantId;
                        return BoxResult(operation, (object)settings);
                    }
                    case "SaveMandantSettings":
                    {
                        var settings = Unbox(call, "mandantSettings");
                        SetKamText("Optionen", "Mandant", (long)Property(settings, "MandantId"), Convert.ToBase64String(Serialize(settings)));
                        return BoxResult(operation, settings);
                    }
                    default:
                        throw new InvalidOperationException(operation);
                }
            }
        }

        private dynamic KamBuchungen => Manager("Vallalia.Rechnungswesen.KAMBuchungManager");

        /// <summary>
        /// The client's bank accounts (ledger accounts with statement-manager settings not switched off) as the client
        /// reads them (KamClearingKonto), with their statements; with the lines of the statements when asked.
        /// </summary>
        private List<object> KamKonten(long mandantId, bool mitZeilen, DateTime stichtag)
        {
            var sachkonten = (dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager");
            var kamSachkonten = (dynamic)Manager("Vallalia.Rechnungswesen.KAMSachkontoManager");
            var konten = ((IEnumerable)sachkonten.LoadSachkontenMandant(mandantId)).Cast<object>().ToList();
            sachkonten.LoadKAMSachkonten((dynamic)TypedList(LibraryType("Vallalia.Rechnungswesen.Sachkonto"), konten), false);
            var auszugType = LibraryType("Vallalia.Rechnungswesen.KAMKontoauszug");
            var zeileType = LibraryType("Vallalia.Rechnungswesen.KAMBuchung");
            var result = new List<object>();
            foreach (dynamic konto in konten)
            {
                var kam = (dynamic)konto.KamSachkonto;
                if (kam == null || kam.Geloescht || kam.UseKontoauszugManager == false)
                    continue;
                kamSachkonten.LoadBankverbindung(kam, false);
                var auszuege = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(auszugType, typeof(IList<>).MakeGenericType(zeileType)));
                var zeilen = mitZeilen ? KamZeilenVon((long)kam.Id) : new List<dynamic>();
                foreach (var row in Rows("SELECT data FROM kamkontoauszug WHERE kamsachkontoid = @p0 AND NOT geloescht ORDER BY id", (long)kam.Id))
                {
                    dynamic auszug = Deserialize((byte[])row[0]);
                    auszuege[auszug] = TypedList(zeileType, zeilen.Where(z => (long)z.KontoauszugId == (long)auszug.Id).OrderBy(z => (int)z.ZeilenNummer));
                }
                result.Add(Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.KamClearingKonto"),
                    (object)kam, (string)konto.Nummer, auszuege, stichtag));
            }
            return result;
        }

        /// <summary>The lines of the statements of one bank account of the statement manager, not deleted.</summary>
        private List<dynamic> KamZeilenVon(long kamSachkontoId)
        {
            var ids = Rows("SELECT id FROM kamkontoauszug WHERE kamsachkontoid = @p0 AND NOT geloescht", kamSachkontoId).Select(r => (long)r[0]).ToList();
            return ids.Count == 0 ? new List<dynamic>()
                : ((IEnumerable)((IDictionary)KamBuchungen.LoadList((IEnumerable<long>)null)).Values).Cast<dynamic>()
                    .Where(b => ids.Contains((long)b.KontoauszugId) && !(bool)b.Geloescht).ToList();
        }

        /// <summary>The lines of a bank account as KamClearingKonto holds them.</summary>
        private static IEnumerable<dynamic> KamZeilen(object konto) =>
            ((IEnumerable)((dynamic)konto).Auszuege).Cast<dynamic>().SelectMany(a => ((IEnumerable)a.Umsaetze).Cast<dynamic>()).Select(u => u.KamBuchung);

        /// <summary>Stores the new statements and lines of the bank accounts (and statements changed since).</summary>
        private void SaveKamKonten(IEnumerable konten)
        {
            foreach (dynamic konto in konten)
            {
                long kamSachkontoId = konto.KamSachkonto.Id;
                if (kamSachkontoId == 0)
                    continue;
                foreach (dynamic clearingAuszug in konto.Auszuege)
                {
                    var auszug = clearingAuszug.Auszug;
                    if (auszug.Id == 0 || auszug.Changed)
                    {
                        if (auszug.Id == 0)
                            auszug.Id = NextId();
                        auszug.KamSachkontoId = kamSachkontoId;
                        auszug.Changed = false;
                        Execute("INSERT INTO kamkontoauszug (id, kamsachkontoid, data) VALUES (@p0, @p1, @p2) ON CONFLICT (id) DO UPDATE SET data = EXCLUDED.data",
                                (long)auszug.Id, kamSachkontoId, Serialize((object)auszug));
                    }
                    foreach (dynamic umsatz in clearingAuszug.Umsaetze)
                    {
                        var zeile = umsatz.KamBuchung;
                        if (zeile.Id != 0)
                            continue;
                        zeile.KontoauszugId = (long)auszug.Id;
                        KamBuchungen.InsertNew(zeile);
                    }
                }
            }
        }

        /// <summary>
        /// Books the proposals of statement lines (by line id) through the BuchungBilanzManager and marks the lines as
        /// booked; the bookings made by line id, the failures' messages in <paramref name="fehler"/>.
        /// </summary>
        private object BookKam(IDictionary buchungen, Dictionary<long, List<string>> fehler)
        {
            var externType = LibraryType("Vallalia.Rechnungswesen.ExternBuchung");
            var listType = typeof(List<>).MakeGenericType(externType);
            var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), listType));
            var manager = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
            foreach (DictionaryEntry entry in buchungen)
            {
                var kamBuchungId = (long)entry.Key;
                try
                {
                    var zeile = KamBuchungen.LoadList((IEnumerable<long>)new[] { kamBuchungId })[kamBuchungId];
                    if (zeile.BuchungBilanzBaseId != 0)
                        throw new InvalidOperationException("Die Kontoauszugbuchung ist schon verbucht.");
                    // The booking is saved as a plain booking of the bookkeeping (the proposal's own type is the client's).
                    var buchung = Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.BuchungBilanz"));
                    var extern_ = Activator.CreateInstance(externType);
                    foreach (var name in new[] { "MandantId", "WirtschaftsjahrId", "Typ", "BetragTyp", "KontoId", "GKontoId", "Betrag", "SollHaben", "Belegdatum", "Belegnummer", "Zusatztext", "Quelle" })
                        Set(buchung, name, Property(entry.Value, name));
                    manager.SaveBuchungBilanz((dynamic)buchung);
                    foreach (var name in new[] { "Id", "Nummer", "MandantId", "WirtschaftsjahrId", "Typ", "BetragTyp", "KontoId", "GKontoId", "Betrag", "SollHaben", "Belegdatum", "Belegnummer", "Zusatztext" })
                        Set(extern_, name, Property(buchung, name));
                    MarkGebucht(zeile, (long)Property(buchung, "Id"));
                    ZahlungAufOffenenPosten((dynamic)buchung);
                    var list = (IList)Activator.CreateInstance(listType);
                    list.Add(extern_);
                    result[kamBuchungId] = list;
                }
                catch (Exception exc)
                {
                    fehler[kamBuchungId] = new List<string> { Message(exc) };
                }
            }
            return result;
        }

        /// <summary>
        /// A booking made from an open item's proposal (its counter account and document number name the item) pays the
        /// item: a payment posting of the booking's amount through the project's OposBuchungManager, which forms the
        /// item's sums again; the item's other data stay as they are.
        /// </summary>
        private void ZahlungAufOffenenPosten(dynamic buchung)
        {
            var beleg = ((dynamic)Manager("Vallalia.Rechnungswesen.OposBelegManager")).FindBeleg((long)buchung.MandantId, (long)buchung.GKontoId, (string)buchung.Belegnummer);
            if (beleg == null || string.IsNullOrEmpty((string)buchung.Belegnummer))
                return;
            var plan = ((IEnumerable)((dynamic)Manager("Vallalia.Rechnungswesen.OposZahlungsplanManager")).LoadByBeleg((long)beleg.Id)).Cast<dynamic>().First();
            dynamic zahlung = Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.OposBuchungBeleg"));
            zahlung.OposBelegId = beleg.Id;
            zahlung.ZahlungsplanId = plan.Id;
            zahlung.MandantId = beleg.MandantId;
            zahlung.KontoId = beleg.KontoId;
            zahlung.Belegnummer = beleg.Belegnummer;
            zahlung.IsMahnsperre = beleg.IsMahnsperre;
            zahlung.IsZahlungssperre = beleg.IsZahlungssperre;
            zahlung.AbwBankverbindungId = beleg.AbwBankverbindungId;
            zahlung.AbwSepaMandatId = beleg.AbwSepaMandatId;
            zahlung.Lastschriftart = beleg.AbwLastschriftart;
            zahlung.Selektion = beleg.Selektion;
            zahlung.Bemerkung = beleg.Bemerkung;
            zahlung.Rechnungsdatum = plan.Rechnungsdatum;
            zahlung.Faelligkeitsdatum = plan.Faelligkeitsdatum;
            zahlung.Mahnzaehler = plan.Mahnzaehler;
            zahlung.IgnoreSkonto = plan.IgnoreSkonto;
            zahlung.SkontoZiel = plan.Skontoziel;
            zahlung.SkontoInProzent = plan.SkontoInProzent;
            zahlung.BuchungId = buchung.Id;
            zahlung.Belegdatum = buchung.Belegdatum;
            zahlung.Zahlungsbetrag = buchung.Betrag;
            zahlung.Quelle = buchung.Quelle;
            var liste = TypedList(LibraryType("Vallalia.Rechnungswesen.OposBuchungBeleg"), new object[] { zahlung });
            ((dynamic)Manager("Vallalia.Rechnungswesen.OposBuchungManager")).SaveOposBuchungBelege((dynamic)liste, true, false);
        }

        private void MarkGebucht(dynamic zeile, long buchungId)
        {
            zeile.BuchungBilanzBaseId = buchungId;
            zeile.BuchungStatus = (dynamic)Enum.Parse(LibraryType("Vallalia.KAMBuchungStatus"), "Gebucht");
            KamBuchungen.UpdateExisting(zeile);
        }

        /// <summary>The account of that id (ledger or personal account) as the statement manager names it, or null.</summary>
        private object NamedKonto(long kontoId)
        {
            var konto = (dynamic)((dynamic)Manager("Vallalia.Rechnungswesen.PersonenkontenManager")).LoadPersonenkonto(kontoId);
            var kundennummer = konto?.Kundennummer;
            if (konto != null)
                konto.Auswertungsdatum = DateTime.Today;
            konto = konto ?? ((dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager")).LoadSachkonto(kontoId);
            if (konto == null)
                return null;
            return Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.KontoAuszugManager.Data.NamedKonto"), kontoId, (string)konto.Nummer, kundennummer, (object)konto);
        }

        private IEnumerable<object> KamSuchen(long mandantId) =>
            ((IEnumerable)((IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.KAMSucheManager")).LoadList((IEnumerable<long>)null)).Values).Cast<object>()
                .Where(s => (long)Property(s, "MandantId") == mandantId && !(bool)Property(s, "Geloescht")).ToList();

        /// <summary>
        /// The record stream of the bank account's lines up to the key date with the proposals found for the lines not yet
        /// booked, as 068 KontoauszugsmanagerDataModel.LoadAuszuegeAndOrdneZu reads it.
        /// </summary>
        private byte[] OrdneZu(dynamic jahr, DateTime stichtag, long kamSachkontoId, bool buchungsStattValuta)
        {
            var data = "Vallalia.Rechnungswesen.KontoAuszugManager.Data.";
            long mandantId = jahr.MandantId;
            var konto = KamKonten(mandantId, true, DateTime.MinValue).Cast<dynamic>().FirstOrDefault(k => (long)k.KamSachkonto.Id == kamSachkontoId)
                        ?? throw new InvalidOperationException("Das Bankkonto ist nicht vorhanden.");
            long bankKontoId = konto.KamSachkonto.SachkontoId;
            DateTime Datum(dynamic b) => buchungsStattValuta ? (DateTime)b.Buchungsdatum : (DateTime)b.ValutaDatum;
            DateTime beginn = jahr.Beginndatum;
            var zeilen = KamZeilen((object)konto).Where(b => Datum(b) >= beginn && Datum(b) <= stichtag)
                .OrderBy(b => Datum(b)).ThenBy(b => (long)b.Id).ToList();

            // What the lines are matched against: the client's personal accounts with their bank details, its open items, its saved searches.
            var personen = (dynamic)Manager("Vallalia.Rechnungswesen.PersonenkontenManager");
            var personenkonten = ((IEnumerable)personen.LoadDebitoren(mandantId)).Cast<object>().Concat(((IEnumerable)personen.LoadKreditoren(mandantId)).Cast<object>()).ToList();
            personen.LoadPersonenkontodatenBankverbindungen((dynamic)TypedList(LibraryType("Vallalia.Rechnungswesen.Personenkonto"), personenkonten));
            foreach (dynamic pk in personenkonten)
                pk.Auswertungsdatum = stichtag;
            var offenePosten = OffenePosten(mandantId, stichtag);
            var suchen = KamSuchen(mandantId).Cast<dynamic>().ToList();
            var matchScore = Activator.CreateInstance(LibraryType(data + "MatchScoreModel"), true);
            var calcScore = LibraryType(data + "KamZuordnung").GetMethod("CalcScore");
            var reasonType = LibraryType(data + "MatchReason");
            int Grund(string name) => (int)Enum.Parse(reasonType, name);
            var gesendet = new HashSet<string>();

            using (var stream = new MemoryStream())
            {
                void Mark(string name) => stream.Write(BitConverter.GetBytes((int)Enum.Parse(LibraryType(data + "StreamSurprises"), name)), 0, 4);
                void Long(long value) => stream.Write(BitConverter.GetBytes(value), 0, 8);
                void Int(int value) => stream.Write(BitConverter.GetBytes(value), 0, 4);
                void Box(object value)
                {
                    var bytes = value == null ? new byte[0] : Pack(value);
                    Int(bytes.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
                void Konto(long id)
                {
                    if (gesendet.Add("K" + id) && NamedKonto(id) is object named)
                    {
                        Mark("NamedKonto");
                        Box(named);
                    }
                }

                Mark("Start");
                Mark("TotalCount");
                Long(zeilen.Count);
                var position = 0;
                foreach (var zeile in zeilen)
                {
                    Mark("Counter");
                    Long(++position);
                    Mark("KamClearingUmsatz");
                    Long(position);
                    Box(Activator.CreateInstance(LibraryType(data + "KamClearingUmsatz"), (object)zeile));
                    var gebucht = (long)zeile.BuchungBilanzBaseId != 0;
                    stream.WriteByte(gebucht ? (byte)1 : (byte)0);
                    if (gebucht)
                        continue;

                    string text = zeile.Verwendungszweck ?? "";
                    var felder = ((System.Text.RegularExpressions.Regex)LibraryType(data + "KamClearingUmsatz").GetField("Line86DetailRegex").GetValue(null))
                        .Matches(text).Cast<System.Text.RegularExpressions.Match>().GroupBy(m => m.Groups["key"].Value).ToDictionary(g => g.Key, g => string.Concat(g.Select(m => m.Groups["value"].Value)));
                    var iban = Normalize(felder.TryGetValue("31", out var i31) ? i31 : null);
                    var name = (felder.TryGetValue("32", out var n32) ? n32 : "") + (felder.TryGetValue("33", out var n33) ? n33 : "");
                    decimal betrag = zeile.Betrag;
                    bool eingang = zeile.SollHabenKz == "C" || zeile.SollHabenKz == "RD" || zeile.SollHabenKz == "CR";

                    bool IbanPasst(dynamic pk) => iban.Length > 0 && ((IEnumerable)pk.Daten).Cast<dynamic>().Any(d =>
                        new[] { d.Bankverbindung1, d.Bankverbindung2, d.Bankverbindung3, d.Bankverbindung4, d.Bankverbindung5 }.Any(bv => bv != null && Normalize((string)bv.IBAN) == iban));
                    bool NamePasst(dynamic pk) => name.Trim().Length > 0 && !string.IsNullOrWhiteSpace((string)pk.BezeichnungFibu)
                        && (name.IndexOf((string)pk.BezeichnungFibu, StringComparison.OrdinalIgnoreCase) >= 0 || ((string)pk.BezeichnungFibu).IndexOf(name.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);

                    var vorschlaege = new List<(string Typ, long KontoId, int Reason, object Beleg, dynamic Suche)>();
                    foreach (var op in offenePosten)
                    {
                        var pk = personenkonten.Cast<dynamic>().FirstOrDefault(p => (long)p.Id == (long)op.KontoId);
                        var reason = 0;
                        if (!string.IsNullOrWhiteSpace((string)op.Belegnummer) && text.IndexOf((string)op.Belegnummer, StringComparison.OrdinalIgnoreCase) >= 0) reason |= Grund("OposBelegnummer");
                        if ((decimal)op.SummeOffen == betrag) reason |= Grund("OposBelegBetragExact");
                        if (pk != null && IbanPasst(pk)) reason |= Grund("OposIban");
                        if (pk != null && NamePasst(pk)) reason |= Grund("OposName");
                        if ((reason & ~Grund("OposBelegBetragExact")) != 0)
                            vorschlaege.Add(("Opos", (long)op.KontoId, reason, op, null));
                    }
                    foreach (dynamic pk in personenkonten)
                    {
                        // Money coming in is looked for among the debtors, money going out among the creditors.
                        if (pk.Typ.ToString() != (eingang ? "Debitor" : "Kreditor"))
                            continue;
                        var reason = (IbanPasst(pk) ? Grund("Iban") : 0) | (NamePasst(pk) ? Grund("Name") : 0);
                        if (reason != 0)
                            vorschlaege.Add(("Konto", (long)pk.Id, reason, null, null));
                    }
                    foreach (var suche in suchen)
                    {
                        if (string.IsNullOrWhiteSpace((string)suche.Suchtext) || text.IndexOf((string)suche.Suchtext, StringComparison.OrdinalIgnoreCase) < 0 || (long)suche.GegenkontoId == 0)
                            continue;
                        var reason = (decimal)suche.Betrag == 0 ? Grund("VerweisTextOhneBetrag") : (decimal)suche.Betrag == betrag ? Grund("VerweisText") | Grund("VerweisBetragExact") : Grund("VerweisText");
                        vorschlaege.Add(("Verweis", (long)suche.GegenkontoId, reason, null, suche));
                    }

                    var lfdNr = 0;
                    foreach (var v in vorschlaege)
                    {
                        Konto(v.KontoId);
                        var args = new[] { Enum.ToObject(reasonType, v.Reason) };
                        var score = (int)calcScore.Invoke(null, new[] { matchScore, args[0] });
                        object zuordnung;
                        string belegnummer = null;
                        string buchungstext;
                        if (v.Typ == "Opos")
                        {
                            dynamic op = v.Beleg;
                            if (gesendet.Add("O" + (long)op.Id))
                            {
                                Mark("OposBeleg");
                                Box(op);
                            }
                            var tuple = Activator.CreateInstance(typeof(ValueTuple<,,>).MakeGenericType(LibraryType("Vallalia.Rechnungswesen.OposBeleg"),
                                LibraryType("Vallalia.Rechnungswesen.OposZahlungsplan"), LibraryType("Vallalia.Rechnungswesen.OposZahlungsplan").MakeArrayType()), op, null, null);
                            var tuples = Array.CreateInstance(tuple.GetType(), 1);
                            tuples.SetValue(tuple, 0);
                            zuordnung = Activator.CreateInstance(LibraryType(data + "KamZuordnungOpos"), ++lfdNr, v.KontoId, args[0], iban, score, tuples);
                            Mark("TupleLongKamZuordnungOpos");
                            belegnummer = op.Belegnummer;
                            buchungstext = "OP " + belegnummer;
                        }
                        else if (v.Typ == "Konto")
                        {
                            zuordnung = Activator.CreateInstance(LibraryType(data + "KamZuordnungKonto"), ++lfdNr, v.KontoId, args[0], iban, score);
                            Mark("TupleLongKamZuordnungKonto");
                            buchungstext = name.Trim();
                        }
                        else
                        {
                            zuordnung = Activator.CreateInstance(LibraryType(data + "KamZuordnungVerweis"), ++lfdNr, v.KontoId, (long)v.Suche.Id, null, args[0], iban, score, null);
                            Mark("TupleLongKamZuordnungVerweis");
                            buchungstext = string.IsNullOrEmpty((string)v.Suche.Buchungstext) ? (string)v.Suche.Suchtext : (string)v.Suche.Buchungstext;
                        }
                        Long((long)zeile.Id);
                        Box(zuordnung);

                        // The booking proposed: the line's amount on the bank's ledger account against the account found.
                        dynamic buchung = Activator.CreateInstance(LibraryType(data + "BuchungBilanzModel"), new object[] { null });
                        buchung.MandantId = mandantId;
                        buchung.WirtschaftsjahrId = (long)jahr.Id;
                        buchung.Typ = (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), "Finanzbuchhaltung");
                        buchung.BetragTyp = (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungswertKennzeichen"), "JVZ");
                        buchung.Quelle = (dynamic)Enum.Parse(LibraryType("Vallalia.Buchungsquellen"), "Kontoauszugsmanager");
                        buchung.KontoId = bankKontoId;
                        buchung.GKontoId = v.KontoId;
                        buchung.Betrag = betrag;
                        buchung.SollHaben = zeile.GetSollHabenKz();
                        buchung.Belegdatum = Datum(zeile);
                        buchung.Belegnummer = belegnummer ?? "";
                        buchung.Zusatztext = buchungstext.Length > 0 ? buchungstext : text.Length > 60 ? text.Substring(0, 60) : text;
                        Mark("TupleLongIntBuchungBilanzModelSaveInfoTypeListErrors");
                        Long((long)zeile.Id);
                        Int(lfdNr);
                        Box((object)buchung);
                        Int((int)Enum.Parse(LibraryType(data + "SaveInfoType"), "None"));
                        Box(new List<string>());
                    }
                }
                Mark("Finish");
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The client's open items at the key date, their sums from their postings as the project's open-items list forms
        /// them (OposZahlungsplanManager.GetZahlungsbelege).
        /// </summary>
        private List<dynamic> OffenePosten(long mandantId, DateTime stichtag)
        {
            dynamic parameters = Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.ZahlungsbelegSearchParameters"));
            parameters.Stichtag = stichtag;
            var zahlungsbelege = ((IEnumerable)((IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.OposZahlungsplanManager")).GetZahlungsbelege(mandantId, 0L, parameters, true, false)).Values)
                .Cast<dynamic>().SelectMany(k => ((IEnumerable)k.Zahlungsbelege).Cast<dynamic>()).ToList();
            var belege = (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.OposBelegManager")).LoadList((IEnumerable<long>)zahlungsbelege.Select(z => (long)z.BelegId).Distinct().ToList());
            var result = new List<dynamic>();
            foreach (var plaene in zahlungsbelege.GroupBy(z => (long)z.BelegId))
            {
                var beleg = belege[plaene.Key];
                Set(beleg, "SummeRechnungsbetrag", plaene.Sum(z => (decimal)z.SummeRechnungsbetrag));
                Set(beleg, "SummeZahlungsbetrag", plaene.Sum(z => (decimal)z.SummeZahlungsbetrag));
                Set(beleg, "SummeSkontobetrag", plaene.Sum(z => (decimal)z.SummeSkontobetrag));
                result.Add(beleg);
            }
            return result;
        }

        private static string Normalize(string iban) => (iban ?? "").Replace(" ", "").ToUpperInvariant();

        /// <summary>The client of a call that names it and whether it asks for the entry of all clients (client 0).</summary>
        private static long AlleOder(XmlElement call, string everyOne) =>
            XmlConvert.ToBoolean(Arg(call, everyOne)) ? 0 : XmlConvert.ToInt64(Arg(call, "mandantId"));

        /// <summary>The answer of an operation that returns a text, nil when there is none.</summary>
        private static string TextResult(string operation, string text) =>
            text == null ? EmptyResult(operation) : Result(operation, Escape(text));

        /// <summary>
        /// A kept setting of the statement manager (program "kammanager", as KAMKontoauszug names its sections) of a
        /// client or, for client 0, of all clients, from the project's ConfigManager; null when there is none.
        /// </summary>
        private string KamText(string abschnitt, string schluessel, long mandantId) =>
            ((IDictionary)Generic(Manager("DrariRia.ConfigManager"), "LoadConfigs", LibraryType("DrariRia.Config"), mandantId, null, "kammanager", abschnitt))
            .Values.Cast<dynamic>().OrderBy(c => (long)c.Id).Where(c => c.Schluessel == schluessel).Select(c => (string)c.Wert).FirstOrDefault();

        /// <summary>Keeps a setting of the statement manager through the ConfigManager; null removes it.</summary>
        private void SetKamText(string abschnitt, string schluessel, long mandantId, string value)
        {
            var configs = (dynamic)Manager("DrariRia.ConfigManager");
            if (value != null)
                configs.Write(mandantId, (string)null, "kammanager", abschnitt, schluessel, value);
            else
                foreach (dynamic config in ((IDictionary)Generic(configs, "LoadConfigs", LibraryType("DrariRia.Config"), mandantId, null, "kammanager", abschnitt)).Values)
                    if (config.Schluessel == schluessel)
                        configs.RemoveExisting(config);
        }
    }
}
