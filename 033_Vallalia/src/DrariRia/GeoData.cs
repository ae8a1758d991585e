using System;

namespace DrariRia
{
    /// <summary>
    ///     Geodaten einer Straßenanschrift (StrassenAnschrift.GeoData; GeoDataLoaded sagt, ob sie geladen sind).
    /// </summary>
    [Serializable]
    public class GeoData
    {
    }
}
