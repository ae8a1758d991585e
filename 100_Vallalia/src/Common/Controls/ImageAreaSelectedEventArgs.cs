using System;
using System.Drawing;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Daten zum Ereignis ImageAreaSelected: der mit der Maus aufgezogene Bereich des Bildes.
	/// </summary>
	public class ImageAreaSelectedEventArgs : EventArgs
	{
		public ImageAreaSelectedEventArgs(Rectangle selection)
		{
			Selection = selection;
		}

		/// <summary>
		/// Der ausgewählte Bereich.
		/// </summary>
		public Rectangle Selection { get; }
	}
}
