/*
 * Caches customer-info definitions per database so that each one is loaded once and then reused,
 * keyed by the connection string. All access goes through one static instance and locks on it.
 * Clear empties both dictionaries, so the next GetDefinition call reloads from the database.
 */
using Vallalia.Data;
using System;
using System.Collections.Generic;
namespace Vallalia.Kanzlei
{
	public class KundenInfoCache
	{
		class DbKey : IEquatable<DbKey>
		{
			readonly string connectionString;
			readonly int hashCode;

			internal DbKey(VallaliaDbConnection adr)
			{
				// Lower-casing makes connection strings that differ only in letter case share one
				// cache entry.
				connectionString = adr.ConnectionString.ToLower();
				// The hash is computed once from the same lower-cased string that Equals compares,
				// so the two stay consistent.
				hashCode = connectionString.GetHashCode();
			}

			public override int GetHashCode()
			{
				return hashCode;
			}

			public bool Equals(DbKey other)
			{
				return connectionString.Equals(other.connectionString);
			}
		}

		static readonly KundenInfoCache instance = new KundenInfoCache();

		readonly Dictionary<DbKey, KundenInfoDefinition> definitions;
		readonly Dictionary<DbKey, Dictionary<string, Dictionary<int, KundenInfoWert>>> values;

		KundenInfoCache()
		{
			definitions = new Dictionary<DbKey, KundenInfoDefinition>();
			values = new Dictionary<DbKey, Dictionary<string, Dictionary<int, KundenInfoWert>>>();
		}

		public static KundenInfoDefinition GetDefinition(VallaliaDbConnection adr)
		{
			lock (instance)
			{
				DbKey key = new DbKey(adr);
				// On a miss, LoadFrom runs inside the lock, so concurrent callers for the same
				// database wait for that load instead of loading twice.
				if (!instance.definitions.TryGetValue(key, out KundenInfoDefinition def))
				{
					def = KundenInfoDefinition.LoadFrom(adr);
					instance.definitions[key] = def;
				}

				return def;
			}
		}

		public static void Clear()
		{
			lock (instance)
			{
				instance.definitions.Clear();
				instance.values.Clear();
			}
		}
	}
}
