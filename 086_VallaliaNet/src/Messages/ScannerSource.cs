using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// A scanner of the remote-desktop client as the session sees it: the guid the client gave it, its name, what
    /// it can do and its current settings (brightness, colour format and picture quality as their enum values).
    /// </summary>
    [Serializable]
    public class ScannerSource
    {
        public ScannerSource(Guid scannerGuid, String displayValue, Boolean hasFeeder, Boolean hasDuplex, Boolean hasFlatbed,
            Boolean feederEnabled, Boolean duplexEnabled, Boolean useCommonDialog, Boolean hasAutoRotate, Boolean autoRotate,
            Boolean hasAutoDeskew, Boolean autoDeskew, Boolean hasBrightness, Boolean invertBrightness, Int32 brightness,
            Int32 colorFormat, Int16 dpi, Int32 pictureQuality)
        {
            this.ScannerGuid = scannerGuid;
            this.DisplayValue = displayValue;
            this.HasFeeder = hasFeeder;
            this.HasDuplex = hasDuplex;
            this.HasFlatbed = hasFlatbed;
            this.FeederEnabled = feederEnabled;
            this.DuplexEnabled = duplexEnabled;
            this.UseCommonDialog = useCommonDialog;
            this.HasAutoRotate = hasAutoRotate;
            this.AutoRotate = autoRotate;
            this.HasAutoDeskew = hasAutoDeskew;
            this.AutoDeskew = autoDeskew;
            this.HasBrightness = hasBrightness;
            this.InvertBrightness = invertBrightness;
            this.Brightness = brightness;
            this.ColorFormat = colorFormat;
            this.Dpi = dpi;
            this.PictureQuality = pictureQuality;
        }

        public Guid ScannerGuid { get; private set; }
        public String DisplayValue { get; private set; }
        public Boolean HasFeeder { get; private set; }
        public Boolean HasDuplex { get; private set; }
        public Boolean HasFlatbed { get; private set; }
        public Boolean FeederEnabled { get; set; }
        public Boolean DuplexEnabled { get; set; }
        public Boolean UseCommonDialog { get; set; }
        public Boolean HasAutoRotate { get; private set; }
        public Boolean AutoRotate { get; set; }
        public Boolean HasAutoDeskew { get; private set; }
        public Boolean AutoDeskew { get; set; }
        public Boolean HasBrightness { get; private set; }
        public Boolean InvertBrightness { get; set; }
        public Int32 Brightness { get; set; }
        public Int32 ColorFormat { get; set; }
        public Int16 Dpi { get; set; }
        public Int32 PictureQuality { get; set; }
    }
}
