using System;
using System.Drawing;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Menuitem für einen Klick auf einen bestimmten Auftrag
    /// und dann eine bestimmte Prozedur (AuftragProgrammBase).
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class AuftragProgrammToolStripMenuItem : SingleAuftragToolStripMenuItem
    {
        /// <summary>
        /// The image passed in takes priority over programm.Image. programm must not be null,
        /// because its properties are read in the base call.
        /// </summary>
        internal AuftragProgrammToolStripMenuItem(Mandantenauftrag auftrag, Stamm.MandantBase mandant, Stamm.Kanzlei.AuftragProgrammBase programm,
            Image image, EventHandler onClick)
            : base(auftrag, mandant, AuftragMenuIDs.Programmaufruf, programm.Bezeichnung, image ?? programm.Image, onClick)
        {
            this.Programm = programm;
        }
        /// <summary>
        /// Das der Auswahl zugeordnete Programm.
        /// </summary>
        public Stamm.Kanzlei.AuftragProgrammBase Programm { get; private set; }
    }
}
