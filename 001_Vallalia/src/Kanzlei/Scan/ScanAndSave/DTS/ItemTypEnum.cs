namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>File types of the DTS upload as DTSProperties.GetItemTypFormFile tells them apart
    /// (by extension, else by content). Only compared, never stored.</summary>
    public enum ItemTypEnum
    {
        Unbekannt,
        BMP, GIF, JPG, PNG, TIF, TIFF, PDF,
        DTAUS, TORDEREL9998, TORDEREL_NAMEN, BLZPLZ, MT940, REW, UMSUMMEN, MDB,
        DOC, DOCX, DOCM, XLS, XLSX, XLSM, PPT, PPTX, PPTM, PPS, PPSM, ODT, ODS, ODP, RTF, TXT, CSV, XML, XPS,
        RAR, ZIP, X7Z
    }
}
