/*
 * An exception type that carries a message and optional inner exception, and supports runtime
 * serialization through its attribute and protected constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class DokumentAlreadyCheckedOutException : Exception
    {
        public DokumentAlreadyCheckedOutException(string message) : base(message)
        {
        }

        public DokumentAlreadyCheckedOutException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Runtime serialization calls this to rebuild the exception, passing the stored data to
        /// the base Exception.
        /// </summary>
        protected DokumentAlreadyCheckedOutException(SerializationInfo info, StreamingContext context) : base(info,
            context)
        {
        }
    }
}
