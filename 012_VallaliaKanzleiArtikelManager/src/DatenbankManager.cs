/*
 * Loads and saves articles and the records that hang off them, first reading matching row ids with
 * SQL and then passing those ids to each entity's manager (LoadList, InsertNew, UpdateExisting,
 * RemoveExisting). Most queries keep only rows created by StandardFirmaId when that id is above
 * zero. Main groups, groups and Fachbereiche are cached in three lazily filled dictionaries that
 * last as long as the instance, and the article loaders use them to link each Artikel to its
 * Gruppe and Fachbereich. The article loaders also attach sale prices, stock rows and, depending
 * on the overload, attachments and person-specific prices, then clear Changed so the Save methods
 * do not treat freshly loaded objects as edited. The last part covers customer search in the
 * wakrikunde table, person-specific prices and available stock computed from stock movements.
 */
using Vallalia.Connector;
using Vallalia.Data;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
using System.Threading;

namespace Vallalia.Kanzlei.ArtikelManager
{
    /// <summary>
    /// Facade over the per-entity managers reached through GetManager and Pool. The caches below
    /// are filled on first use and never cleared, so rows added or deleted in the database after
    /// the first load are not seen by the same instance.
    /// </summary>
    public class DatenbankManager : ArtikelBaseManager
    {
        /// <summary>
        /// Only forwards its argument to ArtikelBaseManager. The caches start as null and are built
        /// on first access.
        /// </summary>
        public DatenbankManager(string vallaliaLw)
          : base(vallaliaLw)
        {
        }

        /// <summary>
        /// Pool-based constructor, also with empty caches; the Pool property used below comes from
        /// the base class.
        /// </summary>
        public DatenbankManager(Vallalia.ManagerPool pool)
          : base(pool)
        {
        }

        /// <summary>
        /// Cache of main groups (artikelgruppe rows with no hauptgruppeid), keyed by id. Null means
        /// not loaded yet, while an empty dictionary means loaded and empty.
        /// </summary>
        private Dictionary<long, Hauptgruppe> hauptgruppen;
        /// <summary>
        /// Cache of subgroups (artikelgruppe rows with a hauptgruppeid), keyed by id, each already
        /// linked to its Hauptgruppe.
        /// </summary>
        private Dictionary<long, Gruppe> gruppen;
        /// <summary>
        /// Cache of Fachbereiche keyed by id, which also holds an extra empty entry under key 0.
        /// </summary>
        private Dictionary<long, DrariRia.Fachbereiche> fachbereiche;

        /// <summary>
        /// Lazy accessor, so LoadGruppen can look up a main group without callers having to load
        /// main groups first.
        /// </summary>
        private Dictionary<long, Hauptgruppe> Hauptgruppen
        {
            get
            {
                // LoadHauptgruppen fills the field itself, so assigning its result again here
                // stores the same instance.
                if (this.hauptgruppen == null)
                    this.hauptgruppen = this.LoadHauptgruppen();
                return this.hauptgruppen;
            }
        }

        /// <summary>
        /// Lazy accessor used by the article loaders to resolve Artikel.GruppeId.
        /// </summary>
        private Dictionary<long, Gruppe> Gruppen
        {
            get
            {
                if (this.gruppen == null)
                    this.gruppen = this.LoadGruppen();
                return this.gruppen;
            }
        }

        /// <summary>
        /// Lazy accessor used by the article loaders to resolve Artikel.FachbereichId, including id
        /// 0 through the placeholder entry that LoadFachbereiche adds.
        /// </summary>
        private Dictionary<long, DrariRia.Fachbereiche> Fachbereiche
        {
            get
            {
                if (this.fachbereiche == null)
                    this.fachbereiche = this.LoadFachbereiche();
                return this.fachbereiche;
            }
        }

        /// <summary>
        /// Public, but it returns the cache when one already exists, so calling it directly and
        /// going through the Hauptgruppen property give the same dictionary, and a second call
        /// issues no query.
        /// </summary>
        public Dictionary<long, Hauptgruppe> LoadHauptgruppen()
        {
            if (this.hauptgruppen != null)
                return this.hauptgruppen;
            List<long> idList = new List<long>();
            string str = string.Empty;
            long standardFirmaId = this.StandardFirmaId;
            // When a standard firm is set, only rows that firm created are read; for zero or a
            // negative id, rows of every firm are read. Most queries in this class switch the same
            // way.
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelgruppe WHERE geloescht = FALSE AND hauptgruppeid IS NULL AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelgruppe WHERE geloescht = FALSE AND hauptgruppeid IS NULL";
            // First step: collect only the ids; the full objects are built afterwards by the group
            // manager in a single LoadList call.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            // An empty dictionary is cached when no ids come back, so later calls return it
            // without querying again.
            this.hauptgruppen = new Dictionary<long, Hauptgruppe>(idList.Count);
            if (idList.Count > 0)
            {
                ArtikelGruppeManager manager = this.GetManager(typeof(ArtikelGruppe)) as ArtikelGruppeManager;
                // The result of LoadList replaces the pre-sized empty dictionary, and that
                // returned dictionary becomes the cache.
                this.hauptgruppen = manager.LoadList<Hauptgruppe>((IEnumerable<long>)idList, (Vallalia.InstanceCreatedDelegate<Hauptgruppe>)null, false);
            }
            return this.hauptgruppen;
        }

        /// <summary>
        /// Loads the subgroups and links each one to its main group. Reading this.Hauptgruppen
        /// inside the loop loads the main groups first if they are not cached yet.
        /// </summary>
        public Dictionary<long, Gruppe> LoadGruppen()
        {
            if (this.gruppen != null)
                return this.gruppen;
            List<long> idList = new List<long>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelgruppe WHERE geloescht = FALSE AND hauptgruppeid IS NOT NULL AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelgruppe WHERE geloescht = FALSE AND hauptgruppeid IS NOT NULL";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            this.gruppen = new Dictionary<long, Gruppe>(idList.Count);
            if (idList.Count > 0)
            {
                ArtikelGruppeManager manager = this.GetManager(typeof(ArtikelGruppe)) as ArtikelGruppeManager;
                this.gruppen = manager.LoadList<Gruppe>((IEnumerable<long>)idList, (Vallalia.InstanceCreatedDelegate<Gruppe>)null, false);
                // Every subgroup's HauptgruppeId must be a key of Hauptgruppen, because the
                // indexer throws when it is not. A main group is missing, for example, when it was
                // deleted or, with a standard firm set, created by another firm.
                foreach (Gruppe gruppe in this.gruppen.Values)
                {
                    // Changed is cleared after the link is set, so loading alone never causes
                    // SaveGruppe to write the group back.
                    gruppe.Hauptgruppe = (ArtikelGruppe)this.Hauptgruppen[gruppe.HauptgruppeId];
                    ((Vallalia.BaseObject)gruppe).Changed = false;
                }
            }
            return this.gruppen;
        }

