using System;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// Immutable booking count for one calendar month; values are set once in the constructor.
    /// </summary>
    [Serializable]
    public class SolmeRexJahrMonatAnzahl
    {
        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der SolmeRexJahrMonatAnzahl Klasse.
        /// </summary>
        /// <param name="year">Das Jahr.</param>
        /// <param name="month">Der Monat.</param>
        /// <param name="count">Die Anzahl der Buchungen.</param>
        public SolmeRexJahrMonatAnzahl(int year, int month, int count)
        {
            // Year and month are not checked here; DisplayMonatText throws
            // ArgumentOutOfRangeException when Month is outside 1 to 12.
            Year = year;
            Month = month;
            Count = count;
        }

        #endregion

        #region Propertys

        /// <summary>
        /// Holt das Jahr.
        /// </summary>
        public int Year { get; }

        /// <summary>
        /// Holt den Monat.
        /// </summary>
        public int Month { get; }

        /// <summary>
        /// Holt die Anzahl der Buchungen.
        /// </summary>
        public int Count { get; }

        /// <summary>
        /// Holt die Anzeige als Monat.Jahr.
        /// </summary>
        public string DisplayMonatJahr { get { return string.Format("{0:00}.{1}", Month, Year); } }

        /// <summary>
        /// Holt den Monat als Text.
        /// </summary>
        public string DisplayMonatText { get { return string.Format("{0:MMMM}", new DateTime(Year, Month, 1)); } }

        #endregion
    }
}
