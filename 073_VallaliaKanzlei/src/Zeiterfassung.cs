/*
 * Reads and writes time-recording data through a VallaliaDbConnection: time bookings, the global
 * settings row and the work-time programs of Sachbearbeiter. ZeitErfassungManager builds the SQL
 * text and runs it through VallaliaDataConnector. It then maps the columns by position into
 * ZeitBuchung, ZeiterfassungSettings and Zeitprogramm objects. Program rows depend on
 * AppendFieldList and LoadFromreader listing and consuming the same columns in the same order. In
 * the settings, the process areas are stored as a delimited list, and their internal order codes
 * are stored as lines matched to that list by index, so loading and saving must keep that pairing.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

using Vallalia.Data;


namespace Vallalia.Kanzlei
{
	[Serializable()]
	[System.Diagnostics.DebuggerDisplay("{SbNummer} {Datum} {Status} {Art}")]
	public class ZeitBuchung
	{
		#region Private members

		private DateTime korrekturAm;

		#endregion
		#region Constructors

		public ZeitBuchung()
		{
		}

		#endregion
		#region Properties

		public DateTime Datum
		{
			get; set;
		}

		public int SbNummer
		{
			get; set;
		}

		public ZeitBuchungsArt Art
		{
			get; set;
		}

		public ZeitBuchungType Status
		{
			get; set;
		}

		public int ErstelltVon
		{
			get; set;
		}

		public DateTime GeaendertAm
		{
			get
			{
				return this.korrekturAm;
			}
			set
			{
				// Values at or before NullDate.Value become DateTime.MinValue; unlike GueltigAb,
				// the time of day is kept.
				this.korrekturAm = (value > NullDate.Value ? value : DateTime.MinValue);
			}
		}

		public int GeaendertVon
		{
			get; set;
		}

		public string KorrekturText
		{
			get; set;
		}

		public int TerminId
		{
			get; set;
		}

		#endregion
	}


	public static class ZeitErfassungManager
	{
		#region Database Methods

		/// <summary>
		/// Returns a lazily executed sequence. The query runs, and the reader stays open, only
		/// while the caller enumerates, and each new enumeration runs the query again. Rows come
		/// ordered by Nummer and then date. Rows with a Nummer below 1 are skipped after only two
		/// columns are read.
		/// </summary>
		public static IEnumerable<T> LoadZeitbuchungen<T>(VallaliaDbConnection zeit, IEnumerable<int> sbNummer, DateTime vonDatum, DateTime bisDatum) where T : ZeitBuchung, new()
		{
			if (zeit == null)
				throw new ArgumentNullException("zeit");

			string sql = "SELECT AnAbMeldung, Nummer, SbStatus, Status, StatusArt, Korrektur, KorrekturSb, KorrekturText, TerminId FROM Zeitbuchungen WHERE ";
			var args = new System.Collections.ArrayList(2);
			if (sbNummer != null)
			{
				// The numbers are materialized only to test for emptiness. An empty filter adds no
				// Nummer condition, so bookings of all Sachbearbeiter are returned rather than
				// none.
				System.Collections.ICollection coll = sbNummer as System.Collections.ICollection;
				if (coll == null)
					coll = new List<int>(sbNummer);
				if (coll.Count > 0)
					sql += "Nummer IN (" + VallaliaDbUtils.JoinCollection(sbNummer) + ") AND ";
			}
			// Each bound adds its placeholder and its argument in the same order, so args lines up
			// with the question marks.
			if (vonDatum > NullDate.Value)
			{
				sql += "AnAbMeldung >= ? AND ";
				args.Add(vonDatum.Date);
			}
			if (bisDatum < DateTime.MaxValue)
			{
				sql += "AnAbMeldung <= ? AND ";
				// The upper bound is the last second of bisDatum's day. A bisDatum at 14:30 yields
				// 23:59:59 of that day, so later bookings on that day are included.
				args.Add(bisDatum.Date.AddDays(1D).AddSeconds(-1D));
			}

			// Every condition ends in " AND ", so the last 5 characters are cut. With no
			// condition, the 7-character " WHERE " is removed instead.
			if (sql.EndsWith(" WHERE "))
				sql = sql.Substring(0, sql.Length - 7);
			else
				sql = sql.Substring(0, sql.Length - 5);

			sql += " ORDER BY Nummer, AnAbmeldung";

			using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(zeit, sql, args.ToArray()))
			{
				while (rdr.Read())
				{
					var buchung = new T();
					buchung.Datum = VallaliaSQLValues.GetDateTime(rdr, 0);
					buchung.SbNummer = VallaliaSQLValues.GetInt(rdr, 1);
					if (buchung.SbNummer < 1)
						continue;
					buchung.ErstelltVon = VallaliaSQLValues.GetInt(rdr, 2);
					buchung.Status = (ZeitBuchungType)VallaliaSQLValues.GetInt(rdr, 3);
					buchung.Art = (ZeitBuchungsArt)VallaliaSQLValues.GetInt(rdr, 4);
					buchung.GeaendertAm = VallaliaSQLValues.GetDateTime(rdr, 5);
					buchung.GeaendertVon = VallaliaSQLValues.GetInt(rdr, 6);
					buchung.KorrekturText = VallaliaSQLValues.GetString(rdr, 7);
					buchung.TerminId = VallaliaSQLValues.GetInt(rdr, 8);

					yield return buchung;
				}
			}
		}

		/// <summary>
		/// Inserts only the creation columns; GeaendertAm, GeaendertVon and KorrekturText are not
		/// written. Status and Art are bound as short.
		/// </summary>
		public static void CreateBuchung(VallaliaDbConnection zeit, ZeitBuchung buchung)
		{
			if (zeit == null)
				throw new ArgumentNullException("zeit");
			if (buchung == null)
				throw new ArgumentNullException("buchung");

			VallaliaDataConnector.ExecuteNonQuery(zeit, @"INSERT INTO ZeitBuchungen (AnAbMeldung, Nummer, SbStatus, Status, StatusArt, TerminId)
VALUES (@AnAbMeldung, @Nummer, @SbStatus, @Status, @StatusArt, @TerminId)",
				buchung.Datum, buchung.SbNummer, buchung.ErstelltVon, (short)buchung.Status, (short)buchung.Art, buchung.TerminId);
		}

		/// <summary>
		/// Opens its own connection to the Zeit database and disposes it once the settings are
		/// read.
		/// </summary>
		public static ZeiterfassungSettings LoadSettings(string laufwerk)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Installationslaufwerk angegeben.", "laufwerk");

			using (VallaliaDbConnection zeit = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Zeit, true))
			{
				return LoadSettings(zeit);
			}
		}

		/// <summary>
		/// Reads at most one row. If the table is empty, the result keeps its defaults: ErfassungAb
		/// at the minimum, no process areas and PauseAbziehen false.
		/// </summary>
		public static ZeiterfassungSettings LoadSettings(VallaliaDbConnection zeit)
		{
			const string Sql = "SELECT AbDatum, VgBereiche, InterneAuftraege, TaKrank, TaUrlaub, TaFrei, AutoPause FROM ZeitEinstellung";
			var	settings = new ZeiterfassungSettings();

			using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(zeit, System.Data.CommandBehavior.SingleRow, Sql))
			{
				if (rdr.Read())
				{
					settings.ErfassungAb = (rdr.IsDBNull(0) ? DateTime.MinValue : rdr.GetDateTime(0));

					string vorgb = (rdr.IsDBNull(1) ? null : rdr.GetString(1));
					if (!string.IsNullOrEmpty(vorgb))
					{
						// Example: "3;1,,3;x;0" splits into 3, 1, 3, x and 0. Here x fails to
						// parse, 0 is below 1 and the second 3 is a duplicate, so VorgBereiche
						// becomes [3, 1].
						string[] arr = vorgb.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
						List<int> vgList = new List<int>(arr.Length);
						for (int i = 0; i < arr.Length; i++)
						{
							int val;
							if (!int.TryParse(arr[i], out val))
								continue;
							if (val < 1)
								continue;
							if (vgList.Contains(val))
								continue;
							vgList.Add(val);
						}
						settings.VorgBereiche = vgList.ToArray();

						// Internal orders are read only when areas exist. Each CRLF-separated line
						// is paired by position with the filtered vgList and split on tabs into
						// codes. Surplus lines or areas are ignored, and empty lines leave that
						// area without an entry.
						string[] splitInterne = (rdr.IsDBNull(2) ? null : rdr.GetString(2).Split(new string[] { "\r\n" }, StringSplitOptions.None));
						if (splitInterne != null)
						{
							for (int i = 0; i < Math.Min(vgList.Count, splitInterne.Length); i++)
							{
								if (!string.IsNullOrEmpty(splitInterne[i]))
									settings.SetInterneAuftraege(vgList[i], splitInterne[i].Split('\t'));
							}
						}
					}

					settings.TerminartKrank = VallaliaSQLValues.GetString(rdr, 3);
					settings.TerminartUrlaub = VallaliaSQLValues.GetString(rdr, 4);
					settings.TerminartFrei = VallaliaSQLValues.GetString(rdr, 5);
					// Only a stored value of exactly 1 enables PauseAbziehen.
					settings.PauseAbziehen = (VallaliaSQLValues.GetShort(rdr, 6) == 1);
				}
			}

			return settings;
		}


		/// <summary>
		/// Returns one SachbearbeiterZeitprogrammZuordnung per Sachbearbeiter that has rows, keyed
		/// by number, and passes out the standard program (or null) separately. A null or empty
		/// sbNummer loads the rows of every Sachbearbeiter.
		/// </summary>
		public static Dictionary<int, SachbearbeiterZeitprogrammZuordnung> LoadSbZeitprogramme(VallaliaDbConnection zeit, IEnumerable<int> sbNummer, out SachbearbeiterZeitprogramm standardProgramm)
		{
			if (zeit == null)
				throw new ArgumentNullException("zeit");

			// Standardprogramm laden
			standardProgramm = GetStandardZeitprogramm<SachbearbeiterZeitprogramm>(zeit);

			StringBuilder query = new StringBuilder("SELECT ", 592);
			AppendFieldList(query);
			query.AppendLine(", Ab, Sb");
			query.AppendLine("FROM ZeitProgrammeSb");

			ICollection<int> iColl = sbNummer as ICollection<int>;
			if (iColl == null && sbNummer != null)
				iColl = new List<int>(sbNummer);
			if (iColl != null && iColl.Count > 0)
				query.AppendLine("WHERE Sb IN (" + VallaliaDbUtils.JoinCollection(iColl) + ")");

			query.AppendLine("ORDER BY Sb, Ab DESC");

			SachbearbeiterZeitprogrammZuordnung programme = null;
			Dictionary<int, SachbearbeiterZeitprogrammZuordnung>	lookup = new Dictionary<int, SachbearbeiterZeitprogrammZuordnung>(iColl == null ? 0 : iColl.Count);

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(zeit, query.ToString()))
			{
				while (reader.Read())
				{
					// Column 48 is Sb. AppendFieldList emits 5 fixed columns plus 7 × 6 day
					// columns (indices 0 to 46), then Ab takes index 47 and Sb index 48.
					int sbnum = VallaliaSQLValues.GetInt(reader, 48);
					if (sbnum < 1)
						continue;

					// The ORDER BY keeps each Sb's rows together, which this grouping relies on: a
					// changed number starts a new Zuordnung and registers it in lookup.
					if (programme == null || programme.SbNummer != sbnum)
					{
						programme = new SachbearbeiterZeitprogrammZuordnung(sbnum);
						lookup.Add(programme.SbNummer, programme);
					}

					SachbearbeiterZeitprogramm zp = new SachbearbeiterZeitprogramm();
					zp.SbNummer = sbnum;
					int pos = 0;
					// LoadFromreader leaves pos just past the 47 program columns, at Ab.
					LoadFromreader(reader, zp, ref pos);
					zp.GueltigAb = VallaliaSQLValues.GetDateTime(reader, pos);

					// Two rows with the same Ab day for one Sb make Add throw an
					// ArgumentException.
					programme.Add(zp);
				}
			}

			return lookup;
		}

		/// <summary>
		/// Fills a new T from one row flagged KzStandard = 1, or returns null when no such row
		/// exists.
		/// </summary>
		private static T GetStandardZeitprogramm<T>(VallaliaDbConnection zeit) where T : Zeitprogramm, new()
		{
			// Standardprogramm laden
			StringBuilder query = new StringBuilder("SELECT TOP 1 ", 587);
			AppendFieldList(query);
			query.AppendLine();
			query.AppendLine("FROM ZeitProgrammeStamm WHERE KzStandard = 1");

			using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(zeit, System.Data.CommandBehavior.SingleRow, query.ToString()))
			{
				if (rdr.Read())
				{
					T zp = new T();
					int pos = 0;
					LoadFromreader(rdr, zp, ref pos);
					return zp;
				}
			}

			return null;
		}

		[ReadWriteDbAccess]
		public static void SaveSettings(string laufwerk, ZeiterfassungSettings settings)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Installationslaufwerk angegeben.", "laufwerk");
			if (settings == null)
				throw new ArgumentNullException("settings");

			StringBuilder sb = new StringBuilder();
			// Writes one line per process area in VorgBereiche order, empty when the area has no
			// codes, so LoadSettings can pair the lines with the areas by position.
			foreach (var vg in settings.VorgBereiche)
			{
				var arr = settings.GetInterneAuftraege(vg);
				if (arr == null)
					sb.AppendLine();
				else
					sb.AppendLine(string.Join("\t", arr));
			}

			using (VallaliaDbConnection zeit = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Zeit, false))
			{
				string vorgb;
				if (settings.VorgBereiche.Length > 0)
				{
					// A trailing ";" is appended. LoadSettings drops empty entries, so it reads
					// the same numbers back.
					vorgb = VallaliaDbUtils.JoinCollection(settings.VorgBereiche, ";", ServerTypes.MSSQL) + ";";
				}
				else
				{
					vorgb = null;
				}


				// Updates every row of ZeitEinstellung. Only when no row was affected is a row
				// with Id 1 inserted. TrimEnd drops the final line break and any trailing empty
				// lines, and LoadSettings treats missing lines like empty ones.
				if (VallaliaDataConnector.ExecuteNonQuery(zeit, @"UPDATE ZeitEinstellung SET TaKrank = ?, TaUrlaub = ?, TaFrei = ?, VgBereiche = ?, InterneAuftraege = ?, AutoPause = ?, AbDatum = ?",
					settings.TerminartKrank, settings.TerminartUrlaub, settings.TerminartFrei, vorgb, sb.ToString().TrimEnd(), (short)(settings.PauseAbziehen ? 1 : 0), settings.ErfassungAb) > 0)
				{
					return;
				}

				VallaliaDataConnector.ExecuteNonQuery(zeit, @"INSERT INTO ZeitEinstellung (Id, TaKrank, TaUrlaub, TaFrei, VgBereiche, InterneAuftraege, AutoPause, AbDatum) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
					1, settings.TerminartKrank, settings.TerminartUrlaub, settings.TerminartFrei, vorgb, sb.ToString().TrimEnd(), (short)(settings.PauseAbziehen ? 1 : 0), settings.ErfassungAb);
			}
		}

		#endregion
		#region Hilfsfunktionen

		/// <summary>
		/// Appends 47 columns: 5 program fields, then six per weekday for days 1 to 7 in day order.
		/// LoadFromreader reads exactly this sequence, so the two must change together.
		/// </summary>
		static void AppendFieldList(StringBuilder sb)
		{
			sb.Append("Id, Bezeichnung, Bemerkung, Gleitzeit, KzFeiertage");
			for (int i = 1; i <= 7; i++)
			{
				sb.Append(", ZeitBeginn"); sb.Append(i.ToString());
				sb.Append(", ZeitEnde"); sb.Append(i.ToString());
				sb.Append(", Pause"); sb.Append(i.ToString());
				sb.Append(", KzBeginn"); sb.Append(i.ToString());
				sb.Append(", KzEnde"); sb.Append(i.ToString());
				sb.Append(", GleitzeitSoll"); sb.Append(i.ToString());
			}
		}

		/// <summary>
		/// Reads the AppendFieldList columns starting at offset and advances offset past them, so
		/// callers can read extra trailing columns. Times are stored as date-time values and become
		/// a TimeSpan by subtracting NullDate.Value; a null column yields TimeSpan.Zero.
		/// </summary>
		static void LoadFromreader(DbDataReader reader, Zeitprogramm item, ref int offset)
		{
			item.ProgNummer = VallaliaSQLValues.GetInt(reader, offset++);
			item.Bezeichnung = VallaliaSQLValues.GetString(reader, offset++);
			item.Bemerkung = VallaliaSQLValues.GetString(reader, offset++);
			// Only a non-null value of 1 sets the flag.
			item.Gleitzeit = (!reader.IsDBNull(offset) && reader.GetInt16(offset) == 1); offset++;
			item.IgnoreFeiertage = (!reader.IsDBNull(offset) && reader.GetInt16(offset) == 1); offset++;
			for (int i = 0; i < 7; i++)
			{
				item.Beginn[i] = VallaliaSQLValues.GetDateTime(reader, offset, NullDate.Value) - NullDate.Value; offset++;
				item.Ende[i] = VallaliaSQLValues.GetDateTime(reader, offset, NullDate.Value) - NullDate.Value; offset++;
				item.Pause[i] = VallaliaSQLValues.GetShort(reader, offset); offset++;
				item.BeginnKernzeit[i] = VallaliaSQLValues.GetDateTime(reader, offset, NullDate.Value) - NullDate.Value; offset++;
				item.EndeKernzeit[i] = VallaliaSQLValues.GetDateTime(reader, offset, NullDate.Value) - NullDate.Value; offset++;
				// With Gleitzeit, the stored target hours are used. Otherwise the target is the
				// span from begin to end, for example 8:00 to 16:30 gives 8.5, with no deduction
				// for Pause.
				if (item.Gleitzeit)
					item.SollStunden[i] = VallaliaSQLValues.GetShort(reader, offset);
				else
					item.SollStunden[i] = (float)(item.Ende[i] - item.Beginn[i]).TotalHours;
				offset++;
			}
		}

		#endregion
	}


	public class ZeiterfassungSettings
	{
		#region Private members

		/// <summary>
		/// Maps a process area number to its order codes; a stored null means the area has none.
		/// </summary>
		private readonly Dictionary<int, string[]>	interneAuftraege;
		private DateTime	erfassungAb;
		private int[]		vorgBereiche;
		/// <summary>
		/// Lower bound for ErfassungAb; any value at or before it is replaced by it.
		/// </summary>
		private static readonly DateTime	minErfassungAb = new DateTime(1990, 1, 1);

		#endregion

		public ZeiterfassungSettings()
		{
			this.interneAuftraege = new Dictionary<int, string[]>();
			this.erfassungAb = minErfassungAb;
		}

		#region Properties

		public DateTime ErfassungAb
		{
			get
			{
				return this.erfassungAb;
			}
			set
			{
				this.erfassungAb = (value > minErfassungAb ? value : minErfassungAb);
			}
		}

		/// <summary>
		/// The setter copies the given array, but the getter returns the stored array itself, so
		/// changing its elements changes the settings.
		/// </summary>
		public int[] VorgBereiche
		{
			get
			{
				return (this.vorgBereiche ?? new int[] { });
			}
			set
			{
				if (value == null)
				{
					this.vorgBereiche = new int[] { };
				}
				else
				{
					this.vorgBereiche = new int[value.Length];
					value.CopyTo(this.vorgBereiche, 0);
				}
			}
		}

		/// <summary>
		/// Mapping der internen Arbeiten auf die Vorgangsbereiche.
		/// </summary>
		public Dictionary<int, string[]> InterneAuftraege
		{
			get
			{
				return this.interneAuftraege;
			}
		}

		public string TerminartKrank
		{
			get;
			set;
		}

		public string TerminartUrlaub
		{
			get;
			set;
		}

		public string TerminartFrei
		{
			get;
			set;
		}

		/// <summary>
		/// Gibt an, ob die Pausen automatisch abgezogen werden.
		/// </summary>
		public bool PauseAbziehen
		{
			get;
			set;
		}

		#endregion
		#region Methods

		public void SetInterneAuftraege(int bereichNr, string[] auftragscodes)
		{
			// Null or empty code arrays are stored as null, so GetInterneAuftraege returns null
			// for them and SaveSettings writes an empty line.
			this.interneAuftraege[bereichNr] = (auftragscodes == null || auftragscodes.Length == 0 ? null : auftragscodes);
		}

		/// <summary>
		/// Returns null both for an unknown area and for an area stored without codes.
		/// </summary>
		public string[] GetInterneAuftraege(int nummer)
		{
			string[] interneAuftraege;
			this.interneAuftraege.TryGetValue(nummer, out interneAuftraege);
			return interneAuftraege;
		}

		#endregion
	}


	[Serializable()]
	public class Zeitprogramm
	{
		#region Private members

		private readonly TimeSpan[]	beginn;
		private readonly TimeSpan[]	ende;
		private readonly TimeSpan[]	beginnKernzeit;
		private readonly TimeSpan[]	endeKernzeit;
		private readonly float[]	sollStunden;
		private readonly short[]	pause;

		#endregion

		/// <summary>
		/// Every per-weekday array has 7 entries, with index 0 for Monday through 6 for Sunday,
		/// matching the mapping in the Get methods.
		/// </summary>
		public Zeitprogramm()
		{
			this.beginn = new TimeSpan[7];
			this.ende = new TimeSpan[7];
			this.pause = new short[7];
			this.beginnKernzeit = new TimeSpan[7];
			this.endeKernzeit = new TimeSpan[7];
			this.sollStunden = new float[7];
		}

		#region Properties

		public int ProgNummer
		{
			get; set;
		}

		public string Bezeichnung
		{
			get; set;
		}

		public string Bemerkung
		{
			get; set;
		}

		public bool Gleitzeit
		{
			get; set;
		}

		/// <summary>
		/// Ignoriert Feiertage.
		/// </summary>
		public bool IgnoreFeiertage
		{
			get; set;
		}

		public TimeSpan[] Beginn
		{
			get
			{
				return beginn;
			}
		}

		public TimeSpan[] Ende
		{
			get
			{
				return ende;
			}
		}

		public short[] Pause
		{
			get
			{
				return pause;
			}
		}

		public TimeSpan[] BeginnKernzeit
		{
			get
			{
				return beginnKernzeit;
			}
		}

		public TimeSpan[] EndeKernzeit
		{
			get
			{
				return endeKernzeit;
			}
		}

		public float[] SollStunden
		{
			get
			{
				return sollStunden;
			}
		}

		#endregion
		#region Methods

		public TimeSpan GetBeginn(DayOfWeek day)
		{
			// DayOfWeek numbers Sunday as 0, so Sunday maps to index 6 and Monday (1) to index 0.
			return (day == 0 ? beginn[6] : beginn[((int)day) - 1]);
		}

		public TimeSpan GetEnde(DayOfWeek day)
		{
			return (day == 0 ? ende[6] : ende[((int)day) - 1]);
		}

		public TimeSpan GetPause(DayOfWeek day)
		{
			// Pause values are minutes.
			return TimeSpan.FromMinutes(day == 0 ? pause[6] : pause[((int)day) - 1]);
		}

		#endregion
	}
}
