/*
 * Reads billed flat-rate records from AbgerechnetePauschalen into item objects. Both loaders
 * select the columns in APFieldList order, and LoadFromReader maps them by position, so the list
 * and the reader indices must stay in step. The first loader filters by address codes and a
 * due-date range. The yearly loader joins the Pauschale table and reads those columns after the
 * billed ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary> Verwaltungsklasse für Kanzleipauschalen
	/// </summary>
	public class PauschalenManager : Vallalia.Stamm.Kanzlei.PauschalenManager
	{
		/// <summary>
		/// Column order is the reader order: LoadFromReader reads index 0 as ID up to 16 as
		/// Umlagebetrag, so change both together.
		/// </summary>
		private static readonly string[] APFieldList = new string[] {
			"ID", "PauschaleID", "ErstelltAm", "ErstelltVon",
			"RechnungsNr",	"Firma", "Position","DatumVon", "DatumBis",
			"Abschlag", "AbschlagRechnung", "Betrag","Artikel",
			"Adresscode", "Auftrag", "FaelligAm", "Umlagebetrag"};

		static readonly string FieldClip = String.Join(", ", APFieldList);

		#region Pauschalen
		/// <summary>
		/// Lädt die abgerechneten Pauschalen für einen Zeitraum und optional Adressen
		/// </summary>
		/// <param name="vorg">Datenbankverbindung</param>
		/// <param name="adresscodes">Liste zu überprüfender Adressen (Firmen-Nr. oder Kürzel)</param>
		/// <param name="vonDatum">
		/// Leseuntergrenze, evaluiert wird das Datumsfeld FaelligAm</param>
		/// <param name="bisDatum">
		/// Leseobergrenze, evaluiert wird das Datumsfeld FaelligAm</param>
		/// <returns>Liste der abgerechneten Pauschalen</returns>
		/// <remarks>Die abgerechneten Pauschalen werden ohne die zugehörigen Pauschalendaten 
		/// gelesen; so können auch Pauschalen mit inzwischen gelöschtem Pauschalensatz ausgelesen werden.
		/// </remarks>
		public static List<T> LoadAbgerechnetePauschalen<T>(VallaliaDbConnection vorg, IEnumerable<string> adresscodes, DateTime vonDatum, DateTime bisDatum) where T : AbgerechnetePauschaleBase, new()
		{
			string where = "SELECT " + FieldClip + " FROM AbgerechnetePauschalen WHERE ";

			// On SQL Server the Position column is written in brackets; at this point the text
			// holds only the select list and table name.
			if (vorg.ServerType == ServerTypes.Mssql) { where = where.Replace("Position", "[Position]"); }

			if(adresscodes != null)
			{
				List<string> adrList = new List<string>(adresscodes);
				// An empty list adds no address condition, the same as null.
				if (adrList.Count > 0)
				{
					if(vorg.ServerType == ServerTypes.PgSql)
					{
						// On PostgreSQL both the column and the codes are lowercased, so codes
						// match regardless of case.
						adrList = adrList.ConvertAll(ac=>ac.ToLower());
						where += "LOWER(Adresscode) IN (";
					}
					else
					{
						where += "Adresscode IN (";
					}
					where += VallaliaDbUtils.JoinCollection(adrList, vorg.ServerType) + ") AND ";
				}
			}
			var parms = new ArrayList();

			// DateTime.MinValue means no lower bound; each bound adds its clause and its value
			// together, so @Von precedes @Bis in both.
			if (vonDatum > DateTime.MinValue)
			{
				where += "FaelligAm >= @Von AND ";
				parms.Add(vonDatum.Date);
			}
			// MaxValue is excluded because adding a day to its date would overflow.
			if (bisDatum > DateTime.MinValue && bisDatum < DateTime.MaxValue)
			{
				where += "FaelligAm <= @Bis AND ";
				// The bound covers the whole day: a bisDatum at 14:00 on any day becomes 23:59:59
				// of that same day.
				parms.Add(bisDatum.Date.AddDays(1).AddSeconds(-1));
			}
			where = Common.Strings.CutWhereAnd(where);
			var result = new List<T>();
			// Each row becomes a new T filled by LoadFromReader; the reader is disposed after the
			// loop.
			using (var reader = VallaliaDataConnector.ExecuteReader(vorg, where, parms.ToArray()))
			{
				while(reader.Read())
				{
					var item = new T();
					LoadFromReader(item, reader);
					result.Add(item);
				}
			}
			return result;
		}

		/// <summary>
		/// Matches only entries whose period is exactly the calendar year, 1 January to 31 December
		/// of jahr; the inner join drops rows without a matching Pauschale. As an iterator, it runs
		/// no query until enumeration starts and keeps the command and reader open until
		/// enumeration ends or is disposed.
		/// </summary>
		public static IEnumerable<T> LoadAbgerechneteJahresPauschalen<T>(VallaliaDbConnection vorg, int jahr) where T : AbgerechnetePauschale, new()
		{
			string selList = String.Join(", ", APFieldList.Select(x => "A."+x));
			// Here Position is bracketed for both SQL Server and Access.
			if (vorg.ServerType == ServerTypes.Mssql || vorg.ServerType == ServerTypes.Access) { selList = selList.Replace("Position", "[Position]"); }
			// The Pauschale columns follow the billed ones, so they start at reader index
			// APFieldList.Length, which is 17.
			string selList2 = String.Join(", ", Stamm.Kanzlei.PauschalenManager.FieldList.Select(x => "B."+x));
			string where = 
@"SELECT " + selList + ", " + selList2 + @" 
FROM AbgerechnetePauschalen A 
	INNER JOIN Pauschale B ON A.PauschaleID = B.ID
WHERE 
	A.DatumVon = @dv
	AND A.DatumBis = @db";
			using(var cmd = vorg.CreateCommand(where, CommandType.Text))
			{
				cmd.AddParameter(DbType.DateTime, "@dv", ParameterDirection.Input).Value = new DateTime(jahr, 1, 1);
				cmd.AddParameter(DbType.DateTime, "@db", ParameterDirection.Input).Value = new DateTime(jahr, 12, 31);

				// SequentialAccess needs columns read in ascending order: LoadFromReader reads 0
				// to 16 before the Pauschale fields from index 17.
				using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
				{
					while (reader.Read())
					{
						var item = new T();
						LoadFromReader(item, reader);
						Stamm.Kanzlei.PauschalenManager.LoadFromReader(reader, item.Pauschale, APFieldList.Length);
						yield return item;
					}
				}
			}
		}

		/// <summary>
		/// Maps by position; some columns feed differently named properties, such as Firma to
		/// FirmenNr and RechnungsNr to Rechnungsnummer.
		/// </summary>
		private static void LoadFromReader(AbgerechnetePauschaleBase item, System.Data.Common.DbDataReader reader)
		{
			item.Id = VallaliaSQLValues.GetInt(reader, 0);
			item.PauschaleId = VallaliaSQLValues.GetInt(reader, 1);
			item.AbgerechnetAm = VallaliaSQLValues.GetDateTime(reader, 2);
			item.AbgerechnetVon = VallaliaSQLValues.GetInt(reader, 3);
			item.Rechnungsnummer = VallaliaSQLValues.GetInt(reader, 4);
			item.FirmenNr = VallaliaSQLValues.GetInt(reader, 5);
			item.Position = VallaliaSQLValues.GetInt(reader, 6);
			item.Von = VallaliaSQLValues.GetDateTime(reader, 7);
			item.Bis = VallaliaSQLValues.GetDateTime(reader, 8);
			// The Abschlag column sets IsVorschuss.
			item.IsVorschuss = VallaliaSQLValues.GetBoolean(reader, 9);
			// The AbschlagRechnung column sets SchlussRechnungNr.
			item.SchlussRechnungNr = VallaliaSQLValues.GetInt(reader, 10);
			item.Betrag = VallaliaSQLValues.GetDecimal(reader, 11);
			item.ArtikelNr = VallaliaSQLValues.GetString(reader, 12);
			item.Adresscode = VallaliaSQLValues.GetString(reader, 13);
			item.Auftragscode = VallaliaSQLValues.GetString(reader, 14);
			item.FaelligAm = VallaliaSQLValues.GetDateTime(reader, 15);
			item.Umlage = VallaliaSQLValues.GetDecimal(reader, 16);
		}

		#endregion 
	}
}
