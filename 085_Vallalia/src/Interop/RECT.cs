using System.Drawing;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>The Win32 RECT (left, top, right, bottom) that IPreviewHandler takes.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public RECT(Rectangle rectangle)
		{
			left = rectangle.Left;
			top = rectangle.Top;
			right = rectangle.Right;
			bottom = rectangle.Bottom;
		}
	}
}
