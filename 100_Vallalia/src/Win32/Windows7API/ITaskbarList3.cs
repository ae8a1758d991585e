using System;
using System.Runtime.InteropServices;
using Vallalia.Interop;

namespace Vallalia.Win32.Windows7API
{
	/// <summary>
	/// Die COM-Schnittstelle der Taskleiste ab Windows 7 (shobjidl.h), in der Reihenfolge ihrer Methoden.
	/// </summary>
	[ComImport]
	[Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface ITaskbarList3
	{
		// ITaskbarList
		[PreserveSig]
		void HrInit();
		[PreserveSig]
		void AddTab(IntPtr hwnd);
		[PreserveSig]
		void DeleteTab(IntPtr hwnd);
		[PreserveSig]
		void ActivateTab(IntPtr hwnd);
		[PreserveSig]
		void SetActiveAlt(IntPtr hwnd);

		// ITaskbarList2
		[PreserveSig]
		void MarkFullscreenWindow(IntPtr hwnd, [MarshalAs(UnmanagedType.Bool)] bool fFullscreen);

		// ITaskbarList3
		[PreserveSig]
		void SetProgressValue(IntPtr hwnd, ulong ullCompleted, ulong ullTotal);
		[PreserveSig]
		void SetProgressState(IntPtr hwnd, TBPFLAG tbpFlags);
		[PreserveSig]
		void RegisterTab(IntPtr hwndTab, IntPtr hwndMDI);
		[PreserveSig]
		void UnregisterTab(IntPtr hwndTab);
		[PreserveSig]
		void SetTabOrder(IntPtr hwndTab, IntPtr hwndInsertBefore);
		[PreserveSig]
		void SetTabActive(IntPtr hwndTab, IntPtr hwndMDI, uint dwReserved);
		[PreserveSig]
		int ThumbBarAddButtons(IntPtr hwnd, uint cButtons, [MarshalAs(UnmanagedType.LPArray)] THUMBBUTTON[] pButtons);
		[PreserveSig]
		int ThumbBarUpdateButtons(IntPtr hwnd, uint cButtons, [MarshalAs(UnmanagedType.LPArray)] THUMBBUTTON[] pButtons);
		[PreserveSig]
		void ThumbBarSetImageList(IntPtr hwnd, IntPtr himl);
		[PreserveSig]
		void SetOverlayIcon(IntPtr hwnd, IntPtr hIcon, [MarshalAs(UnmanagedType.LPWStr)] string pszDescription);
		[PreserveSig]
		void SetThumbnailTooltip(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)] string pszTip);
		[PreserveSig]
		void SetThumbnailClip(IntPtr hwnd, IntPtr prcClip);
	}

	[ComImport]
	[Guid("56FDF344-FD6D-11d0-958A-006097C9A090")]
	[ClassInterface(ClassInterfaceType.None)]
	class CTaskbarList
	{
	}
}
