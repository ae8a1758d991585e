using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Ein Menu, das nach der Ausführung einige Aufträge bearbeitet.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class MultiAuftragToolStripMenuItem : AuftragToolStripMenuItem
    {
        private readonly AuftragSelection auftraege;

        internal MultiAuftragToolStripMenuItem(AuftragSelection auftraege, AuftragMenuIDs id, string text, Image image, EventHandler onClick)
            : base(id, text, image, onClick)
        {
            // The selection is held by reference, so clearing or changing it later changes what
            // this item will act on.
            this.auftraege = auftraege;
        }

        /// <summary>
        /// Liefert die Liste der zu bearbeitenden Aufträge.
        /// </summary>
        public AuftragSelection Auftraege
        {
            get { return this.auftraege; }
        }
    }
}
