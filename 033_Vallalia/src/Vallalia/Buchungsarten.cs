using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Numbering starts at 1, so 0 matches no member and marks an unset value.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum Buchungsarten
    {
        Fibu = 1,
        JVZ,
        Handelsbilanz,
        Steuerbilanz,
        Dauerbuchung,
        Zahlungsreihe = 6, // guess: appended for AfaAccessAfaBuchung (015)
        Erfassung = 7, // guess: appended for AfaAccessAfaBuchung (015)
        Jahresabschluss = 8, // guess: appended for AfaAccessAfaBuchung (015)
        Uebergabeprotokoll = 9, // guess: appended for AfaAccessAfaBuchung (015)
    }
}
