/*
 * Sealed exception type that carries only a message and, optionally, a wrapped cause.
 */
using System;

namespace Vallalia.Fibu.Payments.Sepa
{
    [Serializable]
    public sealed class SepaPaymentException : Exception
    {
        public SepaPaymentException(string message) : base(message) { }
        /// <summary>
        /// The wrapped failure stays reachable as InnerException, stack trace included.
        /// </summary>
        public SepaPaymentException(string message, Exception innerException) : base(message, innerException) { }
    }
}
