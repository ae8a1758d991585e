/*
 * IScanSource for one TWAIN data source, named by its Identity record. Unlike RemoteSource, it
 * keeps every capability and choice in its own fields with public setters. The code that probes
 * the device must fill HasFlatbed, HasFeeder, HasDuplex and UIControllable, which all start false.
 * IsOpen is likewise only a flag set from outside, and Brightness is kept in the scaled form
 * described at its setter.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using Vallalia.Drawing;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// Shows Id and the three names run together, without separators, in the debugger.
    /// </summary>
    [DebuggerDisplay("{Identity.Id}{Identity.Manufacturer}{Identity.ProductFamily}{Identity.ProductName}")]
    internal class TwainSource : IScanSource
    {
        private Identity identity;
        private bool isOpen;
        private int brightness;
        private bool hasFlatbed;
        private bool hasFeeder;
        private bool hasDuplex;
        private bool feederEnabled;
        private bool duplexEnabled;
        private bool uiControllable;

        internal TwainSource(Identity identity)
        {
            this.identity = identity;
            // Starts at 0, the middle of the scaled range.
            this.brightness = 0;
        }

        internal Identity Identity
        {
            get
            {
                return identity;
            }
        }

        internal bool IsOpen
        {
            get
            {
                return isOpen;
            }
            set
            {
                isOpen = value;
            }
        }

        #region IScanSource Members

        public bool HasFlatbed
        {
            get
            {
                return hasFlatbed;
            }
            set
            {
                hasFlatbed = value;
            }
        }

        public bool HasFeeder
        {
            get
            {
                return hasFeeder;
            }
            set
            {
                hasFeeder = value;
            }
        }

        public bool HasDuplex
        {
            get
            {
                return hasDuplex;
            }
            set
            {
                hasDuplex = value;
            }
        }

        public bool FeederEnabled
        {
            get
            {
                return feederEnabled;
            }
            set
            {
                feederEnabled = value;
            }
        }

        public bool DuplexEnabled
        {
            get
            {
                return duplexEnabled;
            }
            set
            {
                duplexEnabled = value;
            }
        }

        public string DisplayValue
        {
            get
            {
                // For example, Manufacturer "Maker" and ProductName "Model 1" give "Maker Model 1
                // (Twain)"; ProductFamily is not shown.
                return $"{identity.Manufacturer} {identity.ProductName} (Twain)";
            }
        }

        /// <summary>
        /// Not part of IScanSource; it is only stored here.
        /// </summary>
        public bool UIControllable
        {
            get
            {
                return uiControllable;
            }
            set
            {
                uiControllable = value;
            }
        }

        public InterfaceType InterfaceType
        {
            get
            {
                return InterfaceType.Twain;
            }
        }

        public int Brightness
        {
            get
            {
                return brightness;
            }
            set
            {
                // Steps from -2 to 2 are multiplied by 500, and anything beyond is clamped to
                // ±1000: 1 gives 500, 2 gives 1000, 3 also gives 1000, and -1 gives -500. The
                // getter returns the scaled value, so setting 1 reads back as 500.
                brightness = value > 2 ? 1000 : value < -2 ? -1000 : value * 500;
            }
        }

        // Der Treiberdialog statt des gemeinsamen Scandialogs, wie bei den WIA-Quellen ohne ihn.
        public bool UseCommonDialog => false;

        // InternalTwainController setzt die Helligkeit bei jedem Scan; Drehen und Begradigen fragt er nicht ab.
        public bool HasBrightness => true;
        /// <summary>
        /// InvertBrightness, AutoRotate and AutoDeskew are plain auto-properties with no effect
        /// inside this class.
        /// </summary>
        public bool InvertBrightness { get; set; }

        public bool HasAutoRotate => false;
        public bool AutoRotate { get; set; }
        public bool HasAutoDeskew => false;
        public bool AutoDeskew { get; set; }

        // Schwarzweiß mit 300 dpi, wie InternalTwainController bisher fest scannte.
        public Farbformat ColorFormat { get; set; } = Farbformat.SchwarzWeiss;
        public short Dpi { get; set; } = 300;
        public PictureQuality PictureQuality { get; set; }
        #endregion
    }
}
