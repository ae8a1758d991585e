// Stand-in for the online services server, the invoicing service's transfer of invoices to the bookkeeping (see
// OnlineServer.cs): the WebFaktura operations of 046 RechnungRepository that 062's FibuTransferDialog and
// FibuProtokolleDialog reach. LoadRechnungenEx: the client's stored invoices (online_rechnung) with an invoice date in the
// range, each nullable flag null = no filter (already posted: UebergabeFibuAm set; final: Endgueltig; exported:
// ExportiertAm set), with their lines and documents (033 DokumentManager) only when asked. VerbucheRechnungen: per
// invoice one posting of the fiscal year handed in, dated and numbered as the invoice, its personal account against the
// revenue account of its lines' articles (online_artikel) with the article's tax key (an article without the account: its
// group's account and tax key, online_artikelgruppe), cost centre and cost unit (lines of
// the same ones summed: net plus the tax of the sum, as the invoice's own total; lines that differ give a posting each),
// a credit note the other way round, calculated and saved by 088's BuchungBilanzManager as the mask's postings are; then
// the invoice gets its transfer date. A cancelled invoice that was posted gets the reversal of those postings (the same
// postings made again on the other side) and its cancellation's transfer date. The revenue account: the 13b one when the
// invoice names a 13b reason, else by the country of the personal account (033 LandManager): none or Germany domestic, an
// EU country the EU one, any other the foreign one. An invoice that cannot be posted keeps as it is and gets its reasons
// (Rechnungsfehler) under its place in the list handed in. A run that posted something stores its log: a plain text
// through DokumentManager and a FibuUebergabeprotokoll in online_fibu_protokoll with the invoices' ids.
// LoadFibuUebergabeprotokolle: the client's logs (of one invoice when its id is given).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> FakturaRechnungenOperations = new HashSet<string> { "LoadRechnungenEx", "VerbucheRechnungen", "LoadFibuUebergabeprotokolle" };

        private bool _fakturaRechnungenTables;

        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchFakturaRechnungen(string contract, string operation, XmlElement call)
        {
            if (contract != FakturaContract || !FakturaRechnungenOperations.Contains(operation))
                return null;
            lock (_dataSync)
            {
                if (!_fakturaRechnungenTables)
                {
                    Execute("CREATE TABLE IF NOT EXISTS online_fibu_protokoll (id bigint PRIMARY KEY, mandant_id bigint NOT NULL, rechnung_ids bigint[] NOT NULL, data bytea NOT NULL);");
                    _fakturaRechnungenTables = true;
                }
                bool? Flag(string name) => Arg(call, name) == null ? (bool?)null : XmlConvert.ToBoolean(Arg(call, name));
                DateTime Datum(string name) => XmlConvert.ToDateTime(Arg(call, name), XmlDateTimeSerializationMode.Unspecified);
                var mandantId = Arg(call, "mandantId") != null ? XmlConvert.ToInt64(Arg(call, "mandantId")) : 0L;
                switch (operation)
                {
                    case "LoadRechnungenEx":
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Data.Faktura.Models.RechnungBase"),
                            LoadRechnungenEx(mandantId, XmlConvert.ToBoolean(Arg(call, "loadRechnungspositionen")), XmlConvert.ToBoolean(Arg(call, "loadDokument")),
                                Datum("rechnungsdatumVon"), Datum("rechnungsdatumBis"), Flag("bereitsVerbucht"), Flag("onlyEndgueltig"), Flag("bereitsTorderelExportiert"))));
                    case "VerbucheRechnungen":
                        return BoxResult(operation, VerbucheRechnungen((dynamic)Unbox(call, "mandant"), ((IEnumerable)Unbox(call, "rechnungen")).Cast<dynamic>().ToList(), (dynamic)Unbox(call, "wirtschaftsjahr")));
                    default:
                    {
                        var rechnungId = Arg(call, "rechnungBaseId");
                        return BoxResult(operation, TypedList(LibraryType("Vallalia.Data.Faktura.Models.FibuUebergabeprotokoll"),
                            Rows("SELECT data FROM online_fibu_protokoll WHERE mandant_id = @p0 AND (@p1::bigint IS NULL OR @p1 = ANY(rechnung_ids)) ORDER BY id",
                                 mandantId, rechnungId == null ? (object)null : XmlConvert.ToInt64(rechnungId)).Select(r => Deserialize((byte[])r[0]))));
                    }
                }
            }
        }

        /// <summary>The client's stored invoices dated in the range that pass the flags (null: any), with lines and document only when asked.</summary>
        private IEnumerable<object> LoadRechnungenEx(long mandantId, bool positionen, bool dokument, DateTime von, DateTime bis, bool? verbucht, bool? endgueltig, bool? exportiert)
        {
            foreach (var row in Rows("SELECT data FROM online_rechnung WHERE mandant_id = @p0 ORDER BY id", mandantId))
            {
                dynamic rechnung = Deserialize((byte[])row[0]);
                var daten = rechnung.DbData;
                if ((DateTime)daten.Datum < von || (DateTime)daten.Datum > bis
                    || verbucht.HasValue && ((DateTime)daten.UebergabeFibuAm > DateTime.MinValue) != verbucht.Value
                    || endgueltig.HasValue && (bool)daten.Endgueltig != endgueltig.Value
                    || exportiert.HasValue && ((DateTime)daten.ExportiertAm > DateTime.MinValue) != exportiert.Value)
                    continue;
                if (!positionen)
                {
                    dynamic ohne = Activator.CreateInstance(((object)rechnung).GetType(), (object)daten, (object)rechnung.Kunde);
                    ohne.KontenplanId = rechnung.KontenplanId;
                    ohne.DiverseRechnungsanschrift = rechnung.DiverseRechnungsanschrift;
                    rechnung = ohne;
                }
                if (dokument)
                {
                    var dokumente = (dynamic)Manager("Vallalia.Kanzlei.DokumentManager");
                    if ((long)daten.DokumentId != 0)
                        daten.Dokument = dokumente.LoadDokument((long)daten.DokumentId);
                    if ((long)daten.DokumentStorniertId != 0)
                        daten.DokumentStorniert = dokumente.LoadDokument((long)daten.DokumentStorniertId);
                }
                yield return rechnung;
            }
        }

        /// <summary>
        /// Posts the invoices (or their cancellations) handed in, as far as they can be; the reasons of those that cannot by
        /// their place in the list. Stores the log of what was posted.
        /// </summary>
        private object VerbucheRechnungen(dynamic mandant, List<dynamic> rechnungen, dynamic jahr)
        {
            var fehlerType = LibraryType("Vallalia.Data.Faktura.Models.Rechnungsfehler");
            var result = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(int), fehlerType));
            var manager = (dynamic)Manager("Vallalia.Rechnungswesen.BuchungBilanzManager");
            var protokoll = new StringBuilder();
            var gebucht = new List<long>();
            var de = CultureInfo.GetCultureInfo("de-DE");
            for (var i = 0; i < rechnungen.Count; i++)
            {
                var fehler = new List<string>();
                dynamic rechnung = rechnungen[i].DbData.Id != 0L ? Load("online_rechnung", (long)rechnungen[i].DbData.Id) : null;
                var daten = rechnung?.DbData;
                string name = daten == null || !(bool)daten.Endgueltig ? "Die vorläufige Rechnung " + rechnungen[i].DbData.Vorlaeufigenummer : "Die Rechnung " + daten.Nummer;
                var storno = daten != null && (bool)daten.Storniert && (DateTime)daten.UebergabeFibuAm > DateTime.MinValue;
                List<dynamic> buchungen = null;
                if (daten == null)
                    fehler.Add(name + " ist nicht gespeichert.");
                else if (!(bool)daten.Endgueltig)
                    fehler.Add(name + " ist nicht endgültig.");
                else if (storno ? (DateTime)daten.StorniertUebergabeFibuAm > DateTime.MinValue : (DateTime)daten.UebergabeFibuAm > DateTime.MinValue)
                    fehler.Add(name + (storno ? ": das Storno ist bereits verbucht." : " ist bereits verbucht."));
                else if (jahr == null)
                    fehler.Add(name + ": es gibt kein Wirtschaftsjahr zum heutigen Datum.");
                else
                    buchungen = Rechnungsbuchungen(mandant, rechnung, jahr, storno, fehler, name);
                if (buchungen != null)
                    foreach (var buchung in buchungen)
                    {
                        var ergebnis = manager.Berechnung((dynamic)buchung, (DateTime)jahr.Endedatum);
                        fehler.AddRange(((List<string>)((object)manager).GetType().GetMethod("GetBerechnungErrorTexte").Invoke(null, new object[] { ergebnis }))
                            .Select(t => name + ": " + t));
                    }
                if (fehler.Count > 0)
                {
                    var eintrag = Activator.CreateInstance(fehlerType);
                    ((List<string>)Property(eintrag, "Fehler")).AddRange(fehler);
                    result[i] = eintrag;
                    continue;
                }
                protokoll.AppendLine((storno ? "Storno der Rechnung " : "Rechnung ") + daten.Nummer + " vom " + ((DateTime)daten.Datum).ToString("d", de)
                                     + ", Betrag " + ((decimal)daten.Rechnungsbetrag).ToString("N2", de) + " EUR");
                foreach (var buchung in buchungen)
                {
                    manager.SaveBuchungBilanz((dynamic)buchung);
                    var konten = (IDictionary)((dynamic)Manager("Vallalia.Rechnungswesen.KontoManager")).LoadKonten((IEnumerable<long>)new[] { (long)buchung.KontoId, (long)buchung.GKontoId }, false);
                    var schluessel = (long)buchung.SteuerschluesselId != 0 ? ((dynamic)Manager("Vallalia.Rechnungswesen.SteuerschluesselManager")).LoadSteuerschluessel((long)buchung.SteuerschluesselId) : null;
                    protokoll.AppendLine("  Buchung " + buchung.Nummer + ": " + buchung.SollHaben + " " + ((decimal)buchung.Betrag).ToString("N2", de) + " EUR, "
                                         + ((dynamic)konten[(long)buchung.KontoId])?.Nummer + " an " + ((dynamic)konten[(long)buchung.GKontoId])?.Nummer
                                         + " (netto " + Math.Abs((decimal)buchung.BetragGegenkonto).ToString("N2", de) + "), Steuerschlüssel " + (schluessel?.Nummer ?? "-"));
                }
                if (storno)
                    daten.StorniertUebergabeFibuAm = DateTime.Now;
                else
                    daten.UebergabeFibuAm = DateTime.Now;
                SaveRechnung(rechnung);
                gebucht.Add((long)daten.Id);
            }
            if (gebucht.Count > 0)
            {
                var jetzt = DateTime.Now;
                var dateiname = "FibuUebergabeprotokoll_" + jetzt.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".txt";
                var text = "Übergabe an die Finanzbuchhaltung vom " + jetzt.ToString("g", de) + Environment.NewLine + protokoll;
                var dokument = ((dynamic)Manager("Vallalia.Kanzlei.DokumentManager")).CreateDokument(new System.IO.MemoryStream(Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(text)).ToArray()), dateiname, Guid.NewGuid(), jetzt,
                    (dynamic)Enum.Parse(LibraryType("Vallalia.DokumentHerkunft"), "Generiert"), 0L, (long)mandant.Id, (long)jahr.Id, 0L, dateiname, true, null, null);
                dynamic log = Activator.CreateInstance(LibraryType("Vallalia.Data.Faktura.Models.FibuUebergabeprotokoll"));
                log.ProtokollId = (long)dokument.Id;
                log.ProtokollDateiname = dateiname;
                log.Datum = jetzt;
                Execute("INSERT INTO online_fibu_protokoll (id, mandant_id, rechnung_ids, data) VALUES (@p0, @p1, @p2, @p3)", NextId(), (long)mandant.Id, gebucht.ToArray(), Serialize((object)log));
            }
            return result;
        }

        /// <summary>
        /// The invoice's postings, not yet calculated: one per revenue account, tax key, cost centre and cost unit of its lines'
        /// articles; null with the reasons in <paramref name="fehler"/> when it cannot be posted.
        /// </summary>
        private List<dynamic> Rechnungsbuchungen(dynamic mandant, dynamic rechnung, dynamic jahr, bool storno, List<string> fehler, string name)
        {
            var daten = rechnung.DbData;
            var datum = (DateTime)daten.Datum;
            if ((long)daten.PersonenkontoId == 0)
                fehler.Add(name + " hat kein Personenkonto.");
            if (datum < (DateTime)jahr.Beginndatum || datum > (DateTime)jahr.Endedatum)
                fehler.Add(name + ": das Rechnungsdatum liegt nicht im Wirtschaftsjahr.");
            var kontoArt = "ErloeskontoInland";
            if ((short)daten.GrundDreizehnB != 0)
                kontoArt = "ErloeskontoDreizehnB";
            else if ((long)daten.PersonenkontoId != 0)
            {
                var konto = ((dynamic)Manager("Vallalia.Rechnungswesen.PersonenkontenManager")).LoadPersonenkonto((long)daten.PersonenkontoId);
                konto.Auswertungsdatum = datum;
                var landId = konto.CurrentDaten != null ? (long)konto.CurrentDaten.LandId : 0L;
                var land = landId != 0 ? ((dynamic)Manager("DrariRia.LandManager")).LoadLand(landId) : null;
                if (land != null && (string)land.ISOCode2 != "DE")
                    kontoArt = (bool)land.EULand ? "ErloeskontoEG" : "ErloeskontoAusland";
            }
            var schluessel = (dynamic)Manager("Vallalia.Rechnungswesen.SteuerschluesselManager");
            var gruppen = new Dictionary<(long Konto, long Schluessel, long Kst, long Ktr), decimal>();
            var nummer = 0;
            foreach (var position in rechnung.Positionen)
            {
                nummer++;
                if ((bool)position.DbData.Geloescht)
                    continue;
                var artikel = (long)position.DbData.ArtikelId != 0 ? Load("online_artikel", (long)position.DbData.ArtikelId) : null;
                var artikelDaten = artikel != null ? ((dynamic)artikel).DbData : position.DbData.Artikel;
                var kontoId = artikelDaten != null ? (long)Property((object)artikelDaten, kontoArt + "Id") : 0L;
                var steuerschluesselId = artikelDaten != null ? (long)artikelDaten.SteuerschluesselId : 0L;
                // without an own account of the kind the group's, with the group's tax key (062 EditArtikelControl's rule)
                dynamic gruppe = kontoId == 0 && artikelDaten != null && (long)artikelDaten.ArtikelgruppeId != 0 ? Load("online_artikelgruppe", (long)artikelDaten.ArtikelgruppeId) : null;
                if (gruppe != null && (long)Property((object)gruppe, kontoArt + "Id") != 0)
                    (kontoId, steuerschluesselId) = ((long)Property((object)gruppe, kontoArt + "Id"), (long)gruppe.SteuerschluesselId);
                if (kontoId == 0)
                {
                    fehler.Add(name + ": die Position " + nummer + " (" + position.DbData.Bezeichnung + ") hat kein Erlöskonto (" + kontoArt + ").");
                    continue;
                }
                var key = (kontoId, steuerschluesselId, (long)artikelDaten.KostenstelleId, (long)artikelDaten.KostentraegerId);
                gruppen.TryGetValue(key, out var netto);
                gruppen[key] = netto + (decimal)position.Betrag;
            }
            if (gruppen.Count == 0 && fehler.Count == 0)
                fehler.Add(name + " hat keine Positionen.");
            if (fehler.Count > 0)
                return null;

            // the credit note the other way round, the reversal of each the other way again
            var haben = (bool)daten.Gutschrift != storno;
            var buchungen = new List<dynamic>();
            foreach (var gruppe in gruppen)
            {
                var satz = 0m;
                if (gruppe.Key.Schluessel != 0)
                    satz = (decimal?)schluessel.LoadSteuerschluessel(gruppe.Key.Schluessel)?.FindDatenWithPlanId(datum, (long)jahr.KontenplanId)?.Steuersatz ?? 0m;
                dynamic buchung = Activator.CreateInstance(LibraryType("Vallalia.Rechnungswesen.BuchungBilanz"));
                buchung.MandantId = (long)mandant.Id;
                buchung.WirtschaftsjahrId = (long)jahr.Id;
                buchung.Typ = (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungBilanzTypen"), "Finanzbuchhaltung");
                buchung.BetragTyp = (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungswertKennzeichen"), "JVZ");
                buchung.Ueberleitungsart = (dynamic)Enum.Parse(LibraryType("Vallalia.BuchungUeberleitungsarten"), "FIBU");
                buchung.Quelle = (dynamic)Enum.Parse(LibraryType("Vallalia.Buchungsquellen"), "FakturaOnline");
                buchung.SbExport = true;
                buchung.UStVAKorrekturZeitraumKorrektur = new List<int>();
                buchung.SollHaben = (dynamic)Enum.Parse(LibraryType("Vallalia.SollHabenKennzeichen"), haben ? "Haben" : "Soll");
                buchung.KontoId = (long)daten.PersonenkontoId;
                buchung.GKontoId = gruppe.Key.Konto;
                buchung.SteuerschluesselId = gruppe.Key.Schluessel;
                buchung.KostenstelleId = gruppe.Key.Kst;
                buchung.KostentraegerId = gruppe.Key.Ktr;
                buchung.Betrag = gruppe.Value + (decimal)LibraryType("Vallalia.Data.Faktura.Models.RechnungBase").GetMethod("GetSteuer").Invoke(null, new object[] { satz, gruppe.Value });
                buchung.Belegdatum = datum;
                buchung.Belegnummer = ((int)daten.Nummer).ToString(CultureInfo.InvariantCulture);
                buchung.Zusatztext = (storno ? "Storno Rechnung " : "Rechnung ") + daten.Nummer;
                buchungen.Add(buchung);
            }
            return buchungen;
        }
    }
}
