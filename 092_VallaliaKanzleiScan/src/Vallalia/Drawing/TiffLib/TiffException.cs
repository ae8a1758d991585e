/*
 * A sealed exception type whose constructors pass a message, an inner exception or serialization
 * data straight to the base Exception, adding no state of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Vallalia.Drawing.TiffLib
{
    /// <summary>
    /// The attribute works with the private serialization constructor below; a private one is
    /// enough because the class is sealed.
    /// </summary>
    [Serializable]
    public sealed class TiffException : Exception
    {
        public TiffException()
            : base()
        {
        }

        /// <summary>
        /// BMTIF exception
        /// </summary>
        public TiffException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// BMTIF exception
        /// </summary>
        public TiffException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// BMTIF exception
        /// </summary>
        private TiffException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
