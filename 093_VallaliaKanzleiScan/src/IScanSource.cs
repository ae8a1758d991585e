namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Common view of Twain and remote scanners for the scanning dialog.
    /// </summary>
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
    }
}
