/*
 * Names five column kinds; Bilanz, valued zero, is the default.
 */
namespace Vallalia.Bilanz.Berechnung
{
    internal enum BilanzColumns
    {
        Bilanz,
        BilanzEB,
        Steuer,
        SteuerEB,
        Fibu
    }
}
