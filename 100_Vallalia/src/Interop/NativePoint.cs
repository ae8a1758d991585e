using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>
	/// Ein Punkt in der Form der Win32-Struktur POINT.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct NativePoint
	{
		public int X;
		public int Y;

		public NativePoint(int x, int y)
		{
			X = x;
			Y = y;
		}
	}
}
