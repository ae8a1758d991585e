/*
 * Event data for the connection helpers: one type carries the connection id returned by a start
 * request, the other an error message.
 */
using System;

namespace Vallalia.Portal.Connection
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
