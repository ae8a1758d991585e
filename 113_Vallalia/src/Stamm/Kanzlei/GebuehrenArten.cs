/*
 * Fee calculation kinds with explicit numbers from -1 to 6. Undefiniert takes -1, so the zero
 * default is Wert.
 */
namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Arten der Gebührenberechnung
    /// </summary>
    public enum GebuehrenArten
    {
        Undefiniert = -1,
        Wert = 0,
        Zeit = 1,
        Einheit = 2,
        Umlage = 3,
        Pauschale = 4,
        Text = 5,
        Rabatt = 6
    }
}
