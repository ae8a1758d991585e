/*
 * Category of a tax history entry: user, program, form or calculation error, or a note. Benutzer
 * is declared first but holds 1; Unknown is 0 and the default.
 */
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Verlauf
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum SteuerHistoryKategorie
    {
        [Description("Benutzerfehler")]
        Benutzer = 1,
        [Description("Unbekannt")]
        Unknown = 0,
        [Description("Programmfehler")]
        Programm = 2,
        [Description("Maskenfehler")]
        Maske = 3,
        [Description("Berechnungsfehler")]
        Berechnung = 4,
        Hinweis = 5
    }
}
