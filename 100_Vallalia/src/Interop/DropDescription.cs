using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>
	/// Der Text unter dem Ziehbild beim Ziehen und Ablegen (Zwischenablageformat „DropDescription“, shell32 DROPDESCRIPTION).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal sealed class DropDescription
	{
		public DropImageType type;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szMessage;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szInsert;
	}
}
