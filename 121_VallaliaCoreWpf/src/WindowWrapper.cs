/*
 * Wraps a window handle so it can be passed where either the WPF or the Windows Forms IWin32Window
 * is expected, such as a dialog owner. The static Window methods map such a handle back to a WPF
 * Window.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Vallalia.Core.Wpf {
	public sealed class WindowWrapper :
		System.Windows.Interop.IWin32Window,
		System.Windows.Forms.IWin32Window {
		public WindowWrapper(IntPtr handle) {
			Handle = handle;
		}

		public WindowWrapper(Window window) {
			// WindowInteropHelper gives a zero handle before the window's HWND exists.
			Handle = window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle;
		}

		public IntPtr Handle { get; }

		public static Window Window(System.Windows.Interop.IWin32Window iWin32Window) {
			if (iWin32Window == null || iWin32Window.Handle == IntPtr.Zero) return null;
			// Null is returned when the handle has no WPF HwndSource or its root visual is not a
			// Window.
			return System.Windows.Interop.HwndSource.FromHwnd(iWin32Window.Handle)?.RootVisual as Window;
		}

		public static Window Window(System.Windows.Forms.IWin32Window iWin32Window) {
			if (iWin32Window == null || iWin32Window.Handle == IntPtr.Zero) return null;
			return System.Windows.Interop.HwndSource.FromHwnd(iWin32Window.Handle)?.RootVisual as Window;
		}
	}
}
