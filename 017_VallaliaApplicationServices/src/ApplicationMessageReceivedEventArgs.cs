/*
 * Carries one ApplicationMessage as event data, fixed at construction and exposed read-only
 * through Message.
 */
using System;

namespace Vallalia.ApplicationServices
{
    [Serializable]
    public class ApplicationMessageReceivedEventArgs : EventArgs
    {
        private readonly ApplicationMessage message;

        public ApplicationMessageReceivedEventArgs(ApplicationMessage message)
        {
            this.message = message;
        }

        public ApplicationMessage Message
        {
            get { return this.message; }
        }
    }

}
