namespace Vallalia.Kanzlei.DTS {
  /// <summary>
  /// Stored as byte. Implicit values count on from Unknown, so gif=1, tiff=6 and pdf=7. Explicit
  /// values start at 21.
  /// </summary>
  public enum ItemTypeEnum : byte {
    Unknown = 0,
    #region Bildformate
    gif, jpg, bmp, png, tif, tiff,
    #endregion Bildformate
    #region PDF
    pdf,
    #endregion PDF
    #region DATA_FILES
    DTAUS = 21,
    FBASC = 22,
    NESY = 23,
    Kontoauszugsdateien = 24,
    Steuerberaterexport = 25,
    #endregion DATA_FILES

    #region Officeformate
    doc = 30,
    xls = 31,
    ppt = 32,
    rtf = 33,
    mdb = 34,
    txt = 35,
    csv = 36,
    rar = 37,
    tar = 38,
    SevenZip = 39,
    zip = 40,
    /// <summary>
    /// Extensible Markup Language file
    /// </summary>
    xml = 41,
    docx = 42,
    docm = 43,
    xlsm = 45,
    xlsx = 46,
    pptx = 47,
    pps = 48,
    ppsm = 49,
    pptm = 50,
    odt = 51,
    ods = 52,
    odp = 53,
    // TorderelFile
    dat = 54,

    // Xml-Paper-Specification
    xps = 55,
    /// <summary>
    /// No file type the loader hands on (ItemLoader skips it in upload folders); nothing here yields it yet.
    /// </summary>
    UNSPECIFIC,
    #endregion Officeformate
  };
}
