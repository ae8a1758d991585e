namespace Vallalia.Kanzlei.Scan.Portal
{
    /// <summary>
    /// Ein Beleg für die Finanzbuchhaltung: Debitor, Kreditor oder Kosten (Beleg).
    /// Written for this build from its caller (DocumentAllocWindow).
    /// </summary>
    internal sealed class TransferBelegFibu : TransferBelegBase
    {
        public TransferBelegFibu(StapelScanSelection documents, FibuGroupEnum fibuGroup)
            : base(documents)
        {
            FibuGroup = fibuGroup;
        }

        public FibuGroupEnum FibuGroup { get; }

        protected override string Bezeichnung => FibuGroup == FibuGroupEnum.Beleg ? "Kosten" : FibuGroup.ToString();
    }
}
