// Stand-in for the online services server, the booking window's and the account sheet's opening calls, the account
// search and the sheet's reconciliation (068 BuchungForm.Reload, KontoblattDataModel, KontoauszugsmanagerDataModel
// .SearchKonto; see OnlineServer.cs). Handed on to the project's managers: whether the client settles with other clients
// (HasVerrechnungskontenzuordnung: the VerrechnungskontoZuordnungManager finds assignments), the client's assets by id
// with number and name (LoadMandantWirtschaftsgueterNrBez: the WirtschaftsgutManager's assets of every position type),
// the accounts with values in the fiscal year (LoadBebuchteKonten: the KontenwertManager), a cost centre by id
// (SearchKostenstelle2: the KostenstelleManager), the reconciliation marks (SaveAbstimmungen, DeleteAbstimmungen: the
// KontenAbstimmungManager; LoadAbstimmungenFuerKonto: its marks of the year, those of the account). Computed from the
// stored data, as no project code does it: the account search (SearchKonto, SearchKonten) over the client's general
// ledger accounts (SachkontenManager, their numbers in the year's chart of accounts), debtors and creditors
// (PersonenkontenManager) of the asked kinds, an account matching when its number starts with the text or its name
// holds it (any case; no text: all), SearchKonten also by the numbers asked and valid on the asked date; each with its
// name on that date (else at the year's end), as the account sheet builds its KontoSearchResult, by number, at most the
// asked count; the accounts' last posting texts (LoadLastBuchungstexte: the texts of the postings of the type and kind
// on the account or its contra account up to the date, each text once with its latest document date, newest first, from
// the BuchungBilanzManager). The accounts' reconciliation states (KontenAbstimmStatus), which no manager keeps, in a
// plain table of the server (online_abstimmstatus: id, fiscal year, the object packed like the invoices): saved with a
// new id and the change stamps, read back by fiscal year, removed by id.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> KontoblattOperations = new HashSet<string>
        {
            "HasVerrechnungskontenzuordnung", "LoadMandantWirtschaftsgueterNrBez", "LoadBebuchteKonten", "SearchKostenstelle2", "SearchKonto", "SearchKonten",
            "SaveAbstimmungen", "DeleteAbstimmungen", "LoadAbstimmungenFuerKonto", "LoadAbstimmStatusse", "SaveAbstimmStatus", "DeleteAbstimmStatus",
            "LoadLastBuchungstexte"
        };

        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchKontoblatt(string account, string operation, XmlElement call)
        {
            if (!KontoblattOperations.Contains(operation))
                return null;
            long Long(string name) => XmlConvert.ToInt64(Arg(call, name));
            lock (_dataSync)
            {
                switch (operation)
                {
                    case "HasVerrechnungskontenzuordnung":
                    {
                        var mandant = Generic(Manager("DrariRia.MandantManager"), "LoadMandant", LibraryType("DrariRia.Mandant"), Long("mandantId"));
                        var zuordnungen = (ICollection)((dynamic)Manager("DrariRia.VerrechnungskontoZuordnungManager")).LoadVerrechnungskontenZuordnungen((dynamic)mandant);
                        return Result(operation, zuordnungen.Count > 0 ? "true" : "false");
                    }
                    case "LoadMandantWirtschaftsgueterNrBez":
                    {
                        var typ = LibraryType("Vallalia.AfaPositionsTyp");
                        var gueter = (IEnumerable)Generic(Manager("Vallalia.Rechnungswesen.WirtschaftsgutManager"), "LoadMandantWirtschaftsgueter",
                            LibraryType("Vallalia.Rechnungswesen.Wirtschaftsgut"), Long("mandantId"), TypedList(typ, Enum.GetValues(typ)));
                        return StreamResult(operation, gueter.Cast<dynamic>().ToDictionary(w => (long)w.Id, w => new KeyValuePair<long, string>((long)w.Nummer, (string)w.Bezeichnung)));
                    }
                    case "LoadBebuchteKonten":
                        return BoxResult(operation, ((dynamic)Manager("Vallalia.Rechnungswesen.KontenwertManager")).LoadBebuchteKonten(Long("mandantId"), Long("wirtschaftsjahrId"),
                            XmlConvert.ToBoolean(Arg(call, "sachkonten")), XmlConvert.ToBoolean(Arg(call, "debitoren")), XmlConvert.ToBoolean(Arg(call, "kreditoren"))));
                    case "SearchKostenstelle2":
                    {
                        var manager = (dynamic)Manager("Vallalia.Rechnungswesen.KostenstelleManager");
                        var kst = (dynamic)manager.LoadKostenstelleTraeger(Long("id"));
                        if (kst == null)
                            return BoxResult(operation, null);
                        var gruppe = (long)kst.KostenstellengruppeId == 0 ? null : (dynamic)manager.LoadGruppe((long)kst.KostenstellengruppeId);
                        dynamic result = Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.KostenstelleSearchResult"));
                        result.Id = (long)kst.Id;
                        result.Number = ((long)kst.Nummer).ToString();
                        result.Name = (string)kst.Bezeichnung;
                        result.GroupName = gruppe == null ? null : (string)gruppe.Bezeichnung;
                        result.ValidFrom = (DateTime?)kst.BeginnSolmerex;
                        result.ValidTo = (DateTime?)kst.EndeSolmerex;
                        return BoxResult(operation, (object)result);
                    }
                    case "SearchKonto":
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Data.ISearchResult"), SucheKonten(Long("wirtschaftsjahrId"), Arg(call, "searchText"),
                            XmlConvert.ToBoolean(Arg(call, "sachkonten")), XmlConvert.ToBoolean(Arg(call, "debitoren")), XmlConvert.ToBoolean(Arg(call, "kreditoren")), null, null)
                            .Take(XmlConvert.ToInt32(Arg(call, "maxResults")))));
                    case "SearchKonten":
                    {
                        dynamic parameter = Unbox(call, "kontoSearchParameters");
                        IEnumerable<object> treffer = SucheKonten(Long("wirtschaftsjahrId"), Arg(call, "searchText"), true, parameter?.IncludeDebitoren == true,
                            parameter?.IncludeKreditoren == true, (List<string>)parameter?.Nummern, (DateTime?)parameter?.Stichtag);
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.KontoSearchResult"), treffer.Take(XmlConvert.ToInt32(Arg(call, "maxResults")))));
                    }
                    case "SaveAbstimmungen":
                    {
                        var abstimmungen = TypedList(LibraryType("Vallalia.Rechnungswesen.KontenAbstimmung"), (IEnumerable)Unbox(call, "abstimmungen"));
                        ((dynamic)Manager("Vallalia.Rechnungswesen.KontenAbstimmungManager")).Save((dynamic)abstimmungen);
                        return BoxResult(operation, abstimmungen);
                    }
                    case "DeleteAbstimmungen":
                        ((dynamic)Manager("Vallalia.Rechnungswesen.KontenAbstimmungManager")).DeleteAbstimmungen(
                            (dynamic)TypedList(LibraryType("Vallalia.Rechnungswesen.KontenAbstimmung"), (IEnumerable)Unbox(call, "abstimmungen")));
                        return EmptyResult(operation);
                    case "LoadAbstimmungenFuerKonto":
                    {
                        var jahr = Wirtschaftsjahr(Long("wirtschaftsjahrId"));
                        var alle = (IDictionary)Generic(Manager("Vallalia.Rechnungswesen.KontenAbstimmungManager"), "LoadAbstimmungen", LibraryType("Vallalia.Rechnungswesen.KontenAbstimmung"),
                            (long)jahr.MandantId, (long)jahr.Id, null);
                        foreach (var id in alle.Keys.Cast<long>().Where(id => (long)Property(alle[id], "KontoId") != Long("kontoId")).ToList())
                            alle.Remove(id);
                        return BoxResult(operation, alle);
                    }
                    case "LoadAbstimmStatusse":
                    {
                        Execute(AbstimmStatusTabelle);
                        var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), LibraryType("Vallalia.Rechnungswesen.KontenAbstimmStatus")));
                        foreach (var row in Rows("SELECT id, data FROM online_abstimmstatus WHERE wirtschaftsjahr_id = @p0 ORDER BY id", Long("wirtschaftsjahrId")))
                            result[(long)row[0]] = Deserialize((byte[])row[1]);
                        return BoxResult(operation, result);
                    }
                    case "SaveAbstimmStatus":
                    {
                        Execute(AbstimmStatusTabelle);
                        dynamic status = Unbox(call, "abstimmstatus");
                        if ((long)status.Id == 0)
                            status.Id = NextId();
                        status.Stamp(account.Substring(account.IndexOf('\\') + 1), DateTime.Now);
                        status.Changed = false;
                        Execute("INSERT INTO online_abstimmstatus (id, wirtschaftsjahr_id, data) VALUES (@p0, @p1, @p2) ON CONFLICT (id) DO UPDATE SET wirtschaftsjahr_id = EXCLUDED.wirtschaftsjahr_id, data = EXCLUDED.data",
                            (long)status.Id, (long)status.WirtschaftsjahrId, Serialize((object)status));
                        return BoxResult(operation, (object)status);
                    }
                    case "DeleteAbstimmStatus":
                        Execute(AbstimmStatusTabelle);
                        Execute("DELETE FROM online_abstimmstatus WHERE id = @p0", Long("abstimmstatusId"));
                        return EmptyResult(operation);
                    case "LoadLastBuchungstexte":
                        return BoxResult(operation, LetzteBuchungstexte(call));
                    default:
                        throw new InvalidOperationException(operation);
                }
            }
        }

        private const string AbstimmStatusTabelle = "CREATE TABLE IF NOT EXISTS online_abstimmstatus (id bigint PRIMARY KEY, wirtschaftsjahr_id bigint NOT NULL, data bytea NOT NULL)";

        /// <summary>
        /// The client's accounts of the asked kinds matching the text (or, with numbers, having one of them; with a date, valid
        /// then) as the account sheet's KontoSearchResult (general ledger accounts with their number and name in the year's chart
        /// of accounts; names as on the date, else at the year's end), by number.
        /// </summary>
        private IEnumerable<object> SucheKonten(long wirtschaftsjahrId, string text, bool sachkonten, bool debitoren, bool kreditoren, List<string> nummern, DateTime? stichtag)
        {
            var jahr = Wirtschaftsjahr(wirtschaftsjahrId);
            ((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadKontenplan(jahr);
            var planNummer = jahr.Kontenplan == null ? 0L : (long)jahr.Kontenplan.Nummer;
            var mandantId = (long)jahr.MandantId;
            var konten = new List<dynamic>();
            if (sachkonten)
            {
                var sachkontenManager = (dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager");
                var liste = sachkontenManager.LoadSachkontenMandant(mandantId);
                sachkontenManager.LoadKontenzuordnungen(liste);
                konten.AddRange(((IEnumerable)liste).Cast<object>());
            }
            var personenkonten = (dynamic)Manager("Vallalia.Rechnungswesen.PersonenkontenManager");
            if (debitoren)
                konten.AddRange(((IEnumerable)personenkonten.LoadDebitoren(mandantId)).Cast<object>());
            if (kreditoren)
                konten.AddRange(((IEnumerable)personenkonten.LoadKreditoren(mandantId)).Cast<object>());

            var sachkontoType = LibraryType("Vallalia.Rechnungswesen.Sachkonto");
            var ergebnis = LibraryType("Vallalia.Rechnungswesen.KontoSearchResult").GetConstructors().Single();
            var unbestimmt = Enum.Parse(LibraryType("Vallalia.Kontenfunktionen"), "Undefiniert");
            var treffer = new List<object>();
            foreach (var konto in konten)
            {
                var istSachkonto = sachkontoType.IsInstanceOfType(konto);
                konto.Auswertungsdatum = stichtag ?? (DateTime)jahr.Endedatum;
                var nummer = istSachkonto ? (string)konto.GetKontonummer(planNummer) : (string)konto.Nummer;
                var name = istSachkonto ? (string)konto.GetKontoBezeichnungFibu(planNummer, false) : (string)konto.BezeichnungFibu;
                if (!string.IsNullOrEmpty(text) && !(nummer ?? "").StartsWith(text, StringComparison.OrdinalIgnoreCase)
                    && (name ?? "").IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0)
                    continue;
                if (nummern != null && !nummern.Contains(nummer))
                    continue;
                DateTime beginn = konto.BeginnKonto, ende = konto.EndeKonto;
                if (stichtag.HasValue && ((beginn > DateTime.FromOADate(0) && beginn.Date > stichtag.Value.Date) || (ende > DateTime.FromOADate(0) && ende.Date < stichtag.Value.Date)))
                    continue;
                treffer.Add(ergebnis.Invoke(new object[] { (long)konto.Id, nummer, name, (object)konto.Typ, false, istSachkonto ? (object)konto.Funktion : unbestimmt, beginn, ende }));
            }
            return treffer.OrderBy(t => (string)Property(t, "Number"), StringComparer.Ordinal);
        }

        /// <summary>
        /// The texts of the client's postings of the type and kind on the account (or as its contra account) dated up to the
        /// date, each text once with its latest document date, newest first, at most the asked count.
        /// </summary>
        private List<KeyValuePair<DateTime, string>> LetzteBuchungstexte(XmlElement call)
        {
            var kontoId = XmlConvert.ToInt64(Arg(call, "kontoId"));
            var konto = ((IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.KontoManager")).LoadKonten((IEnumerable<long>)new[] { kontoId }, false))[kontoId]
                        ?? throw new InvalidOperationException("Das Konto ist nicht vorhanden.");
            var artType = LibraryType("Vallalia.BuchungswertKennzeichen");
            var buchungen = (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager")).LoadBuchungenBilanz((long)Property(konto, "MandantId"),
                new DateTime(1900, 1, 1), XmlConvert.ToDateTime(Arg(call, "belegDatum"), XmlDateTimeSerializationMode.Unspecified),
                (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), Arg(call, "typ")), (dynamic)TypedList(artType, new[] { Enum.Parse(artType, Arg(call, "kennzeichen")) }),
                false, false, (IEnumerable<long>)new[] { kontoId });
            return buchungen.Values.Cast<dynamic>()
                .Where(b => ((long)b.KontoId == kontoId || (long)b.GKontoId == kontoId) && !string.IsNullOrEmpty((string)b.Zusatztext))
                .GroupBy(b => (string)b.Zusatztext).Select(g => new KeyValuePair<DateTime, string>(g.Max(b => (DateTime)b.Belegdatum), g.Key))
                .OrderByDescending(t => t.Key).Take((int)XmlConvert.ToUInt32(Arg(call, "limit"))).ToList();
        }
    }
}
