using System;
using System.Runtime.Serialization;

namespace Vallalia
{
    /// <summary>
    /// Ein gesuchtes Objekt (Datensatz) ist nicht vorhanden.
    /// </summary>
    [Serializable]
    public class ObjectNotFoundException : Exception
    {
        public ObjectNotFoundException()
        {
        }

        public ObjectNotFoundException(string message)
            : base(message)
        {
        }

        public ObjectNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Das Objekt des Typs <paramref name="type"/> mit der Id <paramref name="id"/> ist nicht vorhanden.
        /// </summary>
        public ObjectNotFoundException(Type type, long id)
            : base((type == null ? "Objekt" : type.Name) + " mit der Id " + id + " ist nicht vorhanden.")
        {
        }

        protected ObjectNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
