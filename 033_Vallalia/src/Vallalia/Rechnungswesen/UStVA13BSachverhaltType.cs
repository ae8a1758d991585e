/*
 * Numbered case types for 13b bookings; 5A and 5B take 6 and 7, so Absatz2PunktN is N + 2 from
 * Punkt6 onward, e.g. Absatz2Punkt6 = 8.
 */
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    public enum UStVA13BSachverhaltType
    {
        None = 0,
        Absatz1 = 1,
        Absatz2Punkt1 = 2,
        Absatz2Punkt2 = 3,
        Absatz2Punkt3 = 4,
        Absatz2Punkt4 = 5,
        Absatz2Punkt5A = 6,
        Absatz2Punkt5B = 7,
        Absatz2Punkt6 = 8,
        Absatz2Punkt7 = 9,
        Absatz2Punkt8 = 10,
        Absatz2Punkt9 = 11,
        Absatz2Punkt10 = 12,
        Absatz2Punkt11 = 13,
        Absatz2Punkt12 = 14,
        AlleBuchungen = 15 // guess: appended for 088 BuchungBilanzManager.ValidateProperties.cs
    }
}
