using System;

namespace Vallalia.Lizenzen
{
    public sealed class AGBHelper
    {
        /// <summary>
        /// Returns the earliest allowed contract end, always a month end. MaxValue passes through
        /// as open-ended. In a 31-day month, up to the 26th the earliest end is the 31st; from the
        /// 27th it is the end of the following month. A later desired date is rounded up to its own
        /// month end.
        /// </summary>
        public static DateTime GetAllowedEndDate(DateTime desired)
        {
            if (desired == DateTime.MaxValue)
                return desired;
            // Drops the time of day so the comparisons below are by day.
            desired = desired.Date;

            var today = DateTime.Today;
            DateTime nextUse = new DateTime(today.Year, today.Month, 1);
            nextUse = nextUse.AddMonths(1);
            var earliest = nextUse.AddDays(-1);
            var latest = earliest.AddDays(-5);
            if (today <= latest) // Wir liegen vor dem erstmöglichen Endtermin. Der erste mögliche Endtermin ist für jetzt oder später erlaubt. 
            {
                if (desired > earliest) // Zum erstmöglichen Termin ist schon die Nutzungszeit abgelaufen → verlängern um einen Monat.
                {
                    nextUse = new DateTime(desired.Year, desired.Month, 1);
                    nextUse = nextUse.AddMonths(1);
                    return nextUse.AddDays(-1);
                }
                return earliest;
            }

            // Die Bestellung wird nach dem letztmöglichen Endtermin aufgegeben.
            // → verlängern um zwei Monate.
            nextUse = new DateTime(today.Year, today.Month, 1);
            nextUse = nextUse.AddMonths(2);
            DateTime notEarlier2Months = nextUse.AddDays(-1);
            if (desired > notEarlier2Months) // Zum erstmöglichen Termin ist schon die Nutzungszeit abgelaufen → verlängern um einen Monat.
            {
                nextUse = new DateTime(desired.Year, desired.Month, 1);
                nextUse = nextUse.AddMonths(1);
                return nextUse.AddDays(-1);
            }

            return notEarlier2Months;
        }
    }
}
