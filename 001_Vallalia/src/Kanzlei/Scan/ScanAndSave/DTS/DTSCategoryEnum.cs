namespace Vallalia.Kanzlei.Scan.ScanAndSave.DTS
{
    /// <summary>
    /// DTS categories of the scan client. The numbers are the portal's category numbers
    /// (Vallalia.Portal.Connection.DtsCategoryEnum); DTSDownloadForm walks Rechnungswesen to
    /// LohnUndGehalt as one contiguous range. The other names are second names of the same values:
    /// DTSProperties.GetCategoryPath names the folders by them. Imported and scanned documents
    /// (Eingang, Scanningestelle) go to the upload folder itself, as the unsorted ones.
    /// </summary>
    public enum DTSCategoryEnum : byte
    {
        Unbekannt = 0,
        Rechnungswesen = 1,
        Kontoauszuege = 2,
        Importdateien = 3,
        DTAUS = 4,
        Steuerbescheide = 5,
        Kanzleidokumente = 6,
        LohnUndGehalt = 7,
        Unsortiert = 0x33,

        Auswertungen = DTAUS,
        Bankdaten = Importdateien,
        KanzleiDoc = Kanzleidokumente,
        Lohn = LohnUndGehalt,
        Eingang = Unsortiert,
        Scanningestelle = Unsortiert,
    }
}
