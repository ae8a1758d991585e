namespace Vallalia.Util
{
    /// <summary>
    /// Value 2 is unused; do not assume consecutive numbers when iterating or casting.
    /// </summary>
    public enum Buchungsarten
    {
        Unknown = 0,
        Fibu = 1,
        Handelsbilanz = 3,
        BilanzJvz = 4,
        Steuerbilanz = 5,
    }
}
