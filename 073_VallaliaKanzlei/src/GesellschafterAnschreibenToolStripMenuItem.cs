/*
 * Creates the menu entry for writing to the shareholders of one order, with a fixed caption and
 * icon, and requires a Mandant.
 */
using System;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// ToolStripMenu-Item für das Anschreiben der Gesellschafter zu einem Auftrag.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class GesellschafterAnschreibenToolStripMenuItem : SingleAuftragToolStripMenuItem
    {
        internal GesellschafterAnschreibenToolStripMenuItem(Mandantenauftrag auftrag, Stamm.MandantBase mandant, EventHandler onClick)
            : base(auftrag, mandant, AuftragMenuIDs.GesellschafterAnschreiben, "Anschreiben Gesellschafter", KanzleiLib.Resources.twopeoplebrief, onClick)
        {
            // The check runs after the base constructor, so a null mandant is rejected only once
            // the base item has been built.
            if (mandant == null) throw new ArgumentNullException("mandant");
        }
    }
}
