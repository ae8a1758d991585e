namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;
	using ComTypes = System.Runtime.InteropServices.ComTypes;

	/// <summary>
	/// OLE link, thumbnail and shell folder calls of OlePreviewExtractor.
	/// </summary>
	internal static partial class NativeMethods
	{
		internal static readonly Guid IIDIStorage = new Guid("0000000B-0000-0000-C000-000000000046");
		internal static readonly Guid IIDIDataObject = new Guid("0000010E-0000-0000-C000-000000000046");
		internal static readonly Guid IIDIShellFolder = new Guid("000214E6-0000-0000-C000-000000000046");
		internal static readonly Guid IIDIExtractImage = new Guid("BB2E617C-0920-11D1-9A0B-00C04FC2D6C1");

		[DllImport("ole32.dll")]
		internal static extern int OleInitialize(IntPtr reserved);

		[DllImport("ole32.dll")]
		internal static extern void OleUninitialize();

		[DllImport("ole32.dll")]
		internal static extern int CoRegisterMessageFilter(IMessageFilter newFilter, out IMessageFilter oldFilter);

		[DllImport("ole32.dll", CharSet = CharSet.Unicode)]
		internal static extern int GetClassFile(string fileName, out Guid clsid);

		[DllImport("ole32.dll")]
		internal static extern int OleRegGetMiscStatus(ref Guid clsid, ComTypes.DVASPECT aspect, out OLEMISC status);

		[DllImport("ole32.dll", CharSet = CharSet.Unicode)]
		internal static extern int OleCreateLinkToFile(string fileName, ref Guid riid, OLERENDER renderOption, ref ComTypes.FORMATETC format, IntPtr clientSite, IStorage storage, out ComTypes.IDataObject obj);

		[DllImport("shell32.dll")]
		internal static extern int SHGetDesktopFolder(out IShellFolder folder);
	}
}
