/*
 * Shared link constants and ChannelFlags, where First and Last mark a chunk's place in a sequence;
 * Only sets both, Middle neither.
 */
using System;

namespace Vallalia.RemoteScan
{

	[Flags]
	public enum ChannelFlags : uint
	{
		First = 0x00000001,
		Last = 0x00000002,
		Only = First | Last,
		Middle = 0x00000000,
		Fail = 0x00000100,
	}

	public static class ConstValues
	{
		public const int RemoteScanProtocolVersion = 1;
		public const string ChannelName = "hmdsc";
		public const int CurrentSession = -1;
		public const int ChannelChunkLength = 1600;
		public const int ChannelPduLength = 1608;
	}
}
