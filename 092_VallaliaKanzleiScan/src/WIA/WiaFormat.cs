/*
 * Five static Guid fields named for BMP, PNG, GIF, JPEG and TIFF; the class has no other members.
 */
using System;

namespace Vallalia.Kanzlei.Scan.WIA
{
	internal class WiaFormat
	{
		internal static Guid wiaFormatBMP = new Guid("{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}");
		internal static Guid wiaFormatPNG = new Guid("{B96B3CAF-0728-11D3-9D7B-0000F81EF32E}");
		internal static Guid wiaFormatGIF = new Guid("{B96B3CB0-0728-11D3-9D7B-0000F81EF32E}");
		internal static Guid wiaFormatJPEG = new Guid("{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}");
		internal static Guid wiaFormatTIFF = new Guid("{B96B3CB1-0728-11D3-9D7B-0000F81EF32E}");
	}
}
