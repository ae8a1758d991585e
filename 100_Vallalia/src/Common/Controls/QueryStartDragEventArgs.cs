using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Common.Controls {
	/// <summary>
	/// Stellt Daten bereit für das <see cref="ListView.ItemDrag"/>-Ereignis.
	/// </summary>
	public class QueryStartDragEventArgs : MouseEventArgs {
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="QueryStartDragEventArgs"/>-Klasse.
		/// </summary>
		/// <param name="e">Ereignisargumente</param>
		protected internal QueryStartDragEventArgs( MouseEventArgs e )
			: base( e.Button, e.Clicks, e.X, e.Y, e.Delta ) {
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="QueryStartDragEventArgs"/>-Klasse.
		/// </summary>
		public QueryStartDragEventArgs()
			: base( MouseButtons.None, 0, -1, -1, 0 ) {
		}

		/// <summary>
		/// Ruft das zu ziehende Objekt ab oder legt es fest.
		/// </summary>
		public object DataObject { get; set; }

		/// <summary>
		/// Ruft die zulässige Drag'n'Drop-Operation für diese Drag-Operation ab oder legt sie fest.
		/// </summary>
		[DefaultValue( 0 )]
		public DragDropEffects AllowedEffects { get; set; }
	}
}
