namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Shell item, COM creation and message calls of the preview handlers (085 PreviewHandler, OlePreviewExtractor).
	/// </summary>
	internal static partial class NativeMethods
	{
		/// <summary>IID of IPreviewHandler, the ShellEx key name under which a file type registers its preview handler.</summary>
		internal static readonly Guid IIDIPreviewHandler = new Guid("8895b1c6-b41f-4c1c-a562-0d564250836f");

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		internal static extern int SHILCreateFromPath(string path, out IntPtr pidl, ref uint attributes);

		[DllImport("shell32.dll")]
		internal static extern int SHCreateShellItem(IntPtr pidlParent, IntPtr shellFolderParent, IntPtr pidl, out IShellItem item);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool InSendMessage();

		[DllImport("ole32.dll", PreserveSig = false)]
		[return: MarshalAs(UnmanagedType.Interface)]
		internal static extern object CoCreateInstance(ref Guid clsid, [MarshalAs(UnmanagedType.IUnknown)] object outer, CLSCTX context, ref Guid iid);
	}
}
