using System;
using System.Collections.Generic;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The client's scanners.
    /// </summary>
    [Serializable]
    public class DsScannerSourcesReply : VirtualChannelReplyMessage
    {
        public DsScannerSourcesReply(Int32 requestId) : base(requestId)
        {
            this.Sources = new List<ScannerSource>();
        }

        public List<ScannerSource> Sources { get; private set; }

        public void AddSource(ScannerSource source)
        {
            this.Sources.Add(source);
        }
    }
}
