using System;
using System.Collections.Generic;
using Vallalia.Interop;

namespace Vallalia.Win32
{
	/// <summary>
	/// Lists the top-level windows of the desktop.
	/// </summary>
	public static class WindowEnumerator
	{
		/// <summary>
		/// The handles of all top-level windows, taken at the time of the call.
		/// </summary>
		public static List<IntPtr> EnumWindows()
		{
			var result = new List<IntPtr>();
			UnsafeNativeMethods.EnumWindows((hWnd, lParam) =>
			{
				result.Add(hWnd);
				return true;
			}, IntPtr.Zero);
			return result;
		}
	}
}
