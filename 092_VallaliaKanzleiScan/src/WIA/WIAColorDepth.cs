/*
 * Colour depths a scan can be requested in, with Default as zero.
 */
using System;

namespace Vallalia.Kanzlei.Scan.WIA
{
	[Serializable]
	internal enum WIAColorDepth
	{
		Default = 0,
		BlackWhite = 1,
		Gray = 2,
		Color = 3,
	}
}
