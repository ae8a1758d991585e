using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>The shell's preview handler interface (shobjidl.h), in vtable order.</summary>
	[ComImport, Guid("8895b1c6-b41f-4c1c-a562-0d564250836f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IPreviewHandler
	{
		void SetWindow(IntPtr hwnd, ref RECT rect);
		void SetRect(ref RECT rect);
		void DoPreview();
		void Unload();
		void SetFocus();
		void QueryFocus(out IntPtr phwnd);
		[PreserveSig]
		int TranslateAccelerator(IntPtr pmsg);
	}
}
