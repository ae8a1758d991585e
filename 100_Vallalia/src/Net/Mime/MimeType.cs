using System;
using System.Diagnostics;
using Vallalia.Win32;
using Microsoft.Win32;

namespace Vallalia.Net.Mime
{
    /// <summary>
    /// Instances are built only inside this assembly. CLSID may be Guid.Empty and Extension may be
    /// null when the registry does not supply them.
    /// </summary>
    [DebuggerDisplay("{ContentType} {Extension} {CLSID}")]
    [Serializable]
    public class MimeType
    {
        internal MimeType(string contentType, Guid clsid, string extension)
        {
            // ContentType is never null or empty, because construction rejects such values.
            if (String.IsNullOrEmpty(contentType))
                throw new ArgumentException("Kein Content Type angegeben.", "contentType");

            ContentType = contentType;
            CLSID = clsid;
            Extension = extension;
        }

        /// <summary>
        ///  Der Mime Content-Type
        /// </summary>
        public String ContentType { get; private set; }
        
        /// <summary>
        /// Die CLSID des Handlers
        /// </summary>
        public Guid CLSID { get; private set; }

        /// <summary>
        /// Die Dateierweiterung, z.B. .txt oder .doc
        /// </summary>
        public String Extension { get; private set; }
    }
}
