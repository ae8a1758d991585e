/*
 * Carries one file's metadata (existence, size, attributes, timestamps and any error from reading
 * them) as a serializable service response that can cross a remoting boundary. The serialization
 * constructor and GetObjectData read and write the same eight keys on top of the base class's
 * data, so renaming a key in one requires renaming it in the other.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using Vallalia.Kanzlei.Remoting;

namespace Vallalia.IO {
    [Serializable]
    [DebuggerDisplay("{FileName}")]
    public class RemoteFileInfo : SerializedServiceResponse {
        /// <summary>
        /// Only FileName is set here; the other properties keep their defaults (false, 0,
        /// DateTime.MinValue, null) until a caller fills them.
        /// </summary>
        public RemoteFileInfo(string fileName) {
            FileName = fileName;
        }

        /// <summary>
        /// Base state is restored first; the enum and exception values are read through GetValue
        /// rather than typed getters.
        /// </summary>
        protected RemoteFileInfo(SerializationInfo info, StreamingContext context) : base(info, context) {
            FileName = info.GetString("fileName");
            Exists = info.GetBoolean("exists");
            Length = info.GetInt64("length");
            Attributes = GetValue<FileAttributes>(info, "attributes");
            CreationTime = info.GetDateTime("creationTime");
            LastAccessTime = info.GetDateTime("lastAccessTime");
            LastWriteTime = info.GetDateTime("lastWriteTime");
            AccessError = GetValue<Exception>(info, "accessError");
        }

        public string FileName { get; private set; }
        public bool Exists { get; set; }
        public long Length { get; set; }
        public FileAttributes Attributes { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastAccessTime { get; set; }
        public DateTime LastWriteTime { get; set; }
        public Exception AccessError { get; set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("fileName", FileName);
            info.AddValue("exists", Exists);
            info.AddValue("length", Length);
            info.AddValue("attributes", Attributes);
            info.AddValue("creationTime", CreationTime);
            info.AddValue("lastAccessTime", LastAccessTime);
            info.AddValue("lastWriteTime", LastWriteTime);
            info.AddValue("accessError", AccessError);
        }

        public override string ToString() {
            return FileName;
        }
    }
}
