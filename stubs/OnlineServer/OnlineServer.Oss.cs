// Stand-in for the online services server, the OSS (one-stop-shop) data of the postings and of the client (see
// OnlineServer.cs): the WebFibu operations that 049's FibuDatenRepository calls for the booking mask's OSS step (090
// OSSHandler's OwnOSSGenerator, 089 OSSGenerator), the OSS window's branch list (090 OSSMaskeNiederlWarenlHelper) and
// the OSS corrections window (090 OSSBuchungKorrekturenWindow), handed to the project's managers on the server's
// database. LoadLastSondermeldungOSS: each posting's last report, 033 BuchungSondermeldungOSSManager's own answer.
// LoadListSondermeldungOSS: all of each posting's reports (not deleted), in the order of their counter; the reports'
// ids are read from the manager's table with the posting ids as a parameter, the reports through the manager.
// LoadSondermeldungOSSMandantNiederlWarenl: the client's branches or goods suppliers of the asked kind, as the master
// data load them (MandantManager.LoadOSSNiederlWarenl, each with its address and its country); ...ByIds: those of the
// ids through OssNiederlWarenlManager.LoadListNiederlWarenl, each with its address and its country the same way. The
// OSS step's country list (StammdatenService GetLaenderRewe, 051 LandRepository): LandManager.LoadLaenderRewe.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> OssOperations = new HashSet<string>
        {
            "LoadLastSondermeldungOSS", "LoadListSondermeldungOSS", "LoadSondermeldungOSSMandantNiederlWarenl", "LoadSondermeldungOSSMandantNiederlWarenlByIds",
            "GetLaenderRewe"
        };

        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchOss(string operation, XmlElement call)
        {
            if (!OssOperations.Contains(operation))
                return null;
            lock (_dataSync)
            {
                var meldungen = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungSondermeldungOSSManager");
                var niederlWarenl = (dynamic)Manager("Vallalia.Rechnungswesen.OssNiederlWarenlManager");
                var niederlWarenlType = LibraryType("Vallalia.Rechnungswesen.OssNiederlWarenl");
                switch (operation)
                {
                    case "LoadLastSondermeldungOSS":
                        return BoxResult(operation, (object)meldungen.LoadLastSondermeldungOSS((IEnumerable<long>)LongArray(call, "buchungIds")));
                    case "LoadListSondermeldungOSS":
                    {
                        var meldungType = LibraryType("Vallalia.Rechnungswesen.BuchungSondermeldungOSS");
                        var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), typeof(List<>).MakeGenericType(meldungType)));
                        // the manager's table, made on a fresh database
                        meldungen.LoadList((IEnumerable<long>)new long[] { 0 });
                        var ids = Rows("SELECT id FROM buchungsondermeldungoss WHERE buchungid = ANY(@p0) AND geloescht = FALSE", LongArray(call, "buchungIds"))
                            .Select(row => (long)row[0]).ToList();
                        var geladen = ((IDictionary)meldungen.LoadList((IEnumerable<long>)ids)).Values.Cast<dynamic>();
                        foreach (var gruppe in geladen.OrderBy(m => (int)m.Zaehler).ThenBy(m => (long)m.Id).GroupBy(m => (long)m.BuchungId))
                            result[gruppe.Key] = TypedList(meldungType, gruppe);
                        return BoxResult(operation, result);
                    }
                    case "LoadSondermeldungOSSMandantNiederlWarenl":
                    {
                        var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(long), niederlWarenlType));
                        var mandanten = (dynamic)Manager("DrariRia.MandantManager");
                        var mandant = Generic(mandanten, "LoadMandant", LibraryType("DrariRia.Mandant"), XmlConvert.ToInt64(Arg(call, "mandantid")));
                        if (mandant == null)
                            return BoxResult(operation, result);
                        mandanten.LoadOSSNiederlWarenl((dynamic)mandant);
                        var art = Enum.Parse(LibraryType("Vallalia.SonderMeldungOSSArtNiederWarenl"), Arg(call, "art"));
                        foreach (var eintrag in ((IEnumerable)Property(mandant, "OSSNiederlWarenl")).Cast<object>().Where(x => Property(x, "Art").Equals(art)))
                            result[Property(eintrag, "Id")] = eintrag;
                        return BoxResult(operation, result);
                    }
                    case "LoadSondermeldungOSSMandantNiederlWarenlByIds":
                    {
                        var result = niederlWarenl.LoadListNiederlWarenl((IEnumerable<long>)LongArray(call, "ossNiederlWarenIds"));
                        foreach (var eintrag in ((IDictionary)result).Values)
                            niederlWarenl.LoadAllProperties((dynamic)eintrag, false);
                        ((dynamic)Manager("DrariRia.AnschriftManager")).LoadLand((dynamic)TypedList(LibraryType("DrariRia.Anschrift"),
                            ((IDictionary)result).Values.Cast<object>().Select(x => Property(x, "Anschrift"))), DateTime.Today);
                        return BoxResult(operation, (object)result);
                    }
                    default:
                        return BoxResult(operation, TypedList(LibraryType("DrariRia.Land"),
                            ((IDictionary)((dynamic)Manager("DrariRia.LandManager")).LoadLaenderRewe(false)).Values));
                }
            }
        }
    }
}
