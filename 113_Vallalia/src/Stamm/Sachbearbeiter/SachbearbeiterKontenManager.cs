/*
 * Reads and writes the account blacklist of a Sachbearbeiter in table
 * sachbearbeiterKontoBlackList, modelled as a map from a Sachbearbeiter number to Konto numbers.
 * Loading groups one number's rows into such a map. Saving replaces the stored rows of each key in
 * the map inside one transaction.
 */
using Vallalia.Data;
using System.Collections.Generic;
using System.Data.Common;

namespace Vallalia.Stamm.Sachbearbeiter
{
    public static class SachbearbeiterKontenManager
    {
        public static Dictionary<int, List<long>> LoadSachbearbeiterBlacklist(VallaliaDbConnection conMand, int sachbearbeiternummer)
        {
            Dictionary<int, List<long>> sbBlackList = new Dictionary<int, List<long>>();

            //Hier Blacklist laden
            string query = "Select * from sachbearbeiterKontoBlackList where sbnummer = @sbNummer";
            // The number fills @sbNummer, so every key in the result equals it; with no rows the
            // map comes back empty.
            using (var reader = VallaliaDataConnector.ExecuteReader(conMand, query, sachbearbeiternummer))
            {
                while (reader.Read())
                {
                    int sbnummer = VallaliaSQLValues.GetInt(reader, "sbnummer");
                    long kontonummer = VallaliaSQLValues.GetLong(reader, "kontonummer");
                    // The first row of a number creates its list, and later rows append to it.
                    if (!sbBlackList.ContainsKey(sbnummer))
                    {
                        var konten = new List<long> { kontonummer };
                        sbBlackList.Add(sbnummer, konten);
                    }
                    else
                    {
                        sbBlackList[sbnummer].Add(kontonummer);
                    }
                }
            }

            return sbBlackList;
        }

        public static void SaveSachbearbeiterBlacklist(VallaliaDbConnection conMand, Dictionary<int, List<long>> sbBlackList)
        {
            using (var trans = conMand.StartTransaction())
            {
                string query = "Delete from sachbearbeiterKontoBlackList where sbnummer = @sbNummer";
                // Numbers absent from the map keep their rows. A key with an empty list ends with
                // no rows, and a Konto listed twice is inserted twice.
                foreach (var sbEntry in sbBlackList)
                {
                    VallaliaDataConnector.ExecuteNonQuery(conMand, query, sbEntry.Key);
                    foreach (var kontonummer in sbEntry.Value)
                    {
                        string insertQuery = "INSERT INTO sachbearbeiterKontoBlackList (sbnummer, kontonummer) VALUES(@sbnummer, @kontonummer) ";
                        VallaliaDataConnector.ExecuteNonQuery(conMand, insertQuery, sbEntry.Key, kontonummer);
                    }
                }
                // StartTransaction may return null, in which case no commit is called.
                trans?.Commit();
            }

        }
    }
}
