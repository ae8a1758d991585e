using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltung der TORDEREL-Nummern zu den vallalia-Nummern
	/// </summary>
	public class TorderelMatchTable
	{
		/// <summary>
		/// Keys are TORDEREL numbers and values in-house numbers. Keys compare case-insensitively, so
		/// "a1" and "A1" are the same entry.
		/// </summary>
		private readonly Dictionary<string, string> torderelTohmd;

		private TorderelMatchTable()
		{
			torderelTohmd = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Lädt die Zuordnung aus einer Datei.
		/// </summary>
		/// <param name="fileName">Der Name der Zuordnungsdatei.</param>
		/// <returns>Die Zuordnungstabelle.</returns>
		/// <exception cref="ArgumentException"><paramref name="fileName"/> ist ungültig.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> ist <b>null</b>.</exception>
		/// <exception cref="IOException">Bei der Verarbeitung ist ein Fehler aufgetreten.</exception>
		public static TorderelMatchTable Load(string fileName)
		{
			// Only a null or empty name is an error. A missing file is not.
			if(String.IsNullOrEmpty(fileName))
				throw new ArgumentException("Kein Dateiname angegeben.", "fileName");
			TorderelMatchTable result = new TorderelMatchTable();
			// With no file the table stays empty, and every translation then returns null.
			if(!File.Exists(fileName))
				return result;
			// Encoding.Default is the system ANSI code page on .NET Framework, so the file must
			// not be UTF-8 with non-ASCII numbers.
			string[] rows = File.ReadAllLines(fileName, System.Text.Encoding.Default);
			for(int i = 0; i < rows.Length; ++i)
			{
				// Only truly empty lines are skipped. A line of spaces has no '=' and is rejected
				// below.
				if(String.IsNullOrEmpty(rows[i]))
					continue;
				// Each line needs exactly one '='. "4711 = K12" maps "4711" to "K12". An empty
				// right side is accepted and stored as "".
				string[] numbers = rows[i].Split('=');
				if(numbers.Length != 2)
					throw new System.IO.InvalidDataException("Die Zuordnungsdatei " + fileName + " enthält ungültige Daten in der Zeile " + (i + 1).ToString(System.Globalization.CultureInfo.CurrentCulture) + ".");
				string torderel_number = numbers[0].Trim();
				string kog_number = numbers[1].Trim();

				if(String.IsNullOrEmpty(torderel_number))
					throw new System.IO.InvalidDataException("Die Zuordnungsdatei " + fileName + " enthält ungültige Daten in der Zeile " + (i + 1).ToString(System.Globalization.CultureInfo.CurrentCulture) + ".");
				// Duplicates are found case-insensitively, and the message names the later line.
				if(result.torderelTohmd.ContainsKey(torderel_number))
					throw new System.IO.InvalidDataException("Die TORDEREL Nummer '" + torderel_number + "' wurde in der Datei " + fileName + " mehrmals angegeben (zuletzt in der Zeile " + (i + 1).ToString(System.Globalization.CultureInfo.CurrentCulture) + ").");
				result.torderelTohmd.Add(torderel_number, kog_number);
			}
			return result;
		}

		/// <summary>
		/// Übersetzt eine TORDEREL-Nummer in eine VALLALIA-Nummer.
		/// </summary>
		/// <param name="nummer">Die TORDEREL-Nummer.</param>
		/// <returns>Die zugeordnete VALLALIA-Nummer.</returns>
		/// <exception cref="ArgumentException">Fehlerhaftes Argument angegeben.</exception>
		public string TranslateFromTorderel(string nummer)
		{
			if(String.IsNullOrEmpty(nummer))
				throw new ArgumentException("Keine TORDEREL-Nummer angegeben.", "nummer");
			string nr;
			// An unknown number gives null, not an exception.
			if(torderelTohmd.TryGetValue(nummer, out nr))
				return nr;
			return null;
		}

		/// <summary>
		/// Übersetzt eine VALLALIA-Nummer in eine TORDEREL-Nummer
		/// </summary>
		/// <param name="nummer">Die VALLALIA-Nummer.</param>
		/// <returns>Die zugeordnete TORDEREL-Nummer.</returns>
		/// <exception cref="ArgumentException">Fehlerhaftes Argument angegeben.</exception>
		public string TranslateFromVallalia(string nummer)
		{
			if(String.IsNullOrEmpty(nummer))
				throw new ArgumentException("Keine TORDEREL-Nummer angegeben.", "nummer");
			// This is a linear scan over the values. If several TORDEREL numbers share one in-house
			// number, the key the dictionary enumerates first is returned.
			foreach(KeyValuePair<string,string> kvp in torderelTohmd)
				if(StringComparer.OrdinalIgnoreCase.Equals(kvp.Value, nummer))
					return kvp.Key;
			return null;
		}
	}


	/// <summary>
	/// Ein vom TORDEREL-System gelesener Gegenstandswert
	/// </summary>
	[Serializable]
	public class TorderelGegenstandswert
	{
		///<summary>
		/// TORDEREL-Nummer des Mandanten
		/// <para/>
		/// TORDEREL Datenbankfeld MD_NR
		/// </summary>
		public int Mandant { get; set; }

		///<summary>
		/// TORDEREL-Nummer des Auftrags
		/// <para/>
		/// TORDEREL Datenbankfeld AA_NR (bzw. JBAU_BKART für ES-Auftrag)
		/// </summary>
		public short Auftrag { get; set; }

		///<summary>
		/// TORDEREL-Kennung des Kalender- oder Wirtschaftsjahrs
		/// <para/>
		/// TORDEREL Datenbankfeld AU_VJ
		/// </summary>
		public short Jahr { get; set; }

		///<summary>
		/// TORDEREL-Nummer den Gegenstandswert des VuV-Objekts
		/// <para/>
		/// TORDEREL Datenbankfeld GA_NR (bzw. JBAU_SHDATEV für ES-Auftrag)
		/// </summary>
		public short ArtikelNr { get; set; }

		///<summary>
		/// Gegenstandswert in EURO
		/// <para/>
		/// TORDEREL Datenbankfeld GP_GWEUR (bzw. JBAU_VSATZ für ES-Auftrag)
		/// </summary>
		public decimal Gegenstandswert { get; set; }

		///<summary>
		/// Name des VuV-Objekts
		/// <para/>
		/// TORDEREL Datenbankfeld GP_OBJBEZ (nicht verfügbar für ES-Auftrag)
		/// </summary>
		public string VuVObjektName { get; set; }
	}

	/// <summary>
	/// Methoden zum Abfragen der TORDEREL-Datenbank zur Ermittlung der Gegenstandswerte eines Jahrs.
	/// </summary>
	public static class TorderelGegenstandswertManager
	{
		///<summary>
		/// Lädt die Gegenstandswerte.
		/// </summary>
		/// <typeparam name="T">Art der zu instanziierenden <see cref="TorderelGegenstandswert"/> Objekte</typeparam>
		/// <param name="laufwerk">Laufwerk, auf dem sich die Datei torderel.cfg befindet.</param>
		/// <param name="mandNummer">Die Nummer des Mandanten.</param>
		/// <param name="auftrag">Die Nummer des Auftrags.</param>
		/// <param name="jahr">Das Jahr der VuV-Objekte.</param>
		/// <returns>Die gelesenen Gegenstandswerte.</returns>
		/// <exception cref="ArgumentException">Falsches Argument angegeben.</exception>
		public static IEnumerable<T> LoadGegenstandswerte<T>(string laufwerk, int mandNummer, short auftrag, short jahr) where T:TorderelGegenstandswert, new()
		{
			// This is an iterator, so these checks and the config read run on the first MoveNext,
			// not when the method is called.
			if(String.IsNullOrEmpty(laufwerk))
			    throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");

			Vallalia.Config.TorderelConfig config = Vallalia.Config.TorderelConfig.GetConfig(laufwerk);
			// A missing database name ends the sequence empty after a trace warning, without an
			// exception.
			if(String.IsNullOrEmpty(config.EODBName))
			{
				Trace.TraceWarning("Name der EODB wurde nicht in die Konfiguration eingetragen.");
				yield break;
			}

			// Manager and connection stay open while the caller enumerates. Ending a foreach early
			// disposes the enumerator and so closes both.
			using(TorderelConnectionManager manager = new TorderelConnectionManager())
				using(SqlConnection conn = manager.GetConnection(config.EODBName, TorderelConnectionManager.StandardEODBUserName))
					foreach(var entry in LoadGegenstandswerte<T>(conn, mandNummer, auftrag, jahr))
						yield return entry;
		}

		///<summary>
		/// Lädt die Gegenstandswerte über eine bestehende Verbindung zur EODB-Datenbank.
		/// </summary>
		/// <typeparam name="T">Art der zu instanziierenden <see cref="TorderelGegenstandswert"/> Objekte</typeparam>
		/// <param name="conn">Datenbankverbindung zur EODB</param>
		/// <param name="mandNummer">Die Nummer des Mandanten.</param>
		/// <param name="auftrag">Die Nummer des Auftrags.</param>
		/// <param name="jahr">Das Jahr der VuV-Objekte.</param>
		/// <returns>Die gelesenen Gegenstandswerte.</returns>
		/// <exception cref="ArgumentException">Falsches Argument angegeben.</exception>
		public static IEnumerable<T> LoadGegenstandswerte<T>(SqlConnection conn, int mandNummer, short auftrag, short jahr) where T:TorderelGegenstandswert, new()
		{
	        // As an iterator this throws only when enumeration starts, not at the call.
	        if(conn == null)
	        	throw new ArgumentNullException("conn");

       		// The reader below addresses the columns by ordinal 0, 1, 2. Changing the select list
       		// order breaks that mapping.
       		const string sqlQuery =
				"SELECT ArtikelNr = GA.GaNr, Ggw = GP.GpGwEUR, ObjName = GP.GpObjBez\r\n" +
				"FROM TORDEREL.u_wko_gebuehrenposition AS GP INNER JOIN TORDEREL.u_wko_gebuehrenart AS GA ON GP.GpGaID = GA.GaID\r\n" +
				"INNER JOIN TORDEREL.u_wko_auftrag AS AU ON GP.GpAuID = AU.AuID INNER JOIN TORDEREL.u_wko_auftragsart AS AA ON AU.AuAaID = AA.AaID\r\n" +
				"INNER JOIN TORDEREL.u_wko_mandant AS MA ON AU.AuMaID = MA.MaID\r\n" +
				"WHERE MA.MaNr = @MdNr AND AA.AaNr = @Auftrag AND AU.AuVJ = @VJ";
		    using(SqlCommand cmd = conn.CreateCommand())
		    {
		        cmd.CommandText = sqlQuery;
		        cmd.Parameters.AddWithValue("@MdNr", mandNummer);
		        cmd.Parameters.AddWithValue("@Auftrag", auftrag);
		        cmd.Parameters.AddWithValue("@VJ", jahr);
		        // With SequentialAccess, columns must be read in ascending order. The nested
		        // IsDBNull/Get calls keep 0, 1, 2 in sequence.
		        using(DbDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
		            while(reader.Read())
				{
				    // Rows with a null article number or a null value are skipped. A null object
				    // name only leaves VuVObjektName null.
				    T dg = new T() { Mandant = mandNummer, Auftrag = auftrag, Jahr = jahr };
		            if(!reader.IsDBNull(0))
		            {
						// GetInt16 needs a smallint column. Any other SQL type throws
						// InvalidCastException.
						dg.ArtikelNr = reader.GetInt16(0);
		                if(!reader.IsDBNull(1))
		                {
						    dg.Gegenstandswert = reader.GetDecimal(1);
		                    if(!reader.IsDBNull(2))
								dg.VuVObjektName = reader.GetString(2);
		
							yield return dg;
		                }
		            }
				}
		    }
		}
	}
}
