using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Art der Gur-Ermittlung
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Art der Gewinnermittlung")]
    public enum RechtsformGewinnermittlung
    {
        /// <summary>
        /// Undefiniert is the implicit default 0. The member names follow the paragraph shown in
        /// each display text.
        /// </summary>
        [Description("Keine Angabe")]
        Undefiniert,
        [Description("Bilanzierer Steuerrecht (§ 4 Abs. 1)")]
        Para4Abs1,
        [Description("Bilanzierer Handelsrecht (§ 5)")]
        Para5,
        [Description("Tonnage Besteuerung (§ 5a)")]
        Para5a,
        [Description("Einnahmenüberschussrechnung (§ 4 Abs. 3)")]
        Para4Abs3,
        BilMoG = 5, // guess: appended for MandantenManager.GetGewinnermittlung (113)
        EUEÜR = 6, // guess: appended for 015 AfaBuchungBilanzManager.cs
        Est = 7, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungSolmeRex.cs
        NichtDeklarationspflichtig = 8, // guess: appended for 015 AfABuchungenConverter.cs
        Bilanz = 9, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        B = 10, // guess: appended for 088 BuchungBilanzManager.CheckDoCalculation.cs
        A = 11, // guess: appended for 088 BuchungBilanzManager.CheckDoCalculation.cs
        Einzelunternehmen, // guess: appended for 025
    }

    /// <summary>
    /// Selects the profit-and-loss format. Undefiniert is the implicit default 0.
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum RechtsformGewinnVerlustRechnung
    {
        Undefiniert,
        [Description("Gesamtkostenverfahren")]
        GKV,
        [Description("Umsatzkostenverfahren")]
        UKV,
        [Description("Anderes Gewinnermittlungsverfahren")]
        Anderes,
        GvR_StandardGuV2000 = 4, // guess: appended for ZeitraumManager (113)
    }
}
