using System;
using System.Windows.Forms;
using System.Drawing;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Ein einfaches Auftrags-MenuItem auf Basis von ToolStripMenuItem.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public abstract class AuftragToolStripMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Lets click handlers tell items apart by their AuftragMenuIDs value and not by their
        /// text.
        /// </summary>
        private readonly AuftragMenuIDs id;

        /// <summary>
        /// Erzeugt ein Menuitem.
        /// </summary>
        /// <param name="menuId">Die ID des Menuitems.</param>
        /// <param name="text">Der Anzeigetext.</param>
        /// <param name="image">Das anzuzeigende Icon.</param>
        /// <param name="onClick">Die Klickroutine.</param>
        protected AuftragToolStripMenuItem(AuftragMenuIDs menuId, string text, Image image, EventHandler onClick)
            : base(text, image, onClick)
        {
            this.id = menuId;
        }

        /// <summary>
        /// Die ID des Menuitems.
        /// </summary>
        public AuftragMenuIDs Id
        {
            get { return this.id; }
        }
    }
}
