/*
 * Two enumerations tag documents with a byte-sized category code and an int upload or download
 * direction.
 */
namespace Vallalia.Portal.Connection {
  public enum DTSCategoryEnum : byte {
    None = 0x00,
    Rechnungswesen = 0x01,
    Kontoauszüge = 0x02,
    Importdateien = 0x03,
    DTAUS = 0x04,
    Steuerbescheide = 0x05,
    Kanzleidokumente = 0x06,
    LohnGehalt = 0x07,
    DTAUS_SEPA = 0x0C,
    Unsorted = 0x33,
    ExternDirectory = 0x64,
    /// <summary>
    /// MinValue and MaxValue share values with Rechnungswesen and LohnGehalt, so 0x0C, 0x33 and
    /// 0x64 fall outside that range.
    /// </summary>
    MinValue = 0x01,
    MaxValue = 0x07,
  }


  public enum DTSCategoryUDEnum : int {
    Unkown = 0x00,
    Upload = 0x01,
    Download = 0x02
  }
}
