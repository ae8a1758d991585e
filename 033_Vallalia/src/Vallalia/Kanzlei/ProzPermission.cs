/*
 * Permission flags that give each right its own bit, so Read | Write is 3 and None is 0.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei {
    [Serializable]
    [Flags]
    public enum ProzPermission {
        None = 0x0,

        [Description("Lesen")]
        Read = 0x1,

        [Description("Schreiben")]
        Write = 0x2,

        [Description("Erstellen")]
        Create = 0x4,

        [Description("Löschen")]
        Delete = 0x8,

        /// <summary>
        /// DeleteDocuments is a separate bit, 0x10, apart from Delete at 0x8.
        /// </summary>
        [Description("Dokumente löschen")]
        DeleteDocuments = 0x10,
    }
}
