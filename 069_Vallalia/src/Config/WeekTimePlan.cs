using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Config {
    /// <summary>
    /// Der Zeitplan des Indizierungsdienstes: für jeden Wochentag ein <see cref="DayTimePlan"/>, von Montag bis Sonntag.
    /// </summary>
    public sealed class WeekTimePlan : IEnumerable<DayTimePlan> {
        private readonly DayTimePlan[] days = new DayTimePlan[7];

        public WeekTimePlan() {
            for (int i = 0; i < 7; i++) {
                days[i] = new DayTimePlan((DayOfWeek)((i + 1) % 7));
            }
        }

        public DayTimePlan this[DayOfWeek day] {
            get { return days[((int)day + 6) % 7]; }
        }

        /// <summary>Kein Tag hat Zeiten.</summary>
        public bool IsEmpty {
            get {
                foreach (var day in days) {
                    if (!day.IsEmpty) return false;
                }
                return true;
            }
        }

        public void Clear() {
            foreach (var day in days) {
                day.Clear();
            }
        }

        public IEnumerator<DayTimePlan> GetEnumerator() {
            return ((IEnumerable<DayTimePlan>)days).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
