using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Soll-Haben-Kennzeichen
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("Soll / Haben Kennzeichen")]
    public enum SollHabenKennzeichen
    {
        /// <summary>
        /// Unbekannt is zero, so an unset value reads as neither Soll nor Haben.
        /// </summary>
        Unbekannt = 0,
        Soll = 1,
        Haben = 2,
        [System.ComponentModel.Browsable(false)] SN = Soll, // guess: 107 WorkflowItemModel books customer invoices and supplier credit notes SN
        [System.ComponentModel.Browsable(false)] SH = Haben, // guess: and supplier invoices SH
        [System.ComponentModel.Browsable(false)] K0 = Unbekannt, // guess: no side taken from the account kind
        VON_Haben_AN_Soll = 3, // guess: appended for 015 AfaBuchungBilanzFibuManager.8.cs
        SollHaben = 4, // guess: appended for 015 AfaBuchungBilanzManager.2.cs
    }
}
