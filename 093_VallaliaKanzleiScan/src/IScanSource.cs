/*
 * One scanner source as the remote and Twain implementations share it. The Has properties report
 * what the device offers, and the settable properties hold the choices for the next scan.
 * DisplayValue and InterfaceType name the source.
 */
using Vallalia.Drawing;

namespace Vallalia.Kanzlei.Scan
{
    public interface IScanSource
    {
        bool HasFlatbed { get; }
        bool HasFeeder { get; }
        bool HasDuplex { get; }

        bool FeederEnabled { get; set; }
        bool DuplexEnabled { get; set; }

        int Brightness { get; set; }

        string DisplayValue { get; }
        InterfaceType InterfaceType { get; }

        // Was der Direktscan-Kanal (056 DirectScanClientChannel) dem Server meldet und von ihm übernimmt.
        bool UseCommonDialog { get; }

        bool HasBrightness { get; }
        bool InvertBrightness { get; set; }

        bool HasAutoRotate { get; }
        bool AutoRotate { get; set; }
        bool HasAutoDeskew { get; }
        bool AutoDeskew { get; set; }

        Farbformat ColorFormat { get; set; }
        short Dpi { get; set; }
        PictureQuality PictureQuality { get; set; }
    }
}
