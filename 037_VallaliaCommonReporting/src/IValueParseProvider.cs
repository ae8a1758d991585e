namespace Vallalia.Common.Reporting
{
    /// <summary>
    /// Vertrag für einen Provider der für das Parsen der Ausdrücke verwendet wird.
    /// </summary>
    public interface IValueParseProvider
    {
        /// <summary>
        /// Parst einen Ausdruck zu einem String.
        /// </summary>
        /// <param name="variable">Der aufzulösende Text.</param>
        /// <param name="format">Der Rückgabe-Format.</param>
        /// <param name="rowIndex">Der Index der Zeile.</param>
        /// <param name="colIndex">Der Index der Spalte.</param>
        /// <param name="formatted">Das Ergebnis der Auflösung.</param>
        /// <returns></returns>
        bool ParseVariable(string variable, string format, int rowIndex, int colIndex, out string formatted);

        /// <summary>
        /// Parst einen Aggregat-Ausdruck zu einem String.
        /// </summary>
        /// <param name="variable">Der aufzulösende Text.</param>
        /// <param name="format">Das Rückgabeformat.</param>
        /// <param name="aggreate">Der Aggregattyp.</param>
        /// <param name="formatted">Das Ergebnis der Auflösiung.</param>
        /// <returns></returns>
        bool ParseAggregateVariable(string variable, string format, string aggreate, out string formatted);

        /// <summary>
        /// Parst einen Prädikat-Ausdruck zu einem Boolean.
        /// </summary>
        /// <param name="predicate">Das Prädikat.</param>
        /// <param name="result">Das Ergebnis der Auflösung.</param>
        /// <returns></returns>
        bool ParsePredicate(string predicate, out bool result);
    }
}
