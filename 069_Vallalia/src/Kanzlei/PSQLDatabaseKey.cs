using System;
using Vallalia.ServiceProcess;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// Names one database of a PostgreSQL instance (host without port, port, database) in the calls of
	/// IIndexingServiceManager.
	/// </summary>
	[Serializable]
	public class PSQLDatabaseKey : IPSQLInstanceKey {
		public PSQLDatabaseKey(string host, int port, string database) {
			Host = host;
			Port = port;
			Database = database;
		}

		public string Host { get; private set; }
		public int Port { get; private set; }
		public string Database { get; private set; }
	}
}
