namespace Vallalia.Kanzlei.Scan.Portal
{
    /// <summary>
    /// Ein Beleg für die Kanzlei (Seite "Belege Kanzlei" der Themenleiste).
    /// Written for this build from its caller (DocumentAllocWindow).
    /// </summary>
    internal sealed class TransferBelegKanzlei : TransferBelegBase
    {
        public TransferBelegKanzlei(StapelScanSelection documents)
            : base(documents)
        {
        }

        protected override string Bezeichnung => "Kanzlei";
    }
}