        /// <summary>
        /// Unlike the group loaders, this query has no firm filter, so Fachbereiche of all firms
        /// are read.
        /// </summary>
        public Dictionary<long, DrariRia.Fachbereiche> LoadFachbereiche()
        {
            if (this.fachbereiche != null)
                return this.fachbereiche;
            List<long> idList = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, "SELECT id FROM fachbereiche WHERE geloescht = FALSE"))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            this.fachbereiche = new Dictionary<long, DrariRia.Fachbereiche>(idList.Count);
            if (idList.Count > 0)
            {
                FachbereichManager manager = this.GetManager<FachbereichManager>();
                this.fachbereiche = ((FachbereicheManager)manager).LoadList((IEnumerable<long>)idList, false);
            }
            // Adds an empty Fachbereiche under key 0, so an article with FachbereichId 0 resolves
            // to this placeholder in the loaders below instead of failing the indexer lookup. Add
            // throws if a row with id 0 has already been loaded.
            this.fachbereiche.Add(0L, new DrariRia.Fachbereiche());
            return this.fachbereiche;
        }

        /// <summary>
        /// Loads every attachment link of the firm, not just those of one article.
        /// LoadArtikel(List&lt;long&gt;, bool) then picks each article's links out of this
        /// dictionary by ArtikelId.
        /// </summary>
        private Dictionary<long, Anlage> LoadAnlagen()
        {
            List<long> idList = new List<long>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelanlage WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelanlage WHERE geloescht = FALSE";
            Dictionary<long, Anlage> dictionary;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            dictionary = new Dictionary<long, Anlage>(idList.Count);
            if (idList.Count > 0)
            {
                ArtikelAnlageManager manager = this.GetManager(typeof(ArtikelAnlage)) as ArtikelAnlageManager;
                // The cast repeats the type already produced by the as-cast above; the call is the
                // same.
                dictionary = ((ArtikelAnlageManager)manager).LoadList<Anlage>((IEnumerable<long>)idList, (Vallalia.InstanceCreatedDelegate<Anlage>)null, false);
                // Collects the document ids so that all documents are fetched with one
                // DokBaseManager.LoadList call rather than one call per attachment.
                List<long> anlageIds = new List<long>();
                foreach (Anlage anlage in dictionary.Values)
                    anlageIds.Add(anlage.AnlageId);
                DokBaseManager dokManager = this.GetManager(typeof(DokBase)) as DokBaseManager;
                Dictionary<long, DokBase> dokumente = dokManager.LoadList((IEnumerable<long>)anlageIds);
                // Every AnlageId has to be present in the loaded documents, because the indexer
                // throws otherwise.
                foreach (Anlage anlage in dictionary.Values)
                    anlage.Anlage = dokumente[anlage.AnlageId];
            }
            return dictionary;
        }

        /// <summary>
        /// Loads every sale-price row of the firm together with its price group. The bulk
        /// LoadArtikel overloads call it once and then split the rows by ArtikelId.
        /// </summary>
        private Dictionary<long, ArtikelVerkaufspreise> LoadVerkaufspreise()
        {
            List<long> idList = new List<long>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelverkaufspreise WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelverkaufspreise WHERE geloescht = FALSE";
            Dictionary<long, ArtikelVerkaufspreise> dictionary;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            dictionary = new Dictionary<long, ArtikelVerkaufspreise>(idList.Count);
            if (idList.Count > 0)
            {
                ArtikelVerkaufspreiseManager manager = this.GetManager(typeof(ArtikelVerkaufspreise)) as ArtikelVerkaufspreiseManager;
                dictionary = manager.LoadList((IEnumerable<long>)idList, false);
                // One LoadPreisgruppe call per price row; the second argument is passed as true,
                // as it is in LoadVerkaufspreise(ArtikelBase).
                foreach (ArtikelVerkaufspreise verkaufspreise in dictionary.Values)
                    manager.LoadPreisgruppe(verkaufspreise, true);
            }
            return dictionary;
        }

        /// <summary>
        /// Returns the person-specific prices of one article keyed by PersonId rather than by row
        /// id.
        /// </summary>
        private Dictionary<long, ArtikelPersonVerkaufspreis> LoadPersonenbezogeneVerkaufspreise(long artikelId)
        {
            Dictionary<long, ArtikelPersonVerkaufspreis> result = new Dictionary<long, ArtikelPersonVerkaufspreis>();
            List<long> idList = new List<long>();
            string str = string.Empty;
            // With a standard firm set, the query adds the firm filter to the article filter;
            // otherwise it filters only by article. Either way, deleted rows are skipped.
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelpersonverkaufspreis WHERE geloescht = FALSE AND artikelid = " + artikelId.ToString() + " AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelpersonverkaufspreis WHERE artikelid = " + artikelId.ToString() + " AND geloescht = FALSE";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            if (idList.Count > 0)
            {
                foreach (ArtikelPersonVerkaufspreis verkaufspreis in this.Pool.GetManager<ArtikelPersonVerkaufspreisManager>().LoadList((IEnumerable<long>)idList).Values)
                {
                    // When one person has several price rows, the first one in the enumeration
                    // order of the manager's result is kept and the rest are dropped.
                    if (!result.ContainsKey(verkaufspreis.PersonId))
                        result.Add(verkaufspreis.PersonId, verkaufspreis);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the article ids that have a non-deleted sale price in the given price group. An
        /// article with several such rows appears once per row, because no DISTINCT or dedupe is
        /// applied.
        /// </summary>
        public List<long> FindArtikelWithPreisgruppeId(long preisgruppeId)
        {
            // Ids below 1 are rejected up front with an ArgumentException that carries the
            // parameter name.
            if (preisgruppeId < 1L)
                throw new ArgumentException(nameof(preisgruppeId));
            List<long> idList = new List<long>();
            string str = string.Empty;
            long standardFirmaId = this.StandardFirmaId;
            if (this.StandardFirmaId > 0L)
                str = "SELECT artikelid FROM artikelverkaufspreise WHERE preisgruppeid = " + preisgruppeId.ToString() + " AND geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT artikelid FROM artikelverkaufspreise WHERE preisgruppeid = " + preisgruppeId.ToString() + " AND geloescht = FALSE";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            return idList;
        }

        /// <summary>
        /// Per-article variant of the private LoadVerkaufspreise(): the same queries and price
        /// group loading, with an extra artikelid condition.
        /// </summary>
        public Dictionary<long, ArtikelVerkaufspreise> LoadVerkaufspreise(ArtikelBase artikel)
        {
            List<long> idList = new List<long>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelverkaufspreise WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString() + " AND artikelid = " + ((Vallalia.BaseObject)artikel).Id.ToString();
            else
                str = "SELECT id FROM artikelverkaufspreise WHERE geloescht = FALSE AND artikelid = " + ((Vallalia.BaseObject)artikel).Id.ToString();
            Dictionary<long, ArtikelVerkaufspreise> dictionary;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            dictionary = new Dictionary<long, ArtikelVerkaufspreise>(idList.Count);
            if (idList.Count > 0)
            {
                ArtikelVerkaufspreiseManager manager = this.GetManager(typeof(ArtikelVerkaufspreise)) as ArtikelVerkaufspreiseManager;
                dictionary = manager.LoadList((IEnumerable<long>)idList, false);
                foreach (ArtikelVerkaufspreise verkaufspreise in dictionary.Values)
                    manager.LoadPreisgruppe(verkaufspreise, true);
            }
            return dictionary;
        }

        /// <summary>
        /// Public variant that also loads the Person of each stock row, with one LoadPerson call
        /// per row after the bulk load.
        /// </summary>
        public Dictionary<long, ArtikelBestand> LoadBestaende(ArtikelBase artikel)
        {
            Dictionary<long, ArtikelBestand> dictionary = this.LoadBestaende(((Vallalia.BaseObject)artikel).Id);
            ArtikelBestandManager manager = this.Pool.GetManager<ArtikelBestandManager>();
            foreach (ArtikelBestand artikelBestand in dictionary.Values)
                manager.LoadPerson(artikelBestand, true);
            return dictionary;
        }

        /// <summary>
        /// Loads the stock rows of one article without their persons. GetVerfuegbarenBestand only
        /// needs the quantities and transfer kinds, so it calls this overload.
        /// </summary>
        private Dictionary<long, ArtikelBestand> LoadBestaende(long artikelId)
        {
            List<long> idList = new List<long>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelbestand WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString() + " AND artikelid = " + artikelId.ToString();
            else
                str = "SELECT id FROM artikelbestand WHERE geloescht = FALSE AND artikelid = " + artikelId.ToString();
            Dictionary<long, ArtikelBestand> dictionary;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            dictionary = new Dictionary<long, ArtikelBestand>(idList.Count);
            if (idList.Count > 0)
                dictionary = this.Pool.GetManager<ArtikelBestandManager>().LoadList((IEnumerable<long>)idList, false);
            return dictionary;
        }

        /// <summary>
        /// Runs one stock query per call. Rows are summed by transfer kind into four totals, and
        /// the names of the locals are kept as they are in the code.
        /// </summary>
        public int GetVerfuegbarenBestand(long artikelid)
        {
            Dictionary<long, ArtikelBestand> dictionary = this.LoadBestaende(artikelid);
            int mengeKeine = 0;
            int mengeNachUmbuchung = 0;
            int mengeZiel = 0;
            int mengeVon = 0;
            foreach (ArtikelBestand artikelBestand in dictionary.Values)
            {
                // Every case ends with continue, which moves straight on to the next stock row.
                // Transfer kinds other than these four add nothing to the result.
                switch (artikelBestand.BestandTransfer)
                {
                    case ArtikelBestandTransfer.KundeAbgang:
                        mengeVon += artikelBestand.Menge;
                        continue;
                    case ArtikelBestandTransfer.KundeZugang:
                        mengeZiel += artikelBestand.Menge;
                        continue;
                    case ArtikelBestandTransfer.LieferantAbgang:
                        mengeNachUmbuchung += artikelBestand.Menge;
                        continue;
                    case ArtikelBestandTransfer.LieferantZugang:
                        mengeKeine += artikelBestand.Menge;
                        continue;
                    default:
                        continue;
                }
            }
            // Available stock is supplier receipts minus supplier issues, minus what is still out
            // with customers (issued minus returned), as Artikel.VerfuegbarerBestand counts it.
            // Example: LieferantZugang 10, LieferantAbgang 2, KundeAbgang 5, KundeZugang 3 gives
            // 10 - 2 - (5 - 3) = 6. An article with no stock rows returns 0.
            return mengeKeine - mengeNachUmbuchung - (mengeVon - mengeZiel);
        }

        /// <summary>
        /// Duplicate ids in the input are computed only once. Each distinct id costs its own stock
        /// query plus a LoadList call, so the cost grows with the number of articles.
        /// </summary>
        public Dictionary<long, int> LoadVerfuegbareBestaende(IEnumerable<long> artikelIds)
        {
            Dictionary<long, int> result = new Dictionary<long, int>();
            foreach (long artikelId in artikelIds)
            {
                if (!result.ContainsKey(artikelId))
                {
                    int verfuegbarenBestand = this.GetVerfuegbarenBestand(artikelId);
                    result.Add(artikelId, verfuegbarenBestand);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the non-archived articles whose number, read as an integer, is at least loadfrom.
        /// For example, loadfrom 500 keeps numbers 500 and 1200 and skips 499.
        /// </summary>
        public Dictionary<long, Artikel> LoadArtikel(int loadfrom, bool loadPersonbezogeneVks)
        {
            List<long> idList = new List<long>();
            string str = string.Empty;
            // The :: operator is PostgreSQL cast syntax, so nummer has to be convertible to an
            // integer for every row the filter reaches. The quoted loadfrom value is then compared
            // as a number.
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelbase WHERE archivid IS NULL AND geloescht = FALSE AND nummer::integer >= '" + loadfrom.ToString() + "' AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelbase WHERE archivid IS NULL AND nummer::integer >= '" + loadfrom.ToString() + "' AND geloescht = FALSE";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            return this.LoadArtikel(idList, loadPersonbezogeneVks);
        }

        /// <summary>
        /// Same as the overload above without the number bound: every non-archived, non-deleted
        /// article of the firm, or of all firms when no standard firm is set.
        /// </summary>
        public Dictionary<long, Artikel> LoadArtikel(bool loadPersonbezogeneVks)
        {
            List<long> idList = new List<long>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelbase WHERE archivid IS NULL AND geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelbase WHERE archivid IS NULL AND geloescht = FALSE";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            return this.LoadArtikel(idList, loadPersonbezogeneVks);
        }

        /// <summary>
        /// Fully wires each loaded article: group, attachments, sale prices, the person-price flag,
        /// optionally person prices, stock, predecessor and Fachbereich. Returns an empty
        /// dictionary when the id list is empty.
        /// </summary>
        public Dictionary<long, Artikel> LoadArtikel(List<long> ids, bool loadPersonbezogeneVks)
        {
            Dictionary<long, Artikel> result = new Dictionary<long, Artikel>(ids.Count);
            if (ids.Count > 0)
            {
                ArtikelBaseManager artikelManager = this.GetManager(typeof(ArtikelBase)) as ArtikelBaseManager;
                result = artikelManager.LoadList<Artikel>((IEnumerable<long>)ids, (Vallalia.InstanceCreatedDelegate<Artikel>)null, false);
                ArtikelBestandManager bestandManager = this.Pool.GetManager<ArtikelBestandManager>();
                // Attachments and sale prices are loaded once for the whole firm and then filtered
                // per article in memory. Each article therefore scans both complete collections.
                Dictionary<long, Anlage> anlagen = this.LoadAnlagen();
                Dictionary<long, ArtikelVerkaufspreise> verkaufspreise = this.LoadVerkaufspreise();
                foreach (Artikel artikel in result.Values)
                {
                    // GruppeId must be a key of the cached subgroups; an article assigned directly
                    // to a main group, or to a group missing from the cache, makes the indexer
                    // throw.
                    artikel.Gruppe = (ArtikelGruppe)this.Gruppen[artikel.GruppeId];
                    List<Anlage> anlageList = new List<Anlage>();
                    foreach (Anlage anlage in anlagen.Values)
                    {
                        if (anlage.ArtikelId == ((Vallalia.BaseObject)artikel).Id)
                            anlageList.Add(anlage);
                    }
                    artikel.Anlagen = anlageList;
                    List<ArtikelVerkaufspreise> verkaufspreiseList = new List<ArtikelVerkaufspreise>();
                    foreach (ArtikelVerkaufspreise preis in verkaufspreise.Values)
                    {
                        if (preis.ArtikelId == ((Vallalia.BaseObject)artikel).Id)
                            verkaufspreiseList.Add(preis);
                    }
                    artikel.Verkaufspreise = verkaufspreiseList;
                    // This runs its own query for each article. It only sets the flag, while the
                    // prices themselves are loaded just when loadPersonbezogeneVks is true.
                    artikel.HasArtikelPersVks = this.HasArtikelPersonenVerkaufspreise(((Vallalia.BaseObject)artikel).Id);
                    if (loadPersonbezogeneVks)
                        artikel.PersonenbezogeneVerkaufspreise = this.LoadPersonenbezogeneVerkaufspreise(((Vallalia.BaseObject)artikel).Id);
                    // Appends to the existing Bestaende collection rather than replacing it. The
                    // stock rows come with their persons because the public LoadBestaende overload
                    // is used.
                    artikel.Bestaende.AddRange((IEnumerable<ArtikelBestand>)this.LoadBestaende((ArtikelBase)artikel).Values);
                    // The predecessor is only linked when it is part of the same result set.
                    // Otherwise FolgeartikelVon is set to null even though FolgeartikelVonId still
                    // holds the id.
                    if (artikel.FolgeartikelVonId != 0L)
                    {
                        if (result.ContainsKey(artikel.FolgeartikelVonId))
                            artikel.FolgeartikelVon = (ArtikelBase)result[artikel.FolgeartikelVonId];
                        else
                            artikel.FolgeartikelVon = (ArtikelBase)null;
                    }
                    // FachbereichId must be a loaded Fachbereich id or 0, because 0 maps to the
                    // placeholder entry.
                    artikel.Fachbereich = this.Fachbereiche[artikel.FachbereichId];
                    ((Vallalia.BaseObject)artikel).Changed = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Looks an article up by its exact number. Unlike the list loaders, this query does not
        /// exclude archived articles.
        /// </summary>
        public Artikel FindArtikel(string artikelNr)
        {
            List<long> idList = new List<long>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelbase WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString() + " AND nummer = @nummer";
            else
                str = "SELECT id FROM artikelbase WHERE geloescht = FALSE AND nummer = @nummer";
            // The article number is passed as the value for @nummer instead of being joined into
            // the SQL text.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str, (object)artikelNr))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            List<Artikel> artikelList = new List<Artikel>();
            // When several rows share the number, only the first id returned is loaded, using the
            // list-returning LoadArtikel overload. Returns null when nothing matches.
            if (idList.Count > 0)
                artikelList.AddRange((IEnumerable<Artikel>)this.LoadArtikel(new List<long>()
                {
                  idList[0]
                }));
            if (artikelList.Count > 0)
                return artikelList[0];
            return (Artikel)null;
        }

        /// <summary>
        /// Lighter sibling of LoadArtikel(List&lt;long&gt;, bool). It skips attachments and the
        /// HasArtikelPersVks flag, but always loads person-specific prices, and returns a list
        /// instead of a dictionary.
        /// </summary>
        public List<Artikel> LoadArtikel(List<long> ids)
        {
            List<Artikel> artikelList = new List<Artikel>(ids.Count);
            if (ids.Count > 0)
            {
                Dictionary<long, Artikel> dictionary = (this.GetManager(typeof(ArtikelBase)) as ArtikelBaseManager).LoadList<Artikel>((IEnumerable<long>)ids, (Vallalia.InstanceCreatedDelegate<Artikel>)null, false);
                Dictionary<long, ArtikelVerkaufspreise> verkaufspreise = this.LoadVerkaufspreise();
                foreach (Artikel artikel in dictionary.Values)
                {
                    artikel.Gruppe = (ArtikelGruppe)this.Gruppen[artikel.GruppeId];
                    List<ArtikelVerkaufspreise> verkaufspreiseList = new List<ArtikelVerkaufspreise>();
                    foreach (ArtikelVerkaufspreise preis in verkaufspreise.Values)
                    {
                        if (preis.ArtikelId == ((Vallalia.BaseObject)artikel).Id)
                            verkaufspreiseList.Add(preis);
                    }
                    artikel.Verkaufspreise = verkaufspreiseList;
                    if (artikel.FolgeartikelVonId != 0L)
                    {
                        if (dictionary.ContainsKey(artikel.FolgeartikelVonId))
                            artikel.FolgeartikelVon = (ArtikelBase)dictionary[artikel.FolgeartikelVonId];
                        else
                            artikel.FolgeartikelVon = (ArtikelBase)null;
                    }
                    // Here Changed is cleared before the person prices and stock rows are
                    // attached, whereas the dictionary overload clears it at the very end.
                    artikel.Fachbereich = this.Fachbereiche[artikel.FachbereichId];
                    ((Vallalia.BaseObject)artikel).Changed = false;
                    artikel.PersonenbezogeneVerkaufspreise = this.LoadPersonenbezogeneVerkaufspreise(((Vallalia.BaseObject)artikel).Id);
                    artikel.Bestaende.AddRange((IEnumerable<ArtikelBestand>)this.LoadBestaende((ArtikelBase)artikel).Values);
                    artikelList.Add(artikel);
                }
            }
            return artikelList;
        }

        /// <summary>
        /// Collects the articles of all subgroups under the given main group ids. This takes one
        /// query per main group, one per subgroup, and then a single bulk load of the articles.
        /// </summary>
        public List<ArtikelBase> LoadArtikelFromHauptgruppe(IEnumerable<long> ids)
        {
            List<ArtikelBase> artikelList = new List<ArtikelBase>();
            List<long> gruppenIds = new List<long>();
            // A subgroup whose id repeats across main groups is collected again, so its articles
            // can be added twice to the id list.
            foreach (long id in ids)
            {
                string str = string.Empty;
                if (this.StandardFirmaId > 0L)
                    str = "SELECT id FROM artikelgruppe WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString() + " AND hauptgruppeid = " + id.ToString();
                else
                    str = "SELECT id FROM artikelgruppe WHERE geloescht = FALSE AND hauptgruppeid = " + id.ToString();
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
                {
                    while (reader.Read())
                        gruppenIds.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
            }
            if (gruppenIds.Count > 0)
            {
                List<long> artikelIds = new List<long>();
                foreach (long gruppeId in gruppenIds)
                {
                    string str = string.Empty;
                    if (this.StandardFirmaId > 0L)
                        str = "SELECT id FROM artikelbase WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString() + " AND gruppeid = " + gruppeId.ToString();
                    else
                        str = "SELECT id FROM artikelbase WHERE geloescht = FALSE AND gruppeid = " + gruppeId.ToString();
                    using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
                    {
                        while (reader.Read())
                            artikelIds.Add(VallaliaSQLValues.GetLong(reader, 0));
                    }
                }
                if (artikelIds.Count > 0)
                {
                    // The plain LoadList overload is used, so these articles are not linked to
                    // their group, prices or stock the way the LoadArtikel methods link them.
                    ArtikelBaseManager manager = this.Pool.GetManager<ArtikelBaseManager>();
                    artikelList.AddRange((IEnumerable<ArtikelBase>)manager.LoadList((IEnumerable<long>)artikelIds).Values);
                }
            }
            return artikelList;
        }

        /// <summary>
        /// Loads every non-deleted row from the base manager's StandardFromList source as T.
        /// Archived articles are included here.
        /// </summary>
        public List<T> LoadFirmaArtikelBase<T>(bool loadListBrowsableProperties) where T : ArtikelBase, new()
        {
            List<T> objList = new List<T>();
            string str;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM " + ArtikelBaseManager.StandardFromList + " WHERE geloescht = false AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM " + ArtikelBaseManager.StandardFromList + " WHERE geloescht = false";
            List<long> idList = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                {
                    long id = VallaliaSQLValues.GetLong(reader, 0);
                    // List.Contains drops duplicate ids, at the cost of a linear scan for each row
                    // read.
                    if (!idList.Contains(id))
                        idList.Add(id);
                }
            }
            if (idList.Count > 0)
            {
                ArtikelBaseManager manager = this.Pool.GetManager<ArtikelBaseManager>();
                objList.AddRange((IEnumerable<T>)manager.LoadList<T>((IEnumerable<long>)idList, (Vallalia.InstanceCreatedDelegate<T>)null, loadListBrowsableProperties).Values);
            }
            return objList;
        }

        /// <summary>
        /// Loads the firm's price groups as T. It follows the same id-collect and dedupe pattern as
        /// LoadFirmaArtikelBase.
        /// </summary>
        public List<T> LoadFirmaPreisgruppe<T>(bool loadListBrowsableProperties) where T : ArtikelPreisgruppe, new()
        {
            List<T> objList = new List<T>();
            string str;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelpreisgruppe WHERE geloescht = false AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelpreisgruppe WHERE geloescht = false";
            List<long> idList = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                {
                    long id = VallaliaSQLValues.GetLong(reader, 0);
                    if (!idList.Contains(id))
                        idList.Add(id);
                }
            }
            if (idList.Count > 0)
            {
                ArtikelPreisgruppeManager manager = this.Pool.GetManager<ArtikelPreisgruppeManager>();
                objList.AddRange((IEnumerable<T>)manager.LoadList<T>((IEnumerable<long>)idList, (Vallalia.InstanceCreatedDelegate<T>)null, loadListBrowsableProperties).Values);
            }
            return objList;
        }

        /// <summary>
        /// Does nothing for null. An Id of 0 means the group has not been stored yet and leads to
        /// an insert; a stored group is written back only when Changed is set.
        /// </summary>
        public void SaveGruppe(ArtikelGruppe gruppe)
        {
            if (gruppe == null)
                return;
            ArtikelGruppeManager manager = this.GetManager(typeof(ArtikelGruppe)) as ArtikelGruppeManager;
            if (((Vallalia.BaseObject)gruppe).Id == 0L)
                manager.InsertNew(gruppe);
            else if (((Vallalia.BaseObject)gruppe).Changed)
                manager.UpdateExisting(gruppe);
        }

        /// <summary>
        /// Does nothing for null; otherwise removal is left to the group manager.
        /// </summary>
        public void DeleteGruppe(ArtikelGruppe gruppe)
        {
            if (gruppe == null)
                return;
            (this.GetManager(typeof(ArtikelGruppe)) as ArtikelGruppeManager).RemoveExisting(gruppe);
        }

        /// <summary>
        /// Writes only the article itself. Stock rows are not touched, unlike in the Artikel
        /// overload below.
        /// </summary>
        public void SaveArtikel(ArtikelBase artikel)
        {
            if (artikel == null)
                return;
            ArtikelBaseManager manager = this.GetManager(typeof(ArtikelBase)) as ArtikelBaseManager;
            if (((Vallalia.BaseObject)artikel).Id == 0L)
                manager.InsertNew(artikel);
            else if (((Vallalia.BaseObject)artikel).Changed)
                manager.UpdateExisting(artikel);
        }

        /// <summary>
        /// Saves the article and then brings its stock rows in the database in line with
        /// artikel.Bestaende: new rows are inserted, changed rows updated, and rows missing from
        /// the collection removed.
        /// </summary>
        public void SaveArtikel(Artikel artikel)
        {
            if (artikel == null)
                return;
            ArtikelBaseManager artikelManager = this.Pool.GetManager<ArtikelBaseManager>();
            if (((Vallalia.BaseObject)artikel).Id == 0L)
                artikelManager.InsertNew((ArtikelBase)artikel);
            else if (((Vallalia.BaseObject)artikel).Changed)
                artikelManager.UpdateExisting((ArtikelBase)artikel);
            ArtikelBestandManager bestandManager = this.Pool.GetManager<ArtikelBestandManager>();
            // Unlike most queries here, this one always filters by firm, even when StandardFirmaId
            // is 0. The values are passed in the order @firmaid, @artikelid.
            string strStatement = "SELECT id FROM artikelbestand WHERE geloescht = false AND erstelltvonfirmaid = @firmaid AND artikelid = @artikelid";
            // Starts with every stored stock id of the article. Ids still present in Bestaende are
            // taken out below, and whatever remains is deleted.
            List<long> bestandToDelete = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, strStatement, (object)this.StandardFirmaId, (object)((Vallalia.BaseObject)artikel).Id))
            {
                while (reader.Read())
                    bestandToDelete.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            // New rows, those with Id 0, are linked to the article and inserted first, going from
            // the end of the list back to the start.
            List<ArtikelBestand> neueBestaende = artikel.Bestaende.FindAll((Predicate<ArtikelBestand>)(_b => ((Vallalia.BaseObject)_b).Id == 0L));
            for (int index = neueBestaende.Count - 1; index > -1; --index)
            {
                neueBestaende[index].Artikel = artikel;
                bestandManager.InsertNew(neueBestaende[index]);
                ((Vallalia.BaseObject)neueBestaende[index]).Changed = false;
            }
            // Second pass over all rows: any row that still has Id 0 is inserted, changed rows are
            // updated, and each row's id is removed from the delete list. For example, stored ids
            // 4, 7 and 9 with Bestaende holding 4 and 9 lead to row 7 being removed.
            foreach (ArtikelBestand artikelBestand in (Collection<ArtikelBestand>)artikel.Bestaende)
            {
                if (((Vallalia.BaseObject)artikelBestand).Id == 0L)
                    bestandManager.InsertNew(artikelBestand);
                else if (((Vallalia.BaseObject)artikelBestand).Changed)
                    bestandManager.UpdateExisting(artikelBestand);
                bestandToDelete.Remove(((Vallalia.BaseObject)artikelBestand).Id);
                ((Vallalia.BaseObject)artikelBestand).Changed = false;
            }
            // Removal is by id, which covers rows that are no longer present as objects in the
            // collection.
            foreach (long id in bestandToDelete)
                bestandManager.RemoveExisting(id);
        }

        /// <summary>
        /// Does nothing for null. Stock rows, prices and attachments are not removed here.
        /// </summary>
        public void DeleteArtikel(ArtikelBase artikel)
        {
            if (artikel == null)
                return;
            (this.GetManager(typeof(ArtikelBase)) as ArtikelBaseManager).RemoveExisting(artikel);
        }

        /// <summary>
        /// Creates a document from the file on disk, using the file's last write time, and links it
        /// to the article through a new ArtikelAnlage. ArtikelId is copied from the article, so the
        /// article needs to be saved first to carry a real id.
        /// </summary>
        public DokBase SaveAnlage(string fileName, Artikel artikel)
        {
            ArtikelAnlage entity = new ArtikelAnlage();
            entity.Artikel = (ArtikelBase)artikel;
            entity.ArtikelId = ((Vallalia.BaseObject)entity.Artikel).Id;
            DokumentManager dokumentManager = this.GetManager(typeof(Dokument)) as DokumentManager;
            entity.Anlage = (DokBase)dokumentManager.CreateDokument(fileName, System.IO.File.GetLastWriteTime(fileName), Vallalia.DokumentHerkunft.BenutzerdefiniertundExtern);
            (this.GetManager(typeof(ArtikelAnlage)) as ArtikelAnlageManager).InsertNew(entity);
            return entity.Anlage;
        }

        /// <summary>
        /// Removes the link first and then the document it points to. The anlage must not be null,
        /// because there is no null check and anlage.Anlage is read.
        /// </summary>
        public void DeleteAnlage(ArtikelAnlage anlage)
        {
            (this.GetManager(typeof(ArtikelAnlage)) as ArtikelAnlageManager).RemoveExisting(anlage);
            ((DokBaseManager)(this.GetManager(typeof(Dokument)) as DokumentManager)).RemoveExisting(anlage.Anlage);
        }

        /// <summary>
        /// Loads all article lists of the firm. LoadList receives true as its second argument here,
        /// unlike the group and price loaders.
        /// </summary>
        public Dictionary<long, ArtikelListe> LoadListen()
        {
            List<long> idList = new List<long>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelliste WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelliste WHERE geloescht = FALSE";
            Dictionary<long, ArtikelListe> dictionary;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            dictionary = new Dictionary<long, ArtikelListe>(idList.Count);
            if (idList.Count > 0)
            {
                ArtikelListeManager manager = this.GetManager(typeof(ArtikelListe)) as ArtikelListeManager;
                dictionary = manager.LoadList((IEnumerable<long>)idList, true);
            }
            return dictionary;
        }

        /// <summary>
        /// Same pattern as LoadListen, for list structures.
        /// </summary>
        public Dictionary<long, ArtikelListeStruktur> LoadListStrukturen()
        {
            List<long> idList = new List<long>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikellistestruktur WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikellistestruktur WHERE geloescht = FALSE";
            Dictionary<long, ArtikelListeStruktur> dictionary;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    idList.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            dictionary = new Dictionary<long, ArtikelListeStruktur>(idList.Count);
            if (idList.Count > 0)
            {
                ArtikelListeStrukturManager manager = this.GetManager(typeof(ArtikelListeStruktur)) as ArtikelListeStrukturManager;
                dictionary = manager.LoadList((IEnumerable<long>)idList, true);
            }
            return dictionary;
        }

        /// <summary>
        /// Finds a list by name, using -1 as the "not found" marker. If several rows match, the
        /// loop keeps the id of the last row read.
        /// </summary>
        public ArtikelListe LoadList(string name)
        {
            long listeId = -1;
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikelliste WHERE name = @name AND geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikelliste WHERE name = @name AND geloescht = FALSE";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str, (object)name))
            {
                while (reader.Read())
                    listeId = VallaliaSQLValues.GetLong(reader, 0);
            }
            if (listeId == -1L)
                return (ArtikelListe)null;
            ArtikelListeManager manager = this.GetManager(typeof(ArtikelListe)) as ArtikelListeManager;
            // Loads just that one id and indexes the result by it, so the indexer throws if the
            // manager does not return the id.
            return manager.LoadList((IEnumerable<long>)new List<long>()
            {
                listeId
            }, true)[listeId];
        }

        /// <summary>
        /// Same as LoadList(string) for structures, except that LoadList is called here without the
        /// boolean argument.
        /// </summary>
        public ArtikelListeStruktur LoadListStruktur(string name)
        {
            long strukturId = -1;
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT id FROM artikellistestruktur WHERE name = @name AND geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT id FROM artikellistestruktur WHERE name = @name AND geloescht = FALSE";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str, (object)name))
            {
                while (reader.Read())
                    strukturId = VallaliaSQLValues.GetLong(reader, 0);
            }
            if (strukturId == -1L)
                return (ArtikelListeStruktur)null;
            ArtikelListeStrukturManager manager = this.GetManager(typeof(ArtikelListeStruktur)) as ArtikelListeStrukturManager;
            return manager.LoadList((IEnumerable<long>)new List<long>()
            {
                strukturId
            })[strukturId];
        }

        /// <summary>
        /// Does nothing for null; otherwise inserts when Id is 0 and updates only when Changed is
        /// set.
        /// </summary>
        public void SaveArtikelliste(ArtikelListe liste)
        {
            if (liste == null)
                return;
            ArtikelListeManager manager = this.GetManager(typeof(ArtikelListe)) as ArtikelListeManager;
            if (((Vallalia.BaseObject)liste).Id == 0L)
                manager.InsertNew(liste);
            else if (((Vallalia.BaseObject)liste).Changed)
                manager.UpdateExisting(liste);
        }

        public void DeleteArtikelliste(ArtikelListe liste)
        {
            if (liste == null)
                return;
            (this.GetManager(typeof(ArtikelListe)) as ArtikelListeManager).RemoveExisting(liste);
        }

        /// <summary>
        /// Saves a single sale-price row with the same insert-or-update rule as the other Save
        /// methods.
        /// </summary>
        public void SaveVerkaufspreis(ArtikelVerkaufspreise verkaufspreis)
        {
            if (verkaufspreis == null)
                return;
            ArtikelVerkaufspreiseManager manager = this.GetManager(typeof(ArtikelVerkaufspreise)) as ArtikelVerkaufspreiseManager;
            if (((Vallalia.BaseObject)verkaufspreis).Id == 0L)
                manager.InsertNew(verkaufspreis);
            else if (((Vallalia.BaseObject)verkaufspreis).Changed)
                manager.UpdateExisting(verkaufspreis);
        }

        public void DeleteVerkaufspreis(ArtikelVerkaufspreise verkaufspreis)
        {
            if (verkaufspreis == null)
                return;
            (this.GetManager(typeof(ArtikelVerkaufspreise)) as ArtikelVerkaufspreiseManager).RemoveExisting(verkaufspreis);
        }

        /// <summary>
        /// Returns each distinct price name once. The order of the rows is not fixed, because the
        /// query has no ORDER BY.
        /// </summary>
        public List<string> LoadDistinctVerkaufspreise()
        {
            List<string> stringList = new List<string>();
            string str = string.Empty;
            if (this.StandardFirmaId > 0L)
                str = "SELECT DISTINCT name FROM artikelverkaufspreise WHERE geloescht = FALSE AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            else
                str = "SELECT DISTINCT name FROM artikelverkaufspreise WHERE geloescht = FALSE";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str))
            {
                while (reader.Read())
                    stringList.Add(VallaliaSQLValues.GetString(reader, 0));
            }
            return stringList;
        }

        /// <summary>
        /// Unlike SaveArtikelliste, this method has no null check, so it needs a non-null struktur.
        /// </summary>
        public void SaveArtikellisteStruktur(ArtikelListeStruktur struktur)
        {
            ArtikelListeStrukturManager manager = this.GetManager(typeof(ArtikelListeStruktur)) as ArtikelListeStrukturManager;
            if (((Vallalia.BaseObject)struktur).Id == 0L)
                manager.InsertNew(struktur);
            else if (((Vallalia.BaseObject)struktur).Changed)
                manager.UpdateExisting(struktur);
        }

        public void DeleteArtikellisteStruktur(ArtikelListeStruktur struktur)
        {
            (this.GetManager(typeof(ArtikelListeStruktur)) as ArtikelListeStrukturManager).RemoveExisting(struktur);
        }

        /// <summary>
        /// Loads the given articles and deletes only those with a non-zero ArchivId. Articles that
        /// are not archived are left untouched.
        /// </summary>
        public void DeleteArtikellisteItems(List<long> ids)
        {
            foreach (Artikel artikel in this.LoadArtikel(ids))
            {
                if (artikel.ArchivId != 0L)
                    this.DeleteArtikel((ArtikelBase)artikel);
            }
        }

        //WA-Stuff
        public List<T> LoadWarenwirtschaftPersonen<T>() where T : Person
        {
            List<T> persList = new List<T>();

            string strStatement = "SELECT kundeid FROM wakrikunde WHERE geloescht = false AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString();
            List<long> personIds = new List<long>();

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, strStatement))
            {
                while (reader.Read())
                {
                    long personId = VallaliaSQLValues.GetLong(reader, 0);
                    if (!personIds.Contains(personId))
                        personIds.Add(personId);
                }
            }
            System.Collections.IDictionary personen = null;
            if (personIds.Count > 0)
            {
                // The result is handled through the non-generic IDictionary, and each value is
                // cast to T. A person that is not a T throws InvalidCastException.
                personen = this.Pool.GetManager<PersonManager>().LoadList((IEnumerable<long>)personIds, false);
            }

            if (personen != null)
            {
                foreach (DrariRia.Person personVar in (System.Collections.IEnumerable)personen.Values)
                    persList.Add((T)personVar);
            }
            return persList;
        }

        /// <summary>
        /// Loads the firm's person-specific prices for one article as T and then loads each price's
        /// person. The loadPerson parameter is not read; LoadPerson always runs with false.
        /// </summary>
        public List<T> LoadPersonenVerkaufspreise<T>(long artikelid, bool loadPerson) where T : ArtikelPersonVerkaufspreis, new()
        {
            List<T> data = new List<T>();
            string strStatement = "SELECT id FROM artikelpersonverkaufspreis WHERE geloescht = false AND erstelltvonfirmaid = " + this.StandardFirmaId.ToString() + " AND artikelid = " + artikelid.ToString();
            List<long> ids = new List<long>();

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, strStatement))
            {
                while (reader.Read())
                {
                    long id = VallaliaSQLValues.GetLong(reader, 0);
                    if (!ids.Contains(id))
                        ids.Add(id);
                }
            }
            ArtikelPersonVerkaufspreisManager manager = this.Pool.GetManager<ArtikelPersonVerkaufspreisManager>();
            if (ids.Count > 0)
            {
                data.AddRange((IEnumerable<T>)manager.LoadList<T>((IEnumerable<long>)ids, (Vallalia.InstanceCreatedDelegate<T>)null, false).Values);
            }

            foreach (T p in data)
            {
                ArtikelPersonVerkaufspreis verkaufspreis = (ArtikelPersonVerkaufspreis)p;
                manager.LoadPerson(verkaufspreis, false);
            }
            return data;
        }

        /// <summary>
        /// Syncs the stored person-specific prices of one article with list. Items are forced onto
        /// artikelId, new items are inserted, and existing ones are always updated, whether or not
        /// Changed is set.
        /// </summary>
        public void SavePersonenVerkaufspreise(long artikelId, IEnumerable<ArtikelPersonVerkaufspreis> list)
        {
            // Every stored id starts out as a delete candidate. For example, stored 3 and 5 with
            // list holding 5 and a new item lead to one insert, one update of 5 and removal of 3.
            List<long> deleteIdList = this.LoadArtikelPersonverkaufspreisIds(artikelId);

            ArtikelPersonVerkaufspreisManager manager = this.Pool.GetManager<ArtikelPersonVerkaufspreisManager>();
            foreach (ArtikelPersonVerkaufspreis pVerkaufspreis in list)
            {
                if (pVerkaufspreis.ArtikelId != artikelId)
                    pVerkaufspreis.ArtikelId = artikelId;
                if (pVerkaufspreis.Id == 0L)
                {
                    manager.InsertNew(pVerkaufspreis);
                }
                else
                {
                    manager.UpdateExisting(pVerkaufspreis);
                    deleteIdList.Remove(pVerkaufspreis.Id);
                }
            }
            foreach (long deleteid in deleteIdList)
            {
                manager.RemoveExisting(deleteid);
            }
        }

        /// <summary>
        /// True when at least one non-deleted person price of the firm exists for the article. It
        /// runs a full id query just for this check.
        /// </summary>
        public bool HasArtikelPersonenVerkaufspreise(long artikelId)
        {
            List<long> ids = this.LoadArtikelPersonverkaufspreisIds(artikelId);
            return ids.Count > 0;
        }

        private List<long> LoadArtikelPersonverkaufspreisIds(long artikelId)
        {
            string str = "SELECT id FROM artikelpersonverkaufspreis WHERE geloescht = false AND erstelltvonfirmaid = @firma AND artikelid = @artikelid";
            List<long> ids = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, str, (object)this.StandardFirmaId, (object)artikelId))
            {
                while (reader.Read())
                {
                    ids.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
            }
            return ids;
        }

        /// <summary>
        /// Searches the firm's customers by name, case-insensitively, as a prefix match, and also
        /// by exact customer number when the search word is numeric. It returns natural and legal
        /// persons in one dictionary keyed by id.
        /// </summary>
        public Dictionary<long, DrariRia.Person> SearchWarenwirtschaftKunde(string searchword)
        {
            // Lowercases the word, strips apostrophes and turns * into the SQL % wildcard before a
            // trailing % is added. For example, "Mei*er" becomes the pattern "mei%er%".
            searchword = searchword.ToLower();
            searchword = searchword.Replace("'", "");
            searchword = searchword.Replace("*", "%");
            int numsearchword = 0;
            // If parsing fails, numsearchword stays 0, so "12a" searches only names. The word "0"
            // also adds no customer-number condition, because 0 is treated as "no number".
            int.TryParse(searchword, out numsearchword);
            string searchPattern = searchword + "%";
            List<long> natpersIds = new List<long>();
            // For natural persons the pattern is matched against "name1 vorname1", name1 alone and
            // vorname1 alone. The same value is passed for all three placeholders.
            string strStatement1 = "SELECT natuerlicheperson.id FROM person, personendaten, natpersdaten, natuerlicheperson, natuerlichepersondaten, wakrikunde WHERE person.id = natuerlicheperson.id AND personendaten.id = natpersdaten.id AND natuerlicheperson.id = wakrikunde.kundeid AND natuerlichepersondaten.natuerlichepersonid = natuerlicheperson.id AND wakrikunde.erstelltvonfirmaid = " + this.StandardFirmaId.ToString() + " AND natuerlichepersondaten.datenid = personendaten.id AND wakrikunde.geloescht = false AND (lower(personendaten.name1 || ' ' || natpersdaten.vorname1) like @suche1 OR lower(personendaten.name1) like @suche2 OR lower(natpersdaten.vorname1) like @suche3 ";
            if (numsearchword != 0)
                strStatement1 = strStatement1 + " OR person.kundennummer = '" + numsearchword.ToString() + "')";
            else
                strStatement1 = strStatement1 + ")";
            using (DbDataReader natReader = VallaliaDataConnector.ExecuteReader(this.Connection, strStatement1, (object)searchPattern, (object)searchPattern, (object)searchPattern))
            {
                while (((DbDataReader)natReader).Read())
                    natpersIds.Add(VallaliaSQLValues.GetLong((DbDataReader)natReader, 0));
            }

            List<long> jurpersIds = new List<long>();
            // Legal persons match only on name1, and the query takes a single pattern parameter.
            string strStatement2 = "SELECT juristischeperson.id FROM person, personendaten, jurpersdaten, juristischeperson, juristischepersondaten, wakrikunde WHERE person.id = juristischeperson.id AND personendaten.id = jurpersdaten.id AND juristischeperson.id = wakrikunde.kundeid AND juristischepersondaten.juristischepersonid = juristischeperson.id AND juristischepersondaten.datenid = personendaten.id AND wakrikunde.geloescht = false AND wakrikunde.erstelltvonfirmaid = " + this.StandardFirmaId.ToString() + " AND (lower(personendaten.name1) like @suche ";
            if (numsearchword != 0)
                strStatement2 = strStatement2 + " OR person.kundennummer = '" + numsearchword.ToString() + "')";
            else
                strStatement2 = strStatement2 + ")";
            using (DbDataReader jurReader = VallaliaDataConnector.ExecuteReader(this.Connection, strStatement2, (object)searchPattern))
            {
                while (((DbDataReader)jurReader).Read())
                    jurpersIds.Add(VallaliaSQLValues.GetLong((DbDataReader)jurReader, 0));
            }

            // Natural persons are added before legal persons. An id present in both lists makes
            // Dictionary.Add throw.
            Dictionary<long, DrariRia.Person> personList = new Dictionary<long, DrariRia.Person>();
            if (natpersIds.Count > 0)
            {
                this.LoadNatPersons(personList, natpersIds);
            }
            if (jurpersIds.Count > 0)
            {
                this.LoadJurPersons(personList, jurpersIds);
            }
            return personList;
        }

        /// <summary>
        /// Loads the natural persons in one LoadList call, fills in their residence address as of
        /// the current time, and adds them to p.
        /// </summary>
        private void LoadNatPersons(Dictionary<long, DrariRia.Person> p, List<long> natpersId)
        {
            NatuerlichePersonManager manager = this.Pool.GetManager<NatuerlichePersonManager>();
            Dictionary<long, NatuerlichePerson> dictionary = new Dictionary<long, NatuerlichePerson>();
            dictionary = new Dictionary<long, NatuerlichePerson>((IDictionary<long, NatuerlichePerson>)manager.LoadList((IEnumerable<long>)natpersId));
            if (dictionary.Count > 0)
            {
                manager.LoadAnschriftWohnort((IEnumerable<NatuerlichePerson>)((IEnumerable<NatuerlichePerson>)dictionary.Values).ToList<NatuerlichePerson>(), DateTime.Now);
                foreach (KeyValuePair<long, NatuerlichePerson> keyValuePair in dictionary)
                    p.Add(keyValuePair.Key, (DrariRia.Person)keyValuePair.Value);
            }
        }

        /// <summary>
        /// Loads legal persons in chunks of at most 99 ids per LoadList call, then fills in their
        /// company address as of the current time and adds them to p.
        /// </summary>
        private void LoadJurPersons(Dictionary<long, DrariRia.Person> p, List<long> jurpersId)
        {
            JuristischePersonManager manager = this.Pool.GetManager<JuristischePersonManager>();
            Dictionary<long, JuristischePerson> dictionary = new Dictionary<long, JuristischePerson>();
            int batchSize = 99;
            int offset = 0;
            if (jurpersId.Count > batchSize)
            {
                // Rounds up: 250 ids give (250 + 98) / 99 = 3 batches of 99, 99 and 52 ids. The
                // inner loop's bound index < jurpersId.Count keeps the last batch short.
                int batchCount = (jurpersId.Count + batchSize - 1) / batchSize;
                for (int batch = 0; batch < batchCount; ++batch)
                {
                    List<long> idList = new List<long>();
                    for (int index = offset; index < offset + batchSize && index < jurpersId.Count; ++index)
                        idList.Add(jurpersId[index]);
                    // The copied dictionary is merged into dictionary with Add, so an id returned
                    // by two batches would throw.
                    foreach (KeyValuePair<long, JuristischePerson> keyValuePair in new Dictionary<long, JuristischePerson>((IDictionary<long, JuristischePerson>)manager.LoadList((IEnumerable<long>)idList)))
                        dictionary.Add(keyValuePair.Key, keyValuePair.Value);
                    offset += batchSize;
                }
            }
            else
                dictionary = new Dictionary<long, JuristischePerson>((IDictionary<long, JuristischePerson>)manager.LoadList((IEnumerable<long>)jurpersId));
            if (dictionary.Count > 0)
            {
                manager.LoadAnschriftUntern((IEnumerable<JuristischePerson>)((IEnumerable<JuristischePerson>)dictionary.Values).ToList<JuristischePerson>(), DateTime.Now);
                foreach (KeyValuePair<long, JuristischePerson> keyValuePair in dictionary)
                    p.Add(keyValuePair.Key, (DrariRia.Person)keyValuePair.Value);
            }
        }

        /// <summary>
        /// Returns every person with the given customer number. The query applies no firm or
        /// deletion filter, and each person is loaded with its own LoadPerson call.
        /// </summary>
        public List<DrariRia.Person> FindKundennummer(int kundennummer)
        {
            string strStatement = "SELECT id FROM person WHERE kundennummer = @kundennummer";
            List<long> ids = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, strStatement, (object)kundennummer))
            {
                while (reader.Read())
                    ids.Add(VallaliaSQLValues.GetLong(reader, 0));
            }
            List<DrariRia.Person> personList = new List<DrariRia.Person>();

            foreach (long personId in ids)
            {
                DrariRia.Person person = this.Pool.GetManager<PersonManager>().LoadPerson(personId);
                // Contains relies on Person's equality, so whether two loaded instances count as
                // duplicates depends on how Person defines equality.
                if (!personList.Contains(person))
                    personList.Add(person);
            }
            return personList;
        }
    }
}
