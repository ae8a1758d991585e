/*
 * Loads, saves and removes Laufzettel records together with the table they belong to, their
 * per-row settings, their per-row group permissions and their per-cell settings. Loading runs from
 * LoadFullLaufzettel to the table via TableManager, then the Laufzettel record, then
 * LoadRowSettings, LoadRowPermissions and LoadCellSettings. Each of these matches database ids to
 * the in-memory rows and cells and clears their change flags. SaveLaufzettel works inside one
 * transaction: the table first, then the Laufzettel record, then settings and permissions, each of
 * which inserts new items, updates changed ones and removes database items no longer referenced.
 * The inherited single-record insert, update, remove and load members are hidden behind
 * compile-error Obsolete markers, so callers go through the combined methods.
 */
#pragma warning disable 1591 // CS1591: Fehlender XML-Kommentar
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Kanzlei.Laufzettel
{
    /// -------------------------------------------------------------------
    /// <summary>
    ///  Verwaltungsklasse für die EigenschaftDbClass <see cref="LaufzettelTableManager"/>.
    /// </summary>
    /// <remarks>
    /// Dokumentation für die Klasse/Eigenschaft 'LaufzettelTableManager'
    /// 
    /// </remarks>
    /// -------------------------------------------------------------------
    public class LaufzettelTableManager : LaufzettelTableBaseManager
    {
        /// -------------------------------------------------------------------
        /// <summary>
        /// Erstellt eine neue Instanz der Klasse LaufzettelTableManager.
        /// </summary>
        /// <param name="laufwerk">
        /// Name des DatenbankLaufwerks (Zugriffsercht und Aktivtätsliste-Einstellungen
        /// werden über den Benutzer aus <see cref="VallaliaApp.Session"/> bestimmt; muss leer sein
        /// um auf das aktuelle Rootlaufwerk zuzugreifen.
        /// </param>
        /// -------------------------------------------------------------------
        public LaufzettelTableManager(string laufwerk)
            : base(laufwerk)
        {
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Erstellt eine neue Instanz der Klasse LaufzettelTableManager.
        /// </summary>
        /// <param name="pool">Pool mit allen aktuell eingesetzten <see cref="ManagerBase"/>s.
        /// </param>
        /// -------------------------------------------------------------------
        public LaufzettelTableManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Erstellt eine neue Instanz der Klasse LaufzettelTableManager.
        /// </summary>
        /// <param name="laufwerk">
        /// Name des DatenbankLaufwerks (Zugriffsercht und Aktivtätsliste-Einstellungen
        /// werden über den Benutzer aus <see cref="VallaliaApp.Session"/> bestimmt; muss leer sein
        /// um auf das aktuelle Rootlaufwerk zuzugreifen.
        /// </param>
        /// <param name="connection">
        /// Die bereits bestehende Datenbankverbindung (Achtung: Transaktion muss bereits gestartet /eingerichtet sein).
        /// </param>
        /// <remarks>
        /// <b>DAS SOLLTE NICHT ZUR NORMALEN ANWENDUNGSENTWICKLUNG BENUTZT WERDEN!</b><br />
        /// </remarks>
        /// -------------------------------------------------------------------
        [System.Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public LaufzettelTableManager(string laufwerk, Vallalia.Data.VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Ruft Daten aus der Datenbank ab, und erstellt eine neue Instanz einer <see cref="ILaufzettelTable"/> für ids, oder alle wenn ids leer ist.
        /// </summary>
        /// <param name="ids">Die ids der <see cref="ILaufzettelTable"/>s.</param>
        /// <returns>
        /// Die gefundenen, nicht gelöschten <see cref="ILaufzettelTable"/>s nach Laufzettel-Id.
        /// </returns>
        /// -------------------------------------------------------------------
        public Dictionary<long, ILaufzettelTable> LoadListTabellen(IEnumerable<long> ids)
        {
            // A null sequence throws; an empty one is allowed and means every Laufzettel record
            // that is not marked deleted.
            if (ids == null) throw new ArgumentNullException("ids");
            Dictionary<long, ILaufzettelTable> result = new Dictionary<long, ILaufzettelTable>();

            // Copying into a list enumerates the caller's sequence once and gives the count that
            // chooses between a filtered and an unfiltered query.
            var idList = new List<long>(ids);
            // With ids {5, 7} the WHERE gets an extra AND lt.id IN(...) built from both ids by
            // JoinCollection for the connection's server type; with no ids the clause is empty and
            // no id filter applies.
            string idClause = idList.Count > 0 ? " AND lt.id IN(" +
                VallaliaDbUtils.JoinCollection(idList, Connection.ServerType) +
                ") " : string.Empty;

            // The column order matters to the reader below: 0 is the table id, 1 the Laufzettel
            // id, 2 the table's Bezeichnung; records whose Laufzettel is soft-deleted are left
            // out.
            string sql =
                "SELECT tb.id, lt.Id, tb.Bezeichnung " +
                    "FROM LaufzettelTableBase AS lt INNER JOIN TableBase AS tb ON lt.tabelleid = tb.id " +
                    "WHERE lt.geloescht = FALSE " + idClause;

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                
                while (reader.Read())
                {
                    // Each result row becomes a read-only LaufzettelTableInfo, so the dictionary
                    // carries only ids and the name, not a loaded table.
                    LaufzettelTableInfo instance = new LaufzettelTableInfo(
                        VallaliaSQLValues.GetLong(reader, 0),
                        VallaliaSQLValues.GetLong(reader, 1),
                        VallaliaSQLValues.GetString(reader, 2));
                    // Keyed by Laufzettel id; Dictionary.Add throws if the same Laufzettel id
                    // comes back twice.
                    result.Add(instance.LaufzettelId, instance);
                   
                }
            }

            return result;
        }

        /// <summary>
        /// Immutable ILaufzettelTable holding the three columns read in LoadListTabellen; values
        /// are set once in the constructor and only exposed through getters.
        /// </summary>
        private class LaufzettelTableInfo: ILaufzettelTable
        {
            private readonly long tableId;
            private readonly long laufzettelId;
            private readonly string bezeichnung;

            internal LaufzettelTableInfo(long tableId, long laufzettelId, string bezeichnung)
            {
                this.tableId = tableId;
                this.laufzettelId = laufzettelId;
                this.bezeichnung = bezeichnung;
            }
            
            public long TableId
            {
                get { return tableId; }
            }
           
            public long LaufzettelId
            {
                get { return laufzettelId; }
            }
            
            public string Bezeichnung
            {
                get { return bezeichnung; }
            }
        }

        /// <summary>
        /// Loads data descriptions by id through LaufzettelDataDescManager and keeps only those
        /// whose Geloescht flag is false, keyed by their own Id.
        /// </summary>
        public Dictionary<long, LaufzettelDataDescription> LoadListDataDesc(IEnumerable<long> ids)
        {
            // Null ids throw before any manager is fetched.
            if (ids == null) throw new ArgumentNullException("ids");
            Dictionary<long, LaufzettelDataDescription> result = new Dictionary<long, LaufzettelDataDescription>();

            var manager = GetManager<LaufzettelDataDescManager>();
            var l = manager.LoadList<LaufzettelDataDescription>(ids);
            foreach (var item in l.Values)
            {
                if (item.Geloescht == false)
                    result.Add(item.Id, item);
            }

            return result;
        }

        /// <summary>
        /// Returns null when no LaufzettelTableBase row has this id or its TabelleId is not
        /// positive; otherwise it builds the full table and attaches the Laufzettel record, row
        /// settings, permissions and cell settings to it.
        /// </summary>
        public virtual T LoadFullLaufzettel<T>(long id) where T : LaufzettelTable, new()
        {
            long tableId = 0;
            // Only the table id is read here; the Laufzettel record itself is loaded later through
            // LoadList, once the table object exists to receive it.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT TabelleId FROM LaufzettelTableBase WHERE Id = " + id))
            {
                if (reader.Read())
                {
                    tableId = VallaliaSQLValues.GetLong(reader, 0);
                }
            }
            // A missing row leaves tableId at 0, so this check also covers an unknown Laufzettel
            // id.
            if (tableId > 0)
            {
                var tableMan = GetManager<TableManager>();
                // TableManager builds rows, columns and cells as T; the Laufzettel parts below are
                // then attached to that same object.
                T result = tableMan.LoadFullTable<T>(tableId);

                // Laufzettel-Eigenschaftenund setzen.
                result.Laufzettel = this.LoadList(new long[] { id })[id];

                // RowSettings laden...
                LoadRowSettings(result);
                // Permissions rebuild each row's group list by row id; they are loaded after the
                // row settings and before the FirstPermissionRow link below.
                LoadRowPermissions(result);
                // Cell settings also get their data descriptions loaded, see LoadCellSettings.
                LoadCellSettings(result);

                // wird benötigt wenn berechtigungsfreie Zeile IsFixed ist
                if (result.Laufzettel.FirstPermissionRowId > 0)
                {
                    // Runs after LoadRowSettings because it compares each row's settings id with
                    // the stored FirstPermissionRowId; e.g. a stored id of 15 links the Settings
                    // object of the row whose Settings.Id is 15.
                    foreach (var row in result.Rows)
                    {
                        if (row.Settings.Id == result.Laufzettel.FirstPermissionRowId)
                        {
                            result.Laufzettel.FirstPermissionRow = row.Settings;
                            // Resetting Changed keeps this link from counting as an edit, so
                            // SaveLaufzettel does not rewrite an unmodified record.
                            result.Laufzettel.Changed = false;
                            break;
                        }
                    }
                }
                
                return result;
            }
            // An unknown Laufzettel id or a missing table id yields null instead of throwing.
            return null;
        }

        /// <summary>
        /// Attaches saved row settings to the table's rows. A first pass of the query collects the
        /// settings ids for one batch load; a second pass of the same query pairs each settings id
        /// with its row id and assigns the loaded object.
        /// </summary>
        private void LoadRowSettings(LaufzettelTable table)
        {
            // The join with TableRowBase drops settings whose row is soft-deleted, and only
            // settings of this table's Laufzettel are read.
            string sql =
                "SELECT lrs.Id, lrs.ZeileId " +
                  "FROM LaufzettelRowSettings AS lrs " +
                      "INNER JOIN TableRowBase AS r ON r.geloescht = FALSE AND r.Id = lrs.ZeileId " +
                  "WHERE lrs.geloescht = FALSE " +
                      " AND lrs.laufzettelId = " + table.LaufzettelId;

            // Daten aus der Tabele 'LaufzettelRowSettings' holen
            List<long> settingsIds = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                while (reader.Read())
                {
                    settingsIds.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
            }
            // With no settings ids nothing is loaded, and the rows keep whatever Settings they
            // already had.
            if (settingsIds.Count > 0)
            {
                var settingsMan = GetManager<LaufzettelRowSettingsManager>();
                var settingsDict = settingsMan.LoadList(settingsIds);

                // The same SQL runs again; this time the row id column is read as well, to pair
                // each loaded settings object with its row.
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
                {
                    while (reader.Read())
                    {
                        long settingsId = VallaliaSQLValues.GetLong(reader, 0);
                        long rowId = VallaliaSQLValues.GetLong(reader, 1);
                        LaufzettelRow row = table.FindRow(rowId);
                        LaufzettelRowSettings settings;
                        // A settings record is skipped when its row is not in the loaded table or
                        // the batch load did not return that id.
                        if (row != null && settingsDict.TryGetValue(settingsId, out settings))
                        {
                            row.Settings = settings;
                            // Cleared so that freshly loaded settings are not written back by
                            // SaveRowSettings unless they are edited.
                            row.Settings.Changed = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds each row's SbGruppen from the stored permissions. Row ids come from
        /// TableRowBase through the settings join, and group ids are resolved against all groups
        /// loaded by LaufzettelSbGruppeManager.
        /// </summary>
        private void LoadRowPermissions(LaufzettelTable table)
        {
            string sql =
                "SELECT r.Id, lrp.sbgruppeid " +
                  "FROM LaufzettelRowPermission AS lrp " +
                    "INNER JOIN LaufzettelRowSettings AS lrs ON lrs.geloescht = FALSE AND lrs.Id = lrp.LaufzettelZeileId  " +
                    "INNER JOIN TableRowBase AS r ON r.geloescht = FALSE AND r.Id = lrs.ZeileId " +
                  "WHERE lrp.geloescht = FALSE " +
                    " AND lrp.laufzettelId = " + table.LaufzettelId;

            // All groups are loaded once up front, so each permission row can be resolved with a
            // dictionary lookup.
            var sbGruppen = GetManager<LaufzettelSbGruppeManager>().LoadGruppen<LaufzettelSbGruppe>();
            
            // Maps row id to its group ids; e.g. result rows (10,3), (10,4), (11,3) give {10: [3,
            // 4], 11: [3]}.
            Dictionary<long, List<long>> rowPermissions = new Dictionary<long, List<long>>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                while (reader.Read())
                {
                    long rowId = VallaliaSQLValues.GetLong(reader, 0);
                    long sbGroupId = VallaliaSQLValues.GetLong(reader, 1);
                    List<long> groups;
                    if (!rowPermissions.TryGetValue(rowId, out groups))
                    {
                        groups = new List<long>();
                        rowPermissions.Add(rowId, groups);
                    }
                    groups.Add(sbGroupId);
                }
            }

            // Only rows with at least one stored permission are touched; other rows keep their
            // current groups.
            foreach (var rowId in rowPermissions.Keys)
            {
                var row = table.FindRow(rowId);
                List<LaufzettelSbGruppe> newGroups = new List<LaufzettelSbGruppe>();
                foreach (long sbGroupId in rowPermissions[rowId])
                {
                    LaufzettelSbGruppe group;
                    // Group ids not found among the loaded groups are left out of the row's new
                    // list.
                    if (sbGruppen.TryGetValue(sbGroupId, out group))
                        newGroups.Add(group);
                }
                // Replaces the whole group list, then clears the change flag so the loaded state
                // counts as unmodified.
                row.ResetSbGruppen(newGroups);
                row.ChangedSbGruppen = false;
            }
        }

        /// <summary>
        /// Same two-pass pattern as LoadRowSettings, applied to cells: collect settings ids, load
        /// them in one batch, then pair each settings id with its cell id on a second run of the
        /// query.
        /// </summary>
        private void LoadCellSettings(LaufzettelTable table)
        {
            // Settings of soft-deleted cells drop out through the join with TableCellBase.
            string sql =
                "SELECT lcs.Id, lcs.ZelleId " +
                  "FROM LaufzettelCellSettings AS lcs " +
                      "INNER JOIN TableCellBase AS c ON c.geloescht = FALSE AND c.Id = lcs.ZelleId " +
                  "WHERE lcs.geloescht = FALSE " +
                      "AND lcs.laufzettelId = " + table.LaufzettelId;

            // Daten aus der Tabele 'LaufzettelCellSettings' holen
            List<long> settingsIds = new List<long>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                while (reader.Read())
                {
                    settingsIds.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
            }
            if (settingsIds.Count > 0)
            {
                var settingsMan = GetManager<LaufzettelCellSettingsManager>();
                var settingsDict = settingsMan.LoadList(settingsIds);
                // Data descriptions are loaded onto the settings objects before they are attached
                // to cells.
                settingsMan.LoadDataDesc<LaufzettelDataDescription>(settingsDict.Values);

                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
                {
                    while (reader.Read())
                    {
                        long settingsId = VallaliaSQLValues.GetLong(reader, 0);
                        long cellId = VallaliaSQLValues.GetLong(reader, 1);
                        LaufzettelCell cell = table.FindCell(cellId);
                        LaufzettelCellSettings settings;
                        // Unknown cells, and settings ids missing from the batch, are skipped.
                        if (cell != null && settingsDict.TryGetValue(settingsId, out settings))
                        {
                            cell.Settings = settings;
                            cell.Settings.Changed = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the table, the Laufzettel record, row settings, row permissions and cell settings
        /// in one transaction; the commit only runs after every step has returned, so an exception
        /// skips it.
        /// </summary>
        public void SaveLaufzettel(LaufzettelTable table)
        {
            if (table == null) throw new ArgumentNullException("table");
            using (var trans = StartTransaction())
            {
                // Tabelle (Zeilen, Spalten, Zellen)
                var tableManager = GetManager<TableManager>();
                // The table is saved first; the Laufzettel steps below work on its rows and cells.
                tableManager.SaveTable(table);

                // erste Zeile mit Berechtigung ermitteln
                LaufzettelRowSettings firstPermissionRow = null;
                // The first row in table order that has any group becomes the first permission
                // row; if no row has groups it stays null.
                foreach (var row in table.Rows)
                {
                    if (row.SbGruppen.Count > 0)
                    {
                        firstPermissionRow = row.Settings;
                        break;
                    }
                }

                // LaufzettelTableBase - Laufzettel
                if (table.Laufzettel.Id == 0)
                    base.InsertNew(table.Laufzettel);
                else if (table.Laufzettel.Changed)
                    base.UpdateExisting(table.Laufzettel);
                
                // RowSettings speichern.
                SaveRowSettings(table);
                // Permissions are saved after the row settings because existing permissions are
                // looked up by row.Settings.Id, which new settings only have once SaveRowSettings
                // has inserted them.
                SaveRowPermission(table);
                // Cell settings are saved last and follow the same insert, update and remove
                // pattern as the row settings.
                SaveCellSettings(table);
                
                // wird benötigt wenn berechtigungsfreie Zeile IsFixed ist
                if ((firstPermissionRow == null && table.Laufzettel.FirstPermissionRowId > 0)
                    || (firstPermissionRow != null && firstPermissionRow.Id != table.Laufzettel.FirstPermissionRowId))
                {
                    // Checked after SaveRowSettings so that a newly inserted settings object
                    // already has its Id. Example: the stored id is 12 and the first row with
                    // groups now has settings 15, or no row has groups but 12 is still stored;
                    // either way the link is reassigned and the record is written again if that
                    // marked it changed.
                    table.Laufzettel.FirstPermissionRow = firstPermissionRow;
                    if (table.Laufzettel.Changed) 
                        base.UpdateExisting(table.Laufzettel);
                }

                // Transaktion completen.
                if (trans != null) trans.Commit();
            }
        }

        /// <summary>
        /// Inserts row settings with Id 0 and updates changed ones, then removes every undeleted
        /// settings record of this Laufzettel whose id was not seen among the table's rows.
        /// </summary>
        private void SaveRowSettings(LaufzettelTable table)
        {
            List<long> usedSettingsIds = new List<long>();

            LaufzettelRowSettingsManager settingsManager = GetManager<LaufzettelRowSettingsManager>();
            foreach (LaufzettelRow row in table.Rows)
            {
                if (row.Settings.Id == 0)
                    settingsManager.InsertNew(row.Settings);
                else if (row.Settings.Changed)
                    settingsManager.UpdateExisting(row.Settings);
                // Added after the insert, so new settings contribute the Id that InsertNew gave
                // them.
                usedSettingsIds.Add(row.Settings.Id);
            }

            ////gelöschte Settings entfernen
            List<long> deletedSettingsIds = new List<long>();
            // Example: the rows use settings 4 and 5 and the database holds 4, 5 and 6, so only 6
            // is selected and removed; with no rows the clause is empty and all settings of this
            // Laufzettel are removed.
            string rowClause = usedSettingsIds.Count > 0 ?
                " AND id NOT IN(" + VallaliaDbUtils.JoinCollection(usedSettingsIds) + ") " : string.Empty;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM LaufzettelRowSettings WHERE geloescht = FALSE " + rowClause + " and LaufzettelId = " + table.LaufzettelId))
            {
                while (reader.Read())
                {
                    deletedSettingsIds.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
            }
            // Ids are collected first and removed only after the reader is closed.
            foreach (long id in deletedSettingsIds)
            {
                settingsManager.RemoveExisting(id);
            }
        }

        /// <summary>
        /// Syncs the stored permissions with each row's SbGruppen: existing pairs are kept and
        /// undeleted if soft-deleted, missing pairs are inserted, and undeleted permissions no
        /// longer used are removed.
        /// </summary>
        private void SaveRowPermission(LaufzettelTable table)
        {
            ////Rechte der Datenbank vorhanden je Row (und Settings aus Laufzettel) 
            Dictionary<long, Dictionary<long, KeyValuePair<long, bool>>> sbRightsByRow =
                new Dictionary<long, Dictionary<long, KeyValuePair<long, bool>>>();
            // No geloescht filter here, so soft-deleted permissions are read too and can be
            // restored below instead of a second record being inserted.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
                "SELECT laufzettelzeileid, sbgruppeid, id, geloescht " +
                  "FROM LaufzettelRowPermission " +
                  "WHERE laufzettelid = " + table.LaufzettelId))
            {
                while (reader.Read())
                {
                    // Column 0 is the row settings id, not the table row id, so the lookups below
                    // use row.Settings.Id.
                    long rowId = VallaliaSQLValues.GetLong(reader, 0);
                    long sbGroupId = VallaliaSQLValues.GetLong(reader, 1);
                    long permissionId = VallaliaSQLValues.GetLong(reader, 2);
                    bool deleted = VallaliaSQLValues.GetBoolean(reader, 3);
                    Dictionary<long, KeyValuePair<long, bool>> sbRights;
                    if (!sbRightsByRow.TryGetValue(rowId, out sbRights))
                    {
                        sbRights = new Dictionary<long, KeyValuePair<long, bool>>();
                        sbRightsByRow.Add(rowId, sbRights);
                    }
                    // Each (settings id, group id) pair maps to its permission id and deleted
                    // flag; Add throws if the same pair is stored twice.
                    sbRights.Add(sbGroupId, new KeyValuePair<long, bool>(permissionId, deleted));
                }

            }
            List<long> usedPermissionIds = new List<long>();
            LaufzettelRowPermissionManager permissionMan = GetManager<LaufzettelRowPermissionManager>();
            foreach (var row in table.Rows)
            {
                Dictionary<long, KeyValuePair<long, bool>> sbRights;
                // Rows without stored permissions get an empty map, so each of their groups is
                // inserted as new.
                if (!sbRightsByRow.TryGetValue(row.Settings.Id, out sbRights))
                    sbRights = new Dictionary<long, KeyValuePair<long, bool>>();
                foreach (var sbGroup in row.SbGruppen)
                {
                    KeyValuePair<long, bool> rightData;
                    if (sbRights.TryGetValue(sbGroup.Id, out rightData))
                    {
                        if (rightData.Value) // deleted?
                        {
                            // A soft-deleted permission for a group the row has again is restored
                            // and keeps its id.
                            permissionMan.Undelete(rightData.Key);
                        }
                        usedPermissionIds.Add(rightData.Key);
                    }
                    else
                    {
                        LaufzettelRowPermission rowPermission = new LaufzettelRowPermission()
                        {
                            Laufzettel = table.Laufzettel,
                            LaufzettelZeile = row.Settings,
                            SbGruppe = (LaufzettelSbGroup)sbGroup
                        };
                        permissionMan.InsertNew(rowPermission);
                        // Read after InsertNew, so the new permission's id counts as used.
                        usedPermissionIds.Add(rowPermission.Id);
                    }
                }
            }

            ////gelöschte Rechte entfernen
            List<long> deletedPermissionIds = new List<long>();
            // Anything still undeleted and not used by any row's groups is removed; with no groups
            // at all, every undeleted permission of this Laufzettel goes.
            string rowClause = usedPermissionIds.Count > 0 ?
                " AND id NOT IN(" + VallaliaDbUtils.JoinCollection(usedPermissionIds) + ") " : string.Empty;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM LaufzettelRowPermission WHERE geloescht = FALSE " + rowClause + " and laufzettelid = " + table.LaufzettelId))
            {
                while (reader.Read())
                {
                    deletedPermissionIds.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
            }
            foreach (long id in deletedPermissionIds)
            {
                permissionMan.RemoveExisting(id);
            }
        }

        /// <summary>
        /// Cell counterpart of SaveRowSettings: inserts settings with Id 0, updates changed ones,
        /// then removes undeleted cell settings of this Laufzettel that no cell references.
        /// </summary>
        private void SaveCellSettings(LaufzettelTable table)
        {
            List<long> usedSettingsIds = new List<long>();

            LaufzettelCellSettingsManager settingsManager = GetManager<LaufzettelCellSettingsManager>();
            foreach (LaufzettelCell cell in table.Cells)
            {
                if (cell.Settings.Id == 0)
                    settingsManager.InsertNew(cell.Settings);
                else if (cell.Settings.Changed)
                    settingsManager.UpdateExisting(cell.Settings);
                usedSettingsIds.Add(cell.Settings.Id);
            }

            ////gelöschte Settings entfernen
            List<long> deletedSettingsIds = new List<long>();
            // With no cells the clause is empty, and every undeleted cell settings record of this
            // Laufzettel is removed.
            string rowClause = usedSettingsIds.Count > 0 ?
                " AND id NOT IN(" + VallaliaDbUtils.JoinCollection(usedSettingsIds) + ") " : string.Empty;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM LaufzettelCellSettings WHERE geloescht = FALSE " + rowClause + " and LaufzettelId = " + table.LaufzettelId))
            {
                while (reader.Read())
                {
                    deletedSettingsIds.Add(VallaliaSQLValues.GetLong(reader, 0));
                }
            }
            foreach (long id in deletedSettingsIds)
            {
                settingsManager.RemoveExisting(id);
            }
        }
        
        /// <summary>
        /// Looks up the record's table id first; an unknown Laufzettel id leaves it at 0, and the
        /// private overload decides the result from the record removal.
        /// </summary>
        public bool RemoveLaufzettel(long laufzettelId)
        {
            long tableId = 0;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT tabelleid FROM laufzettelTableBase WHERE id = " + laufzettelId))
            {
                if (reader.Read())
                {
                    tableId = VallaliaSQLValues.GetLong(reader, 0);
                }
            }
            return RemoveLaufzettel(laufzettelId, tableId);
        }

        public bool RemoveLaufzettel(LaufzettelTable table)
        {
            if (table == null) throw new ArgumentNullException("table");
            // Takes both ids from the loaded table, so no lookup query is needed.
            return RemoveLaufzettel(table.LaufzettelId, table.Id);
        }

        /// <summary>
        /// The table is removed only when removing the checklist record succeeded. The return value
        /// tells whether the checklist record was removed.
        /// </summary>
        private bool RemoveLaufzettel(long laufzettelId, long tableId)
        {
            bool removed;
            using (var trans = StartTransaction())
            {
                // base.RemoveExisting runs the inherited removal directly, bypassing this class's
                // obsolete override.
                removed = base.RemoveExisting(laufzettelId);
                if (removed)
                {
                    TableManager tManager = GetManager<TableManager>();
                    tManager.RemoveTable(tableId);
                }

                if (trans != null) trans.Commit();
            }
            return removed;
        }

        /// <summary>
        /// The single-record insert, update, remove and load members below are marked obsolete as
        /// errors, so direct calls on this type do not compile and callers use SaveLaufzettel,
        /// RemoveLaufzettel or LoadFullLaufzettel. Each one only forwards to the base; members
        /// declared with new are not reached by calls through a base-class reference.
        /// </summary>
        [System.Obsolete("SaveLaufzettel verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new void InsertNew(LaufzettelTableBase laufzettelTableBase)
        {
            base.InsertNew(laufzettelTableBase);
        }

        [System.Obsolete("SaveLaufzettel verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new void UpdateExisting(LaufzettelTableBase laufzettelTableBase)
        {
            base.UpdateExisting(laufzettelTableBase);
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Diese Methode entfernt die LaufzettelTableBase vom Server.
        /// </summary>
        /// <param name="laufzetteltableBaseId">Angabe der Id des Instanz, welche
        /// entfernt werden soll.</param>
        /// <returns>True, wenn das Entfernen erfolgreich war, sonst false.</returns>
        [System.Obsolete("RemoveLaufzettel verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool RemoveExisting(long laufzetteltableBaseId)
        {
            // Being an override, this still runs for calls made through a base-class reference,
            // where the Obsolete error does not apply.
            return base.RemoveExisting(laufzetteltableBaseId);
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Diese Methode entfernt die LaufzettelTableBase vom Server.
        /// </summary>
        /// <param name="laufzetteltableBase">Angabe der LaufzettelTableBase,
        /// welches entfernt werden soll.</param>
        /// <returns>True, wenn das Entfernen erfolgreich war, sonst false.</returns>
        /// -------------------------------------------------------------------
        [System.Obsolete("RemoveLaufzettel verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveExisting(LaufzettelTableBase laufzetteltableBase)
        {
            return base.RemoveExisting(laufzetteltableBase);
        }

        [System.Obsolete("LoadFullLaufzettel verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override T LoadFull<T>(long id)
        {
            return base.LoadFull<T>(id);
        }

        [System.Obsolete("LoadFullLaufzettel verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override T LoadFull<T>(long id, DateTime stichtag)
        {
            return base.LoadFull<T>(id, stichtag);
        }

        /// <summary>
        /// The LoadTabelle overloads are blocked the same way and only forward to the base
        /// implementation.
        /// </summary>
        [System.Obsolete("Nicht verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void LoadTabelle<T>(System.Collections.IEnumerable items, Vallalia.InstanceCreatedDelegate<T> instanceCreated)
        {
            base.LoadTabelle(items, instanceCreated);
        }

        [System.Obsolete("Nicht verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void LoadTabelle(LaufzettelTableBase item, bool reload)
        {
            base.LoadTabelle(item, reload);
        }

        [System.Obsolete("Nicht verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void LoadTabelle(System.Collections.IEnumerable items, DateTime stichtag)
        {
            base.LoadTabelle(items, stichtag);
        }

        [System.Obsolete("Nicht verwenden", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void LoadTabelle(System.Collections.IEnumerable items, DateTime stichtag, bool useStichtag, bool reload)
        {
            base.LoadTabelle(items, stichtag, useStichtag, reload);
        }
    }
}
