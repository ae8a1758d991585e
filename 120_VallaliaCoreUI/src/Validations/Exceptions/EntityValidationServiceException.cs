/*
 * Exception type with an optional message and inner cause, built only on the three standard
 * Exception constructors.
 */
using System;

namespace Vallalia.Core.UI.Validations.Exceptions
{
    public class EntityValidationServiceException : Exception
    {
        public EntityValidationServiceException()
        {
        }

        public EntityValidationServiceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Passing the caught exception as inner keeps it in InnerException, so its stack trace
        /// stays with the wrapper.
        /// </summary>
        public EntityValidationServiceException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
