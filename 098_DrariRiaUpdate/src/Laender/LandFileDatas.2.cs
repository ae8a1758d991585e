using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DrariRia.Update.Laender
{
    /// <summary>
    /// Klasse zum Zugriff auf die aus der Datei gelesenen Länderdaten mit Landesname als (Sortierungs)Schlüssel.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LandFileDatas
    {
        /// <summary>
        /// The key is the country name, and lookups ignore case.
        /// </summary>
        readonly Dictionary<string, LandFileData> laender;

        public Dictionary<string, LandFileData> Laender => laender;

        internal LandFileDatas()
        {
            // With OrdinalIgnoreCase, names that differ only in case count as the same key, so a
            // second Add of such a name throws.
            laender = new Dictionary<string, LandFileData>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
