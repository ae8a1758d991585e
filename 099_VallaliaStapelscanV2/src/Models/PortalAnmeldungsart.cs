namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>Art der Anmeldung am Kanzleiportal (TransferAuthentication.Art).</summary>
    internal enum PortalAnmeldungsart
    {
        /// <summary>Anmeldung der Kanzlei; verlangt ihre Lizenzkennung.</summary>
        Kanzlei,
        /// <summary>Anmeldung eines Mandanten.</summary>
        Mandant
    }
}
