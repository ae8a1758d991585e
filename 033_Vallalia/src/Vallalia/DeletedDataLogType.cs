/*
 * Names what a logged deletion removed or changed: a whole address and client, a client number, a
 * client for a period, organisation data, or documents for good. None (0) means unknown.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum DeletedDataLogType
    {
        [Description("unbekannt")]
        None = 0,
        [Description("Adresse/Mandant komplett löschen")]
        AdrMandDel,
        [Description("Mandantennummeränderung")]
        MandNrChange,
        [Description("Mandant zeitraumbezogen löschen")]
        MandZRDel,
        [Description("Orgadaten löschen")]
        OrgaDel,
        [Description("Dokumente endgültig löschen")]
        DokPurge,
    }
}
