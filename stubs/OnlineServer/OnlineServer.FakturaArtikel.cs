// Stand-in for the online services server, the invoicing service's articles, units and settings (see OnlineServer.cs):
// the WebFaktura operations of 046 ArtikelRepository and FakturaRepository that 062's article list and dialog
// (ArtikelListControl, ArtikelstammDialog, EditArtikelControl, EditArtikelgruppeControl), unit master
// (MengenbezeichnungstammDialog), invoice position editor (EditRechnungspositionControl, AutoCompleteLoader) and
// settings (RuntimeEnvironment, SettingsDialog) reach. No manager of the tree keeps article groups, articles, units or
// the invoicing settings, so they are kept as the invoices are (the clients' objects in the binary formatter): groups in
// online_artikelgruppe, articles in online_artikel, units in online_mengenbezeichnung, without the objects they refer
// to (their ids stay); the settings in online_faktura_einstellung (the general ones per client, the user's per client
// and account, those of a fiscal year per year). The client's fiscal years are read through 033 WirtschaftsjahrManager,
// an article's revenue accounts and tax key through SachkontenManager and SteuerschluesselManager. A group removed
// takes its subgroups and their articles with it. The new-invoice licence check refuses (no licence).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private const string FakturaContract = "IFakturaService";

        private static readonly HashSet<string> FakturaArtikelOperations = new HashSet<string>
        {
            "LoadArtikelgruppen", "SaveArtikelgruppe", "RemoveArtikelgruppe", "FakturaArtikelgruppeBaseUpdateExisting", "IsArtikelgruppennummerVerfuegbar",
            "SaveArtikel", "RemoveArtikel", "IsArtikelnummerVerfuegbar", "FindArtikel", "SearchAutoCompleteArtikels", "LoadArtikelRequiredProperties",
            "ChangeArtikelart", "LoadMengenbezeichnungen", "SaveMengenbezeichnungen", "RemoveMengenbezeichnung",
            "GetUser", "LoadConfig", "SaveConfig", "SaveUserConfig", "LicenceCheckNewRechnung"
        };

        private bool _fakturaArtikelTables;

        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchFakturaArtikel(string account, string contract, string operation, XmlElement call)
        {
            if (contract != FakturaContract || !FakturaArtikelOperations.Contains(operation))
                return null;
            lock (_dataSync)
            {
                if (!_fakturaArtikelTables)
                {
                    Execute("CREATE TABLE IF NOT EXISTS online_artikelgruppe (id bigint PRIMARY KEY, mandant_id bigint NOT NULL, data bytea NOT NULL);"
                            + "CREATE TABLE IF NOT EXISTS online_mengenbezeichnung (id bigint PRIMARY KEY, mandant_id bigint NOT NULL, data bytea NOT NULL);"
                            + "CREATE TABLE IF NOT EXISTS online_faktura_einstellung (art text, mandant_id bigint, schluessel text, data bytea NOT NULL, PRIMARY KEY (art, mandant_id, schluessel));");
                    _fakturaArtikelTables = true;
                }
                long Long(string name) => XmlConvert.ToInt64(Arg(call, name));
                switch (operation)
                {
                    case "LoadArtikelgruppen":
                        return BoxResult(operation, Artikelgruppen(Long("mandantid")));
                    case "SaveArtikelgruppe":
                        return BoxResult(operation, SaveArtikelgruppe(Unbox(call, "artikelgruppeBase")));
                    case "FakturaArtikelgruppeBaseUpdateExisting":
                        foreach (dynamic daten in (IEnumerable)Unbox(call, "artikelgruppen"))
                            if ((long)daten.Id != 0)
                                SaveArtikelgruppe(daten);
                        return EmptyResult(operation);
                    case "IsArtikelgruppennummerVerfuegbar":
                    {
                        dynamic gruppe = Unbox(call, "artikelgruppeBase");
                        var frei = !Gruppendaten(Long("mandantid")).Any(d => (string)d.Nummer == (string)gruppe.Nummer && (long)d.Id != (long)gruppe.Id);
                        return Result(operation, frei ? "true" : "false");
                    }
                    case "RemoveArtikelgruppe":
                    {
                        dynamic gruppe = Unbox(call, "artikelgruppe");
                        var daten = Gruppendaten((long)gruppe.DbData.MandantId);
                        var ids = new HashSet<long> { (long)gruppe.Id };
                        for (var anzahl = 0; anzahl != ids.Count;)
                        {
                            anzahl = ids.Count;
                            foreach (var d in daten.Where(d => ids.Contains((long)d.ParentId)))
                                ids.Add((long)d.Id);
                        }
                        foreach (var artikel in Artikel((long)gruppe.DbData.MandantId).Where(a => ids.Contains((long)a.DbData.ArtikelgruppeId)))
                            Execute("DELETE FROM online_artikel WHERE id = @p0", (long)artikel.DbData.Id);
                        Execute("DELETE FROM online_artikelgruppe WHERE id = ANY(@p0)", ids.ToArray());
                        return EmptyResult(operation);
                    }
                    case "SaveArtikel":
                        return BoxResult(operation, SaveArtikel(Unbox(call, "artikelBase")));
                    case "RemoveArtikel":
                        Execute("DELETE FROM online_artikel WHERE id = @p0", (long)((dynamic)Unbox(call, "artikelBase")).DbData.Id);
                        return EmptyResult(operation);
                    case "IsArtikelnummerVerfuegbar":
                    {
                        dynamic artikel = Unbox(call, "artikelBase");
                        var frei = !Artikel(Long("firmaId")).Any(a => (string)a.DbData.Nummer == (string)artikel.DbData.Nummer && (long)a.DbData.Id != (long)artikel.DbData.Id);
                        return Result(operation, frei ? "true" : "false");
                    }
                    case "FindArtikel":
                    {
                        var artikel = Artikel(Long("firmaId")).FirstOrDefault(a => (string)a.DbData.Nummer == Arg(call, "artikelnummer"));
                        return BoxResult(operation, artikel == null ? null : MitEigenschaften(artikel));
                    }
                    case "SearchAutoCompleteArtikels":
                    {
                        // number → "number name" of the client's articles whose number or name holds the text (case ignored)
                        var text = Arg(call, "searchTxt") ?? "";
                        var treffer = new Dictionary<string, string>();
                        foreach (var artikel in Artikel(Long("mandantid")).OrderBy(a => (string)a.DbData.Nummer, StringComparer.Ordinal))
                            if (((string)artikel.DbData.Nummer ?? "").IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0
                                || ((string)artikel.DbData.Bezeichnung ?? "").IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                                treffer[(string)artikel.DbData.Nummer] = artikel.DbData.Nummer + " " + artikel.DbData.Bezeichnung;
                        return BoxResult(operation, treffer);
                    }
                    case "LoadArtikelRequiredProperties":
                        return BoxResult(operation, MitEigenschaften(Unbox(call, "artikelBase")));
                    case "ChangeArtikelart":
                        return BoxResult(operation, ChangeArtikelart(Unbox(call, "artikel"), Arg(call, "newArtikelart")));
                    case "LoadMengenbezeichnungen":
                        return BoxResult(operation, TypedList(LibraryType("DrariRia.FakturaMengenbezeichnung"),
                            Rows("SELECT data FROM online_mengenbezeichnung WHERE mandant_id = @p0 ORDER BY id", Long("firmaId")).Select(r => Deserialize((byte[])r[0]))));
                    case "SaveMengenbezeichnungen":
                    {
                        dynamic mengenbezeichnung = Unbox(call, "mengenbezeichnung");
                        if ((long)mengenbezeichnung.Id == 0)
                            Set(mengenbezeichnung, "Id", NextId());
                        mengenbezeichnung.Changed = false;
                        dynamic kopie = Deserialize(Serialize((object)mengenbezeichnung));
                        var mandantId = (long)kopie.MandantId;
                        kopie.Mandant = null;
                        kopie.MandantId = mandantId;
                        kopie.Changed = false;
                        Execute("INSERT INTO online_mengenbezeichnung (id, mandant_id, data) VALUES (@p0, @p1, @p2) ON CONFLICT (id) DO UPDATE SET mandant_id = EXCLUDED.mandant_id, data = EXCLUDED.data",
                                (long)kopie.Id, mandantId, Serialize((object)kopie));
                        return BoxResult(operation, (object)mengenbezeichnung);
                    }
                    case "RemoveMengenbezeichnung":
                    {
                        dynamic mengenbezeichnung = Unbox(call, "mengenbezeichnung");
                        Execute("DELETE FROM online_mengenbezeichnung WHERE id = @p0", (long)mengenbezeichnung.Id);
                        return BoxResult(operation, (object)mengenbezeichnung);
                    }
                    case "GetUser":
                        return Result(operation, Escape(account));
                    case "LoadConfig":
                        return BoxResult(operation, Einstellungen(Unbox(call, "mandant"), Arg(call, "user")));
                    case "SaveConfig":
                    {
                        dynamic ini = Unbox(call, "ini");
                        var mandantId = (long)ini.Mandant.Id;
                        ini.AllgemeineEinstellungen.Changed = false;
                        SaveEinstellung("Allgemein", mandantId, "", ini.AllgemeineEinstellungen);
                        foreach (var jahr in ini.WjBezogeneEinstellungen)
                        {
                            dynamic daten = Deserialize(Serialize((object)jahr.DbData));
                            var jahrId = (long)daten.WirtschaftsjahrId;
                            if ((long)daten.Id == 0)
                                Set(daten, "Id", NextId());
                            daten.Wirtschaftsjahr = null;
                            daten.WirtschaftsjahrId = jahrId;
                            daten.Changed = false;
                            SaveEinstellung("Wirtschaftsjahr", mandantId, XmlConvert.ToString(jahrId), daten);
                        }
                        return BoxResult(operation, Einstellungen(ini.Mandant, account));
                    }
                    case "SaveUserConfig":
                    {
                        dynamic einstellungen = Unbox(call, "userConfig");
                        einstellungen.Changed = false;
                        SaveEinstellung("Benutzer", Long("mandantId"), account, einstellungen);
                        return EmptyResult(operation);
                    }
                    default:
                        // LicenceCheckNewRechnung: no licence, as the service's empty licence answers
                        return Result(operation, "NoLicenses");
                }
            }
        }

        /// <summary>The client's groups as a tree (its main groups), each with its articles, as stored (unchanged); articles of no group in a group with id 0.</summary>
        private object Artikelgruppen(long mandantId)
        {
            var daten = Gruppendaten(mandantId);
            var gruppeType = LibraryType("Vallalia.Data.Faktura.Models.Artikelgruppe");
            var gruppen = new Dictionary<long, object>();
            object Gruppe(object gruppendaten)
            {
                dynamic data = gruppendaten;
                if (gruppen.TryGetValue((long)data.Id, out var vorhanden))
                    return vorhanden;
                var elternDaten = daten.FirstOrDefault(d => (long)d.Id == (long)data.ParentId);
                dynamic eltern = elternDaten != null ? Gruppe((object)elternDaten) : null;
                var gruppe = Activator.CreateInstance(gruppeType, (object)data, null, (object)eltern);
                data.Changed = false;
                gruppen[(long)data.Id] = gruppe;
                eltern?.Childs.Add((dynamic)gruppe);
                return gruppe;
            }
            var wurzeln = daten.Select(d => (dynamic)Gruppe((object)d)).Where(g => g.Parent == null).ToList();
            foreach (var artikel in Artikel(mandantId))
            {
                if (!gruppen.TryGetValue((long)artikel.DbData.ArtikelgruppeId, out var gruppe))
                {
                    if (!gruppen.TryGetValue(0, out gruppe))
                    {
                        dynamic ohne = Activator.CreateInstance(LibraryType("DrariRia.FakturaArtikelgruppeBase"));
                        ohne.MandantId = mandantId;
                        ohne.Bezeichnung = "Ohne Artikelgruppe";
                        gruppen[0] = gruppe = Activator.CreateInstance(gruppeType, (object)ohne, null, null);
                        wurzeln.Add(gruppe);
                    }
                }
                ((dynamic)gruppe).Add(artikel);
                artikel.DbData.Changed = false;
            }
            return TypedList(gruppeType, wurzeln);
        }

        /// <summary>The stored data of the client's groups.</summary>
        private List<dynamic> Gruppendaten(long mandantId) =>
            Rows("SELECT data FROM online_artikelgruppe WHERE mandant_id = @p0 ORDER BY id", mandantId).Select(r => (dynamic)Deserialize((byte[])r[0])).ToList();

        /// <summary>The client's stored articles.</summary>
        private List<dynamic> Artikel(long mandantId) =>
            Rows("SELECT data FROM online_artikel ORDER BY id").Select(r => (dynamic)Deserialize((byte[])r[0])).Where(a => (long)a.DbData.MandantId == mandantId).ToList();

        /// <summary>Stores a group's data (a new one gets the next id), without its parent and client; returns it saved.</summary>
        private object SaveArtikelgruppe(dynamic daten)
        {
            if ((long)daten.Id == 0)
                Set(daten, "Id", NextId());
            daten.Changed = false;
            dynamic kopie = Deserialize(Serialize((object)daten));
            var parentId = (long)kopie.ParentId;
            var mandantId = (long)kopie.MandantId;
            kopie.Parent = null;
            kopie.ParentId = parentId;
            kopie.Mandant = null;
            kopie.MandantId = mandantId;
            kopie.Changed = false;
            Execute("INSERT INTO online_artikelgruppe (id, mandant_id, data) VALUES (@p0, @p1, @p2) ON CONFLICT (id) DO UPDATE SET mandant_id = EXCLUDED.mandant_id, data = EXCLUDED.data",
                    (long)kopie.Id, mandantId, Serialize((object)kopie));
            return daten;
        }

        /// <summary>Stores an article (a new one gets the next id), without its group; returns it saved.</summary>
        private object SaveArtikel(dynamic artikel)
        {
            if ((long)artikel.DbData.Id == 0)
                Set(artikel.DbData, "Id", NextId());
            artikel.DbData.Changed = false;
            if (((object)artikel).GetType().GetProperty("Artikelpreise")?.GetValue((object)artikel) is IEnumerable preise)
                foreach (dynamic preis in preise)
                    preis.DbData.Changed = false;
            dynamic kopie = Deserialize(Serialize((object)artikel));
            var gruppeId = (long)kopie.DbData.ArtikelgruppeId;
            kopie.RemoveFromArtikelgruppe();
            kopie.DbData.Artikelgruppe = null;
            kopie.DbData.ArtikelgruppeId = gruppeId;
            kopie.DbData.Changed = false;
            Execute("INSERT INTO online_artikel (id, data) VALUES (@p0, @p1) ON CONFLICT (id) DO UPDATE SET data = EXCLUDED.data", (long)kopie.DbData.Id, Serialize((object)kopie));
            return artikel;
        }

        /// <summary>The article with what its data refer to: unit, revenue accounts, tax key and group (with its tax key).</summary>
        private object MitEigenschaften(dynamic artikel)
        {
            var daten = artikel.DbData;
            if ((long)daten.MengenbezeichnungId != 0)
                daten.Mengenbezeichnung = (dynamic)Rows("SELECT data FROM online_mengenbezeichnung WHERE id = @p0", (long)daten.MengenbezeichnungId)
                    .Select(r => Deserialize((byte[])r[0])).FirstOrDefault();
            var konten = (dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager");
            foreach (var konto in new[] { "ErloeskontoInland", "ErloeskontoEG", "ErloeskontoAusland", "ErloeskontoDreizehnB" })
            {
                var id = (long)Property((object)daten, konto + "Id");
                if (id != 0)
                    Set((object)daten, konto, (object)konten.LoadSachkonto(id));
            }
            if ((long)daten.SteuerschluesselId != 0)
                daten.Steuerschluessel = ((dynamic)Manager("Vallalia.Rechnungswesen.SteuerschluesselManager")).LoadSteuerschluessel((long)daten.SteuerschluesselId);
            // its group as the article list gives it, with the group's tax key (the article's when it has no account of its own)
            if (daten.Artikelgruppe == null && (long)daten.ArtikelgruppeId != 0)
                daten.Artikelgruppe = (dynamic)Load("online_artikelgruppe", (long)daten.ArtikelgruppeId);
            if (daten.Artikelgruppe != null && (long)daten.Artikelgruppe.SteuerschluesselId != 0)
            {
                daten.Artikelgruppe.Steuerschluessel = ((dynamic)Manager("Vallalia.Rechnungswesen.SteuerschluesselManager")).LoadSteuerschluessel((long)daten.Artikelgruppe.SteuerschluesselId);
                daten.Artikelgruppe.Changed = false;
            }
            daten.Changed = false;
            return artikel;
        }

        /// <summary>The article in the type of the new kind (units, texts, time fees), with its data and group.</summary>
        private object ChangeArtikelart(dynamic artikel, string art)
        {
            var typ = art == "Einheit" ? "EinheitArtikel" : art == "Text" ? "TextArtikel" : art == "Zeit" ? "Zeitgebuehr"
                : throw new NotSupportedException("Die Artikelart " + art + " wird nicht unterstützt.");
            var daten = artikel.DbData;
            daten.Art = (dynamic)Enum.Parse(LibraryType("Vallalia.ArtikelArt"), art);
            var neu = Activator.CreateInstance(LibraryType("Vallalia.Data.Faktura.Models." + typ), (object)daten);
            neu.GetType().GetProperty("Artikelgruppe").SetValue(neu, Property((object)artikel, "Artikelgruppe"));
            return neu;
        }

        /// <summary>The client's settings: the general ones, the user's and those of each of its fiscal years (stored or new).</summary>
        private object Einstellungen(dynamic mandant, string user)
        {
            var mandantId = (long)mandant.Id;
            dynamic ini = Activator.CreateInstance(LibraryType("Vallalia.Data.Faktura.Models.Ini"));
            ini.Mandant = mandant;
            ini.AllgemeineEinstellungen = (dynamic)(Einstellung("Allgemein", mandantId, "")
                                                   ?? Activator.CreateInstance(LibraryType("Vallalia.Data.Faktura.Models.AllgemeineEinstellungen")));
            ini.UserBezogeneEinstellungen = (dynamic)(Einstellung("Benutzer", mandantId, user ?? "")
                                                     ?? Activator.CreateInstance(LibraryType("Vallalia.Data.Faktura.Models.UserBezogeneEinstellungen")));
            var jahre = (IDictionary)((dynamic)Manager("DrariRia.WirtschaftsjahrManager")).LoadMandantWirtschaftsjahre(mandantId, false);
            foreach (var jahr in jahre.Values.Cast<dynamic>().OrderBy(j => (DateTime)j.Beginndatum))
            {
                dynamic daten = Einstellung("Wirtschaftsjahr", mandantId, XmlConvert.ToString((long)jahr.Id))
                                ?? Activator.CreateInstance(LibraryType("Vallalia.Warenwirtschaft.FakturaWjBezogeneEinstellung"));
                daten.Wirtschaftsjahr = jahr;
                daten.Changed = false;
                ini.WjBezogeneEinstellungen.Add((dynamic)Activator.CreateInstance(LibraryType("Vallalia.Data.Faktura.Models.WjBezogeneEinstellung"), (object)daten));
            }
            return ini;
        }

        private object Einstellung(string art, long mandantId, string schluessel)
        {
            var bytes = (byte[])Scalar("SELECT data FROM online_faktura_einstellung WHERE art = @p0 AND mandant_id = @p1 AND schluessel = @p2", art, mandantId, schluessel);
            return bytes != null ? Deserialize(bytes) : null;
        }

        private void SaveEinstellung(string art, long mandantId, string schluessel, object einstellung)
        {
            Execute("INSERT INTO online_faktura_einstellung (art, mandant_id, schluessel, data) VALUES (@p0, @p1, @p2, @p3) "
                    + "ON CONFLICT (art, mandant_id, schluessel) DO UPDATE SET data = EXCLUDED.data", art, mandantId, schluessel, Serialize(einstellung));
        }
    }
}
