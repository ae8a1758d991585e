using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary> Methode zur Berechnung des Umlaufvermögens im GWG-Sammelpool. </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum GwgPoolBerechnungsMethode
    {
        /// <summary>Methode0</summary>
        [Description("Methode0")]
        Methode0,
        /// <summary>Methode1</summary>
        [Description("Methode1")]
        Methode1,
        /// <summary>Methode2</summary>
        [Description("Methode2")]
        Methode2,
        Keine = 3, // guess: appended for 015 AfaWgKonto.cs, AfaWirtschaftsgut.BuchungenSb.cs
        PoolAnschaffung = 4, // guess: appended for 078 BausteinKuerzelAfaNet.Wirtschaftsgueter.cs (pool shown with X-IAB in its year of acquisition)
        Poolverfahren, // guess: appended for 025
    }
}
