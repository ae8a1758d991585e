namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The METAFILEPICT (wingdi.h) an OLE object renders as CF_METAFILEPICT; a class, as Marshal.PtrToStructure fills it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal sealed class METAFILEPICT
	{
		public int mm;
		public int xExt;
		public int yExt;
		public IntPtr hMF;
	}
}
