namespace Vallalia.Kanzlei.Scan.ScanAndSave.Belegmaster
{
    /// <summary>Belegmaster category of the scan client. BmProperties puts ToBank in the
    /// Kreditoren folders, FromBank in the Debitoren folders and Documents in the Belege (costs)
    /// folders; DocumentImportDialog names the same categories by the invoice kind.</summary>
    public enum BmCategoryType
    {
        Allgemein,
        ToBank,
        FromBank,
        Documents,
        Stapel,
        VSA,

        ALG = Allgemein,
        KreditorenRechung = ToBank,
        DebitorenRechung = FromBank,
        KostenRechnung = Documents,
    }
}
