/*
 * Chooses the heading text: the default, or the evaluation's name, category or booking range.
 * Auswertungsdatum has no explicit number, so it follows as 4.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum UeberschriftArten
    {
        [Description("Standard")]
        Default = 0,
        [Description("Auswertungsbezeichnung")]
        Auswertungsbezeichnung = 1,
        [Description("Auswertungskategorie")]
        Auswertungskategorie = 2,
        [Description("Auswertungsbuchungsbereich")]
        Auswertungsbuchungsbereich = 3,
        Auswertungsdatum, // guess: appended for 025
    }
}
