/*
 * Declares the exceptions InvalidProgTimerRegistryDataException and ProgTimerDeadException, used
 * for ProgTimer registry data and ProgTimer failures. Their constructors are internal or protected
 * internal, so code outside this assembly can catch these exceptions but cannot create them
 * directly.
 */
using System;
using System.Data.SqlTypes;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Exception, die bei ungültigen Registry-Daten geworfen wird.
    /// </summary>
    public class InvalidProgTimerRegistryDataException : Exception
    {
        /// <summary>
        /// Carries only a message; the overload below also keeps the exception that caused the
        /// failure as InnerException.
        /// </summary>
        internal InvalidProgTimerRegistryDataException(string message) : base(message)
        {
        }
        
        internal InvalidProgTimerRegistryDataException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class ProgTimerDeadException : Exception
    {
		/// <summary>
		/// 
		/// </summary>
        internal ProgTimerDeadException()
        {
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="innerException"></param>
        internal ProgTimerDeadException(Win32Exception innerException)
            : base(string.Empty, innerException)
        {
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
        protected internal ProgTimerDeadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
