/*
 * Builds a context-menu entry for one process of an order, choosing both menu ID and icon from the
 * process itself. Processes flagged IsPM2 get AuftragMenuIDs.Prozess2 and the pm2 icon, all others
 * get AuftragMenuIDs.Prozess and an icon chosen by their Art. The base constructor receives a null
 * image, so the icon assigned in the constructor body is the one shown. ProzessId exposes only the
 * identity to outside callers, while the internal Prozess property hands the whole object to code
 * in the same assembly.
 */
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using System;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Menu-Item für die Auswahl eines Prozesses aus dem Bereich Kanzlei->Prozess, gefiltert nach Prozesstyp.
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class AuftragProzessToolStripMenuItem : SingleAuftragToolStripMenuItem
    {
        private readonly AuftragProzess prozess;

        internal AuftragProzessToolStripMenuItem(Mandantenauftrag auftrag, MandantBase mandant, AuftragProzess prozess, EventHandler onClick)
            : base(auftrag, mandant, prozess.IsPM2 ? AuftragMenuIDs.Prozess2 : AuftragMenuIDs.Prozess, 
                   prozess.Bezeichnung, null, onClick)
        {
            this.prozess = prozess;

            // IsPM2 takes precedence over Art: a PM2 process always shows the pm2 icon whatever
            // its Art is.
            if (prozess.IsPM2)
                Image = KanzleiLib.Resources.pm2;
            else
            {
                // Only Bundesanzeiger and Bilanzbereicht have icons of their own; any other Art
                // falls back to the generic Prozess icon.
                switch (prozess.Art)
                {
                    case AuftragProzess.ProzessArten.Bundesanzeiger:
                        Image = KanzleiLib.Resources.ProzessBundesanz;
                        break;
                    case AuftragProzess.ProzessArten.Bilanzbereicht:
                        Image = KanzleiLib.Resources.ProzessBilBericht;
                        break;
                    default:
                        Image = KanzleiLib.Resources.Prozess;
                        break;
                }
            }
        }

        /// <summary>
        /// Liefert die Prozess-ID, falls der Wert des MenuItem die ID eines <see cref="AuftragProzess"/> darstellt, anderenfalls 0.
        /// </summary>
        public Int32 ProzessId
        {
            get
            {
                // The constructor dereferences prozess before storing it, so an item built through
                // it always yields the process Id here.
                if (prozess != null) return prozess.Id;
                return 0;
            }
        }

        internal AuftragProzess Prozess
        {
            get { return prozess; }
        }
    }
}
