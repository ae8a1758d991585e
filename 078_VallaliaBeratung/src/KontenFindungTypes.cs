using System;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.RechnungsWesen;
using System.Data.SqlClient;
using Vallalia.RechnungsWesen.BuchhaltungStammdaten;
using Vallalia.Korrespondenz.UIComponents;
using Vallalia.DALC;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Konten Findung von <c>Konto</c>
    /// </summary>
    [Flags]
    internal enum KontenFindungTypes : byte
    {
        /// <summary>
        /// Default (siehe auch <c>Defaults</c>).
        /// </summary>
        None = 0,

        /// <summary>
        /// Gefundene Konten.
        /// </summary>
        Empty = 1,

        /// <summary>
        /// Kontenart.
        /// </summary>
        Kontenart = 2,

        /// <summary>
        /// Kontenbereich.
        /// </summary>
        Kontenbereich = 4,

        /// <summary>
        /// Bilanzpositionsbereich.
        /// </summary>
        BilanzPositionsbereich = 8,

        /// <summary>
        /// Text Id Kontenzuordnung.
        /// </summary>
        TextIdBereich = 16,
    }
}
