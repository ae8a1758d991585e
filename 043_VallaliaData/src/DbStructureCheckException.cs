/*
 * Exception that records which database (a VallaliaDbTypEnum value) a structure check concerns.
 * That value survives binary serialization: GetObjectData stores it as a byte under the field's
 * name, and the serialization constructor casts it back.
 */
using System;
using System.Runtime.Serialization;

namespace Vallalia.Data
{
    [Serializable]
    public class DbStructureCheckException : ApplicationException
    {
        private readonly VallaliaDbTypEnum datenbank;

        internal DbStructureCheckException(VallaliaDbTypEnum datenbank) : this(datenbank, null, null) { }

        internal DbStructureCheckException(VallaliaDbTypEnum datenbank, string message) : this(datenbank, message, null) { }

        internal DbStructureCheckException(VallaliaDbTypEnum datenbank, string message, Exception innerException) : base(message, innerException)
        {
            this.datenbank = datenbank;
        }

        protected DbStructureCheckException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key and the byte type must match what GetObjectData writes, or deserialization
            // fails here.
            this.datenbank = (VallaliaDbTypEnum)info.GetByte(nameof(datenbank));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(datenbank), (byte)this.datenbank);
        }

        public VallaliaDbTypEnum Datenbank => this.datenbank;
    }
}
