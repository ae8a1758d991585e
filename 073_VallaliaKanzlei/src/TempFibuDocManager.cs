using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// The temporary store of the text files extracted from Fibu documents (table tmp.fibudoc), per company identifier,
	/// with their full-text vector for the rank search by amount and purpose of payment. Written from its
	/// caller (073 IndexingServiceComClient); only the members it calls.
	/// </summary>
	internal class TempFibuDocManager : MainManager
	{
		// guess: table and column names; the text search configuration 'german'
		private const string CreateTableSql = "CREATE SCHEMA IF NOT EXISTS tmp; CREATE TABLE IF NOT EXISTS tmp.fibudoc ("
			+ "mandkennung uuid NOT NULL, filename text NOT NULL, filetimestamp timestamp NOT NULL, "
			+ "erstelltam timestamp NOT NULL, content text, dokvector tsvector, PRIMARY KEY (mandkennung, filename))";

		private bool tableChecked;

		internal TempFibuDocManager(string laufwerk)
			: base(laufwerk)
		{
		}

		/// <summary>
		/// Stores the text file <paramref name="fileName"/> under its name for the company, replacing an earlier entry.
		/// </summary>
		internal void AddOrUpdateFile(Guid mandKennung, string fileName)
		{
			string content = File.ReadAllText(fileName, Encoding.Default);
			DateTime timeStamp = File.GetLastWriteTime(fileName);
			string name = Path.GetFileName(fileName);
			EnsureTable();
			using (DbCommand command = CreateCommand("DELETE FROM tmp.fibudoc WHERE mandkennung = @mk AND filename = @filename; "
				+ "INSERT INTO tmp.fibudoc (mandkennung, filename, filetimestamp, erstelltam, content, dokvector) "
				+ "VALUES (@mk, @filename, @filetimestamp, @erstelltam, @content, to_tsvector('german', @content))"))
			{
				AddParameter(command, "@mk", DbType.Guid, mandKennung);
				AddParameter(command, "@filename", DbType.String, name);
				AddParameter(command, "@filetimestamp", DbType.DateTime, timeStamp);
				AddParameter(command, "@erstelltam", DbType.DateTime, DateTime.Now);
				AddParameter(command, "@content", DbType.String, content);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The files stored for the company, with the timestamps they had when stored.
		/// </summary>
		internal IEnumerable<TempFibuDoc> EnumerateTempFibuDocs(Guid mandKennung)
		{
			EnsureTable();
			var docs = new List<TempFibuDoc>();
			using (DbCommand command = CreateCommand("SELECT filename, filetimestamp FROM tmp.fibudoc WHERE mandkennung = @mk ORDER BY filename"))
			{
				AddParameter(command, "@mk", DbType.Guid, mandKennung);
				using (DbDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
						docs.Add(new TempFibuDoc { FileName = reader.GetString(0), FileTimeStamp = reader.GetDateTime(1) });
				}
			}
			return docs;
		}

		/// <summary>
		/// Removes all files of the company; returns how many.
		/// </summary>
		internal int RemoveMandDocs(Guid mandKennung)
		{
			EnsureTable();
			using (DbCommand command = CreateCommand("DELETE FROM tmp.fibudoc WHERE mandkennung = @mk"))
			{
				AddParameter(command, "@mk", DbType.Guid, mandKennung);
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Removes the named files of the company; returns how many.
		/// </summary>
		internal int RemoveMandDocs(Guid mandKennung, List<string> fileNames)
		{
			EnsureTable();
			int count = 0;
			using (DbCommand command = CreateCommand("DELETE FROM tmp.fibudoc WHERE mandkennung = @mk AND filename = @filename"))
			{
				AddParameter(command, "@mk", DbType.Guid, mandKennung);
				DbParameter name = AddParameter(command, "@filename", DbType.String, null);
				foreach (string fileName in fileNames)
				{
					name.Value = fileName;
					count += command.ExecuteNonQuery();
				}
			}
			return count;
		}

		/// <summary>
		/// Removes the files stored more than <paramref name="maxAgeInDays"/> days ago, of all companies; returns how many.
		/// </summary>
		internal int DeleteOldDocs(int maxAgeInDays)
		{
			EnsureTable();
			using (DbCommand command = CreateCommand("DELETE FROM tmp.fibudoc WHERE erstelltam < @grenze"))
			{
				AddParameter(command, "@grenze", DbType.DateTime, DateTime.Now.AddDays(-maxAgeInDays));
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// For each file of the company, the rank of its text for each purpose of payment (any of its words) and whether
		/// the amount of the same index stands in it; only files with a hit, each analyzed.
		/// </summary>
		internal List<IFibuFindResult> GetRank(Guid mandKennung, string[] verwendungszweck, decimal[] betrag)
		{
			EnsureTable();
			CultureInfo de = CultureInfo.GetCultureInfo("de-DE");
			var results = new Dictionary<string, FibuFindResult>(StringComparer.Ordinal);
			var hits = new HashSet<string>(StringComparer.Ordinal);
			var order = new List<string>();
			using (DbCommand command = CreateCommand("SELECT filename, "
				+ "ts_rank(dokvector, replace(plainto_tsquery('german', @text)::text, '&', '|')::tsquery), "
				+ "(strpos(content, @betrag1) > 0 OR strpos(content, @betrag2) > 0) "
				+ "FROM tmp.fibudoc WHERE mandkennung = @mk ORDER BY filename"))
			{
				AddParameter(command, "@mk", DbType.Guid, mandKennung);
				DbParameter text = AddParameter(command, "@text", DbType.String, null);
				DbParameter betrag1 = AddParameter(command, "@betrag1", DbType.String, null);
				DbParameter betrag2 = AddParameter(command, "@betrag2", DbType.String, null);
				for (int i = 0; i < verwendungszweck.Length; i++)
				{
					text.Value = verwendungszweck[i] ?? String.Empty;
					if (betrag != null && i < betrag.Length)
					{
						// The amount as written in German documents, with and without thousands separators.
						decimal value = Math.Abs(betrag[i]);
						betrag1.Value = value.ToString("N2", de);
						betrag2.Value = value.ToString("F2", de);
					}
					else
					{
						betrag1.Value = DBNull.Value;
						betrag2.Value = DBNull.Value;
					}
					using (DbDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							string fileName = reader.GetString(0);
							if (!results.TryGetValue(fileName, out FibuFindResult result))
							{
								result = new FibuFindResult(fileName, verwendungszweck.Length);
								results.Add(fileName, result);
								order.Add(fileName);
							}
							float rank = reader.IsDBNull(1) ? 0f : Convert.ToSingle(reader.GetValue(1));
							bool found = !reader.IsDBNull(2) && reader.GetBoolean(2);
							result.SetRank(i, rank);
							result.SetBetragFound(i, found);
							if (rank > 0 || found)
								hits.Add(fileName);
						}
					}
				}
			}
			var list = new List<IFibuFindResult>(hits.Count);
			foreach (string fileName in order)
			{
				if (!hits.Contains(fileName))
					continue;
				FibuFindResult result = results[fileName];
				result.Analyze();
				list.Add(result);
			}
			return list;
		}

		private void EnsureTable()
		{
			if (tableChecked)
				return;
			using (DbCommand command = CreateCommand(CreateTableSql))
				command.ExecuteNonQuery();
			tableChecked = true;
		}

		private static DbParameter AddParameter(DbCommand command, string name, DbType type, object value)
		{
			DbParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.DbType = type;
			parameter.Direction = ParameterDirection.Input;
			parameter.Value = value ?? DBNull.Value;
			command.Parameters.Add(parameter);
			return parameter;
		}

		protected override void InitializeInsertCommand(DbCommand command)
		{
			throw new NotSupportedException();
		}

		protected override void InitializeUpdateCommand(DbCommand command)
		{
			throw new NotSupportedException();
		}

		protected override void InitializeDeleteCommand(DbCommand command)
		{
			throw new NotSupportedException();
		}
	}
}
