/*
 * Mutable holder pairing a database's full name with a server name and a database name on that
 * server. All three are set by the constructor and can be changed afterwards.
 */
namespace Vallalia.Data
{
	internal class RemotingInfo
	{
		internal RemotingInfo(string fullDbName, string serverName, string serverDbName)
		{
			this.fullDbName = fullDbName;
			this.serverName = serverName;
			this.serverDbName = serverDbName;
		}

		public string ServerDbName { get { return serverDbName; } set { serverDbName = value; } }
		public string ServerName { get { return serverName; } set { serverName = value; } }
		public string FullDbName { get { return fullDbName; } set { fullDbName = value; } }

		private string fullDbName;
		private string serverName;
		private string serverDbName;
	}
}
