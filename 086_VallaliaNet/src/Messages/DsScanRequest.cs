using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Starts a scan on one of the client's scanners with the settings the source carries.
    /// </summary>
    [Serializable]
    public class DsScanRequest : VirtualChannelRequestMessage
    {
        public DsScanRequest(ScannerSource source)
        {
            this.Source = source;
        }

        public ScannerSource Source { get; private set; }
    }
}
