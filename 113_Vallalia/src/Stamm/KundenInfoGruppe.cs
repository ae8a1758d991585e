using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Kapselt eine KundenInfo-Gruppe
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Id: {Id} Name: {Name}")]
    public class KundenInfoGruppe
    {
        /// <summary>
        /// ctor
        /// </summary>
        public KundenInfoGruppe()
        {
            // Typen is get-only, so this list lives as long as the group and is refilled in place.
            // A new group has an empty Typen with TypenLoaded false, so an empty list does not
            // mean the group has no types.
            Typen = new List<KundenInfoTyp>();
        }

        /// <summary>
        /// Id
        /// </summary>
        public Int64 Id { get; set; }

        /// <summary>
        /// Name der Gruppe
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Hintergrundfarbe der Gruppe
        /// </summary>
        public Int16 Hintergrundfarbe { get; set; }

        /// <summary>
        /// Vorgang Vorbereitung ausblenden
        /// </summary>
        public Boolean HideForVorg { get; set; }

        /// <summary>
        /// Vorgang Rechnung ausblenden
        /// </summary>
        public Boolean HideForRg { get; set; }

        /// <summary>
        /// Vorgang Stückliste  ausblenden
        /// </summary>
        public Boolean HideForSt { get; set; }

        /// <summary>
        /// Vorgang Preisberechnung ausblenden
        /// </summary>
        public Boolean HideForPb { get; set; }

        /// <summary>
        /// gibt an ob die Typen bereits geladen sind
        /// vgl. KundenInfoManager.LoadKundenInfoTypen(VallaliaDbConnection hmdadr, KundenInfoGruppe gruppe)
        /// </summary>
        public Boolean TypenLoaded { get; internal set; }

        /// <summary>
        /// Liste der KundenInfoTypen dieser Gruppe
        /// </summary>
        public List<KundenInfoTyp> Typen { get; }
    }
}
