namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// TWPT_* pixel types for ICAP_PIXELTYPE (standard TWAIN header values), written
    /// from InternalTwainController.SetDataSourceInformation.
    /// </summary>
    internal enum PixelType : short
    {
        BW = 0,
        Gray = 1,
        RGB = 2,
    }
}
