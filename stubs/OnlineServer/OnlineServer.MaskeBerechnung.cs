// Stand-in for the online services server, the booking mask's calculation and validation (see OnlineServer.cs): the
// WebFibu operations that 049's FibuDatenRepository calls for the mask's save (090 BuchungMaskeControl.SaveBuchung:
// 068 BuchungMaskeManagement.CheckBerechnung, then ValidateBuchung, through FibuClientService.CalculateBuchung and
// ValidateBuchung), handed to 088's BuchungBilanzManager on the server's database. CalculateBuchung: its Berechnung (a
// posting with parts part by part), answered with the posting as calculated, the texts of the result
// (GetBerechnungErrorTexte; true when there is none) and the infos it reports while calculating (BerechnungInfo: whether
// the entry is changed, the text). ValidateBuchung: its Validate with the mask's settings and the VAT id checks asked
// for, answered with its messages and the field of the first one (ValidationFaultyField). The date both hand on is the
// end of the posting's fiscal year, as the mask passes it; the manager calculates by the posting's own tax date.
// The deferral check of a stored posting (090 AbgrHandler, 089 AbgrGenerator): IsSteuerabgrenzungVerbund the manager's
// own answer; GetWirtschaftsjahrByDate the client's year that holds the date (033 Mandant.FindWirtschaftsjahr), with its
// chart of accounts when asked; the deferral account as 088 AbgrGeneratorInternal finds it: GetKontoIdByFunction through 033
// SachkontenManager.FindKontoIdWithFunction, CopyArchivKontoToMandantWithFunction (the client lacks it) through its
// ImportSachkontenWithFunctionFromKanzleiarchiv.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchMaskeBerechnung(string operation, XmlElement call)
        {
            if (operation != "CalculateBuchung" && operation != "ValidateBuchung" && operation != "IsSteuerabgrenzungVerbund" && operation != "GetWirtschaftsjahrByDate"
                && operation != "GetKontoIdByFunction" && operation != "CopyArchivKontoToMandantWithFunction")
                return null;
            lock (_dataSync)
            {
                if (operation == "GetKontoIdByFunction" || operation == "CopyArchivKontoToMandantWithFunction")
                {
                    var sachkonten = (dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager");
                    var mandantId = XmlConvert.ToInt64(Arg(call, "mandantId"));
                    var funktionen = LibraryType("Vallalia.Kontenfunktionen");
                    var ids = operation == "GetKontoIdByFunction"
                        ? (List<long>)sachkonten.FindKontoIdWithFunction(mandantId, (dynamic)Enum.Parse(funktionen, Arg(call, "funktion")), XmlConvert.ToInt64(Arg(call, "kontenplanNr")),
                            (dynamic)Enum.Parse(LibraryType("Vallalia.ArchivKennzeichnen"), Arg(call, "kz")))
                        : (List<long>)sachkonten.ImportSachkontenWithFunctionFromKanzleiarchiv(mandantId, (dynamic)Enum.Parse(funktionen, Arg(call, "kontenfunktion")),
                            XmlConvert.ToInt64(Arg(call, "ktoPlanNr")));
                    return ContractResult(operation, ids.ToArray());
                }
                if (operation == "GetWirtschaftsjahrByDate")
                {
                    var mandanten = (dynamic)Manager("DrariRia.MandantManager");
                    var mandant = Generic(mandanten, "LoadMandant", LibraryType("DrariRia.Mandant"), XmlConvert.ToInt64(Arg(call, "mandantId")));
                    if (mandant == null)
                        return BoxResult(operation, null);
                    mandanten.LoadWirtschaftsjahre((dynamic)mandant);
                    var gefunden = ((dynamic)mandant).FindWirtschaftsjahr(XmlConvert.ToDateTime(Arg(call, "date"), XmlDateTimeSerializationMode.Unspecified));
                    if (gefunden != null && XmlConvert.ToBoolean(Arg(call, "loadKontenplan")))
                        ((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadKontenplaene((dynamic)TypedList(LibraryType("DrariRia.Wirtschaftsjahr"), new[] { (object)gefunden }));
                    return BoxResult(operation, (object)gefunden);
                }
                var buchungen = Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
                if (operation == "IsSteuerabgrenzungVerbund")
                    return BoxResult(operation, ((dynamic)buchungen).IsSteuerabgrenzungVerbund((long[])Unbox(call, "buchungIds"), XmlConvert.ToBoolean(Arg(call, "searchOnlyASAusloeser"))));
                var buchung = Unbox(call, "buchung");
                var jahr = FindWirtschaftsjahr((long)Property(buchung, "WirtschaftsjahrId"));
                var stichtag = jahr != null ? (DateTime)Property(jahr, "Endedatum") : DateTime.MinValue;
                if (operation == "CalculateBuchung")
                {
                    var infoTexte = new List<(bool, string)>();
                    object ergebnis = null;
                    MitEreignis(buchungen, "BerechnungInfo", e => infoTexte.Add(((bool)Property(e, "IsChanging"), (string)Property(e, "InfoText"))),
                        () => ergebnis = ((dynamic)buchungen).Berechnung((dynamic)buchung, stichtag));
                    var fehler = (List<string>)buchungen.GetType().GetMethod("GetBerechnungErrorTexte").Invoke(null, new[] { ergebnis });
                    return "<" + operation + "Response xmlns=\"" + Tempuri + "\"><" + operation + "Result>" + (Convert.ToInt32(ergebnis) == 0 ? "true" : "false")
                           + "</" + operation + "Result>" + BoxElement("result", new object[] { buchung, fehler, infoTexte }) + "</" + operation + "Response>";
                }
                object feld = null;
                List<string> meldungen = null;
                MitEreignis(buchungen, "ValidationFaultyField", e => feld = feld ?? Property(e, "Field"),
                    () => meldungen = ((dynamic)buchungen).Validate((dynamic)buchung, (dynamic)Unbox(call, "maskeSettings"), stichtag,
                        XmlConvert.ToBoolean(Arg(call, "checkUStId")), XmlConvert.ToBoolean(Arg(call, "checkUStIdSts"))));
                return BoxResult(operation, new object[] { meldungen, feld });
            }
        }

        /// <summary>Runs the call with the action handling the manager's event of that name (its event data), then lets go of it.</summary>
        private static void MitEreignis(object manager, string name, Action<object> aktion, Action aufruf)
        {
            var ereignis = manager.GetType().GetEvent(name);
            var sender = Expression.Parameter(typeof(object), "sender");
            var daten = Expression.Parameter(ereignis.EventHandlerType.GetMethod("Invoke").GetParameters()[1].ParameterType, "e");
            var handler = Expression.Lambda(ereignis.EventHandlerType, Expression.Invoke(Expression.Constant(aktion), Expression.Convert(daten, typeof(object))), sender, daten).Compile();
            ereignis.AddEventHandler(manager, handler);
            try
            {
                aufruf();
            }
            finally
            {
                ereignis.RemoveEventHandler(manager, handler);
            }
        }
    }
}
