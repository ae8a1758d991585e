/*
 * Lists the export transfer kinds, each with a Description text, with DescriptiveEnumConverter as
 * the enum's TypeConverter. Members take implicit values 0 to 4 in declaration order.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum ExportTransferArt
    {
        [Description("vallalia.fibu")]
        VallaliaFibu,

        [Description("TORDEREL Format")]
        TorderelExtfExport,

        [Description("DATEVconnect online")]
        TorderelOnline,

        [Description("CSV")]
        Csv, // guess: appended for 062 SettingsDialog

        [Description("Excel")]
        Excel // guess: appended for 062 SettingsDialog
    }
}
