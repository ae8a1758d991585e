// Stand-in for the online services server, the booking mask's checks (068 UStVAGeneratorInternal, BuchungMaskeManagement,
// KontoauszugsmanagerDataModel) (see OnlineServer.cs). The advance VAT return's dialog flags of the postings and of their
// parts, by TemporaryGuid (UStVASecond_CheckUStVADialoge), from 033 UStVAFirstSecondHelper: Korrektur when
// CheckUStVADialogeKorrektur finds the value date (or the earlier version's) in an already filed period, UStVA13b when
// CheckUStVADialoge13b finds a §13b tax key (not for a posting that is removed). The first procedure's check container
// (UStVAFirst_CheckUStVA, 089 UStVAFirst_ContainerCheck), which no manager builds, from the stored data: those flags; per
// year of the postings' value dates the client's filings (UStVAAbgabeManager; the ZM filings apart), the months of its
// sent filings and of those still in the Elster pool (not sent), the end of the last filed period (UStVAFirstSecondHelper
// .GetLetzteUStVAAbgabeDateTime) and the rhythm of the client's fiscal years by their first month; per posting and part the
// earlier version's value date and 13b mark and the last correction stored for it (UStVAKorrekturen); the rest kept
// nowhere, so empty. Whether the mask needs the asset wizard (NeedAnlagValidWizard): a posting of a type the asset side
// takes (015 AfABuchungenConverter: Handelsbilanz, Steuerbilanz, BuchungsSonderbilanz) whose account or contra account is
// an asset account (function Anlagevermoegen or Anlage_Koerperschaft). The open-item and discount assignment of the
// accounts (GetKontenZuweisung) by 088 BuchungBilanzManager.GetKontenZuweisungOpos/GetKontenZuweisungSkonto; postings and
// their parts by id (LoadBuchungen) through its LoadBuchungenBilanz. The first procedure's pooled filings of a period
// (UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung): not yet sent ones removed with the posting of their result; a posting's
// correction (UStVAFirst_WriteUSTVAKorrektur) stored by UStVAAbgabeManager.SpeichernUStVAKorrektur with the rows of the
// saved or removed posting (089 BuchungBilanzSeperatedHelper) and the chosen status; the earlier version is not stored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchMaske(string account, string operation, XmlElement call)
        {
            switch (operation)
            {
                case "UStVASecond_CheckUStVADialoge":
                case "UStVAFirst_CheckUStVA":
                case "NeedAnlagValidWizard":
                case "GetKontenZuweisung":
                case "LoadBuchungen":
                case "UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung":
                case "UStVAFirst_WriteUSTVAKorrektur":
                    break;
                default:
                    return null;
            }
            lock (_dataSync)
            {
                var buchungen = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
                switch (operation)
                {
                    case "UStVASecond_CheckUStVADialoge":
                        return BoxResult(operation, UStVADialoge(((IEnumerable)Unbox(call, "buchungen")).Cast<object>()
                            .Select(x => (Item(x, "Item1"), (bool)Item(x, "Item2"), (object)null))));
                    case "UStVAFirst_CheckUStVA":
                    {
                        var liste = new List<(object, bool, object)>();
                        foreach (DictionaryEntry x in (IDictionary)Unbox(call, "buchungenMitOriginal"))
                            liste.Add((x.Key, (bool)Item(x.Value, "Item1"), Item(x.Value, "Item2")));
                        return BoxResult(operation, UStVAFirstCheck(liste));
                    }
                    case "NeedAnlagValidWizard":
                    {
                        var buchung = Unbox(call, "buchung");
                        var typ = Property(buchung, "Typ").ToString();
                        var ids = new[] { (long)Property(buchung, "KontoId"), (long)Property(buchung, "GKontoId") }.Where(id => id > 0
                            && (typ == "Handelsbilanz" || typ == "Steuerbilanz" || typ == "BuchungsSonderbilanz")).ToList();
                        var konten = ids.Count == 0 ? new Hashtable() : (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.KontoManager")).LoadKonten((IEnumerable<long>)ids, false);
                        var anlage = konten.Values.Cast<object>().Any(k => k != null && k.GetType().GetProperty("Funktion") != null
                            && (Property(k, "Funktion").ToString() == "Anlagevermoegen" || Property(k, "Funktion").ToString() == "Anlage_Koerperschaft"));
                        return Result(operation, anlage ? "true" : "false");
                    }
                    case "GetKontenZuweisung":
                    {
                        var buchung = Unbox(call, "buchung");
                        var mitEb = XmlConvert.ToBoolean(Arg(call, "mitEb"));
                        object zuweisung = XmlConvert.ToBoolean(Arg(call, "trueOposFalseSkonto"))
                            ? buchungen.GetKontenZuweisungOpos((dynamic)buchung, mitEb) : buchungen.GetKontenZuweisungSkonto((dynamic)buchung, mitEb);
                        return ContractResult(operation, Enum.ToObject(LibraryType("Vallalia.Data.Online.WebFibu.BuchungKontenzuweisungen"), Convert.ToInt32(zuweisung)));
                    }
                    case "LoadBuchungen":
                    {
                        var ids = Items(call, "buchungIds").Select(XmlConvert.ToInt64).ToList();
                        var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), LibraryType("Vallalia.Rechnungswesen.BuchungBilanzBase")));
                        foreach (var buchung in ((IDictionary)Generic((object)buchungen, "LoadBuchungenBilanz", LibraryType("Vallalia.Rechnungswesen.BuchungBilanz"), ids)).Values)
                            foreach (var teil in new[] { buchung }.Concat(((IEnumerable)Property(buchung, "Teilbuchungen")).Cast<object>()))
                                if (ids.Contains((long)Property(teil, "Id")))
                                    result[(long)Property(teil, "Id")] = teil;
                        return StreamResult(operation, result);
                    }
                    case "UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung":
                    {
                        var abgaben = (dynamic)Manager("Vallalia.Rechnungswesen.UStVAAbgabeManager");
                        var art = Enum.Parse(LibraryType("Vallalia.UStVAFormularArt"), Arg(call, "art"));
                        foreach (var abgabe in Abgaben(XmlConvert.ToInt64(Arg(call, "mandantId")), (int)art)
                                     .Where(a => Math.Abs((int)Property(a, "Zeitraum")) == XmlConvert.ToInt32(Arg(call, "zeitraum"))
                                                 && (long)Property(a, "ElsterPoolId") != 0 && (int)Property(a, "Abgabeart") == 0))
                        {
                            var ergebnis = (long)Property(abgabe, "ErgebnisbuchungId");
                            abgaben.RemoveExisting((dynamic)abgabe);
                            if (ergebnis != 0)
                                buchungen.RemoveBuchungBilanz(buchungen.LoadBuchungBilanz(ergebnis));
                        }
                        return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>true</" + operation + "Result>"
                               + "<stornoFehler xmlns:a=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\"/></" + operation + "Response>";
                    }
                    case "UStVAFirst_WriteUSTVAKorrektur":
                    {
                        var buchung = Unbox(call, "buchungBilanzSavedOrRemoved");
                        var teile = TypedList(LibraryType("Vallalia.Rechnungswesen.BuchungBilanzSeperated"), Teile(buchung));
                        ((dynamic)Manager("Vallalia.Rechnungswesen.UStVAAbgabeManager")).SpeichernUStVAKorrektur((dynamic)buchung, (dynamic)teile, null, null,
                            (dynamic)Enum.Parse(LibraryType("Vallalia.UStVAKorrektur"), Arg(call, "korrekturstatus")), 0, default(DateTime));
                        return EmptyResult(operation);
                    }
                    default:
                        throw new InvalidOperationException(operation);
                }
            }
        }

        /// <summary>A field or property of a value tuple or an object.</summary>
        private static object Item(object target, string name) =>
            target.GetType().GetField(name)?.GetValue(target) ?? target.GetType().GetProperty(name)?.GetValue(target);

        /// <summary>The posting and its parts that are not deleted.</summary>
        private static IEnumerable<object> MitTeilen(object buchung) =>
            new[] { buchung }.Concat(((IEnumerable)Property(buchung, "Teilbuchungen")).Cast<object>());

        /// <summary>The part of the earlier version with the same TemporaryGuid (the version itself for the posting).</summary>
        private static object Frueher(object original, object teil) =>
            original == null ? null : MitTeilen(original).FirstOrDefault(x => (Guid)Property(x, "TemporaryGuid") == (Guid)Property(teil, "TemporaryGuid"));

        /// <summary>The rows of a posting or part as 089 BuchungBilanzSeperatedHelper makes them.</summary>
        private static IEnumerable<object> Teile(object buchung) =>
            ((IEnumerable)LibraryType("Vallalia.Rechnungswesen.BuchungBilanzSeperatedHelper").InvokeMember("CreateBuchungenSeparat",
                BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null,
                LibraryType("Vallalia.Rechnungswesen.BuchungBilanzTeil").IsInstanceOfType(buchung) ? new[] { buchung } : new[] { buchung, false })).Cast<object>().ToList();

        /// <summary>The UStVA value date of a posting or part (033 BuchungBilanz.GetDatumBuchungUStVAWert).</summary>
        private static DateTime WertDatum(object buchung)
        {
            var args = new[] { buchung, null };
            return (DateTime)LibraryType("Vallalia.Rechnungswesen.BuchungBilanz").GetMethod("GetDatumBuchungUStVAWert",
                new[] { LibraryType("Vallalia.Rechnungswesen.IBuchungSearchDate"), typeof(bool).MakeByRefType() }).Invoke(null, args);
        }

        /// <summary>
        /// The dialog flags per posting and part (by TemporaryGuid): Korrektur from UStVAFirstSecondHelper.CheckUStVADialogeKorrektur
        /// (with the earlier version), UStVA13b from its CheckUStVADialoge13b for what is saved.
        /// </summary>
        private object UStVADialoge(IEnumerable<(object Buchung, bool Entfernt, object Original)> buchungen)
        {
            var helper = LibraryType("Vallalia.Rechnungswesen.UStVAFirstSecondHelper");
            var basis = LibraryType("Vallalia.Rechnungswesen.BuchungBilanzBase");
            var zusatzTyp = LibraryType("Vallalia.Rechnungswesen.UStVABuchungsZusatz");
            var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(Guid), zusatzTyp));
            var ustvaSecond = (dynamic)Manager("Vallalia.Rechnungswesen.UStVASecondManager");
            Func<long, short, bool> istSecond = (mandantId, jahr) => ustvaSecond.IsActiveUStVASecond(mandantId, jahr);
            foreach (var (buchung, entfernt, original) in buchungen)
                foreach (var teil in MitTeilen(buchung))
                {
                    var paar = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(basis, basis));
                    paar.Add(teil, Frueher(original, teil));
                    var zusatz = ((IList)helper.GetMethod("CheckUStVADialogeKorrektur").Invoke(null, new[] { Pool(), paar, true })).Count > 0 ? 1 : 0;
                    if (!entfernt && !(bool)Property(teil, "Geloescht") && (bool)helper.GetMethod("CheckUStVADialoge13b").Invoke(null, new[] { Pool(), teil, istSecond }))
                        zusatz |= 2;
                    if (zusatz != 0)
                        result[(Guid)Property(teil, "TemporaryGuid")] = Enum.ToObject(zusatzTyp, zusatz);
                }
            return result;
        }

        /// <summary>The client's filings of that form kind (UStVAAbgabeManager).</summary>
        private IEnumerable<object> Abgaben(long mandantId, int formularart)
        {
            var manager = Manager("Vallalia.Rechnungswesen.UStVAAbgabeManager");
            var alle = manager.GetType().GetMethods().First(m => m.Name == "LoadList" && m.IsGenericMethodDefinition && m.GetParameters().Length == 1
                                                                 && m.GetParameters()[0].ParameterType == typeof(System.Threading.CancellationToken))
                .MakeGenericMethod(LibraryType("Vallalia.Rechnungswesen.UStVAAbgabe")).Invoke(manager, new object[] { System.Threading.CancellationToken.None });
            return ((IDictionary)alle).Values.Cast<object>().Where(a => (long)Property(a, "MandantId") == mandantId && (int)Property(a, "Formularart") == formularart).ToList();
        }

        /// <summary>The first procedure's check container (089 UStVAFirst_ContainerCheck) of the postings with their earlier versions.</summary>
        private object UStVAFirstCheck(List<(object Buchung, bool Entfernt, object Original)> buchungen)
        {
            Type T(string name) => LibraryType(name);
            object Neu(Type generic, params Type[] args) => Activator.CreateInstance(generic.MakeGenericType(args));
            var abgabeTyp = T("Vallalia.Rechnungswesen.UStVAAbgabe");
            var rhythmusTyp = T("Vallalia.UStVARhythmus");
            var abgabeListe = typeof(List<>).MakeGenericType(abgabeTyp);
            var monat = typeof(ValueTuple<int, int>);
            var ustva = (IDictionary)Neu(typeof(Dictionary<,>), typeof(int), abgabeListe);
            var zm = (IDictionary)Neu(typeof(Dictionary<,>), typeof(int), abgabeListe);
            var imPool = (IDictionary)Neu(typeof(Dictionary<,>), monat, typeof(bool));
            var gesendet = (IDictionary)Neu(typeof(Dictionary<,>), monat, typeof(bool));
            var datumOriginal = (IDictionary)Neu(typeof(Dictionary<,>), typeof(Guid), typeof(DateTime?));
            var original13B = (IDictionary)Neu(typeof(Dictionary<,>), typeof(Guid), typeof(short));
            var letzteAbgabe = (IDictionary)Neu(typeof(Dictionary<,>), typeof(int), typeof(DateTime));
            var letzteKorrektur = (IDictionary)Neu(typeof(Dictionary<,>), typeof(Guid), T("Vallalia.Rechnungswesen.UStVAKorrekturen"));
            var rhythmen = (IDictionary)Neu(typeof(Dictionary<,>), typeof(int), typeof(SortedDictionary<,>).MakeGenericType(typeof(int), rhythmusTyp));
            if (buchungen.Count == 0)
                return Activator.CreateInstance(T("Vallalia.Rechnungswesen.UStVA.UStVAFirst_ContainerCheck"),
                    UStVADialoge(buchungen), ustva, zm, imPool, gesendet, datumOriginal, original13B, letzteAbgabe, letzteKorrektur, rhythmen);

            var mandantId = (long)Property(buchungen[0].Buchung, "MandantId");
            var teile = buchungen.SelectMany(b => MitTeilen(b.Buchung).Select(t => (Teil: t, Frueher: Frueher(b.Original, t)))).ToList();
            foreach (var (teil, frueher) in teile.Where(x => x.Frueher != null))
            {
                datumOriginal[(Guid)Property(teil, "TemporaryGuid")] = (DateTime?)WertDatum(frueher);
                original13B[(Guid)Property(teil, "TemporaryGuid")] = (short)Property(frueher, "UStVA13B");
            }
            var korrekturen = ((IEnumerable)((dynamic)Manager("Vallalia.Rechnungswesen.UStVAAbgabeManager")).GetKorrekturenzuBuchungen(
                (IEnumerable<long>)teile.Select(x => (long)Property(x.Teil, "Id")).Where(id => id != 0).ToList())).Cast<object>().ToList();
            foreach (var (teil, _) in teile)
            {
                var letzte = korrekturen.Where(k => (long)Property(k, "BuchungId") == (long)Property(teil, "Id")).OrderBy(k => (short)Property(k, "Zaehler")).LastOrDefault();
                if (letzte != null)
                    letzteKorrektur[(Guid)Property(teil, "TemporaryGuid")] = letzte;
            }

            var helper = T("Vallalia.Rechnungswesen.UStVAFirstSecondHelper");
            var jahre = ((IDictionary)((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadMandantWirtschaftsjahre(mandantId, false)).Values.Cast<object>().ToList();
            var abgaben = Abgaben(mandantId, 1);
            var zmAbgaben = Abgaben(mandantId, 3);
            foreach (var jahr in teile.SelectMany(x => new[] { x.Teil, x.Frueher }).Where(x => x != null).Select(x => WertDatum(x).Year).Distinct())
            {
                ustva[jahr] = TypedList(abgabeTyp, abgaben.Where(a => Math.Abs((int)Property(a, "Zeitraum")) / 100 == jahr));
                zm[jahr] = TypedList(abgabeTyp, zmAbgaben.Where(a => Math.Abs((int)Property(a, "Zeitraum")) / 100 == jahr));
                foreach (var abgabe in abgaben.Where(a => Math.Abs((int)Property(a, "Zeitraum")) / 100 == jahr))
                {
                    var bis = Math.Abs((int)Property(abgabe, "Zeitraum")) % 100;
                    var intervall = Property(abgabe, "Abgabeintervall").ToString();
                    for (var m = intervall == "Quartal" ? bis - 2 : intervall == "Jahr" ? 1 : bis; m <= bis; m++)
                    {
                        if ((int)Property(abgabe, "Abgabeart") != 0)
                            gesendet[ValueTuple.Create(jahr, m)] = true;
                        else if ((long)Property(abgabe, "ElsterPoolId") != 0)
                            imPool[ValueTuple.Create(jahr, m)] = true;
                    }
                }
                var letzte = (DateTime)helper.GetMethod("GetLetzteUStVAAbgabeDateTime").Invoke(null, new object[] { Pool(), mandantId, jahr });
                if (letzte > DateTime.MinValue)
                    letzteAbgabe[jahr] = letzte;
                var rhythmus = (IDictionary)Neu(typeof(SortedDictionary<,>), typeof(int), rhythmusTyp);
                foreach (var wj in jahre.Where(j => ((DateTime)Property(j, "Beginndatum")).Year <= jahr && ((DateTime)Property(j, "Endedatum")).Year >= jahr))
                {
                    var beginn = (DateTime)Property(wj, "Beginndatum");
                    rhythmus[beginn.Year * 100 + beginn.Month] = Property(wj, "UStVARhythmus");
                }
                rhythmen[jahr] = rhythmus;
            }
            return Activator.CreateInstance(T("Vallalia.Rechnungswesen.UStVA.UStVAFirst_ContainerCheck"),
                UStVADialoge(buchungen), ustva, zm, imPool, gesendet, datumOriginal, original13B, letzteAbgabe, letzteKorrektur, rhythmen);
        }
    }
}
