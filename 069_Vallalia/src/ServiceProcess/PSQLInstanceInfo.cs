using System;
using System.Diagnostics;

namespace Vallalia.ServiceProcess
{
    /// <summary>
    /// Die PostgreSQL-Instanz (Host ohne Port, Port), zu der ein <see cref="PSQLDatabaseInfo"/> gehört.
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
