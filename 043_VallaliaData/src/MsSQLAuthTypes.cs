namespace Vallalia.Data
{
	/// <summary>
	/// How a connection to a database server signs in.
	/// </summary>
	public enum MsSQLAuthTypes
	{
		/// <summary>User name and password.</summary>
		UserPassword = 0,
		/// <summary>The Windows account of the process.</summary>
		Integrated = 1,
		/// <summary>The Windows account of the process, as Integrated.</summary>
		Windows = Integrated,
	}
}
