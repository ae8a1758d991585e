using System;

namespace Vallalia.Win32
{
	/// <summary>
	/// Die Art der Animation für <c>AnimateWindow</c>.
	/// </summary>
	[Flags]
	public enum AnimateWindowFlags
	{
		HorizontalPositive = 0x00000001,
		HorizontalNegative = 0x00000002,
		VerticalPositive = 0x00000004,
		VerticalNegative = 0x00000008,
		Center = 0x00000010,
		Hide = 0x00010000,
		Activate = 0x00020000,
		Slide = 0x00040000,
		Blend = 0x00080000
	}
}
