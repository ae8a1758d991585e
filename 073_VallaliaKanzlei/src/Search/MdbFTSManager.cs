/*
 * Reads full-text indexing status from the tmp.mdbinfo and tmp.mdbfts tables into MdbInfo and
 * AttachmentFTSInfo objects, one row per attachment database or per indexed attachment. Public
 * lookups build SELECT statements from the two column-list constants and pass each row to a
 * LoadFromReader overload that reads the columns by position, so each constant and its reader must
 * stay in the same order. An attachment is mapped to a database path, then to the UUID stored in
 * that database file, then to its mdbinfo row. The insert, update and delete hooks of MainManager
 * throw NotSupportedException, so the class only reads.
 */
using Vallalia.Common;
using Vallalia.Data;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace Vallalia.Kanzlei.Search
{
    // The attachment types of the application services, not the namespace Vallalia.Kanzlei.ApplicationServices.
    using ApplicationServices = global::Vallalia.ApplicationServices;

    public class MdbFTSManager : MainManager
    {
        private const string MdbInfoFields = "id, kennung, mdbtype, erstelltam, uncname, lastmdbtimestamp, lastactivity, lastcheckedattid, totalattcount, indexableattcount, indexedattcount, failedattcount";
        /// <summary>
        /// Holds seventeen columns, at positions 0 to 16; LoadFTSInfo appends dokvector as position
        /// 17. The EXTRACT expression yields the duration in seconds and length(dokvector) the
        /// number of lexemes.
        /// </summary>
        private const string MdbFTSFields = "id, erstelltam, EXTRACT(EPOCH FROM duration), mdbid, attid, atttimestamp, attsize, attcrc, attname, attextension, state, retries, filterid, ffversion, fpversion, msg, length(dokvector)";

        public MdbFTSManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MdbFTSManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MdbInfoCollection LoadMdbInfos()
        {
            MdbInfoCollection list = new MdbInfoCollection();
            // Returns every row without a filter; an empty table gives an empty collection, not
            // null.
            using (DbCommand command = CreateCommand(string.Concat("SELECT ", MdbInfoFields, " FROM tmp.mdbinfo")))
            {
                using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        MdbInfo item = new MdbInfo();
                        LoadFromReader(reader, item);
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        public bool LoadFTSInfo(AttachmentFTSInfo ftsInfo, bool loadTSVector)
        {
            if (ftsInfo == null) throw new ArgumentNullException(nameof(ftsInfo));
            // Zero passes these checks; only negative ids count as missing.
            if (ftsInfo.AttachmentId < 0) throw new ArgumentException("Keine Anhang-Id angegeben.", nameof(ftsInfo));
            if (ftsInfo.MdbId < 0) throw new ArgumentException("Keine Datenbank-Id angegeben.", nameof(ftsInfo));

            string sql = "SELECT " + MdbFTSFields;
            // Both branches add a dokvector column, so LoadFromReader always finds position 17;
            // the trailing space separates it from the FROM that follows.
            if (loadTSVector)
                sql += ", dokvector ";
            else
                sql += ", null AS dokvector ";

            sql += "FROM tmp.mdbfts " +
                "WHERE mdbid = " + ftsInfo.MdbId.ToString() + " AND attid = " + ftsInfo.AttachmentId.ToString();

            using (DbCommand command = CreateCommand(sql))
            {
                using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        // Overwrites the passed object in place, including MdbId and AttachmentId
                        // from the row; false means no row matched and the object is left
                        // unchanged.
                        LoadFromReader(reader, ftsInfo, 0);
                        return true;
                    }
                }
            }
            return false;
        }

        public MdbInfo FindMdbInfo(ApplicationServices.AttachmentBase attachment)
        {
            // Runs before any path is resolved, with the attachment and true as arguments.
            AttachmentManager.CheckSupported(attachment, true);

            string databasePath = null;

            // Each attachment kind picks its database type and number: a Vorgang attachment uses
            // its BereichNr, a Postbuch attachment always 0, and a Mandant attachment its MdNummer
            // cast to int.
            ApplicationServices.VorgangAttachment vorgangAttachment = attachment as ApplicationServices.VorgangAttachment;
            if (vorgangAttachment != null)
            {
                databasePath = VallaliaDbUtils.GetDatabasePath(VallaliaDbTypEnum.Vorg, Laufwerk, vorgangAttachment.BereichNr, throwIfIncomplete: false);
            }
            else if (attachment is ApplicationServices.PostbuchAttachment)
            {
                databasePath = VallaliaDbUtils.GetDatabasePath(VallaliaDbTypEnum.Postbuch, Laufwerk, 0, throwIfIncomplete: false);
            }
            else
            {
                ApplicationServices.MandantAttachment mandantAttachment = attachment as ApplicationServices.MandantAttachment;
                if (mandantAttachment != null)
                    databasePath = VallaliaDbUtils.GetDatabasePath(VallaliaDbTypEnum.MandAtt, Laufwerk, (int)mandantAttachment.MdNummer, throwIfIncomplete: false);
            }

            // Also covers attachment kinds matched by none of the three branches, which leave the
            // path null.
            if (string.IsNullOrEmpty(databasePath))
                return null;

            IO.UUIDFile vallaliaDb = new IO.UUIDFile(databasePath);
            // A missing or invalid file returns null instead of querying with an unreadable UUID.
            if (!vallaliaDb.Exists || vallaliaDb.IsInvalid)
                return null;

            // The database file's UUID is matched against the kennung column by the Guid overload
            // below.
            return FindMdbInfo(vallaliaDb.UUID);
        }

        public MdbInfo FindMdbInfo(Guid mdbId)
        {
            // The Guid is sent as a parameter typed DbType.Guid; SingleRow means that only the
            // first matching row is read.
            using (DbCommand command = CreateCommand("SELECT " + MdbInfoFields + " FROM tmp.mdbinfo WHERE kennung = @kennung"))
            {
                DbParameter paramKennung = command.CreateParameter();
                paramKennung.DbType = DbType.Guid;
                paramKennung.ParameterName = "@kennung";
                paramKennung.Direction = ParameterDirection.Input;
                paramKennung.Value = mdbId;
                command.Parameters.Add(paramKennung);

                using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        MdbInfo item = new MdbInfo();
                        LoadFromReader(reader, item);
                        return item;
                    }
                }
            }
            return null;
        }

        public MdbInfo FindMdbInfo(string mdbName)
        {
            if (string.IsNullOrEmpty(mdbName))
                throw new ArgumentException("Kein Datenbankname angegeben.", nameof(mdbName));

            // Both sides are lowercased, so the match ignores case: for example
            // "\\\\SRV\\Daten.MDB" finds a row stored as "\\\\srv\\daten.mdb".
            using (DbCommand command = CreateCommand("SELECT " + MdbInfoFields + " FROM tmp.mdbinfo WHERE lower(uncname) = @uncname"))
            {
                DbParameter paramName = command.CreateParameter();
                paramName.DbType = DbType.String;
                paramName.ParameterName = "@uncname";
                paramName.Direction = ParameterDirection.Input;
                paramName.Value = mdbName.ToLower();
                command.Parameters.Add(paramName);

                using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        MdbInfo item = new MdbInfo();
                        LoadFromReader(reader, item);
                        return item;
                    }
                }
            }
            return null;
        }

        private static void LoadFromReader(DbDataReader reader, MdbInfo item)
        {
            // Positions follow MdbInfoFields; the first four columns are read without a null
            // check, the rest fall back to defaults.
            int offset = 0;
            item.Id = reader.GetInt32(offset++);
            item.Kennung = reader.GetGuid(offset++);
            item.MdbType = (AttachmentDatabaseType)reader.GetInt16(offset++);
            item.ErstelltAm = reader.GetDateTime(offset++);
            if (reader.IsDBNull(offset)) item.UncName = null; else item.UncName = reader.GetString(offset);
            offset++;
            if (reader.IsDBNull(offset)) item.MdbTimeStamp = DateTime.MinValue; else item.MdbTimeStamp = reader.GetDateTime(offset);
            offset++;
            if (reader.IsDBNull(offset)) item.LastActivity = DateTime.MinValue; else item.LastActivity = reader.GetDateTime(offset);
            offset++;
            // Null becomes -1, while the null counts below become 0.
            if (reader.IsDBNull(offset)) item.LastCheckedAttachmentId = -1; else item.LastCheckedAttachmentId = reader.GetInt32(offset);
            offset++;
            if (reader.IsDBNull(offset)) item.TotalAttachmentCount = 0; else item.TotalAttachmentCount = reader.GetInt32(offset);
            offset++;
            if (reader.IsDBNull(offset)) item.IndexableAttachmentCount = 0; else item.IndexableAttachmentCount = reader.GetInt32(offset);
            offset++;
            if (reader.IsDBNull(offset)) item.IndexedAttachmentCount = 0; else item.IndexedAttachmentCount = reader.GetInt32(offset);
            offset++;
            if (reader.IsDBNull(offset)) item.FailedAttachmentCount = 0; else item.FailedAttachmentCount = reader.GetInt32(offset);
        }

        private static void LoadFromReader(DbDataReader reader, AttachmentFTSInfo item, int offset)
        {
            item.Id = reader.GetInt64(offset++);
            item.TimeStamp = reader.GetDateTime(offset++);
            // The epoch value is seconds as a double; for example 1.25 becomes 1250 milliseconds,
            // with the cast dropping any fraction.
            item.Duration = (long)(1000.0 * reader.GetDouble(offset++));
            item.MdbId = reader.GetInt32(offset++);
            item.AttachmentId = reader.GetInt32(offset++);
            item.AttachmentTimeStamp = reader.GetDateTime(offset++);
            item.Size = reader.GetInt32(offset++);
            item.CRC32 = reader.GetInt32(offset++);
            item.Name = reader.GetString(offset++);
            item.Extension = reader.GetString(offset++);
            item.State = (AttIndexingState)reader.ReadInt16(offset++, 0);
            item.Retries = reader.ReadInt16(offset++, 0);
            item.FilterId = reader.ReadGuid(offset++, Guid.Empty);
            // A stored string that Version cannot parse makes its constructor throw, so
            // LoadFTSInfo fails for that row.
            if (reader.IsDBNull(offset))
                item.FilterFileVersion = null;
            else
                item.FilterFileVersion = new Version(reader.GetString(offset));
            ++offset;
            if (reader.IsDBNull(offset))
                item.FilterProductVersion = null;
            else
                item.FilterProductVersion = new Version(reader.GetString(offset));
            ++offset;
            item.ErrorMessage = reader.ReadString(offset++, null);
            item.LexemeCount = reader.ReadInt32(offset++, 0);

            // Position 17 is either the real dokvector or the null placeholder, giving TSVector
            // null when loadTSVector was false.
            object tsVectorValue = reader.IsDBNull(offset) ? null : reader.GetValue(offset);
            item.TSVector = (tsVectorValue == null ? null : tsVectorValue.ToString());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitializeInsertCommand(DbCommand command)
        {
            throw new NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitializeUpdateCommand(DbCommand command)
        {
            throw new NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitializeDeleteCommand(DbCommand command)
        {
            throw new NotSupportedException();
        }
    }
}
