/*
 * Writes usage figures for a feature, a PC and a person into the statistics database over a
 * connection opened by Init. Collect adds the reported amount to a stored counter, while Maximum
 * keeps the largest amount reported. Each runs in one transaction and, on the instance's first
 * write, may refresh this machine's row in Pcs with OS, flags and .NET data gathered by GetFlags
 * and GetNetVersion. AddParameter binds every value. GetVersion and Upgrade let Init bring an
 * older monthly file up to the current schema.
 */
using System;
using System.Globalization;
using Vallalia.Common.Code;
using System.Data.SQLite;
using ThirdParty = Vallalia.Common.Code.ThirdParty;

namespace vallalia.appstatistics
{
    public sealed partial class Statistics
    {
        /// <summary>
        /// Führt eine Statistikerfassung in die Datenbank <paramref name="cn"/> über
        /// </summary>
        /// <param name="cn">Zu verwendende offene Datenbankverbindung</param>
        /// <param name="feature">zu dokumentierendes Programm</param>
        /// <param name="sachbearbeiter">Sachbearbeiter im Anwaltsbüro</param>
        /// <param name="menge">Anzahl Nutzung dieser Funktion/dieses Programms</param>
        private void Collect(SQLiteConnection cn, int feature, string sachbearbeiter, int menge)
        {
            // The counter write and the optional Pcs refresh are committed together; if a
            // statement throws before Commit, disposing the transaction rolls both back.
            using (var tr = cn.BeginTransaction())
            {
                using (var cmd = cn.CreateCommand())
                {

                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = $@"SELECT ROWID FROM {TableFeatureUsage} WHERE Id=@id AND Pc=@pc AND Sb=@sb";
                    AddParameter(cmd, "@id", feature);
                    AddParameter(cmd, "@pc", _macAdress);
                    AddParameter(cmd, "@sb", sachbearbeiter);
                    // ExecuteScalar yields null when no row matches and Convert.ToInt32(null)
                    // gives 0; rows inserted here get automatically assigned ROWIDs starting at 1,
                    // so 0 means there is no row yet.
                    var ewid = Convert.ToInt32(cmd.ExecuteScalar());

                    if (ewid == 0)
                    {
                        // The insert reuses @id, @pc and @sb from the lookup and sets First and
                        // Last to the same timestamp.
                        cmd.CommandText = $@"INSERT INTO {TableFeatureUsage}(Id, Pc, Sb, Menge, First, Last) VALUES(@id, @pc, @sb, @menge, @now, @now)";
                    }
                    else
                    {
                        // The update needs only the row id, so the lookup parameters are dropped;
                        // for example, a stored Menge of 5 with menge 2 becomes 7.
                        cmd.Parameters.Clear();
                        AddParameter(cmd, "@rowid", ewid);
                        cmd.CommandText = $@"UPDATE {TableFeatureUsage} SET Menge = Menge + @menge, Last =@now WHERE ROWID=@rowid";
                    }
                    AddParameter(cmd, "@menge", menge);
                    AddParameter(cmd, "@now", DateTime.Now.ToString(DateTimeFormat));
                    cmd.ExecuteNonQuery();

                    // On the first write of this instance, the Pcs row for this machine is
                    // rewritten when it is missing, has no Net value, holds an unparsable Last, or
                    // has a Last more than 30 days old; otherwise it is left as it is.
                    if (_firstTime)
                    {
                        cmd.Parameters.Clear();
                        AddParameter(cmd, "@pc", _macAdress);
                        cmd.CommandText = "SELECT Last FROM Pcs WHERE Id=@pc";
                        // Last is stored as text in DateTimeFormat, which is why it is read as a
                        // string and parsed with exactly that format.
                        string count1 = cmd.ExecuteScalar() as string;
                        cmd.CommandText = "SELECT Net FROM Pcs WHERE Id=@pc";
                        string count2 = cmd.ExecuteScalar() as string;
                        DateTime parsedDate;
                        if (count1 == null || count2 == null || !DateTime.TryParseExact(count1, DateTimeFormat, null, DateTimeStyles.None, out parsedDate) || parsedDate < DateTime.Now.AddDays(-30))
                        {
                            // A missing Last means no row was found, so a row is inserted;
                            // otherwise the existing row is updated, with @pc kept from the lookup
                            // above.
                            cmd.CommandText = count1 == null ? "INSERT INTO Pcs(Id, Os, Full, Last, Flags, Net) VALUES(@pc, @os, @full, @last, @flags, @net)" :
                                "UPDATE Pcs SET Os=@os, Full=@full, Last=@last, Flags=@flags, Net=@net WHERE Id=@pc";
                            AddParameter(cmd, "@os", OsInfo.Version.ToString(3));
                            AddParameter(cmd, "@full", OsInfo.ToString());
                            AddParameter(cmd, "@last", DateTime.Now.ToString(DateTimeFormat));
                            AddParameter(cmd, "@flags", GetFlags());
                            AddParameter(cmd, "@net", GetNetVersion());
                            cmd.ExecuteNonQuery();
                        }
                        // Cleared even when no refresh was needed, so later calls skip both Pcs
                        // lookups.
                        _firstTime = false;
                    }
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Joins the two checker results with a comma; a null Version adds nothing, so two failures
        /// give ','.
        /// </summary>
        private static string GetNetVersion()
        {
            var net  = string.Empty;
            using (var nn = new Net45VersionChecker(false))
            {
                net += nn.Version?.ToString();
            }
            using (var nn = new Net45VersionChecker(true))
            {
                net += "," + nn.Version?.ToString();
            }
            return net;
        }

        /// <summary>
        /// Führt eine Statistikerfassung in die Datenbank <paramref name="cn"/> über
        /// </summary>
        /// <param name="cn">Zu verwendende offene Datenbankverbindung</param>
        /// <param name="feature">zu dokumentierendes Programm</param>
        /// <param name="sachbearbeiter">Sachbearbeiter im Anwaltsbüro</param>
        /// <param name="menge">Anzahl Nutzung dieser Funktion/dieses Programms</param>
        private void Maximum(SQLiteConnection cn, int feature, string sachbearbeiter, int menge)
        {
            // Stores the largest amount reported rather than a sum: an existing row with Menge 3
            // and menge 5 becomes 5 with a new Last, while a row with Menge 7 is not modified.
            using (var tr = cn.BeginTransaction())
            {
                using (var cmd = cn.CreateCommand())
                {

                    cmd.CommandType = System.Data.CommandType.Text;
                    // Sachbearbeiter '0' selects one row per feature that is shared by all PCs and
                    // recognised by a NULL Pc, instead of the row for one PC and one person.
                    cmd.CommandText = sachbearbeiter == "0"
                        ? $@"SELECT ROWID, Menge FROM {TableFeatureUsage} WHERE Id=@id AND Pc is null AND Sb='0'"
                        : $@"SELECT ROWID, Menge FROM {TableFeatureUsage} WHERE Id=@id AND Pc=@pc AND Sb=@sb";
                    AddParameter(cmd, "@id", feature);
                    if (sachbearbeiter != "0")
                    {
                        AddParameter(cmd, "@pc", _macAdress);
                        AddParameter(cmd, "@sb", sachbearbeiter);
                    }
                    var rdr = cmd.ExecuteReader();
                    if (rdr.HasRows)
                    {
                        rdr.Read();
                        var ewid = rdr.GetInt32(0);
                        var oldMenge = rdr.GetInt32(1);
                        rdr.Close();
                        if (oldMenge < menge)
                        {
                            cmd.Parameters.Clear();
                            AddParameter(cmd, "@menge", menge);
                            AddParameter(cmd, "@now", Now());
                            AddParameter(cmd, "@rowid", ewid);
                            cmd.CommandText =
                                $@"UPDATE {TableFeatureUsage} SET Menge = @menge, Last =@now WHERE ROWID=@rowid";
                        }
                    }
                    else
                    {
                        rdr.Close();
                        // The shared row leaves out Pc so that it stays SQL NULL, as the 'Pc is
                        // null' lookup requires; binding it through AddParameter would store an
                        // empty string instead.
                        cmd.CommandText = sachbearbeiter == "0"
                            ? $@"INSERT INTO {TableFeatureUsage}(Id, Sb, Menge, First, Last) VALUES(@id, '0', @menge, @now, @now)"
                            : $@"INSERT INTO {TableFeatureUsage}(Id, Pc, Sb, Menge, First, Last) VALUES(@id, @pc, @sb, @menge, @now, @now)";
                        AddParameter(cmd, "@menge", menge);
                        AddParameter(cmd, "@now", DateTime.Now.ToString(DateTimeFormat));
                    }
                    cmd.ExecuteNonQuery();

                    // The shared row is not tied to this machine, so it never triggers the Pcs
                    // refresh, which otherwise matches the one in Collect.
                    if (_firstTime && sachbearbeiter != "0")
                    {
                        cmd.Parameters.Clear();
                        AddParameter(cmd, "@pc", _macAdress);
                        cmd.CommandText = "SELECT Last FROM Pcs WHERE Id=@pc";
                        string count1 = cmd.ExecuteScalar() as string;
                        cmd.CommandText = "SELECT Net FROM Pcs WHERE Id=@pc";
                        string count2 = cmd.ExecuteScalar() as string;
                        DateTime parsedDate;
                        if (count1 == null || count2 == null || !DateTime.TryParseExact(count1, DateTimeFormat, null, DateTimeStyles.None, out parsedDate) || parsedDate < DateTime.Now.AddDays(-30))
                        {
                            cmd.CommandText = count1 == null ? "INSERT INTO Pcs(Id, Os, Full, Last, Flags, Net) VALUES(@pc, @os, @full, @last, @flags, @net)" :
                                "UPDATE Pcs SET Os=@os, Full=@full, Last=@last, Flags=@flags, Net=@net WHERE Id=@pc";
                            AddParameter(cmd, "@os", OsInfo.Version.ToString(3));
                            AddParameter(cmd, "@full", OsInfo.ToString());
                            AddParameter(cmd, "@last", DateTime.Now.ToString(DateTimeFormat));
                            AddParameter(cmd, "@flags", GetFlags());
                            AddParameter(cmd, "@net", GetNetVersion());
                            cmd.ExecuteNonQuery();
                        }
                        _firstTime = false;
                    }
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// A null value is bound as empty text, so a null address or person is stored and matched
        /// as '' rather than NULL.
        /// </summary>
        private static void AddParameter(System.Data.Common.DbCommand cmd, string name, object value)
        {
            var parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? string.Empty;
            cmd.Parameters.Add(parameter);
        }

        private static string Now()
        {
            return DateTime.Now.ToString(DateTimeFormat);
        }

        private static string GetFlags()
        {
            return EnvSettings() + ThirdParty.GetOfficeVersions() + ThirdParty.GetTorderelVersion();
        }

        private static string EnvSettings()
        {
            var res = new System.Text.StringBuilder();
            if (OsInfo.IsTs)
            {
                res.AppendFormat($"TS;");
            }
            return res.ToString();
        }

        /// <summary>
        /// Reads the highest recorded schema version; a SQLite error, such as a missing Versions
        /// table in an older file, is reported as version 0.
        /// </summary>
        private static int GetVersion(SQLiteConnection cn)
        {
            try
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = $@"SELECT MAX(Id) FROM Versions";
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (SQLiteException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Applies schema steps in ascending order, each guarded by the version reached so far, and
        /// then records DbVersionPcsAddedNet in Versions.
        /// </summary>
        private static void Upgrade(SQLiteConnection cn, int dbVersion)
        {
            // Files older than DbVersionVersionsNew get the Versions table, which records
            // DbVersion itself, and the First and Last columns.
            if (dbVersion < DbVersionVersionsNew)
            {
                CreateTableVersions(cn);
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = "ALTER TABLE 'FeatureUsage' ADD 'First'";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "ALTER TABLE 'FeatureUsage' ADD 'Last'";
                    cmd.ExecuteNonQuery();
                }
                dbVersion = DbVersionVersionsNew;
            }

            // Before DbVersionPcsNew, FeatureUsage is recreated empty, discarding its rows, and
            // Pcs is created; the new Pcs already has Net, so the version skips past the Net step.
            if (dbVersion < DbVersionPcsNew)
            {
                DropTableFeatureUsage(cn);
                CreateTableFeatureUsage(cn);
                CreateTablePcs(cn);
                dbVersion = DbVersionPcsAddedNet;
            }

            if (dbVersion < DbVersionPcsAddedNet)
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = "ALTER TABLE 'Pcs' ADD 'Net'";
                    cmd.ExecuteNonQuery();
                }
                dbVersion = DbVersionPcsAddedNet;
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                // Versions may now hold several rows; GetVersion uses MAX(Id), so the highest one
                // counts.
                cmd.CommandText = $@"INSERT INTO {TableVersions}(Id) VALUES({DbVersionPcsAddedNet})";
                cmd.ExecuteNonQuery();
            }
        }
    }
}
