/*
 * Picks which related Länder data a load includes; the values are explicit and not a [Flags] set.
 */
namespace Vallalia.Data.Stammdaten.Enums
{
    public enum LaenderPropertiesToLoad
    {
        LoadLandWithBundesland = 0,
        Alles = 1,
        LoadBundeslandAndKirchensteuer = 3,
        LoadOnlyUmsatzsteuer = 4
    }
}
