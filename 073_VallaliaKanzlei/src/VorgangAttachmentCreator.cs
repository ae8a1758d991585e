using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Security;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ermöglicht das Erstellen von Vorgangsanhängen.
	/// </summary>
	public sealed class VorgangAttachmentCreator : IDisposable
	{
		/// <summary>
		/// Die die maximal unterstützte Dateigröße.
		/// </summary>
		public const int MaxSupportedCompressedSize = 100 * 1024 * 1024; // 100 MB

		/// <summary>
		/// Die maximale Größe in Byte von Daten, die in einem Block in den Archivserver geschrieben
		/// werden.
		/// </summary>
		private const int MaxChunkSize = 1024 * 1024;

		/// <summary>
		/// Die Nummer des Vorgangsanhangsbereichs, in den die Anhänge gespeichert werden sollen.
		/// </summary>
		private readonly int bereichNr;

		/// <summary>
		/// Eine Task, die auf den Abschluss des Verbindungsaufbaus zu der Vorgangsdatenbank und
		/// der Archivdatenbank wartet.
		/// </summary>
		private readonly Task<VallaliaDbConnection> connectTask;

		/// <summary>
		/// Die Sachbearbeiternummer des aktuell eingeloggten Benutzers oder 0.
		/// </summary>
		private readonly int mySbNum;

		/// <summary>
		/// Gibt an, ob nach dem Erstellen des Anhangs eine andere Instanz des Programms benachrichtigt werden soll.
		/// </summary>
		private readonly bool enableNotifications;

		/// <summary>
		/// Bietet die von dieser Instanz benutzten Datenbankverbindungen an.
		/// </summary>
		private readonly VallaliaConnectionPool pool;

		/// <summary>
		/// Only a pool created by this instance is disposed. A pool passed in by the caller stays
		/// open.
		/// </summary>
		private readonly bool ownPool;

		/// <summary>
		/// Wird auf true gesetzt, wenn <see cref="Dispose"/> beendet wurde.
		/// </summary>
		private bool isDisposed;

		/// <summary>
		/// Gibt true zurück, wenn auf dem Arbeitsplatz die Erweiterungen für den Archivserver installiert sind.
		/// </summary>
		private bool gotArcSrv;

		/// <summary>
		/// Die Verbindung zu der MDAdresse-Datenbank.
		/// </summary>
		private VallaliaDbConnection adrConn;

		/// <summary>
		/// Die Verbindung zu der Vorgangsdatenbank.
		/// </summary>
		private VallaliaDbConnection vorgConn;

		/// <summary>
		/// Die Verbindung zu der Archivdatenbank, falls gotArcSrv true ist, ansonsten <c>null</c>.
		/// </summary>
		private VallaliaDbConnection arcSrvConn;

		/// <summary>
		/// Der SELECT-Command, um Sachbearbeiter und Adresscode zu einer Vorgangsnummer auszulesen.
		/// </summary>
		private DbCommand selectVorgCmd;

		/// <summary>
		/// Der SELECT-Command, um Kundennummer aus der Adressdatenbank durch den Adresscode auszulesen.
		/// </summary>
		private DbCommand adrCmd;

		/// <summary>
		/// Wird verwendet, um die Tabellennummer des höchsten Indexes aus der Anlagentabellenstrukturtabelle auszulesen.
		/// </summary>
		private DbCommand tableNrCmd;

		/// <summary>
		/// Initialisiert eine neue Instanz vom Typ <see cref="VorgangAttachmentCreator"/>.
		/// </summary>
		/// <param name="bereichNr">Die Nummer des Anhangsbereichs.</param>
		/// <exception cref="ArgumentException">
		/// <paramref name="bereichNr"/> ist 0 oder negativ.
		/// </exception>
		private VorgangAttachmentCreator(int bereichNr)
		{
			// This check runs before every public constructor body, since both chain to this one.
			if (bereichNr <= 0)
				throw new ArgumentException($"Bereichsnummer {bereichNr} ist ungültig.", nameof(bereichNr));

			this.bereichNr = bereichNr;
		}

		/// <summary>
		/// Initialisiert eine neue Instanz vom Typ <see cref="VorgangAttachmentCreator"/>.
		/// </summary>
		/// <param name="laufwerk">Das Laufwerk oder der UNC-Pfad auf der Mainstation.</param>
		/// <param name="bereichNr">Die Nummer des Anhangsbereichs.</param>
		/// <param name="enableNotifications">
		/// Gibt an, ob nach dem Erstellen eines Anhangs andere Instanzen benachrichtigt werden.
		/// </param>
		/// <exception cref="ArgumentException">
		/// <paramref name="bereichNr"/> ist 0 oder negativ.
		/// </exception>
		public VorgangAttachmentCreator(string laufwerk, int bereichNr, bool enableNotifications) : this(bereichNr)
		{
			ArgChecker.CheckLaufwerk(laufwerk, true);

			// This is 0 if no user is logged in. That value is then written as Sachbearbeiter.
			mySbNum = AuthContext.GetAuthenticatedUser(laufwerk, false)?.SBNummer ?? 0;
			pool = new VallaliaConnectionPool(laufwerk);
			ownPool = true;
			// Notifications are only sent when running interactively, even if the caller requested
			// them.
			this.enableNotifications = enableNotifications && Environment.UserInteractive;
			connectTask = Task.Run(ConnectDbs);
		}

		/// <summary>
		/// Initialisiert eine neue Instanz vom Typ <see cref="VorgangAttachmentCreator"/>.
		/// </summary>
		/// <param name="pool">Der Connection-Pool, der die Datenbankverbindungen bereitstellt.</param>
		/// <param name="bereichNr">Die Nummer des Anhangsbereichs.</param>
		/// <exception cref="ArgumentException">
		/// <paramref name="bereichNr"/> ist 0 oder negativ.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="pool"/> beträgt <c>null</c>.
		/// </exception>
		public VorgangAttachmentCreator(VallaliaConnectionPool pool, int bereichNr) : this(bereichNr)
		{
			this.pool = pool ?? throw new ArgumentNullException(nameof(pool));
			connectTask = Task.Run(ConnectDbs);
		}

		private VallaliaDbConnection ConnectDbs()
		{
			// This assignment records whether an archive server exists. GetTableNr relies on it
			// after awaiting connectTask.
			if ((gotArcSrv = pool.HasArchivServer))
				arcSrvConn = pool.GetArchivServerConnection();

#pragma warning disable CS0618
			// The address connection is opened in the same background task as the case connection.
			adrConn = pool.GetAdr((uint)bereichNr, true);
#pragma warning restore CS0618

			return pool.GetVorg((uint)bereichNr, false);
		}

		/// <summary>
		/// Wartet auf den Abschluss des Verbindungsaufbaus zur Archiv- und Vorgangsdatenbank.
		/// </summary>
		/// <returns>Eine Task, die den Verbindungsaufbau repräsentiert.</returns>
		public async Task Connect()
		{
			await connectTask;
		}

		/// <summary>
		/// Fügt einem Vorgang eine Datei als Anhang hinzu.
		/// </summary>
		/// <param name="vorgangId">Die Id des Vorgangs, an den der neue Anhang angehängt werden soll.</param>
		/// <param name="fileName">Der Pfad zu der Datei, die als Anhang hinzugefügt werden soll.</param>
		/// <param name="description">
		/// Die Beschreibung zu dem Anhang oder <c>null</c>, um den Dateinamen von <paramref name="fileName"/> als Beschreibung zu verwenden.
		/// </param>
		/// <param name="cancellationToken">Eine Ereignisquelle für Abbruchsanforderungen.</param>
		/// <returns>
		/// Die Id des neuen Anhangs.
		/// </returns>
		/// <exception cref="InvalidDataException">
		/// Für den angegebenen Vorgang ist kein Adresscode angegeben.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Die angegebene VorgangId ist 0 oder negativ, oder die VorgangId konnte der Vorgangsdatenbank nicht zugeordnet werden, d.h. der Vorgang existiert in dem angegebenen Bereich nicht
		/// </exception>
		/// <exception cref="IOException">
		/// Die angegebene Datei wird bereits von einer anderen Instanz verwendet.
		/// -oder-
		/// Die komprimierte Datei ist größer als 100 MB.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// Das Ereignis wurde per cancellationToken abgebrochen.
		/// </exception>
		/// <exception cref="ObjectDisposedException">
		/// Diese Instanz wurde bereits disposed.
		/// </exception>
		public async Task<int> AddAttachment(int vorgangId, string fileName, string description = null, CancellationToken cancellationToken = default)
		{
			if (vorgangId < 1)
				throw new ArgumentException("Ungültige Vorgangsnummer.", nameof(vorgangId));
			if (string.IsNullOrEmpty(fileName))
				throw new ArgumentException("Kein Dateiname angegeben.", nameof(fileName));
			// An empty description is treated like null and replaced by the file name without its
			// directory.
			if (string.IsNullOrEmpty(description))
				description = Path.GetFileName(fileName);

			string zipName = null;

			try
			{
				DbConnection vorgConn;
				string adresscode;
				string kdNr;
				short tableNr;
				int uncompressedSize;
				int compressedSize;

				using (FileStream fs = File.OpenRead(fileName))
				{
					// Compression starts before the database lookups so the two run at the same
					// time. The source stream stays open until the compression task has been
					// awaited, because the await happens inside this using block.
					Task<(string tempFile, int uncompressedSize, int compressedSize)> compress = CompressFile(fs, description, cancellationToken);

					try
					{
						vorgConn = await GetVorgConn();
						cancellationToken.ThrowIfCancellationRequested();
						adresscode = await GetAdresscode(vorgangId);
						cancellationToken.ThrowIfCancellationRequested();
						kdNr = await GetKundennummer(adresscode);
						cancellationToken.ThrowIfCancellationRequested();
						tableNr = await GetTableNr();
						cancellationToken.ThrowIfCancellationRequested();
					}
					catch
					{
						// The compression task still reads the source stream, so it is awaited
						// before the stream is closed, and its temporary file is removed.
						try
						{
							Vallalia.IO.Path.TryDeleteFile((await compress).tempFile);
						}
						catch { }

						throw;
					}

					(zipName, uncompressedSize, compressedSize) = await compress;
				}

				// This is the last cancellation point before writing. After the transaction has
				// started, the token is no longer checked until the archive upload.
				cancellationToken.ThrowIfCancellationRequested();

				int attId;

				using (DbTransaction trans = vorgConn.BeginTransaction())
				using (DbCommand idCmd = trans.CreateCommand("SELECT MAX(ID) FROM VorgangAnlage"))
				using (DbCommand insCmd = trans.CreateCommand(
					"INSERT INTO VorgangAnlage (ID, VorgangID, Typ, Datum, Sachbearbeiter, Komprimiert, AdrCodeEmpf, KdNrEmpf, ServTableNr, Dateiname, FSize, Ratio, OrigBerNr, OrigID, Anlage)\r\n" +
					"VALUES (?, ?, 1, NOW(), ?, true, ?, ?, ?, ?, ?, ?, 0, 0, ?)"))
				using (DbCommand incCmd = trans.CreateCommand($"UPDATE Vorgänge SET AnzahlAnlagen = IIF(AnzahlAnlagen IS NULL, 1, AnzahlAnlagen + 1) WHERE ID = {vorgangId}"))
				{
					insCmd.AddParameter(DbType.Int32);
					insCmd.AddParameter(DbType.Int32).Value = vorgangId;
					insCmd.AddParameter(DbType.Int32).Value = mySbNum;
					insCmd.AddParameter(DbType.String).Value = adresscode;
					insCmd.AddParameter(DbType.String).Value = kdNr;
					insCmd.AddParameter(DbType.Int32).Value = tableNr;
					insCmd.AddParameter(DbType.String).Value = description;
					insCmd.AddParameter(DbType.Int32).Value = uncompressedSize;
					// This is the saved share in percent. For example, 1000 bytes compressed to
					// 250 gives 100 - 25 = 75. An empty file gives 100, which avoids dividing by
					// zero.
					insCmd.AddParameter(DbType.Int32).Value = uncompressedSize > 0 ? (int)Math.Round(100m - 100m * compressedSize / uncompressedSize) : 100;

					DbParameter dataParam = insCmd.AddParameter(DbType.Binary);

					// A table number above 0 means the zip goes to the archive server, so the
					// Anlage column stays empty here. Without an archive server, the blob is the
					// source path plus a tab, encoded as UTF-16, followed by the zip bytes.
					if (tableNr > 0)
						dataParam.Value = DBNull.Value;
					else
						dataParam.Value = await ReadFile(zipName, Encoding.Unicode.GetBytes(fileName + "\t"), cancellationToken);

					// The new ID is MAX(ID) + 1, or 1 if the table is empty. If another writer
					// inserts the same ID first, the constraint violation triggers a retry with a
					// freshly read maximum. The retry happens only if that maximum has changed. If
					// the same ID comes back twice, the exception is rethrown, so the loop cannot
					// spin forever.
					for (int lastId = 0; ;)
					{
						attId = await Task.Run(() =>
						{
							int id;
							object idObj = idCmd.ExecuteScalar();

							if (idObj is int)
							{
								id = (int)idObj;
								return id + 1;
							}
							else
								return 1;
						});

						insCmd.Parameters[0].Value = attId;

						try
						{
							await Task.Run(insCmd.ExecuteNonQuery);
							break;
						}
						catch (DbException ex) when (VallaliaDbUtils.IsConstraintException(ex))
						{
							// Nur erneut versuchen, wenn inzwischen eine andere Id ermittelt wurde.
							if (attId == lastId)
								throw;

							lastId = attId;
						}
					}

					// The attachment counter is raised in the same transaction as the insert, so
					// both are committed together or not at all. A NULL counter becomes 1.
					await Task.Run(incCmd.ExecuteNonQuery);

					trans.Commit();
				}

				// Hinweis: Wenn die Tabellennummer > 0 ist und das Kopieren auf den Archivserver fehlschlägt,
				// wird der frisch erstelle Anhang wieder aus der Datenbank entfernt.

				if (tableNr > 0)
				{
					try
					{
						await AddToArchivServer(attId, tableNr, zipName, description, cancellationToken);
					}
					catch (Exception e)
					{
						// The database row was already committed, so it is deleted again and the
						// counter decremented in a new transaction. Then the original exception is
						// rethrown with its stack trace kept.
						using (DbTransaction trans = vorgConn.BeginTransaction())
						using (DbCommand delCmd = trans.CreateCommand($"DELETE FROM VorgangAnlage WHERE ID = {attId}"))
						using (DbCommand decCmd = trans.CreateCommand($"UPDATE Vorgänge SET AnzahlAnlagen = AnzahlAnlagen - 1 WHERE ID = {vorgangId}"))
						{
							await Task.Run(delCmd.ExecuteNonQuery);
							await Task.Run(decCmd.ExecuteNonQuery);

							trans.Commit();
						}

						ExceptionDispatchInfo.Capture(e).Throw();
					}
				}

				if (enableNotifications)
				{
					var msg = NotifyMessage.FromCreatedAttachment(new VorgangAttachment
					{
						Id = attId,
						BereichNr = bereichNr,
						VorgangId = vorgangId,
						Name = description
					});

					// Kurz warten, damit die Datenbankschreibvorgänge beim Empfänger abgeschlossen sind, bevor
					// die Notifications eintreffen.
					Task.Delay(2000).ContinueWith(_ =>
					{
						NotifyMessageBroadcaster.NotifyRefreshVorgang(bereichNr, vorgangId, null);
						NotifyMessageBroadcaster.BroadcastMessage(null, msg, true);
					});
				}

				return attId;
			}
			finally
			{
				// The temporary zip is deleted on every path, including failures and cancellation.
				// zipName is only set once compression has succeeded.
				if (!string.IsNullOrEmpty(zipName))
					Vallalia.IO.Path.TryDeleteFile(zipName);
			}
		}

		/// <summary>
		/// Liest eine Datei ein.
		/// </summary>
		/// <param name="fileName">Der Pfad zu der Datei, die gelesen werden soll.</param>
		/// <param name="extraHeader">Der Header, der vor den Inhalt der Datei an den Rückgabewert angehängt wird.</param>
		/// <param name="cancellationToken">Eine Ereignisquelle für Anfragen zum Abbruch.</param>
		/// <returns>
		/// Der Inhalt der Datei.
		/// </returns>
		/// <exception cref="IOException">
		/// <paramref name="fileName"/> ist größer als 100 MB.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// <paramref name="cancellationToken"/> wurde abgebrochen.
		/// </exception>
		private static async Task<byte[]> ReadFile(string fileName, byte[] extraHeader, CancellationToken cancellationToken)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192, true))
			{
				long tmpLen = fs.Length;

				// The limit applies to the compressed file. Because it is below int.MaxValue, the
				// cast to int below cannot overflow.
				if (tmpLen > MaxSupportedCompressedSize)
					throw new IOException("Es können nur Anhänge hinzugefügt werden, deren komprimierte Größe " + FileSizeConverter.ConvertToString(MaxSupportedCompressedSize) +
						" nicht überschreitet. Die angegebene Datei ist " + FileSizeConverter.ConvertToString(tmpLen) + " groß.");

				int fileLen = (int)tmpLen;
				int pos = extraHeader.Length;

				// The header bytes come first, then the file content starting at offset header
				// length.
				byte[] buff = new byte[fileLen + pos];

				extraHeader.CopyTo(buff, 0);

				for (int remaining = fileLen; remaining > 0;)
				{
					cancellationToken.ThrowIfCancellationRequested();

					int read = await fs.ReadAsync(buff, pos, remaining, cancellationToken);

					// A file that shrinks while being read ends with an exception instead of
					// returning a partly empty buffer.
					if (read == 0)
						throw new EndOfStreamException("Das Dateiende wurde erreicht, bevor der gesamte Inhalt eingelesen wurde.");

					remaining -= read;
					pos += read;
				}

				return buff;
			}
		}

		/// <summary>
		/// Komprimiert eine Datei und liefert den neuen Pfad.
		/// </summary>
		/// <param name="source">Ein Stream, der auf die zu komprimierende Datei verweist.</param>
		/// <param name="name">Der Name, der in die Zip-Datei geschrieben wird.</param>
		/// <param name="cancellationToken">Eine Ereignisquelle für Abbruchsanforderungen.</param>
		/// <returns>
		/// Der Pfad zu der komprimierten Datei, die anstelle der angegebenen Datei hinzugefügt werden soll,
		/// die ursprüngliche Dateigröße sowie die Größe der komprimierten Datei.
		/// </returns>
		/// <exception cref="IOException">
		/// Die Datei wurde in der temporären Zip-Datei nicht gefunden.
		/// </exception>
		/// <exception cref="OperationCanceledException">
		/// Die angegebene Cancellation-Token hat einen Abbruch gefordert.
		/// </exception>
		private static async Task<(string tempFile, int uncompressedSize, int compressedSize)> CompressFile(Stream source, string name, CancellationToken cancellationToken)
		{
			string dest = null;

			try
			{
				dest = Path.GetTempFileName();

				return await Task.Run(() =>
				{
					using (C1.C1Zip.C1ZipFile z = new C1.C1Zip.C1ZipFile())
					{
						z.Create(dest);

						// Das Setzen des Kommentars kann NotSupportedException auslösen, solange die Datei
						// gesperrt ist. Daher wird es nach einer kurzen Pause erneut versucht.
						for (int i = 0; i < 10; i++)
						{
							cancellationToken.ThrowIfCancellationRequested();

							try
							{
								z.Comment = "Temporäre Datei des vallalia Anhangsmoduls.";
								break;
							}
							catch (NotSupportedException e) when (i < 9)
							{
								Trace.TraceWarning("Zip-Datei {0} ist gesperrt: {1}", dest, e.Message);
								System.Threading.Thread.Sleep(100);
							}
							catch (NotSupportedException e)
							{
								Trace.TraceError("Zip-Datei {0} ist nicht beschreibbar: {1}", dest, e);
								throw;
							}
						}

						// The progress handler turns a cancellation request into C1Zip's own
						// cancel flag while the entry is being compressed. It is removed right
						// after the add finishes.
						z.Progress += Progress;

						z.Entries.Add(source, name);

						z.Progress -= Progress;

						cancellationToken.ThrowIfCancellationRequested();

						// The zip is reloaded so the entry sizes read below reflect the written
						// file.
						z.Refresh();

						var entry = z.Entries[name];

						if (entry == null)
							throw new IOException("Die Datei " + name + " wurde in der temporären Zip-Datei nicht gefunden.");

						var result = (dest, entry.SizeUncompressed, entry.SizeCompressed);
						// Clearing dest hands ownership of the temporary file to the caller, so
						// the finally block does not delete a successful result.
						dest = null;

						return result;
					}

					void Progress(object sender, C1.C1Zip.ZipProgressEventArgs e)
					{
						if (cancellationToken.IsCancellationRequested)
							e.Cancel = true;
					}
				});
			}
			finally
			{
				if (dest != null)
					Vallalia.IO.Path.TryDeleteFile(dest, true);
			}
		}

		private async Task<string> GetAdresscode(int vorgangId)
		{
			var cmd = await EnsureSelectVorgCommand();

			cmd.Parameters[0].Value = vorgangId;

			string result = await Task.Run(() =>
			{
				using (DbDataReader r = cmd.ExecuteReader(CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
				{
					if (r.Read())
						return r.ReadString(0);
				}

				// A missing case is reported as ArgumentException, as documented on AddAttachment.
				throw new ArgumentException($"Ein Vorgang mit der Id {vorgangId} wurde nicht gefunden.");
			});

			// A case without an address code cannot be recorded, so it fails before anything is
			// written.
			if (string.IsNullOrEmpty(result))
				throw new InvalidDataException($"Der Vorgang {vorgangId} hat keinen Adresscode.");

			return result;
		}

		private async Task<short> GetTableNr()
		{
			await connectTask;

			if (!gotArcSrv)
				return 0;

			// The highest table index is used, so new attachments always go to the newest archive
			// table.
			object result = (await EnsureGetTableNrCommand()).ExecuteScalar();

			if (result is int)
			{
				int tableNr = (int)result;

				// Only 1 to 9999 is accepted, because the table names use a four-digit suffix.
				if (tableNr > 0 && tableNr <= 9999)
					return (short)tableNr;

				throw new InvalidOperationException($"Die Tabellennummer auf dem Archivserver ist ungültig ({tableNr}).");
			}
			else
				throw new InvalidOperationException("Auf dem Archivserver wurden noch keine Tabellen angelegt. Anhänge können nicht hinzugefügt werden.");
		}

		private async Task<DbCommand> EnsureGetTableNrCommand()
		{
			// The command is prepared once and reused. Because of that, calls that share it must
			// not overlap.
			if (tableNrCmd != null)
				return tableNrCmd;

			await connectTask;

			DbCommand cmd = arcSrvConn.CreateCommand(
				"SELECT MAX(TableIndex) FROM anlagetabellen");

			cmd.Prepare();

			return tableNrCmd = cmd;
		}

		private async Task AddToArchivServer(int attId, short tableNr, string zipName, string attName, CancellationToken cancellationToken)
		{
			if (tableNr < 1 || tableNr > 9999)
				throw new ArgumentOutOfRangeException(nameof(tableNr), tableNr, "Die Tabellennummer auf dem Archivserver muss zwischen 1 und 9999 liegen.");

			// For example, table number 7 gives anlagen0007 and chunks0007.
			string tableName = $"anlagen{tableNr:0000}";
			string chunkTableName = $"chunks{tableNr:0000}";

			await connectTask;
			// Rows left over for this ID, for example from an earlier failed attempt, are removed
			// first and logged as a warning.
			await RemoveFromArchivServer(attId, tableNr, true);

			bool completed = false;
			int length = 0;

			try
			{
				byte[] chunk = new byte[MaxChunkSize];

				using (FileStream fs = new FileStream(zipName, FileMode.Open, FileAccess.Read, FileShare.Read, MaxChunkSize, true))
				{
					// Chunk 0 goes into the anlagen table together with the file name. Later
					// chunks go into the chunks table, numbered from 1. For example, 2.5 MB
					// becomes 1 MB in anlagen, then 1 MB and 0.5 MB as chunks 1 and 2. If the size
					// is an exact multiple of 1 MB, the next read returns 0 and the loop ends.
					for (int chunkIdx = 0, read = await FillChunk(fs, chunk, cancellationToken); read > 0; read = await FillChunk(fs, chunk, cancellationToken), chunkIdx++)
					{
						// Only the last chunk is shorter, so the buffer is shrunk to avoid storing
						// trailing bytes from the previous chunk.
						if (read < MaxChunkSize)
							Array.Resize(ref chunk, read);

						length += read;

						cancellationToken.ThrowIfCancellationRequested();

						string sql = chunkIdx == 0 ?
							$"INSERT INTO {tableName} (BereichNr, AnlageID, Anlage, Dateiname) VALUES ({bereichNr}, {attId}, @Anlage, @Dateiname)" :
							$"INSERT INTO {chunkTableName} (BereichNr, AnlageID, ChunkID, Anlage) VALUES ({bereichNr}, {attId}, {chunkIdx}, @Anlage)";

						using (DbCommand cmd = arcSrvConn.CreateCommand(sql))
						{
							(cmd.AddParameter(DbType.Binary, "@Anlage")).Value = chunk;

							if (chunkIdx == 0)
								(cmd.AddParameter(DbType.String, "@Dateiname")).Value = attName;

							await Task.Run(cmd.ExecuteNonQuery);
						}

						// A short read means end of file, so there is no need for another read.
						if (read < MaxChunkSize)
							break;
					}
				}

				// TableSize is increased by the total bytes written, and only after every chunk
				// has been inserted.
				using (DbCommand cmd = arcSrvConn.CreateCommand(
					$"UPDATE anlagetabellen SET TableSize = TableSize + {length} WHERE TableIndex = {tableNr}"))
				{
					await Task.Run(cmd.ExecuteNonQuery);
				}

				completed = true;
			}
			finally
			{
				// On any failure or cancellation, rows that were already written for this ID are
				// removed.
				if (!completed)
					await RemoveFromArchivServer(attId, tableNr, false);
			}
		}

		private static async Task<int> FillChunk(FileStream fs, byte[] chunk, CancellationToken cancellationToken)
		{
			// This reads until the buffer is full or the stream ends. A result smaller than the
			// buffer therefore only occurs at end of file.
			int pos = 0, remaining = chunk.Length, totalRead = 0, read;

			do
			{
				read = await fs.ReadAsync(chunk, pos, remaining, cancellationToken);

				totalRead += read;
				pos += read;
				remaining -= read;
			}
			while (remaining != 0 && read != 0);

			return totalRead;
		}

		private async Task RemoveFromArchivServer(int attId, short tableNr, bool warnIfExists)
		{
			await connectTask;

			string tableName = $"anlagen{tableNr:0000}";
			string chunkTableName = $"chunks{tableNr:0000}";

			int deleted;

			using (DbCommand cmd = arcSrvConn.CreateCommand(
				$"DELETE FROM {tableName} WHERE BereichNr = {bereichNr} AND AnlageID = {attId}"))
			{
				if ((deleted = cmd.ExecuteNonQuery()) > 0 && warnIfExists)
					Trace.TraceWarning("Aus der Tabelle {0} wurden {1} Datensätze für den Anhang {2} im Bereich {3} entfernt.", tableName, deleted, attId, bereichNr);
			}

			using (DbCommand cmd = arcSrvConn.CreateCommand(
				$"DELETE FROM {chunkTableName} WHERE BereichNr = {bereichNr} AND AnlageID = {attId}"))
			{
				if ((deleted = cmd.ExecuteNonQuery()) > 0 && warnIfExists)
					Trace.TraceWarning("Aus der Tabelle {0} wurden {1} Datensätze für den Anhang {2} im Bereich {3} entfernt.", chunkTableName, deleted, attId, bereichNr);
			}
		}

		private async Task<string> GetKundennummer(string adresscode)
		{
			var cmd = await EnsureAdrCommand();

			cmd.Parameters[0].Value = adresscode;

			return await Task.Run(() =>
			{
				using (DbDataReader r = cmd.ExecuteReader(CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
				{
					if (r.Read())
					{
						// A positive MdNummer is used as the customer number. Otherwise the text
						// from NummerKz is used. A NULL MdNummer reads as 0.
						double mdNr = r.ReadDouble(0, 0);

						if (mdNr > 0)
							return mdNr.ToString();
						else
							return r.ReadString(1);
					}
				}

				// An unknown address code is reported as invalid data, not as an invalid argument.
				throw new InvalidDataException("Eine Adresse mit dem Adresscode '" + adresscode + "' wurde nicht gefunden.");
			});
		}

		private async Task<DbCommand> EnsureAdrCommand()
		{
			if (adrCmd != null)
				return adrCmd;

			await connectTask;

			var cmd = adrConn.CreateCommand(
				"SELECT MdNummer, NummerKz FROM Adressen WHERE Adresscode = ?");

			// The parameter is fixed at 15 characters for the prepared statement.
			cmd.AddParameter(DbType.String).Size = 15;
			cmd.Prepare();

			adrCmd = cmd;
			return adrCmd;
		}

		private async Task<DbCommand> EnsureSelectVorgCommand()
		{
			if (selectVorgCmd != null)
				return selectVorgCmd;

			var cmd = (await GetVorgConn()).CreateCommand(
				"SELECT Adresscode, SachbearbNr FROM Vorgänge WHERE ID = ?");

			cmd.AddParameter(DbType.Int32);
			cmd.Prepare();

			selectVorgCmd = cmd;
			return selectVorgCmd;
		}

		private async Task<DbConnection> GetVorgConn()
		{
			// Every attachment call comes through here, so this is where use after Dispose is
			// rejected.
			if (isDisposed)
				throw new ObjectDisposedException(nameof(VorgangAttachmentCreator));

			// The connection is cached after the first successful connect.
			var conn = vorgConn;

			if (conn != null)
				return conn;

			conn = await connectTask;
			return vorgConn = conn;
		}

		/// <summary>
		/// Dispose returns to the caller at the first await. The commands and an owned pool are
		/// released only after the connection task has finished, even if it failed.
		/// </summary>
		public async void Dispose()
		{
			if (isDisposed)
				return;

			// The flag is set before the first await, so a second call returns immediately.
			isDisposed = true;

			try
			{
				await connectTask;
			}
			catch { }

			TryDispose(ref selectVorgCmd);
			TryDispose(ref adrCmd);
			TryDispose(ref tableNrCmd);

			if (ownPool)
				pool.Dispose();
		}

		private static void TryDispose<T>(ref T disposable) where T : IDisposable
		{
			if (disposable == null)
				return;

			try
			{
				// Exceptions from Dispose are ignored, so one failing command does not stop the
				// others from being released.
				disposable?.Dispose();
				disposable = default;
			}
			catch { }
		}
	}
}
