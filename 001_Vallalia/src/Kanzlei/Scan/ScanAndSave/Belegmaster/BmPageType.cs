namespace Vallalia.Kanzlei.Scan.ScanAndSave.Belegmaster
{
    /// <summary>Page kind of a Belegmaster document: single-page or multi-page documents
    /// (BmProperties folders), front or back sides of a scanned stack (BmUpload).</summary>
    public enum BmPageType
    {
        Unbekannt,
        SinglePage,
        MultiPage,
        Front,
        Back,

        Einseitig = SinglePage,
        Mehrseitig = MultiPage,
    }
}
