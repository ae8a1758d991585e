// The frame lines of a paragraph; single lines are ORed together.
using System;

namespace Vallalia.Kanzlei.Text
{
	[Flags]
	public enum TxFrame
	{
		_none = 0,
		Left = 1,
		Right = 2,
		Top = 4,
		Bottom = 8,
		_outside = Left | Right | Top | Bottom,
		_all = 16
	}
}
