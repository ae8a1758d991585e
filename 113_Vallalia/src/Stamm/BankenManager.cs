/*
 * Reads bank master records from the Banken table of an Org database and maps each row to a Bank
 * subtype chosen by the caller. Instance lookups by bank code or BIC use two per-instance caches
 * and two prepared commands built on first use. They run on a connection passed in, or else one
 * opened from the drive and area number. The static loaders run one-off queries on a connection
 * they are given, and every path maps rows through FromReader. Dispose releases the prepared
 * commands, and closes the connection only if this instance opened it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Transactions;
using Vallalia.Data;

namespace Vallalia.Stamm {
    [CLSCompliant(false)]
    public class BankenManager : MarshalByRefObject, IDisposable {
        /// <summary>
        /// The column order here is the ordinal order FromReader reads, indexes 0 to 11, so
        /// inserting or moving a column shifts every later mapping.
        /// </summary>
        private const string baseSql = "SELECT Bankleitzahl, "
                                    + "Adresscode, Bankname, "
                                    + "Bankname2, BIC, loeschung, "
                                    + "DatensatzNummer, IbanRegel, "
                                    + "Merkmal, NachfolgeBankleitzahl, "
                                    + "pan, PruefZifferBerMethode "
                                    + "FROM Banken";
        private readonly string laufwerk;
        private readonly uint bereichNr;
        /// <summary>
        /// Connection for the instance lookups; it stays null until the first lookup when built
        /// from a drive, and ownConnection records whether Dispose must close it.
        /// </summary>
        private VallaliaDbConnection org;
        private bool ownConnection;
        private DbCommand blzCmd;
        private DbParameter blzParam;
        /// <summary>
        /// Both caches also hold null for codes or BICs that were not found; BIC keys compare
        /// case-insensitively.
        /// </summary>
        private Dictionary<uint, Bank> blzCache;
        private Dictionary<string, Bank> bicCache;
        private DbCommand bicCmd;

        public BankenManager(string wmDrive)
            : this(wmDrive, 0) {
        }

        /// <summary>
        /// Only stores the settings; the first lookup opens the connection.
        /// </summary>
        public BankenManager(string wmDrive, uint bereichNr) {
            if (string.IsNullOrEmpty(wmDrive) == true) {
                throw new ArgumentException("Kein Laufwerk angegeben.", "wmDrive");
            }
            this.laufwerk = wmDrive;
            this.bereichNr = bereichNr;
        }

        /// <summary>
        /// An injected connection leaves ownConnection false, so Dispose leaves it open for the
        /// caller.
        /// </summary>
        public BankenManager(VallaliaDbConnection org) {
            this.org = org;
        }

        public T FindBank<T>(uint bankleitzahl) where T : Bank, new() {
            // Zero counts as no code and never reaches the database or the cache.
            if (bankleitzahl == 0) {
                return null;
            }
            T bank;
            if (blzCache == null) {
                blzCache = new Dictionary<uint, Bank>();
            } else {
                // A hit is returned only when the stored entry is already a T; a stored null or
                // another Bank subtype falls through to a fresh query, whose result replaces the
                // entry.
                if (blzCache.TryGetValue(bankleitzahl, out var cached) == true && cached is T cachedT) {
                    return cachedT;
                }
            }
            // On the first miss this builds the connection and the prepared command; later calls
            // only rebind the parameter value.
            EnsureDbObjects();
            blzParam.Value = bankleitzahl;
            // SequentialAccess requires columns to be read in ascending order, which FromReader
            // does.
            using (var reader = blzCmd.ExecuteReader(System.Data.CommandBehavior.SingleResult | System.Data.CommandBehavior.SequentialAccess)) {
                bank = reader.Read() ? FromReader<T>(reader) : null;
            }
            blzCache[bankleitzahl] = bank;
            return bank;
        }

        public T FindBank<T>(string bic) where T : Bank, new() {
            if (string.IsNullOrEmpty(bic) == true) {
                return null;
            }
            T bank;
            if (bicCache == null) {
                bicCache = new Dictionary<string, Bank>(StringComparer.OrdinalIgnoreCase);
            } else {
                if (bicCache.TryGetValue(bic, out var cached) == true && cached is T cachedT) {
                    return cachedT;
                }
            }
            DbCommand bicCmd = BicCommand;
            // The BIC command has a single unnamed positional parameter, so it is addressed by
            // index 0.
            bicCmd.Parameters[0].Value = bic;
            using (var reader = bicCmd.ExecuteReader(System.Data.CommandBehavior.SingleResult | System.Data.CommandBehavior.SequentialAccess)) {
                bank = reader.Read() ? FromReader<T>(reader) : null;
            }
            bicCache[bic] = bank;
            return bank;
        }

        /// <summary>
        /// The connection is disposed on return; this works because the overload below reads every
        /// row into the list before returning.
        /// </summary>
        public static List<T> LoadAll<T>(string wmDrive, uint bereichNr) where T : Bank, new() {
            using (var org = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Org, bereichNr)) {
                return LoadAll<T>(org);
            }
        }

        public static List<T> LoadAll<T>(VallaliaDbConnection org) where T : Bank, new() {
            const string sql = baseSql + " ORDER BY Bankleitzahl";
            List<T> banken = new List<T>();
            using (DbDataReader reader = org.ExecuteReader(sql)) {
                while (reader.Read()) {
                    banken.Add(BankenManager.FromReader<T>(reader));
                }
            }
            return banken;
        }

        /// <summary>
        /// As an iterator, this runs nothing, not even the null checks, until the result is first
        /// enumerated, and the reader stays open on org until enumeration ends or the enumerator is
        /// disposed.
        /// </summary>
        public static IEnumerable<T> LoadBanken<T>(VallaliaDbConnection org, IEnumerable<uint> bankleitzahlen) where T : Bank, new() {
            if (org == null) {
                throw new ArgumentNullException(nameof(org));
            } else if (bankleitzahlen == null) {
                throw new ArgumentNullException(nameof(bankleitzahlen));
            }
            // The codes are joined straight into the SQL text; an empty collection throws ArgumentException.
            string sql = string.Concat(
                         baseSql,
                         " WHERE Bankleitzahl IN (",
                         VallaliaDbUtils.JoinCollection(bankleitzahlen, org.ServerType),
                         ')'
                         );
            using (var reader = org.ExecuteReader(sql)) {
                while (reader.Read() == true) {
                    yield return FromReader<T>(reader);
                }
            }
        }

        public static T LoadBank<T>(VallaliaDbConnection org, uint blz)
                                 where T : Bank, new() {
            const string sql = baseSql + " WHERE Bankleitzahl=@Bankleitzahl";
            using (var reader = org.ExecuteReader(sql, blz)) {
                return reader.Read()
                       ? FromReader<T>(reader)
                       : null;
            }
        }

        /// <summary>
        /// Setup for the lookup by code: opens an owned connection if none exists, then builds and
        /// prepares the code query once; BicCommand repeats the connection step, so either lookup
        /// may come first.
        /// </summary>
        private void EnsureDbObjects() {
            if (org is null) {
                org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, bereichNr);
                ownConnection = true;
            }
            if (blzCmd is null) {
                var cmd = org.CreateCommand();
                cmd.CommandText = baseSql + " WHERE Bankleitzahl = @blz";

                blzParam = cmd.CreateParameter();
                blzParam.ParameterName = "blz";
                blzParam.SourceColumn = "Bankleitzahl";
                blzParam.Direction = System.Data.ParameterDirection.Input;
                blzParam.DbType = System.Data.DbType.Int32;
                cmd.Parameters.Add(blzParam);

                cmd.Prepare();
                blzCmd = cmd;
            }
        }

        /// <summary>
        /// Builds and prepares the BIC query once per instance and keeps it in bicCmd until Dispose
        /// clears it.
        /// </summary>
        private DbCommand BicCommand {
            get {
                if (bicCmd != null) {
                    return bicCmd;
                }
                if (org is null) {
                    org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, bereichNr);
                    ownConnection = true;
                }
                var cmd = org.CreateCommand();
                cmd.CommandText = baseSql + " WHERE BIC = ?";
                DbParameter p;

                p = cmd.CreateParameter();
                p.SourceColumn = "BIC";
                p.Direction = System.Data.ParameterDirection.Input;
                p.DbType = System.Data.DbType.String;
                p.Size = 50;
                cmd.Parameters.Add(p);

                cmd.Prepare();
                return bicCmd = cmd;
            }
        }

        /// <summary>
        /// Creates a T and fills it by fixed ordinal from the current row, so the caller must
        /// already have advanced the reader with Read.
        /// </summary>
        private static T FromReader<T>(DbDataReader reader)
                                      where T : Bank, new() {
            var bank = new T();
            bank.Bankleitzahl = VallaliaSQLValues.GetUInt(reader, 0);
            bank.Adresscode = VallaliaSQLValues.GetString(reader, 1);
            bank.Name = VallaliaSQLValues.GetString(reader, 2);
            bank.Name2 = VallaliaSQLValues.GetString(reader, 3);
            bank.BIC = VallaliaSQLValues.GetString(reader, 4);
            bank.Bankleitzahlloeschung = VallaliaSQLValues.GetShort(reader, 5);
            bank.Datensatznummer = VallaliaSQLValues.GetString(reader, 6);
            bank.IbanRegel = VallaliaSQLValues.GetString(reader, 7);
            bank.Merkmal = VallaliaSQLValues.GetString(reader, 8);
            bank.NachfolgeBankleitzahl = VallaliaSQLValues.GetUInt(reader, 9);
            bank.Pan = VallaliaSQLValues.GetString(reader, 10);
            bank.Pruefzifferberechnungsmethode = VallaliaSQLValues.GetString(reader, 11);
            return bank;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only releases anything when disposing is true, and nulls each field it releases, so a
        /// second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing == true) {
                if (blzCmd is object) {
                    blzCmd.Dispose();
                    blzCmd = null;
                }
                if (bicCmd is object) {
                    bicCmd.Dispose();
                    bicCmd = null;
                }
                if (org is object && ownConnection == true) {
                    org.Dispose();
                    org = null;
                    ownConnection = false;
                }
            }
        }
    }
}
