namespace DokumentZuordnung
{
    /// <summary>
    /// Document types as the portal numbers them ("art" of the DTS scripts); the numbers are the
    /// portal's categories (Vallalia.Portal.Connection.Tacho.DtsKategorie).
    /// </summary>
    public enum DokumentenArten
    {
        daNone = 0,
        daRechnungswesen = 1,
        daKtoAuszug = 2,
        daFibuImport = 3,
        daDTAUS = 4,
        daStBescheide = 5,
        daKanzlei = 6,
        daLohnGehalt = 7,
        daStbExport = 10,
        daSepaXml = 12,
    }
}
