namespace Vallalia.Util
{
    /// <summary>
    /// Explicit values are stored, so keep them fixed; Neu is zero and therefore the default
    /// status.
    /// </summary>
    public enum PsqlIdStatus
    {
        Neu        = 0,
        Verarbeitet = 1,
        Korrektur   = 2,
        Geloescht   = 3,
        Verschoben  = 4,
        Fehler      = 5,
        Geaendert = 6, // guess: appended for 015 AfaBuchungsChecker.cs
        Gebucht = 7, // guess: appended for 015 AfaBuchungsChecker.cs
        Gueltig = 8, // guess: appended for 015 AfaBuchungsChecker.cs
        Teilbestand = 9, // guess: appended for 015 AfaBuchungsChecker.cs
        Ungueltig = 10, // guess: appended for 015 AfaBuchungsChecker.cs
    }
}
