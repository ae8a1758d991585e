/*
 * Declares the settings of a scan source. The read-only Has… flags tell which hardware features
 * exist, and the settable properties hold the options chosen for the next scan.
 */
using System;

using Vallalia.Drawing;

namespace Vallalia.Kanzlei.Scan
{
    internal interface IScanSource : IDisposable
    {
        #region Properties

        ScanInterfaceType InterfaceType { get; }

        Boolean UseCommonDialog { get; }

        Boolean HasFlatbed { get; }
        Boolean HasFeeder { get; }
        Boolean HasDuplex { get; }

        Boolean FeederEnabled { get; set; }
        Boolean DuplexEnabled { get; set; }

        Boolean HasBrightness { get; }
        Boolean InvertBrightness { get; set; }
        Brightness Brightness { get; set; }

        /// <summary>
        /// ScanSource.ToString returns this value.
        /// </summary>
        String DisplayValue { get; }

        Farbformat ColorFormat { get; set; }

        PictureQuality PictureQuality { get; set; }

        Boolean HasAutoDeskew { get; }
        Boolean AutoDeskew { get; set; }

        Boolean HasAutoRotate { get; }
        Boolean AutoRotate { get; set; }

        /// <summary>
        /// ScanSource rejects values below 100 and starts at 300.
        /// </summary>
        Int16 Dpi { get; set; }

        #endregion
    }
}
