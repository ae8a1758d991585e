using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Menuitem-Basisklasse für Klicks auf einen bestimmten Auftrag.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class SingleAuftragToolStripMenuItem : AuftragToolStripMenuItem
    {
        private readonly Mandantenauftrag auftrag;

        /// <summary>
        /// Erzeugt ein Menuitem.
        /// </summary>
        /// <param name="auftrag">Auftrag zum Aufruf des Clickevents.</param>
        /// <param name="mandant">Mandant zum Aufruf des Clickevents.</param>
        /// <param name="id">ID des Menuitems.</param>
        /// <param name="text">Die Anzeige.</param>
        /// <param name="image">Das anzuzeigende Icon.</param>
        /// <param name="onClick">Die Clickroutine.</param>
        internal SingleAuftragToolStripMenuItem(Mandantenauftrag auftrag, Stamm.MandantBase mandant,
            AuftragMenuIDs id, string text, Image image, EventHandler onClick)
            : base(id, text, image, onClick)
        {
            // auftrag and mandant are not checked for null in this class; only
            // GesellschafterAnschreiben insists on a mandant.
            this.auftrag = auftrag;
            this.Mandant = mandant;
        }

        /// <summary>
        /// Der Auftrag zum Aufruf des Clickevents.
        /// </summary>
        public Mandantenauftrag Auftrag
        {
            get { return auftrag; }
        }
        /// <summary>
        /// Der Mandant zum Aufruf des Clickevents.
        /// </summary>
        public Stamm.MandantBase Mandant { get; private set; }
    }
}
