using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The remote-desktop client's machine, as the client reports it.
    /// </summary>
    [Serializable]
    public class ClientInfo
    {
        public ClientInfo()
        {
            this.MachineName = Environment.MachineName;
            this.UserName = Environment.UserName;
            this.OSVersion = Environment.OSVersion.VersionString;
        }

        public String MachineName { get; private set; }
        public String UserName { get; private set; }
        public String OSVersion { get; private set; }
    }
}
