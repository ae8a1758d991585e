/*
 * Menu item labelled with a terminal server's description and shown with the remote_on image.
 */
using System.Windows.Forms;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Kanzlei.Scan.Properties;

namespace Vallalia.Kanzlei.Scan
{
	internal class ToolStripTerminalItem : ToolStripMenuItem
	{
		private TerminalServer _server;

		public ToolStripTerminalItem(TerminalServer server)
		{
			
			_server = server;
			// The text is copied once here and does not follow later changes to Description; a
			// null server throws at this line.
			Text    = _server.Description;
			Image   = Resources.remote_on;
		}
		public TerminalServer Terminal
		{
			get { return _server; }
		}
	}
}
