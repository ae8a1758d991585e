using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Undefiniert is the implicit value 0 and is shown as "-".
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungBilanzTypen
    {
        [Description("-")]
        Undefiniert,
        Handelsbilanz,
        Steuerbilanz,
        Finanzbuchhaltung,
        /// <summary>AST-3-Bilanz (Zeitraum bis); the number after the existing members is a guess.</summary>
        Ast3,
        Anfangsbestand = 5, // guess: appended for ReportFileSettings (025)
        Bilanz = 6, // guess: appended for ReportFileSettings (025)
        UnterjährigeBilanz = 7, // guess: appended for ReportFileSettings (025)
        Ergebnis = 8, // guess: appended for MandantenManager.LoadBilanzergebnis (113)
        ErgebnisSteuer = 9, // guess: appended for MandantenManager.LoadBilanzergebnis (113)
        Anlagevermoegen = 10, // guess: appended for AfaBuchungBilanzContainer.IsMergableEinlage (089)
    }
}
