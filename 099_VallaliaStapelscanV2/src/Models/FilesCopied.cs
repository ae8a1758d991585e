using System;
using System.Collections.Generic;

namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>Modell einer Klasse mit den Daten för eine Kopie von Dateien in das Skymaster Scan-Verzeichnis</summary>
    /// <seealso cref="BmCategoryType"/>
    internal class FilesCopied
    {
        /// <summary>Konstruktor der Modelklasse <see cref="FilesCopied"/></summary>
        /// <param name="category">Barkode-Slot der Kopie.</param>
        /// <param name="filepaths">Pfade der Dateien in das Skymaster Scan-Verzeichnis.</param>
        internal FilesCopied(BmCategoryType category, List<String> filepaths)
        {
            // A null list is rejected here so that Filepaths is never null. An empty list is still
            // accepted, and the list is stored without copying, so later changes by the caller
            // show through.
            if( filepaths == null )
            {
                throw new ArgumentNullException("filepaths", "Keine Datenpfade angegeben.");
            }
            this.Category = category;
            this.Filepaths = filepaths;
        }

        /// <summary>Barkode-Slot der Kopie.</summary>
        public BmCategoryType Category { get; }

        /// <summary>Pfade der Dateien in das Skymaster Scan-Verzeichnis.</summary>
        public List<String> Filepaths { get; }
    }
}
