// Stand-in for the online services server, the account sheet's search, the asset wizard, the foreign VAT id check and the
// cash book's tax and cost-centre lookups (068 KontoblattDataModel, BuchungMaskeManagement, KasseManagement) (see OnlineServer.cs).
// Search (074 GlobaleSucheModel.Suchen): the client's postings of the fiscal year (of all its years for year 0) of the
// kinds the account sheet shows (Fibu, trade balance, tax balance), loaded by 088's BuchungBilanzManager, that match the
// document date and the amount ("q" equal, "s" up to, "g" from, "b" between the two bounds) and the document numbers
// and the text as the account sheet's own text filter compares them (074 KontoDisplayModel.IsTextFiltered, by the
// mode letter of the TextFilterTypes member); a blank mode filters nothing. GetAfaBuchungBilanzContainer (068
// AfaWebBuchungControl): the container filled, and with "Buchen" booked, by 015's AfaOnlineManager.GetContainer from
// the client's assets.
// BerechnungBrutto by the BuchungBilanzManager; GetKostenstellen and GetKostentraegers by 033's KostenstelleManager.
// PruefenUStIdNummerAuslaendisch: the qualified check at the federal tax office's service can't be had; the number's
// syntax is checked by 033's UstIdChecker, and the answer is always "not confirmed" (false, result 0, no PDF), its
// text the syntax error or that the service is not reachable from here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> SucheOperations = new HashSet<string>
        {
            "Search", "GetAfaBuchungBilanzContainer", "PruefenUStIdNummerAuslaendisch", "BerechnungBrutto", "GetKostenstellen", "GetKostentraegers"
        };

        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchSuche(string account, string operation, XmlElement call)
        {
            if (!SucheOperations.Contains(operation))
                return null;
            lock (_dataSync)
            {
                switch (operation)
                {
                    case "Search":
                        return BoxResult(operation, Suchen(call));
                    case "GetAfaBuchungBilanzContainer":
                    {
                        var container = Deserialize(Convert.FromBase64String(call.InnerText));
                        var manager = Activator.CreateInstance(LibraryType("Vallalia.Anlag.Lib.Web.AfaOnlineManager"));
                        return StreamResult(operation, ((dynamic)manager).GetContainer((dynamic)Pool(), (dynamic)container));
                    }
                    case "PruefenUStIdNummerAuslaendisch":
                    {
                        var args = new object[] { Arg(call, "idNummer"), null };
                        var text = (bool)LibraryType("Vallalia.Steuern.UstIdChecker").GetMethod("Check").Invoke(null, args)
                            ? "Die qualifizierte Bestätigung beim Bundeszentralamt für Steuern ist von diesem Server aus nicht erreichbar; die Nummer wurde nur formal geprüft."
                            : "Ungültige Umsatzsteuer-Identifikationsnummer: " + args[1];
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>false</" + operation + "Result>"
                               + BoxElement("box", new object[] { text, (short)0, "", null }) + "</" + operation + "Response>";
                    }
                    case "BerechnungBrutto":
                    {
                        var brutto = (decimal?)((dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager"))
                            .BerechnungBrutto(XmlConvert.ToDecimal(Arg(call, "netto")), (dynamic)Unbox(call, "buchung"));
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result"
                               + (brutto == null ? " xmlns:i=\"" + XsiNs + "\" i:nil=\"true\"/>" : ">" + XmlConvert.ToString(brutto.Value) + "</" + operation + "Result>")
                               + "</" + operation + "Response>";
                    }
                    default:
                    {
                        var manager = (dynamic)Manager("Vallalia.Rechnungswesen.KostenstelleManager");
                        var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
                        var liste = operation == "GetKostentraegers" ? manager.LoadKostentraegerMandant(mandantId) : manager.LoadKostenstellenMandant(mandantId);
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Rechnungswesen.Kostenstelle"), (IEnumerable)liste.Values));
                    }
                }
            }
        }

        /// <summary>The client's postings of the year (all years for year 0) that match the search's fields, as BuchungBilanzBase.</summary>
        private IList Suchen(XmlElement call)
        {
            var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
            var jahrId = XmlConvert.ToInt64(Arg(call, "wirtschaftsjahrId"));
            var jahre = jahrId != 0 ? new List<long> { jahrId }
                : ((IDictionary)((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadMandantWirtschaftsjahre(mandantId, false)).Keys.Cast<long>().ToList();
            var buchungen = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
            var typType = LibraryType("Vallalia.BuchungBilanzTypen");
            var gefunden = new List<object>();
            foreach (var jahr in jahre)
                foreach (var typ in new[] { "Finanzbuchhaltung", "Handelsbilanz", "Steuerbilanz" })
                    gefunden.AddRange(((IDictionary)buchungen.LoadBuchungenBilanz(mandantId, jahr, (dynamic)Enum.Parse(typType, typ), null, false, false)).Values.Cast<object>());

            DateTime Datum(string name) => XmlConvert.ToDateTime(Arg(call, name), XmlDateTimeSerializationMode.Unspecified).Date;
            var treffer = gefunden.Where(b =>
                Vergleich(Arg(call, "dateMode"), ((DateTime)Property(b, "Belegdatum")).Date, Datum("startDate"), Datum("endeDate"))
                && Vergleich(Arg(call, "betragMode"), (decimal)Property(b, "Betrag"), XmlConvert.ToDecimal(Arg(call, "startBetrag")), XmlConvert.ToDecimal(Arg(call, "endeBetrag")))
                && TextPasst(Arg(call, "belegnummerMode"), (string)Property(b, "Belegnummer"), Arg(call, "belegnummer"))
                && TextPasst(Arg(call, "belegnummer2Mode"), (string)Property(b, "Belegnummer2"), Arg(call, "belegnummer2"))
                && TextPasst(Arg(call, "erfassungstextMode"), (string)Property(b, "Zusatztext"), Arg(call, "erfassungstext")));
            return TypedList(LibraryType("Vallalia.Rechnungswesen.BuchungBilanzBase"), treffer);
        }

        /// <summary>Whether the value passes the comparison of that mode letter with the bounds; a blank mode passes everything.</summary>
        private static bool Vergleich<T>(string mode, T wert, T von, T bis) where T : IComparable<T>
        {
            switch (mode?.Trim())
            {
                case "q": return wert.CompareTo(von) == 0;
                case "s": return wert.CompareTo(von) <= 0;
                case "g": return wert.CompareTo(von) >= 0;
                case "b": return wert.CompareTo(von) >= 0 && wert.CompareTo(bis) <= 0;
                default: return true;
            }
        }

        /// <summary>
        /// Whether the text passes the text filter of that mode letter (074 TextFilterTypes: "q" equal, "s" begins, "e" ends,
        /// "c" contains, "v" empty, "f" not empty, "w" with * and ? wildcards; case ignored), as the account sheet's own filter
        /// (KontoDisplayModel.IsTextFiltered) reads it; a blank mode, or a search text missing where one is needed, passes everything.
        /// </summary>
        private static bool TextPasst(string mode, string wert, string suchtext)
        {
            wert = wert ?? "";
            var vergleich = StringComparison.CurrentCultureIgnoreCase;
            if (string.IsNullOrEmpty(suchtext) && mode != "v" && mode != "f")
                return true;
            switch (mode)
            {
                case "q": return string.Equals(wert, suchtext, vergleich);
                case "s": return wert.StartsWith(suchtext, vergleich);
                case "e": return wert.EndsWith(suchtext, vergleich);
                case "c": return wert.IndexOf(suchtext, vergleich) >= 0;
                case "v": return wert.Length == 0;
                case "f": return wert.Length > 0;
                case "w": return System.Text.RegularExpressions.Regex.IsMatch(wert, "^" + System.Text.RegularExpressions.Regex.Escape(suchtext).Replace("\\*", ".*").Replace("\\?", ".") + "$",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                default: return true;
            }
        }
    }
}
