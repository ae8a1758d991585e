using System;
using System.Windows.Forms;
using System.ComponentModel;
using Vallalia.Interop;

namespace Vallalia.Security
{
	/// <summary>
	/// VB-Programme verwenden generell den HWND, um Fenster als Parent
	/// anzugeben. Die VALLALIA-Logikschicht-Klassen erwarten jedoch IWin32Window-
	/// Instanzen als Parameter. Da VB keine implementiert, verwenden wir eine.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	internal class VbWindow : IWin32Window
	{
		private readonly IntPtr handle;

		private VbWindow( Int32 hWnd )
		{
			handle = new IntPtr( hWnd );
		}

		internal static VbWindow FromHWnd( Int32 hWnd )
		{
			// Zero, or a handle that no longer names a window, yields null, so callers get no
			// owner rather than a stale handle.
			if( hWnd != 0 && NativeMethods.IsWindow( new IntPtr( hWnd ) ) )
				return new VbWindow( hWnd );
			else
				return null;
		}

		#region IWin32Window Member

		public IntPtr Handle
		{
			get { return handle; }
		}

		#endregion
	}
}
