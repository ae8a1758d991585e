/*
 * Carries an exception across the channel; DirectCopyManager passes it to ExceptionHandler.Show
 * when one arrives as a reply.
 */
using System;

namespace Vallalia.DirectCopy.Messages {
    [Serializable()]
    public class ErrorMessage : VirtualChannelMessage {
        private Exception exception;

        public ErrorMessage(Exception exception) {
            this.exception = exception;
        }

        public Exception Exception {
            get { return exception; }
        }
    }
}
