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
        VON_Haben_AN_Soll = 3, // guess: appended for 015 AfaBuchungBilanzFibuManager.MinderungRbwFibu.cs
        SollHaben = 4, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungKonto.cs
    }
}
