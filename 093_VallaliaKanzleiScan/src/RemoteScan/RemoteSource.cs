/*
 * Wraps a ScannerSource reported over the remote channel as an IScanSource and tags it with the
 * channel's protocol version. Capabilities, feeder, duplex and brightness read and write the
 * wrapped object. The other settings exist only in this wrapper, with fixed values or defaults.
 */
using Vallalia.Drawing;
using Vallalia.RemoteScan;
namespace Vallalia.Kanzlei.Scan.RemoteScan
{
    public class RemoteSource : IScanSource
    {
        ScannerSource src;
        ProtocolVersion version;
        public RemoteSource(Vallalia.RemoteScan.ScannerSource src, ProtocolVersion version)
        {
            this.src = src;
            this.version = version;
        }

        /// <summary>
        /// Exposes the wrapped object whose values the pass-through properties change.
        /// </summary>
        public Vallalia.RemoteScan.ScannerSource Source
        {
            get { return src; }
        }

        #region IScanSource Members

        public bool HasFlatbed
        {
            get { return src.HasFlatbed; }
        }

        public bool HasFeeder
        {
            get { return src.HasFeeder; }
        }

        public bool HasDuplex
        {
            get { return src.HasDuplex; }
        }

        public bool FeederEnabled
        {
            get
            {
                return src.FeederEnabled;
            }
            set
            {
                src.FeederEnabled = value;
            }
        }

        public bool DuplexEnabled
        {
            get
            {
                return src.DuplexEnabled;
            }
            set
            {
                src.DuplexEnabled = value;
            }
        }

        public int Brightness
        {
            get
            {
                return src.Brightness;
            }
            set
            {
                src.Brightness = value;
            }
        }

        public string DisplayValue
        {
            get
            {
                // There is no space before the bracket: a source shown as Scanner over V1 gives
                // "Scanner(Remote V1)".
                return $"{src.DisplayValue}(Remote {version.ToString()})";
            }
        }

        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Remote; }
        }

        // Die Fernscan-Quelle meldet nur Einzug, Duplex und Helligkeit (007 ScannerSource); der Rest bleibt hier
        // auf den Vorgaben der übrigen Quellen.
        public bool UseCommonDialog => false;

        /// <summary>
        /// Brightness passes through to the wrapped source; InvertBrightness, AutoRotate and
        /// AutoDeskew are only stored here.
        /// </summary>
        public bool HasBrightness => true;
        public bool InvertBrightness { get; set; }

        public bool HasAutoRotate => false;
        public bool AutoRotate { get; set; }
        public bool HasAutoDeskew => false;
        public bool AutoDeskew { get; set; }

        /// <summary>
        /// Each new wrapper starts at Farbformat.SchwarzWeiss and 300 dpi.
        /// </summary>
        public Farbformat ColorFormat { get; set; } = Farbformat.SchwarzWeiss;
        public short Dpi { get; set; } = 300;
        public PictureQuality PictureQuality { get; set; }

        #endregion

        /// <summary>
        /// List and combo boxes display items through ToString, so they show DisplayValue.
        /// </summary>
        public override string ToString()
        {
            return DisplayValue;
        }
    }
}
