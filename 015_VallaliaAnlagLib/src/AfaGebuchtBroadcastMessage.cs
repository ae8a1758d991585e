using System;
using Vallalia.Messaging;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Mit dieser Broadcast - Nachricht wird mitgeteilt, dass Abschreibungen gebucht wurden.
    /// </summary>
    [Serializable]
    public class AfaGebuchtBroadcastMessage : BroadcastMessage
    {
        /// <summary>
        /// Carries only the MandantId, so receivers must reload whatever data they need for that
        /// client.
        /// </summary>
        private long mandantId;

        public AfaGebuchtBroadcastMessage(long mandantId)
        {
            this.mandantId = mandantId;
        }

        public long MandantId
        {
            get { return mandantId; }
            set { mandantId = value; }
        }
    }
}
