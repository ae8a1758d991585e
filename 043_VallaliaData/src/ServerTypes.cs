namespace Vallalia.Data
{
	/// <summary>
	/// The kind of database server behind a connection.
	/// </summary>
	public enum ServerTypes
	{
		None = 0,
		Access = 1,
		MSSQL = 2,
		MySQL = 3,
		PostgreSQL = 4,
		Firebird = 5,
		// guess: appended for 073 BescheidManager (another version's remote Postbuch on DB2); literals get the standard quoting
		IbmDb2 = 6,
		// Another version's name
		SqlServer = MSSQL,
		MicrosoftAccess = Access,
		Mssql = MSSQL,
		PgSql = PostgreSQL,
	}
}
