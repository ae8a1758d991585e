using System;

namespace Vallalia.Interop
{
	/// <summary>
	/// Was SHGetFileInfo ermitteln soll (SHGFI_*).
	/// </summary>
	[Flags]
	enum SHGetFileInfoFlags : uint
	{
		LargeIcon = 0x000000000,
		SmallIcon = 0x000000001,
		OpenIcon = 0x000000002,
		ShellIconSize = 0x000000004,
		Pidl = 0x000000008,
		UseFileAttributes = 0x000000010,
		AddOverlays = 0x000000020,
		OverlayIndex = 0x000000040,
		Icon = 0x000000100,
		DisplayName = 0x000000200,
		TypeName = 0x000000400,
		Attributes = 0x000000800,
		IconLocation = 0x000001000,
		ExeType = 0x000002000,
		SysIconIndex = 0x000004000,
		LinkOverlay = 0x000008000,
		Selected = 0x000010000,
		AttrSpecified = 0x000020000
	}
}
