// Stand-in for the online services server, the booking window's menus and the mask's side paths (068 BuchungManagement,
// FibuJahreswechselManagement) (see OnlineServer.cs), handed on to the project's managers:
// - the year change (090 FibuJahreswechselModel over 068 FibuJahreswechselManagement): LoadFibuJahreswechselInfos,
//   SaveFibuJahreswechselKontenSelection and DoFibuJahreswechsel through 088's FibuJahreswechselManager (its refusals
//   come back as its error text); SetStatusAktuell marks the named years current (Wirtschaftsjahr.StatusFiBu for the
//   Fibu, Status for the balance sheet, 0: none) through the WirtschaftsjahrManager;
// - the VAT reduction of the booking list's menu: IstUStVAMinderungMoeglich through UStVAFirstSecondHelper,
//   IstUStVAMinderungGesetzt the box number of the reduction the BuchungBilanzManager loads to the booking (0: none),
//   SpeichernUStVAMinderung and LoeschenUStVAMinderung through the UStVAMinderungenManager;
// - the mask's side paths: IsSplittVerbundSimple and CheckMultiBuchungVerrechnungKonten (the posting as the
//   BuchungBilanzManager completes it) through the BuchungBilanzManager, LoadMandantenDict through the MandantManager,
//   LoadLaender through the LandManager, LoadSachkonten (with what the flags ask loaded), CopyArchivKontoToMandant (the
//   client's copy of the archive account, imported when missing) through the SachkontenManager, SavePersonenkonto
//   through the PersonenkontenManager (read back after the save); FindImportableArchivKontoForMandant the archive
//   account (office archive first, then Vallalia's) with the number in the chart the client has not taken over, else
//   the one of its main account (isHauptKonto), else 0; LoadEuroUmrechnungskurse none (the database keeps no exchange
//   rates); GetCurrentWebUserName the signed-in account's user name; the booking window's totals: LoadSummeErgebnis
//   through the BuchungBilanzManager's LoadErgebnis, LoadSummeBuchungsart through its LoadUmbuchungen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> MenueOperations = new HashSet<string>
        {
            "LoadFibuJahreswechselInfos", "SaveFibuJahreswechselKontenSelection", "DoFibuJahreswechsel", "SetStatusAktuell",
            "IstUStVAMinderungMoeglich", "IstUStVAMinderungGesetzt", "SpeichernUStVAMinderung", "LoeschenUStVAMinderung",
            "IsSplittVerbundSimple", "CheckMultiBuchungVerrechnungKonten", "LoadMandantenDict", "FindImportableArchivKontoForMandant",
            "LoadSachkonten", "CopyArchivKontoToMandant", "SavePersonenkonto", "LoadLaender", "LoadEuroUmrechnungskurse",
            "GetCurrentWebUserName", "LoadSummeErgebnis", "LoadSummeBuchungsart"
        };

        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchMenues(string account, string operation, XmlElement call)
        {
            if (!MenueOperations.Contains(operation))
                return null;
            lock (_dataSync)
            {
                var buchungen = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
                var sachkonten = (dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager");
                switch (operation)
                {
                    case "LoadFibuJahreswechselInfos":
                    {
                        var args = new object[] { XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")), null, null, null, null, null, null, null, null };
                        var ok = (bool)Jahreswechsel("LoadJahreswechselInfos", args);
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + (ok ? "true" : "false") + "</" + operation + "Result>"
                            + BoxElement("box", args.Skip(1).ToArray()) + "</" + operation + "Response>";
                    }
                    case "SaveFibuJahreswechselKontenSelection":
                        Jahreswechsel("SaveJahreswechselKontenSelection", new object[] { XmlConvert.ToInt64(Arg(call, "mandantId")),
                            XmlConvert.ToDateTime(Arg(call, "stichtag"), XmlDateTimeSerializationMode.Unspecified), Unbox(call, "kontenIdSelection") });
                        return EmptyResult(operation);
                    case "DoFibuJahreswechsel":
                    {
                        var args = new[] { Unbox(call, "settings"), null };
                        var ok = (bool)Jahreswechsel("DoJahreswechsel", args);
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + (ok ? "true" : "false") + "</" + operation + "Result><errorText>"
                            + Escape((string)args[1]) + "</errorText></" + operation + "Response>";
                    }
                    case "SetStatusAktuell":
                    {
                        var jahre = (dynamic)Manager("DrariRia.WirtschaftsjahrManager");
                        foreach (var (name, status) in new[] { ("wjIdForFibu", "StatusFiBu"), ("wjIdForBilanz", "Status") })
                        {
                            var jahr = FindWirtschaftsjahr(XmlConvert.ToInt64(Arg(call, name)));
                            if (jahr == null)
                                continue;
                            Set(jahr, status, Enum.Parse(LibraryType("Vallalia.WirtschaftsjahrStatus"), "Aktuell"));
                            jahre.UpdateExisting((dynamic)jahr);
                        }
                        return EmptyResult(operation);
                    }
                    case "IstUStVAMinderungMoeglich":
                    {
                        var args = new[] { Pool(), Unbox(call, "buchung"), null };
                        var kennziffer = (int)LibraryType("Vallalia.Rechnungswesen.UStVAFirstSecondHelper").GetMethod("IstUStVAMinderungMoeglich").Invoke(null, args);
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + kennziffer + "</" + operation + "Result><minderungFuer>"
                            + args[2] + "</minderungFuer></" + operation + "Response>";
                    }
                    case "IstUStVAMinderungGesetzt":
                    {
                        var buchung = buchungen.LoadBuchungBilanz(XmlConvert.ToInt64(Arg(call, "buchungId")));
                        if (buchung == null)
                            return Result(operation, "0");
                        buchungen.LoadUStVAMinderungen((dynamic)TypedList(LibraryType("Vallalia.Rechnungswesen.BuchungBilanz"), new[] { (object)buchung }));
                        return Result(operation, XmlConvert.ToString(buchung.UStVAMinderung == null ? 0 : (int)buchung.UStVAMinderung.Kennziffer));
                    }
                    case "SpeichernUStVAMinderung":
                        ((dynamic)Manager("Vallalia.Rechnungswesen.UStVAMinderungenManager")).SpeichernUStVAMinderung((dynamic)Unbox(call, "buchung"), XmlConvert.ToInt32(Arg(call, "kennziffer")),
                            (dynamic)Enum.Parse(LibraryType("Vallalia.UStVAMinderungKonten"), Arg(call, "minderungFuer")), XmlConvert.ToInt64(Arg(call, "stornierteBuchungId")));
                        return EmptyResult(operation);
                    case "LoeschenUStVAMinderung":
                        ((dynamic)Manager("Vallalia.Rechnungswesen.UStVAMinderungenManager")).LoeschenUStVAMinderungen((IEnumerable<long>)new[] { XmlConvert.ToInt64(Arg(call, "buchungId")) });
                        return EmptyResult(operation);
                    case "IsSplittVerbundSimple":
                        return BoxResult(operation, buchungen.IsSplittVerbund(XmlConvert.ToInt64(Arg(call, "mandantId")), XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")),
                            (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), Arg(call, "typ")),
                            (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungswertKennzeichen"), Arg(call, "betragTyp")), (IEnumerable<long>)Unbox(call, "buchungIds")));
                    case "CheckMultiBuchungVerrechnungKonten":
                    {
                        var buchung = Unbox(call, "buchung");
                        buchungen.CheckMultiBuchungVerrechnungKonten((dynamic)buchung);
                        return BoxResult(operation, buchung);
                    }
                    case "LoadMandantenDict":
                        return BoxResult(operation, Generic(Manager("DrariRia.MandantManager"), "LoadMandantDict", LibraryType("DrariRia.Mandant"),
                            Items(call, "mandantIds").Select(XmlConvert.ToInt64).ToList()));
                    case "LoadLaender":
                        return BoxResult(operation, ((dynamic)Manager("DrariRia.LandManager")).LoadList((IEnumerable<long>)Items(call, "landIds").Select(XmlConvert.ToInt64).ToList(), DateTime.Today));
                    case "LoadSachkonten":
                    {
                        var konten = (IDictionary)sachkonten.LoadSachkonten((IEnumerable<long>)Items(call, "kontenIds").Select(XmlConvert.ToInt64).ToList());
                        var liste = TypedList(LibraryType("Vallalia.Rechnungswesen.Sachkonto"), konten.Values);
                        if (XmlConvert.ToBoolean(Arg(call, "loadKtoNrZuordnungen"))) sachkonten.LoadKontenzuordnungen((dynamic)liste);
                        if (XmlConvert.ToBoolean(Arg(call, "loadReferencedKonten"))) sachkonten.LoadSachkontodatenReferencedKonten((dynamic)liste);
                        if (XmlConvert.ToBoolean(Arg(call, "loadDavonPos"))) sachkonten.LoadSachkontodatenDavonPositionen((dynamic)liste);
                        if (XmlConvert.ToBoolean(Arg(call, "loadStS"))) sachkonten.LoadSachkontodatenSteuerschluessel((dynamic)liste);
                        return StreamResult(operation, konten);
                    }
                    case "CopyArchivKontoToMandant":
                    {
                        var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
                        var archivKontoId = XmlConvert.ToInt64(Arg(call, "archivKontoId"));
                        sachkonten.ImportSachkontenMandant(mandantId, (IEnumerable<long>)new[] { archivKontoId });
                        return Result(operation, XmlConvert.ToString((long)sachkonten.LoadMandantenArchivKonto(mandantId, archivKontoId)));
                    }
                    case "FindImportableArchivKontoForMandant":
                        return FindImportableArchivKonto(operation, sachkonten, XmlConvert.ToInt64(Arg(call, "mandantId")), Unbox(call, "kontenplan"), Arg(call, "ktoNr"));
                    case "SavePersonenkonto":
                    {
                        var personenkonten = (dynamic)Manager("Vallalia.Rechnungswesen.PersonenkontenManager");
                        var konto = Unbox(call, "konto");
                        personenkonten.SavePersonenkonto((dynamic)konto);
                        return BoxResult(operation, personenkonten.LoadPersonenkonto((long)Property(konto, "Id")));
                    }
                    case "LoadEuroUmrechnungskurse":
                        return BoxResult(operation, new SortedDictionary<DateTime, decimal>());
                    case "GetCurrentWebUserName":
                        return Result(operation, Escape(account.Substring(account.IndexOf('\\') + 1)));
                    case "LoadSummeErgebnis":
                        return BoxResult(operation, buchungen.LoadErgebnis(XmlConvert.ToInt64(Arg(call, "mandantId")), XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")), (dynamic)Enums(call, "typen", "Vallalia.BuchungBilanzTypen")));
                    case "LoadSummeBuchungsart":
                        return BoxResult(operation, buchungen.LoadUmbuchungen(XmlConvert.ToInt64(Arg(call, "mandantId")), XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")),
                            (dynamic)Enums(call, "typen", "Vallalia.BuchungBilanzTypen"), (dynamic)Enums(call, "arten", "Vallalia.BuchungswertKennzeichen")));
                    default:
                        throw new InvalidOperationException(operation);
                }
            }
        }

        /// <summary>Calls the method of that name of a FibuJahreswechselManager over the server's pool (out values land in the arguments).</summary>
        private object Jahreswechsel(string method, object[] args)
        {
            using (var manager = (IDisposable)Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.FibuJahreswechselManager"), Pool()))
                return manager.GetType().GetMethod(method).Invoke(manager, args);
        }

        /// <summary>
        /// The archive account (the office's, then Vallalia's) that holds the number in the chart and that the client has not
        /// taken over; else the one of the number's main account (isHauptKonto); else 0.
        /// </summary>
        private string FindImportableArchivKonto(string operation, dynamic sachkonten, long mandantId, object kontenplan, string ktoNr)
        {
            var nummern = new List<string> { ktoNr };
            var args = new object[] { ktoNr, false, null, null, null };
            if ((bool)kontenplan.GetType().GetMethod("CalcHauptKonto").Invoke(kontenplan, args))
                nummern.Add(((long)args[2]).ToString());
            var archive = LibraryType("Vallalia.ArchivKennzeichnen");
            foreach (var nummer in nummern)
                foreach (var archiv in new[] { "Kanzlei", "Vallalia" })
                {
                    var ids = (IDictionary<string, long>)sachkonten.FindKontoIdWithKontonummer(0L, (long)Property(kontenplan, "Nummer"), (dynamic)Enum.Parse(archive, archiv), new List<string> { nummer });
                    if (ids.TryGetValue(nummer, out var id) && (long)sachkonten.LoadMandantenArchivKonto(mandantId, id) == 0)
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + id + "</" + operation + "Result><isHauptKonto>"
                            + (nummer != ktoNr ? "true" : "false") + "</isHauptKonto></" + operation + "Response>";
                }
            return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>0</" + operation + "Result><isHauptKonto>false</isHauptKonto></" + operation + "Response>";
        }

        /// <summary>The items of an array argument as a list of the enum type of that full name.</summary>
        private static IList Enums(XmlElement call, string name, string enumType)
        {
            var type = LibraryType(enumType);
            return TypedList(type, Items(call, name).Select(x => Enum.Parse(type, x)));
        }
    }
}
