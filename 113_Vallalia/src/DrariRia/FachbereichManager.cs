/*
 * Loads, saves, exports and imports Fachbereich records together with their linked staff
 * (Sachbearbeiter), Lea types and three kinds of template groups (BeratungsManager tables,
 * document templates, Korr/Ber Bausteine). Loaders fill related collections and set the matching
 * "Loaded" flags. Save reads those flags to decide which parts to write back, so parts that were
 * never loaded are not written. Every template save runs the same pipeline: SaveVorlagenGruppen
 * writes the flattened groups matched by GruppenGuid, stored templates are read into per-group
 * maps keyed by a kind-specific value, each live template is inserted, adopted, undeleted or
 * updated, and optionally stored rows that were not seen are removed. Export clones the records
 * and strips data tied to the local site; import matches records by FachGuid and then reuses the
 * same save methods inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Configuration;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Stamm.Person;
using Vallalia.Stamm.Personal;
using DrariRia.Exchange;
using AuftragManager = Vallalia.Stamm.Kanzlei.AuftragManager;

namespace DrariRia
{
    public partial class FachbereichManager : FachbereicheManager
    {
        /// <summary>
        /// Passes the laufwerk path to the base manager; LoadVorlagenDokumente and
        /// SaveVorlagenDokumente later use it through Laufwerk to build template file paths.
        /// </summary>
        public FachbereichManager(string laufwerk)
            : base(laufwerk) { }

        /// <summary>
        /// Builds the manager from a shared ManagerPool; GetManager calls in this class resolve the
        /// other managers through the base class.
        /// </summary>
        public FachbereichManager(ManagerPool pool)
            : base(pool) { }

        /// <summary>
        /// Kept for callers that still pass an explicit connection; the attributes hide it from
        /// normal IntelliSense and mark it obsolete with a warning only.
        /// </summary>
        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FachbereichManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection) { }


        /// <summary>
        /// Delegates with an empty id array, so the result is whatever LoadList returns when no ids
        /// are given; CreateExportData relies on this overload to get the set it then filters.
        /// </summary>
        public FachbereichCollection LoadFachbereiche(bool loadSachbearbeiter, bool loadLeaTypen)
        {
            return LoadFachbereiche(Array.Empty<long>(), loadSachbearbeiter, loadLeaTypen);
        }

        public FachbereichCollection LoadFachbereiche(IEnumerable<long> ids, bool loadSachbearbeiter, bool loadLeaTypen)
        {
            // LoadList yields a dictionary keyed by Fachbereich id; the two loaders below need
            // that key to attach link rows to the right record.
            var fachbereiche = LoadList<Fachbereich>(ids, DateTime.Now);

            // Staff are attached only on request; otherwise SachbearbeiterLoaded is not set by
            // this call, and Save then leaves the staff links in the database untouched.
            if (loadSachbearbeiter)
                LoadZustSachbearbeiter(fachbereiche);

            // Likewise for Lea types: without this call LeaTypenLoaded is not set, which keeps
            // Save from running SaveLeaSelection and removing the stored selections.
            if (loadLeaTypen)
                LoadSelectedLeas(fachbereiche);

            // The collection is built from the dictionary values, so its order follows the
            // dictionary's enumeration, not the order of the requested ids.
            return new FachbereichCollection(fachbereiche.Values);
        }


        /// <summary>
        /// Static, so it works on the connection it is given rather than on this manager's
        /// Connection; both arguments are required.
        /// </summary>
        public static void LoadAuftrag(Fachbereich fachbereich, VallaliaDbConnection vorg)
        {
            if (fachbereich == null)
                throw new ArgumentNullException(nameof(fachbereich));
            if (vorg == null)
                throw new ArgumentNullException(nameof(vorg));

            // A missing or empty Auftragscode returns without touching Auftrag or AuftragLoaded,
            // so a previously loaded Auftrag stays in place.
            if (string.IsNullOrEmpty(fachbereich.Auftragscode))
                return;

            fachbereich.Auftrag = AuftragManager.LoadStandardAuftrag(vorg, fachbereich.Auftragscode);
            // The flag is set only after LoadStandardAuftrag returns; if that call throws,
            // AuftragLoaded keeps its previous value.
            fachbereich.AuftragLoaded = true;
        }


        /// <summary>
        /// This is an iterator, so nothing runs until the caller enumerates: invalid arguments give
        /// an empty sequence instead of an exception, and the reader stays open for as long as
        /// enumeration continues.
        /// </summary>
        public IEnumerable<long> Find(int bereichNr, string auftragscode)
        {
            // Negative area numbers yield nothing; zero is still queried.
            if (bereichNr < 0) yield break;
            // A null or empty code yields nothing rather than matching rows with an empty
            // auftragscode.
            if (string.IsNullOrEmpty(auftragscode)) yield break;

            // Both sides are lowercased, so the match ignores case: a code "AB1" finds a stored
            // "ab1" or "Ab1". Deleted rows are not excluded by this query.
            using ( var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult,
                                                            "SELECT id FROM fachbereiche WHERE bereichnr = @bereichnr AND LOWER(auftragscode) = @auftragscode",
                                                            bereichNr, auftragscode.ToLower() ) )
            {
              // Every matching id is yielded, so more than one result is possible when several
              // rows share the area number and code.
              while ( reader.Read() )
                  yield return VallaliaSQLValues.GetLong( reader, 0 );
            }
        }

        /// <summary>
        /// Wraps the single id in an array and reuses the batch loader, so the same optional staff
        /// and Lea loading applies.
        /// </summary>
        public Fachbereich LoadFachbereich(long fachbereichId, bool loadSachbearbeiter, bool loadLeaTypen)
        {

            var col = LoadFachbereiche(new[] {fachbereichId}, loadSachbearbeiter, loadLeaTypen);

            // Returns null when the id produced no record; callers must check for null.
            if (col.Count == 1)
                return col[0];
            return null;
        }


        /// <exception cref="ArgumentNullException"><paramref name="fachbereich"/> is null.</exception>
        public void Save(Fachbereich fachbereich)
        {
            // Fails early, before any transaction is opened.
            if (fachbereich == null)
                throw new ArgumentNullException(nameof(fachbereich));

            // isNew is captured before InsertNew runs, so the template decisions further down do
            // not depend on what Id holds after the insert.
            bool isNew = fachbereich.Id == 0;

            // StartTransaction may return null, hence the conditional Commit; an exception before
            // Commit leaves the block without committing the writes made inside it.
            using (var transaction = StartTransaction())
            {
                // A new record is always inserted; an existing one is written only when Changed is
                // set, but its links and templates below are still saved either way.
                if (fachbereich.Id == 0)
                    InsertNew(fachbereich);
                else if (fachbereich.Changed)
                    UpdateExisting(fachbereich);

                // Runs only when the Lea types were loaded, because SaveLeaSelection removes every
                // stored selection missing from LeaTypen and an unloaded, empty list would remove
                // all of them.
                if (fachbereich.LeaTypenLoaded)
                    SaveLeaSelection(fachbereich);

                // Staff links are inserted, undeleted or reindexed here; links for staff no longer
                // in the list are not removed by this loop.
                if (fachbereich.SachbearbeiterLoaded)
                {
                    // sbIdx is the position in the in-memory list, e.g. the third Sachbearbeiter
                    // is stored with 2; LoadZustSachbearbeiter orders by this column to restore
                    // the same sequence.
                    var sbIdx = 0;
                    foreach (var sachbearbeiter in fachbereich.Sachbearbeiter)
                    {
                        SaveSelectedSachbearbeiter(sachbearbeiter, fachbereich.Id, sbIdx);
                        ++sbIdx;
                    }
                }

                // A new record gets its template groups written even if they were never loaded; an
                // existing one only when loaded, since these saves pass true and so remove stored
                // rows absent from the in-memory lists.
                if (isNew || fachbereich.VorlagenBeratungsManagerLoaded)
                    SaveVorlagenBM(fachbereich, true);
                if (isNew || fachbereich.VorlagenKorrBausteineLoaded)
                    SaveVorlagenBausteine(fachbereich, FBVorlagenArt.KorrBaustein, true);
                if (isNew || fachbereich.VorlagenBerBausteineLoaded)
                    SaveVorlagenBausteine(fachbereich, FBVorlagenArt.KorrBausteinBericht, true);

                // The nested template saves open their own transactions inside this one; this
                // Commit comes last so the record, its links and its templates are committed
                // together.
                transaction?.Commit();
            }

        }


        /// <summary>
        /// Returns true when some other non-deleted record already uses the number; e.g.
        /// ExistsFachbereichnummer(5, 12) is true if a live row other than id 12 has nummer 5.
        /// Deleted rows never count.
        /// </summary>
        public bool ExistsFachbereichnummer(short nummer, long ignoreId)
        {
            using( var reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM fachbereiche WHERE geloescht = FALSE AND nummer = @nummer and id != @id LIMIT 1", nummer, ignoreId))
            {
                // LIMIT 1 means at most one row comes back, and Read reports whether there was
                // one.
                return reader.Read();
            }

        }



        /// <summary>
        /// Attaches the non-deleted Lea selections to each Fachbereich in one query and then lets
        /// LeaTypManager enrich all loaded types in a single call.
        /// </summary>
        private void LoadSelectedLeas(Dictionary<long, Fachbereich> fachbereiche)
        {
            // An empty dictionary returns before building the query, since the IN list would be
            // empty; no flags need setting in that case.
            if (fachbereiche.Count == 0) return;
            var leaTypen = new List<LeaTyp>();

            // Ids are inlined through JoinCollection rather than bound as parameters. Only the
            // selection rows are filtered on geloescht; a deleted leatypbase row still loads and
            // carries Geloescht = true.
            var sqlLea = "SELECT leatypbase.Id, leatypbase.erstelltvon, leatypbase.erstelltam, leatypbase.geaendertvon, leatypbase.geaendertam, leatypbase.geloescht, leatypbase.bezeichnung, leatypbase.bereichnr, leatypbase.oldleanr, fbleasel.fachbereichid "
                         + "FROM fbleasel "
                         + "INNER JOIN leatypbase ON fbleasel.leatypid = leatypbase.id "
                         + "WHERE fbleasel.fachbereichid IN ("
                           + VallaliaDbUtils.JoinCollection(fachbereiche.Keys) + ") "
                           + "AND fbleasel.geloescht = false";

            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult, sqlLea))
            {
                while (reader.Read())
                {
                    // Columns 0 to 8 map to the LeaTyp fields in the order of the SELECT; changing
                    // the column list means changing these indices too.
                    var lea = new LeaTyp
                    {
                        Id = VallaliaSQLValues.GetLong(reader, 0),
                        ErstelltVon = VallaliaSQLValues.GetString(reader, 1),
                        ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 2),
                        GeaendertVon = VallaliaSQLValues.GetString(reader, 3),
                        GeaendertAm = VallaliaSQLValues.GetDateTime(reader, 4),
                        Geloescht = VallaliaSQLValues.GetBoolean(reader, 5),
                        Bezeichnung = VallaliaSQLValues.GetString(reader, 6),
                        BereichNr = VallaliaSQLValues.GetInt(reader, 7),
                        OldLeaNr = VallaliaSQLValues.GetInt(reader, 8),
                    };

                    // Column 9 is the owning fachbereichid; the IN filter guarantees it is a key
                    // of the dictionary, so the indexer below finds it.
                    var fbKey = VallaliaSQLValues.GetLong(reader, 9);
                    // Appends to the existing LeaTypen list; it is not cleared here.
                    fachbereiche[fbKey].LeaTypen.Add(lea);

                    // A flat list of all loaded types is kept so LoadOldLea can be called once
                    // instead of per Fachbereich.
                    leaTypen.Add(lea);
                }
            }

            var leaManager = GetManager<LeaTypManager>();
            // Runs after the reader is disposed, so LeaTypManager can issue its own commands on
            // the connection.
            leaManager.LoadOldLea(leaTypen);

            // Every Fachbereich is flagged, including those without any selection, so Save treats
            // their empty LeaTypen as the real state.
            foreach (var kvp in fachbereiche)
                kvp.Value.LeaTypenLoaded = true;
        }

        /// <exception cref="ArgumentNullException"><paramref name="fachbereiche"/> is null.</exception>
        private void LoadZustSachbearbeiter(Dictionary<long, Fachbereich> fachbereiche)
        {
            if (fachbereiche == null)
                throw new ArgumentNullException(nameof(fachbereiche));

            // Keys is a live view of the dictionary; only its count and contents are read here.
            var fbIds = fachbereiche.Keys;
            int count = fbIds.Count;
            string fbIdList;
            // With at least one id the list is rendered for the connection's server type; with
            // none it stays null and the WHERE clause below is left out.
            if (count > 0)
                fbIdList = VallaliaDbUtils.JoinCollection(fbIds, Connection.ServerType);
            else
                fbIdList = null; //indicating no-filter, use oterh no-filter clause

            var sqlSb = "SELECT sbbase.Id, sbbase.erstelltvon, sbbase.erstelltam, sbbase.geaendertvon, sbbase.geaendertam, sbbase.geloescht, sbbase.sbnummer, sbbase.initialen, sbbase.personid, fbzustsb.fachbereichid "
                        + " FROM fbzustsb "
                        + "INNER JOIN sbbase ON fbzustsb.sachbearbeiterid = sbbase.id";
            // With no ids there is no filter at all, so every link row of every Fachbereich is
            // read, including deleted staff; the empty dictionary then drops all of them at the
            // TryGetValue step.
            if (count > 0)
                sqlSb += " WHERE fbzustsb.fachbereichid IN (" + fbIdList + ") AND sbbase.geloescht = false";
            // In the order Save stores as sbidx.
            sqlSb += " ORDER BY fbzustsb.sbidx";

            // A plain command is used here instead of VallaliaDataConnector, with the SQL built
            // entirely in code.
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandText = sqlSb;

                // Pairs are (fachbereichId, sachbearbeiterId) in sbidx order across all
                // Fachbereiche, so each record's pairs keep their relative order.
                var zuordnungen = new List<KeyValuePair<long, long>>();
                // Only the two id columns are read; the other sbbase columns in the SELECT are not
                // used.
                using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        var sbId = VallaliaSQLValues.GetLong(reader, 0);
                        var fbKey = VallaliaSQLValues.GetLong(reader, 9);
                        // Assignments are buffered rather than resolved inside the loop, because
                        // the staff objects are loaded by a separate manager call.
                        zuordnungen.Add(new KeyValuePair<long, long>(fbKey, sbId));
                    }
                }

                // The staff are loaded after the reader is closed, as the connection runs one
                // command at a time.
                var sachbearbeiter = zuordnungen.Count == 0
                    ? new Dictionary<long, Sachbearbeiter>()
                    : GetManager<SachbearbeiterManager>().LoadList(zuordnungen.Select(z => z.Value).Distinct().ToArray());
                // Distinct above loads a person linked to several Fachbereiche once, so the same
                // Sachbearbeiter object is added to each of them. Example: rows (fb 7, sb 3), (fb
                // 7, sb 9), (fb 8, sb 3) give fb 7 [3, 9] and fb 8 [3].
                foreach (var zuordnung in zuordnungen)
                {
                    // A pair is skipped when its Fachbereich is not in the dictionary or LoadList
                    // returned no Sachbearbeiter for that id.
                    if (fachbereiche.TryGetValue(zuordnung.Key, out var fachbereich) && sachbearbeiter.TryGetValue(zuordnung.Value, out var sb))
                        fachbereich.Sachbearbeiter.Add(sb);
                }

                // Flags are set for every Fachbereich, even those with no staff, so Save writes
                // their lists back.
                foreach (var kvp in fachbereiche)
                    kvp.Value.SachbearbeiterLoaded = true;
            }
        }

        /// <summary>
        /// Brings the fbleasel rows of one Fachbereich in line with its LeaTypen: missing links are
        /// inserted, soft-deleted ones undeleted, and links no longer selected removed.
        /// </summary>
        private void SaveLeaSelection(Fachbereich fachbereich)
        {
            //Open selection
            var leaSelections = new List<FBLeaSel>();
            // Only an Id above zero is queried; otherwise the list stays empty and every LeaTyp is
            // inserted as a new link. Deleted rows are read too so they can be undeleted.
            if (fachbereich.Id > 0)
            {
                using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult,
                    "SELECT id, geloescht, leatypid FROM fbleasel WHERE fachbereichid = @fachbereichid", fachbereich.Id)
                )
                {
                    while (reader.Read())
                    {
                        // Only id, deletion flag and LeaTypId are needed to decide between insert,
                        // undelete and remove.
                        var leaSelection = new FBLeaSel
                        {
                            Id = VallaliaSQLValues.GetLong(reader, 0),
                            Geloescht = VallaliaSQLValues.GetBoolean(reader, 1),
                            LeaTypId = VallaliaSQLValues.GetLong(reader, 2)
                        };
                        // The reader is drained into a list so that no insert or undelete runs
                        // while it is still open.
                        leaSelections.Add(leaSelection);
                    }
                }
            }

            //insert selections
            var leaSelectionsUpdated = new List<FBLeaSel>(leaSelections.Count);
            // Both managers are fetched once, outside the loop.
            var leaSelManager = GetManager<FBLeaSelManager>();
            var leaManager = GetManager<LeaTypManager>();
            // Each LeaTyp's Id is overwritten by ImportOldLea before matching, so links are
            // matched on the id returned there, not on the id the object had when loaded.
            foreach (var lt in fachbereich.LeaTypen)
            {
                //get save new or existing Lea
                lt.Id = leaManager.ImportOldLea(lt.OldLeaTyp, lt.BereichNr);

                //check if leaSelection already exists
                var leaSelection = leaSelections.Find(a => a.LeaTypId == lt.Id);
                // No stored link for this type: a new selection is inserted with references to the
                // Fachbereich and the LeaTyp.
                if (leaSelection == null)
                    leaSelManager.InsertNew(new FBLeaSel {Fachbereich = fachbereich, LeaTyp = lt});
                else
                {
                    // A soft-deleted link is revived rather than inserting a second row for the
                    // same pair.
                    if (leaSelection.Geloescht)
                        leaSelManager.Undelete(leaSelection.Id);

                    //remember id for deleting not selected Leas later
                    leaSelectionsUpdated.Add(leaSelection);
                }
            }

            //delete not selected Lea-Selections
            foreach (var fbLeaSel in leaSelections)
            {
                // Stored links whose type is not selected any more are removed; this also calls
                // RemoveExisting on links that are already marked deleted. Links inserted above
                // are not in leaSelections and are unaffected.
                if (!leaSelectionsUpdated.Contains(fbLeaSel))
                    leaSelManager.RemoveExisting(fbLeaSel.Id);
            }
        }

        /// <summary>
        /// Returns true when a link was inserted or undeleted and false after an index-only update
        /// or no change; Save ignores the result.
        /// </summary>
        private bool SaveSelectedSachbearbeiter(Sachbearbeiter sachBearbeiter, long fbId, int sbIdx)
        {
            // At most one of the three flags becomes true; all false means the link exists, is
            // live and already has this index.
            bool insert = false, undelete = false, update = false;
            long fbZustSbId = 0;

            // Load link
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleResult,
                "SELECT id, geloescht, sbidx FROM FBZustSB WHERE sachbearbeiterid = @sachbearbeiterid AND fachbereichid = @fachbereichid", sachBearbeiter.Id, fbId)
            )
            {
                // No link row for this person and Fachbereich leads to an insert.
                if (!reader.Read())
                    insert = true;
                else if (VallaliaSQLValues.GetBoolean(reader, 1))
                {
                    // A soft-deleted link is marked for undelete; in this branch the stored sbidx
                    // is left as it is.
                    fbZustSbId = VallaliaSQLValues.GetLong(reader, 0);
                    undelete = true;
                }
                else if (VallaliaSQLValues.GetInt(reader, 2) != sbIdx)
                {
                    fbZustSbId = VallaliaSQLValues.GetLong(reader, 0);
                    update = true;
                }
            }

            // The reader is closed before any of these writes run.
            if (insert)
            {
                var obj = new FBZustSB
                {
                    FachbereichId = fbId,
                    SachbearbeiterId = sachBearbeiter.Id,
                    SbIdx = sbIdx
                };
                GetManager<FBZustSBManager>().InsertNew(obj);
                return true;
            }
            else if (undelete)
            {
                // Undelete works by id only; the other columns of the link keep their stored
                // values.
                GetManager<FBZustSBManager>().Undelete(fbZustSbId);
                return true;
            }
            else if (update)
            {
                // A fresh object carries only the id, both keys and the new index into
                // UpdateExisting.
                var obj = new FBZustSB
                {
                    Id = fbZustSbId,
                    FachbereichId = fbId,
                    SachbearbeiterId = sachBearbeiter.Id,
                    SbIdx = sbIdx
                };
                GetManager<FBZustSBManager>().UpdateExisting(obj);
            }
            return false;
        }



        /// <summary>
        /// Lädt die <see cref="Fachbereich.VorlagenBeratungsManager"/> eines FB.
        /// </summary>
        /// <param name="fb">Fachbereich dessen Vorlagen geladen werdensollen</param>
        /// <exception cref="ArgumentNullException"><paramref name="fb"/> ist <b>null</b>.</exception>
        public void LoadVorlagenBM(Fachbereich fb)
        {
            // Fails before any state of the Fachbereich is touched.
            if (fb == null)
                throw new ArgumentNullException(nameof(fb));

            // List-change events are switched off while the list is cleared and refilled, then
            // restored and replaced by a single ResetBindings at the end.
            var oldRaiseListChangedEvents = fb.VorlagenBeratungsManager.RaiseListChangedEvents;
            fb.VorlagenBeratungsManager.RaiseListChangedEvents = false;

            // The flag is set before the list is refilled, so Save treats the list that results
            // from this load as authoritative.
            fb.VorlagenBeratungsManagerLoaded = true;
            fb.VorlagenBeratungsManager.Clear();

            // The result can contain deleted groups; the loop below skips them.
            var groups = LoadVorlagenGruppe<FBVorlagenGruppeBM>(fb.Id, FBVorlagenArt.BeratungsManager);
            // The early return still restores the event setting and raises the reset, so bound
            // views see the cleared list.
            if (groups.Count == 0)
            {
                fb.VorlagenBeratungsManager.RaiseListChangedEvents = oldRaiseListChangedEvents;
                if (oldRaiseListChangedEvents)
                    fb.VorlagenBeratungsManager.ResetBindings();
                return;
            }

            //alle untergruppen zu Hauptgruppen hinzufügen
            // -> leichterer Zugriff, da alle Gruppen in einer Liste vorliegen
            var groupById = new Dictionary<long, FBVorlagenGruppeBM>();
            // Dictionary.Add throws on a duplicate id. Deleted groups are included, so a subgroup
            // of a deleted main group attaches to that main group, which itself stays out of the
            // list, so neither appears.
            foreach (var group in groups)
                groupById.Add(group.Id, group);

            // alle Vorlagen aus der BM-Datenbank laden
            var lstAllBmTables = new List<FBVorlageBMTabelle>();
            // Reads every live table in any live group of this Fachbereich in one query; fb.Id is
            // inlined into the join condition.
            var sqlBmTables = "SELECT "
                              + FBVorlageBMTabelleManager.StandardFieldList
                              + " FROM "
                              + FBVorlageBMTabelleManager.StandardFromList
                              + " INNER JOIN fbvorlagengruppe AS gr ON gr.geloescht = FALSE AND gr.id = FBVorlageBMTabelle.gruppeid AND gr.fachbereichid = " + fb.Id
                              + " WHERE FBVorlageBMTabelle.geloescht = FALSE ";

            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sqlBmTables))
            {
                while (reader.Read())
                {
                    var table = new FBVorlageBMTabelle();

                    // BeginInit/EndInit bracket the load, and Changed is cleared so freshly read
                    // tables do not count as edits.
                    table.BeginInit();
                    FBVorlageBMTabelleManager.LoadFromReader(reader, table, 0);
                    table.Changed = false;
                    table.EndInit();

                    lstAllBmTables.Add(table);
                }
            }

            // Only main groups are collected here; subgroups are reached through their main
            // group's Untergruppen.
            var bindingView = new BindingListView<FBVorlagenGruppeBM>();
            foreach (var group in groups)
            {
                // Deleted groups are left out, together with the tables they hold.
                if (group.Geloescht) continue;

                // A HauptgruppeId of 0 marks a main group.
                if (group.HauptgruppeId == 0)
                {
                    //Hauptgruppe
                    group.Fachbereich = fb;

                    //Tabellen füllen
                    group.BeratungsManagerVorlagen.AddRange(lstAllBmTables.FindAll(table => table.GruppeId == group.Id));
                    // Each table gets its back reference, then Changed is cleared so loading does
                    // not count as an edit when SaveVorlagenBM checks template.Changed.
                    foreach (var template in group.BeratungsManagerVorlagen)
                    {
                        template.Gruppe = group;
                        template.Changed = false;
                    }

                    // Cleared last, after the group has received its tables.
                    group.Changed = false;
                    bindingView.Add(group);
                }
                else
                {
                    FBVorlagenGruppeBM mainGroup;
                    // A subgroup whose main group is not among the loaded groups is dropped from
                    // the result.
                    if (groupById.TryGetValue(group.HauptgruppeId, out mainGroup))
                    {
                        group.Fachbereich = fb;
                        group.Hauptgruppe = mainGroup;

                        //Tabellen füllen
                        group.BeratungsManagerVorlagen.AddRange(lstAllBmTables.FindAll(table => table.GruppeId == group.Id));
                        foreach (var template in group.BeratungsManagerVorlagen)
                        {
                            template.Gruppe = group;
                            template.Changed = false;
                        }

                        group.Changed = false;
                        // Adding the subgroup may touch the main group, so its Changed flag is
                        // cleared again afterwards.
                        mainGroup.Untergruppen.Add(group);
                        mainGroup.Changed = false;
                    }
                }
            }

            // Main groups are added in the order LoadVorlagenGruppe returned them.
            fb.VorlagenBeratungsManager.AddRange(bindingView);

            // Same restore as on the early-return path, now with the filled list.
            fb.VorlagenBeratungsManager.RaiseListChangedEvents = oldRaiseListChangedEvents;
            if (oldRaiseListChangedEvents)
                fb.VorlagenBeratungsManager.ResetBindings();
        }

        /// <summary>
        /// Speichert alle Vorlagen des Fachbereich und löscht die in DB vorhandenen, aber nicht in der Collection angeführten Templates.
        /// </summary>
        /// <param name="deletedNotIncluded">Alle Vorlagen löschen, die nicht in den Vorlagen enthalten sind.</param>
        private void SaveVorlagenBM(Fachbereich fb, bool deletedNotIncluded)
        {
            // do everything in a transaction to make sure we have a consistent state
            using (var transaction = Connection.StartTransaction())
            {
                // These lists record what was kept, so the optional removal step can delete stored
                // rows absent from them.
                var savedGroupIds = new List<long>();
                var savedVorlageIds = new List<long>();

                // One table manager serves every insert, undelete, update and removal in this
                // method.
                var manager = GetManager<FBVorlageBMTabelleManager>();

                // save all groups and groups
                var flatGroups = new List<FBVorlagenGruppe>(Fachbereich.GetFlatVorlagenGruppen(fb.VorlagenBeratungsManager));

                // Groups are written first so every kept group has an Id that the tables' gruppeid
                // can refer to; the returned ids leave out deleted groups.
                var savedIds = SaveVorlagenGruppen(fb.Id, FBVorlagenArt.BeratungsManager, flatGroups);
                // Maps group id to a map from TabellenNummer to the stored table row.
                var allGroupTables = new Dictionary<long, Dictionary<int, FBVorlageBMTabelle>>();

                // Nur Sparen wen auch mindstens eine Gruppe gespeichert wird
                if (savedIds.Count > 0)
                {
                    // lade die Tabellen der diese Fachbereichs
                    string sqlCommand = "SELECT " + FBVorlageBMTabelleManager.StandardFieldList
                                        + " FROM " + FBVorlageBMTabelleManager.StandardFromList
                                        + " WHERE gruppeid IN("
                                        + VallaliaDbUtils.JoinCollection(savedIds, Connection.ServerType) + ") "
                                        + "ORDER BY gruppeid, geloescht ASC";


                    // ORDER BY geloescht ASC puts live rows before deleted ones, so when a group
                    // holds a table number twice the live row wins the ContainsKey check below.
                    using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sqlCommand))
                    {
                        while (reader.Read())
                        {
                            var template = new FBVorlageBMTabelle();

                            FBVorlageBMTabelleManager.LoadFromReader(reader, template, 0);
                            template.Changed = false;

                            Dictionary<int, FBVorlageBMTabelle> groupTables;
                            if (!allGroupTables.TryGetValue(template.GruppeId, out groupTables))
                            {
                                groupTables = new Dictionary<int, FBVorlageBMTabelle>();
                                allGroupTables.Add(template.GruppeId, groupTables);
                            }

                            // Only the first row per table number is kept. Example: group 4 stores
                            // table 2 live and deleted; the live row is kept.
                            if (!groupTables.ContainsKey(template.TabellenNummer))
                                groupTables.Add(template.TabellenNummer, template);

                        }
                    }
                }

                //DB Auslesen und updates und Einfüge-Operationen durchführen
                foreach (FBVorlagenGruppeBM group in flatGroups)
                {
                    // Deleted groups are skipped and their ids never reach savedGroupIds, so with
                    // deletedNotIncluded they are removed below.
                    if (group.Geloescht) continue;

                    // lade alle gespeicherte Vorlagen zu dieser Gruppe deren HID angelegt wurden
                    Dictionary<int, FBVorlageBMTabelle> savedTables;
                    // A group without stored tables gets an empty map, so all of its new tables
                    // are inserted.
                    if (!allGroupTables.TryGetValue(group.Id, out savedTables))
                        savedTables = new Dictionary<int, FBVorlageBMTabelle>();

                    #region Update/Insert Tabellen

                    // check Vorlage for Updates/Inserts
                    foreach (var template in group.BeratungsManagerVorlagen)
                    {
                        // Deleted templates are skipped; since their ids are not recorded, the
                        // removal step deletes the stored rows.
                        if (template.Geloescht) continue;

                        // A template with Id 0 is matched against the stored rows by
                        // TabellenNummer, which avoids a second row for a number that already
                        // exists.
                        if (template.Id == 0)
                        {
                            //Insert if new
                            FBVorlageBMTabelle savedTable;
                            if (!savedTables.TryGetValue(template.TabellenNummer, out savedTable))
                            {
                                // Only when no stored row carries this table number.
                                manager.InsertNew(template);
                            }
                            else
                            {
                                // The stored id and creator firm are adopted; the other fields of
                                // the stored row are not rewritten here.
                                template.Id = savedTable.Id;
                                template.ErstelltVonFirmaId = savedTable.ErstelltVonFirmaId;

                                // A matched row that is soft-deleted is revived.
                                if (savedTable.Geloescht)
                                {
                                    //löschmarkierte Vorlagen wieder herstellen
                                    manager.Undelete(template.Id);
                                }
                            }
                        }
                        else
                        {
                            //Update if changed
                            if (template.Changed)
                            {
                                // Templates that already have an id are written only when Changed
                                // is set.
                                manager.UpdateExisting(template);
                            }
                        }

                        // Records the id the template holds at this point, so the removal query
                        // keeps its row.
                        savedVorlageIds.Add(template.Id);
                    }

                    #endregion Update/Insert

                    //alle rets. Vorlagen als "gespeichert" markieren
                    savedGroupIds.Add(group.Id);
                }

                //delete Vorlagen, wenn nicht in Collection enthalten
                if (deletedNotIncluded)
                {
                    // Groups of this Fachbereich and kind that were not saved above are removed
                    // first.
                    RemoveInvalidVorlagenGruppen(fb.Id, FBVorlagenArt.BeratungsManager, savedGroupIds);

                    var removeIds = new List<long>(); //nicht gleich löschen, da wir bereits im Wohnzimmer-loop (reader) sind

                    // Reads every live table in any group of this Fachbereich; the join does not
                    // filter on the group's vorlagenart.
                    using (var reader = VallaliaDataConnector.ExecuteReader(Connection,
                        "SELECT FBVorlageBMTabelle.id"
                        + " FROM FBVorlageBMTabelle"
                        + " INNER JOIN fbvorlagengruppe ON (FBVorlageBMTabelle.gruppeid = fbvorlagengruppe.id)"
                        + " WHERE FBVorlageBMTabelle.geloescht = FALSE"
                        + " AND fbvorlagengruppe.fachbereichid = " + fb.Id))
                    {
                        while (reader.Read())
                        {
                            var id = VallaliaSQLValues.GetLong(reader, 0);

                            // List.Contains is a linear scan, one per stored row.
                            if (!savedVorlageIds.Contains(id))
                                removeIds.Add(id);
                        }
                    }

                    // Removals run only after the reader is disposed.
                    foreach (var id in removeIds)
                        manager.RemoveExisting(id);
                }

                // Commit comes last, so groups, tables and removals are committed together.
                transaction?.Commit();
            }
        }


        //#################### Export/Import - Vorlagen Dokumente ####################


        /// <returns>Liste aller Dokumentenvorlagen-Gruppen. Die einzelnen Vorlagen sind unter <see cref="FBVorlagenGruppeDokument.DokumentVorlagen"/> wiederzufinden.</returns>
        public List<FBVorlagenGruppeDokument> LoadVorlagenDokumente()
        {

            // Passes null as the Fachbereich id, the same value SaveVorlagenDokumente uses, so
            // these groups belong to no Fachbereich.
            var groups = LoadVorlagenGruppe<FBVorlagenGruppeDokument>(null, FBVorlagenArt.Dokument);  // Methode kann nie null retournieren
            // Returns a new empty list rather than querying templates with an empty IN list.
            if (groups.Count == 0) return new List<FBVorlagenGruppeDokument>();

            // Dictionary.Add throws on a duplicate group id; deleted groups are included so their
            // subgroups can still find them.
            var groupsById = new Dictionary<long, FBVorlagenGruppeDokument>();
            foreach (var group in groups)
                groupsById.Add(group.Id, group);

            // alle Vorlagen aus der DB laden
            var dokVorlagen = new List<FBDokumentVorlage>();
            // The IN list holds ids of every loaded group, but the join on gr.geloescht = FALSE
            // keeps templates of deleted groups out.
            var sqlDokVorlagen = "SELECT "
                                           + FBDokumentVorlageManager.StandardFieldList
                                           + " FROM "
                                           + FBDokumentVorlageManager.StandardFromList
                                           + " INNER JOIN fbvorlagengruppe AS gr ON gr.geloescht = FALSE AND gr.id = FBDokumentVorlage.gruppeid "
                                           + " WHERE FBDokumentVorlage.geloescht = FALSE AND FBDokumentVorlage.gruppeid IN("
                                           + VallaliaDbUtils.JoinCollection(groupsById.Keys, Connection.ServerType) + ")";

            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sqlDokVorlagen))
            {
                while (reader.Read())
                {
                    var template = new FBDokumentVorlage();

                    // BeginInit/EndInit bracket the load and Changed is cleared, so a freshly read
                    // template does not count as edited.
                    template.BeginInit();
                    FBDokumentVorlageManager.LoadFromReader(reader, template, 0);
                    template.Changed = false;
                    template.EndInit();

                    dokVorlagen.Add(template);

                }
            }

            // Only main groups go into the returned list; subgroups hang off Untergruppen.
            var lstGroups = new List<FBVorlagenGruppeDokument>();
            foreach (var group in groups)
            {
                if (group.Geloescht) continue;

                // A HauptgruppeId of 0 marks a main group.
                if (group.HauptgruppeId == 0)
                {
                    // Hauptgruppe
                    group.DokumentVorlagen.AddRange(dokVorlagen.FindAll(item => item.GruppeId == group.Id));
                    // Each template gets its back reference, and Changed is cleared so linking is
                    // not seen as an edit.
                    foreach (var template in group.DokumentVorlagen)
                    {
                        template.Gruppe = group;
                        template.Changed = false;
                    }
                    group.Changed = false;

                    lstGroups.Add(group);
                }
                else
                {
                    FBVorlagenGruppeDokument mainGroup;
                    // A subgroup whose main group is not among the loaded groups is dropped.
                    if (groupsById.TryGetValue(group.HauptgruppeId, out mainGroup))
                    {
                        group.Hauptgruppe = mainGroup;

                        group.DokumentVorlagen.AddRange(dokVorlagen.FindAll(item => item.GruppeId == group.Id));
                        foreach (var template in group.DokumentVorlagen)
                        {
                            template.Gruppe = group;
                            template.Changed = false;
                        }
                        group.Changed = false;

                        // Adding the subgroup may touch the main group, so its Changed flag is
                        // cleared again.
                        mainGroup.Untergruppen.Add(group);
                        mainGroup.Changed = false;
                    }
                }
            }

            return lstGroups;
        }


        /// <summary>
        /// Same pipeline as SaveVorlagenBM, applied to the groups with no Fachbereich; templates
        /// are matched by their file path. Pass false for deletedNotIncluded to merge without
        /// removing anything.
        /// </summary>
        public void SaveVorlagenDokumente(IEnumerable<FBVorlagenGruppeDokument> dokVorlagen, bool deletedNotIncluded)
        {
            // Checked before a transaction is opened.
            if (dokVorlagen == null)
                throw new ArgumentNullException(nameof(dokVorlagen));

            // Uses this manager's StartTransaction; a null transaction skips the Commit at the
            // end.
            using (var transaction = StartTransaction())
            {
                var savedGroupIds = new List<long>();
                var savedVorlageIds = new List<long>();

                var manager = GetManager<FBDokumentVorlageManager>();

                // save all groups and groups
                var flatGroups = new List<FBVorlagenGruppe>(Fachbereich.GetFlatVorlagenGruppen(dokVorlagen));

                // null makes SaveVorlagenGruppen look up groups whose fachbereichid is 0 or NULL.
                var savedIds = SaveVorlagenGruppen(null, FBVorlagenArt.Dokument, flatGroups);

                // Maps group id to a map from file path to the stored template row.
                var allGroupTemplates = new Dictionary<long, Dictionary<string, FBDokumentVorlage>>();

                // Nur Sparen wen auch mindstens eine Gruppe gespeichert wird
                if (savedIds.Count > 0)
                {
                    // lade die Dokumentenvorlagen-HIDs
                    string sqlCommand = "SELECT " + FBDokumentVorlageManager.StandardFieldList
                                        + " FROM " + FBDokumentVorlageManager.StandardFromList
                                        + " WHERE gruppeid IN("
                                        + VallaliaDbUtils.JoinCollection(savedIds, Connection.ServerType) + ") "
                                        + "ORDER BY gruppeid, geloescht ASC";


                    // ORDER BY geloescht ASC makes the live row win when two rows resolve to the
                    // same file path.
                    using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sqlCommand))
                    {
                        while (reader.Read())
                        {
                            var template = new FBDokumentVorlage();

                            FBDokumentVorlageManager.LoadFromReader(reader, template, 0);
                            template.Changed = false;

                            Dictionary<string, FBDokumentVorlage> groupTemplates;
                            if (!allGroupTemplates.TryGetValue(template.GruppeId, out groupTemplates))
                            {
                                // The comparer ignores case, so "Brief.DOCX" and "brief.docx"
                                // count as the same template.
                                groupTemplates = new Dictionary<string, FBDokumentVorlage>(StringComparer.OrdinalIgnoreCase);
                                allGroupTemplates.Add(template.GruppeId, groupTemplates);
                            }

                            // möglichen LDM-Dateinamen für Uniqueness-query erstellen
                            var ldmName = template.GetFile(Laufwerk);
                            // Only the first row per path is kept.
                            if (!groupTemplates.ContainsKey(ldmName))
                                groupTemplates.Add(ldmName, template);
                        }
                    }
                }

                //DB Auslesen und updates und Einfüge-Operationen durchführen
                foreach (FBVorlagenGruppeDokument group in flatGroups)
                {
                    // Deleted groups are skipped and their ids not recorded, so with
                    // deletedNotIncluded they are removed below.
                    if (group.Geloescht) continue;

                    // lade alle gespeicherte Vorlagen zu dieser Gruppe deren HID angelegt wurden
                    Dictionary<string, FBDokumentVorlage> savedTable;
                    // A group without stored templates gets an empty map; every new template in it
                    // is inserted.
                    if (!allGroupTemplates.TryGetValue(group.Id, out savedTable))
                        savedTable = new Dictionary<string, FBDokumentVorlage>();

                    #region Update/Insert Tabellen

                    // check Vorlage for Updates/Inserts
                    foreach (var template in group.DokumentVorlagen)
                    {
                        // Deleted templates are skipped, so their stored rows count as not
                        // included.
                        if (template.Geloescht) continue;

                        if (template.Id == 0)
                        {
                            //Insert if new
                            FBDokumentVorlage savedTemplate;
                            // A template with Id 0 is matched against stored rows by its file
                            // path, computed the same way as the keys above.
                            if (!savedTable.TryGetValue(template.GetFile(Laufwerk), out savedTemplate))
                            {
                                manager.InsertNew(template);
                            }
                            else
                            {
                                // The stored id and creator firm are adopted; the other stored
                                // fields are not rewritten here.
                                template.Id = savedTemplate.Id;
                                template.ErstelltVonFirmaId = savedTemplate.ErstelltVonFirmaId;

                                // A matched row that is soft-deleted is revived.
                                if (savedTemplate.Geloescht)
                                {
                                    //löschmarkierte Vorlagen wieder herstellen
                                    manager.Undelete(template.Id);
                                }
                            }
                        }
                        else
                        {
                            //Update if changed
                            if (template.Changed)
                            {
                                // Templates that already have an id are written only when Changed
                                // is set.
                                manager.UpdateExisting(template);
                            }
                        }

                        // The id is recorded so the removal step keeps this row.
                        savedVorlageIds.Add(template.Id);
                    }

                    #endregion Update/Insert

                    //alle rets. Vorlagen als "gespeichert" markieren
                    savedGroupIds.Add(group.Id);
                }

                //delete Vorlagen, wenn nicht in Collection enthalten
                if (deletedNotIncluded)
                {
                    // Removes live document groups with no Fachbereich whose ids were not saved
                    // above.
                    RemoveInvalidVorlagenGruppen(null, FBVorlagenArt.Dokument, savedGroupIds);

                    var removeIds = new List<long>(); //nicht gleich löschen, da wir bereits im Wohnzimmer-loop (reader) sind

                    // Covers every live template whose group has fachbereichid 0 or NULL, matching
                    // how the groups were selected.
                    using (var reader = VallaliaDataConnector.ExecuteReader(Connection,
                        "SELECT FBDokumentVorlage.id"
                        + " FROM FBDokumentVorlage"
                        + " INNER JOIN fbvorlagengruppe ON (FBDokumentVorlage.gruppeid = fbvorlagengruppe.id)"
                        + " WHERE FBDokumentVorlage.geloescht = FALSE"
                        + " AND (fbvorlagengruppe.fachbereichid = 0 OR fbvorlagengruppe.fachbereichid IS NULL)"))
                    {
                        while (reader.Read())
                        {
                            var id = VallaliaSQLValues.GetLong(reader, 0);

                            if (!savedVorlageIds.Contains(id))
                                removeIds.Add(id);
                        }
                    }

                    // Removals run only after the reader is disposed.
                    foreach (var id in removeIds)
                        manager.RemoveExisting(id);
                }

                // Commit comes last, so groups, templates and removals are committed together.
                transaction?.Commit();
            }
        }


        //#################### Korrespondenz- / Berechnungsbausteine ####################


        /// <summary>
        /// Lädt alle Korrespondenzbausteine des Fachbereichs
        /// </summary>
        /// <param name="fachbereich">Geladene Fachbereich</param>
        /// <exception cref="ArgumentNullException"><paramref name="fachbereich"/> is null.</exception>
        public void LoadVorlagenKorrBausteine(Fachbereich fachbereich)
        {
            // Fails before the single-item overload creates its array.
            if (fachbereich == null)
                throw new ArgumentNullException(nameof(fachbereich));

            // Wraps the one Fachbereich in an array so the batch overload does the work.
            LoadVorlagenKorrBausteine(new[] {fachbereich});
        }

        /// <summary>
        /// Lädt die Korrespondenzbausteine der übergebenen Fachbereiche
        /// </summary>
        /// <param name="fachbereiche">Fachbereiche-Collection dessen Gruppen und Vorlagen geladen werden</param>
        /// <exception cref="ArgumentNullException"><paramref name="fachbereiche"/> is null.</exception>
        public void LoadVorlagenKorrBausteine(IEnumerable<Fachbereich> fachbereiche)
        {
            // Checked before any Fachbereich is modified.
            if (fachbereiche == null)
                throw new ArgumentNullException(nameof(fachbereiche));

            // only load data once per geladener fachbereich (wenn aus kanzlei geladene bausteine zugeordnet sind)
            var savedKorrBausteine = new Dictionary<long, KorrBaustein>();

            foreach (var fachbereich in fachbereiche)
            {
                // Events are switched off for the clear and refill and restored in the finally
                // block.
                var oldRaiseListChangedEvents = fachbereich.VorlagenKorrBausteine.RaiseListChangedEvents;
                fachbereich.VorlagenKorrBausteine.RaiseListChangedEvents = false;

                // The flag is set before the list is cleared, so Save treats the result of this
                // load as complete.
                fachbereich.VorlagenKorrBausteineLoaded = true;
                fachbereich.VorlagenKorrBausteine.Clear();

                // The finally also runs on the continue below and on exceptions, so the event
                // setting is always restored and bound views get a reset.
                try
                {
                    var groups = LoadVorlagenGruppe<FBVorlagenGruppeKorrBaustein>(fachbereich.Id, FBVorlagenArt.KorrBaustein);
                    // A Fachbereich without groups keeps its now-empty list and moves on.
                    if (groups.Count == 0) continue;

                    // The groups are handed on as the interface type LoadVorlagenBausteine
                    // expects.
                    var allGroups = new List<IFBVorlagenGruppeBausteine>();
                    var groupById = new Dictionary<long, IFBVorlagenGruppeBausteine>();
                    foreach (var group in groups)
                    {
                        // Dictionary.Add throws if two groups share an id.
                        groupById.Add(group.Id, group);
                        allGroups.Add(group);
                    }

                    // Builds the group tree with its Bausteine; the kind must match the groups
                    // loaded above.
                    var vorlagenBausteine = LoadVorlagenBausteine(fachbereich, FBVorlagenArt.KorrBaustein, allGroups, groupById, savedKorrBausteine);

                    // Appends to the list that was cleared above, so repeated loads do not pile up
                    // entries.
                    fachbereich.VorlagenKorrBausteine.AddRange(vorlagenBausteine);
                }
                finally
                {
                    fachbereich.VorlagenKorrBausteine.RaiseListChangedEvents = oldRaiseListChangedEvents;
                    if (oldRaiseListChangedEvents)
                        fachbereich.VorlagenKorrBausteine.ResetBindings();
                }
            }
        }


        /// <summary>
        /// Lädt die Berechnungsbausteine des übergebenen Fachbereichs
        /// </summary>
        /// <param name="fachbereich">Fachbereich-Collection dessen Gruppen und Vorlagen geladen werden</param>
        /// <exception cref="ArgumentNullException"><paramref name="fachbereich"/> is null.</exception>
        public void LoadVorlagenBerBausteine(Fachbereich fachbereich)
        {
            // Fails before the single-item overload creates its array.
            if (fachbereich == null)
                throw new ArgumentNullException(nameof(fachbereich));

            // Wraps the one Fachbereich in an array so the batch overload does the work.
            LoadVorlagenBerBausteine(new[] { fachbereich });
        }

        /// <summary>
        /// Lädt die Berechnungsbausteine der übergebenen Fachbereiche
        /// </summary>
        /// <param name="fachbereiche">Fachbereiche-Collection dessen Gruppen und Vorlagen geladen werden</param>
        /// <exception cref="ArgumentNullException"><paramref name="fachbereiche"/> is null.</exception>
        public void LoadVorlagenBerBausteine(IEnumerable<Fachbereich> fachbereiche)
        {
            // Checked before any Fachbereich is modified.
            if (fachbereiche == null)
                throw new ArgumentNullException(nameof(fachbereiche));

            // only load data once per geladener fachbereich (wenn aus kanzlei geladene bausteine zugeordnet sind)
            var savedKorrBausteine = new Dictionary<long, KorrBaustein>();

            foreach (var fachbereich in fachbereiche)
            {
                // Same event handling as the Korr loader, applied to VorlagenBerBausteine.
                var oldRaiseListChangedEvents = fachbereich.VorlagenBerBausteine.RaiseListChangedEvents;
                fachbereich.VorlagenBerBausteine.RaiseListChangedEvents = false;

                // Flag set before clearing, so Save treats the freshly loaded list as complete.
                fachbereich.VorlagenBerBausteineLoaded = true;
                fachbereich.VorlagenBerBausteine.Clear();

                // The finally restores the event setting even after the continue below or an
                // exception.
                try
                {
                    // The Ber groups are stored under FBVorlagenArt.KorrBausteinBericht; the same
                    // value is used when saving them.
                    var groups = LoadVorlagenGruppe<FBVorlagenGruppeBerBaustein>(fachbereich.Id, FBVorlagenArt.KorrBausteinBericht);
                    // A Fachbereich without groups keeps its now-empty list.
                    if (groups.Count == 0) continue;

                    var allGroups = new List<IFBVorlagenGruppeBausteine>();
                    var groupById = new Dictionary<long, IFBVorlagenGruppeBausteine>();
                    foreach (var group in groups)
                    {
                        // Dictionary.Add throws if two groups share an id.
                        groupById.Add(group.Id, group);
                        allGroups.Add(group);
                    }

                    // Same shared loader as the Korr variant, with the Bericht kind.
                    var vorlagenBausteine = LoadVorlagenBausteine(fachbereich, FBVorlagenArt.KorrBausteinBericht, allGroups, groupById, savedKorrBausteine);

                    // Appends to the list that was cleared above.
                    fachbereich.VorlagenBerBausteine.AddRange(vorlagenBausteine);
                }
                finally
                {
                    fachbereich.VorlagenBerBausteine.RaiseListChangedEvents = oldRaiseListChangedEvents;
                    if (oldRaiseListChangedEvents)
                        fachbereich.VorlagenBerBausteine.ResetBindings();
                }
            }
        }


        /// <summary>
        /// Speichert Korrespondenz oder Berechnungsbausteine dieses Fachbereichs und löscht die nicht im VorlagenManager angeführen Datenbankeinträge.
        /// </summary>
        /// <param name="deletedNotIncluded">Alle Vorlagen mit der aktuellen FachbereichId löschen, die nicht im VorlagenManager enthalten sind.</param>
        private void SaveVorlagenBausteine(Fachbereich fachbereich, FBVorlagenArt vorlagenArt, bool deletedNotIncluded)
        {
            // Checked before a transaction is opened.
            if (fachbereich == null)
                throw new ArgumentNullException(nameof(fachbereich));

            // A null transaction skips the Commit at the end.
            using (var transaction = StartTransaction())
            {
                var savedGroupIds = new List<long>();
                var savedVorlageIds = new List<long>();

                // One manager serves both kinds; they differ only in which groups are saved and in
                // the vorlagenart filter used for removal.
                var manager = GetManager<FBKorrBausteinManager>();

                // save all groups and groups
                List<FBVorlagenGruppe> flatGroups;
                // Chooses the in-memory tree that matches the kind; any other kind throws before
                // anything is written, and the transaction is not committed.
                switch (vorlagenArt)
                {
                    case FBVorlagenArt.KorrBaustein: 
                        flatGroups = new List<FBVorlagenGruppe>(Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenKorrBausteine));
                        break;
                    case FBVorlagenArt.KorrBausteinBericht: 
                        flatGroups = new List<FBVorlagenGruppe>(Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenBerBausteine));
                        break;
                    default: 
                        throw new ArgumentException("Vorlagenart " + vorlagenArt + " unzulässig oder noch nicht implementiert.");
                }

                // Groups are written first so every kept group has an Id for the Bausteine's
                // gruppeid.
                var savedIds = SaveVorlagenGruppen(fachbereich.Id, vorlagenArt, flatGroups);
                // Maps group id to a map from BausteinId to the stored Baustein row.
                var allGroupBausteine = new Dictionary<long, Dictionary<long, FBKorrBaustein>>();

                // Nur Sparen wen auch mindstens eine Gruppe gespeichert wird
                if (savedIds.Count > 0)
                {
                    // lade die Tabellen der diese Fachbereichs
                    string sqlCommand = "SELECT " + FBKorrBausteinManager.StandardFieldList
                                        + " FROM " + FBKorrBausteinManager.StandardFromList
                                        + " WHERE gruppeid IN("
                                        + VallaliaDbUtils.JoinCollection(savedIds, Connection.ServerType) + ") "
                                        + "ORDER BY gruppeid, geloescht ASC";

                    // ORDER BY geloescht ASC makes the live row win when a group holds the same
                    // BausteinId twice.
                    using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sqlCommand))
                    {
                        while (reader.Read())
                        {
                            var vorlage = new FBKorrBaustein();

                            FBKorrBausteinManager.LoadFromReader(reader, vorlage, 0);
                            vorlage.Changed = false;

                            Dictionary<long, FBKorrBaustein> groupBausteine;
                            if (!allGroupBausteine.TryGetValue(vorlage.GruppeId, out groupBausteine))
                            {
                                groupBausteine = new Dictionary<long, FBKorrBaustein>();
                                allGroupBausteine.Add(vorlage.GruppeId, groupBausteine);
                            }

                            // Only the first row per BausteinId is kept.
                            if (!groupBausteine.ContainsKey(vorlage.BausteinId))
                                groupBausteine.Add(vorlage.BausteinId, vorlage);
                        }
                    }
                }

                //DB Auslesen und updates und Einfüge-Operationen durchführen
                foreach (var group in flatGroups)
                {
                    // Every group in the flattened list must implement IFBVorlagenGruppeBausteine;
                    // any other type makes this cast throw.
                    IFBVorlagenGruppeBausteine groupBausteine = (IFBVorlagenGruppeBausteine)group;
                    // Deleted groups are skipped and their ids not recorded, so with
                    // deletedNotIncluded they are removed below.
                    if (groupBausteine.Geloescht) continue;

                    // lade alle gespeicherte Vorlagen zu dieser Gruppe deren HID angelegt wurden
                    Dictionary<long, FBKorrBaustein> savedTable;
                    // A group without stored Bausteine gets an empty map, so each new one is
                    // inserted.
                    if (!allGroupBausteine.TryGetValue(groupBausteine.Id, out savedTable))
                        savedTable = new Dictionary<long, FBKorrBaustein>();

                    #region Update/Insert Tabellen

                    // check Vorlage for Updates/Inserts
                    foreach (var baustein in groupBausteine.VorlagenBausteine)
                    {
                        // Deleted Bausteine are skipped, so their stored rows count as not
                        // included.
                        if (baustein.Geloescht) continue;

                        // New Bausteine are matched against stored rows of the same group by
                        // BausteinId.
                        if (baustein.Id == 0)
                        {
                            //Insert if new
                            FBKorrBaustein saveFBBaustein;
                            // Only when this group holds no row for that BausteinId.
                            if (!savedTable.TryGetValue(baustein.BausteinId, out saveFBBaustein))
                            {
                                manager.InsertNew(baustein);
                            }
                            else
                            {
                                //vom unlöschen abgesehen auch für das erstmalige Speichern geladener, aber von RT nicht (mehr) enthaltener Bausteinvorlagen (h)
                                //notwendig, die in diesem Fall als gelöscht gespeichert werden
                                baustein.Id = saveFBBaustein.Id;
                                // The creator firm is adopted with the id; the other stored fields
                                // are not rewritten here.
                                baustein.ErstelltVonFirmaId = saveFBBaustein.ErstelltVonFirmaId;

                                // A matched row that is soft-deleted is revived.
                                if (saveFBBaustein.Geloescht)
                                {
                                    //löschmarkierte Vorlagen wieder herstellen
                                    manager.Undelete(baustein.Id);
                                }
                            }
                        }
                        else
                        {
                            //Update if changed
                            if (baustein.Changed)
                            {
                                // Bausteine that already have an id are written only when Changed
                                // is set.
                                manager.UpdateExisting(baustein);
                            }
                        }

                        // The id is recorded so the removal step keeps this row.
                        savedVorlageIds.Add(baustein.Id);
                    }

                    #endregion Update/Insert

                    //alle rets. Vorlagen als "gespeichert" markieren
                    savedGroupIds.Add(group.Id);
                }

                //delete Vorlagen, wenn nicht in Collection enthalten
                if (deletedNotIncluded)
                {
                    // Removes only groups of this Fachbereich and this kind that were not saved
                    // above.
                    RemoveInvalidVorlagenGruppen(fachbereich.Id, vorlagenArt, savedGroupIds);

                    var removeIds = new List<long>(); //nicht gleich löschen, da wir bereits im Wohnzimmer-loop (reader) sind

                    // Unlike the BeratungsManager removal, this query also filters on vorlagenart,
                    // so saving the Korr kind never removes Bericht rows and the reverse.
                    using (var reader = VallaliaDataConnector.ExecuteReader(Connection, 
                           "SELECT FBKorrBaustein.id"
                        + " FROM FBKorrBaustein "
                        + " INNER JOIN fbvorlagengruppe ON FBKorrBaustein.gruppeid = fbvorlagengruppe.id AND fbvorlagengruppe.fachbereichid = " + fachbereich.Id
                        + " AND fbvorlagengruppe.vorlagenart = " + (int)vorlagenArt
                        + " WHERE FBKorrBaustein.geloescht = FALSE"
                        ))
                    {
                        while (reader.Read())
                        {
                            var id = VallaliaSQLValues.GetLong(reader, 0);

                            if (!savedVorlageIds.Contains(id))
                                removeIds.Add(id);
                        }
                    }

                    // Removals run only after the reader is disposed.
                    foreach (var id in removeIds)
                        manager.RemoveExisting(id);
                }

                // Commit comes last, so groups, Bausteine and removals are committed together.
                transaction?.Commit();
            }
        }


        //#################### 3. Gruppen ####################

        /// <param name="vorlagenGruppen">Liste der zu speichernden Vorlagen-Gruppen</param>
        /// <returns>return savedIds- Eine Liste mit den Id's der erfolgreich (also hinterher in der db enthaltenden) Gruppen</returns>
        private List<long> SaveVorlagenGruppen(long? fachbereichid, FBVorlagenArt vorlagenArt, IEnumerable<FBVorlagenGruppe> vorlagenGruppen)
        {
            // The group manager serves every insert, undelete and update below.
            var manager = GetManager<FBVorlagenGruppeManager>();

            // lade alle gespeicherte Gruppen(sql liste: savedGroups)  deren HID angelegt wurden
            Dictionary<Guid, FBVorlagenGruppe> groupByHId = new Dictionary<Guid, FBVorlagenGruppe>();

            // Loads every stored group of this kind, deleted ones included, so a new in-memory
            // group can be matched to an existing row.
            string sqlCommand = "SELECT " + FBVorlagenGruppeManager.StandardFieldList
                                + " FROM " + FBVorlagenGruppeManager.StandardFromList
                                + " WHERE vorlagenart = " + (int)vorlagenArt;

            // A value filters by that Fachbereich; null selects groups with fachbereichid 0 or
            // NULL.
            if (fachbereichid.HasValue)
                sqlCommand += " AND fachbereichid = " + fachbereichid.Value;
            else // Datenbank-Inkonsistenz beachten
                sqlCommand += " AND (fachbereichid = 0 OR fachbereichid IS NULL)";

            // Live rows come first, so for a duplicate GruppenGuid the live row is the one kept
            // below.
            sqlCommand += " ORDER BY geloescht ASC"; //falls doppelte Einträge gecacht werden, die letzte Löschmarkierung benutzen


            // A copy of the input list, used only to compute each group's position.
            var flatGroupsToSave = new List<FBVorlagenGruppe>(vorlagenGruppen);
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sqlCommand))
            {
                while (reader.Read())
                {
                    var group = new FBVorlagenGruppe();

                    FBVorlagenGruppeManager.LoadFromReader(reader, group, 0);
                    group.Changed = false;

                    // key can occur more than once in db -> use first loaded key only (sql query ordered by geloescht)
                    //since guid, not hid is the key now, this may not happen anymore
                    if (!groupByHId.ContainsKey(group.GruppenGuid))
                        groupByHId.Add(group.GruppenGuid, group);
                }
            }

            var savedIds = new List<long>();

            // Gruppen updaten oder einfügen
            foreach (var group in vorlagenGruppen)
            {
                if (group.Geloescht) continue;
                // SortIndex is the position in the full list including deleted groups, e.g. [A
                // deleted, B, C] gives B 1 and C 2.
                group.SortIndex = flatGroupsToSave.IndexOf(group);

                // A group with Id 0 is matched to a stored row by GruppenGuid before anything is
                // inserted.
                if (group.Id == 0) //Insert
                {
                    FBVorlagenGruppe savedGroup;
                    // No stored row with this GruppenGuid: insert.
                    if (!groupByHId.TryGetValue(group.GruppenGuid, out savedGroup))
                        manager.InsertNew(group);
                    else
                    {
                        // ids laden, um Foreign-Key constraints zu gewährleisten (kann nicht null sein, da in group.id = 0 -> insert: Sql-Exception)
                        group.Id = savedGroup.Id;
                        // The stored id and creator firm are adopted so foreign keys from the
                        // templates point to the existing row.
                        group.ErstelltVonFirmaId = savedGroup.ErstelltVonFirmaId;

                        // A soft-deleted match is revived.
                        if (savedGroup.Geloescht)
                        {
                            //löschmarkierte Vorlagen wieder herstellen
                            manager.Undelete(group.Id);
                        }

                        // Only these four fields are compared; e.g. the same name with SortIndex
                        // moved from 3 to 1 triggers an update, while a change in any other field
                        // does not.
                        if (group.Bezeichnung != savedGroup.Bezeichnung || group.SortIndex != savedGroup.SortIndex
                            || group.HauptgruppeId != savedGroup.HauptgruppeId || group.Gesperrt != savedGroup.Gesperrt)
                        {
                            manager.UpdateExisting(group);
                        }
                    }
                }
                else
                {
                    //Update if changed
                    if (group.Changed)
                    {
                        // Groups that already have an id are written only when Changed is set.
                        manager.UpdateExisting(group);
                    }
                }

                // Deleted groups never reach this line, so callers do not read templates for them.
                savedIds.Add(group.Id);
            }

            return savedIds;
        }

        /// <summary>
        /// Entfernt alle Vorlagengruppen der Datenbank, die nicht in der übergebenen Collection <paramref name="validGrIds"/> enthalten ist.
        /// </summary>
        /// <param name="fachbereichid">Gewünschte Fachbereich-Id. Von Gruppen anderer Fachbereiche, oder die keine besitzen wird <b>nichts</b> gelöscht.</param>
        /// <param name="validGrIds">Gruppen Ids, die in der Datenbank verbleiben dürfen. Ids von Gruppenvorlagen, die nicht zum Fachbereich gehören werden jedoch ausgelassen.</param>
        private void RemoveInvalidVorlagenGruppen(long? fachbereichid, FBVorlagenArt vorlagenArt, List<long> validGrIds)
        {
            // A null list would otherwise treat every stored group as invalid.
            if (validGrIds == null)
                throw new ArgumentNullException(nameof(validGrIds));

            // Gruppen !nicht sofort löschen, da im select (reader) kein insert oder delete stattfinden kann
            var removeIds = new List<long>();


            // Only live groups of the given kind are candidates for removal.
            string sqlCommand = "SELECT id FROM FBVorlagenGruppe WHERE geloescht = FALSE AND VorlagenArt = " + (int)vorlagenArt;
                
            // Same Fachbereich filter as SaveVorlagenGruppen, so both methods see the same set of
            // groups.
            if (fachbereichid.HasValue)
                sqlCommand += " AND fachbereichid = " + fachbereichid.Value;
            else // Datenbank-Inkonsistenz beachten
                sqlCommand += " AND (fachbereichid = 0 OR fachbereichid IS NULL)";


            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sqlCommand))
            {
                while (reader.Read())
                {
                    var rId = VallaliaSQLValues.GetLong(reader, 0);
                    // Ids of the caller's groups that belong to another Fachbereich never come
                    // back from this query, so they are ignored.
                    if (!validGrIds.Contains(rId))
                        removeIds.Add(rId);
                }
            }

            // The manager is fetched only when there is something to remove.
            if (removeIds.Count > 0)
            {
                var manager = GetManager<FBVorlagenGruppeManager>();
                foreach (var id in removeIds)
                    manager.RemoveExisting(id);
            }
        }


        //#################### Export/Import ####################


        [EditorBrowsable(EditorBrowsableState.Never)]
        public FachbereicheExportData CreateExportData()
        {
            // The parameterless form includes the document templates.
            return CreateExportData(true);
        }

        /// <summary>
        /// Exports the live records that have Archiv set, optionally together with the document
        /// templates.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FachbereicheExportData CreateExportData(bool mitDokumentVorlagen)
        {
            // Staff and Lea types are not loaded; the export clears them anyway.
            var fachbereiche = new List<Fachbereich>(LoadFachbereiche(false, false));
            // Keeps only records that are not deleted and have Archiv set.
            fachbereiche.RemoveAll(item => item.Geloescht || !item.Archiv);

            // Without document templates an empty list is passed on, so no documents are exported.
            var vorlagenDokumente = mitDokumentVorlagen ? LoadVorlagenDokumente() : new List<FBVorlagenGruppeDokument>();

            // The overload does the loading and stripping of the template data.
            return CreateExportData(fachbereiche, vorlagenDokumente);
        }


        /// <summary>
        /// Builds the export from the given records and document groups, working on clones so the
        /// caller's objects are not the ones stripped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FachbereicheExportData CreateExportData(List<Fachbereich> fachbereiche, List<FBVorlagenGruppeDokument> dokVorlagen)
        {
            // Both lists are required; either may be empty.
            if (fachbereiche == null)
                throw new ArgumentNullException(nameof(fachbereiche));
            if (dokVorlagen == null)
                throw new ArgumentNullException(nameof(dokVorlagen));

            var exportData = new FachbereicheExportData();

            // With no records the template loading is skipped, but document groups are still
            // exported.
            if (fachbereiche.Count > 0)
            {
                //Load Data
                LoadVorlagenKorrBausteine(fachbereiche);
                // Both Baustein kinds are reloaded for every record even if already loaded, which
                // replaces any unsaved in-memory changes to them.
                LoadVorlagenBerBausteine(fachbereiche);

                foreach (var fachbereich in fachbereiche)
                {
                    // BeratungsManager templates are loaded only if missing, so an already loaded
                    // list is exported as it is.
                    if (!fachbereich.VorlagenBeratungsManagerLoaded)
                        LoadVorlagenBM(fachbereich);
                    // All changes below go to the clone returned by Clone(true).
                    var tempFB = (Fachbereich)fachbereich.Clone(true);

                    // The creator firm id is reset to 0 on the exported record.
                    tempFB.ErstelltVonFirmaId = 0;

                    // Lea types, staff, the Auftrag and BereichNr are cleared and their flags
                    // reset, so none of them travel with the export.
                    tempFB.LeaTypen.Clear();
                    tempFB.LeaTypenLoaded = false;

                    tempFB.Sachbearbeiter.Clear();
                    tempFB.SachbearbeiterLoaded = false;

                    tempFB.Auftragscode = null;
                    tempFB.Auftrag = null;
                    tempFB.AuftragLoaded = false;

                    tempFB.BereichNr = 0;

                    // Groups at every level are locked and lose their firm id;
                    // GetFlatVorlagenGruppen reaches subgroups too.
                    foreach (var group in Fachbereich.GetFlatVorlagenGruppen(tempFB.VorlagenBeratungsManager))
                    {
                        group.ErstelltVonFirmaId = 0;
                        group.Gesperrt = true;
                    }
                    foreach (var group in Fachbereich.GetFlatVorlagenGruppen(tempFB.VorlagenKorrBausteine))
                    {
                        group.ErstelltVonFirmaId = 0;
                        group.Gesperrt = true;
                    }
                    foreach (var group in Fachbereich.GetFlatVorlagenGruppen(tempFB.VorlagenBerBausteine))
                    {
                        group.ErstelltVonFirmaId = 0;
                        group.Gesperrt = true;
                    }

                    // Added after all stripping, so the export holds only the reduced clone.
                    exportData.AddFachbereich(tempFB);
                }
            }


            // Each document group is cloned before its firm ids are reset.
            foreach (var dokGruppe in dokVorlagen)
            {
                var tmpGroup = (FBVorlagenGruppeDokument)dokGruppe.Clone(true);
                // Wrapping in an array lets GetFlatVorlagenGruppen reach the group and all of its
                // subgroups.
                foreach (var group in Fachbereich.GetFlatVorlagenGruppen(new[] { tmpGroup }))
                {
                    group.ErstelltVonFirmaId = 0;
                }
                exportData.AddDokument(tmpGroup);
            }

            // Runs after all groups are added and also sets Gesperrt on every document group at
            // every level.
            foreach (var group in Fachbereich.GetFlatVorlagenGruppen(exportData.Dokumente))
            {
                group.ErstelltVonFirmaId = 0;
                group.Gesperrt = true;
            }

            // Every Baustein in the export loses its firm id and gets ArchivKz set.
            foreach (var baustein in exportData.Bausteine)
            {
                baustein.ErstelltVonFirmaId = 0;
                baustein.ArchivKz = true;
            }
            return exportData;
        }


        /// <summary>
        /// Imports exported records: each is matched to a stored record by FachGuid, then inserted
        /// or merged, and its templates are saved without removing anything already stored.
        /// </summary>
        public void ImportData(FachbereicheExportData data)
        {
            // Checked before any query runs.
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // Maps each imported record to its stored row, or to null when none exists; Add throws
            // if the same object appears twice.
            var fbLlist = new Dictionary<Fachbereich, Fachbereiche>();

            // lade die fachbereiche, die in der DB vorhanden sind
            foreach (var fb in data.Fachbereiche)
            {
                // Holds the standard field list, not a full command.
                var sqlCommand = FachbereicheManager.StandardFieldList;
                Fachbereiche savedFBSqlEntry = null;

                // The lookups run before the transaction is opened. ORDER BY geloescht ASC returns
                // a live row first when several share the FachGuid.
                using (var reader = VallaliaDataConnector.ExecuteReader(Connection,
                        "SELECT " + sqlCommand + " FROM fachbereiche WHERE fachguid = @fachguid ORDER BY geloescht ASC", fb.FachGuid)
                    )
                {
                    // Only the first row is read; further rows with the same FachGuid are ignored.
                    if (reader.Read())
                    {
                        savedFBSqlEntry = new Fachbereiche();
                        FachbereicheManager.LoadFromReader(reader, savedFBSqlEntry, 0);
                        savedFBSqlEntry.Changed = false;
                    }
                }

                // A null value later selects the insert path.
                fbLlist.Add(fb, savedFBSqlEntry);
            }


            // Bausteine, records and all templates are written in this one transaction; the
            // Bausteine go first whenever any are present.
            using (var t = StartTransaction())
            {
                // Insert & bausteine immer ersetzen
                if (data.Bausteine.Count > 0)
                    GetManager<KorrBausteinManager>().SaveBausteine(data.Bausteine);

                // in der db vorhandene fachbereiche speichern bzw. einfügen
                var fbManager = GetManager<FachbereicheManager>();
                // Iterates the keys; the stored row is fetched per key inside.
                foreach (var fb in fbLlist.Keys)
                {
                    var saveFbEntry = fbLlist[fb];

                    // insert new
                    if (saveFbEntry == null)
                    {
                        // No stored record with this FachGuid: the imported object is inserted as
                        // a new record.
                        fbManager.InsertNew(fb);

                        //vorhandenen Fachbereich updaten
                    }
                    else
                    {
                        // The stored id and creator firm are adopted, so the template saves below
                        // attach to the existing record.
                        fb.Id = saveFbEntry.Id;
                        fb.ErstelltVonFirmaId = saveFbEntry.ErstelltVonFirmaId;

                        // A soft-deleted stored record is revived.
                        if (saveFbEntry.Geloescht)
                        {
                            //löschmarkierte Vorlagen wieder herstellen
                            fbManager.Undelete(fb.Id);
                        }

                        // Only Nummer and Bezeichnung are copied to the stored row, and
                        // UpdateExisting runs only when that row then reports Changed; no other
                        // stored field is overwritten.
                        fb.Changed = false;  // klone sollte zwar auch kein gelöscht haben, aber sicher ist sicher
                        saveFbEntry.Nummer = fb.Nummer;
                        saveFbEntry.Bezeichnung = fb.Bezeichnung;

                        if (saveFbEntry.Changed)
                        {
                            fbManager.UpdateExisting(saveFbEntry);
                        }
                    }

                    // save all vorlagen and groups
                    SaveVorlagenBM(fb, false);

                    // false merges: Bausteine already stored but absent from the import are kept.
                    SaveVorlagenBausteine(fb, FBVorlagenArt.KorrBaustein, false);
                    SaveVorlagenBausteine(fb, FBVorlagenArt.KorrBausteinBericht, false);
                }

                //Dokumentenvorlagen
                if (data.Dokumente.Count > 0)
                {
                    // Document groups are saved with false too, so stored documents not in the
                    // import stay.
                    SaveVorlagenDokumente(data.Dokumente, false);
                }

                // Commit comes last, so a failure in any step above leaves this transaction
                // uncommitted.
                t?.Commit();
            }
        }
    }
}
