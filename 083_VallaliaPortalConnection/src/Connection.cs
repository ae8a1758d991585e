using Vallalia.Portal.Connection.Api;
using Vallalia.Portal.Connection.Portal;
using Vallalia.Portal.Proxy.Api;
using Newtonsoft.Json;

using System.Windows.Forms;

namespace Vallalia.Portal.Connection
{
    /// <summary>
    /// MinValue and MaxValue share the numbers of Kreditor and Beleg, so ToString and Enum.GetName
    /// may return either name for 1 or 3.
    /// </summary>
    public enum FibuBelegTypEnum : byte
    {
        None = 0x00,
        Kreditor = 0x01,
        Debitor = 0x02,
        Beleg = 0x03,

        /// <summary> least-valid enum value </summary>
        MinValue = 1,
        /// <summary> greatest-valid enum value </summary>
        MaxValue = 3,
    }

    public enum DtsCategoryUdEnum
    {
        Unkown = 0,
        Upload = 1,
        Download = 2,

        // Names of 059_VallaliaDts (XmlStructureReader): Undts the upload nodes, Dts the download nodes.
        Undts = Upload,
        Dts = Download,
    }

    /// <summary>
    /// The range 1 to 7 leaves out DtausSepa (12), Unsorted (51) and ExternDirectory (100), so a
    /// range check rejects them.
    /// </summary>
    public enum DtsCategoryEnum : byte
    {

        #region User defined values

        None = 0x00,

        #endregion


        Rechnungswesen = 0x01,
        Kontoauszüge = 0x02,
        Importdateien = 0x03,
        Dtaus = 0x04,
        Steuerbescheide = 0x05,
        Kanzleidokumente = 0x06,
        LohnGehalt = 0x07,
        DtausSepa = 0x0C,
        Unsorted = 0x33,
        ExternDirectory = 100,

        // Lower-case names of 059_VallaliaDts (ItemProperties) for the same categories.
        unknown = None,
        rechnungswesen = Rechnungswesen,
        kontoauszug = Kontoauszüge,
        import_files = Importdateien,
        dtaus = Dtaus,
        steuerbescheide = Steuerbescheide,
        kanzlei_doc = Kanzleidokumente,
        lohngehalt = LohnGehalt,


        /// <summary> least-valid enum value </summary>
        MinValue = 1,
        /// <summary> greatest-valid enum value </summary>
        MaxValue = 7,
    }
}
