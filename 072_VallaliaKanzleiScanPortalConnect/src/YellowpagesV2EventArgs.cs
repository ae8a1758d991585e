/*
 * Event argument types for YellowpagesV2: one carries the connection id of a completed start, the
 * other the error text of a failed request.
 */
using System;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    public class RInetdEventArgs : EventArgs
    {
        public RInetdEventArgs(string rinetdConnectionId)
        {
            RinetdConnectionId = rinetdConnectionId;
        }

        public string RinetdConnectionId { get; }
    }

    public class RInetdErrorEventArgs : EventArgs
    {
        public RInetdErrorEventArgs(string errMsg)
        {
            Error = errMsg;
        }

        public string Error { get; }
    }
}
