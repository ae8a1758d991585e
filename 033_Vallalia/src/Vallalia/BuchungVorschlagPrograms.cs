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
        DokPoolKanzleirechnung
    }
}
