using System;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// An exception in the context of SEPA communication
    /// </summary>
    public class SepaException : Exception
    {
        /// <param name="message">An error message</param>
        public SepaException(string message) : base(message)
        {
        }
        /// <param name="message">An error</param>
        /// <param name="innerException">An inner exception (if nor null)</param>
        public SepaException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
