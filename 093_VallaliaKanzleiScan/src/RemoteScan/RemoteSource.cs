using Vallalia.RemoteScan;
namespace Vallalia.Kanzlei.Scan.RemoteScan
{
    /// <summary>
    /// Adapts a scanner reported by the remote client to IScanSource; all settings pass straight
    /// through to the wrapped source.
    /// </summary>
    public class RemoteSource : IScanSource
    {
        ScannerSource src;
        ProtocolVersion version;
        public RemoteSource(Vallalia.RemoteScan.ScannerSource src, ProtocolVersion version)
        {
            this.src = src;
            this.version = version;
        }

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
                // The protocol version is appended so the user can tell remote scanners from local
                // ones.
                return $"{src.DisplayValue}(Remote {version.ToString()})";
            }
        }

        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Remote; }
        }

        #endregion

        public override string ToString()
        {
            return DisplayValue;
        }
    }
}
