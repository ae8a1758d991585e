using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using Vallalia.ApplicationServices;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.IO;
using Path = Vallalia.IO.Path;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltet die REW-Anhänge in einem Mandanten.
	/// </summary>
	public class MandantAttachmentManager : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// The pool is created in the constructor and set to null by Dispose. A null pool is how
		/// the members below detect that the object was disposed.
		/// </summary>
		private VallaliaConnectionPool pool;
		private VallaliaDbConnection rewConn;
		/// <summary>
		/// Both connections are opened lazily by RewConn and RORewConn. RORewConn reuses rewConn
		/// when that one is already open.
		/// </summary>
		private VallaliaDbConnection roRewConn;

		private readonly uint mandantennummer;
		private readonly string laufwerk;

		/// <param name="laufwerk">Das Laufwerk, auf dem die Daten liegen.</param>
		/// <param name="mandantennummer">Die Mandantennummer, dessen Anhänge verwaltet werden sollen.</param>
		[CLSCompliant(false), ReadWriteDbAccess]
		public MandantAttachmentManager(string laufwerk, uint mandantennummer)
		{
			ArgChecker.CheckLaufwerk(laufwerk, false);

			if (mandantennummer == 0)
				throw new ArgumentException("Keine Mandantennummer angegeben.", nameof(mandantennummer));

			this.laufwerk = laufwerk;
			this.mandantennummer = mandantennummer;

			pool = new VallaliaConnectionPool(laufwerk);
		}

		/// <summary>Gibt den Mandanten bei der Finalisierung frei.</summary>
		~MandantAttachmentManager()
		{
			Dispose(false);
		}

		/// <summary>
		/// Benennt einen Anhängen im Mandanten um.
		/// </summary>
		/// <param name="attachmentId">Die ID des Anhangs in der Tabelle Anlagen.</param>
		/// <param name="newName">Der neue Name des Anhangs.</param>
		/// <returns><see langword="true"/> wenn ein Anhang umbenannt wurde, sonst <see langword="false"/>.</returns>
		public bool RenameAttachment(int attachmentId, string newName)
		{
			if (string.IsNullOrEmpty(newName))
				throw new ArgumentException("Ein Anhang muss einen Namen haben.", nameof(newName));

			// RewConn checks the pool only while no connection is cached, so after Dispose this
			// check is what rejects the call.
			if(pool == null)
				throw new ObjectDisposedException(typeof(MandantAttachmentManager).Name);
			
			// Returns true only when exactly one row was changed, so an unknown ID gives false.
			return VallaliaDataConnector.ExecuteNonQuery(RewConn, "UPDATE Anlagen SET Dateiname = ? WHERE ID = ?", newName, attachmentId) == 1;
		}

		/// <summary>Lädt die Anhänge in der Tabelle Anlagen im Mandanten anhand ihrer Erfassungsart.</summary>
		/// <param name="erfassungsarten">Eine Folge von Erfassungsarten. Null wenn alle Anhänge geladen werden sollen.</param>
		/// <returns>Die Anhänge im Mandanten.</returns>
		public IEnumerable<MandantAttachment> LoadAttachments(IEnumerable<FibuAttachment.Erfassungsarten> erfassungsarten)
		{
			// The query runs only when the result is enumerated, not in this call.
			return LoadAttachments(mandantennummer, RewConn, erfassungsarten);
		}

		/// <summary>Lädt Anhänge des Mandanten anhand der IDs.</summary>
		/// <param name="attachmentIds">Die IDs der zu ladenden Anhänge.</param>
		/// <returns></returns>
		public IEnumerable<MandantAttachment> LoadAttachments(IEnumerable<int> attachmentIds)
		{
			return EnumerateAttachments(RewConn, attachmentIds, null);
		}

		/// <summary>Lädt Anhänge des Mandanten anhand eines angegebenen Kriteriums.</summary>
		/// <param name="attachmentIds">Die IDs der zu ladenden Anhänge.</param>
		/// <param name="extraCrit">Das einzuhaltene (Zusatz-)Kriterium.</param>
		/// <returns></returns>
		public IEnumerable<MandantAttachment> EnumerateAttachments(IEnumerable<int> attachmentIds, string extraCrit)
		{
			// Reads through RORewConn, which hands back rewConn if that is already open, so no
			// second connection is opened in that case.
			return EnumerateAttachments(RORewConn, attachmentIds, extraCrit);
		}

		/// <summary>Speichert die Daten eines Anhangs in einer temporären Datei. Der Aufrufer ist für das Löschen verantwortlich.</summary>
		/// <param name="attachment">Der zu speichernde Anhang.</param>
		/// <returns>Der Pfad der temporären Datei.</returns>
		public string SaveToTempFile(MandantAttachment attachment)
		{
			if (attachment == null)
				throw new ArgumentNullException(nameof(attachment));

			// fn is set back to null after a successful save, so the finally block deletes the
			// file only when SaveToFile threw after CreateTempFile had created it.
			string fn = null;
			try {
				fn = AttachmentManager.CreateTempFile(attachment);

				AttachmentManager.SaveToFile(laufwerk, pool, attachment, fn, null, null);
				string ret = fn;
				fn = null;
				return ret;
			}
			finally {
				if (fn != null) {
					// Bei einem Fehler die angelegte Datei wieder löschen.
					Path.TryDeleteFile(fn);
				}
			}
		}

		/// <summary>Lädt die Anhänge in der Tabelle Anlagen anhand der Mandantennummer und der Erfassungsart.</summary>
		/// <param name="laufwerk">Das Laufwerk, auf dem die Mandanten liegen.</param>
		/// <param name="mandantennummer">Mandantennummer, dessen Anhänge zu laden sind.</param>
		/// <param name="erfassungsarten">Eine Folge von Erfassungsarten. Null wenn alle Anhänge geladen werden sollen.</param>
		/// <returns>Ein Liste mit den Anhängen des Mandanten.</returns>
		[CLSCompliant(false)]
		public static List<MandantAttachment> LoadAttachments(string laufwerk, uint mandantennummer, IEnumerable<FibuAttachment.Erfassungsarten> erfassungsarten)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));

			if (mandantennummer == 0)
				throw new ArgumentException("Keine Mandantennummer angegeben.", nameof(mandantennummer));

			try {
				using (var conn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.REW, mandantennummer, true)) {
					// The lazy sequence is copied into a list inside the using block. Returning it
					// unread would make it read from the connection after the connection is
					// disposed.
					return new List<MandantAttachment>(LoadAttachments(mandantennummer, conn, erfassungsarten));
				}
			}
			catch (MandantNotFoundException) {
				// Rethrown with the requested Mandantennummer.
				throw new MandantNotFoundException(mandantennummer);
			}
		}

		/// <summary>Lädt die Anhänge in der Tabelle Anlagen anhand der Mandantennummer und der Erfassungsart.</summary>
		/// <param name="rewConn">Der per <see cref="VallaliaConnectionPool.GetMand(uint, bool)"/> geöffnete REW Mandant, aus dem die Anhänge gelesen werden sollen.</param>
		/// <param name="erfassungsarten">Eine Folge von Erfassungsarten. Null wenn alle Anhänge geladen werden sollen.</param>
		/// <param name="mandantennummer">Die Nummer des Mandanten, der zur Verbindung gehört.</param>
		/// <returns>Eine Folge der Anhänge des REW Mandanten.</returns>
		[CLSCompliant(false)]
		public static IEnumerable<MandantAttachment> LoadAttachments(uint mandantennummer, VallaliaDbConnection rewConn, IEnumerable<FibuAttachment.Erfassungsarten> erfassungsarten)
		{
			// This is an iterator, so this check runs on the first MoveNext, not at the call.
			if (rewConn == null)
				throw new ArgumentNullException(nameof(rewConn));

			string sql = rewSelect;
			
			if (erfassungsarten != null) {
				List<FibuAttachment.Erfassungsarten> la = erfassungsarten as List<FibuAttachment.Erfassungsarten> ?? new List<FibuAttachment.Erfassungsarten>(erfassungsarten);
				// An empty sequence adds no WHERE clause and loads all rows, the same as null.
				// Each kind is written as its int value.
				if (la.Count > 0) 
					sql += " WHERE Buchungsart IN (" + VallaliaDbUtils.JoinCollection(la.ConvertAll(item => (int)item)) + ")";
			}

			using (var reader = VallaliaDataConnector.ExecuteReader(rewConn, sql)) {
				while (reader.Read()) {
					yield return LoadFromReader(reader, mandantennummer);
				}
			}
		}

		/// <summary>Lädt die Anhänge in der Tabelle Anlagen anhand der Mandantennummer und der Zeitraumsnummer.</summary>
		/// <param name="laufwerk">Das Laufwerk, auf dem die Mandanten liegen.</param>
		/// <param name="mandantennummer">Die Nummer des Mandanten, aus dem die Anhänge gelesen werden sollen.</param>
		/// <param name="zeitraumsnummern">Eine Liste von Zeitraumsnummern.</param>
		/// <returns>Eine Folge von Objekten, die die angeforderten Anhänge repräsentieren.</returns>
		[CLSCompliant(false)]
		public static List<FibuAttachment> LoadAttachments(string laufwerk, uint mandantennummer, IEnumerable<uint> zeitraumsnummern)
		{
			ArgChecker.CheckLaufwerk(laufwerk, false);

			if (mandantennummer == 0)
				throw new ArgumentException("Keine Mandantennummer angegeben.", nameof(mandantennummer));

			try {
				using (var conn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.REW, mandantennummer, true)) {
					return new List<FibuAttachment>(LoadAttachments(mandantennummer, conn, zeitraumsnummern));
				}
			}
			catch (MandantNotFoundException) {
				throw new MandantNotFoundException(mandantennummer);
			}
		}

		/// <summary>Lädt die Anhänge in der Tabelle Anlagen anhand der Mandantennummer und der Zeitraumsnummer.</summary>
		/// <param name="rewConn">Der per <see cref="VallaliaConnectionPool.GetMand(uint, bool)"/> geöffnete REW Mandant, aus dem die Anhänge gelesen werden sollen.</param>
		/// <param name="zeitraumsnummern">Eine Liste von Zeitraumsnummern</param>
		/// <param name="mandantennummer">Die Nummer des Mandanten, der zur Verbindung gehört.</param>
		/// <returns>Eine Folge der Fibu-Anhänge des REW Mandanten.</returns>
		[CLSCompliant(false)]
		public static IEnumerable<FibuAttachment> LoadAttachments(uint mandantennummer, VallaliaDbConnection rewConn, IEnumerable<uint> zeitraumsnummern)
		{
			if (rewConn == null)
				throw new ArgumentNullException(nameof(rewConn));

			// The Buchungsart filter is fixed. zeitraumsnummern can only narrow it further with
			// AND.
			string sql = "SELECT ID, Buchungsart, Erfassungsnummer, ZR, Kontonummer, Gegenkonto, WGut, SolmeRex, BelegNr, Datum, Sachbearbeiter, Dateiname, ASize, Ratio, ServTableNr, Herkunft, CRC32 FROM Anlagen WHERE Buchungsart IN (1, 3, 4, 5)";

			if (zeitraumsnummern != null) {
				ICollection<uint> lzr = zeitraumsnummern as ICollection<uint> ?? new List<uint>(zeitraumsnummern);

				// An empty sequence adds no ZR condition and returns all rows that match the fixed
				// filter.
				if (lzr.Count > 0) 
					sql += " AND ZR IN (" + VallaliaDbUtils.JoinCollection(lzr, ServerTypes.MSSQL) + ")";
			}

			using (var reader = VallaliaDataConnector.ExecuteReader(rewConn, sql)) {
				while (reader.Read()) {
					// Rows that LoadFromReader does not turn into a FibuAttachment are skipped.
					if (LoadFromReader(reader, mandantennummer) is FibuAttachment att)
						yield return att;
				}
			}
		}

		/// <summary>Lädt die Anhänge in der Tabelle Anlagen von einem bereits bestehendem Mandanten.</summary>
		/// <param name="rewConn">Der per <see cref="VallaliaConnectionPool.GetMand(uint, bool)"/> geöffnete REW Mandant, aus dem die Anhänge gelesen werden sollen.</param>
		/// <param name="attachmentIds">Die IDs der zu ladenden Anhänge.</param>
		/// <returns>Eine Folge der Anhänge des REW Mandanten.</returns>
		public static IEnumerable<MandantAttachment> LoadAttachments(VallaliaDbConnection rewConn, IEnumerable<int> attachmentIds)
		{
			return EnumerateAttachments(rewConn, attachmentIds, null);
		}

		/// <summary>Lädt die Anhänge der Tabelle Anlagen anhand ihrer IDs und eines Zusatzkriteriums.</summary>
		/// <param name="rewConn">Eine Datenbankverbindung auf den Mandanten, zu dem die Anhänge gehören.</param>
		/// <param name="attachmentIds">Die IDs der Anhänge, die geladen werden sollen.</param>
		/// <param name="extraCrit">Ein zusätzlicher WHERE-Zusatz, der auf die Datensätze der Tabelle Anlagen passt.</param>
		public static IEnumerable<MandantAttachment> EnumerateAttachments(VallaliaDbConnection rewConn, IEnumerable<int> attachmentIds, string extraCrit)
		{
			if (rewConn == null)
				throw new ArgumentNullException(nameof(rewConn));

			// The Mandantennummer set on each attachment comes from the connection, not from a
			// parameter.
			uint mandantennummer = rewConn.MandantVorgangsNummer;

			List<int> idList = null;

			// A null sequence leaves idList null and selects all rows, filtered only by extraCrit.
			if (attachmentIds != null) {
				idList = attachmentIds as List<int>;
				if (idList == null)
					idList = new List<int>(attachmentIds);
				// An empty sequence, copied or the caller's list, also falls back to all rows.
				if (idList.Count == 0) 
					idList = null;
			}

			// extraCrit is inserted into the SQL text unchanged, so it must be a complete
			// condition on the Anlagen columns.
			bool extraWhere = !string.IsNullOrEmpty(extraCrit);

			string sql;
			if (idList is null) {
				sql = rewSelect;
				if (extraWhere)
					sql += " WHERE " + extraCrit;

				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(rewConn, sql)) {
					while (reader.Read()) {
						yield return LoadFromReader(reader, mandantennummer);
					}
				}
			}
			else {
				// Same column list as rewSelect. LoadFromReader reads by position, so both must
				// keep this order.
				sql = "SELECT ID, Buchungsart, Erfassungsnummer, ZR, Kontonummer, Gegenkonto, WGut, SolmeRex, BelegNr, Datum, Sachbearbeiter, Dateiname, ASize, Ratio, ServTableNr, Herkunft, CRC32 FROM Anlagen WHERE ";

				if (extraWhere)
					sql += extraCrit + " AND ";

				sql += "ID IN (";

				// Room for 100 IDs plus their commas. A longer chunk only makes the builder grow.
				var sb = new System.Text.StringBuilder(1000 + 100 /* Rundungsreserve */);
				var attachments = new List<MandantAttachment>(100);
				
				// IDs are queried in chunks of at most 100. For example, 250 IDs give three
				// queries with 100, 100 and 50 IDs.
				for (int i = 0; i < idList.Count; i += 100) {
					sb.Length = 0;
					for (int j = 0; j < 100 && i + j < idList.Count; j++) {
						sb.Append(idList[i + j]);
						sb.Append(",");
					}
					if (sb.Length > 0) {
						attachments.Clear();
						// Cuts off the trailing comma: "7,3,9," becomes "7,3,9", and the command
						// ends in "ID IN (7,3,9)".
						using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(rewConn, sql + sb.ToString(0, sb.Length - 1) + ")")) {
							while (reader.Read()) {
								attachments.Add(LoadFromReader(reader, mandantennummer));
							}
						}

						if (attachments.Count > 0) {
							// The database may return rows in any order. Sorting by position in
							// idList restores the caller's order, so IDs 7, 3, 9 are yielded as 7,
							// 3, 9. IDs without a row are left out, and an ID listed twice in one
							// chunk is yielded once.
							attachments.Sort((MandantAttachment x, MandantAttachment y) => {
								int ix = idList.IndexOf(x.Id, i);
								int iy = idList.IndexOf(y.Id, i);
								Debug.Assert(ix >= i && ix < i + 100 && ix < idList.Count);
								Debug.Assert(iy >= i && iy < i + 100 && iy < idList.Count);
								return ix.CompareTo(iy);
							});
							// attachments is cleared only when the next chunk starts, after this
							// loop has ended, so yielding from it during enumeration is allowed.
							foreach (MandantAttachment item in attachments) {
								yield return item;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads by column position in the order of rewSelect. Columns 6 and 7 are not read.
		/// </summary>
		private static MandantAttachment LoadFromReader(DbDataReader reader, uint mandantennummer)
		{
			int att = VallaliaSQLValues.GetInt(reader, 1); // Erfassungsart
			MandantAttachment res;
			// Only the booking kinds that the period query selects (1, 3, 4, 5) become a FibuAttachment
			// with booking data. All other rows get only ZR and Kontonummer in addition to the common fields.
			if (att == (int)FibuAttachment.Erfassungsarten.Normal || att == (int)FibuAttachment.Erfassungsarten.Umbuchung || att == (int)FibuAttachment.Erfassungsarten.JVZ_EB || att == (int)FibuAttachment.Erfassungsarten.SteuerbilanzUmbuchung)
				res = new FibuAttachment {
					Erfassungsart = (FibuAttachment.Erfassungsarten)att,
					Erfassungsnummer = VallaliaSQLValues.GetLong(reader, 2),
					Zeitraumsnummer = VallaliaSQLValues.GetInt(reader, 3),
					Kontonummer = VallaliaSQLValues.GetULong(reader, 4),
					Gegenkonto = VallaliaSQLValues.GetULong(reader, 5),
					Belegnummer = VallaliaSQLValues.GetString(reader, 8)
				};
			else
				res = new MandantAttachment {
					Zeitraumsnummer = VallaliaSQLValues.GetInt(reader, 3),
					Kontonummer = VallaliaSQLValues.GetULong(reader, 4),
				};
			res.Id = VallaliaSQLValues.GetInt(reader, 0);
			res.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 9);
			res.ErstelltVon = VallaliaSQLValues.GetInt(reader, 10);
			res.Name = VallaliaSQLValues.GetString(reader, 11);
			res.Size = VallaliaSQLValues.GetInt(reader, 12);
			res.Ratio = VallaliaSQLValues.GetInt(reader, 13);
			res.ServerTableNr = VallaliaSQLValues.GetInt(reader, 14);
			int herkunft = VallaliaSQLValues.GetInt(reader, 15);
			// A Herkunft value outside the enum becomes 0 rather than an undefined enum value.
			res.Herkunft = Enum.IsDefined(typeof(MandantAttachmentHerkunft), herkunft) ? (MandantAttachmentHerkunft)herkunft : 0;
			res.CRC32 = reader.ReadInt32(16, 0);
			// The table holds no Mandantennummer, so the caller's value is used.
			res.MdNummer = mandantennummer;
			return res;
		}

		#region IDisposable
		/// <summary>Gibt den Mandanten frei.</summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>Gibt den Mandanten frei.</summary>
		/// <param name="disposing">Wenn dieser Parameter true ist, werden der Verbindungspool und die Verbindungen freigegeben.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose releases anything. A second call finds pool null and does
			// nothing.
			if (disposing && pool != null) {
				pool.Dispose();
				pool = null;
				VallaliaConnectionPool.ReleaseOleDbPool();
			}
		}
		#endregion

		#region Properties

		private VallaliaDbConnection RewConn
		{
			[UsesTable(VallaliaDbTypEnum.REW, "Anlagen", DisableAssemblyAttributes = true)]
			get {
				if (rewConn == null) {
					if (pool == null)
						throw new ObjectDisposedException(GetType().Name);
					// Opened with true on first use and cached in rewConn.
					rewConn = pool.GetMand(mandantennummer, true);
				}

				return rewConn;
			}
		}

		private VallaliaDbConnection RORewConn
		{
			[UsesTable(VallaliaDbTypEnum.REW, "Anlagen", DisableAssemblyAttributes = true)]
			get {
				if (roRewConn == null) {
					// If the connection opened with true already exists, it is returned instead of
					// opening a second one with false.
					if (rewConn == null) {
						if (pool == null)
							throw new ObjectDisposedException(GetType().Name);
						roRewConn = pool.GetMand(mandantennummer, false);
					}
					else {
						return rewConn;
					}
				}

				return roRewConn;
			}
		}
		#endregion

		#region Statics
		/// <summary>
		/// The column order must match the positions LoadFromReader reads.
		/// </summary>
		private const string rewSelect = "SELECT ID, Buchungsart, Erfassungsnummer, ZR, Kontonummer, Gegenkonto, WGut, SolmeRex, BelegNr, Datum, Sachbearbeiter, Dateiname, ASize, Ratio, ServTableNr, Herkunft, CRC32 FROM Anlagen";
		#endregion
	}
}
