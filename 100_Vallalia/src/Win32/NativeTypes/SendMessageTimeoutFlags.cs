using System;

namespace Vallalia.Win32.NativeTypes
{
	/// <summary>
	/// How SendMessageTimeout waits (SMTO_*).
	/// </summary>
	[Flags]
	public enum SendMessageTimeoutFlags
	{
		Normal = 0x0000,
		Block = 0x0001,
		AbortIfHung = 0x0002,
		NoTimeoutIfNotHung = 0x0008,
		ErrorOnExit = 0x0020,
	}
}
