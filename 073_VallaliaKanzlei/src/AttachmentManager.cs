/*
 * Copies the stored content of a Kanzlei attachment into a file on disk, either a file the caller
 * names or a new temporary file. The public overloads check their arguments, open a
 * VallaliaConnectionPool when none is given, and pass everything to the pool-based SaveToFile.
 * That method either hands attachments kept in PostgreSQL to the document managers, or streams the
 * blob and its chunk rows from the local or archive database. Compressed content is first written
 * to a temporary zip file and then extracted from its single entry into the destination.
 * Cancellation is polled through a callback, and the temporary-file overloads delete their partial
 * output on cancellation or failure.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using C1.C1Zip;
using Vallalia.ApplicationServices;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.IO;
using Path = Vallalia.IO.Path;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltung von Kanzlei-Anhängen.
	/// </summary>
	public class AttachmentManager : MarshalByRefObject
	{
		/// <summary>
		/// Speichert einen Anhang in einer temporären Datei und gibt deren Pfad zurück.
		/// </summary>
		/// <param name="laufwerk">Kanzleilaufwerk für die Datenbankverbindung.</param>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <exception cref="AttachmentNotFoundException"><paramref name="attachment"/> wurde nicht gefunden.</exception>
		/// <exception cref="InvalidDataException">Die gespeicherten Anhangsdaten sind beschädigt.</exception>
		/// <returns>Pfad der erzeugten temporären Datei.</returns>
		public static string SaveToTempFile(string laufwerk, AttachmentBase attachment)
		{
			// Both callbacks are null, so the called overload can't be cancelled and either
			// returns a path or throws.
			return SaveToTempFile(laufwerk, attachment, null, null);
		}
		/// <summary>
		/// Speichert einen Anhang in einer temporären Datei und gibt deren Pfad zurück.
		/// </summary>
		/// <param name="pool">Datenbankverbindungspool.</param>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <exception cref="AttachmentNotFoundException"><paramref name="attachment"/> wurde nicht gefunden.</exception>
		/// <exception cref="InvalidDataException">Die gespeicherten Anhangsdaten sind beschädigt.</exception>
		/// <returns>Pfad der erzeugten temporären Datei.</returns>
		public static string SaveToTempFile(VallaliaConnectionPool pool, AttachmentBase attachment)
		{
			if (Equals(pool, null))
				throw new ArgumentNullException(nameof(pool));
			if (Equals(attachment, null))
				throw new ArgumentNullException(nameof(attachment));

			string tempFileName = null;
			try
			{
				string fileName = CreateTempFile(attachment);
				tempFileName = fileName;
				// The return value is ignored because the save has no cancel callback here. The
				// pool's own Laufwerk serves as the drive.
				SaveToFile(pool.Laufwerk, pool, attachment, fileName, null, null);
				// Clearing the path before returning stops the finally block from deleting the
				// finished file, so the file is deleted only when SaveToFile throws.
				tempFileName = null;
				return fileName;
			}
			finally
			{
				if (tempFileName != null)
					TempFileManager.TryDeleteFile(tempFileName);
			}
		}
		/// <summary>
		/// Speichert einen Anhang in einer temporären Datei und gibt deren Pfad zurück.
		/// </summary>
		/// <param name="laufwerk">Kanzleilaufwerk für die Datenbankverbindung.</param>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <param name="cancelCallback">Callback für Abbruchprüfung or <c>null</c>.</param>
		/// <param name="progressCallback">Callback für Fortschrittsanzeige oder <c>null</c>.</param>
		/// <exception cref="AttachmentNotFoundException"><paramref name="attachment"/> wurde nicht gefunden.</exception>
		/// <exception cref="InvalidDataException">Die gespeicherten Anhangsdaten sind beschädigt.</exception>
		/// <returns>Pfad der erzeugten temporären Datei oder <c>null</c> bei Abbruch.</returns>
		public static string SaveToTempFile(string laufwerk, AttachmentBase attachment, CancelDelegate cancelCallback, ProgressChangedDelegate progressCallback)
		{
			ArgChecker.CheckLaufwerk(laufwerk, false);
			if (attachment == null) throw new ArgumentNullException(nameof(attachment));
			// The public check accepts only Vorgang, Postbuch and Mandant attachments, so a
			// RechnungAttachment is rejected here with NotSupportedException before any temp file
			// is created.
			CheckSupported(attachment, true);

			string fileName = CreateTempFile(attachment);
			try
			{
				// A false result means the callback cancelled the save, so the partial file is
				// removed and null is returned instead of a path.
				if (SaveToFile(laufwerk, attachment, fileName, cancelCallback, progressCallback))
					return fileName;
				Path.TryDeleteFile(fileName, true);
				return null;
			}
			catch
			{
				// Any exception also removes the temp file before it propagates.
				Path.TryDeleteFile(fileName, true);
				throw;
			}
		}
		/// <summary>
		/// Speichert einen Anhang in eine Datei.
		/// </summary>
		/// <param name="laufwerk">Kanzleilaufwerk für die Datenbankverbindung.</param>
		/// <param name="destFileName">Name der zu schreibenden Datei.</param>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <param name="cancelCallback">Callback für Abbruchprüfung or <c>null</c>.</param>
		/// <param name="progressCallback">Callback für Fortschrittsanzeige oder <c>null</c>.</param>
		/// <exception cref="AttachmentNotFoundException"><paramref name="attachment"/> wurde nicht gefunden.</exception>
		/// <exception cref="InvalidDataException">Die gespeicherten Anhangsdaten sind beschädigt.</exception>
		/// <returns><c>true</c> wenn die Datei geschrieben wurde, <c>false</c> bei Abbruch.</returns>
		public static bool SaveToFile(string laufwerk, AttachmentBase attachment, string destFileName, CancelDelegate cancelCallback, ProgressChangedDelegate progressCallback)
		{
			ArgChecker.CheckLaufwerk(laufwerk, false);

			// The pool opened here serves only this one call and is disposed afterwards, including
			// on cancellation or error.
			using (VallaliaConnectionPool pool = new VallaliaConnectionPool(laufwerk))
				return SaveToFile(laufwerk, pool, attachment, destFileName, cancelCallback, progressCallback);
		}
		/// <summary>
		/// Speichert einen Anhang in eine Datei.
		/// </summary>
		/// <param name="laufwerk">Kanzleilaufwerk für die Datenbankverbindung.</param>
		/// <param name="pool">Datenbankverbindungspool.</param>
		/// <param name="destFileName">Name der zu schreibenden Datei.</param>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <param name="cancelCallback">Callback für Abbruchprüfung or <c>null</c>.</param>
		/// <param name="progressCallback">Callback für Fortschrittsanzeige oder <c>null</c>.</param>
		/// <exception cref="AttachmentNotFoundException"><paramref name="attachment"/> wurde nicht gefunden.</exception>
		/// <exception cref="InvalidDataException">Die gespeicherten Anhangsdaten sind beschädigt.</exception>
		/// <returns><c>true</c> wenn die Datei geschrieben wurde, <c>false</c> bei Abbruch.</returns>
		public static bool SaveToFile(string laufwerk, VallaliaConnectionPool pool, AttachmentBase attachment, string destFileName, CancelDelegate cancelCallback, ProgressChangedDelegate progressCallback)
		{
			ArgChecker.CheckLaufwerk(laufwerk, false);
			if (pool == null) throw new ArgumentNullException(nameof(pool));
			if (attachment == null) throw new ArgumentNullException(nameof(attachment));
			if (string.IsNullOrEmpty(destFileName)) throw new ArgumentException("Kein Dateiname angegeben.", nameof(destFileName));

			VorgangAttachment vatt;
			PostbuchAttachment pbatt;
			MandantAttachment mdatt;
			RechnungAttachment rgatt;

			// Each out variable holds the attachment if it is of that kind, else null, and the
			// branches below test them in a fixed order. Unlike the public CheckSupported, this
			// one also accepts RechnungAttachment.
			CheckSupported(attachment, true, out vatt, out pbatt, out mdatt, out rgatt);

			// Attachments kept in PostgreSQL skip the streaming code below and are served through
			// the document managers. Their not-found error is rewrapped as
			// AttachmentNotFoundException.
			if (attachment.IsInPsql)
			{
				try
				{
					return SaveToFile(laufwerk, vatt, pbatt, mdatt, rgatt, destFileName, cancelCallback, progressCallback);
				}
				catch (ObjectNotFoundException ex)
				{
					throw new AttachmentNotFoundException(attachment, string.Format("Der {0} wurd nicht auf dem PostgreSQL Server gefunden.", attachment), ex);
				}
			}

			// These locals are captured by the two local functions below and updated by the read
			// loops. They are assigned before SetStatus is first called.
			bool cancelled = false;
			int todoBytes;
			int doneBytes;
			int lastPercent;

			// Cancellation is sticky. Once the callback returns true, cancelled stays set and the
			// callback is not asked again.
			bool CancelPending()
			{
				if (cancelled)
					return true;
				if (cancelCallback != null)
				{
					if (cancelCallback())
						cancelled = true;
					return cancelled;
				}
				return false;
			}

			void SetStatus(string statusText, int calcPercent)
			{
				if (progressCallback == null)
					return;

				int percent;
				if (calcPercent != -1 && todoBytes != 0)
				{
					if (calcPercent == 100 || calcPercent == 0)
						percent = calcPercent;
					else
					{
						percent = (int) (100d * doneBytes / todoBytes);
						if (percent > 100)
							percent = 100;
						if (percent == lastPercent)
							percent = -1;
						else
							lastPercent = percent;
					}
				}
				else
					percent = -1;

				progressCallback(statusText, percent);
			}

			// Content is read from the archive server when the attachment names a server table
			// (ServerTableNr > 0) or is an invoice attachment located on MySQL. Otherwise it comes
			// from the local database chosen below.
			bool onServer = attachment.ServerTableNr > 0 || (rgatt != null && rgatt.Location == RechnungAttachmentLocation.MySql);
			bool compressed;
			int bereichNr;
			if (vatt != null)
			{
				compressed = vatt.Compressed;
				bereichNr = vatt.BereichNr;
			}
			else
			{
				// Every kind except Vorgang attachments is treated as compressed. bereichNr is -1
				// unless an invoice attachment supplies one.
				compressed = true;
				bereichNr = rgatt?.BereichNr ?? -1;
			}
			// Compressed content is counted twice, once as downloaded zip bytes and once as
			// extracted bytes, so the total covers both passes. Example: Size 1000 and
			// CompressedSize 400 give 1400, and after the 400 zip bytes progress is 28 percent.
			todoBytes = attachment.Size + (compressed ? attachment.CompressedSize : 0);
			doneBytes = 0;
			lastPercent = -1;

			string serverFilter;
			string chunkFilter;
			// The server filter selects rows by attachment id, and also by BereichNr except for
			// Mandant attachments. Both the main query and the chunk query reuse it. Locally, only
			// Mandant attachments get a chunk filter.
			if (onServer)
			{
				if (rgatt != null)
					serverFilter = string.Format("ID = {0} AND BereichNr = {1}", attachment.Id, rgatt.BereichNr);
				else if (mdatt == null)
					serverFilter = string.Format("AnlageID = {0} AND BereichNr = {1}", attachment.Id, bereichNr);
				else
					serverFilter = string.Format("AnlageID = {0}", attachment.Id);
				chunkFilter = null;
			}
			else
			{
				serverFilter = null;
				chunkFilter = mdatt == null ? null : string.Format("AttId = {0}", attachment.Id);
			}

			try
			{
				SetStatus("Datenbankverbindung wird aufgebaut...", 0);

				VallaliaDbConnection connection;
				// The connection follows the same order as the type checks: archive server first,
				// then the Vorg database of the area, then Postbuch, then the Mandant attachment
				// database. If no branch matches, connection stays null.
				if (onServer)
					connection = pool.GetArchivServerConnection();
				else if (vatt != null || rgatt != null)
					connection = pool.GetVorg((uint) bereichNr);
				else if (pbatt != null)
					connection = pool.GetPostbuch();
				else if (mdatt != null)
					connection = pool.GetMandAtt(mdatt.MdNummer, false);
				else
					connection = null;

				if (CancelPending())
					return false;

				string targetFileName;
				string tempZipFileName = null;
				try
				{
					// Compressed data goes to a system temp file first. Uncompressed data is
					// written straight to destFileName, and the progress total shrinks to Size
					// because there is no extraction pass.
					if (compressed)
					{
						tempZipFileName = System.IO.Path.GetTempFileName();
						targetFileName = tempZipFileName;
					}
					else
					{
						targetFileName = destFileName;
						todoBytes = attachment.Size;
					}

					SetStatus("Anhang wird gespeichert...", -1);

					// 256 KiB serves both as the FileStream buffer size and as the chunk length
					// for each GetBytes call.
					const int bufferSize = 262144;
					byte[] buffer = new byte[bufferSize];

					using (FileStream output = new FileStream(targetFileName, FileMode.Create, FileAccess.Write, FileShare.Read, bufferSize))
					{
						string sql;
						// On the server, Mandant and invoice attachments have no main-row query,
						// and their whole content comes from the chunk query. Table numbers are
						// zero-padded, e.g. ServerTableNr 7 selects from anlagen0007.
						if (onServer)
							sql = mdatt != null || rgatt != null ? null : string.Format("SELECT Anlage FROM anlagen{0:0000} WHERE {1}", attachment.ServerTableNr, serverFilter);
						else if (vatt != null)
							sql = string.Format("SELECT Anlage FROM VorgangAnlage WHERE ID = {0} AND Typ = 1", attachment.Id);
						else if (rgatt != null)
							sql = string.Format("SELECT Inhalt FROM RgAtt WHERE ID = {0}", attachment.Id);
						else if (mdatt != null)
							sql = string.Format("SELECT Inhalt FROM Anlagen WHERE ID = {0}", attachment.Id);
						else
							sql = string.Format("SELECT Anlage FROM Anlagen WHERE ID = {0}", attachment.Id);

						if (sql != null)
						{
							// Only Vorgang blobs from the local database carry a leading header
							// before the content, and it is stripped from the first buffer.
							bool skipHeader = vatt != null && !onServer;
							bool headerChecked = false;

							// SequentialAccess lets the blob column be read piecewise at
							// increasing offsets instead of being loaded at once.
							using (DbDataReader reader = VallaliaDataConnector.ExecuteReader((DbConnection) connection, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, sql))
							{
								// A missing row means the attachment doesn't exist. A NULL column
								// means the row exists but has no content.
								if (!reader.Read())
									throw new AttachmentNotFoundException(attachment, string.Format("Der {0} wurde {1}nicht gefunden.", attachment, onServer ? "auf dem MySQL Server " : string.Empty), null);

								if (reader.IsDBNull(0))
									throw new InvalidDataException(string.Format("Inhalt von {0} ist {1}leer.", attachment, onServer ? "auf dem MySQL Server " : string.Empty));

								long read = 0;
								long offset = 0;
								while (true)
								{
									try
									{
										// A read of zero bytes ends the field. Otherwise the next
										// call resumes at the offset plus the bytes already read.
										read = reader.GetBytes(0, offset, buffer, 0, bufferSize);
										if (read < 1)
											break;
									}
									catch (IndexOutOfRangeException)
									{
										// On MySQL connections, an IndexOutOfRangeException from
										// GetBytes is logged and treated as the end of the field.
										// On other servers it propagates.
										if (connection.ServerType == ServerTypes.MySQL)
										{
											Trace.TraceWarning("IndexOutOfRangeException MySQL Connector Bug. BufLen: {0} Offset: {1} Read: {2}", bufferSize, offset, read);
											break;
										}
										throw;
									}

									if (skipHeader && !headerChecked)
									{
										// The header ends at the first tab byte (9) in the first
										// buffer. Content starts at tab+2, or at tab+3 if the byte
										// at tab+2 is zero. Example: with the tab at index 10 and
										// buffer[12] == 0, writing starts at 13, otherwise at 12.
										// Without a tab, the whole buffer is written and an error
										// is traced.
										int tabIndex = Array.IndexOf<byte>(buffer, 9);
										headerChecked = true;
										if (tabIndex > -1)
										{
											if (buffer[tabIndex + 2] == 0)
												output.Write(buffer, tabIndex + 3, (int) read - tabIndex - 3);
											else
												output.Write(buffer, tabIndex + 2, (int) read - tabIndex - 2);
										}
										else
										{
											Trace.TraceError("Inhalt von {0} ist ungültig: kein Dateiname enthalten.", attachment);
											output.Write(buffer, 0, (int) read);
										}
									}
									else
										output.Write(buffer, 0, (int) read);

									if (CancelPending())
										return false;

									// doneBytes counts raw bytes read, including any stripped
									// header, so SetStatus caps the computed percent at 100.
									doneBytes += (int) read;
									SetStatus(null, 1);

									// A short read means the field is exhausted. A full buffer
									// needs another call, which returns 0 if the size was an exact
									// multiple of the buffer.
									if (read < bufferSize)
										break;
									offset += read;
								}
							}
						}

						// Chunk rows are appended after any main content, in ChunkID order on the
						// server and ChunkNr order locally, so the file is the concatenation of
						// all parts.
						if (onServer || mdatt != null)
						{
							if (onServer)
							{
								// Example: MdNummer 123 and ServerTableNr 5 give the table name
								// md0000012305.
								if (mdatt != null)
									sql = string.Format("SELECT Anlage FROM md{0:00000000}{1:00} WHERE {2} ORDER BY ChunkID", mdatt.MdNummer, attachment.ServerTableNr, serverFilter);
								else if (rgatt != null)
									sql = "SELECT Inhalt FROM rgatt WHERE " + serverFilter + " ORDER BY ChunkID";
								else
									sql = string.Format("SELECT Anlage FROM chunks{0:0000} WHERE {1} ORDER BY ChunkID", attachment.ServerTableNr, serverFilter);
							}
							else
								sql = mdatt != null ? "SELECT Inhalt FROM chunks WHERE " + chunkFilter + " ORDER BY ChunkNr" : string.Format("SELECT Inhalt FROM RgAtt WHERE ID = {0}", attachment.Id);

							using (DbDataReader reader = VallaliaDataConnector.ExecuteReader((DbConnection) connection, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, sql))
							{
								while (reader.Read())
								{
									long read;
									long offset = 0;

									// A NULL chunk means part of the content is missing, which is
									// raised as InvalidDataException.
									if (reader.IsDBNull(0))
										throw new InvalidDataException(string.Format("Inhalt von {0} ist {1}unvollständig.", attachment, onServer ? "auf dem MySQL Server " : string.Empty));

									while (true)
									{
										try
										{
											read = reader.GetBytes(0, offset, buffer, 0, bufferSize);
											if (read < 1)
												break;
										}
										catch (IndexOutOfRangeException)
										{
											if (connection.ServerType == ServerTypes.MySQL)
											{
												Trace.TraceWarning("IndexOutOfRangeException MySQL Connector Bug. BufLen: {0} Offset: {1} Anhang: {2}", bufferSize, offset, attachment);
												break;
											}
											throw;
										}

										if (CancelPending())
											return false;

										output.Write(buffer, 0, (int) read);
										doneBytes += (int) read;
										SetStatus(null, 1);

										if (read < bufferSize)
											break;
										offset += read;
									}
								}
							}
						}
					}

					// The downloaded bytes form a zip archive whose single entry is the attachment
					// content, and that entry is extracted into destFileName.
					if (compressed)
					{
						using (FileStream zipStream = new FileStream(tempZipFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
						{
							ZipArchive archive;
							try
							{
								// leaveOpen keeps zipStream usable after the archive is disposed,
								// which the C1Zip retry below relies on when it rewinds the
								// stream.
								archive = new ZipArchive(zipStream, ZipArchiveMode.Read, true);
							}
							catch (InvalidDataException ex)
							{
								throw new InvalidDataException(string.Format("{0} ist beschädigt (Zip-Datei kann nicht geöffnet werden): {1}", attachment, ex.Message));
							}

							using (archive)
							{
								if (CancelPending())
									return false;

								Stream entryStream;
								C1ZipFile c1Zip;
								int crc32;
								try
								{
									// Any entry count other than one, including an empty archive,
									// is treated as corrupt content.
									if (archive.Entries.Count != 1)
									{
										Trace.TraceError("Der Anhang-Zip {0} enthält {1} Einträge. Erwartet wurden 1.", tempZipFileName, archive.Entries.Count);
										throw new InvalidDataException(string.Format("{0} ist beschädigt oder leer ({1} Einträge in der Zip-Datei).", attachment, archive.Entries.Count));
									}
									ZipArchiveEntry entry = archive.Entries[0];
									crc32 = Vallalia.IO.Compression.ZipExtensions.GetCRC32(entry);
									entryStream = entry.Open();
									c1Zip = null;
								}
								catch (ArgumentException ex)
								{
									// If reading the entries with ZipArchive throws
									// ArgumentException, the same stream is rewound and parsed
									// again with C1Zip under the same single-entry rule.
									Trace.TraceWarning("ZipArchive.Entries: {0}\r\nRetry with C1Zip.", ex.ToString());
									archive.Dispose();
									zipStream.Position = 0;
									c1Zip = new C1ZipFile(zipStream);
									int entryCount = c1Zip.Entries.Count;
									if (entryCount != 1)
									{
										Trace.TraceError("Der Anhang-Zip {0} enthält {1} Einträge. Erwartet wurden 1.", tempZipFileName, entryCount);
										c1Zip.Close();
										throw new InvalidDataException(string.Format("{0} ist beschädigt oder leer ({1} Einträge in der Zip-Datei).", attachment, entryCount));
									}
									C1ZipEntry c1Entry = c1Zip.Entries[0];
									Trace.TraceInformation("Zip-Entry Name with C1Zip: '{0}'", c1Entry.FileName);
									crc32 = c1Entry.CRC32;
									entryStream = c1Entry.OpenReader();
								}

								// A CRC mismatch is only traced, not thrown. A stored CRC32 of 0
								// or an entry CRC of -1 skips the comparison.
								if (attachment.CRC32 != 0 && crc32 != -1 && attachment.CRC32 != crc32)
									Trace.TraceError("Prüfsumme des Anhangs {0} CRC32: {1:X} weicht ab von der Prüfsumme des Inhaltes {2:X}.", attachment, attachment.CRC32, crc32);

								// A using block accepts a null c1Zip, so the C1Zip file is
								// disposed only on the fallback path.
								using (c1Zip)
								using (entryStream)
								{
									if (CancelPending())
										return false;

									// FileMode.Create truncates an existing destination.
									// Cancelling inside the copy loop leaves the partial file in
									// place.
									using (FileStream output = new FileStream(destFileName, FileMode.Create, FileAccess.Write, FileShare.Read, bufferSize))
									{
										int count;
										while ((count = entryStream.Read(buffer, 0, bufferSize)) > 0)
										{
											if (CancelPending())
												return false;

											output.Write(buffer, 0, count);
											doneBytes += count;
											SetStatus(null, 1);
										}
									}
								}
							}
						}
					}

					// The final report sends 100 with an empty status text.
					SetStatus(string.Empty, 100);
					return true;
				}
				finally
				{
					if (!string.IsNullOrEmpty(tempZipFileName))
					{
						// Setting the AppDomain data AttMgrKeepTempZip to true keeps the temp zip.
						// Otherwise it is deleted whether the save succeeded, was cancelled or
						// failed.
						if (!Equals(AppDomain.CurrentDomain.GetData("AttMgrKeepTempZip"), true))
							Path.TryDeleteFile(tempZipFileName, true);
						else
							Trace.TraceInformation("Temporäre Zip-Datei {0} wurde beibehalten.", tempZipFileName);
					}
				}
			}
			catch (DbException ex)
			{
				// A missing server table is reported as missing content rather than as a database
				// error. Other DbExceptions propagate unchanged.
				if (VallaliaDbUtils.IsNoSuchTableError(ex))
					throw new InvalidDataException(string.Format("Der Inhalt von {0} wurde auf dem MySQL Server nicht gefunden.", attachment), ex);
				throw;
			}
			catch (InvalidDataException ex)
			{
				Trace.TraceError(ex.Message);
				throw;
			}
			catch (AttachmentNotFoundException ex)
			{
				Trace.TraceError(ex.Message);
				throw;
			}
			catch (Exception ex)
			{
				// Other exceptions are traced with the attachment id and target file, then
				// rethrown unchanged.
				Trace.TraceError("Fehler beim Speichern des Anhangs {0} in der Datei {1}: {2}", attachment.Id, destFileName, ex.Message);
				throw;
			}
		}

		private static bool SaveToFile(string laufwerk, VorgangAttachment vatt, PostbuchAttachment pbatt, MandantAttachment mdatt, RechnungAttachment rgatt, string destFileName, CancelDelegate cancelCallback, ProgressChangedDelegate progressCallback)
		{
			// The ManagerPool is disposed after the save, including when a manager call throws.
			using (ManagerPool mpool = new ManagerPool(laufwerk))
			{
				int docId;
				AccessDokType accessDokType;
				int bereichNr;

				// The attachment kind picks the document id, the document type and the area
				// number. A Mandant attachment uses its MdNummer as the area.
				if (vatt != null)
				{
					docId = vatt.Id;
					accessDokType = AccessDokType.Vorgang;
					bereichNr = vatt.BereichNr;
				}
				else if (pbatt != null)
				{
					docId = pbatt.Id;
					accessDokType = AccessDokType.Postbuch;
					bereichNr = 0;
				}
				else if (mdatt != null)
				{
					docId = mdatt.Id;
					accessDokType = AccessDokType.Mandant;
					bereichNr = (int) mdatt.MdNummer;
				}
				else if (rgatt != null)
				{
					docId = rgatt.Id;
					accessDokType = AccessDokType.Rechnung;
					bereichNr = rgatt.BereichNr;
				}
				else throw new ArgumentException("Kein Anhang angegeben.");


				AccessDokBaseManager accessDokMan = mpool.GetManager<AccessDokBaseManager>();
				AccessDokBase accessDok = accessDokMan.LoadAccessDok(docId, accessDokType, bereichNr);

				// A missing AccessDok becomes ObjectNotFoundException, which the public SaveToFile
				// turns into AttachmentNotFoundException.
				if (Equals(accessDok, null))
					throw new ObjectNotFoundException("AccessDokBase für den gewünschten Anhang nicht vorhanden.");

				// Loads the document into accessDok, whose Dokument property is passed to
				// DokumentManager below.
				accessDokMan.LoadDokument<Dokument>(new[] {accessDok}, null);

				// The result of DokumentManager.SaveToFile is returned as is. Note that this call
				// takes its callbacks in the order progress, then cancel.
				return mpool.GetManager<DokumentManager>().SaveToFile((Dokument) accessDok.Dokument, destFileName, progressCallback, cancelCallback);
			}
		}

		/// <summary>
		/// Speichert einen Anhang in einer Datei.
		/// </summary>
		/// <param name="laufwerk">Kanzleilaufwerk für die Datenbankverbindung.</param>
		/// <param name="pool">Datenbankverbindungspool.</param>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <param name="destFileName">Name der zu schreibenden Datei.</param>
		/// <param name="progressCallback">Callback für Fortschrittsanzeige oder <c>null</c>.</param>
		/// <param name="cancellationToken">Token für Abbruchprüfung oder <c default="true">null</c>.</param>
		/// <exception cref="AttachmentNotFoundException"><paramref name="attachment"/> wurde nicht gefunden.</exception>
		/// <exception cref="InvalidDataException">Die gespeicherten Anhangsdaten sind beschädigt.</exception>
		/// <exception cref="OperationCanceledException">Vorgang abgebrochen.</exception>
		public static void SaveToFile(string laufwerk, VallaliaConnectionPool pool, AttachmentBase attachment, string destFileName, ProgressChangedDelegate progressCallback = null, CancellationToken cancellationToken = default)
		{
			// A token that can't be cancelled passes a null callback, so nothing is polled. The
			// boolean result is ignored, and cancellation is detected from the token afterwards.
			SaveToFile(laufwerk, pool, attachment, destFileName, cancellationToken.CanBeCanceled ? (CancelDelegate) (
				() => cancellationToken.IsCancellationRequested) : null, progressCallback);

			// If the token is cancelled by the time the save returns, even after the file was
			// fully written, the destination is deleted and OperationCanceledException is thrown.
			if (cancellationToken.IsCancellationRequested)
			{
				Path.TryDeleteFile(destFileName);
				throw new OperationCanceledException(cancellationToken);
			}
		}
		/// <summary>
		/// Erstellt einen Namen für eine temporäre Datei.
		/// </summary>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <returns>Dateipfad.</returns>
		public static string CreateTempFile(AttachmentBase attachment)
		{
			if (attachment == null) throw new ArgumentNullException(nameof(attachment));
			// The name is built in the system temp folder from the base name and extension of
			// attachment.Name, so the file keeps the attachment's extension.
			return Path.CreateTempFileName(System.IO.Path.GetTempPath(),
				System.IO.Path.GetFileNameWithoutExtension(attachment.Name),
				System.IO.Path.GetExtension(attachment.Name));
		}
		/// <summary>
		/// Erstellt einen Namen für eine temporäre Datei, deren Dateiname aus <c>attachment.FileName</c> übernommen wird.
		/// </summary>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <returns>Dateipfad.</returns>
		public static string CreateTempFile(IAttachment attachment)
		{
			if (attachment == null) throw new ArgumentNullException(nameof(attachment));
			// Works like the AttachmentBase overload but takes the name from IAttachment.FileName.
			return Path.CreateTempFileName(System.IO.Path.GetTempPath(),
				System.IO.Path.GetFileNameWithoutExtension(attachment.FileName),
				System.IO.Path.GetExtension(attachment.FileName));
		}

		/// <summary>
		/// Prüft ob ein Anhang in <see cref="AttachmentManager"/> unterstützt wird.
		/// </summary>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <returns><c>true</c> wenn <paramref name="attachment"/> unterstützt wird.</returns>
		public static bool IsSupported(AttachmentBase attachment)
		{
			return CheckSupported(attachment, false);
		}
		/// <summary>
		/// Prüft ob ein Anhang in <see cref="AttachmentManager"/> unterstützt wird, optional mit Ausnahme.
		/// </summary>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <param name="throwException">True um bei nicht unterstütztem Anhangstyp eine Ausnahme zu erzeugen.</param>
		/// <returns><c>true</c> wenn <paramref name="attachment"/> unterstützt wird.</returns>
		public static bool CheckSupported(AttachmentBase attachment, bool throwException)
		{
			if (attachment == null) throw new ArgumentNullException(nameof(attachment));

			// Only these three kinds are accepted here. RechnungAttachment is not among them,
			// unlike in the private overload.
			if (attachment is VorgangAttachment || attachment is PostbuchAttachment || attachment is MandantAttachment)
				return true;

			if (throwException)
				throw new NotSupportedException(String.Format("Anhänge vom Typ {0} werden nicht unterstützt.", attachment.GetType().Name));

			return false;
		}

		private static bool CheckSupported(AttachmentBase attachment, bool throwException, out VorgangAttachment vatt, out PostbuchAttachment pbatt, out MandantAttachment mdatt, out RechnungAttachment rgatt)
		{
			if (attachment == null) throw new ArgumentNullException(nameof(attachment));

			vatt = attachment as VorgangAttachment;
			pbatt = attachment as PostbuchAttachment;
			mdatt = attachment as MandantAttachment;
			rgatt = attachment as RechnungAttachment;

			// The attachment is supported if it matches any of the four kinds. Otherwise the
			// method throws, or returns false with all out values null.
			if (vatt == null && pbatt == null && mdatt == null && rgatt == null)
			{
				if (throwException)
					throw new NotSupportedException(String.Format("Anhänge vom Typ {0} werden nicht unterstützt.", attachment.GetType().Name));
				return false;
			}

			return true;
		}
	}
}
