namespace Vallalia.Kanzlei.Scan.WIA
{
	/// <summary>
	/// Holds the WIA source of the scan that was started last.
	/// </summary>
	internal static class WIASourceIO
	{
		internal static WIASource LatestSource { get; set; }
	}
}
