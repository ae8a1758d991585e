/*
 * Serializable broadcast message with no fields beyond the base id and creation time.
 */
using System;

namespace Vallalia.Security
{
    [Serializable]
    public sealed class RefreshCacheMessage : Vallalia.Messaging.BroadcastMessage
    {
        public RefreshCacheMessage()
            : base()
        {
        }
    }
}
