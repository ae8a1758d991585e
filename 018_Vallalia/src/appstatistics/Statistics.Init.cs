/*
 * Prepares the monthly statistics database and opens connections to it. Init builds the folder
 * under the given drive and, while holding CreationLocker, creates or upgrades the month's file
 * once per instance. It caches that file's path in _fileName and then opens a new pooled
 * connection on every call. The Create and Drop helpers each run their statements in their own
 * transaction and serve both new files and Upgrade.
 */
using System;
using Vallalia.Common.Code;
using System.Data.SQLite;

namespace vallalia.appstatistics
{
    public sealed partial class Statistics
    {
        /// <summary>
        /// Initialisiere die Datenbank
        /// </summary>
        /// <param name="laufwerk">Basislaufwerk</param>
        /// <param name="permanent">Wenn true soll die Datenbankverbindung nicht geschlossen werden</param>
        private SQLiteConnection Init(string laufwerk, bool permanent)
        {
            try
            {
                // Erstelle und überprüfe den Pfad für den Speicherort der Statistik
                lock (CreationLocker)
                {
                    // The path is resolved only on the first successful call; later calls reuse
                    // _fileName even when given another laufwerk or after the month has changed.
                    if (string.IsNullOrEmpty(_fileName))
                    {
                        // A bare 'D' or 'D:' becomes 'D:\'; without the backslash, Path.Combine
                        // would produce the drive-relative 'D:WINHMD'. Other lengths pass through
                        // unchanged.
                        switch (laufwerk.Length)
                        {
                            case 1:
                                laufwerk += ":\\";
                                break;
                            case 2:
                                if (laufwerk[1] == ':')
                                {
                                    laufwerk += "\\";
                                }
                                break;
                        }
                        var basisPfad = System.IO.Path.Combine(laufwerk, "WINHMD");
                        var pfad = System.IO.Path.Combine(basisPfad, $@"Daten\Statistik");
                        // Falls nicht vorhanden erstelle die Ordner
                        if (!System.IO.Directory.Exists(pfad)) System.IO.Directory.CreateDirectory(pfad);
                        var directoryInfo = new System.IO.DirectoryInfo(pfad);
                        // Hidden and System are added to whatever attributes the folder already
                        // has.
                        directoryInfo.Attributes = directoryInfo.Attributes | System.IO.FileAttributes.Hidden | System.IO.FileAttributes.System;
                        // One file per month, named in yyyy-MM form.
                        var fileName = System.IO.Path.Combine(pfad, $"{DateTime.Now:yyyy-MM}.db");

                        // Checked before connecting, because opening a SQLite connection creates a
                        // missing file, which would hide whether the schema still has to be built.
                        var existMonth = System.IO.File.Exists(fileName);

                        // Aufbau der Datenbanken, wenn nicht gegeben
                        using (var cn = new SQLiteConnection("Data Source=" + fileName))
                        {
                            cn.Open();
                            // A new file gets all three tables, with Versions stamped at
                            // DbVersion, so it needs no upgrade.
                            if (!existMonth)
                            {
                                CreateTableFeatureUsage(cn);
                                CreateTablePcs(cn);
                                CreateTableVersions(cn);
                            }
                            else
                            {
                                var dbVersion = GetVersion(cn);
                                // A file without a Versions table reads as version 0 and runs
                                // every upgrade step.
                                if (dbVersion < DbVersion)
                                {
                                    Upgrade(cn, dbVersion);
                                }
                            }
                            cn.Close();
                        }

                        System.IO.File.SetAttributes(fileName, System.IO.FileAttributes.Hidden | System.IO.FileAttributes.System);
                        _fileName = fileName;
                    }
                }

                // Öffnen, wenn nicht gegeben
                var result = new SQLiteConnection("Data Source=" + _fileName + ";Pooling=True;Max Pool Size=50;");
                result.Open();
                if (permanent)
                {
                    // Kept in _cn for the overloads without laufwerk, and closed by Dispose.
                    _cn = result;
                }
                return result;
            }
            catch (Exception e)
            {
                // Any failure, including a null laufwerk on the first call, is traced and reported
                // as null, which callers treat as nothing to write.
                System.Diagnostics.Trace.TraceError("Fehler beim Speichern der Statistik: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Creates Versions with one untyped column and records DbVersion in it.
        /// </summary>
        private static void CreateTableVersions(SQLiteConnection cn)
        {
            using (var tr = cn.BeginTransaction())
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;

                    cmd.CommandText = "CREATE TABLE 'Versions' ('Id')";
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = $@"INSERT INTO {TableVersions}(Id) VALUES({DbVersion})";
                    cmd.ExecuteNonQuery();
                }

                tr.Commit();
            }
        }

        private static void CreateTablePcs(SQLiteConnection cn)
        {
            using (var tr = cn.BeginTransaction())
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;

                    cmd.CommandText = "CREATE TABLE 'Pcs' ('Id', 'Os', 'Full', 'Last', 'Flags', 'Net')";
                    cmd.ExecuteNonQuery();
                }
            
                tr.Commit();
            }
        }

        /// <summary>
        /// The index on Id, Pc and Sb serves the lookups in Collect and Maximum; it is not unique.
        /// </summary>
        private static void CreateTableFeatureUsage(SQLiteConnection cn)
        {
            using (var tr = cn.BeginTransaction())
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = "CREATE TABLE 'FeatureUsage' ('Id', 'Pc', 'Sb', 'Menge', 'First', 'Last')";
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = $@"CREATE INDEX '{TableFeatureUsage}_PK' ON '{TableFeatureUsage}' ('Id' ,'Pc' ,'Sb' )";
                    cmd.ExecuteNonQuery();
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Removes the table and both index names a file may carry; IF EXISTS keeps each step from
        /// failing when one of them is absent.
        /// </summary>
        private static void DropTableFeatureUsage(SQLiteConnection cn)
        {
            using (var tr = cn.BeginTransaction())
            {
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;

                    cmd.CommandText = "DROP INDEX IF EXISTS 'KeyIndex'";
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = $@"DROP INDEX IF EXISTS '{TableFeatureUsage}_PK'";
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = $@"DROP TABLE IF EXISTS '{TableFeatureUsage}'";
                    cmd.ExecuteNonQuery();
                }

                tr.Commit();
            }
        }
    }
}
