/*
 * Column indexes zero to two for the Fibu, Bilanz and Kostenstellen values.
 */
namespace Vallalia.Fibu.Berechnung
{
    internal enum BwaColumns
    {
        Fibu = 0,
        Bilanz = 1,
        Kostenstellen = 2,
    }
}
