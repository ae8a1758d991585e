/*
 * Reads and writes the file version recorded for each program number in UpdateInfoBase, looking
 * only at rows whose geloescht flag is false. Saving inserts a row when none is found and
 * otherwise updates the loaded one.
 */
using System;
using System.Data.Common;
using Vallalia;
using Vallalia.Connector;
using Vallalia.Data;

namespace DrariRia.Update {

    internal class UpdateInfoManager : UpdateInfoBaseManager
    {
        internal UpdateInfoManager(String laufwerk)
            : base(laufwerk)
        {
        }

        public UpdateInfoManager(ManagerPool managerPool)
            : base(managerPool)
        {
        }
        
        public Version LoadUpdateVersion(Int32 progNr)
        {
            String result = VallaliaDataConnector.ExecuteScalar((DbConnection)this.Connection, "SELECT FileVers FROM UpdateInfoBase WHERE geloescht = FALSE AND ProgNr = " + progNr) as String;
            // A missing or empty value yields new Version(), which is 0.0; a value such as "2.1.5"
            // parses to 2.1.5.
            if (String.IsNullOrEmpty(result) ==  true)
                return new Version();

            return new Version(result);
        }

        public void SaveUpdateVersion(Int32 progNr, Version version)
        {
            long idUpdateInfoBase = VallaliaDataConnector.ExecuteScalarLong((DbConnection)this.Connection, "SELECT id FROM UpdateInfoBase WHERE geloescht = FALSE AND ProgNr = " + progNr);
            // An id of 0 is treated as no active row for this program.
            if (idUpdateInfoBase == 0)
            {
                UpdateInfoBase updateInfoBase = new UpdateInfoBase();
                updateInfoBase.ProgNr = progNr;
                updateInfoBase.FileVers = version.ToString();
                InsertNew(updateInfoBase);
            }
            else
            {
                UpdateInfoBase updateInfoBase = LoadFull<UpdateInfoBase>(idUpdateInfoBase);
                updateInfoBase.FileVers = version.ToString();
                // Skips the write when the entity reports no change, e.g. after assigning the
                // version string it already held.
                if (updateInfoBase.Changed == true)
                    UpdateExisting(updateInfoBase);
            }
        }
    }
}
