/*
 * Exception type for TWAIN failures, with the standard constructors, including the one that
 * deserializes a serialized exception.
 */
using System;
using System.Runtime.Serialization;

namespace Vallalia.Kanzlei.Scan.Twain {
    [Serializable]
    internal class TwainException : Exception {
        public TwainException() : base() {
        }
        public TwainException(string message) : base(message) {
        }
        public TwainException(string message, Exception inner) : base(message, inner) {
        }
        protected TwainException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
