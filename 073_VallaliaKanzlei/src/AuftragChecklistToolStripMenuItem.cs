using Vallalia.Stamm;
using System;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Menuitem für einen Klick auf eine Checkliste zu einem Auftrag.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class AuftragChecklistToolStripMenuItem : SingleAuftragToolStripMenuItem
    {
        private readonly ChecklistenZuordnungBase zuordnung;

        /// <summary>
        /// zuordnung must not be null, because its Bezeichnung is read in the base call before the
        /// field is set.
        /// </summary>
        internal AuftragChecklistToolStripMenuItem(Mandantenauftrag auftrag, MandantBase mandant, ChecklistenZuordnungBase zuordnung, EventHandler onClick)
            : base(auftrag, mandant, AuftragMenuIDs.Checkliste, zuordnung.Bezeichnung, null, onClick)
        {
            this.zuordnung = zuordnung;
        }

        /// <summary>
        /// Liefert die Zuordnungsbeziehung, auf die sich dieses Menuitem bezieht.
        /// </summary>
        public ChecklistenZuordnungBase Zuordnung
        {
            get { return this.zuordnung; }
        }
    }
}
