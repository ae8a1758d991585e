/*
 * Selects a month: None means the cut-off date, 1 to 12 equal the calendar month numbers, and 50
 * to 52 mean the fiscal-year end or counting from the fiscal-year start or end, kept apart from
 * the months by the gap.
 */
using System.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Monatsauswahl, bezogen auf Stichtag oder Wirtschaftsjahr.
    /// </summary>
    internal enum Monate : byte
    {
        [Description("Stichtag")]
        None = 0,
        Januar = 1,
        Februar = 2,
        [Description("März")]
        Maerz = 3,
        April = 4,
        Mai = 5,
        Juni = 6,
        Juli = 7,
        August = 8,
        September = 9,
        Oktober = 10,
        November = 11,
        Dezember = 12,
        [Description("Wirtschaftsjahrende")]
        WJEnde = 50,
        [Description("Zählen von WJ Beginn aus")]
        SearchFromWjBegin = 51,
        [Description("Zählen von WJ Ende aus")]
        SearchFromWjEnd = 52,
    }
}
