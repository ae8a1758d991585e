using System.ComponentModel;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Die vorgegebene Auflösung eines Scans in dpi; <see cref="None"/> lässt die Wahl im Scan-Dialog.
    /// </summary>
    public enum CommonResolution
    {
        None = 0,
        Dpi300 = 300,
        /// <summary>Name eines anderen Aufrufers für 300 dpi.</summary>
        [Browsable(false)]
        Farbig_Scan_300_DPI = Dpi300
    }
}
