using System;
using System.Runtime.Serialization;

namespace Vallalia {
    /// <summary>
    /// Die Angaben einer Konfigurationsdatei sind fehlerhaft.
    /// </summary>
    [Serializable]
    public class InvalidConfigurationException : Exception {
        public InvalidConfigurationException() {
        }

        public InvalidConfigurationException(string message) : base(message) {
        }

        public InvalidConfigurationException(string message, Exception innerException) : base(message, innerException) {
        }

        protected InvalidConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
