using System;
using System.Diagnostics;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Ein Standardauftrag der Kanzlei: die Vorlage (Auftragscode, Bezeichnung, Zeitraumtyp), aus der die
    /// <see cref="MandantAuftrag"/>-Einträge der Mandanten entstehen.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Auftragscode,nq} - {Bezeichnung,nq}")]
    public class StandardAuftrag : StandardAuftragBase
    {
        /// <summary>
        /// Gibt an, ob der Standardauftrag für alle Firmen gilt, also von keiner Firma angelegt wurde.
        /// </summary>
        public bool IsGlobal
        {
            get { return ErstelltVonFirmaId == 0; }
        }

        /// <summary>
        /// Gibt an, ob der Standardauftrag zu einer Firma gehört (<see cref="BaseObject.ErstelltVonFirmaId"/>);
        /// er ist dann nur für die Mandanten dieser Firma wählbar.
        /// </summary>
        public bool IsLocal
        {
            get { return !IsGlobal; }
        }

        public override string ToString()
        {
            return Bezeichnung ?? Auftragscode ?? string.Empty;
        }
    }
}
