namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities
{
    /// <summary>
    /// Timing levels of the account sheet, handed to AutoStopwatch as its threshold in milliseconds.
    /// </summary>
    internal static class MyLogLevel
    {
        // guess: Debug traces every timing, so its threshold is 0 ms
        public const long Debug = 0;
    }
}
