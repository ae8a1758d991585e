namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>Art der Datenübergabe der Stapel (TransferAuthentication.Transferart).</summary>
    internal enum SkymasterTransferart
    {
        /// <summary>Direkt an den Skymaster-Scanservice.</summary>
        DirektAnSkymaster,
        /// <summary>Über das Kanzleiportal.</summary>
        UeberPortal
    }
}
