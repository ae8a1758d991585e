namespace Vallalia.Drawing
{
    /// <summary>
    /// Die Bildqualität einer Scanquelle; sie wird als Zahl in den Scan-Einstellungen ("Quality") und im
    /// Direktscan-Kanal übertragen und bestimmt die JPEG-Qualität und die Leerseitenerkennung.
    /// </summary>
    public enum PictureQuality
    {
        // guess: member names and numbers; only int casts and ToJpegQuality/IsBlankPage name the type
        Normal = 0,
        Low = 1,
        High = 2
    }
}
