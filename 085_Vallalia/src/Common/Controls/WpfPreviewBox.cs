/*
 * Creates a PreviewBox without a container and gives it the system message-box font. It installs
 * the process-wide VallaliaToolStripRenderer only when a different renderer is active, so an
 * existing instance is reused.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
	public class WpfPreviewBox : PreviewBox
	{
		public WpfPreviewBox() : base((IContainer)null)
		{
			if (!(ToolStripManager.Renderer is VallaliaToolStripRenderer))
				ToolStripManager.Renderer = new VallaliaToolStripRenderer();

			this.Font = SystemFonts.MessageBoxFont;
		}
	}
}
