// Stand-in for the online services server's open-items service (WebOpos, 047 Vallalia.Data.Online.WebOpos.IOposService,
// reached through 049's OposBelegRepository; see OnlineServer.cs). It answers the open-items search (066
// OposBelegSearchViewModel and OposSearchService, 049 OposBelegRepository.GetZahlungsbelege): the client's items of the
// chart of accounts from the project's open-items list (088 OposZahlungsplanManager.GetZahlungsbelege, which reads the
// account, the account types, the account range, the key date and whether only open items count), with the criteria that
// list leaves aside applied here as 033's ZahlungsbelegSearchParameters names them: the payment state (open, settled,
// without amounts), the document number (exact or contained, case ignored), the amount against the open sum (exact, up to,
// from, within the percentage; by its absolute value where the search asks so), the invoice date and its range, the sums
// of invoice, payment and discount, the account name (contained), the account selection (a search mask, 089 ReweRegex, on
// the account data valid at the key date), the posting text (the postings' texts, which the list reads with its
// postings), incoming or outgoing payments (debtor items with an open amount and creditors' credit notes come in, the
// others go out) and the result limit. The open-item clearing the booking mask runs on save
// (090 BuchungUtils.CheckShowDialogOposAusgleich, 066 OposAusgleichService.Validate and Generate; 049 OposRepository and
// OposBelegRepository): GetZahlungsplan and GetBeleg (the document with its person account) through 088's
// OposZahlungsplanManager, OposBelegManager and 033's PersonenkontenManager; GetOposBelegSteuerInfo per payment plan from
// its invoice postings (oposbuchung, read with its values as parameters) and their bookings' tax key, cost centre, cost
// unit and §13b mark (BuchungBilanzManager); GetOposIdByBuchung the open-item account a stored booking pays or invoices
// (OposBuchungManager.LoadBuchungBelegeByBuchungBilanzIds), 0 for a new booking or one without. The mask's duplicate
// document-number check (090 BuchungUtils.CheckShowDialogMaskeHinweise): CountOposBuchungen the postings of the account's
// open items of that number (case ignored), of any date, of another date or of that date as asked. Any other operation of the
// service is answered with a SOAP fault that names it. Of the Fibu service, for a posting that holds only ids, as the
// mask holds it, and for the search's quick search (051 KontoRepository, FibuStammRepository): GetKonto the account of
// that id (033 KontoManager.LoadKonten), GetWirtschaftsjahr the client's fiscal year of that id (with its chart of accounts
// when asked), GetKontoIdByNumber the id of the client's general-ledger, debtor or creditor account with that number
// (KontoManager.GetIdsByNumbers), 0 when there is none; GetSkontoKontoIdByStsId, with or without the chart (065
// OposFibuService, 066 SepaPaymentFibuBookingCreatorService), the client's discount account of the tax key as 088's
// BerechnungSkonto takes it, none when the key has no discount account.
// Also of the open-items service: the booking window's open sum of an account (068 BuchungForm's value timer):
// LoadOposKontoSumByKontenIds through 088 Opos/OposManager.LoadOposeByKontenIds; the account sheet's open-items column
// (068 KontoblattDataModel.GetBilanzBuchungen): LoadOposBelegByKontenIds the client's open items of the accounts
// (OposBelegManager), GetExistingOposIdsByBuchungBilanzIds per posting the open items its open-item postings belong to,
// each as its account and its id (OposBuchungManager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private const string OposContract = "IOposService";

        /// <summary>Runs an operation of the open-items service; a fault for one it doesn't offer.</summary>
        private string DispatchOpos(string account, string operation, XmlElement call)
        {
            switch (operation)
            {
                case "GetZahlungsbelege":
                {
                    var parameters = ContractArg(call, "parameters", LibraryType("Vallalia.Rechnungswesen.ZahlungsbelegSearchParameters"))
                                     ?? Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.ZahlungsbelegSearchParameters"));
                    return BoxResult(operation, Zahlungsbelege(XmlConvert.ToInt64(Arg(call, "mandantId")), XmlConvert.ToInt64(Arg(call, "kontenplanId")), (dynamic)parameters));
                }
                case "GetZahlungsplan":
                    lock (_dataSync)
                        return BoxResult(operation, Geladen("Vallalia.Rechnungswesen.OposZahlungsplanManager", XmlConvert.ToInt64(Arg(call, "id"))));
                case "GetBeleg":
                    lock (_dataSync)
                        return BoxResult(operation, Beleg(XmlConvert.ToInt64(Arg(call, "id"))));
                case "GetOposBelegSteuerInfo":
                    return BoxResult(operation, SteuerInfos(LongArray(call, "zahlungsplanIds")));
                case "GetOposIdByBuchung":
                {
                    dynamic buchung = Unbox(call, "buchung");
                    if (buchung == null || (long)buchung.Id == 0)
                        return Result(operation, "0");
                    IDictionary belege;
                    lock (_dataSync)
                        belege = (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.OposBuchungManager"))
                            .LoadBuchungBelegeByBuchungBilanzIds((long)buchung.MandantId, (IEnumerable<long>)new[] { (long)buchung.Id }, System.Threading.CancellationToken.None);
                    var verknuepft = belege.Values.Cast<IEnumerable>().SelectMany(l => l.Cast<dynamic>()).FirstOrDefault();
                    return Result(operation, XmlConvert.ToString(verknuepft != null ? (long)verknuepft.KontoId : 0L));
                }
                case "CountOposBuchungen":
                {
                    // without a date (DateTime.MinValue) any date; with one, those of another date or, asked so, of that date
                    var datum = XmlConvert.ToDateTime(Arg(call, "belegdatum"), XmlDateTimeSerializationMode.Unspecified).Date;
                    var anzahl = Scalar("SELECT COUNT(*) FROM oposbuchung b JOIN oposzahlungsplan z ON z.id = b.oposzahlungsplanid AND z.geloescht = FALSE"
                                        + " JOIN oposbeleg o ON o.id = z.oposbelegid AND o.geloescht = FALSE WHERE b.geloescht = FALSE AND o.mandantid = @p0"
                                        + " AND o.kontoid = @p1 AND LOWER(o.belegnummer) = LOWER(@p2) AND (@p3 OR (b.belegdatum::date <> @p4) = @p5)",
                                        XmlConvert.ToInt64(Arg(call, "mandantid")), XmlConvert.ToInt64(Arg(call, "kontoid")), Arg(call, "belegnummer") ?? string.Empty,
                                        datum == DateTime.MinValue, datum, XmlConvert.ToBoolean(Arg(call, "belegdatumDifferent")));
                    return Result(operation, XmlConvert.ToString(Convert.ToInt32(anzahl)));
                }
                case "LoadOposKontoSumByKontenIds":
                {
                    // the open sums per account and item as 088 OposManager computes them (068 BuchungForm's value timer, the reminders)
                    var kontentyp = Arg(call, "kontentyp");
                    var arguments = new object[]
                    {
                        XmlConvert.ToInt64(Arg(call, "mandantId")), kontentyp == null ? null : Enum.Parse(LibraryType("Vallalia.KontenTypen"), kontentyp),
                        XmlConvert.ToDateTime(Arg(call, "stichtag"), XmlDateTimeSerializationMode.Unspecified), Unbox(call, "ktoIdsWithBelege"),
                        XmlConvert.ToBoolean(Arg(call, "onlyOffen")), XmlConvert.ToInt64(Arg(call, "kontenplanId"))
                    };
                    lock (_dataSync)
                    {
                        var opos = Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.Opos.OposManager"), Pool());
                        return BoxResult(operation, opos.GetType().GetMethods().Single(m => m.Name == "LoadOposeByKontenIds" && m.GetParameters().Length == 6).Invoke(opos, arguments));
                    }
                }
                case "LoadOposBelegByKontenIds":
                    return BoxResult(operation, BelegeDerKonten(XmlConvert.ToInt64(Arg(call, "mandantId")), ((IEnumerable<long>)Unbox(call, "kontenIds") ?? new long[0]).ToArray()));
                case "GetExistingOposIdsByBuchungBilanzIds":
                    return BoxResult(operation, OposIdsDerBuchungen(LongArray(call, "buchungBilanzIds")));
                default:
                    throw new NotSupportedException("Die Operation " + operation + " des OPOS-Dienstes bietet dieser Server nicht an.");
            }
        }

        /// <summary>The Fibu service's operations of the clearing and the search that read accounts and years; null for any other.</summary>
        private string DispatchOposStamm(string operation, XmlElement call)
        {
            if (operation != "GetKonto" && operation != "GetWirtschaftsjahr" && operation != "GetKontoIdByNumber" && operation != "GetSkontoKontoIdByStsId")
                return null;
            lock (_dataSync)
            {
                var konten = (dynamic)Manager("Vallalia.Rechnungswesen.KontoManager");
                if (operation == "GetKonto")
                {
                    var id = XmlConvert.ToInt64(Arg(call, "id"));
                    var geladen = (IDictionary)konten.LoadKonten((IEnumerable<long>)new[] { id }, false);
                    return BoxResult(operation, geladen.Contains(id) ? geladen[id] : null);
                }
                var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
                if (operation == "GetSkontoKontoIdByStsId")
                {
                    var skontoKontoId = SkontoKontoId(mandantId, XmlConvert.ToInt64(Arg(call, "stsId")),
                        XmlConvert.ToDateTime(Arg(call, "stichtag"), XmlDateTimeSerializationMode.Unspecified), Arg(call, "kontenplanId"));
                    return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result"
                           + (skontoKontoId == 0 ? " xmlns:i=\"" + XsiNs + "\" i:nil=\"true\"/>" : ">" + XmlConvert.ToString(skontoKontoId) + "</" + operation + "Result>")
                           + "</" + operation + "Response>";
                }
                if (operation == "GetKontoIdByNumber")
                {
                    var nummer = Arg(call, "number");
                    foreach (var typ in new[] { "Sachkonto", "Debitor", "Kreditor" })
                    {
                        var ids = (IDictionary)konten.GetIdsByNumbers((IEnumerable<string>)new[] { nummer }, mandantId, (dynamic)Enum.Parse(LibraryType("Vallalia.KontenTypen"), typ));
                        if (ids.Count > 0)
                            return Result(operation, XmlConvert.ToString((long)ids[nummer]));
                    }
                    return Result(operation, "0");
                }
                dynamic jahr = FindWirtschaftsjahr(XmlConvert.ToInt64(Arg(call, "id")));
                if (jahr != null && (long)jahr.MandantId != mandantId)
                    jahr = null;
                if (jahr != null && XmlConvert.ToBoolean(Arg(call, "loadKontenplan")))
                    ((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadKontenplaene((dynamic)TypedList(LibraryType("DrariRia.Wirtschaftsjahr"), new[] { (object)jahr }));
                return BoxResult(operation, (object)jahr);
            }
        }

        /// <summary>
        /// The client's discount account of the tax key at the date, as 088 BuchungBilanzManager.BerechnungSkonto takes it: the
        /// key's KontoSkontiId for the date and chart (without a chart, that of the client's year holding the date), taken to
        /// the client's own ledger account (CacheLoadKonto, else CacheLoadMandantKonto); 0 when there is none.
        /// </summary>
        private long SkontoKontoId(long mandantId, long stsId, DateTime stichtag, string kontenplanId)
        {
            long planId = 0;
            if (kontenplanId != null)
                planId = XmlConvert.ToInt64(kontenplanId);
            else
            {
                var mandanten = (dynamic)Manager("DrariRia.MandantManager");
                dynamic mandant = Generic(mandanten, "LoadMandant", LibraryType("DrariRia.Mandant"), mandantId);
                if (mandant != null)
                    mandanten.LoadWirtschaftsjahre(mandant);
                dynamic jahr = mandant?.FindWirtschaftsjahr(stichtag);
                planId = jahr != null ? (long)jahr.KontenplanId : 0;
            }
            dynamic sts = ((dynamic)Manager("Vallalia.Rechnungswesen.SteuerschluesselManager")).LoadSteuerschluessel(stsId);
            dynamic daten = sts?.FindDatenWithPlanId(stichtag, planId);
            long kontoId = daten != null ? (long)daten.KontoSkontiId : 0;
            if (kontoId == 0)
                return 0;
            var buchungen = Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
            dynamic konto = ((dynamic)buchungen).CacheLoadKonto(kontoId);
            if (konto == null || konto.ArchivKz.ToString() != "None")
                konto = buchungen.GetType().GetMethod("CacheLoadMandantKonto", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(buchungen,
                    new object[] { planId > 0 ? ((dynamic)Manager("Vallalia.Rechnungswesen.KontenplanManager")).LoadKontenplanById(planId) : null, mandantId, kontoId, true });
            return konto == null || konto.ArchivKz.ToString() != "None" || konto.Typ.ToString() != "Sachkonto" ? 0 : (long)konto.Id;
        }

        /// <summary>
        /// The client's items that meet the search's criteria, in the order of the open-items list (account, document,
        /// payment plan), at most as many as the search's limit (0 or less: all).
        /// </summary>
        private IList Zahlungsbelege(long mandantId, long kontenplanId, dynamic parameters)
        {
            var itemType = LibraryType("Vallalia.Rechnungswesen.OposZahlungsbeleg");
            // a search by posting text needs the texts, which the list reads with the postings
            if (!string.IsNullOrWhiteSpace((string)parameters.ErfassungsText))
                parameters.LoadErfassungsText = true;
            bool mitTexten = parameters.LoadErfassungsText;
            List<dynamic> belege;
            Dictionary<long, string> selektionen = null;
            lock (_dataSync)
            {
                var konten = (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.OposZahlungsplanManager"))
                    .GetZahlungsbelege(mandantId, kontenplanId, parameters, true, mitTexten);
                belege = konten.Values.Cast<dynamic>().SelectMany(k => ((IEnumerable)k.Zahlungsbelege).Cast<dynamic>()).ToList();
            }
            // the accounts' selection from their data valid at the key date, as the open-items list reads their names
            if (!string.IsNullOrWhiteSpace((string)parameters.Selektion) && belege.Count > 0)
                selektionen = Rows("SELECT DISTINCT ON (kontoid) kontoid, selektion FROM kontodaten WHERE geloescht = FALSE AND kontoid = ANY(@p0) AND gueltigab <= @p1 ORDER BY kontoid, gueltigab DESC",
                                   belege.Select(b => (long)b.KontoId).Distinct().ToArray(), ((DateTime?)parameters.Stichtag ?? DateTime.MaxValue).Date)
                    .ToDictionary(r => Convert.ToInt64(r[0]), r => (string)r[1]);

            var result = TypedList(itemType, new object[0]);
            int limit = parameters.LimitResultCount;
            foreach (var beleg in belege)
            {
                if (mitTexten)
                    beleg.Buchungstext = string.Join("; ", ((IEnumerable)beleg.OposBuchungen).Cast<dynamic>()
                        .Select(b => (string)b.Erfassungstext).Where(t => !string.IsNullOrWhiteSpace(t)).Distinct());
                if (!Passt(parameters, beleg, selektionen))
                    continue;
                result.Add(beleg);
                if (limit > 0 && result.Count == limit)
                    break;
            }
            return result;
        }

        /// <summary>Whether the item meets the criteria that the open-items list leaves aside.</summary>
        private static bool Passt(dynamic p, dynamic beleg, Dictionary<long, string> selektionen)
        {
            decimal offen = beleg.SummeOffen;
            string typ = beleg.KontoTyp.ToString();

            // payment state: open, settled (amounts that balance), without amounts; none or all of them: any item
            int state = Convert.ToInt32(p.PaymentState);
            if (state != 0 && (state & 7) != 7)
            {
                bool leer = beleg.SummeRechnungsbetrag == 0m && beleg.SummeZahlungsbetrag == 0m && beleg.SummeSkontobetrag == 0m;
                if (!((state & 1) != 0 && offen != 0m || (state & 2) != 0 && offen == 0m && !leer || (state & 4) != 0 && leer))
                    return false;
            }

            string belegnummer = beleg.Belegnummer ?? string.Empty;
            if (!string.IsNullOrWhiteSpace((string)p.BelegnummerExact) && !string.Equals(belegnummer, ((string)p.BelegnummerExact).Trim(), StringComparison.OrdinalIgnoreCase))
                return false;
            if (!string.IsNullOrWhiteSpace((string)p.BelegnummerContains) && belegnummer.IndexOf(((string)p.BelegnummerContains).Trim(), StringComparison.OrdinalIgnoreCase) < 0)
                return false;

            // the amount against the open sum
            decimal? betrag = p.Betrag;
            string betragTyp = p.BetragType.ToString();
            if (betrag.HasValue && betragTyp != "None")
            {
                bool absolut = p.UseAbsoluteBetrag || betragTyp == "AbsoluterBetragWithPositiveNegativeResult";
                decimal wert = absolut ? Math.Abs(offen) : offen;
                decimal soll = absolut ? Math.Abs(betrag.Value) : betrag.Value;
                switch (betragTyp)
                {
                    case "LessEqualThan":
                        if (wert > soll) return false;
                        break;
                    case "GreaterEqualThan":
                        if (wert < soll) return false;
                        break;
                    case "DiscrepancyInPercentage":
                        if (Math.Abs(wert - soll) > Math.Abs(soll) * (int)p.BetragDiscrepancyInPercentage / 100m) return false;
                        break;
                    default:
                        if (wert != soll) return false;
                        break;
                }
            }

            DateTime rechnungsdatum = ((DateTime)beleg.Rechnungsdatum).Date;
            DateTime? datum = p.Rechnungsdatum, von = p.RechnungsdatumVon, bis = p.RechnungsdatumBis;
            if (datum.HasValue && rechnungsdatum != datum.Value.Date || von.HasValue && rechnungsdatum < von.Value.Date || bis.HasValue && rechnungsdatum > bis.Value.Date)
                return false;
            decimal? rechnung = p.Rechnungsbetrag, zahlung = p.Zahlungsbetrag, skonto = p.Skontobetrag;
            if (rechnung.HasValue && beleg.SummeRechnungsbetrag != rechnung.Value || zahlung.HasValue && beleg.SummeZahlungsbetrag != zahlung.Value
                || skonto.HasValue && beleg.SummeSkontobetrag != skonto.Value)
                return false;

            if (!string.IsNullOrWhiteSpace((string)p.KontoName) && ((string)beleg.KontoName ?? string.Empty).IndexOf(((string)p.KontoName).Trim(), StringComparison.OrdinalIgnoreCase) < 0)
                return false;
            // the account selection as a search mask (089 ReweRegex, as 088's reminder lists compare it), case ignored
            if (selektionen != null && !Regex.IsMatch(selektionen.TryGetValue((long)beleg.KontoId, out var selektion) ? selektion ?? string.Empty : string.Empty,
                    (string)LibraryType("Vallalia.Rechnungswesen.ReweRegex").GetMethod("GetSearchRegexPattern").Invoke(null, new object[] { ((string)p.Selektion).Trim() }), RegexOptions.IgnoreCase))
                return false;
            if (!string.IsNullOrWhiteSpace((string)p.ErfassungsText) && ((string)beleg.Buchungstext ?? string.Empty).IndexOf(((string)p.ErfassungsText).Trim(), StringComparison.OrdinalIgnoreCase) < 0)
                return false;

            // incoming: the debtors' open amounts and the creditors' credit notes; outgoing the others
            switch (p.PaymentType.ToString())
            {
                case "DebitorBased":
                    return typ == "Debitor";
                case "KreditorBased":
                    return typ == "Kreditor";
                case "Incoming":
                    return typ == "Debitor" && offen > 0m || typ == "Kreditor" && offen < 0m;
                case "Outgoing":
                    return typ == "Kreditor" && offen > 0m || typ == "Debitor" && offen < 0m;
                default:
                    return true;
            }
        }

        /// <summary>The object of that id from the project's manager of that type, or null.</summary>
        private object Geladen(string managerType, long id)
        {
            var geladen = (IDictionary)((dynamic)Manager(managerType)).LoadList((IEnumerable<long>)new[] { id });
            return geladen.Contains(id) ? geladen[id] : null;
        }

        /// <summary>The open item (document) of that id with its account (the person account from the PersonenkontenManager), or null.</summary>
        private object Beleg(long id)
        {
            dynamic beleg = Geladen("Vallalia.Rechnungswesen.OposBelegManager", id);
            if (beleg != null && (long)beleg.KontoId != 0)
                beleg.Konto = ((dynamic)Manager("Vallalia.Rechnungswesen.PersonenkontenManager")).LoadPersonenkonto((long)beleg.KontoId);
            return beleg;
        }

        /// <summary>
        /// The tax data of the payment plans (key: the plan's id; each plan listed): per invoice posting of the plan, its
        /// booking's tax key, cost centre, cost unit and §13b mark (088 BuchungBilanzManager) with the posting's invoice amount.
        /// </summary>
        private object SteuerInfos(long[] planIds)
        {
            var infoType = LibraryType("Vallalia.Rechnungswesen.OposZahlungsplanSteuerInfo");
            var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), typeof(IList<>).MakeGenericType(infoType)));
            foreach (var planId in planIds.Distinct())
                result[planId] = TypedList(infoType, new object[0]);
            var rechnungen = Rows("SELECT oposzahlungsplanid, buchungid, rechnungsbetrag FROM oposbuchung WHERE geloescht = FALSE AND rechnungsbetrag <> 0 AND buchungid > 0 AND oposzahlungsplanid = ANY(@p0) ORDER BY id",
                                  planIds);
            if (rechnungen.Count == 0)
                return result;
            IDictionary buchungen;
            lock (_dataSync)
                buchungen = (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager"))
                    .LoadList((IEnumerable<long>)rechnungen.Select(r => Convert.ToInt64(r[1])).Distinct().ToList());
            foreach (var rechnung in rechnungen)
            {
                dynamic buchung = buchungen.Contains(Convert.ToInt64(rechnung[1])) ? buchungen[Convert.ToInt64(rechnung[1])] : null;
                if (buchung == null)
                    continue;
                dynamic info = Activator.CreateInstance(infoType);
                info.OposZahlungsplanId = Convert.ToInt64(rechnung[0]);
                info.SteuerschluesselId = (long)buchung.SteuerschluesselId > 0 ? (long?)buchung.SteuerschluesselId : null;
                info.KostenstelleId = (long)buchung.KostenstelleId > 0 ? (long?)buchung.KostenstelleId : null;
                info.KostentraegerId = (long)buchung.KostentraegerId > 0 ? (long?)buchung.KostentraegerId : null;
                info.UstVa13B = (short)buchung.UStVA13B;
                info.Betrag = Convert.ToDecimal(rechnung[2]);
                ((IList)result[info.OposZahlungsplanId]).Add(info);
            }
            return result;
        }

        /// <summary>The client's open items (documents) of those accounts, by account (068 KontoblattDataModel, its open-items column).</summary>
        private object BelegeDerKonten(long mandantId, long[] kontenIds)
        {
            var belegType = LibraryType("Vallalia.Rechnungswesen.OposBeleg");
            var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), typeof(List<>).MakeGenericType(belegType)));
            var ids = Rows("SELECT id FROM oposbeleg WHERE geloescht = FALSE AND mandantid = @p0 AND kontoid = ANY(@p1) ORDER BY kontoid, id", mandantId, kontenIds)
                .Select(r => Convert.ToInt64(r[0])).ToList();
            if (ids.Count == 0)
                return result;
            IDictionary belege;
            lock (_dataSync)
                belege = (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.OposBelegManager")).LoadList((IEnumerable<long>)ids);
            foreach (var id in ids)
            {
                dynamic beleg = belege[id];
                if (!result.Contains((long)beleg.KontoId))
                    result[(long)beleg.KontoId] = TypedList(belegType, new object[0]);
                ((IList)result[(long)beleg.KontoId]).Add(beleg);
            }
            return result;
        }

        /// <summary>
        /// The open items the postings belong to (key: the posting's id; each as its open-item account and the item's id), from
        /// their open-item postings (088 OposBuchungManager.LoadBuchungBelegeByBuchungBilanzIds, per client of the postings).
        /// </summary>
        private object OposIdsDerBuchungen(long[] buchungIds)
        {
            var result = new Dictionary<long, List<Tuple<long, long>>>();
            foreach (var mandant in Rows("SELECT DISTINCT mandantid FROM buchungbilanzbase WHERE id = ANY(@p0)", buchungIds))
            {
                IDictionary belege;
                lock (_dataSync)
                    belege = (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.OposBuchungManager"))
                        .LoadBuchungBelegeByBuchungBilanzIds(Convert.ToInt64(mandant[0]), (IEnumerable<long>)buchungIds, System.Threading.CancellationToken.None);
                foreach (DictionaryEntry buchung in belege)
                {
                    var opos = ((IEnumerable)buchung.Value).Cast<dynamic>().Where(b => (long)b.OposBelegId != 0)
                        .Select(b => Tuple.Create((long)b.KontoId, (long)b.OposBelegId)).Distinct().ToList();
                    if (opos.Count > 0)
                        result[(long)buchung.Key] = opos;
                }
            }
            return result;
        }

        /// <summary>An array of longs the call holds (a serialized long[]), empty when it holds none.</summary>
        private static long[] LongArray(XmlElement call, string name)
        {
            var node = call.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == name);
            return node == null ? new long[0] : node.ChildNodes.OfType<XmlElement>().Select(x => XmlConvert.ToInt64(x.InnerText)).ToArray();
        }

        /// <summary>A data-contract argument of the call read with the DataContractSerializer as the client wrote it, or null.</summary>
        private static object ContractArg(XmlElement call, string name, Type type)
        {
            var node = call.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == name);
            if (node == null || node.GetAttribute("nil", XsiNs) == "true") return null;
            using (var reader = new XmlNodeReader(node))
                return new DataContractSerializer(type, node.LocalName, node.NamespaceURI).ReadObject(reader);
        }
    }
}
