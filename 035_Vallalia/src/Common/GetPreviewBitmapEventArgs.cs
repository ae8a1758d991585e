/*
 * Carries a preview bitmap back from a handler. The setter accepts null or a bitmap in one of
 * three 32-bit pixel formats.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;



namespace Vallalia.Common
{
	[Serializable()]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class GetPreviewBitmapEventArgs : EventArgs
	{
		private Bitmap bitmap;

		public GetPreviewBitmapEventArgs()
		{
		}

		public Bitmap Bitmap
		{
			get { return this.bitmap; }
			set
			{
				if (value != null)
				{
					switch (value.PixelFormat)
					{
						case PixelFormat.Format32bppRgb:
						case PixelFormat.Format32bppPArgb:
						case PixelFormat.Format32bppArgb: break;
						// Any other format, such as 24-bit RGB, throws before the field is
						// assigned, so the previous bitmap stays in place.
						default: throw new ArgumentException("Das Bitmap für die Vorschau muss 32-bit-Farbtiefe haben.", "value");
					}
				}
				this.bitmap = value;
			}
		}
	}
}
