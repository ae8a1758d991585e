/*
 * Reads two lookup tables over an open connection into lists: the process areas with their drives,
 * and the clients with their drive. Each method runs one forward-only query and skips rows whose
 * key is not positive, logging the database name. The list it returns is empty when no row is
 * valid.
 */
using Vallalia.Data.Api;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;

namespace Vallalia.Data
{
    internal static class DbInfoManager
    {
        internal static List<Vorgangsbereich> LoadBereiche(VallaliaDbConnection org)
        {
            List<Vorgangsbereich> bList = new List<Vorgangsbereich>();

            // SequentialAccess streams each row, so the columns below are fetched in the order 0,
            // 1, 2, 3 and none is read twice.
            using (var reader = VallaliaDataConnector.ExecuteReader(org, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess,
                "SELECT ID, Bezeichnung, Laufwerk, ZentralLaufwerk FROM VorgangsBereiche"))
            {
                //WICHTIG: wir arbeiten hier mit SeuqentialAccess -> d.h. wir müssen beim Lesen die SPALTEN AUFSTEIGEND lesen!!!!

                while (reader.Read())
                {
                    int index = VallaliaSQLValues.GetInt(reader, 0);
                    // Rows with an ID of zero or below are logged instead of added, so the list
                    // can be shorter than the table.
                    if (index > 0)
                    {
                        var name = VallaliaSQLValues.GetString(reader, 1);
                        string laufwerk = VallaliaSQLValues.GetString(reader, 2);
                        string zLaufwerk = VallaliaSQLValues.GetString(reader, 3);

                        // A non-empty drive value gets the volume and directory separators
                        // appended, so on Windows "D" becomes "D:\". Null or empty values pass
                        // through unchanged.
                        if (!String.IsNullOrEmpty(zLaufwerk))
                            zLaufwerk = zLaufwerk + Path.VolumeSeparatorChar + Path.DirectorySeparatorChar;
                        if (!String.IsNullOrEmpty(laufwerk))
                            laufwerk = laufwerk + Path.VolumeSeparatorChar + Path.DirectorySeparatorChar;

                        // The central drive is passed before the local drive, the reverse of their
                        // column order in the query.
                        Vorgangsbereich bInfo = new Vorgangsbereich(index, name, zLaufwerk, laufwerk);
                        bList.Add(bInfo);
                    }
                    else
                        Logger.LogWarning("Ungültige Bereichsnummer {0} in {1}", index, org.Database);
                }
            }
            return bList;
        }

        internal static List<MandantLaufwerk> LoadMandanten(VallaliaDbConnection org)
        {
            var mLaufList = new List<MandantLaufwerk>();
            using (var  reader = VallaliaDataConnector.ExecuteReader(org, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess,                
                "SELECT Mandantennummer, Laufwerk FROM Mandanten"))
            {
                while (reader.Read())
                {
                    // The number is read as a double and kept only when it is above zero and no
                    // larger than int.MaxValue. The cast then drops any fraction, so 12.7 becomes
                    // 12.
                    double mNr = VallaliaSQLValues.GetDouble(reader, 0);
                    if (mNr > 0 &&  mNr <= int.MaxValue)
                    {
                        int mandNr = (int)mNr;
                        var laufwerk = VallaliaSQLValues.GetString(reader, 1);
                        mLaufList.Add(new MandantLaufwerk(mandNr, laufwerk));
                    }
                    else
                        Logger.LogWarning("Ungültige Mandantennummer {0} in {1}.", mNr, org.Database);
                }
            }
            return mLaufList;
        }
    }
}
