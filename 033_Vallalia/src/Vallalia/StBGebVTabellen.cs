/*
 * Fee tables of the tax adviser fee ordinance, A to E, numbered 1–6 with Unbekannt at 0. Table D
 * is split into Da and Db, which is why six tables follow five letters: E_Rechtsbehelf is 6, not
 * 5.
 */
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Tabellen
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("Steuerberatergebührenverordnungstabellen")]
    public enum StBGebVTabellen
    {
        Unbekannt = 0,
        [Description("A - Beratung")]
        A_Beratung = 1,
        [Description("B - Abschluss")]
        B_Abschluss = 2,
        [Description("C - Buchführung")]
        C_Buchfuehrung = 3,
        [Description("Da - Land- / forstwirtschaftliche Betriebe (Teil A)")]
        Da_LandForstBetriebe = 4,
        [Description("Db - Land- / forstwirtschaftliche Betriebe (Teil B)")]
        Db_LandForstBetriebe = 5,
        [Description("E - Rechtsbehelf")]
        E_Rechtsbehelf = 6
    }
}
