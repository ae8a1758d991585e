/*
 * An abstract base that stores the common scanner settings in plain fields and exposes them as
 * properties. Derived sources report their hardware through the protected setters of the Has…
 * flags and DisplayValue. They may override the virtual settings, and they release resources by
 * overriding Dispose(Boolean), which both Dispose() and the finalizer reach. Defaults are 300 dpi
 * and SchwarzWeiss, and brightness reads as Normal unless HasBrightness is overridden to return
 * true.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;


using Vallalia.Drawing;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Deriving from CriticalFinalizerObject makes the runtime treat the finalizer as critical, so
    /// it runs even when the application domain is torn down forcibly.
    /// </summary>
    internal abstract class ScanSource : CriticalFinalizerObject, IScanSource, IDisposable
    {
        #region Fields

        private Brightness brightness;

        private Boolean invertBrightness;

        private Boolean hasAutoDeskew;
        private Boolean hasAutorotate;

        private Boolean autoRotate;
        private Boolean autoDeskew;

        private Boolean hasFlatbed;
        private Boolean hasFeeder;
        private Boolean hasDuplex;
        private Boolean feederEnabled;
        private Boolean duplexEnabled;

        private Int16 dpi;

        private Farbformat colorFormat = Farbformat.SchwarzWeiss;

        private PictureQuality pictureQuality;

        private String displayValue;

        #endregion

        #region Constructor / Destructor

        ~ScanSource()
        {
            // disposing=false tells Dispose(Boolean) that other managed objects may already be
            // finalized.
            Dispose(false);
        }

        protected ScanSource(ScanInterfaceType interfaceType)
        {
            InterfaceType = interfaceType;

            // Written to the field rather than through the virtual Dpi setter, so no derived
            // override runs before the derived constructor has.
            dpi = 300;
        }

        #endregion

        #region IScanSource Members

        #region Properties

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public ScanInterfaceType InterfaceType { get; private set; }

        // The built IScanSource (093's, which the scanning dialog and TWAIN/remote sources use) names the
        // interface InterfaceType and carries the brightness step as an int.
        InterfaceType IScanSource.InterfaceType => (InterfaceType)Enum.Parse(typeof(InterfaceType), InterfaceType.ToString());

        /// <summary>
        /// An explicit int view of Brightness. The setter goes through Brightness, so out-of-range
        /// numbers are clamped the same way as enum values.
        /// </summary>
        int IScanSource.Brightness
        {
            get => (int)Brightness;
            set => Brightness = (Brightness)value;
        }

        public abstract Boolean UseCommonDialog { get; }

        public Boolean HasFlatbed
        {
            get
            {
                return hasFlatbed;
            }

            protected set
            {
                hasFlatbed = value;
            }
        }

        public Boolean HasFeeder
        {
            get
            {
                return hasFeeder;
            }

            protected set
            {
                hasFeeder = value;
            }
        }

        public Boolean HasDuplex
        {
            get
            {
                return hasDuplex;
            }

            protected set
            {
                hasDuplex = value;
            }
        }

        public virtual Boolean FeederEnabled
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

        public virtual Boolean DuplexEnabled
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

        public virtual Boolean HasBrightness
        {
            get
            {
                // No brightness control by default; returning true from an override makes the
                // stored value visible.
                return false;
            }
        }

        public virtual Boolean InvertBrightness
        {
            get
            {
                return invertBrightness;
            }

            set
            {
                invertBrightness = value;
            }
        }

        public virtual Brightness Brightness
        {
            get
            {
                // Without brightness support the getter reports Normal whatever was stored, while
                // the setter still stores. The stored value shows once HasBrightness returns true.
                if (!HasBrightness)
                {
                    return Brightness.Normal;
                }

                return brightness;
            }

            set
            {
                // Clamps by numeric value: anything darker than VeryDark becomes VeryDark and
                // anything brighter than VeryBright becomes VeryBright, so an out-of-range int
                // from the explicit setter still ends in range.
                if ((Int16)value < (Int16)Brightness.VeryDark)
                {
                    value = Brightness.VeryDark;
                }

                if ((Int16)value > (Int16)Brightness.VeryBright)
                {
                    value = Brightness.VeryBright;
                }

                brightness = value;
            }
        }

        public String DisplayValue
        {
            get
            {
                return displayValue;
            }

            protected set
            {
                displayValue = value;
            }
        }

        public virtual Farbformat ColorFormat
        {
            get
            {
                return colorFormat;
            }

            set
            {
                colorFormat = value;
            }
        }

        public virtual PictureQuality PictureQuality
        {
            get
            {
                return pictureQuality;
            }

            set
            {
                pictureQuality = value;
            }
        }

        public Boolean HasAutoDeskew
        {
            get
            {
                return hasAutoDeskew;
            }

            protected set
            {
                hasAutoDeskew = value;
            }
        }

        public virtual Boolean AutoDeskew
        {
            get
            {
                return autoDeskew;
            }

            set
            {
                autoDeskew = value;
            }
        }

        public Boolean HasAutoRotate
        {
            get
            {
                return hasAutorotate;
            }

            protected set
            {
                hasAutorotate = value;
            }
        }

        public virtual Boolean AutoRotate
        {
            get
            {
                return autoRotate;
            }

            set
            {
                autoRotate = value;
            }
        }

        public virtual Int16 Dpi
        {
            get
            {
                return dpi;
            }

            set
            {
                // 100 is the lowest accepted value. 99 throws NotSupportedException and keeps the
                // previous dpi, and there is no upper limit below Int16.MaxValue (32767).
                if (value < 100)
                {
                    throw new NotSupportedException("Die DPI (Auflösung) ist zu niedrig.");
                }

                dpi = value;
            }
        }

        #endregion

        #endregion

        #region Other-Methods

        public override String ToString()
        {
            // Returns null until a derived source sets DisplayValue.
            return DisplayValue;
        }

        #endregion

        #region Overrides

        public void Dispose()
        {
            // Suppressing finalization afterwards keeps the finalizer from calling Dispose(false)
            // on an object already cleaned up.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overrides release their resources here. disposing is true when called from Dispose() and
        /// false when called from the finalizer.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
        }

        #endregion
    }
}
