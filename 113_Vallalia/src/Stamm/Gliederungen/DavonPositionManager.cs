/*
 * Loads every row of DavonPositionen, ordered by the Davon column, into new instances of T and
 * attaches the exceptions decoded from the AnzeigenInRechtsform column. The string overload opens
 * and disposes its own REW connection; the other overload reads through a connection the caller
 * owns.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using Vallalia.Data.CommandText;

namespace Vallalia.Stamm.Gliederungen
{
    public static class DavonPositionManager
    {
        /// <summary>
        /// Liefert alle Davon-Positionen sortiert nach Nummer
        /// </summary>
        public static List<T> LoadDavonPositionen<T>(string vallaliaLw) where T : DavonPosition, new()
        {
            using (var conRew = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.REW, true))
            {
                return LoadDavonPositionen<T>(conRew);
            }
        }

        public static List<T> LoadDavonPositionen<T>(VallaliaDbConnection conRew) where T : DavonPosition, new()
        {
            var liste = new List<T>();
            string sql = "SELECT Davon, Davontext, AnzeigenIn, AnzeigenInRechtsform FROM DavonPositionen ORDER BY Davon";
            using (var re = VallaliaDataConnector.ExecuteReader(conRew, sql))
            {
                while (re.Read())
                {
                    T fp = new T();
                    fp.Nummer = VallaliaSQLValues.GetInt(re, 0);
                    fp.Davontext = VallaliaSQLValues.GetString(re, 1);
                    fp.AnzeigenIn = (AnzeigenIn)VallaliaSQLValues.GetInt(re, 2, 0);
                    // The exception column holds entries separated by '|', and each one is parsed
                    // by DavonPositionAusnahme.FromString. For example, '1;2|x;3' yields one
                    // exception, because the malformed second entry returns null and is skipped.
                    // An empty or blank column leaves Ausnahmen empty.
                    string ausnahmen = VallaliaSQLValues.GetString(re, 3, string.Empty);
                    if (string.IsNullOrWhiteSpace(ausnahmen) == false)
                    {
                        string[] parts = ausnahmen.Split('|');
                        foreach (var ausnahme in parts)
                        {
                            DavonPositionAusnahme dpa = DavonPositionAusnahme.FromString(ausnahme);
                            if (dpa != null)
                                fp.Ausnahmen.Add(dpa);
                        }
                    }
                    liste.Add(fp);
                }
            }
            return liste;
        }
    }
}
