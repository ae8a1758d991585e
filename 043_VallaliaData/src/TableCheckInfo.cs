using System;

namespace Vallalia.Data
{
	/// <summary>
	/// One check of a table's structure made on a connection: the table and the version it was
	/// checked against. Two checks are the same when both match, so a connection checks each table
	/// once per version.
	/// </summary>
	internal sealed class TableCheckInfo : IEquatable<TableCheckInfo>
	{
		public TableCheckInfo(string tableName, int version)
		{
			TableName = tableName;
			Version = version;
		}

		public string TableName { get; }

		public int Version { get; }

		public bool Equals(TableCheckInfo other)
		{
			return other != null && Version == other.Version && string.Equals(TableName, other.TableName, StringComparison.OrdinalIgnoreCase);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TableCheckInfo);
		}

		public override int GetHashCode()
		{
			return (TableName == null ? 0 : TableName.ToUpperInvariant().GetHashCode()) ^ Version;
		}
	}
}
