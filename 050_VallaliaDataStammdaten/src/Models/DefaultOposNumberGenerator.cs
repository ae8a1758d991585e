using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Data.Stammdaten.Models
{
    /// <summary>
    /// Generiert eine OPOS Buchungsnummer.
    /// Die Nummer besteht aus einem festen Minimum und einem Maximum. Daraus wird die hoechste vergebene Nummer herangezogen, darauf wird bis zu Maximum sukzessive hochgezaehlt.  
    /// </summary>
    public class DefaultOposNumberGenerator : IOposNumberGenerator
    {
        private readonly IList<long> _existingNumbers;
        private readonly long _min;
        private readonly long _max;
        /// <summary>
        /// Initialisiert den Generator.
        /// </summary>
        /// <param name="existingNumbers">In der Datenbank vorhandenen Nummern.</param>
        /// <param name="minimum">Start-Nummer.</param>
        /// <param name="maximum">End-Nummer.</param>
        public DefaultOposNumberGenerator(IEnumerable<string> existingNumbers, long minimum, long maximum)
        {
            // Both bounds must be at least 1. Their order is not required, because they are
            // swapped below if needed.
            if (minimum < 1)
            {
                throw new ArgumentException("Das Minimum muss größer als 0 sein.");
            }
            if (maximum < 1)
            {
                throw new ArgumentException("Das Maximum muss größer als 0 sein.");
            }
            // Example: minimum 500 and maximum 100 give the range 100 to 500.
            _min = Math.Min(minimum, maximum);
            _max = Math.Max(minimum, maximum);
            // Only entries made entirely of digit characters that fall inside the range are kept,
            // sorted ascending. Example: with range 100 to 500, the entries "", "12a", "50" and
            // "600" are all dropped.
            _existingNumbers = existingNumbers.
                Where(x => !string.IsNullOrWhiteSpace(x) && x.ToCharArray().All(char.IsNumber)).
                Select(long.Parse).Where(x => x >= _min && x <= _max).
                Select(x => x).OrderBy(x => x).ToList();
        }
        /// <summary>
        /// Generiert die Nummer.
        /// </summary>
        /// <returns>Generierte Nummer.</returns>
        public string Generate()
        {
            //Erster Versuch: weiter an letzte vorhandene.
            long nummer = (_existingNumbers.Count > 0 ? _existingNumbers.Last() : _min) + 1;
            // The first attempt continues after the highest existing number. Example: existing
            // 100, 101 and 105 in range 100 to 500 give "106".
            if (nummer <= _max)
            {
                // "F0" writes the number without decimal places or group separators.
                return nummer.ToString("F0");
            }

            // Default-Min setzen.
            nummer = _min;

            // Sonst alle schleifen und guggn, ob was fehlt.
            foreach (var bNummer in _existingNumbers)
            {
                //current, nummer wird die startposition
                if (bNummer > nummer + 1)
                {
                    //1 dazu, sieht eleganter aus
                    var curNum = nummer + 1;
                    // Once the highest number is used up, the first gap in the sorted list is
                    // returned. Example: 100, 101, 105, ..., 500 give "102".
                    return curNum.ToString("F0");
                }

                //Falls kein Fehler kommt, nummer setzen und weitermachen
                nummer = bNummer;
            }

            // Thrown when neither the number after the highest one nor a gap inside the list is
            // free.
            throw new Exception(string.Format("Für den Bereich {0:F0} bis {1:F0} sind keine freien Nummern vorhanden.", _min, _max));
        }
    }
}
