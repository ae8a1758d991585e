using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Vallalia.Kanzlei
{
	/// <summary>Ermöglicht Verfahrensprogrammierern den Zugriff auf die Kundeninfos einer Adresse.</summary>
	/// <remarks>
	/// Über diese Klasse können die Kundeninfos einer einzelnen Adresse abgerufen werden.
	/// Zum Abruf der Kundeninfos mehrerer Adressen ist die Methode <see cref="LoadWerte"/> zu verwenden.
	/// </remarks>
	public class KundenInfo : IDisposable
	{
		private readonly VallaliaDbConnection adr;
		private readonly DbCommand cmd;
		private readonly DbParameter acParam;
		private readonly KundenInfoDefinition definition;

		/// <summary>Initialisiert eine neue Instanz der <see cref="KundenInfo"/>-Klasse.</summary>
		/// <param name="adr">Die Verbindung zur Kanzlei-Datenbank. Darf nicht <see langword="null"/> sein.</param>
		public KundenInfo(VallaliaDbConnection adr)
		{
			// The connection is kept only for the lifetime of this instance. The definition is
			// taken from the per-connection cache, so creating many instances on one database
			// loads the type definitions once.
			this.adr = adr;
			definition = KundenInfoCache.GetDefinition(adr);
			// The command and its single parameter are built once here and reused by every
			// LoadInfos call on this instance. Each call only overwrites the parameter value.
			cmd = adr.CreateCommand();
			cmd.CommandText = "SELECT TypID, Wert, LetzteAenderung FROM KundenInfo WHERE Adresscode = @Adresscode";
			acParam = cmd.CreateParameter();
			acParam.DbType = DbType.String;
			// Matches the 15-character width used for address codes in the parameter.
			acParam.Size = 15;
			acParam.Direction = ParameterDirection.Input;
			cmd.Parameters.Add(acParam);
		}

		/// <summary>Lädt eine Sammlung von Kundeninfo-Werten.</summary>
		/// <typeparam name="T">Legt den Typ der geladenen Werte. Muss von <see cref="KundenInfoWert"/> abgeleitet sein.</typeparam>
		/// <param name="adresscode">Der Adresscode, dessen Kundeninfos geladen werden sollen. Darf nicht <see langword="null"/> sein.</param>
		/// <returns>Eine Liste von Kundeninfo-Werten.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="adresscode"/> ist <see langword="null"/>.</exception>
		public KundenInfoWerte<T> LoadInfos<T>(string adresscode) where T : KundenInfoWert, new()
		{
			ArgChecker.CheckAdresscode(adresscode);

			KundenInfoWerte<T> result = new KundenInfoWerte<T>();
			// Because the parameter is shared, two calls on the same instance must not run at the
			// same time.
			acParam.Value = adresscode;
			using (DbDataReader rdr = cmd.ExecuteReader())
			{
				while (rdr.Read())
				{
					// Rows whose TypID has no entry in the cached definition are skipped silently,
					// so the result can hold fewer entries than the table.
					if (definition.TryGetTyp(VallaliaSQLValues.GetInt(rdr, 0), out KundenInfoType type))
					{
						T value = new T();

						// The address code is copied from the argument, not from the row, so it
						// keeps the caller's spelling.
						value.Adresscode = adresscode;
						value.KundeninfoTyp = type;
						value.Value = VallaliaSQLValues.GetString(rdr, 1);

						result.Add(value);
					}
				}
			}

			return result;
		}

		/// <summary>Gibt die von der Instanz verwendeten Ressourcen frei.</summary>
		/// <param name="disposing"><see langword="true" />, um sowohl verwaltete als auch nicht verwaltete Ressourcen freizugeben; 
		/// <see langword="false" />, um nur nicht verwaltete Ressourcen freizugeben.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (cmd != null)
				{
					cmd.Dispose();
				}
			}

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gibt alle von dieser Instanz verwendeten Ressourcen frei.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Lädt die Definition der Kundeninfos aus der Datenbank.
		/// </summary>
		/// <param name="adr">Die Datenbank, aus der die Kundeninfo-Definition geladen werden soll.</param>
		/// <returns>Die Kundeninfo-Definition aus der angegebenen Datenbank.</returns>
		public static KundenInfoDefinition LoadDefinition(VallaliaDbConnection adr)
		{
			return KundenInfoCache.GetDefinition(adr);
		}

		/// <summary>
		/// Lädt die Kundeninfos einer Sammlung von Adresscodes.
		/// </summary>
		/// <param name="adr">Die Verbindung zur Datenbank. Darf nicht null sein.</param>
		/// <param name="adresscodes">Die Adresscodes, deren Kundeninfos geladen werden sollen. Darf nicht null sein.</param>
		/// <returns>Ein <see cref="Dictionary{TKey,TValue}"/>, in die die geladenen Kundeninfo-Mengen abgelegt sind. 
		/// Der Schlüssel in diesem Dictionary ist der Adresscode. Der Wert ist eine Sammlung von <see cref="KundenInfoDisplayItem"/>-Objekten.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="adr"/> ist <see langword="null"/>.
		/// -oder- 
		/// <paramref name="adresscodes"/> ist <see langword="null"/>.
		/// </exception>
		public static Dictionary<string, KundenInfoWerte> LoadWerte(VallaliaDbConnection adr, IEnumerable<string> adresscodes)
		{
			if (adr == null)
			{
				throw new ArgumentNullException(nameof(adr));
			}
			if (adresscodes == null)
			{
				throw new ArgumentNullException(nameof(adresscodes));
			}

			// Keys ignore case, so a caller can look up "ab12" even when the row returned "AB12".
			Dictionary<string, KundenInfoWerte> result = new Dictionary<string, KundenInfoWerte>(StringComparer.OrdinalIgnoreCase);
			// The sequence is copied once so it is enumerated only a single time. On PostgreSQL it
			// can then be replaced by a lowercased copy.
			List<string> adrcodeList = new List<string>(adresscodes);

			// An empty list returns an empty dictionary without querying, since "IN ()" is not
			// valid SQL.
			if (adrcodeList.Count == 0)
			{
				return result;
			}

			string sql = "SELECT Adresscode, TypID, Wert, LetzteAenderung FROM KundenInfo WHERE ";
			if (adr.ServerType == ServerTypes.PostgreSQL)
			{
				// On PostgreSQL both sides are lowercased so the match ignores case. For example,
				// "AB12" and "ab12" both become "ab12".
				adrcodeList = adrcodeList.ConvertAll(s => s.ToLower());
				sql += " LOWER(Adresscode) IN (";
			}
			else
			{
				sql += "Adresscode IN (";
			}

			// The code values are embedded as literals in the SQL text rather than passed as
			// parameters.
			sql += VallaliaDbUtils.JoinCollection(adrcodeList, ServerTypes.Firebird) + ")";

			KundenInfoDefinition definition = KundenInfoCache.GetDefinition(adr);

			using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(adr, sql))
			{
				while (rdr.Read())
				{
					int typIndex = VallaliaSQLValues.GetInt(rdr, 1);
					// Rows with a type unknown to the cached definition are dropped, as in
					// LoadInfos.
					if (definition.TryGetTyp(typIndex, out KundenInfoType tp))
					{
						string adc = VallaliaSQLValues.GetString(rdr, 0);

						// Rows are grouped per address. Addresses without any known info get no
						// entry at all, rather than an empty collection.
						if (!result.TryGetValue(adc, out KundenInfoWerte values))
						{
							values = new KundenInfoWerte();
							result[adc] = values;
						}

						KundenInfoDisplayItem item = new KundenInfoDisplayItem
						{
							Adresscode = adc,
							KundeninfoTyp = tp,
							Value = VallaliaSQLValues.GetString(rdr, 2)
						};

						values.Add(item);
					}
				}
			}

			return result;
		}
	}
}
