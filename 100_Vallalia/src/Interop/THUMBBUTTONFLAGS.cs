using System;

namespace Vallalia.Interop
{
	/// <summary>
	/// Zustand einer Schaltfläche der Thumbnail-Toolbar (THUMBBUTTON.dwFlags).
	/// </summary>
	[Flags]
	enum THUMBBUTTONFLAGS : int
	{
		THBF_ENABLED = 0x0000,
		THBF_DISABLED = 0x0001,
		THBF_DISMISSONCLICK = 0x0002,
		THBF_NOBACKGROUND = 0x0004,
		THBF_HIDDEN = 0x0008,
		THBF_NONINTERACTIVE = 0x0010
	}
}
