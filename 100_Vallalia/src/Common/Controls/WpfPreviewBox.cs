using System.ComponentModel;
using System.Drawing;
using Win32Forms = System.Windows.Forms;

namespace Vallalia.Common.Controls {
    /// <summary>
    /// <see cref="PreviewBox"/> für Einbettung in WPF. Übernimmt die Windows.Forms-spezifischen Zuweisungen von Schriftarten und Stilen.
    /// </summary>
    public class WpfPreviewBox : PreviewBox {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="WpfPreviewBox"/>-Klasse.
        /// </summary>
        public WpfPreviewBox () : base ( (IContainer)null ) {
            // The renderer is process-wide, so it is replaced only when some other renderer is
            // set, keeping an existing instance.
            if( !( Win32Forms.ToolStripManager.Renderer is VallaliaToolStripRenderer ) ) {
                Win32Forms.ToolStripManager.Renderer = new VallaliaToolStripRenderer();
            }
            // Takes the system message-box font, as a WPF host provides no Windows Forms font.
            Font = SystemFonts.MessageBoxFont;
        }
    }
}
