/*
 * Exception the reporting code throws for its own errors and uses to wrap other failures, keeping
 * the original as the inner exception.
 */
using System;

namespace Vallalia.Common.Reporting
{
    [Serializable]
    public class ReportingException : Exception
    {
        public ReportingException(string message)
            : base(message)
        {
        }

        public ReportingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
