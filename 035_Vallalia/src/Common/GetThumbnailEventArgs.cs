/*
 * Adds a read-only maximum size, fixed at construction, to the preview event data, while the
 * inherited setter still requires a 32-bit bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;



namespace Vallalia.Common
{
	[Serializable()]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class GetThumbnailEventArgs : GetPreviewBitmapEventArgs
	{		
		private readonly Size maximumSize;

		public GetThumbnailEventArgs(Size maximumSize)
		{
			this.maximumSize = maximumSize;
		}

		public Size MaximumSize
		{
			get { return this.maximumSize; }
		}
	}
}
