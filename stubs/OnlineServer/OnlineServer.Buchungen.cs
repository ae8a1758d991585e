// Stand-in for the online services server, its Fibu bookings (see OnlineServer.cs): the WebFibu operations of the
// booking window (068 BuchungForm, BuchungManagement, BuchungMaskeManagement) and of the account sheet, handed on to the
// project's own managers: the bookings are saved, numbered and read by 088's BuchungBilanzManager, the mask settings
// kept per client and user by it, the firms read by the FirmaManager, the fiscal years by the WirtschaftsjahrManager;
// whether the mask books a year follows the client's bookkeeping activation (MandantFibuAktivManager). The account
// sheet's rows are the bookings split by the client assembly's own BuchungBilanzSeperated.CreateFrom, kept for the
// asked accounts. The accounts' balances (the statement manager's, 068 KontoauszugsmanagerDataModel.LoadKontenwerte):
// up to a date summed from the bookings by the BuchungBilanzManager, for the whole year the values the KontenwertManager
// keeps; the account sheet's balances of a fiscal year (068 KontoblattDataModel.LoadKontenwert) summed from the bookings
// of that year by the BuchungBilanzManager. The booking list (068 BuchungenListExControl, BuchungManagement.LoadBuchungen,
// BuchungForm's search by number): the bookings of the year or date range through the BuchungBilanzManager's
// LoadBuchungenBilanz, the list's filter (BuchungListFilter) handed to its load options (BeforeLoadBuchungswerteEventArgs
// .AssignFrom) while it loads; the deleted bookings through its LoadDeletedFibuBuchungenSimple, filtered the same way;
// a booking by its number through its LoadBuchungBilanzByNr; postings by their ids (LoadBuchungenBilanz, 049
// FibuDatenRepository.LoadBuchungen for 089 UStVAMinderungChecker and AbgrGenerator) through its LoadBuchungenBilanz with
// their parts, additional amounts, VAT-reduction data, OSS reports and reported correction periods; accounts by their
// ids (BuchungManagement.CheckLoadKonten) through the KontoManager's LoadKonten. Removing bookings (068 BuchungMaskeManagement.RemoveBuchung and
// RemoveBuchungen, the mask's delete): its reconciliations by the KontenAbstimmungManager (LoadAbstimmungen, the client
// from the fiscal year), whether the second advance VAT return applies and whether its activation runs for the client by
// the UStVASecondManager, which bookings carry entries from the old return's migration by the UStVASecondBuchungManager
// (IsMigrationAltePgUStVA; these two for BuchungMaskeBaseManagement.Removeable), the split group of a booking by the
// BuchungBilanzManager's IsSplittVerbund, the removal by its RemoveBuchungBilanz (a removal that asks to
// reset the number counter, which the mask never does, is a fault). The corrections of bookings (090 BuchungKorrekturenForm,
// the account sheet's corrections dialog) by the BuchungBilanzManager's LoadKorrekturen: each booking with its earlier
// versions, which its save keeps in the history. A booking's entry data (033 Buchungdetail) from the stored booking:
// number, the main booking's for a part, who created and changed it and when, the firm it was created from. A user's name
// for a short name (UserNameFrom): the firm's clerk (SachbearbeiterManager) whose online account is the caller's Berater
// with that user name, his name from the PersonManager; none else. Whether the mask books at a key date
// (IsFibuMaskeAktiv2) from the same activation at that date.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> BuchungOperations = new HashSet<string>
        {
            "SaveBuchung", "SaveBuchungen", "LoadBuchung", "LoadMaskeSettings", "SaveMaskeSettings", "SetActiveFirma", "LoadAllowedFirmen",
            "IstTHLizenz", "IsFibuMaskeAktiv", "IsFibuMaskeAktiv2", "LoadMandantWirtschaftsjahre", "LoadBuchungenSeparat", "LoadKontenwerteStichtag", "LoadKontenwerteKumuliert",
            "LoadKontenwerteWirtschaftsjahr", "LoadBuchungenWithWj", "LoadBuchungenWithDates", "LoadDeletedFibuBuchungenSimple", "LoadBuchungByNr",
            "LoadAbstimmungen", "IsActiveUStVASecond", "IsSplittVerbund", "RemoveBuchungen", "IsUStVASecondActivationRunning", "UStVASecond_IsMigrationAltePgUStVA",
            "LoadKonten", "LoadBuchungKorrekturen", "LoadBuchungDetail", "UserNameFrom", "LoadBuchungenBilanz"
        };

        /// <summary>Runs a Fibu booking operation; null for any other operation.</summary>
        private string DispatchBuchungen(string account, string operation, XmlElement call)
        {
            if (!BuchungOperations.Contains(operation))
                return null;
            lock (_dataSync)
            {
                var buchungen = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
                switch (operation)
                {
                    case "SaveBuchung":
                    {
                        var buchung = Unbox(call, "buchung");
                        buchungen.SaveBuchungBilanz((dynamic)buchung);
                        return BoxResult(operation, buchungen.LoadBuchungBilanz((long)Property(buchung, "Id")));
                    }
                    case "SaveBuchungen":
                    {
                        var liste = TypedList(LibraryType("Vallalia.Rechnungswesen.BuchungBilanz"), (IEnumerable)Unbox(call, "buchungen"));
                        buchungen.SaveBuchungBilanz((dynamic)liste);
                        return BoxResult(operation, TypedList(liste.GetType().GetGenericArguments()[0],
                            liste.Cast<object>().Select(b => (object)buchungen.LoadBuchungBilanz((long)Property(b, "Id"))).ToList()));
                    }
                    case "LoadBuchung":
                        return BoxResult(operation, buchungen.LoadBuchungBilanz(XmlConvert.ToInt64(Arg(call, "buchungId"))));
                    case "LoadMaskeSettings":
                        return BoxResult(operation, buchungen.LoadMaskeSettings(XmlConvert.ToInt64(Arg(call, "mandantId")), account.Substring(account.IndexOf('\\') + 1)));
                    case "SaveMaskeSettings":
                        buchungen.SaveMaskeSettings((dynamic)Unbox(call, "settings"));
                        return EmptyResult(operation);
                    case "SetActiveFirma":
                        return EmptyResult(operation);
                    case "LoadAllowedFirmen":
                        return BoxResult(operation, TypedList(LibraryType("DrariRia.Firma"), (IEnumerable)((dynamic)Manager("DrariRia.FirmaManager")).LoadFirmen(false)));
                    case "IstTHLizenz":
                        return Result(operation, "false");
                    case "IsFibuMaskeAktiv":
                        return Result(operation, IsFibuMaskeAktiv(XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrid"))) ? "true" : "false");
                    case "IsFibuMaskeAktiv2":
                        return Result(operation, IsFibuMaskeAktiv(XmlConvert.ToInt64(Arg(call, "mandantId")),
                            XmlConvert.ToDateTime(Arg(call, "stichtag"), XmlDateTimeSerializationMode.Unspecified)) ? "true" : "false");
                    case "LoadMandantWirtschaftsjahre":
                    {
                        var jahre = (IDictionary)((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadMandantWirtschaftsjahre(XmlConvert.ToInt64(Arg(call, "mandantId")), false);
                        return BoxResult(operation, TypedList(LibraryType("DrariRia.Wirtschaftsjahr"), jahre.Values));
                    }
                    case "LoadBuchungenSeparat":
                        return BoxResult(operation, LoadBuchungenSeparat(buchungen, call));
                    case "LoadKontenwerteStichtag":
                        return BoxResult(operation, LoadKontenwerteStichtag(buchungen, call));
                    case "LoadKontenwerteWirtschaftsjahr":
                    {
                        var jahr = Wirtschaftsjahr(XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")));
                        return BoxResult(operation, Kontowerte((IDictionary)buchungen.LoadKontenwerte((IEnumerable<long>)Items(call, "kontenIds").Select(XmlConvert.ToInt64).ToList(),
                            (long)jahr.MandantId, (long)jahr.Id, (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), Arg(call, "typ")))));
                    }
                    case "LoadKontenwerteKumuliert":
                        return BoxResult(operation, ((dynamic)Manager("Vallalia.Rechnungswesen.KontenwertManager")).LoadKontenwerte(
                            (IEnumerable<long>)Items(call, "kontenIds").Select(XmlConvert.ToInt64).ToList(), XmlConvert.ToInt64(Arg(call, "mandantId")),
                            XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")), (dynamic)Enum.Parse(LibraryType("Vallalia.KontenwertArt"), Arg(call, "art"))));
                    case "LoadBuchungenWithWj":
                    case "LoadBuchungenWithDates":
                        return StreamResult(operation, LoadBuchungenListe(buchungen, operation == "LoadBuchungenWithDates", call));
                    case "LoadDeletedFibuBuchungenSimple":
                        return StreamResult(operation, MitListenfilter((object)buchungen, Unbox(call, "filter"), () => buchungen.LoadDeletedFibuBuchungenSimple(
                            XmlConvert.ToInt64(Arg(call, "mandantId")), XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")))));
                    case "LoadBuchungByNr":
                        return BoxResult(operation, buchungen.LoadBuchungBilanzByNr(XmlConvert.ToInt64(Arg(call, "mandantId")), XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")),
                            XmlConvert.ToInt64(Arg(call, "nr")), (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), Arg(call, "typ")),
                            (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungswertKennzeichen"), Arg(call, "art"))));
                    case "LoadKonten":
                        return StreamResult(operation, ((dynamic)Manager("Vallalia.Rechnungswesen.KontoManager")).LoadKonten(
                            (IEnumerable<long>)Items(call, "kontenIds").Select(XmlConvert.ToInt64).ToList(), XmlConvert.ToBoolean(Arg(call, "loadSachkontenKtoNrZuordnungen"))));
                    case "LoadAbstimmungen":
                    {
                        var jahr = Wirtschaftsjahr(XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")));
                        return BoxResult(operation, Generic(Manager("Vallalia.Rechnungswesen.KontenAbstimmungManager"), "LoadAbstimmungen", LibraryType("Vallalia.Rechnungswesen.KontenAbstimmung"),
                            (long)jahr.MandantId, (long)jahr.Id, Items(call, "buchungIds").Select(XmlConvert.ToInt64).ToList()));
                    }
                    case "IsActiveUStVASecond":
                        return Result(operation, ((dynamic)Manager("Vallalia.Rechnungswesen.UStVASecondManager")).IsActiveUStVASecond(XmlConvert.ToInt64(Arg(call, "mandantId")),
                            XmlConvert.ToInt16(Arg(call, "year"))) ? "true" : "false");
                    case "IsUStVASecondActivationRunning":
                    {
                        var manager = Manager("Vallalia.Rechnungswesen.UStVASecondManager");
                        var args = new object[] { XmlConvert.ToInt64(Arg(call, "mandantid")), null };
                        var laeuft = (bool)manager.GetType().GetMethod(operation, new[] { typeof(long), typeof(string).MakeByRefType() }).Invoke(manager, args);
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + (laeuft ? "true" : "false") + "</" + operation + "Result>"
                            + (args[1] == null ? "<text xmlns:i=\"" + XsiNs + "\" i:nil=\"true\"/>" : "<text>" + Escape((string)args[1]) + "</text>") + "</" + operation + "Response>";
                    }
                    case "UStVASecond_IsMigrationAltePgUStVA":
                    {
                        var ids = (IEnumerable<long>)((dynamic)Manager("Vallalia.Rechnungswesen.UStVASecondBuchungManager")).IsMigrationAltePgUStVA(
                            (IEnumerable<long>)Items(call, "buchungIds").Select(XmlConvert.ToInt64).ToList());
                        return ContractResult(operation, ids.ToArray());
                    }
                    case "IsSplittVerbund":
                    {
                        var buchung = LibraryType("Vallalia.Rechnungswesen.BuchungBilanz");
                        var args = new[] { Unbox(call, "buchung"), null, null };
                        var verbund = (bool)((object)buchungen).GetType().GetMethod("IsSplittVerbund", new[] { buchung, buchung.MakeByRefType(),
                            typeof(List<>).MakeGenericType(buchung).MakeByRefType() }).Invoke((object)buchungen, args);
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + (verbund ? "true" : "false") + "</" + operation + "Result>"
                            + BoxElement("hauptAndSplitts", new[] { args[1], args[2] }) + "</" + operation + "Response>";
                    }
                    case "LoadBuchungKorrekturen":
                        return BoxResult(operation, Generic((object)buchungen, "LoadKorrekturen", LibraryType("Vallalia.Rechnungswesen.BuchungKorrektur"),
                            XmlConvert.ToInt64(Arg(call, "mandantId")), Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), Arg(call, "typ")),
                            Items(call, "buchIds").Select(XmlConvert.ToInt64).ToList(), XmlConvert.ToBoolean(Arg(call, "mitTeilbuchungen"))));
                    case "LoadBuchungDetail":
                        return BoxResult(operation, LoadBuchungDetail(XmlConvert.ToInt64(Arg(call, "buchungId"))));
                    case "LoadBuchungenBilanz":
                    {
                        // with the VAT-reduction data, the OSS reports and the reported correction periods the checks read
                        var optionen = Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.BuchungListFilter"));
                        foreach (var name in new[] { "LoadUStVAMinderungen", "LoadSondermeldungOSS", "LoadUStVAKorrekturZeitraumKorrektur" })
                            Set(optionen, name, true);
                        return BoxResult(operation, MitListenfilter((object)buchungen, optionen, () => Generic((object)buchungen, "LoadBuchungenBilanz",
                            LibraryType("Vallalia.Rechnungswesen.BuchungBilanz"), Items(call, "buchungsIds").Select(XmlConvert.ToInt64).ToList())));
                    }
                    case "UserNameFrom":
                    {
                        var name = UserNameFrom(account, Arg(call, "kuerzel"));
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result" + (name == null ? " xmlns:i=\"" + XsiNs + "\" i:nil=\"true\"/>"
                            : ">" + Escape(name) + "</" + operation + "Result>") + "</" + operation + "Response>";
                    }
                    case "RemoveBuchungen":
                        if (XmlConvert.ToBoolean(Arg(call, "dekrementObjectCounterIfPossible")))
                            throw new NotSupportedException("Das Zurücksetzen des Buchungszählers beim Löschen bietet dieser Server nicht an.");
                        buchungen.RemoveBuchungBilanz((dynamic)TypedList(LibraryType("Vallalia.Rechnungswesen.BuchungBilanz"), (IEnumerable)Unbox(call, "buchungen")));
                        return EmptyResult(operation);
                    default:
                        throw new InvalidOperationException(operation);
                }
            }
        }

        /// <summary>The mask books the year when the client's bookkeeping is activated for a range of years that holds it.</summary>
        private bool IsFibuMaskeAktiv(long wirtschaftsjahrId)
        {
            var jahr = FindWirtschaftsjahr(wirtschaftsjahrId);
            return jahr != null && IsFibuMaskeAktiv((long)Property(jahr, "MandantId"), (DateTime)Property(jahr, "Beginndatum"));
        }

        /// <summary>The mask books at the key date when the client's bookkeeping is activated for a range of years that holds it.</summary>
        private bool IsFibuMaskeAktiv(long mandantId, DateTime stichtag)
        {
            var aktiv = (object)((dynamic)Manager("DrariRia.MandantFibuAktivManager")).LoadMandantFibuAktiv(mandantId);
            if (aktiv == null)
                return false;
            var niedrigst = FindWirtschaftsjahr((long)Property(aktiv, "WirtschaftsjahrNiedrigstId"));
            var hoechst = FindWirtschaftsjahr((long)Property(aktiv, "WirtschaftsjahrHoechstId"));
            return (niedrigst == null || (DateTime)Property(niedrigst, "Beginndatum") <= stichtag) && (hoechst == null || (DateTime)Property(hoechst, "Endedatum") >= stichtag);
        }

        /// <summary>
        /// The entry data of a stored booking (a main or a part booking, 033 Buchungdetail): its id, client and number (a part's
        /// main booking's id and number), who created and changed it and when, the firm it was created from; null for an unknown id.
        /// </summary>
        private object LoadBuchungDetail(long buchungId)
        {
            var basis = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzBaseManager");
            var buchung = ((IDictionary)basis.LoadList((IEnumerable<long>)new List<long> { buchungId }))[buchungId];
            if (buchung == null)
                return null;
            var detail = Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.Buchungdetail"));
            foreach (var name in new[] { "MandantId", "Nummer", "ErstelltAm", "ErstelltVon", "GeaendertAm", "GeaendertVon" })
                Set(detail, name, Property(buchung, name));
            Set(detail, "BuchungId", buchungId);
            var hauptId = (long)Property(buchung, "HauptBuchungId");
            if (hauptId > 0)
            {
                Set(detail, "HauptBuchungId", hauptId);
                Set(detail, "HauptNummer", Property(((IDictionary)basis.LoadList((IEnumerable<long>)new List<long> { hauptId }))[hauptId], "Nummer"));
            }
            var firmaId = (long)Property(buchung, "ErstelltVonFirmaId");
            var firma = ((IEnumerable)((dynamic)Manager("DrariRia.FirmaManager")).LoadFirmen(false)).Cast<object>().FirstOrDefault(f => (long)Property(f, "Id") == firmaId);
            if (firma != null)
                Set(detail, "ErstelltVonFirma", Property(firma, "Bezeichnung"));
            return detail;
        }

        /// <summary>
        /// The name (name and first name) of the firm's clerk (DrariRia.Sachbearbeiter) whose online account is the calling
        /// account's Berater with that user name (the short name the bookings' entry data hold); null when there is none.
        /// </summary>
        private string UserNameFrom(string account, string kuerzel)
        {
            var berater = int.Parse(account.Substring(0, account.IndexOf('\\')));
            var sb = ((IDictionary)((dynamic)Manager("DrariRia.SachbearbeiterManager")).LoadList((IEnumerable<long>)null)).Values.Cast<dynamic>()
                .FirstOrDefault(s => s.MyVallaliaBerater == berater && string.Equals((string)s.MyVallaliaBenutzer, kuerzel, StringComparison.OrdinalIgnoreCase));
            if (sb == null)
                return null;
            sb.Person = (dynamic)((dynamic)Manager("DrariRia.PersonManager")).LoadPerson((long)sb.PersonId);
            return sb.NameVorname;
        }

        /// <summary>The rows of the client's bookings in the document-date range, by account id, for the asked accounts.</summary>
        private object LoadBuchungenSeparat(dynamic buchungen, XmlElement call)
        {
            var beginn = XmlConvert.ToDateTime(Arg(call, "beginn"), XmlDateTimeSerializationMode.Unspecified).Date;
            var ende = XmlConvert.ToDateTime(Arg(call, "ende"), XmlDateTimeSerializationMode.Unspecified).Date;
            var typ = Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), Arg(call, "typ"));
            var artType = LibraryType("Vallalia.BuchungswertKennzeichen");
            var arten = TypedList(artType, Items(call, "buchungsarten").Select(a => Enum.Parse(artType, a)));
            var konten = Items(call, "kontenIds").Select(XmlConvert.ToInt64).ToList();
            var mitHauptbuchungen = XmlConvert.ToBoolean(Arg(call, "teilBuchungenMitHauptbuchungen"));

            var zeile = LibraryType("Vallalia.Rechnungswesen.BuchungBilanzSeperated");
            var createFrom = zeile.GetMethod("CreateFrom", new[] { LibraryType("Vallalia.Rechnungswesen.BuchungBilanz"), typeof(bool) });
            var listType = typeof(List<>).MakeGenericType(zeile);
            var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), listType));
            var geladen = (IDictionary)buchungen.LoadBuchungenBilanz(XmlConvert.ToInt64(Arg(call, "mandantId")), beginn, ende, (dynamic)typ, (dynamic)arten, true,
                XmlConvert.ToBoolean(Arg(call, "loadWithFibuToHbOrHbToSb")), (IEnumerable<long>)konten);
            foreach (var buchung in geladen.Values.Cast<object>().OrderBy(b => (long)Property(b, "Nummer")))
                foreach (var row in (IEnumerable)createFrom.Invoke(null, new[] { buchung, mitHauptbuchungen }))
                {
                    var kontoId = (long)Property(row, "KontoId");
                    if (!konten.Contains(kontoId))
                        continue;
                    if (!result.Contains(kontoId)) result[kontoId] = Activator.CreateInstance(listType);
                    ((IList)result[kontoId]).Add(row);
                }
            return result;
        }

        /// <summary>
        /// The client's bookings of the fiscal year or of the date range (with their part bookings when asked), of the type and
        /// kinds (all when none are named), on the asked accounts (all when none are named), by id, as the list's filter selects them.
        /// </summary>
        private object LoadBuchungenListe(dynamic buchungen, bool mitDaten, XmlElement call)
        {
            var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
            var typ = Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), Arg(call, "typ"));
            var artType = LibraryType("Vallalia.BuchungswertKennzeichen");
            var arten = TypedList(artType, Items(call, "buchungsarten").Select(a => Enum.Parse(artType, a)));
            var teilbuchungen = XmlConvert.ToBoolean(Arg(call, "loadTeilBuchungen"));
            var konten = (IEnumerable<long>)Items(call, "kontenIds").Select(XmlConvert.ToInt64).ToList();
            return MitListenfilter((object)buchungen, Unbox(call, "filter"), () => mitDaten
                ? buchungen.LoadBuchungenBilanz(mandantId, XmlConvert.ToDateTime(Arg(call, "beginn"), XmlDateTimeSerializationMode.Unspecified),
                    XmlConvert.ToDateTime(Arg(call, "ende"), XmlDateTimeSerializationMode.Unspecified), (dynamic)typ, (dynamic)arten, teilbuchungen, false, konten)
                : buchungen.LoadBuchungenBilanz(mandantId, XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId")), (dynamic)typ, (dynamic)arten, teilbuchungen, false, konten));
        }

        /// <summary>
        /// Loads through the BuchungBilanzManager with the list's filter (a BuchungListFilter, or none) assigned to its load options
        /// (BeforeLoadBuchungswerteEventArgs.AssignFrom) each time it raises BeforeLoadBuchungswerte during the load.
        /// </summary>
        private static object MitListenfilter(object buchungen, object filter, Func<object> laden)
        {
            if (filter == null)
                return laden();
            var ereignis = buchungen.GetType().GetEvent("BeforeLoadBuchungswerte");
            var sender = Expression.Parameter(typeof(object), "sender");
            var optionen = Expression.Parameter(ereignis.EventHandlerType.GetMethod("Invoke").GetParameters()[1].ParameterType, "e");
            var handler = Expression.Lambda(ereignis.EventHandlerType, Expression.Call(optionen, "AssignFrom", null, Expression.Constant(filter)), sender, optionen).Compile();
            ereignis.AddEventHandler(buchungen, handler);
            try
            {
                return laden();
            }
            finally
            {
                ereignis.RemoveEventHandler(buchungen, handler);
            }
        }

        /// <summary>The balances of the client's accounts from the bookings of the type in the date range, by account id.</summary>
        private object LoadKontenwerteStichtag(dynamic buchungen, XmlElement call)
        {
            var werte = (IDictionary)buchungen.LoadKontenwerte((IEnumerable<long>)Items(call, "kontenIds").Select(XmlConvert.ToInt64).ToList(),
                XmlConvert.ToInt64(Arg(call, "mandantId")), XmlConvert.ToDateTime(Arg(call, "beginn"), XmlDateTimeSerializationMode.Unspecified),
                XmlConvert.ToDateTime(Arg(call, "ende"), XmlDateTimeSerializationMode.Unspecified), (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), Arg(call, "typ")));
            return Kontowerte(werte);
        }

        /// <summary>The BuchungBilanzManager's balances as the client's Kontowert, by account id.</summary>
        private object Kontowerte(IDictionary werte)
        {
            var kontowert = LibraryType("Vallalia.Rechnungswesen.Kontowert");
            var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), kontowert));
            foreach (DictionaryEntry wert in werte)
            {
                var kw = Activator.CreateInstance(kontowert);
                foreach (var name in new[] { "KontoId", "EB", "JvzSoll", "JvzHaben", "UmbSoll", "UmbHaben" })
                    Set(kw, name, Property(wert.Value, name));
                result[wert.Key] = kw;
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
