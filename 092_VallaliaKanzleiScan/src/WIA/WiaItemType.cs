/*
 * Bit flags telling what kind of item GetItemType reports; several of them can be combined in one
 * value.
 */
using System;

namespace Vallalia.Kanzlei.Scan.WIA
{
	[Flags]
	public enum WiaItemType
	{
		Free = 0,
		Image = 1,
		File = 2,
		Folder = 4,
		Root = 8,
		Analyze = 0x10,
		Audio = 0x20,
		Device = 0x40,
		Deleted = 0x80,
		Disconnected = 0x100,
		HPanorama = 0x200,
		VPanorama = 0x400,
		Burst = 0x800,
		Storage = 0x1000,
		Transfer = 0x2000,
		Generated = 0x4000,
		HasAttachments = 0x8000,
		Video = 0x10000,
		/// <summary>
		/// int.MinValue sets only the top bit, the same pattern as 0x80000000.
		/// </summary>
		Removed = int.MinValue,

		Document = 262144,
		ProgrammableDataSource = 524288,
	}
}
