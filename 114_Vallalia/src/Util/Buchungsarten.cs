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
        Alle = 6, // guess: appended for 015 AfaBuchungsChecker.cs
        BuchProg = 7, // guess: appended for 015 AfaBuchungsChecker.cs
        AnlBuchPr = 8, // guess: appended for 015 AfaBuchungsChecker.cs
    }
}
