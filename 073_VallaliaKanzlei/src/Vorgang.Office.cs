/*
 * Changes the order code and assessment period (VZR) of several Vorgang rows in one transaction.
 * Only rows with status "O" are changed, and only when the current account may edit them. Rows are
 * skipped when they already carry the requested order code (compared case-insensitively) and
 * period. The method first checks the two edit privileges, then loads the rows, then runs one
 * prepared UPDATE per row. It returns the IDs it actually changed.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;
using Vallalia.Security;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    public static partial class VorgangManager
    {
        /// <summary>
        /// Returns the IDs of the rows that were updated. An account without either edit privilege
        /// gets an empty list rather than an exception.
        /// </summary>
        [ReadWriteDbAccess]
        public static List<int> ChangeVorgangAuftrag(string laufwerk, int bereichNr, IEnumerable<int> ids,
            string auftragscode, MonatJahr vzr)
        {
            if (ids == null)
                throw new ArgumentNullException("ids");

            ArgChecker.CheckLaufwerk(laufwerk, false);

            // The authenticated account supplies both the privilege checks and the SB number used
            // to tell own entries from other people's.
            var account = AuthContext.GetAuthenticatedUser(laufwerk, true);
            if (account == null)
                throw new AccessDeniedException();

            // Both privileges are checked once, for the active company and this area, and are then
            // reused for every row in the loop below.
            bool hasPermissionOwn = account.CheckPermission(KanzleiPrivilege.EditOwnVorgang, account.ActiveFirmaId, 0, bereichNr);
            bool hasPermissionFremd = account.CheckPermission(KanzleiPrivilege.EditFremdVorgang, account.ActiveFirmaId, 0, bereichNr);
            if (!(hasPermissionOwn || hasPermissionFremd))
                return new List<int>(0);

            // Rows whose SachbearbNr equals this number are judged by the own-entry privilege, all
            // others by the foreign-entry privilege.
            int sbNummer = account.SBNummer;

            using (var vorg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vorg, (uint)bereichNr))
            using (var t = vorg.StartTransaction())
            {
                // Query
                using(var cmd = vorg.CreateCommand("UPDATE Vorgänge SET Auftrag = ?, VZR = ? WHERE ID = ?",
                    System.Data.CommandType.Text))
                {
                    // The parameters are positional and follow the "?" order in the statement:
                    // order code, then VZR, then ID. The order code is sized to 12 characters, the
                    // same limit CreateVorgang enforces on order codes.
                    var paramAuftrag = cmd.AddParameter(System.Data.DbType.String, null, System.Data.ParameterDirection.Input);
                    paramAuftrag.Size = 12;
                    paramAuftrag.Value = auftragscode;
                    var paramVzr = cmd.AddParameter(System.Data.DbType.Single, null, System.Data.ParameterDirection.Input);
                    paramVzr.Value = vzr.ToFloat;
                    var paramID = cmd.AddParameter(System.Data.DbType.Int32, null, System.Data.ParameterDirection.Input);
                    // Only the ID parameter changes per row, so the command is prepared once and
                    // executed repeatedly.
                    cmd.Prepare();

                    // Read affected rows before update
                    var allRows = LoadVorgaenge<LeaErfassungBase>(vorg, ids);
                    List<int> changedIds = new List<int>(allRows.Count);
                    foreach(var row in allRows)
                    {
                        if (!string.Equals(row.Status, "O", StringComparison.OrdinalIgnoreCase))
                            continue;

                        // The privilege that applies depends on whether the row belongs to the
                        // calling user.
                        if (row.SbNummer == sbNummer ? hasPermissionOwn : hasPermissionFremd)
                        {
                            if (!Common.Strings.Equals(row.Auftragscode, auftragscode, StringComparison.OrdinalIgnoreCase, true)
                                || row.VZR != vzr)
                            {
                                // Execute update
                                paramID.Value = row.Id;
                                cmd.ExecuteNonQuery();
                                changedIds.Add(row.Id);
                            }
                        }
                    }

                    // The commit is reached only after every update in the loop has succeeded; if
                    // any update throws, nothing is committed.
                    t.Commit();
                    return changedIds;
                }
            }
        }
    }
}
