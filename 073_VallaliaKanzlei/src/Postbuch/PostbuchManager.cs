/*
 * Loads post-book entries (rows of the Postbuch table) and their attachments (rows of Anlagen
 * joined to Postbuch) into PostbuchEntry and attachment objects. Each public loader builds a SQL
 * string and opens a reader on one of three sources: a VallaliaDbConnection, a JetDbConnection, or
 * the DataTable of a RemoteConnection. It then passes each row to a private LoadFromReader
 * overload that maps columns by fixed position. Entry queries all share one 40-column order, and
 * attachment queries from GetAttachmentQuery grow in tiers whose mappers build on each other. Many
 * loaders are iterators, so their checks run, and their readers stay open, only while the caller
 * enumerates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Transactions;

using System.Data;
using System.Data.Common;

using Vallalia;
using Vallalia.ApplicationServices;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Data.Jet;
using Vallalia.Security;
using Vallalia.Stamm.Kanzlei;


namespace Vallalia.Kanzlei.Postbuch
{
	public static class PostbuchManager
	{
		#region Fields
		/// <summary>
		/// Holds the same 40 columns, in the same order, as the entry SELECT strings below.
		/// LoadFromReader for entries reads them by position: ID at 0, VZR at 10, StornoSB at 21,
		/// Pb at 31, BerichtBP at 39. Reordering this list would shift every mapped field.
		/// </summary>
		private const string fieldList = "ID, Eingang, Datum, Betreff, SBNr, Erfassungsdatum, AnSB, MdNr, Adresscode, Auftrag, VZR, BereichNr, Absender, Empfaenger, Versandart, VersandText, Kosten, VorgangID, AttCount, StornoDatum, StornoText, StornoSB, Bemerkung, RgNummer, RgFirma, Herkunft, InArbeit, TemplateOrType, Zustelltag, AnzBescheide, PruefungID, Pb, AntwAufPb, AntwAufID, RuecklaufErwartet, RuecklaufErwartetBis, RuecklaufPb, RuecklaufID, FreigabeBrief, BerichtBP";
		#endregion

		#region Postbuch
		#region LoadPostbuchEntry
		/// <summary>
		/// Accepts the Stamm.Kanzlei numbering of post books and converts it before querying.
		/// </summary>
		public static PostbuchEntry LoadPostbuchEntry(VallaliaDbConnection pbconn, Vallalia.Stamm.Kanzlei.Postbuecher postbuch, int belegId)
		{
			// The two enums are offset by one, so Stamm value 3 queries DbPostbuecher value 2.
			return LoadPostbuchEntry(pbconn, (Vallalia.Stamm.Kanzlei.DbPostbuecher)((int)postbuch - 1), belegId);
		}
		/// <summary>
		/// Loads a single entry by post book and ID, or returns null when no row matches.
		/// </summary>
		public static PostbuchEntry LoadPostbuchEntry(VallaliaDbConnection pbconn, Vallalia.Stamm.Kanzlei.DbPostbuecher postbuch, int belegId)
		{
			// @Pb and @ID are bound from the trailing arguments in order: first the post book
			// number, then belegId.
			string sqlSelect = "SELECT ID, Eingang, Datum, Betreff, SBNr, Erfassungsdatum, AnSB, MdNr, Adresscode, Auftrag, VZR, BereichNr, Absender, Empfaenger, Versandart, VersandText, Kosten, VorgangID, AttCount, StornoDatum, StornoText, StornoSB, Bemerkung, RgNummer, RgFirma, Herkunft, InArbeit, TemplateOrType, Zustelltag, AnzBescheide, PruefungID, Pb, AntwAufPb, AntwAufID, RuecklaufErwartet, RuecklaufErwartetBis, RuecklaufPb, RuecklaufID, FreigabeBrief, BerichtBP FROM Postbuch WHERE Pb = @Pb AND ID = @ID";
			Stopwatch stopwatch = Stopwatch.StartNew();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(pbconn, CommandBehavior.SingleRow, sqlSelect, (int)postbuch, belegId))
			{
				// The VZR column type is read from the result schema before any row is fetched.
				// LoadFromReader uses it to choose between decimal and float decoding, because
				// databases may store VZR either way.
				bool isVzrDecimal = reader.GetFieldType(10) == typeof(decimal);
				if (reader.Read())
				{
					int id = VallaliaSQLValues.GetInt(reader, 0);

					PostbuchEntry entry;
					// The Eingang flag picks the concrete class. LoadFromReader later fills the
					// return-related fields differently for Posteingang and Postausgang, so the
					// type must be set first.
					if (VallaliaSQLValues.GetBoolean(reader, 1))
					{
						entry = new Posteingang();
					}
					else
					{
						entry = new Postausgang();
					}
					entry.Id = id;

					LoadFromReader(reader, isVzrDecimal, entry);

					return entry;
				}
			}
			// Reached when the reader has no row.
			return null;
		}
		#endregion

		#region LoadPostbuchEntries
		/// <summary>
		/// Fills entries the caller already created, in place, instead of creating new ones. It
		/// runs one query per post book with an ID IN list. Entries whose rows are not found keep
		/// their previous values.
		/// </summary>
		public static void LoadPostbuchEntries<T>(string laufwerk, IEnumerable<T> entries)
			where T : PostbuchEntry
		{
			ArgChecker.CheckLaufwerk(laufwerk);

			// Groups the entries as post book → (Id → entry), so each query covers one post book
			// and each row can find its target object.
			Dictionary<Postbuecher, Dictionary<int, PostbuchEntry>> arx = new Dictionary<Postbuecher, Dictionary<int, PostbuchEntry>>();
			foreach (PostbuchEntry e in entries)
			{
				Dictionary<int, PostbuchEntry> dctArx;
				if (!arx.TryGetValue(e.Postbuch, out dctArx))
				{
					dctArx = new Dictionary<int, PostbuchEntry>();
					arx.Add(e.Postbuch, dctArx);
				}
				// Dictionary.Add throws if two entries share the same post book and Id.
				dctArx.Add(e.Id, e);
			}
			string sqlSelect = "SELECT ID, Eingang, Datum, Betreff, SBNr, Erfassungsdatum, AnSB, MdNr, Adresscode, Auftrag, VZR, BereichNr, Absender, Empfaenger, Versandart, VersandText, Kosten, VorgangID, AttCount, StornoDatum, StornoText, StornoSB, Bemerkung, RgNummer, RgFirma, Herkunft, InArbeit, TemplateOrType, Zustelltag, AnzBescheide, PruefungID, Pb, AntwAufPb, AntwAufID, RuecklaufErwartet, RuecklaufErwartetBis, RuecklaufPb, RuecklaufID, FreigabeBrief, BerichtBP FROM Postbuch WHERE Pb = @Pb AND ID IN (";

			// A remote connection is preferred. The local connection is opened only when
			// GetRemoteConnection returns null, and a using block over a null resource is allowed.
			using (RemoteConnection remotePbuch = VallaliaConnection.GetRemoteConnection(laufwerk, VallaliaDbTypEnum.Postbuch))
			using (VallaliaDbConnection pbconn = remotePbuch == null ? new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch, true) : null)
			{
				foreach (KeyValuePair<Postbuecher, Dictionary<int, PostbuchEntry>> entriesByPbnr in arx)
				{
					DataTable remoteTable = null;
					if (remotePbuch != null)
					{
						// The remote query receives no parameter values, so the post book number
						// is written into the SQL text in place of @Pb.
						remoteTable = remotePbuch.ExecuteQuery(sqlSelect.Replace("@Pb", ((int)entriesByPbnr.Key).ToString()) + VallaliaDbUtils.JoinCollection(entriesByPbnr.Value.Keys, ServerTypes.SqlServer) + ")");
					}

					// On the local path @Pb stays a parameter and is bound from the group key. The
					// remote DataTable is read through CreateDataReader, so both paths share the
					// loop below.
					using (DbDataReader reader = remoteTable == null ? VallaliaDataConnector.ExecuteReader(pbconn, sqlSelect + VallaliaDbUtils.JoinCollection(entriesByPbnr.Value.Keys, ServerTypes.SqlServer) + ")", (int)entriesByPbnr.Key) : remoteTable.CreateDataReader())
					{
						bool isVzrDecimal = reader.GetFieldType(10) == typeof(decimal);
						while (reader.Read())
						{
							int id = VallaliaSQLValues.GetInt(reader, 0);

							// Every returned ID came from this group's IN list, so the lookup
							// finds the caller's object for that row.
							PostbuchEntry entry = entriesByPbnr.Value[id];
							LoadFromReader(reader, isVzrDecimal, entry);
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies the lazy sequence into a list inside the using block. Returning the iterator
		/// directly would let the connection be disposed before enumeration ran.
		/// </summary>
		public static List<T> LoadPostbuchEntries<T>(string laufwerk, bool loadEingang, bool loadAusgang, bool loadStornierte, IEnumerable<int> forSbs, InstanceCreatedDelegate<T> instanceCreated)
			where T : PostbuchEntry, new()
		{
			using (VallaliaDbConnection pbconn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch, true))
			{
				return new List<T>(LoadPostbuchEntries<T>(pbconn, loadEingang, loadAusgang, loadStornierte, forSbs, instanceCreated));
			}
		}

		/// <exception cref="ArgumentNullException">If <paramref name="postbuch"/> is null.</exception>
		public static IEnumerable<T> LoadPostbuchEntries<T>(VallaliaDbConnection postbuch, bool loadEingang, bool loadAusgang, bool loadStornierte, IEnumerable<int> forSbs, InstanceCreatedDelegate<T> instanceCreated)
			where T : PostbuchEntry, new()
		{
			foreach (T entry in LoadPostbuchEntries(postbuch, loadEingang, loadAusgang, loadStornierte, true, forSbs, instanceCreated))
				yield return entry;
		}

		/// <exception cref="ArgumentNullException">If <paramref name="postbuch"/> is null.</exception>
		public static IEnumerable<T> LoadPostbuchEntries<T>(VallaliaDbConnection postbuch, bool loadEingang, bool loadAusgang, bool loadStornierte, bool loadErledigte, IEnumerable<int> forSbs, InstanceCreatedDelegate<T> instanceCreated)
			where T : PostbuchEntry, new()
		{
			if (!loadEingang && !loadAusgang)
				yield break;

			if (postbuch == null)
			{
				// Because this is an iterator, the exception surfaces on the first MoveNext, not
				// at the call. If both loadEingang and loadAusgang are false, the method ends
				// earlier and a null connection is never reported.
				throw new ArgumentNullException("postbuch", "Keine Datenbankverbindung angegeben.");
			}

			string sqlSelect = "SELECT ID, Eingang, Datum, Betreff, SBNr, Erfassungsdatum, AnSB, MdNr, Adresscode, Auftrag, VZR, BereichNr, Absender, Empfaenger, Versandart, VersandText, Kosten, VorgangID, AttCount, StornoDatum, StornoText, StornoSB, Bemerkung, RgNummer, RgFirma, Herkunft, InArbeit, TemplateOrType, Zustelltag, AnzBescheide, PruefungID, Pb, AntwAufPb, AntwAufID, RuecklaufErwartet, RuecklaufErwartetBis, RuecklaufPb, RuecklaufID, FreigabeBrief, BerichtBP" + " FROM Postbuch WHERE ";
			if (!loadEingang)
				sqlSelect += " Eingang <> TRUE AND ";
			if (!loadAusgang)
				sqlSelect += " Eingang = TRUE AND ";
			if (!loadStornierte)
				sqlSelect += " StornoSB = 0 AND ";
			if (!loadErledigte)
				sqlSelect += " Status = 0 AND ";
			if (forSbs != null)
			{
				// Copies forSbs only when it is not already a collection, so its count can be
				// read. An empty set adds no AnSB filter and behaves like null, loading entries of
				// all clerks.
				ICollection<int> col = forSbs as ICollection<int> ?? new List<int>(forSbs);
				if (col.Count > 0)
					sqlSelect += "AnSB IN (" + VallaliaDbUtils.JoinCollection(col, ServerTypes.SqlServer) + ") AND ";
			}
			sqlSelect = Strings.CutWhereAnd(sqlSelect);
			sqlSelect += " ORDER BY Datum DESC";

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(postbuch, sqlSelect))
			{
				// The VZR storage type is checked once per query, as in the single-entry loader.
				bool isVzrDecimal = reader.GetFieldType(10) == typeof(decimal);
				bool gotCallback = instanceCreated != null;
				while (reader.Read())
				{
					int id = VallaliaSQLValues.GetInt(reader, 0);

					// T is created for every row whatever its Eingang value. The callback sees the
					// instance before Id and the other fields are set.
					T entry = new T();
					if (gotCallback)
						instanceCreated(entry);
					entry.Id = id;

					LoadFromReader(reader, isVzrDecimal, entry);

					// The reader and its query stay open between yields, until the caller finishes
					// or disposes the enumeration.
					yield return entry;
				}
			}
		}
		#endregion
		#region LoadPostausgaengeMitRuecklaufErwartung
		/// <summary>
		/// Opens a connection for the duration of the load and returns a finished list.
		/// </summary>
		public static List<T> LoadPostausgaengeMitRuecklaufErwartung<T>(string laufwerk, bool loadStornierte, bool loadMitAntwort, string onlyAdresscode, InstanceCreatedDelegate<T> instanceCreated)
			where T : Postausgang, new()
		{
			ArgChecker.CheckLaufwerk(laufwerk);
			using (VallaliaDbConnection postbuch = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch, true))
			{
				// Materialized inside the using block so the iterator runs while the connection is
				// still open.
				return new List<T>(LoadPostausgaengeMitRuecklaufErwartung<T>(postbuch, loadStornierte, loadMitAntwort, onlyAdresscode, instanceCreated));
			}
		}
		/// <exception cref="ArgumentNullException">If <paramref name="postbuch"/> is null.</exception>
		public static IEnumerable<T> LoadPostausgaengeMitRuecklaufErwartung<T>(VallaliaDbConnection postbuch, bool loadStornierte, bool loadMitAntwort, string onlyAdresscode, InstanceCreatedDelegate<T> instanceCreated)
			where T : Postausgang, new()
		{
			if (postbuch == null)
				throw new ArgumentNullException("postbuch");

			string sqlSelect = "SELECT ID, Eingang, Datum, Betreff, SBNr, Erfassungsdatum, AnSB, MdNr, Adresscode, Auftrag, VZR, BereichNr, Absender, Empfaenger, Versandart, VersandText, Kosten, VorgangID, AttCount, StornoDatum, StornoText, StornoSB, Bemerkung, RgNummer, RgFirma, Herkunft, InArbeit, TemplateOrType, Zustelltag, AnzBescheide, PruefungID, Pb, AntwAufPb, AntwAufID, RuecklaufErwartet, RuecklaufErwartetBis, RuecklaufPb, RuecklaufID, FreigabeBrief, BerichtBP" + " FROM Postbuch WHERE Eingang <> TRUE" + " AND RuecklaufErwartet > 0";
			if (!loadStornierte)
				sqlSelect += " AND StornoSB = 0";
			if (!loadMitAntwort)
				sqlSelect += " AND RuecklaufID = 0";

			ArrayList args = new ArrayList();

			if (!String.IsNullOrEmpty(onlyAdresscode))
			{
				// The ? placeholders are bound by position. The same address code is added three
				// times, so a row matches if any of the three columns holds it.
				sqlSelect += " AND (Adresscode = ? OR Empfaenger = ? OR Absender = ?)";
				args.Add(onlyAdresscode);
				args.Add(onlyAdresscode);
				args.Add(onlyAdresscode);
			}

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(postbuch, sqlSelect, args.ToArray()))
			{
				// Same VZR type detection as the other entry loaders. Rows are always outgoing
				// here because the query filters on Eingang <> TRUE.
				bool isVzrDecimal = reader.GetFieldType(10) == typeof(decimal);
				bool gotCallback = instanceCreated != null;
				while (reader.Read())
				{
					int id = VallaliaSQLValues.GetInt(reader, 0);

					T entry = new T();
					if (gotCallback)
						instanceCreated(entry);
					entry.Id = id;

					LoadFromReader(reader, isVzrDecimal, entry);

					yield return entry;
				}
			}
		}
		#endregion
		#endregion
		#region Anhänge
		/// <summary>
		/// Defaults to incoming mail only and no clerk filter.
		/// </summary>
		public static List<T> LoadPostbuchAttachments<T>(string laufwerk, DateTime abDatum, string onlyAdresscode, int onlyBereich) where T : PostbuchAnhangKeyInfo, new()
		{
			return LoadPostbuchAttachments<T>(laufwerk, abDatum, onlyAdresscode, onlyBereich, false);
		}
		/// <summary>
		/// Adds includeAusgang and passes 0 for onlySbNr, which disables the clerk filter.
		/// </summary>
		public static List<T> LoadPostbuchAttachments<T>(string laufwerk, DateTime abDatum, string onlyAdresscode, int onlyBereich, bool includeAusgang)
			where T : PostbuchAnhangKeyInfo, new()
		{
			return LoadPostbuchAttachments<T>(laufwerk, abDatum, onlyAdresscode, onlyBereich, includeAusgang, 0);
		}
		/// <summary>
		/// Returns an empty list when the current user lacks the attachment privilege for
		/// onlyBereich. The filters use 0 or an empty string to mean "no restriction", and abDatum
		/// is cut to its date part.
		/// </summary>
		public static List<T> LoadPostbuchAttachments<T>(string laufwerk, DateTime abDatum, string onlyAdresscode, int onlyBereich, bool includeAusgang, int onlySbNr)
			where T : PostbuchAnhangKeyInfo, new()
		{
			List<T> attachments = new List<T>();
			if (!UserAgent.GetAgent(laufwerk).CheckPermission(PostbuchPrivilege.OpenExternAnhang, onlyBereich))
				return attachments;

			// Alle Anhänge mit Belegdaten suchen
			string sqlAttachSelect = "SELECT Anlagen.ID, Anlagen.Pb, Anlagen.BelegID, Anlagen.Dateiname, Anlagen.ServTableNr, Anlagen.Datum, Anlagen.ASize, Anlagen.Ratio, Anlagen.Sachbearbeiter, Anlagen.ChangedVon, Anlagen.LastChange, Postbuch.Datum, Postbuch.Eingang, Postbuch.Betreff, Postbuch.AnzBescheide" + " FROM Anlagen" + " INNER JOIN Postbuch ON Anlagen.Pb = Postbuch.Pb AND Anlagen.BelegID = Postbuch.ID" + " WHERE StornoSB = 0";
			if (!includeAusgang)
				sqlAttachSelect += " AND Postbuch.Eingang = TRUE";
			sqlAttachSelect += " AND Postbuch.Datum >= " + VallaliaDbUtils.DateToSQL(abDatum.Date, ServerTypes.SqlServer);
			if (onlyBereich > 0)
				sqlAttachSelect += " AND Postbuch.BereichNr = " + onlyBereich;
			if (!String.IsNullOrEmpty(onlyAdresscode))
				sqlAttachSelect += " AND Postbuch.Adresscode = " + VallaliaDbUtils.StringToSQL(onlyAdresscode, ServerTypes.SqlServer);
			if (onlySbNr > 0)
				sqlAttachSelect += " AND Postbuch.AnSB = " + onlySbNr;

			using (RemoteConnection remotePbuch = VallaliaConnection.GetRemoteConnection(laufwerk, VallaliaDbTypEnum.Postbuch))
			using (VallaliaDbConnection pbuch = remotePbuch == null ? new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch, true) : null)
			using (DataTable remoteTable = remotePbuch == null ? null : remotePbuch.ExecuteQuery(sqlAttachSelect))
			using (DbDataReader reader = remoteTable != null ? remoteTable.CreateDataReader() : VallaliaDataConnector.ExecuteReader(pbuch, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, sqlAttachSelect))
			{
				// This query has its own column order: Postbuch.Datum at 11 and Eingang at 12,
				// where GetAttachmentQuery puts Eingang at 5. It is therefore mapped inline
				// instead of through LoadFromReader.
				while (reader.Read())
				{
					T pbatt = new T();
					pbatt.Id = VallaliaSQLValues.GetInt(reader, 0);
					pbatt.PostbuchId = VallaliaSQLValues.GetInt(reader, 1);
					pbatt.BelegId = VallaliaSQLValues.GetInt(reader, 2);
					pbatt.Name = VallaliaSQLValues.GetString(reader, 3);
					pbatt.ServerTableNr = VallaliaSQLValues.GetInt(reader, 4);
					pbatt.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 5);
					pbatt.Size = VallaliaSQLValues.GetInt(reader, 6);
					pbatt.Ratio = VallaliaSQLValues.GetInt(reader, 7);
					pbatt.ErstelltVon = VallaliaSQLValues.GetInt(reader, 8);
					pbatt.GeaendertVon = VallaliaSQLValues.GetInt(reader, 9);
					pbatt.GeaendertAm = VallaliaSQLValues.GetDateTime(reader, 10);
					pbatt.EintragDatum = VallaliaSQLValues.GetDateTime(reader, 11);
					pbatt.Eingang = VallaliaSQLValues.GetBoolean(reader, 12);
					pbatt.Betreff = VallaliaSQLValues.GetString(reader, 13);
					pbatt.AnzahlBescheide = VallaliaSQLValues.GetInt(reader, 14);
					attachments.Add(pbatt);
				}
			}
			return attachments;
		}
		/// <summary>
		/// Casting to IEnumerable with a VallaliaDbConnection first argument binds to the overload
		/// that goes through EnumerateAttachments, not to the obsolete ones.
		/// </summary>
		public static List<T> LoadPostbuchAttachments<T>(string laufwerk, IEnumerable<PostbuchEntry> belege)
			where T : PostbuchAttachment, new()
		{
			using (VallaliaDbConnection pbuch = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch, true))
			{
				return LoadPostbuchAttachments<T>(pbuch, (IEnumerable)belege);
			}
		}
		/// <summary>
		/// Marked obsolete with error set to true, so any call to it fails to compile.
		/// </summary>
		[Obsolete("Kracht bei über 100 Belege. EnumerateAttachments verwenden.", true)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static List<T> LoadPostbuchAttachments<T>(string laufwerk, IEnumerable belege)
			where T : PostbuchAttachment, new()
		{
			ArgChecker.CheckLaufwerk(laufwerk);
			return LoadPostbuchAttachments<T>(laufwerk, (VallaliaDbConnection)null, belege);
		}
		/// <exception cref="ArgumentNullException">If <paramref name="pbuch"/> is null.</exception>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static List<T> LoadPostbuchAttachments<T>(VallaliaDbConnection pbuch, IEnumerable belege)
			where T : PostbuchAttachment, new()
		{
			if (pbuch == null)
				throw new ArgumentNullException("pbuch");

			return new List<T>(EnumerateAttachments<T>(pbuch, belege.Cast<IPostbuchEntryKey>()));
		}
		/// <summary>
		/// Builds one OR clause per entry with no batching, so the SQL grows with every entry
		/// passed in.
		/// </summary>
		[Obsolete("Kracht bei über 100 Belege. EnumerateAttachments verwenden.", true)]
		private static List<T> LoadPostbuchAttachments<T>(string laufwerk, VallaliaDbConnection pbuch, IEnumerable belege)
			where T : PostbuchAttachment, new()
		{
			if (belege == null)
				throw new ArgumentNullException("belege");

			bool gotKeyInfo = typeof(PostbuchAnhangKeyInfo).IsAssignableFrom(typeof(T));

			string sql = GetAttachmentQuery(gotKeyInfo, false);

			#region WHERE
			sql += " WHERE (";
			bool getData = false;
			string crit = "(";
			foreach (IPostbuchEntryKey entry in belege)
			{
				// Each entry restricts the Anlagen side of the join to that entry's post book and
				// ID.
				sql += "(Anlagen.Pb = " + ((int)entry.Postbuch) + " AND Anlagen.BelegID = " + entry.Id + ") OR ";

				// A matching condition on the Postbuch side is collected separately and ANDed
				// after the loop.
				crit += "(Postbuch.Pb = " + ((int)entry.Postbuch) + " AND Postbuch.ID = " + entry.Id + ") OR ";

				// Remembers that at least one entry exists. Without any, the trailing " OR " trim
				// below would cut into the SELECT text, so an empty list is returned first.
				getData = true;
			}
			List<T> attachments = new List<T>();
			if (!getData)
				return attachments;

			sql = sql.Substring(0, sql.Length - " OR ".Length) + ") AND " + crit.Substring(0, crit.Length - " OR ".Length) + ")";
			#endregion

			using (RemoteConnection remotePbuch = pbuch == null ? VallaliaConnection.GetRemoteConnection(laufwerk, VallaliaDbTypEnum.Postbuch) : null)
			using (VallaliaDbConnection lpb = (pbuch == null && remotePbuch == null) ? new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch, true) : null)
			using (DataTable remoteTable = remotePbuch == null ? null : remotePbuch.ExecuteQuery(sql))
			using (DbDataReader reader = remotePbuch == null ? VallaliaDataConnector.ExecuteReader(lpb ?? pbuch, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, sql) : remoteTable.CreateDataReader())
			{
				// The mapper is chosen by T, matching the column tier requested from
				// GetAttachmentQuery.
				while (reader.Read())
				{
					T pbatt = new T();
					if (gotKeyInfo)
						LoadFromReader(reader, pbatt as PostbuchAnhangKeyInfo);
					else
						LoadFromReader(reader, pbatt);
					attachments.Add(pbatt);
				}
			}

			return attachments;
		}

		/// <exception cref="ArgumentNullException">If <paramref name="pbuch"/> or <paramref name="belege"/> is null.</exception>
		public static IEnumerable<T> EnumerateAttachments<T>(VallaliaDbConnection pbuch, IEnumerable<IPostbuchEntryKey> belege)
			where T : PostbuchAttachment, new()
		{
			if (pbuch == null)
			{
				// Thrown on the first MoveNext because this method is an iterator.
				throw new ArgumentNullException("pbuch");
			}
			if (belege == null)
			{
				throw new ArgumentNullException("belege");
			}

			bool gotKeyInfo = typeof(PostbuchAnhangKeyInfo).IsAssignableFrom(typeof(T));

			string sql = GetAttachmentQuery(gotKeyInfo, false) + " WHERE ";

			IPostbuchEntryKey[] searchEntries = belege.ToArray();
			if (searchEntries.Length > 80)
			{
				// Duplicates are removed, using the key comparer, only when there are more than 80
				// keys. Smaller inputs keep duplicates, which only repeat an OR condition and do
				// not duplicate rows within one query.
				Dictionary<IPostbuchEntryKey, IPostbuchEntryKey> uniques = new Dictionary<IPostbuchEntryKey, IPostbuchEntryKey>(PostbuchEntryEqualityComparer.Key);
				foreach (IPostbuchEntryKey entry in belege)
				{
					uniques[entry] = entry;
				}
				if (uniques.Count == 0)
					yield break;

				// The de-duplicated keys replace the array that the package loop slices.
				searchEntries = new IPostbuchEntryKey[uniques.Keys.Count];
				uniques.Keys.CopyTo(searchEntries, 0);
			}
			else if (searchEntries.Length == 0)
				yield break;

			for (int package = 0; package < (searchEntries.Length / 80 + 1); package++)
			{
				string crit = "(";
				// Each package takes up to 80 keys. For 170 keys the loop runs 80, 80 and 10. For
				// exactly 160 the third pass gets count 0 and stops.
				int count = Math.Min(80, searchEntries.Length - 80 * package);
				if (count == 0)
					break;
				for (int i = 0; i < count; i++)
				{
					IPostbuchEntryKey entry = searchEntries[package * 80 + i];
					// Matches each key on the Postbuch side of the join, so all attachments of
					// that entry are returned.
					crit += "(Postbuch.Pb = " + ((int)entry.Postbuch).ToString() + " AND Postbuch.ID = " + entry.Id.ToString() + ") OR ";
				}
				// Drops the trailing " OR " before closing the bracket.
				crit = crit.Substring(0, crit.Length - " OR ".Length) + ")";

				// One query runs per package on the same connection. Each reader is disposed
				// before the next package starts, and rows come back in query order, not input
				// order.
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(pbuch, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, sql + crit))
				{
					while (reader.Read())
					{
						T pbatt = new T();
						// Key-info types need the wider columns that GetAttachmentQuery added for
						// gotKeyInfo.
						if (gotKeyInfo)
						{
							LoadFromReader(reader, pbatt as PostbuchAnhangKeyInfo);
						}
						else
						{
							LoadFromReader(reader, pbatt);
						}
						// Yields while the reader is open, so the connection must stay usable
						// until enumeration ends.
						yield return pbatt;
					}
				}
			}
		}

		/// <summary>
		/// Enumerates full attachment records of live (not cancelled) entries with optional
		/// filters. DateTime.MinValue, 0 and empty strings each mean "no filter".
		/// </summary>
		public static IEnumerable<T> EnumeratePostbuchAttachments<T>(VallaliaDbConnection postbuch, DateTime abDatum, int bereichNr, string adresscode, IEnumerable<string> auftragscodes, MonatJahr? vzrMin, MonatJahr? vzrMax, int onlySbNr, bool loadErledigte)
			where T : FullPostbuchAttachment, new()
		{
			if (postbuch == null)
				throw new ArgumentNullException("postbuch");

			string sqlAttachSelect = GetAttachmentQuery(false, true) + " WHERE StornoSB = 0";
			if (abDatum != DateTime.MinValue)
				sqlAttachSelect += " AND Postbuch.Datum >= " + VallaliaDbUtils.DateToSQL(abDatum.Date, ServerTypes.SqlServer);
			if (bereichNr > 0)
				sqlAttachSelect += " AND Postbuch.BereichNr = " + bereichNr;
			if (!String.IsNullOrEmpty(adresscode))
				sqlAttachSelect += " AND Postbuch.Adresscode = " + VallaliaDbUtils.StringToSQL(adresscode, ServerTypes.SqlServer);
			if (auftragscodes != null)
			{
				// Copies the codes only when they are not already a collection. An empty set then
				// matches any non-empty Auftrag, and null adds no Auftrag filter.
				ICollection nonNullAuftrag = auftragscodes as ICollection ?? new List<string>(auftragscodes);
				if (nonNullAuftrag.Count > 0)
					sqlAttachSelect += " AND Postbuch.Auftrag IN (" + VallaliaDbUtils.JoinCollection(auftragscodes, ",", ServerTypes.SqlServer) + ")";
				else
					sqlAttachSelect += " AND Postbuch.Auftrag > ''";
			}
			ArrayList args = new ArrayList(2);
			if (vzrMin != null && vzrMax != null)
			{
				// The VZR filter applies only when both bounds are given. Two empty bounds require
				// any VZR above zero. An empty single bound leaves that side open.
				MonatJahr vzrMinVal = vzrMin.Value;
				MonatJahr vzrMaxVal = vzrMax.Value;
				if (vzrMinVal.IsEmpty && vzrMaxVal.IsEmpty)
				{
					sqlAttachSelect += " AND Postbuch.VZR > 0";
				}
				else
				{
					if (!vzrMinVal.IsEmpty)
					{
						sqlAttachSelect += " AND Postbuch.VZR >= @VzrMin";
						// Arguments are added in the same order as @VzrMin and @VzrMax appear in
						// the SQL, because they are bound by position.
						args.Add(vzrMinVal.ToFloat);
					}
					if (!vzrMaxVal.IsEmpty)
					{
						sqlAttachSelect += " AND Postbuch.VZR <= @VzrMax";
						args.Add(vzrMaxVal.ToFloat);
					}
				}
			}
			if (onlySbNr > 0)
				sqlAttachSelect += " AND Postbuch.AnSB = " + onlySbNr;
			if (!loadErledigte)
				sqlAttachSelect += " AND Postbuch.Status = 0";

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(postbuch, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, sqlAttachSelect, args.ToArray()))
			{
				while (reader.Read())
				{
					T pbatt = new T();
					// T derives from FullPostbuchAttachment, so the full mapper runs, matching the
					// GetAttachmentQuery(false, true) columns.
					LoadFromReader(reader, pbatt);
					yield return pbatt;
				}
			}
		}

		/// <summary>
		/// Loads attachments either by ID or by a raw SQL condition in extraCrit, which is appended
		/// to the WHERE text as given. When both are given they are ANDed. When neither is given,
		/// nothing is returned.
		/// </summary>
		public static IEnumerable<T> EnumeratePostbuchAttachments<T>(string laufwerk, IEnumerable<int> attachmentIds, string extraCrit)
			where T : PostbuchAttachment, new()
		{
			List<int> idList;
			if (attachmentIds == null)
			{
				idList = null;
			}
			else
			{
				// A List<int> is used as given, not copied. An empty sequence, copied or the
				// caller's list, becomes null and falls back to the extraCrit-only query.
				idList = attachmentIds as List<int>;
				if (idList == null)
					idList = new List<int>(attachmentIds);
				if (idList.Count == 0)
					idList = null;
			}
			if (idList == null && String.IsNullOrEmpty(extraCrit))
				yield break;

			bool gotKeyInfo = typeof(PostbuchAnhangKeyInfo).IsAssignableFrom(typeof(T));
			bool gotFullAtt = typeof(FullPostbuchAttachment).IsAssignableFrom(typeof(T));

			string sql = GetAttachmentQuery(gotKeyInfo, gotFullAtt) + " WHERE ";
			#region WHERE
			using (RemoteConnection rpb = idList != null ? VallaliaConnection.GetRemoteConnection(laufwerk, VallaliaDbTypEnum.Postbuch) : null)
			using (VallaliaDbConnection lpb = rpb == null ? new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch, true) : null)
			{
				// The extraCrit-only path runs on the local connection, because the remote one is
				// requested only when IDs are given.
				if (idList == null)
				{
					using (DataTable table = rpb == null ? null : rpb.ExecuteQuery(sql + extraCrit))
					using (DbDataReader reader = rpb == null ? VallaliaDataConnector.ExecuteReader(lpb, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, sql + extraCrit) : table.CreateDataReader())
					{
						while (reader.Read())
						{
							T anlage = new T();
							if (gotFullAtt)
							{
								LoadFromReader(reader, anlage as FullPostbuchAttachment);
							}
							else if (gotKeyInfo)
							{
								LoadFromReader(reader, anlage as PostbuchAnhangKeyInfo);
							}
							else
							{
								LoadFromReader(reader, anlage);
							}
							yield return anlage;
						}
					}
					// Ends the iterator so control does not fall through to the ID batches.
					yield break;
				}

				if (!String.IsNullOrEmpty(extraCrit))
					sql += extraCrit + " AND ";
				// IDs are queried in batches of at most 100 within a single IN list per query.
				sql += "Anlagen.ID IN (";

				List<T> sortingList = new List<T>(100);
				StringBuilder idBuilder = new StringBuilder(1100);
				for (int i = 0; i < idList.Count; i += 100)
				{
					// The builder is reused across batches and cleared first.
					idBuilder.Length = 0;
					for (int n = 0; n < 100 && i + n < idList.Count; n++)
					{
						idBuilder.Append(idList[i + n]);
						idBuilder.Append(",");
					}

					if (idBuilder.Length > 0)
					{
						sortingList.Clear();

						// Cuts the trailing comma. For IDs 7, 3 and 9 this gives "7,3,9".
						string idCrit = idBuilder.ToString(0, idBuilder.Length - 1);
						using (DataTable table = rpb == null ? null : rpb.ExecuteQuery(sql + idCrit + ")"))
						using (DbDataReader reader = rpb == null ? VallaliaDataConnector.ExecuteReader(lpb, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, sql + idCrit + ")") : table.CreateDataReader())
						{
							while (reader.Read())
							{
								T anlage = new T();
								if (gotFullAtt)
								{
									LoadFromReader(reader, anlage as FullPostbuchAttachment);
								}
								else if (gotKeyInfo)
								{
									LoadFromReader(reader, anlage as PostbuchAnhangKeyInfo);
								}
								else
								{
									LoadFromReader(reader, anlage);
								}
								sortingList.Add(anlage);
							}
						}

						if (sortingList.Count > 0)
						{
							// Restores the caller's ID order within the batch by searching for
							// each row's ID from the batch start i. Rows for 7, 3, 9 that arrive
							// as 3, 9, 7 are yielded as 7, 3, 9.
							sortingList.Sort((x, y) => idList.IndexOf(x.Id, i).CompareTo(idList.IndexOf(y.Id, i)));
							foreach (T anlage in sortingList)
								yield return anlage;
						}
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Resolves a Bescheide row to its post-book entry and loads that entry's attachments. A
		/// missing row or a PbId of 0 or less yields an empty list. PbNr is cast directly, without
		/// the one-step offset.
		/// </summary>
		public static List<T> LoadBescheidAttachments<T>(JetDbConnection pbuch, int bescheidId) where T : PostbuchAttachment, new()
		{
			Postbuecher postbuch = Postbuecher.Undefined;
			int postbuchId = -1;
			using (DbDataReader reader = pbuch.ExecuteReader("SELECT PbNr, PbId FROM Bescheide WHERE ID = " + bescheidId))
			{
				if (reader.Read())
				{
					postbuch = (Postbuecher)VallaliaSQLValues.GetInt(reader, 0);
					postbuchId = VallaliaSQLValues.GetInt(reader, 1);
				}
			}
			if (postbuchId > 0)
			{
				return LoadPostbuchAttachments<T>(pbuch, postbuch, postbuchId);
			}
			return new List<T>();
		}

		/// <summary>
		/// Converts the Stamm.Kanzlei post-book numbering by subtracting one before loading.
		/// </summary>
		public static List<T> LoadPostbuchAttachments<T>(string laufwerk, Vallalia.Stamm.Kanzlei.Postbuecher postbuch, int belegId) where T : PostbuchAttachment, new()
		{
			return LoadPostbuchAttachments<T>(laufwerk, (Postbuecher)((int)postbuch - 1), belegId);
		}
		/// <summary>
		/// Opens a Jet connection just for this load.
		/// </summary>
		public static List<T> LoadPostbuchAttachments<T>(string laufwerk, Postbuecher postbuch, int belegId)
			where T : PostbuchAttachment, new()
		{
			using (JetDbConnection pbuch = new JetDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch))
			{
				return LoadPostbuchAttachments<T>(pbuch, postbuch, belegId);
			}
		}
		/// <exception cref="ArgumentNullException">If <paramref name="pbuch"/> is null.</exception>
		public static List<T> LoadPostbuchAttachments<T>(JetDbConnection pbuch, Postbuecher postbuch, int belegId)
			where T : PostbuchAttachment, new()
		{
			if (pbuch == null)
				throw new ArgumentNullException("pbuch");

			bool gotKeyInfo = typeof(PostbuchAnhangKeyInfo).IsAssignableFrom(typeof(T));

			string sql = GetAttachmentQuery(gotKeyInfo, false) + " WHERE Anlagen.Pb = " + ((int)postbuch).ToString() + " AND Anlagen.BelegID = " + belegId;
			Stopwatch stopwatch = Stopwatch.StartNew();
			List<T> attachments = new List<T>();
			using (DbDataReader reader = pbuch.ExecuteReader(sql))
			{
				// Loads every attachment of one entry, choosing the mapper by T.
				while (reader.Read())
				{
					T pbatt = new T();
					if (gotKeyInfo)
						LoadFromReader(reader, pbatt as PostbuchAnhangKeyInfo);
					else
						LoadFromReader(reader, pbatt);
					attachments.Add(pbatt);
				}
			}
			return attachments;
		}
		#endregion

		/// <exception cref="ArgumentNullException">If <paramref name="pbuch"/> is null.</exception>
		public static IEnumerable<PostbuchEntry> EnumerateFreigabeBelege<E,A>(VallaliaDbConnection pbuch, int mandNummer, int vonJahr, int bisJahr)
			where E : Posteingang, new()
			where A : Postausgang, new()
		{
			if (pbuch == null)
				throw new ArgumentNullException("pbuch");

			if (mandNummer < 1)
				yield break;

			string sqlSelect = "SELECT ID, Eingang, Datum, Betreff, SBNr, Erfassungsdatum, AnSB, MdNr, Adresscode, Auftrag, VZR, BereichNr, Absender, Empfaenger, Versandart, VersandText, Kosten, VorgangID, AttCount, StornoDatum, StornoText, StornoSB, Bemerkung, RgNummer, RgFirma, Herkunft, InArbeit, TemplateOrType, Zustelltag, AnzBescheide, PruefungID, Pb, AntwAufPb, AntwAufID, RuecklaufErwartet, RuecklaufErwartetBis, RuecklaufPb, RuecklaufID, FreigabeBrief, BerichtBP" + " FROM Postbuch\r\nWHERE MdNr = " + mandNummer + " AND FreigabeBrief <> 0 AND StornoSB = 0";
			if (vonJahr > 0)
				sqlSelect += " AND VZR >= " + vonJahr;
			if (bisJahr > 0)
				sqlSelect += " AND VZR <= " + bisJahr;

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(pbuch, sqlSelect))
			{
				// Loads release-letter entries of one client that are not cancelled, with Eingang
				// picking E or A per row. vonJahr and bisJahr are compared directly with VZR, and
				// values of 0 or less leave that side open. A client number below 1 yields
				// nothing.
				bool isVzrDecimal = reader.GetFieldType(10) == typeof(decimal);

				while (reader.Read())
				{
					int id = VallaliaSQLValues.GetInt(reader, 0);

					PostbuchEntry entry;
					if (VallaliaSQLValues.GetBoolean(reader, 1))
						entry = new E();
					else
						entry = new A();
					entry.Id = id;

					LoadFromReader(reader, isVzrDecimal, entry);

					yield return entry;
				}
			}
		}

		/// <exception cref="ArgumentNullException">If <paramref name="pbuch"/> is null.</exception>
		public static IEnumerable<T> EnumeratePruefungsberichte<T>(VallaliaDbConnection pbuch, int mandNummer)
			where T : Posteingang, new()
		{
			if (pbuch == null)
				throw new ArgumentNullException("pbuch");

			if (mandNummer < 1)
				yield break;

			string sqlSelect = "SELECT ID, Eingang, Datum, Betreff, SBNr, Erfassungsdatum, AnSB, MdNr, Adresscode, Auftrag, VZR, BereichNr, Absender, Empfaenger, Versandart, VersandText, Kosten, VorgangID, AttCount, StornoDatum, StornoText, StornoSB, Bemerkung, RgNummer, RgFirma, Herkunft, InArbeit, TemplateOrType, Zustelltag, AnzBescheide, PruefungID, Pb, AntwAufPb, AntwAufID, RuecklaufErwartet, RuecklaufErwartetBis, RuecklaufPb, RuecklaufID, FreigabeBrief, BerichtBP" + " FROM Postbuch\r\nWHERE MdNr = " + mandNummer + " AND BerichtBP ORDER BY Datum DESC";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(pbuch, CommandBehavior.SingleResult, sqlSelect))
			{
				// Returns only entries whose BerichtBP flag is set, newest first, all as
				// Posteingang-derived T.
				bool isVzrDecimal = reader.GetFieldType(10) == typeof(decimal);

				while (reader.Read())
				{
					int id = VallaliaSQLValues.GetInt(reader, 0);

					// Id is set before LoadFromReader, which reads the other columns from position
					// 1 on.
					T entry = new T { Id = id };
					LoadFromReader(reader, isVzrDecimal, entry);

					yield return entry;
				}
			}
		}

		/// <exception cref="ArgumentNullException">If <paramref name="postbuch"/> is null.</exception>
		public static Postbuecher GetRechnungPostbuch(VallaliaDbConnection postbuch)
		{
			if (postbuch == null)
				throw new ArgumentNullException("postbuch");

			// Reads the setting from the Settings row with PbNr 0.
			object val = VallaliaDataConnector.ExecuteScalar(postbuch, "SELECT AutoRg FROM Settings WHERE PbNr = 0");
			if (val == null || val == DBNull.Value)
			{
				return Postbuecher.Undefined;
			}
			// The stored number uses the one-based numbering, so an AutoRg of 2 returns
			// Postbuecher value 1. NULL gives Undefined.
			return (Postbuecher)(Convert.ToInt32(val) - 1);
		}

		public static bool ShouldAddPortalNetarchivToPostbuch(string laufwerk)
		{
			using (VallaliaDbConnection postbuch = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Postbuch, true))
			{
				return ShouldAddPortalNetarchivToPostbuch(postbuch);
			}
		}
		/// <exception cref="ArgumentNullException">If <paramref name="postbuch"/> is null.</exception>
		public static bool ShouldAddPortalNetarchivToPostbuch(VallaliaDbConnection postbuch)
		{
			if (postbuch == null)
				throw new ArgumentNullException("postbuch");

			// The result is true only when the scalar is a boxed boolean true. A missing row,
			// NULL, or a numeric value gives false.
			return Object.Equals(VallaliaDataConnector.ExecuteScalar(postbuch, "SELECT AutoPortal FROM Settings WHERE PbNr = 0"), true);
		}

		#region private
		/// <summary>
		/// Builds the attachment SELECT in tiers: base columns 0–10 (Eingang at 5), plus key-info
		/// columns 11–15, plus full columns 16–23. The LoadFromReader overloads start at these same
		/// offsets.
		/// </summary>
		private static string GetAttachmentQuery(bool gotKeyInfo, bool gotFullAtt)
		{
			string sql = "SELECT Anlagen.ID, Anlagen.Pb, Anlagen.BelegID, Anlagen.Dateiname, Anlagen.ServTableNr, Postbuch.Eingang, Anlagen.Datum, Anlagen.LastChange, Anlagen.ASize, Anlagen.Ratio, Anlagen.CRC32";
			if (gotKeyInfo || gotFullAtt)
				sql += ", Anlagen.Sachbearbeiter, Anlagen.ChangedVon, Postbuch.Datum, Postbuch.Betreff, Postbuch.AnzBescheide";
			if (gotFullAtt)
				sql += ", Postbuch.MdNr, Postbuch.Adresscode, Postbuch.Absender, Postbuch.Empfaenger, Postbuch.BereichNr, Postbuch.VZR, Postbuch.Versandart, Postbuch.Auftrag";
			sql += " FROM Anlagen INNER JOIN Postbuch ON Anlagen.Pb = Postbuch.Pb AND Anlagen.BelegID = Postbuch.ID";
			return sql;
		}

		#region LoadFromReader
		/// <summary>
		/// Reads columns strictly in ascending order. This is required because several callers open
		/// the reader with SequentialAccess.
		/// </summary>
		private static void LoadFromReader(DbDataReader reader, PostbuchAttachment pbatt)
		{
			int ordinal = 0;

			pbatt.Id = reader.ReadInt32(ordinal++);
			pbatt.PostbuchId = reader.ReadInt32(ordinal++);
			pbatt.BelegId = reader.ReadInt32(ordinal++);
			pbatt.Name = reader.ReadString(ordinal++);
			pbatt.ServerTableNr = reader.ReadInt32(ordinal++);
			pbatt.Eingang = reader.ReadBoolean(ordinal++);
			pbatt.ErstelltAm = reader.ReadDateTime(ordinal++);
			pbatt.GeaendertAm = reader.ReadDateTime(ordinal++);

			pbatt.Size = reader.ReadInt32(ordinal++);
			pbatt.Ratio = reader.ReadInt32(ordinal++);
			pbatt.CRC32 = reader.ReadInt32(ordinal++);
		}

		/// <summary>
		/// Fills the base columns first, then continues at 11, where the key-info tier begins.
		/// </summary>
		private static void LoadFromReader(DbDataReader reader, PostbuchAnhangKeyInfo pbatt)
		{
			LoadFromReader(reader, (PostbuchAttachment)pbatt);

			int ordinal = 11;
			pbatt.ErstelltVon = reader.ReadInt32(ordinal++);
			pbatt.GeaendertVon = reader.ReadInt32(ordinal++);
			pbatt.EintragDatum = reader.ReadDateTime(ordinal++);
			pbatt.Betreff = reader.ReadString(ordinal++);
			pbatt.AnzahlBescheide = reader.ReadInt32(ordinal++);
		}

		/// <summary>
		/// Chains through the key-info mapper, then reads the full tier from 16.
		/// </summary>
		private static void LoadFromReader(DbDataReader reader, FullPostbuchAttachment pbatt)
		{
			LoadFromReader(reader, (PostbuchAnhangKeyInfo)pbatt);

			int ordinal = 16;
			// MdNr is read as a double and truncated to int.
			pbatt.Madantennummer = (int)reader.ReadDouble(ordinal++);
			pbatt.Adresscode = reader.ReadString(ordinal++);
			pbatt.AdresscodeAbsender = reader.ReadString(ordinal++);
			pbatt.AdresscodeEmpfaenger = reader.ReadString(ordinal++);
			pbatt.BereichNr = reader.ReadInt32(ordinal++);
			pbatt.Zeitraum = MonatJahr.FromFloat(reader.ReadFloat(ordinal++));
			// Versandart is read as a byte. Values not defined in Versandarten become None.
			int versandart = reader.ReadByte(ordinal++);
			if (Enum.IsDefined(typeof(Versandarten), versandart))
			{
				pbatt.Versandart = (Versandarten)versandart;
			}
			else
			{
				pbatt.Versandart = Versandarten.None;
			}
			pbatt.Auftragscode = reader.ReadString(ordinal++);
		}

		/// <summary>
		/// Maps the shared 40-column entry row by position. Id (column 0) is set by the callers.
		/// These readers are not opened with SequentialAccess, so columns may be read out of order,
		/// as the cancellation fields are.
		/// </summary>
		private static void LoadFromReader(DbDataReader reader, bool isVzrDecimal, PostbuchEntry entry)
		{
			entry.Eingang = VallaliaSQLValues.GetBoolean(reader, 1);
			entry.Datum = VallaliaSQLValues.GetDateTime(reader, 2);
			entry.Betreff = VallaliaSQLValues.GetString(reader, 3);
			entry.ErstelltVon = VallaliaSQLValues.GetInt(reader, 4);
			entry.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 5);
			entry.AktuellerSb = VallaliaSQLValues.GetInt(reader, 6);
			entry.MandantNr = VallaliaSQLValues.GetUInt(reader, 7);
			entry.Adresscode = VallaliaSQLValues.GetString(reader, 8);
			entry.Auftragscode = VallaliaSQLValues.GetString(reader, 9);

			if (isVzrDecimal)
			{
				// VZR holds month and year. MonatJahr decodes the decimal or float form according
				// to the schema type.
				entry.Zeitraum = MonatJahr.FromDecimal(VallaliaSQLValues.GetDecimal(reader, 10));
			}
			else
			{
				entry.Zeitraum = MonatJahr.FromFloat(VallaliaSQLValues.GetFloat(reader, 10));
			}
			entry.BereichNr = VallaliaSQLValues.GetInt(reader, 11);

			entry.Absender = VallaliaSQLValues.GetString(reader, 12);
			entry.Empfaenger = VallaliaSQLValues.GetString(reader, 13);

			// Unknown Versandart codes fall back to None instead of storing an undefined enum
			// value.
			int versandart = VallaliaSQLValues.GetInt(reader, 14);
			if (Enum.IsDefined(typeof(Versandarten), versandart))
			{
				entry.Versandart = (Versandarten)versandart;
			}
			else
			{
				entry.Versandart = Versandarten.None;
			}
			entry.VersandText = VallaliaSQLValues.GetString(reader, 15);
			entry.Kosten = VallaliaSQLValues.GetDecimal(reader, 16);
			entry.VorgangId = VallaliaSQLValues.GetInt(reader, 17);
			entry.AnzahlAnlagen = VallaliaSQLValues.GetInt(reader, 18);
			// StornoSB (column 21) is read before columns 19 and 20. The cancellation date and
			// text are loaded only when a cancelling clerk is set. Otherwise they are reset to
			// MinValue and null.
			entry.StornoSbNummer = VallaliaSQLValues.GetInt(reader, 21);
			if (entry.StornoSbNummer > 0)
			{
				entry.StornoDatum = VallaliaSQLValues.GetDateTime(reader, 19);
				entry.StornoText = VallaliaSQLValues.GetString(reader, 20);
			}
			else
			{
				entry.StornoDatum = DateTime.MinValue;
				entry.StornoText = null;
			}

			entry.Bemerkung = VallaliaSQLValues.GetString(reader, 22);
			entry.RechnungNummer = VallaliaSQLValues.GetInt(reader, 23);
			entry.RechnungFirma = VallaliaSQLValues.GetInt(reader, 24);
			int herkunft = VallaliaSQLValues.GetInt(reader, 25);
			// Unknown origin codes fall back to Manuell.
			if (Enum.IsDefined(typeof(EintragHerkuenfte), herkunft))
			{
				entry.Herkunft = (EintragHerkuenfte)herkunft;
			}
			else
			{
				entry.Herkunft = EintragHerkuenfte.Manuell;
			}
			entry.InArbeit = VallaliaSQLValues.GetBoolean(reader, 26);
			entry.TemplateId = VallaliaSQLValues.GetInt(reader, 27);
			entry.Zustelltag = VallaliaSQLValues.GetDateTime(reader, 28);
			entry.AnzahlBescheide = VallaliaSQLValues.GetInt(reader, 29);
			entry.BetriebspruefungId = VallaliaSQLValues.GetInt(reader, 30);
			// Pb is cast directly, without the one-step offset used for the Stamm.Kanzlei
			// numbering.
			entry.Postbuch = (Postbuecher)VallaliaSQLValues.GetInt(reader, 31);

			Posteingang pte = entry as Posteingang;
			if (pte != null)
			{
				// Incoming entries take columns 32 and 33 (AntwAufPb, AntwAufID) as their reply
				// reference.
				pte.SetRuecklaufInfo((Postbuecher)VallaliaSQLValues.GetInt(reader, 32), VallaliaSQLValues.GetInt(reader, 33));
			}
			else
			{
				Postausgang pta = entry as Postausgang;
				if (pta != null)
				{
					pta.RuecklaufErwartet = (PostbuchRuecklauf)VallaliaSQLValues.GetInt(reader, 34);
					pta.RuecklaufErwartetBis = VallaliaSQLValues.GetDateTime(reader, 35);
					Postbuecher ruecklaufPb = (Postbuecher)VallaliaSQLValues.GetInt(reader, 36);
					int ruecklaufId = VallaliaSQLValues.GetInt(reader, 37);
					// A positive RuecklaufID links to the entry that answered. A negative value is
					// read, once negated, as an OLE Automation date. Zero sets nothing.
					if (ruecklaufId > 0)
					{
						pta.SetRuecklaufinfo(ruecklaufPb, ruecklaufId);
					}
					else if (ruecklaufId < 0)
					{
						pta.SetRuecklaufinfo(DateTime.FromOADate(-ruecklaufId));
					}
				}
			}
			// Applies to both entry kinds. Column 39 is read only for incoming entries.
			entry.FreigabeBriefFlags = (SteuerControlBereich)VallaliaSQLValues.GetInt(reader, 38);
			if (pte != null)
			{
				pte.IsPruefungBericht = VallaliaSQLValues.GetBoolean(reader, 39);
			}
		}
		#endregion
		#endregion
	}
}
