// Stand-in for the online services server, the invoicing service's customers (see OnlineServer.cs): the WebFaktura
// operations of 046 KundenRepository that 062's customer list (KundenListControl) and customer editor (EditKundeDialog)
// reach. A customer (045 Kunde) is one of the client's debtors that is not blocked, read through the project's 033
// PersonenkontenManager, or one of its prospects (FakturaInteressent); each with its invoicing data
// (FakturaKundendatenBase) and its person, read through 095 PersonManager (with addresses and contacts) and saved through
// it, its contacts through the person editor's writer (EditManager.SavePersonKontakte). The invoicing data, a prospect's
// within it, are kept as the invoices are (the clients' objects in the binary formatter, in online_kunde), without the
// account and the person, which their managers keep.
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
        private static readonly HashSet<string> FakturaKundenOperations = new HashSet<string> { "LoadKunden", "SaveKunde", "RemoveInteressent" };

        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchFakturaKunden(string operation, XmlElement call)
        {
            if (!FakturaKundenOperations.Contains(operation))
                return null;
            lock (_dataSync)
            {
                if (operation == "LoadKunden")
                {
                    dynamic kunden = Activator.CreateInstance(LibraryType("Vallalia.Data.Faktura.Models.Kunden"));
                    foreach (var kunde in Kunden(XmlConvert.ToInt64(Arg(call, "mandantId"))))
                        kunden.Add(kunde);
                    return BoxResult(operation, (object)kunden);
                }
                if (operation == "SaveKunde")
                    return BoxResult(operation, SaveKunde(Unbox(call, "kundeTb")));
                var interessentId = (long)Property(Property(Unbox(call, "kundeTb"), "DbData"), "InteressentId");
                if (interessentId == 0)
                    throw new InvalidOperationException("Nur ein Interessent kann entfernt werden, kein Kunde mit Personenkonto.");
                Execute("DELETE FROM online_kunde WHERE interessent_id = @p0", interessentId);
                return EmptyResult(operation);
            }
        }

        /// <summary>The client's debtors that are not blocked, then its prospects; each with its invoicing data and person.</summary>
        private List<dynamic> Kunden(long mandantId)
        {
            var gespeichert = Rows("SELECT data FROM online_kunde WHERE mandant_id = @p0 ORDER BY id", mandantId)
                .Select(row => (dynamic)Deserialize((byte[])row[0])).ToList();
            var konten = ((IEnumerable)((dynamic)Manager("Vallalia.Rechnungswesen.PersonenkontenManager")).LoadDebitoren(mandantId))
                .Cast<dynamic>().Where(k => !(bool)k.Buchungssperre).ToList();
            foreach (var konto in konten)
                konto.Auswertungsdatum = DateTime.Today;
            var interessenten = gespeichert.Where(d => d.Interessent != null).ToList();
            var personen = Personen(konten.Where(k => k.CurrentDaten != null).Select(k => (long)k.CurrentDaten.PersonId)
                .Concat(interessenten.Select(d => (long)d.Interessent.PersonId)));
            var kundeType = LibraryType("Vallalia.Data.Faktura.Models.Kunde");
            var result = new List<dynamic>();
            foreach (var konto in konten)
            {
                var daten = gespeichert.FirstOrDefault(d => (long)d.PersonenkontoId == (long)konto.Id)
                            ?? Activator.CreateInstance(LibraryType("DrariRia.FakturaKundendatenBase"));
                var aktuell = konto.CurrentDaten;
                if (aktuell != null && personen.Contains((long)aktuell.PersonId))
                {
                    aktuell.Person = (dynamic)personen[(long)aktuell.PersonId];
                    aktuell.Changed = false;
                }
                result.Add(Activator.CreateInstance(kundeType, (object)konto, (object)daten, aktuell != null ? (short)aktuell.Nettotage : (short)0));
            }
            foreach (var daten in interessenten)
            {
                if (personen.Contains((long)daten.Interessent.PersonId))
                    daten.Interessent.Person = (dynamic)personen[(long)daten.Interessent.PersonId];
                result.Add(Activator.CreateInstance(kundeType, null, (object)daten, (short)daten.Interessent.Nettotage));
            }
            return result;
        }

        /// <summary>The persons of those ids with their data, addresses and contacts, by id.</summary>
        private IDictionary Personen(IEnumerable<long> ids)
        {
            var liste = ids.Where(id => id != 0).Distinct().ToList();
            if (liste.Count == 0)
                return new Hashtable();
            var manager = (dynamic)Manager("DrariRia.PersonManager");
            var personen = (IDictionary)manager.LoadPersonen((IEnumerable<long>)liste, false);
            foreach (var person in personen.Values)
            {
                manager.LoadAnschriften((dynamic)person, true, false);
                manager.LoadKontakte((dynamic)person, false);
            }
            return personen;
        }

        /// <summary>
        /// Stores a customer: its person through PersonManager (a new one gets its id), its contacts through EditManager; a new
        /// prospect and new invoicing data get the next ids; the invoicing data are kept without account and person. Returns the
        /// customer as stored.
        /// </summary>
        private object SaveKunde(object kunde)
        {
            var person = Property(kunde, "PersonDbData");
            if (person != null)
            {
                ((dynamic)Manager("DrariRia.PersonManager")).SavePerson((dynamic)person);
                var edit = Manager("DrariRia.Controls.Edit.EditManager");
                edit.GetType().GetMethod("SavePersonKontakte", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(edit, new[] { person });
            }
            dynamic daten = Property(kunde, "DbData");
            if (daten.Interessent != null && (long)daten.Interessent.Id == 0)
                daten.Interessent.Id = NextId();
            if ((long)daten.Id == 0)
                daten.Id = NextId();
            var mandantId = daten.Personenkonto != null ? (long)daten.Personenkonto.MandantId : (long)daten.Interessent.MandantId;

            dynamic kopie = Deserialize(Serialize((object)daten));
            var kontoId = (long)kopie.PersonenkontoId;
            kopie.Personenkonto = null;
            kopie.PersonenkontoId = kontoId;
            if (kopie.Interessent != null)
            {
                var personId = (long)kopie.Interessent.PersonId;
                kopie.Interessent.Person = null;
                kopie.Interessent.PersonId = personId;
                kopie.Interessent.Mandant = null;
                kopie.Interessent.MandantId = mandantId;
            }
            Execute("INSERT INTO online_kunde (id, mandant_id, interessent_id, data) VALUES (@p0, @p1, @p2, @p3) "
                    + "ON CONFLICT (id) DO UPDATE SET mandant_id = EXCLUDED.mandant_id, interessent_id = EXCLUDED.interessent_id, data = EXCLUDED.data",
                    (long)kopie.Id, mandantId, (long)kopie.InteressentId, Serialize((object)kopie));
            return Kunden(mandantId).FirstOrDefault(k => (long)k.DbData.Id == (long)daten.Id) ?? kunde;
        }
    }
}
