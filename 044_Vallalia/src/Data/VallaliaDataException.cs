using System;
using System.Runtime.Serialization;

namespace Vallalia.Data {
    /// <summary>
    /// Kapselt Fehler beim Datenzugriffsschicht.
    /// </summary>
    [Serializable]
    public class VallaliaDataException : Exception {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="message">Die Nachricht die ausgegeben wird.</param>
        public VallaliaDataException(string message)
            : base(message) {}

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="message">Die Nachricht die ausgegeben wird.</param>
        /// <param name="innerException">Die innere Exception.</param>
        public VallaliaDataException(string message, Exception innerException)
            : base(message, innerException) {
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public VallaliaDataException()
            : base()
        {

        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        protected VallaliaDataException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {

        }
    }
}
