using System;

using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Ergebnis der Neuberechnung von Buchungen.
    /// </summary>
    [Serializable]
    public class RecalculationBuchungResult
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="RecalculationBuchungResult"/> Klasse.
        /// </summary>
        /// <param name="beginndatum">Das Anfangsdatum der Neuberechnung.</param>
        /// <param name="endedatum">Das Ablaufdatum der Neuberechnung.</param>
        /// <param name="countAllBuchung">Die Anzahl aller Buchungen.</param>
        /// <param name="countChangedBuchung">Die Anzahl der geänderten Buchungen.</param>
        /// <param name="countErrorBuchungen">Die Anzahl der fehlerhaften Buchungen.</param>
        /// <param name="errorsAllgemein">Allgemeine Fehlermeldungen.</param>
        /// <param name="errorsBuchungen">Fehlermeldungen der einzelnen Buchungen.</param>
        public RecalculationBuchungResult(DateTime beginndatum, DateTime endedatum, int countAllBuchung,
            int countChangedBuchung, int countErrorBuchungen, string[] errorsAllgemein, string[] errorsBuchungen)
        {
            // The arrays are stored as passed, so a caller changing them later also changes this
            // result.
            Beginndatum = beginndatum;
            Endedatum = endedatum;
            CountAllBuchung = countAllBuchung;
            CountChangedBuchung = countChangedBuchung;
            CountErrorBuchungen = countErrorBuchungen;
            ErrorsAllgemein = errorsAllgemein;
            ErrorsBuchungen = errorsBuchungen;
        }

        /// <summary>
        /// Das Anfangsdatum der Neuberechnung.
        /// </summary>
        public DateTime Beginndatum { get; }

        /// <summary>
        /// Das Ablaufdatum der Neuberechnung.
        /// </summary>
        public DateTime Endedatum { get; }

        /// <summary>
        /// Die Anzahl aller Buchungen.
        /// </summary>
        public int CountAllBuchung { get; }

        /// <summary>
        /// Die Anzahl der geänderten Buchungen.
        /// </summary>
        public int CountChangedBuchung { get; }

        /// <summary>
        /// Die Anzahl der fehlerhaften Buchungen.
        /// </summary>
        public int CountErrorBuchungen { get; }

        /// <summary>
        /// Allgemeine Fehlermeldungen.
        /// </summary>
        public string[] ErrorsAllgemein { get; }

        /// <summary>
        /// Fehlermeldungen der einzelnen Buchungen.
        /// </summary>
        public string[] ErrorsBuchungen { get; }

        /// <summary>
        /// Erstellt eine Stringrepraesentation auf dem Ergebniss.
        /// </summary>
        /// <returns>Eine Stringrepraesentation auf dem Ergebniss.</returns>
        public override string ToString()
        {
            // The dates use the fixed dd.MM.yyyy format regardless of culture; only the count of
            // general errors is shown, the per-booking errors are not counted here. A null
            // ErrorsAllgemein prints as 0.
            return string.Format(
                "{0:dd.MM.yyyy}-{1:dd.MM.yyyy}: [Buchungen: Gesamt {2} Geändert {3} Fehlerhafte {4}] [Allgemeinefehler {5}]",
                Beginndatum, Endedatum, CountAllBuchung, CountChangedBuchung, CountErrorBuchungen, ErrorsAllgemein?.Length ?? 0);
        }
    }
}
