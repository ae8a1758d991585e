using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Numbering starts at 1; 0 (Undefiniert) marks an unset value.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum Buchungsarten
    {
        Undefiniert = 0, // guess: appended for AfaBuchungBilanzManager (015): the unset value 0 named
        Fibu = 1,
        JVZ,
        Handelsbilanz,
        Steuerbilanz,
        Dauerbuchung,
        Zahlungsreihe = 6, // guess: appended for AfaAccessAfaBuchung (015)
        Erfassung = 7, // guess: appended for AfaAccessAfaBuchung (015)
        Jahresabschluss = 8, // guess: appended for AfaAccessAfaBuchung (015)
        Uebergabeprotokoll = 9, // guess: appended for AfaAccessAfaBuchung (015)
        Manuell = 10, // guess: appended for AfaCalculator/AfaBuchungBilanzFibuManager (015): posting entered by hand
        Auto = 11, // guess: appended for AfaCalculator (015): posting calculated by the program
        Automatisch = 12, // guess: appended for AfaCalculator (015): an automatic origin told apart from Auto there
    }
}
