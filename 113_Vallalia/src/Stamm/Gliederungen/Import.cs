/*
 * Copies one Gliederung, identified by its Auswertung number, from a source database into a
 * client's archive database. The string overload opens both connections, refuses to copy when
 * CheckGliederung already finds the number in the target, and then calls the worker overload. The
 * worker copies matching rows of five tables through data adapters and re-inserts GliederungGrafik
 * rows under fresh Nummer keys together with their child rows. It finishes by carrying over the
 * archivtabellenversion entry. In the worker, NetCw is only read from and NetCr is only written
 * to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Vallalia.Data;
using Vallalia.Data.CommandText;
using System.Runtime.InteropServices;

namespace Vallalia.Stamm.Gliederungen
{
    [CLSCompliant(false)]
    public class Import
    {
        /// <summary>
        /// Throws when the Gliederung already exists for ToMandant, so rows are never copied twice
        /// into the same archive; otherwise returns the result of the worker overload.
        /// </summary>
        [ReadWriteDbAccess]
        public static bool Archiv(string vallaliaLw, [MarshalAs(UnmanagedType.U4)] UInt32 ToMandant,
                                  [MarshalAs(UnmanagedType.U4)] UInt32 Gliederung)
        {
            bool results = false;
            using (var conRew = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.REW, 0, true))
            using (var conZurArchiv = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.RwArchiv, ToMandant))
            {
                if (CheckGliederung(conZurArchiv, Gliederung))
                {
                    throw new Exception("Gliederung existiert bereits beim Mandanten " + ToMandant.ToString() + "!");
                }
                results = Archiv(conRew, conZurArchiv, Gliederung);
            }
            return results;
        }

        /// <summary>
        /// Returns true when at least one source row of the five tables had a column that also
        /// exists in the target; the GliederungGrafik copy and the version entry do not change the
        /// result.
        /// </summary>
        public static bool Archiv(VallaliaDbConnection NetCw, VallaliaDbConnection NetCr, [MarshalAs(UnmanagedType.U4)] UInt32 Gliederung)
        {
            bool results = false;
            DbParameter p;
            string[] tables, subtables;
            string countCmd = "";
            string keys, values;
            Int32 param;
            int maxKey = 0;
            int gid = 0;

            subtables = new string[] { "GliederungGrafikReihen", "GliederungGrafikSpalten" };
            tables = new string[]{
            "AuswertungBezeichnung",
            "Gliederung",
            "GliederungBil",
            "GliederungBwa",
            "kontenzuordnunggliederung"
            };

            // For each table, the source rows are fetched with a parameter, while the adapter's
            // select loads the target's existing rows for the same Auswertung, which gives dsWr
            // the target's columns and lets the command builder derive an insert command. Rows
            // loaded by Fill are unchanged, so Update writes only the rows that SetDataSets adds.
            for (int t = 0; t < tables.GetLength(0); t++)
            {
                DataSet dsWr, dsGet;
                using (dsGet = VallaliaDataConnector.GetDataSet(NetCw,
                        "SELECT * FROM " + tables[t] + " WHERE Auswertung=@Auswertung", Gliederung))
                using (dsWr = new DataSet())
                using (DbDataAdapter da = VallaliaConnection.GetDataAdapter(NetCr))
                using (DbCommandBuilder cb = VallaliaConnection.GetCommandBuilder(NetCr))
                {
                    da.SelectCommand = NetCr.CreateCommand();
                    da.SelectCommand.CommandText = "SELECT * FROM " + tables[t] + " WHERE Auswertung=" + Gliederung.ToString();
                    da.Fill(dsWr);

                    cb.DataAdapter = da;
                    da.InsertCommand = cb.GetInsertCommand();

                    // SetDataSets is placed before the || so that it still runs once results is
                    // already true; written the other way round, short-circuiting would skip
                    // copying every later table.
                    results = SetDataSets(dsGet, dsWr) || results;
                    da.Update(dsWr);
                }

            }

            // Each GliederungGrafik row of the source is copied one at a time, because its Nummer
            // key must be renumbered in the target and its child rows re-pointed to the new key.
            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(NetCw,
                    "SELECT * FROM GliederungGrafik WHERE Gliederung=@Gliederung", Gliederung))
            {
                while (dr.Read())
                {
                    using (DbCommand cmd = NetCr.CreateCommand())
                    {
                        keys = "";
                        values = "";
                        param = 0;
                        bool readerEnd = false;
                        gid = 0;
                        // Walks the columns by index until GetName throws
                        // IndexOutOfRangeException, building a column list and a matching
                        // parameter list and remembering the source Nummer in gid. For columns
                        // Nummer and Gliederung, keys becomes 'Nummer,Gliederung,' and values
                        // becomes '@Nummer,@Gliederung,'.
                        while (!readerEnd)
                        {
                            try
                            {
                                if (String.Compare(dr.GetName(param), "Nummer") == 0)
                                {
                                    gid = VallaliaSQLValues.GetInt(dr, param);
                                }
                                keys += dr.GetName(param) + ",";
                                values += "@" + dr.GetName(param) + ",";

                                p = cmd.CreateParameter();
                                p.Value = dr.GetValue(param);
                                p.ParameterName = dr.GetName(param);

                                cmd.Parameters.Add(p);
                                param++;
                            }
                            catch (System.IndexOutOfRangeException)
                            {
                                readerEnd = true;
                            }
                        }
                        // Drops the trailing comma left by the loop.
                        keys = keys.Remove(keys.Length - 1);
                        values = values.Remove(values.Length - 1);

                        maxKey = 0;

                        // The row is inserted only when a Nummer column exists; param is reused
                        // here to hold that parameter's index so its value can be overwritten.
                        if ((param = cmd.Parameters.IndexOf("Nummer")) > -1)
                        {
                            //continue with dependent data
                            using (DbDataReader readCount = VallaliaDataConnector.ExecuteReader(NetCr,
                                        "SELECT MAX(Nummer) FROM GliederungGrafik", ""))
                            {
                                if (readCount.Read())
                                {
                                    maxKey = VallaliaSQLValues.GetInt(readCount, 0);
                                }
                            }
                            // The new key is the target's current maximum plus one, read again for
                            // every row so each insert sees the one before it; with a maximum of
                            // 41, the row is stored as 42.
                            maxKey++;
                            cmd.Parameters[param].Value = maxKey;

                            cmd.CommandText = "INSERT INTO GliederungGrafik(" + keys + ")VALUES(" + values + ")";
                            cmd.ExecuteNonQuery();
                            // Child rows are looked up in the source by the old key gid, and their
                            // Grafik column is set to maxKey so that they belong to the newly
                            // inserted parent.
                            for (int t = 0; t < subtables.GetLength(0); t++)
                            {
                                using (DbDataReader readChild = VallaliaDataConnector.ExecuteReader(NetCw,
                                        "SELECT * FROM " + subtables[t] + " WHERE Grafik=@Grafik", gid))
                                {
                                    while (readChild.Read())
                                    {
                                        using (DbCommand wrStat = NetCr.CreateCommand())
                                        {
                                            keys = "";
                                            values = "";
                                            param = 0;
                                            readerEnd = false;
                                            while (!readerEnd)
                                            {
                                                try
                                                {
                                                    keys += readChild.GetName(param) + ",";
                                                    values += "@" + readChild.GetName(param) + ",";

                                                    p = wrStat.CreateParameter();
                                                    if (String.Compare(readChild.GetName(param), "Grafik") == 0)
                                                    {
                                                        p.Value = maxKey;
                                                    }
                                                    else
                                                    {
                                                        p.Value = readChild.GetValue(param);
                                                    }
                                                    p.ParameterName = readChild.GetName(param);

                                                    wrStat.Parameters.Add(p);
                                                    param++;
                                                }
                                                catch (System.IndexOutOfRangeException)
                                                {
                                                    readerEnd = true;
                                                }
                                            }
                                            keys = keys.Remove(keys.Length - 1);
                                            values = values.Remove(values.Length - 1);

                                            wrStat.CommandText = "INSERT INTO " + subtables[t] + "(" + keys + ")VALUES(" + values + ")";
                                            wrStat.ExecuteNonQuery();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            

            #region Aktuelle Vallalia-Versionsnummer speichern
            // The version row is read from the source for this Gliederung. When it exists, the
            // target row is updated with its Version and today's date, and the row is inserted
            // instead when the update touched no row. Without a source row nothing is written. The
            // reader stays open while both commands run.
            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(NetCw,
                        "SELECT * FROM archivtabellenversion WHERE ID=@ID AND Tabelle=@Tabelle",
                        Gliederung, "gliederung"))
            if (dr.Read())
            {
                countCmd = "UPDATE archivtabellenversion SET Version=@Version, Datum=@Datum WHERE ID=@ID AND Tabelle=@Tabelle";
                int count = VallaliaDataConnector.ExecuteNonQuery(NetCr, countCmd, dr.GetValue(dr.GetOrdinal("Version")), DateTime.Today, Gliederung, "gliederung");
                if (count == 0)
                {
                    countCmd = "INSERT INTO archivtabellenversion(ID, Tabelle, Version, Datum)VALUES(@ID, @Tabelle, @Version, @Datum)";
                    VallaliaDataConnector.ExecuteNonQuery(NetCr, countCmd, Gliederung, "gliederung", dr.GetValue(dr.GetOrdinal("Version")), DateTime.Today);
                }
            }
            #endregion

            return results;
        }

        /// <summary>
        /// Appends one new row to dsSet's first table for every row in dsGet's first table, copying
        /// each column whose name exists in both; columns found only in the target keep their
        /// default. Returns true when any column matched in any row, so an empty source gives
        /// false. A row is appended even if none of its columns matched.
        /// </summary>
        private static bool SetDataSets(DataSet dsGet, DataSet dsSet)
        {
            DataRow dataRowGet;
            DataRow dataRowSet;
            Int32 i;
            int t;
            int index;
            bool results = false;

            for (t = 0; t < dsGet.Tables[0].Rows.Count; t++)
            {
                dataRowGet = dsGet.Tables[0].Rows[t];
                dataRowSet = dsSet.Tables[0].NewRow();
                for (i = 0; i < dsSet.Tables[0].Columns.Count; i++)
                {
                    if ((index = dsGet.Tables[0].Columns.IndexOf(dsSet.Tables[0].Columns[i].ColumnName)) > -1)
                    {
                        dataRowSet[i] = dataRowGet[index];
                        results = true;
                    }
                }
                dsSet.Tables[0].Rows.Add(dataRowSet);
            }

            return results;
        }

        /// <summary>
        /// Opens an archive connection for CheckMandant and disposes it after the check.
        /// </summary>
        public static bool CheckGliederung(string vallaliaLw, [MarshalAs(UnmanagedType.U4)] UInt32 CheckMandant,
                                               [MarshalAs(UnmanagedType.U4)] UInt32 Gliederung)
        {
            using (var conRew = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.RwArchiv, CheckMandant, true))
            {
                return CheckGliederung(conRew, Gliederung);
            }
        }

        /// <summary>
        /// True when AuswertungBezeichnung holds a row with this Auswertung number; HasRows answers
        /// without reading any row.
        /// </summary>
        public static bool CheckGliederung(VallaliaDbConnection NetCr, [MarshalAs(UnmanagedType.U4)] UInt32 Gliederung)
        {
            bool results = false;
            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(NetCr,
                        "SELECT Auswertung FROM AuswertungBezeichnung WHERE Auswertung=@Auswertung", Gliederung))
            {
                results = dr.HasRows;
            }

            return results;
        }
    }
}
