/*
 * Defines bit flags combined with |. The first nine take 0x0001 to 0x0100 and the last five start
 * at 0x10000, so for example UserRequested | ForceTab = 0x20080.
 */
using System;

namespace Vallalia.Common.Controls
{
	[Flags] 
	public enum NewWindowManagerFlags
	{
		Unloading        = 0x0001,
		UserInited       = 0x0002,
		First            = 0x0004,

		OverrideKey      = 0x0008,

		ShowHelp         = 0x0010,
		HtmlDialog       = 0x0020,
		FromDialogChild  = 0x0040,
		UserRequested    = 0x0080,
		UserAllowed      = 0x0100,

		ForceWindow      = 0x10000,
		ForceTab         = 0x20000,
		SuggestWindow    = 0x40000,
		SuggestTab       = 0x80000,
		InactiveTab      = 0x100000,
	}
}
