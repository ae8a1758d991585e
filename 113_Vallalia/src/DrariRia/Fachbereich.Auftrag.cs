using System;
using Vallalia.Stamm.Kanzlei;

namespace DrariRia
{
    public partial class Fachbereich
    {
        /// <summary>Der Standardauftrag zum <see cref="Fachbereiche.Auftragscode"/> (lädt FachbereichManager.LoadAuftrag).</summary>
        public Standardauftrag Auftrag { get; set; }
        public bool AuftragLoaded { get; set; }
    }
}
