using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// The Description texts are the display names used by the type converter. Values are implicit,
    /// 0 to 2.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum ExportTransferArt
    {
        [Description("vallalia.fibu")]
        VallaliaFibu,

        [Description("TORDEREL Format")]
        TorderelExtfExport,

        [Description("DATEVconnect online")]
        TorderelOnline
    }
}
