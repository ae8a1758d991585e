/*
 * Declares a serializable internal exception whose constructors pass a message, and optionally an
 * inner exception, straight to Exception.
 */
namespace Vallalia.Fibu.Payments.UI.Services
{
    using System;

    [Serializable]
    internal class SepaPaymentException : Exception
    {
        public SepaPaymentException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException, so its details stay reachable.
        /// </summary>
        public SepaPaymentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
