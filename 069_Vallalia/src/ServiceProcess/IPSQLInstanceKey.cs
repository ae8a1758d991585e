/*
 * Identifies a database instance by a host and a separate port number.
 */
using Vallalia.Kanzlei;

namespace Vallalia.ServiceProcess {
	public interface IPSQLInstanceKey {
		string Host { get; } // ohne Port-Definition
		int Port { get; }
	}
}
