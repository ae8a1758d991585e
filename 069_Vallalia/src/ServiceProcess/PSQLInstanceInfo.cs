using System;
using System.Diagnostics;

namespace Vallalia.ServiceProcess
{
    /// <summary>
    /// The PostgreSQL instance (host without port, port) that a <see cref="PSQLDatabaseInfo"/> belongs to.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Host}:{Port}")]
    public class PSQLInstanceInfo : IPSQLInstanceKey
    {
        public PSQLInstanceInfo(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; private set; }

        public int Port { get; private set; }
    }
}
