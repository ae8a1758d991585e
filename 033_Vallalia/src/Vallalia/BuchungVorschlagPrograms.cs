using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// No member is 0, so a default value already means SkyMasterRechnung.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungVorschlagPrograms
    {
        [Description("vallalia.SkyMaster Rechnung")]
        SkyMasterRechnung,
        [Description("vallalia.dokumentenpool Kanzleirechnung")]
        DokPoolKanzleirechnung,
        VallaliaERechnung, // guess: appended for 090 TransferDokumentModel/TransferMainWindow (suggestions of a vallalia.e-rechnung document)
        SkymasterZusatzrechnung, // guess: appended for 090 TransferMainWindow (a SkyMaster additional invoice; no counterpart)
    }
}
