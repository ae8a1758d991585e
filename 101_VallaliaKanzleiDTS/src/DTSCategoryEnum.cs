namespace Vallalia.Kanzlei.DTS {
  /// <summary>
  /// DTS categories of the document transfer as this part names them. The numbers are the portal's
  /// category numbers (Vallalia.Portal.Connection.DtsCategoryEnum), which the structure file
  /// (XmlStructureReader) hands in as bytes. The loader names the folders of the working
  /// directory (Fibu_DTAUS, ...), ItemProperties names the same categories by their contents
  /// (DTAUS, FIBU, ...): both names stand for one value.
  /// </summary>
  public enum DTSCategoryEnum : byte {
    Unbekannt = 0x00,
    RE_Z_Poststelle = 0x01,
    Fibu_Kontoauszuege = 0x02,
    Fibu_Importdateien = 0x03,
    Fibu_DTAUS = 0x04,
    Steuerbescheide = 0x05,
    Kanzlei = 0x06,
    Lohn = 0x07,
    Unsortiert = 0x33,

    Rechnungswesen = RE_Z_Poststelle,
    Kontoauszug = Fibu_Kontoauszuege,
    FIBU = Fibu_Importdateien,
    DTAUS = Fibu_DTAUS,
    Steuerbescheider = Steuerbescheide,
    Kanzleimitteilung = Kanzlei,
    Lohndaten = Lohn,
    /// <summary>Files of no category lie in the upload folder itself, as the unsorted ones.</summary>
    Sonstige = Unsortiert,
  }
}
